using System.Windows.Forms;

using BelvoTix.Properties;

namespace BelvoTix.SysLogger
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
            // The logger is named after the LibLog type itself.
            logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);  
        }

        /// <summary>
        /// 強制終了
        /// </summary>
        public static void quitApl()
        {
            // Shows the error, then Environment.Exit ends the process with exit code 1. This
            // method never returns to its caller.
            MessageBox.Show(        Resources.strMsgAplErr,
                                    Resources.strMsgTitleErr,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);

            // 強制的に終了
            System.Environment.Exit(1);
        }
    }

}
