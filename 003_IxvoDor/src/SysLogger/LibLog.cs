/*
 * Provides a shared log4net logger and a fatal-error routine that logs a message, shows it in an
 * error box, then exits the process.
 */
using System;
using System.Windows.Forms;
using log4net;
using IxvoDor.Properties;


namespace IxvoDor.SysLogger
{
  internal static class LibLog
  {
    public static readonly log4net.ILog logger;

    static LibLog()
    {
      logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }

    /// <summary>
    /// アプリケーションエラー
    /// </summary>
    public static void quitApl()
    {
      logger.Info(Resources.strMsgAplErr);
      MessageBox.Show(Resources.strMsgAplErr, Resources.strMsgTitleErr, MessageBoxButtons.OK, MessageBoxIcon.Error);
      // This runs only after the user closes the modal box, and exit code 1 marks the run as
      // failed.
      Environment.Exit(1); //アプリケーション終了
    }
  }
}
