/*
 * Runs a monitor operation in a separate Monitor.exe process and exchanges data with it through
 * BinaryFormatter files in the shared data folder. OperationMonitor deletes any old result file,
 * writes the operation list and reads it back as a check. It then starts the process without a
 * window, waits with a timeout and checks that a successful run left a readable result. The
 * returned int is either the process exit code or one of the service-side codes from OpeMonInfo;
 * the result object itself is read separately with DeserializeParam.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace ZenreLia
{
    /// <summary>
    /// モニタ操作プロセス(Monitor.exe)の起動と、運用リスト・運用結果ファイルの受け渡し
    /// </summary>
    public static class OpeMonProc
    {
        /// <summary>モニタ操作プロセスのファイル名（ZenreLia.exeと同じフォルダ）</summary>
        public const string STR_MONITOR_EXE = "Monitor.exe";
        /// <summary>運用リストファイル</summary>
        public const string STR_OPE_FILE = "OpeList.dat";
        /// <summary>運用結果ファイル</summary>
        public const string STR_RESULT_FILE = "OpeResult.dat";
        /// <summary>モニタ検索結果ファイル</summary>
        public const string STR_PCINFO_FILE = "PcInfo.dat";

        /// <summary>
        /// データフォルダ内のファイルパス
        /// </summary>
        public static string GetFilePath(string strFileName)
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                + "/" + Properties.Resources.strCompanyName
                + "/" + Properties.Resources.strAplName
                + "/" + strFileName;
        }

        /// <summary>
        /// 運用リストを渡してモニタ操作プロセスを実行する
        /// </summary>
        /// <param name="info">運用情報</param>
        /// <param name="timeoutMs">待ち時間(ms)</param>
        /// <returns>プロセスの終了コード、またはSvc側のエラーコード</returns>
        public static int OperationMonitor(OpeMonInfo info, int timeoutMs)
        {
            try
            {
                // Deleting first means a result file left by an earlier run can never be read as
                // this run's result; File.Delete raises no error when the file is merely absent.
                File.Delete(GetFilePath(STR_RESULT_FILE));
                Serialize(GetFilePath(STR_OPE_FILE), info);
            }
            catch (Exception ex)
            {
                SysLogger.LibLog.logger.Info(ex.Message);
                return OpeMonInfo.FAILED_CREATE_OPE_FILE_SVC;
            }
            // Reading the file back catches a write that left an unreadable or wrong-typed file:
            // Deserialize returns null on failure, and null fails the is test.
            if (!(Deserialize(GetFilePath(STR_OPE_FILE)) is OpeMonInfo))
            {
                return OpeMonInfo.FAILED_READ_OPE_FILE_SVC;
            }

            Process proc = null;
            try
            {
                // Monitor.exe is looked up beside this assembly's file, not in the current
                // directory.
                string strExe = Path.Combine(Path.GetDirectoryName(typeof(OpeMonProc).Assembly.Location), STR_MONITOR_EXE);
                ProcessStartInfo psi = new ProcessStartInfo(strExe);
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;
                proc = Process.Start(psi);
            }
            catch (Exception ex)
            {
                SysLogger.LibLog.logger.Info(ex.Message);
                return OpeMonInfo.FAILED_RUN_PROC_SVC;
            }
            // The using disposes the Process handle on every return below, including the timeout
            // path.
            using (proc)
            {
                if (!proc.WaitForExit(timeoutMs))
                {
                    try
                    {
                        // Kill can fail, for example if the process exits between the wait and the
                        // kill; that is only logged, and the result is still TIMEOUT_SVC.
                        proc.Kill();
                    }
                    catch (Exception ex)
                    {
                        SysLogger.LibLog.logger.Info(ex.Message);
                    }
                    return OpeMonInfo.TIMEOUT_SVC;
                }
                int nExitCode = proc.ExitCode;
                // Only a SUCCESS exit code is checked against the result file, and the object read
                // here is discarded, so a caller who needs the result calls DeserializeParam
                // again; any other exit code is returned unchanged.
                if (nExitCode == OpeMonInfo.SUCCESS && DeserializeParam() == null)
                {
                    nExitCode = OpeMonInfo.FAILED_READ_RESULT_FILE_SVC;
                }
                return nExitCode;
            }
        }

        /// <summary>
        /// 運用結果を読み込む
        /// </summary>
        public static OpeMonInfo DeserializeParam()
        {
            return Deserialize(GetFilePath(STR_RESULT_FILE)) as OpeMonInfo;
        }

        /// <summary>
        /// モニタ検索結果を読み込む
        /// </summary>
        public static PcInfo DeserializePcInfo()
        {
            return Deserialize(GetFilePath(STR_PCINFO_FILE)) as PcInfo;
        }

        /// <summary>
        /// オブジェクトをファイルに書き込む
        /// </summary>
        public static void Serialize(string strPath, object obj)
        {
            // FileMode.Create truncates an existing file. Exceptions are not caught here, so the
            // try in OperationMonitor handles them.
            using (FileStream fs = new FileStream(strPath, FileMode.Create))
            {
                new BinaryFormatter().Serialize(fs, obj);
            }
        }

        /// <summary>
        /// ファイルからオブジェクトを読み込む（失敗時null）
        /// </summary>
        public static object Deserialize(string strPath)
        {
            try
            {
                using (FileStream fs = new FileStream(strPath, FileMode.Open, FileAccess.Read))
                {
                    // The object comes back as whatever type the file holds; callers narrow it
                    // with as or is.
                    return new BinaryFormatter().Deserialize(fs);
                }
            }
            catch (Exception ex)
            {
                SysLogger.LibLog.logger.Info(ex.Message);
                return null;
            }
        }
    }
}
