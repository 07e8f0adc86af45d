/*
 * Drives the service's power handling end to end. Requests built with ServiceFixture.Request go
 * out through fixture.Ask, and each result is checked twice: in the answer, and in the monitor
 * state file read through StandIn. All tests share the one service that ServiceFixture starts, so
 * the mouse test puts Config.xml and the monitors back in its finally block for the tests that
 * come after it.
 */
using System;
using Xunit;

namespace ZenreLia.Tests
{
    /// <summary>PC power-off and monitor power-on by mouse, requested as the console requests them.</summary>
    [Collection("service")]
    public class PowerTests
    {
        private readonly ServiceFixture fixture;

        public PowerTests(ServiceFixture fixture)
        {
            this.fixture = fixture;
            // Blocks until the service's first report has been collected. Collected messages are
            // kept, so only the first test to run actually waits here.
            fixture.WaitStarted();
        }

        [Fact]
        public void PcPowerOffIsAnsweredAndThenRecorded()
        {
            int nBefore = StandIn.Value("shutdowns");
            TeleMsg ans = fixture.Ask(ServiceFixture.Request(TeleMsg.MsgId.REQ_POWEROFF_PC_FROM_SVR, "req-pc-off"), TeleMsg.MsgId.ANS_POWEROFF_PC_FROM_CLT);
            long lAnswered = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Assert.NotNull(ans);
            Assert.Equal("True", ans.m_teleMsgPc.m_pcValueDic["PcResult"]);
            Assert.True(StandIn.WaitUntil(() => StandIn.Value("shutdowns") == nBefore + 1, 30));
            // lAnswered is taken after the answer came, so a shutdown recorded after answering
            // carries a time no earlier than it. The one second of slack covers rounding to whole
            // seconds.
            Assert.True(StandIn.Value("last_shutdown") >= lAnswered - 1);
        }

        /// <summary>
        /// Sends one operation for monitor MX241 whose value is nValue followed by " 1" (0 gives "0
        /// 1"). It then asserts that this monitor's MonResult is True.
        /// </summary>
        private void power(int nValue, string strDateTime)
        {
            TeleMsg req = ServiceFixture.Request(TeleMsg.MsgId.REQ_OPE_MON_FROM_SVR, strDateTime);
            req.m_teleMsgPc.m_teleMsgMonList.Add(ServiceFixture.Monitor("MX241", "24A00001X", "0020 E2", nValue + " 1"));
            TeleMsg ans = fixture.Ask(req, TeleMsg.MsgId.ANS_OPE_MON_FROM_CLT);
            Assert.NotNull(ans);
            Assert.Equal("True", ans.m_teleMsgPc.m_teleMsgMonList[0].m_monValueDic["MonResult"]);
        }

        [Fact]
        public void MovingTheMouseAfterAnApplicationPowerOffPowersTheMonitorsOnOnlyWhenMouseMoveIsOn()
        {
            try
            {
                TestData.WriteConfig("console", ServiceFixture.SVR_PORT, ServiceFixture.CLT_PORT, true);
                fixture.Invoke("OnCustomCommand", new object[] { 129 });
                // The config is written with MouseMove True and the service is sent custom command
                // 129 before the monitors are switched off with value 0.
                power(0, "req-mouse-on-off");
                Assert.Equal(0, StandIn.Value("display_power"));
                StandIn.Set("cursor", "40 30");
                // A cursor move must bring both display_power and VCP 0020 E2 of monitor 0 back to
                // 1 within 30 seconds.
                Assert.True(StandIn.WaitUntil(() => StandIn.Value("display_power") == 1 && StandIn.Vcp(0, "0020", "E2") == 1, 30));

                TestData.WriteConfig("console", ServiceFixture.SVR_PORT, ServiceFixture.CLT_PORT, false);
                fixture.Invoke("OnCustomCommand", new object[] { 130 });
                power(0, "req-mouse-off-off");
                StandIn.Set("cursor", "80 60");
                // With MouseMove False, the same kind of move must leave display_power below 1 for
                // the whole 5 seconds.
                Assert.False(StandIn.WaitUntil(() => StandIn.Value("display_power") == 1, 5));
            }
            finally
            {
                TestData.WriteConfig("console", ServiceFixture.SVR_PORT, ServiceFixture.CLT_PORT, false);
                fixture.Invoke("OnCustomCommand", new object[] { 130 });
                // Sends value 1, the counterpart of the 0 used above, so later tests do not start
                // with the monitors left off.
                power(1, "req-mouse-restore");
            }
        }
    }
}
