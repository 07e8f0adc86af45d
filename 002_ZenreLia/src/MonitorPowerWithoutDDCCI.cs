/*
 * Turns all displays of the PC on or off at once, without DDC/CI, by broadcasting the system
 * monitor-power command to top-level windows.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenreLia
{
    /// <summary>
    /// DDC/CIを使わないPC全体のディスプレイ電源操作（SC_MONITORPOWER）
    /// </summary>
    public static class MonitorPowerWithoutDDCCI
    {
        private static readonly IntPtr HWND_BROADCAST = new IntPtr(0xFFFF);
        private const uint WM_SYSCOMMAND = 0x0112;
        private static readonly IntPtr SC_MONITORPOWER = new IntPtr(0xF170);
        private static readonly IntPtr MONITOR_ON = new IntPtr(-1);
        private static readonly IntPtr MONITOR_OFF = new IntPtr(2);

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// ディスプレイの電源を切り替える
        /// </summary>
        /// <param name="nValue">0:OFF 1:ON</param>
        /// <returns>操作できたか</returns>
        public static bool PowerChange(int nValue)
        {
            bool bRet = false;
            // Values other than 0 and 1 return false without posting anything.
            if (nValue == 0 || nValue == 1)
            {
                try
                {
                    // The result only shows whether the message was posted, not whether any
                    // display changed state.
                    bRet = PostMessage(HWND_BROADCAST, WM_SYSCOMMAND, SC_MONITORPOWER, (nValue == 0) ? MONITOR_OFF : MONITOR_ON);
                }
                catch (Exception ex)
                {
                    // The log line puts this PC's IP address, taken from the shared Content,
                    // before the error message.
                    SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + ex.Message);
                }
            }
            return bRet;
        }
    }
}
