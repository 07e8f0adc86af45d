/*
 * Wraps Win32 display and DDC/CI monitor-control calls from user32 and dxva2, plus a registry
 * lookup that copies a display's EDID bytes. getValue and setValue are the shared path for VCP
 * reads and writes. Each counts the running explorer processes and compares that count with one
 * kept in Content.m_inst.m_pc, sleeping a configured delay when it changed. It then issues the
 * call and sleeps a per-command settle time from GetCmdWaitTime. catchMutex, getMutex and
 * releaseMutex build a lock held on the monitor itself: the owner's process id goes into VCP 0xE0
 * on page 0, and the page is then written to VCP 0xE1.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenreLia
{
    public static class LibDdcci
    {
        /// <summary>
        /// Callback shape for EnumDisplayMonitors: it receives each monitor handle and its
        /// rectangle, returning false stops the enumeration, and dwData is the value given to
        /// EnumDisplayMonitors.
        /// </summary>
        public delegate bool MonitorEnumDelegate(IntPtr hMonitor, IntPtr hdcMonitor, ref RECT lprcMonitor, IntPtr dwData);

        /// <summary>
        /// Bit values of DISPLAY_DEVICE.StateFlags; IsAttachedToDesktop tests only
        /// AttachedToDesktop.
        /// </summary>
        [Flags]
        public enum DisplayDeviceStateFlags : int
        {
            AttachedToDesktop = 0x1,
            MultiDriver = 0x2,
            PrimaryDevice = 0x4,
            MirroringDriver = 0x8,
            VGACompatible = 0x10,
            Removable = 0x20,
            Disconnect = 0x02000000,
            Remote = 0x04000000,
            ModesPruned = 0x08000000
        }

        /// <summary>
        /// Filled by GetPhysicalMonitorsFromHMONITOR; hPhysicalMonitor is the handle the
        /// capabilities and VCP calls below take, and the description is a fixed 128-character
        /// inline buffer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct PHYSICAL_MONITOR
        {
            public IntPtr hPhysicalMonitor;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szPhysicalMonitorDescription;
        }

        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        public struct MONITORINFO
        {
            public uint cbSize;
            public RECT rcMonitor;
            public RECT rcWork;
            public uint dwFlags;
        }

        /// <summary>
        /// MONITORINFO with the display device name appended; GetMonitorInfoEx sets cbSize so the
        /// API also fills szDevice.
        /// </summary>
        public struct MONITORINFOEX
        {
            public uint cbSize;
            public RECT rcMonitor;
            public RECT rcWork;
            public uint dwFlags;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szDevice;
        }

        /// <summary>
        /// Filled by EnumDisplayDevices after the wrapper sets cb to the marshaled size; the
        /// SizeConst widths must match the native fields or every later field shifts.
        /// </summary>
        public struct DISPLAY_DEVICE
        {
            [MarshalAs(UnmanagedType.U4)]
            public int cb;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string DeviceName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceString;

            [MarshalAs(UnmanagedType.U4)]
            public DisplayDeviceStateFlags StateFlags;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceKey;
        }

        [DllImport("user32.dll")]
        public static extern bool EnumDisplayMonitors(IntPtr hdc, IntPtr lprcClip, MonitorEnumDelegate lpfnEnum, IntPtr dwData);
        [DllImport("user32.dll")]
        public static extern bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFO lpmi);

        /// <summary>
        /// Gives how many physical monitors sit behind an HMONITOR, which sizes the request to
        /// GetPhysicalMonitorsFromHMONITOR, so it is called first.
        /// </summary>
        [DllImport("dxva2.dll")]
        public static extern bool GetNumberOfPhysicalMonitorsFromHMONITOR(IntPtr hMonitor, ref uint pdwNumberOfPhysicalMonitors);
        [DllImport("dxva2.dll")]
        public static extern bool GetPhysicalMonitorsFromHMONITOR(IntPtr hMonitor, uint dwPhysicalMonitorArraySize, ref PHYSICAL_MONITOR pPhysicalMonitorArray);

        /// <summary>
        /// Gives the length the StringBuilder passed to CapabilitiesRequestAndCapabilitiesReply
        /// must hold, so the two are called in that order.
        /// </summary>
        [DllImport("dxva2.dll")]
        public static extern bool GetCapabilitiesStringLength(IntPtr hMonitor, ref uint pdwCapabilitiesStringLengthInCharacters);
        [DllImport("dxva2.dll")]
        public static extern bool CapabilitiesRequestAndCapabilitiesReply(IntPtr hMonitor, System.Text.StringBuilder pszASCIICapabilitiesString, uint dwCapabilitiesStringLengthInCharacters);

        /// <summary>
        /// Reads one VCP code's current and maximum value; getValue passes IntPtr.Zero for pvct, so
        /// the code type is not returned.
        /// </summary>
        [DllImport("dxva2.dll")]
        public static extern bool GetVCPFeatureAndVCPFeatureReply(IntPtr hMonitor, byte bVCPCode, IntPtr pvct, ref uint pdwCurrentValue, ref uint pdwMaximumValue);
        [DllImport("dxva2.dll")]
        public static extern bool SetVCPFeature(IntPtr hMonitor, byte bVCPCode, uint dwNewValue);
        [DllImport("dxva2.dll")]
        public static extern bool SaveCurrentSettings(IntPtr hMonitor);

        const uint FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;
        [DllImport("kernel32.dll")]
        private static extern uint FormatMessage(uint dwFlags, IntPtr lpSource, uint dwMessageId, uint dwLanguageId, System.Text.StringBuilder lpBuffer, int nSize, IntPtr Arguments);
        [DllImport("user32.dll")]
        private static extern bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFOEX lpmi);
        /// <summary>
        /// Sets cbSize to the marshaled size before calling the private overload, so callers need
        /// not fill it; returns the API's success flag.
        /// </summary>
        public static bool GetMonitorInfoEx(IntPtr unHnd, ref MONITORINFOEX miex)
        {
            miex.cbSize = (uint)Marshal.SizeOf(miex);

            return GetMonitorInfo(unHnd, ref miex);
        }

        [DllImport("user32.dll")]
        private static extern bool EnumDisplayDevices(string lpDevice, uint iDevNum, ref DISPLAY_DEVICE lpDisplayDevice, uint dwFlags);
        /// <summary>
        /// Fills cb and passes flags 0. Enumerate by raising iDevNum from 0 until it returns false;
        /// a null deviceName lists adapters, and an adapter's DeviceName lists its monitors.
        /// </summary>
        public static bool EnumDisplayDevices(string deviceName, uint iDevNum, ref DISPLAY_DEVICE displayDevice)
        {
            displayDevice.cb = Marshal.SizeOf(displayDevice);
            uint dwFlags = 0;
            return EnumDisplayDevices(deviceName, iDevNum, ref displayDevice, dwFlags);
        }
        /// <summary>
        /// True when the AttachedToDesktop bit is set, whatever other flags are also set.
        /// </summary>
        public static bool IsAttachedToDesktop(DISPLAY_DEVICE displayDevice)
        {
            bool bRes = false;

            if ((displayDevice.StateFlags & DisplayDeviceStateFlags.AttachedToDesktop) == DisplayDeviceStateFlags.AttachedToDesktop)
            {
                bRes = true;
            }

            return bRes;
        }

        /// <summary>
        /// Cuts strDriver at its first '{' and looks that tail up as a registry Driver value, e.g.
        /// "ABC{guid}\0001" becomes "{guid}\0001". Without a '{' it returns false and leaves szData
        /// untouched.
        /// </summary>
        public static bool GetEdidData(string strDriver, [MarshalAs(UnmanagedType.LPArray)]Byte[] szData)
        {
            bool bRes = false;

            int nIdx = strDriver.IndexOf(@"{");

            if (nIdx >= 0)
            {
                string szTmp = strDriver.Substring(nIdx);
                bRes = findEdidFromReg_NT(szTmp, szData);
            }

            return bRes;
        }

        /// <summary>
        /// Walks every device instance two levels under HKLM\SYSTEM\CurrentControlSet\Enum\DISPLAY
        /// and, where the Driver value equals strDriver, copies that instance's Device Parameters
        /// EDID value into szData. The search goes on after a match, so a later matching instance
        /// overwrites earlier bytes; szData must have room for every byte copied.
        /// </summary>
        private static bool findEdidFromReg_NT(string strDriver, [MarshalAs(UnmanagedType.LPArray)]Byte[] szData)
        {
            bool bRes = false;

            Microsoft.Win32.RegistryKey DispRoot = null;
            Microsoft.Win32.RegistryKey RKKID = null;
            Microsoft.Win32.RegistryKey RKKName = null;
            Microsoft.Win32.RegistryKey SubKey = null;
            Microsoft.Win32.RegistryKey keyDevParam = null;

            try
            {
                // Opened read-only; a missing key leaves the result false.
                DispRoot = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\DISPLAY\", false);
                if (DispRoot != null)
                {
                    string[] szNames = DispRoot.GetSubKeyNames();

                    foreach (string szSubName in szNames)
                    {
                        RKKID = DispRoot.OpenSubKey(szSubName);
                        if (RKKID != null)
                        {
                            string[] szTmpNameMine = RKKID.GetSubKeyNames();

                            foreach (string szTmpNameMine2 in szTmpNameMine)
                            {
                                RKKName = RKKID.OpenSubKey(szTmpNameMine2);
                                if (RKKName != null)
                                {
                                    string strDriverRes = (string)RKKName.GetValue("Driver");
                                    // Instances without a Driver value are skipped; a match needs
                                    // CompareTo to return 0.
                                    if ((strDriverRes != null) &&
                                        (strDriver.CompareTo(strDriverRes) == 0))
                                    {
                                        keyDevParam = RKKName.OpenSubKey("Device Parameters");

                                        if (keyDevParam != null)
                                        {
                                            Byte[] szTmp = (Byte[])keyDevParam.GetValue("EDID");

                                            if (szTmp != null)
                                            {
                                                for (int i = 0; i < szTmp.Length; i++)
                                                {
                                                    // Limits the copy to indices 0 to 255, so a 384-byte
                                                    // EDID yields only its first 256 bytes.
                                                    if (i > 255) { break; }

                                                    szData[i] = szTmp[i];
                                                }
                                                // Once set, later non-matching instances never clear
                                                // it.
                                                bRes = true;
                                            }
                                            keyDevParam.Close();
                                        }
                                    }

                                    RKKName.Close();
                                }
                            }

                            RKKID.Close();
                        }
                    }
                    DispRoot.Close();
                }
            }
            catch
            {
                // Any registry error ends the search; open keys are closed and whatever result was
                // reached so far is returned.
                if (keyDevParam != null) keyDevParam.Close();
                if (RKKName != null) RKKName.Close();
                if (RKKID != null) RKKID.Close();
                if (DispRoot != null) DispRoot.Close();
            }

            return bRes;
        }

        /// <summary>
        /// Settle time in milliseconds after a set command, keyed by (page, VCP code); filled
        /// lazily by initWaitTime.
        /// </summary>
        private static System.Collections.Generic.Dictionary<KeyValuePair<ushort, byte>, int> pageVcpWaitTimeDic =
            new System.Collections.Generic.Dictionary<KeyValuePair<ushort, byte>, int>();
        private static void initWaitTime()
        {
            // Fills only while empty, so repeat calls don't Add duplicate keys, which would throw.
            if(pageVcpWaitTimeDic.Count == 0)
            {
                KeyValuePair<ushort, byte> kvp;

                kvp = new KeyValuePair<ushort, byte>(0x0000, 0x10);
                pageVcpWaitTimeDic.Add(kvp, 40);
                kvp = new KeyValuePair<ushort, byte>(0x0000, 0xE0);
                pageVcpWaitTimeDic.Add(kvp, 20);
                kvp = new KeyValuePair<ushort, byte>(0x0000, 0xE1);
                pageVcpWaitTimeDic.Add(kvp, 30);
                kvp = new KeyValuePair<ushort, byte>(0x0010, 0xE3);
                pageVcpWaitTimeDic.Add(kvp, 30);
                kvp = new KeyValuePair<ushort, byte>(0x0010, 0xE6);
                pageVcpWaitTimeDic.Add(kvp, 30);
                kvp = new KeyValuePair<ushort, byte>(0x0010, 0xE9);
                pageVcpWaitTimeDic.Add(kvp, 30);
                kvp = new KeyValuePair<ushort, byte>(0x0010, 0xEC);
                pageVcpWaitTimeDic.Add(kvp, 30);
                kvp = new KeyValuePair<ushort, byte>(0x0010, 0xEF);
                pageVcpWaitTimeDic.Add(kvp, 30);
                kvp = new KeyValuePair<ushort, byte>(0x0020, 0xE2);
                pageVcpWaitTimeDic.Add(kvp, 40);
                kvp = new KeyValuePair<ushort, byte>(0x00E0, 0xE2);
                pageVcpWaitTimeDic.Add(kvp, 40);
                kvp = new KeyValuePair<ushort, byte>(0x00E0, 0xE3);
                pageVcpWaitTimeDic.Add(kvp, 40);
                kvp = new KeyValuePair<ushort, byte>(0x00E0, 0xEA);
                pageVcpWaitTimeDic.Add(kvp, 30);
                kvp = new KeyValuePair<ushort, byte>(0x00F0, 0xE3);
                pageVcpWaitTimeDic.Add(kvp, 90);
            }
        }
        /// <summary>
        /// Returns the milliseconds to sleep after a command. Reads always get 20; sets use the
        /// table, or 60 when the pair is absent, e.g. page 0x00F0 code 0xE3 gives 90 and page
        /// 0x0000 code 0x12 gives 60. usPage only selects this time; the dxva2 calls never receive
        /// it.
        /// </summary>
        private static int GetCmdWaitTime(ushort usPage, byte bVcp, bool flgSetCmd)
        {
            int unWaitTime = 0;            

            initWaitTime();

            KeyValuePair<ushort, byte> kvp = new KeyValuePair<ushort, byte>(usPage, bVcp);
            if(flgSetCmd)
            {
                if (pageVcpWaitTimeDic.ContainsKey(kvp))
                {
                    unWaitTime = pageVcpWaitTimeDic[kvp];
                }
                else
                {
                    unWaitTime = 60;
                }
            }
            else
            {
                unWaitTime = 20;
            }

            return unWaitTime;
        }

        /// <summary>
        /// Reads a VCP code into unCurValue and unMaxValue and returns the API result. Each call
        /// costs at least the 20 ms read wait, plus the configured delay when the explorer count
        /// moved.
        /// </summary>
        public static bool getValue(
            IntPtr unHnd,
            ushort usPage,
            byte bVcp,
            ref uint unCurValue,
            ref uint unMaxValue)
        {
            bool bRes = false;
            int processPre = 0;

            // The explorer count is compared with the count stored by the previous getValue or
            // setValue call; a change triggers the m_nDdcciWaitAfterLogon sleep before the monitor
            // is addressed.
            System.Diagnostics.Process[] pSelect = System.Diagnostics.Process.GetProcessesByName("explorer");
            if (pSelect.Length != Content.m_inst.m_pc.m_nUserNumBk)
            {
                System.Threading.Thread.Sleep(Content.m_inst.m_confData.m_nDdcciWaitAfterLogon);
            }
            bool bResTmp = GetVCPFeatureAndVCPFeatureReply(unHnd, bVcp, IntPtr.Zero, ref unCurValue, ref unMaxValue);

            // Storing the new count after the call makes the delay apply once per change, not on
            // every command.
            Content.m_inst.m_pc.m_nUserNumBk = pSelect.Length;

            // The settle sleep runs even when the read failed, so the next command is spaced the
            // same way.
            processPre = GetCmdWaitTime(usPage, bVcp, false);
            System.Threading.Thread.Sleep(processPre);

            if (bResTmp)
            {
                bRes = true;
            }

            return bRes;
        }

        /// <summary>
        /// Writes unCurValue to a VCP code. Without bVerify it returns the write result; with
        /// bVerify it reads the code back and succeeds only if the read value equals the one
        /// written.
        /// </summary>
        public static bool setValue(
            IntPtr unHnd,
            ushort usPage,
            byte bVcp,
            uint unCurValue,
            bool bVerify)
        {
            bool bRes = false;
            int processPre = 0;

            System.Diagnostics.Process[] pSelect = System.Diagnostics.Process.GetProcessesByName("explorer");
            if (pSelect.Length != Content.m_inst.m_pc.m_nUserNumBk)
            {
                System.Threading.Thread.Sleep(Content.m_inst.m_confData.m_nDdcciWaitAfterLogon);
            }
            bool bResTmp = SetVCPFeature(unHnd, bVcp, unCurValue);

            Content.m_inst.m_pc.m_nUserNumBk = pSelect.Length;

            // The set wait comes from the table, e.g. 40 ms for page 0x0020 code 0xE2, and runs
            // before any verify read.
            processPre = GetCmdWaitTime(usPage, bVcp, true);
            System.Threading.Thread.Sleep(processPre);

            // A failed write skips the read-back and returns false.
            if (bVerify)
            {
                if (bResTmp)
                {
                    uint unCurValTmp = 0;
                    uint unMaxValTmp = 0;

                    // The read-back repeats the explorer-count check because it is a second
                    // monitor command.
                    System.Diagnostics.Process[] pSelect2 = System.Diagnostics.Process.GetProcessesByName("explorer");
                    if (pSelect2.Length != Content.m_inst.m_pc.m_nUserNumBk)
                    {
                        System.Threading.Thread.Sleep(Content.m_inst.m_confData.m_nDdcciWaitAfterLogon);
                    }
                    bResTmp = GetVCPFeatureAndVCPFeatureReply(unHnd, bVcp, IntPtr.Zero, ref unCurValTmp, ref unMaxValTmp);

                    Content.m_inst.m_pc.m_nUserNumBk = pSelect2.Length;

                    processPre = GetCmdWaitTime(usPage, bVcp, false);
                    System.Threading.Thread.Sleep(processPre);

                    if (bResTmp)
                    {
                        // Only the current value is compared; the maximum read back is discarded.
                        if (unCurValue == unCurValTmp)
                        {
                            bRes = true;
                        }
                    }
                }
            }
            else
            {
                if (bResTmp)
                {
                    bRes = true;
                }
            }

            return bRes;
        }

        /// <summary>
        /// Takes the lock through getMutex, then writes usPage into VCP 0xE1 with verification.
        /// With bRetry the write is tried up to 5 times 200 ms apart, otherwise once. If it never
        /// succeeds, releaseMutex is called with retries.
        /// </summary>
        public static bool catchMutex(IntPtr unHnd, ushort usPage, bool bRetry)
        {
            bool bRes = false;

            if (getMutex(unHnd, bRetry))
            {
                int nRetry = 1;
                int nPre = 0;

                if (bRetry)
                {
                    nRetry = 5;
                    nPre = 200;
                }

                for (int i = 0; i < nRetry; i++)
                {
                    if (LibDdcci.setValue(unHnd, 0, 0xE1, usPage, true))
                    {
                        bRes = true;
                    }

                    if (bRes)
                    {
                        break;
                    }

                    // The sleep also follows the last failed try, so five failures add 1000 ms of
                    // retry sleep on top of the command waits.
                    System.Threading.Thread.Sleep(nPre);
                }

                if (bRes == false)
                {
                    releaseMutex(unHnd, true);
                }
            }

            return bRes;
        }

        /// <summary>
        /// Clears the lock by writing 0 to VCP 0xE0 on page 0, verified by read-back, with the same
        /// retry counts as catchMutex.
        /// </summary>
        public static bool releaseMutex(IntPtr unHnd, bool bRetry)
        {
            bool bRes = false;

            int nRetry = 1;
            int nPre = 0;

            if (bRetry)
            {
                nRetry = 5;
                nPre = 200;
            }

            for (int i = 0; i < nRetry; i++)
            {
                if (LibDdcci.setValue(unHnd, 0, 0xE0, 0, true))
                {
                    bRes = true;
                }

                if (bRes)
                {
                    break;
                }

                System.Threading.Thread.Sleep(nPre);
            }

            return bRes;
        }

        /// <summary>
        /// Works in two phases. It first polls VCP 0xE0 until it reads as free, then writes this
        /// process's id there. It counts as free when the read succeeds with a maximum above 0 and
        /// the value is 0, or when isEnableRepairMutex accepts the id held there. If no poll finds
        /// it free, nothing is written and false is returned.
        /// </summary>
        private static bool getMutex(IntPtr unHnd, bool bRetry)
        {
            bool bRes = false;

            int nRetry = 1;
            int nPre = 0;

            if (bRetry)
            {
                nRetry = 5;
                nPre = 200;
            }

            bool bCatchable = false;
            for (int i = 0; i < nRetry; i++)
            {
                uint unCurMutex = 0;
                uint unMaxMutex = 0;

                // A maximum of 0 is treated as the code being unusable, so the lock is not taken.
                if (LibDdcci.getValue(
                    unHnd,
                    0,
                    0xE0,
                    ref unCurMutex,
                    ref unMaxMutex) &&
                   (unMaxMutex > 0))
                {
                    if (unCurMutex == 0)
                    {
                        bCatchable = true;
                    }
                    else if (isEnableRepairMutex(unCurMutex))
                    {
                        bCatchable = true;
                    }
                }

                if (bCatchable)
                {
                    break;
                }

                System.Threading.Thread.Sleep(nPre);
            }

            if (bCatchable)
            {
                // This id, cast to uint, is what any later getMutex reads back and checks with
                // isEnableRepairMutex.
                System.Diagnostics.Process pCur = System.Diagnostics.Process.GetCurrentProcess();                

                uint unMutex = (uint)pCur.Id;

                // Each write is verified by read-back, so success means the monitor returned this
                // id.
                for (int i = 0; i < nRetry; i++)
                {
                    if (LibDdcci.setValue(unHnd, 0, 0xE0, unMutex, true))
                    {
                        bRes = true;
                    }

                    if (bRes)
                    {
                        break;
                    }

                    System.Threading.Thread.Sleep(nPre);
                }
            }

            return bRes;
        }

        /// <summary>
        /// Returns true when the id belongs to a process named ZenreLia, including this
        /// one, or when no running process has that id. It returns false only for a live process
        /// with another name.
        /// </summary>
        private static bool isEnableRepairMutex(uint unCurMutex)
        {
            bool bRet = false;
            bool bFind1 = false;
            bool bFind2 = false;

            System.Diagnostics.Process[] pAllSelect = System.Diagnostics.Process.GetProcessesByName("ZenreLia");
            foreach (System.Diagnostics.Process pSelect in pAllSelect)
            {
                if (pSelect.Id == unCurMutex)
                {
                    bFind1 = true;
                    break;
                }
            }

            // The full process list is scanned only when no ZenreLia process has the id, to learn
            // whether any live process has it at all.
            if (!bFind1)
            {
                System.Diagnostics.Process[] pProcesses = System.Diagnostics.Process.GetProcesses();
                foreach (System.Diagnostics.Process pProcess in pProcesses)
                {
                    if (pProcess.Id == unCurMutex)
                    {
                        bFind2 = true;
                        break;
                    }
                }
            }

            if (bFind1 || (bFind2 == false))
            {
                bRet = true;
            }

            return bRet;
        }
    }
}
