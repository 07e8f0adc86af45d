/*
 * Locates two folders: the client's data folder under the common application data path, and the
 * repository's 002_ZenreLia/data folder. It then writes a Config.xml into the first from the copy
 * in the second, with the server, both ports and MouseMove replaced.
 */
using System;
using System.IO;

namespace ZenreLia.Tests
{
    /// <summary>The client's data folder (the tests run with it on a scratch file system).</summary>
    static class TestData
    {
        public static string Dir
        {
            get
            {
                string strDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/"
                    + Properties.Resources.strCompanyName + "/" + Properties.Resources.strAplName + "/";
                // Creates the folder and its log subfolder on every access, so callers can copy
                // into log/ at once.
                Directory.CreateDirectory(strDir + "log");
                return strDir;
            }
        }

        public static void WriteConfig(string strServer, int nSvrPort, int nCltPort, bool bMouse)
        {
            // Each Replace needs the shipped text exactly, e.g. <MouseMove>False</MouseMove>, and
            // text that does not match stays as shipped. A bool is written through ToString, so
            // true becomes "True".
            string strConfig = File.ReadAllText(Path.Combine(RepoData, "Config.xml"))
                .Replace("<ServerHostOrIp>console</ServerHostOrIp>", "<ServerHostOrIp>" + strServer + "</ServerHostOrIp>")
                .Replace("<ServerPort>3700</ServerPort>", "<ServerPort>" + nSvrPort + "</ServerPort>")
                .Replace("<ClientPort>3701</ClientPort>", "<ClientPort>" + nCltPort + "</ClientPort>")
                .Replace("<MouseMove>False</MouseMove>", "<MouseMove>" + bMouse + "</MouseMove>");
            File.WriteAllText(Dir + "Config.xml", strConfig);
        }

        /// <summary>002_ZenreLia/data of the checkout.</summary>
        public static string RepoData
        {
            get
            {
                string strDir = Path.GetDirectoryName(typeof(TestData).Assembly.Location);
                // Walks up from the test assembly's folder until it reaches one that contains
                // 002_ZenreLia. TrimEnd drops a trailing slash so that GetDirectoryName moves up
                // one level.
                while (!Directory.Exists(Path.Combine(strDir, "002_ZenreLia")))
                {
                    strDir = Path.GetDirectoryName(strDir.TrimEnd('/'));
                }
                return Path.Combine(strDir, "002_ZenreLia", "data");
            }
        }
    }
}
