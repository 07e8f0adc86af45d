/*
 * Provides one shared log4net logger, created once in the static constructor and named after the
 * LibLog type.
 */
namespace ZenreLia.SysLogger
{

    internal static class LibLog
    {

        /// <summary>
        /// ロガー
        /// </summary>
        public static readonly log4net.ILog logger;

        /// <summary>
        /// 静的初期化
        /// </summary>
        static LibLog()
        {
            logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);  
        }
    }

}
