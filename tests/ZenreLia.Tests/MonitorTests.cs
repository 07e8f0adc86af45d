/*
 * Drives the separate monitor process through OpeMonProc: each test fills an OpeMonInfo, either a
 * search or one operation on one monitor, runs it with a time limit, and reads the results back
 * through DeserializeParam and DeserializePcInfo. The search is expected to list two monitors in a
 * fixed order, the one with extended support first and the standard one second. Capability parsing
 * and the page lock are tested directly on Mon and LibDdcci.
 */
using System;
using System.Diagnostics;
using Xunit;

namespace ZenreLia.Tests
{
    /// <summary>The monitor-operation process (Monitor.exe) through OpeMonProc, on the monitors' stand-in.</summary>
    [Collection("service")]
    public class MonitorTests
    {
        public MonitorTests(ServiceFixture fixture)
        {
            // Every test waits until the service has started before calling the process.
            fixture.WaitStarted();
        }

        private static PcInfo search()
        {
            OpeMonInfo info = new OpeMonInfo();
            info.InitSearch();
            // SUCCESS only says the process finished within 60000 ms; m_bSuccess says the search
            // itself succeeded.
            Assert.Equal(OpeMonInfo.SUCCESS, OpeMonProc.OperationMonitor(info, 60000));
            Assert.True(OpeMonProc.DeserializeParam().m_targetMon.m_bSuccess);
            return OpeMonProc.DeserializePcInfo();
        }

        private static Ope value(Mon mon, string strOpeId)
        {
            // Find returns null when the monitor lacks the operation, so reading m_nValue from the
            // result then throws NullReferenceException.
            return mon.m_opeData.m_opeList.Find(o => o.m_strOpeId == strOpeId);
        }

        private static bool operate(Mon mon, string strOpeId, int nValue, OpeMonInfo.OPE_TYPE type)
        {
            Ope ope = new Ope();
            ope.m_strOpeId = strOpeId;
            ope.m_nValue = nValue;
            OpeMonInfo info = new OpeMonInfo();
            info.Init(mon, ope, type);
            // True needs both the process result and the target monitor's own success.
            return OpeMonProc.OperationMonitor(info, 60000) == OpeMonInfo.SUCCESS && OpeMonProc.DeserializeParam().m_targetMon.m_bSuccess;
        }

        [Fact]
        public void SearchFindsBothMonitorsWithTheirIdentityAndValues()
        {
            PcInfo pcInfo = search();
            // The count is unsigned, hence the 2u literal.
            Assert.Equal(2u, pcInfo.m_unMonNum);
            Mon ext = pcInfo.m_monList[0], std = pcInfo.m_monList[1];
            // the extended monitor: identity from its string registers
            Assert.Equal(new[] { "MX241", "24A00001X", "HWP" }, new[] { ext.m_strModelName, ext.m_strSerialNo, ext.m_strManufactureID });
            Assert.True(ext.m_bDdcciExSup && ext.m_bDdcciStdSup && !ext.m_bUnsupportDDCCIMonitor);
            Assert.True(ext.IsSupportGetPageVcp(0xE0, 0xE3));
            Assert.Equal(1234, value(ext, "0000 C0").m_nValue);
            Assert.Equal(100, value(ext, "0000 10").m_nMaxValue);
            // Every operation listed for the extended monitor was read successfully.
            Assert.All(ext.m_opeData.m_opeList, o => Assert.True(o.m_bResult));
            // the standard one: identity from its EDID
            Assert.Equal(new[] { "ST190", "ST7700042", "ACR" }, new[] { std.m_strModelName, std.m_strSerialNo, std.m_strManufactureID });
            Assert.True(std.m_bDdcciStdSup && !std.m_bDdcciExSup && std.m_bUnsupportDDCCIMonitor);
        }

        [Fact]
        public void PowerAndBrightnessSetThroughTheProcessAreReadBackByTheNextSearch()
        {
            Mon ext = search().m_monList[0];
            try
            {
                Assert.True(operate(ext, "0020 E2", 0, OpeMonInfo.OPE_TYPE.POWER));
                Assert.True(operate(ext, "0000 10", 30, OpeMonInfo.OPE_TYPE.BRIGHTNESS));
                // A new search reads back both values; the rejected value of 500 that follows
                // exceeds the maximum of 100 read for "0000 10".
                Mon again = search().m_monList[0];
                Assert.Equal(0, value(again, "0020 E2").m_nValue);
                Assert.Equal(30, value(again, "0000 10").m_nValue);
                // a value the monitor does not take fails
                Assert.False(operate(ext, "0000 10", 500, OpeMonInfo.OPE_TYPE.BRIGHTNESS_STD));
            }
            finally
            {
                // Sets "0020 E2" back to 1 even if an assertion failed, so later searches do not
                // find it at 0.
                Assert.True(operate(ext, "0020 E2", 1, OpeMonInfo.OPE_TYPE.POWER));
            }
        }

        [Fact]
        public void CapabilityStringWithOnlyOneEndMarkerGivesItsVcpCodes()
        {
            Mon mon = new Mon();
            // The string holds a single "(" ... ")" group around the vcp list; "14(05 06)" gives
            // code 0x14 a value list.
            mon.m_strCapa = "(prot(monitor)type(lcd)vcp(02 10 14(05 06))mccs_ver(2.1))";
            Assert.True(mon.getSupVcp());
            Assert.True(mon.IsSupportVcp(0x10, 50));
            // A code with a value list is supported only for the listed values, 5 but not 7; code
            // 0x10 has none and accepts 50.
            Assert.True(mon.IsSupportVcp(0x14, 5));
            Assert.False(mon.IsSupportVcp(0x14, 7));
        }

        [Fact]
        public void ProcessThatDoesNotEndInTimeGivesTimeout()
        {
            OpeMonInfo info = new OpeMonInfo();
            info.InitSearch();
            // A 1 ms limit ends before the process can finish, giving TIMEOUT_SVC.
            Assert.Equal(OpeMonInfo.TIMEOUT_SVC, OpeMonProc.OperationMonitor(info, 1));
        }

        [Fact]
        public void PageLockHeldByALiveProcessIsNotTaken()
        {
            IntPtr hMon = search().m_monList[0].m_hPhsMon;
            // A running "sleep" process whose id is written with setValue to page 0, code 0xE0,
            // plays the lock holder.
            Process other = Process.Start(new ProcessStartInfo("sleep", "60") { UseShellExecute = false });
            try
            {
                Assert.True(LibDdcci.setValue(hMon, 0, 0xE0, (uint)other.Id, true));
                Assert.False(LibDdcci.catchMutex(hMon, 0x10, false));
                other.Kill();
                // Once that process has exited, catchMutex takes the lock.
                other.WaitForExit();
                // the holder is gone: the lock may be repaired
                Assert.True(LibDdcci.catchMutex(hMon, 0x10, false));
            }
            finally
            {
                // Releases the lock even when an assertion failed, and ends the holder process if
                // it is still running.
                LibDdcci.releaseMutex(hMon, false);
                if (!other.HasExited)
                {
                    other.Kill();
                }
            }
        }
    }
}
