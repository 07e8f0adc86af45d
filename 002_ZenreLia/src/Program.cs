/*
 * Runs one ZenreLia service instance through ServiceBase.Run; an exception escaping startup is
 * logged by message only, and Main then returns.
 */
using System;
using System.ServiceProcess;

namespace ZenreLia
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのエントリ ポイント。
        /// </summary>
        static void Main()
        {
            try
            {
                ServiceBase[] ServicesToRun;
                ServicesToRun = new ServiceBase[] 
			    { 
				    new ZenreLia()
			    };
                ServiceBase.Run(ServicesToRun);
            }
            catch (Exception ex)
            {
                SysLogger.LibLog.logger.Info(ex.Message);
            }
        }
    }
}
