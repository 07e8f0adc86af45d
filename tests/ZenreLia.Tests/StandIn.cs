/*
 * Reads and rewrites the monitor state file named by MONITOR_STANDIN_STATE, where each key starts
 * a line and is followed by a space and its value. It also polls that file until a condition
 * holds.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace ZenreLia.Tests
{
    /// <summary>Reads and edits the monitors' stand-in state file, as a run does.</summary>
    static class StandIn
    {
        public static string Path { get { return Environment.GetEnvironmentVariable("MONITOR_STANDIN_STATE"); } }

        public static string Read()
        {
            // A missing file reads as empty, so every Value call then returns -1.
            return File.Exists(Path) ? File.ReadAllText(Path) : string.Empty;
        }

        public static int Value(string strKey)
        {
            // Only a line that starts with the key, a space and digits counts, and the first such
            // line wins. A missing key or a non-digit value gives -1.
            Match m = Regex.Match(Read(), "^" + strKey + " (\\d+)", RegexOptions.Multiline);
            return m.Success ? int.Parse(m.Groups[1].Value) : -1;
        }

        /// <summary>The current value of a VCP code of monitor nMon (0: extended, 1: standard).</summary>
        public static int Vcp(int nMon, string strPage, string strCode)
        {
            // Vcp(0, "0020", "E2") reads the key "vcp 0 0020 E2".
            return Value("vcp " + nMon + " " + strPage + " " + strCode);
        }

        public static void Set(string strKey, string strValue)
        {
            string strState = Read();
            // Only lines that already exist for the key are replaced. A key with no line stays
            // absent, and the file is rewritten unchanged.
            strState = Regex.Replace(strState, "^" + strKey + " .*$", strKey + " " + strValue, RegexOptions.Multiline);
            File.WriteAllText(Path, strState);
        }

        public static bool WaitUntil(Func<bool> cond, int nSeconds)
        {
            DateTime limit = DateTime.Now.AddSeconds(nSeconds);
            // A condition that is already true returns at once. Otherwise the condition is checked
            // every 200 ms, and the method returns false at the first failed check after the
            // limit.
            while (!cond())
            {
                if (DateTime.Now > limit)
                {
                    return false;
                }
                Thread.Sleep(200);
            }
            return true;
        }
    }
}
