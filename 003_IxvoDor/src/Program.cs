/*
 * Entry point that creates MainForm and, only if its m_bInit flag is true, runs a message loop
 * with no main form attached; any exception thrown during this is logged and Main returns.
 */
using System;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Net.Sockets;

using System.Data.SQLite;

using IxvoDor.SysLogger;


using IxvoDor.Properties;


namespace IxvoDor
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                MainForm oMainForm = new MainForm();
                if (oMainForm.m_bInit == true)
                {
                    // Run without a form keeps the loop alive until Application.Exit or ExitThread
                    // is called; closing a window alone does not end it.
                    Application.Run();
                }
            }
            catch (Exception e)
            {
                LibLog.logger.Info(e.Message);
            }
            
        }


    }
}
