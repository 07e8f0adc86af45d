/*
 * Runs one monitor operation described in the operation file and reports the outcome through
 * result files and the exit code. Main reads an OpeMonInfo and loads the settings. For a search it
 * lists every monitor and writes the list as PcInfo. For any other operation it finds the monitor
 * whose model name and serial number match the target and applies the operation through operate.
 * searchMon builds each Mon from display enumeration, DDC/CI and EDID, and also adds it to the PC
 * list in the shared Content.
 */
using System;
using System.Collections.Generic;

namespace ZenreLia
{
    /// <summary>
    /// モニタ操作プロセス(Monitor.exe)：運用リストファイルのOpeMonInfoを実行し、結果ファイルを書いて、
    /// OpeMonInfoの終了コードで終わる
    /// </summary>
    static class Monitor
    {
        static int Main()
        {
            OpeMonInfo info = OpeMonProc.Deserialize(OpeMonProc.GetFilePath(OpeMonProc.STR_OPE_FILE)) as OpeMonInfo;
            if (info == null)
            {
                // When the file does not yield an OpeMonInfo, the process ends before the settings
                // or any monitor are touched, and no result file is written.
                return OpeMonInfo.FAILED_READ_OPE_FILE_PRC;
            }
            try
            {
                Content.m_inst.m_confData.loadFile();
                if (info.m_opeType == OpeMonInfo.OPE_TYPE.SEARCH)
                {
                    PcInfo pcInfo = new PcInfo();
                    pcInfo.m_monList = searchMon(true);
                    pcInfo.m_unMonNum = (uint)pcInfo.m_monList.Count;
                    try
                    {
                        OpeMonProc.Serialize(OpeMonProc.GetFilePath(OpeMonProc.STR_PCINFO_FILE), pcInfo);
                    }
                    catch (Exception ex)
                    {
                        SysLogger.LibLog.logger.Info(ex.Message);
                        return OpeMonInfo.FAILED_CREATE_RESULT_FILE_PRC;
                    }
                    info.m_targetMon.m_bSuccess = true;
                }
                else
                {
                    // If no monitor matches, m_bSuccess keeps the value it was read with and the
                    // exit code is still SUCCESS.
                    Mon mon = searchMon(false).Find(m => m.m_strModelName == info.m_targetMon.m_strModelName
                        && m.m_strSerialNo == info.m_targetMon.m_strSerialNo);
                    if (mon != null)
                    {
                        info.m_targetMon.m_hPhsMonitor = (uint)mon.m_hPhsMon;
                        info.m_targetMon.m_bSuccess = operate(mon, info.m_opeType, info.m_targetMon.m_ope);
                    }
                }
                // SUCCESS here means the process ran to the end; whether the operation itself
                // worked is carried in m_bSuccess.
                info.m_iExitCode = OpeMonInfo.SUCCESS;
            }
            catch (Exception ex)
            {
                SysLogger.LibLog.logger.Info(ex.ToString());
                // An exception while loading settings, searching or operating ends with
                // FAILED_ABNORMAL_END_PRC, and no result file is written.
                return OpeMonInfo.FAILED_ABNORMAL_END_PRC;
            }
            try
            {
                OpeMonProc.Serialize(OpeMonProc.GetFilePath(OpeMonProc.STR_RESULT_FILE), info);
            }
            catch (Exception ex)
            {
                SysLogger.LibLog.logger.Info(ex.Message);
                return OpeMonInfo.FAILED_CREATE_RESULT_FILE_PRC;
            }
            return OpeMonInfo.SUCCESS;
        }

        /// <summary>
        /// 操作を実行する
        /// </summary>
        private static bool operate(Mon mon, OpeMonInfo.OPE_TYPE type, Ope ope)
        {
            // SEARCH and any type not listed return false, though Main never passes SEARCH here.
            switch (type)
            {
                case OpeMonInfo.OPE_TYPE.POWER:
                case OpeMonInfo.OPE_TYPE.ECOVIEW:
                case OpeMonInfo.OPE_TYPE.KEYLOCK:
                case OpeMonInfo.OPE_TYPE.BRIGHTNESS_STD:
                    return mon.doDdcciSet(ope);
                case OpeMonInfo.OPE_TYPE.BRIGHTNESS:
                    return mon.doDdcciSetBrightness(ope);
            }
            return false;
        }

        /// <summary>
        /// 表示モニタと物理モニタを列挙し、DDC/CIとEDIDからモニタ情報を作る
        /// </summary>
        /// <param name="bValues">Operation.xmlの操作の現在値も読む</param>
        private static List<Mon> searchMon(bool bValues)
        {
            List<IntPtr> hMonList = new List<IntPtr>();
            LibDdcci.EnumDisplayMonitors(IntPtr.Zero, IntPtr.Zero,
                (IntPtr hMonitor, IntPtr hdcMonitor, ref LibDdcci.RECT lprcMonitor, IntPtr dwData) => { hMonList.Add(hMonitor); return true; }, IntPtr.Zero);

            List<Mon> monList = new List<Mon>();
            foreach (IntPtr hMon in hMonList)
            {
                LibDdcci.MONITORINFOEX miex = new LibDdcci.MONITORINFOEX();
                LibDdcci.DISPLAY_DEVICE dd = new LibDdcci.DISPLAY_DEVICE();
                uint unNum = 0;
                LibDdcci.PHYSICAL_MONITOR pm = new LibDdcci.PHYSICAL_MONITOR();
                // A monitor is skipped when its info or display device cannot be read, it is not
                // attached to the desktop, it reports no physical monitor, or the first physical
                // monitor cannot be obtained; only one physical monitor is taken per handle.
                if (!LibDdcci.GetMonitorInfoEx(hMon, ref miex)
                    || !LibDdcci.EnumDisplayDevices(miex.szDevice, 0, ref dd) || !LibDdcci.IsAttachedToDesktop(dd)
                    || !LibDdcci.GetNumberOfPhysicalMonitorsFromHMONITOR(hMon, ref unNum) || unNum < 1
                    || !LibDdcci.GetPhysicalMonitorsFromHMONITOR(hMon, 1, ref pm))
                {
                    continue;
                }
                Mon mon = new Mon();
                mon.m_hMon = hMon;
                mon.m_strDeviceName = miex.szDevice;
                mon.m_rectMon = new Mon.RECT(miex.rcMonitor.left, miex.rcMonitor.top, miex.rcMonitor.right, miex.rcMonitor.bottom);
                mon.m_strDeviceKey = dd.DeviceKey;
                mon.m_hPhsMon = pm.hPhysicalMonitor;
                mon.m_strDesc = pm.szPhysicalMonitorDescription;
                // Added to the shared PC list as well as to the returned list, before any
                // capability checks.
                Content.m_inst.m_pc.m_monList.Add(mon);

                mon.m_bDdcciStdSup = mon.getCapa(true) && mon.getSupVcp();
                // Extended support needs standard support plus the mutex page, extended
                // capabilities and page VCPs; a monitor without it is flagged unsupported.
                mon.m_bDdcciExSup = mon.m_bDdcciStdSup && mon.isSupMutexPage() && mon.getExCapa(false, true) && mon.getSupPageVcp();
                mon.m_bUnsupportDDCCIMonitor = !mon.m_bDdcciExSup;
                bool bEdid = mon.getEdid(true);
                // When the EDID was read, it replaces the serial number and model name whenever
                // extended support is missing or either DDC/CI read fails.
                if (!(mon.m_bDdcciExSup && mon.getSerialNo(false, true) && mon.getModelName(false, true)) && bEdid)
                {
                    mon.getSerialNoFromEDID();
                    mon.getModelNameFromEDID();
                }
                if (bEdid)
                {
                    mon.getManufactureID();
                }
                // Current values are read only in search mode, only with extended support, and
                // only if the operation file loads.
                if (bValues && mon.m_bDdcciExSup && mon.m_opeData.loadFile())
                {
                    foreach (Ope ope in mon.m_opeData.m_opeList)
                    {
                        mon.doDdcciGet(ope);
                    }
                }
                monList.Add(mon);
            }
            return monList;
        }
    }
}
