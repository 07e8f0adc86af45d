/*
 * Enables the shutdown privilege on the current process token and powers the PC off through Win32
 * calls. AdjustToken must succeed before Shutdown is called, since ExitWindowsEx needs that
 * privilege and Shutdown does not enable it itself.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenreLia
{
    /// <summary>
    /// PCのシャットダウン
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// Pack = 1 places the 8-byte Luid right after the 4-byte count with no padding, giving the
        /// 16-byte layout of a native TOKEN_PRIVILEGES that holds one privilege.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct TOKEN_PRIVILEGES
        {
            public int PrivilegeCount;
            public long Luid;
            public int Attributes;
        }

        private const int TOKEN_QUERY = 0x00000008;
        private const int TOKEN_ADJUST_PRIVILEGES = 0x00000020;
        private const int SE_PRIVILEGE_ENABLED = 0x00000002;
        private const string SE_SHUTDOWN_NAME = "SeShutdownPrivilege";
        private const uint EWX_SHUTDOWN = 0x00000001;
        private const uint EWX_POWEROFF = 0x00000008;
        private const uint EWX_FORCE = 0x00000004;

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetCurrentProcess();

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr ProcessHandle, int DesiredAccess, ref IntPtr TokenHandle);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LookupPrivilegeValue(string lpSystemName, string lpName, ref long lpLuid);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool AdjustTokenPrivileges(IntPtr TokenHandle, bool DisableAllPrivileges, ref TOKEN_PRIVILEGES NewState, int BufferLength, IntPtr PreviousState, IntPtr ReturnLength);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool ExitWindowsEx(uint uFlags, uint dwReason);

        /// <summary>
        /// シャットダウン特権を有効にする
        /// </summary>
        /// <returns>シャットダウン可能か</returns>
        public static bool AdjustToken()
        {
            bool bRet = false;
            try
            {
                IntPtr hToken = IntPtr.Zero;
                // One privilege entry whose attribute turns it on; the lookup below fills in its
                // Luid.
                TOKEN_PRIVILEGES tp = new TOKEN_PRIVILEGES();
                tp.PrivilegeCount = 1;
                tp.Attributes = SE_PRIVILEGE_ENABLED;
                // The && chain stops at the first failing call, leaving bRet false and skipping
                // later calls. AdjustTokenPrivileges can report success without granting the
                // privilege, so the last Win32 error must also be zero.
                bRet = OpenProcessToken(GetCurrentProcess(), TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, ref hToken)
                    && LookupPrivilegeValue(null, SE_SHUTDOWN_NAME, ref tp.Luid)
                    && AdjustTokenPrivileges(hToken, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero)
                    && Marshal.GetLastWin32Error() == 0;
            }
            catch (Exception ex)
            {
                // Any exception leaves bRet false; the message is logged after the IP address held
                // in Content.
                SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + ex.Message);
            }
            return bRet;
        }

        /// <summary>
        /// PCの電源を切る
        /// </summary>
        public static bool Shutdown()
        {
            // EWX_FORCE closes applications without waiting for them, and EWX_POWEROFF cuts the
            // power after shutdown; the reason code passed is 0.
            return ExitWindowsEx(EWX_SHUTDOWN | EWX_POWEROFF | EWX_FORCE, 0);
        }
    }
}
