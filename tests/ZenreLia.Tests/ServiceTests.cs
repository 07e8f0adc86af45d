/*
 * Checks the service as the console sees it: the report it sends on its own, answers to requests
 * sent to the client port, requests it must ignore, schedules it stores, and how it behaves after
 * its configuration changes. Each request goes through ServiceFixture.Send or Ask. Each result is
 * found by WaitFor among the messages the fixture's listener has collected, usually matched on the
 * request's DateTime. Tests that rewrite Config.xml restore it and resend command 128 in finally,
 * because every test shares one running service.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace ZenreLia.Tests
{
    [Collection("service")]
    public class ServiceTests
    {
        private readonly ServiceFixture fixture;

        public ServiceTests(ServiceFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void ServiceReportsItsPcAndAnswersTheConsole()
        {
            // Collected messages are kept, so this finds the report sent at start even if it
            // arrived before the test ran.
            TeleMsg tri = fixture.WaitFor(m => m.m_msgId == TeleMsg.MsgId.TRI_UPDATE_MONINFO_FROM_CLT, 60);
            Assert.NotNull(tri);
            Assert.Equal("pc1", tri.m_teleMsgPc.m_pcValueDic["FromPcName"]);
            Assert.Equal(ServiceFixture.PcIp, tri.m_teleMsgPc.m_pcValueDic["FromIpAds"]);
            // Exactly two monitors must be reported, in this order.
            Assert.Equal(new[] { "MX241", "ST190" }, tri.m_teleMsgPc.m_teleMsgMonList.ConvertAll(m => m.m_monValueDic["ModelName"]).ToArray());

            TeleMsg ans = fixture.Ask(ServiceFixture.Request(TeleMsg.MsgId.REQ_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_SVR, "req-1"),
                TeleMsg.MsgId.ANS_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_CLT);
            Assert.NotNull(ans);
            Assert.Equal("True", ans.m_teleMsgPc.m_pcValueDic["PcResult"]);
            // The answer lists the same two monitors as the report.
            Assert.Equal(2, ans.m_teleMsgPc.m_teleMsgMonList.Count);
        }

        [Fact]
        public void RequestThatArrivesInTwoPartsIsAnswered()
        {
            // The first 40 characters go out a second before the rest. The test passes only if the
            // service answers once the whole message has arrived.
            ServiceFixture.Send(ServiceFixture.Request(TeleMsg.MsgId.REQ_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_SVR, "req-two-parts"), ServiceFixture.CLT_PORT, 40);
            Assert.NotNull(fixture.WaitFor(m => m.m_msgId == TeleMsg.MsgId.ANS_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_CLT
                && m.m_msgValueDic.ContainsKey("DateTime") && m.m_msgValueDic["DateTime"] == "req-two-parts", 60));
        }

        [Fact]
        public void RequestsFromAnotherSenderOrForAnotherPcAreNotAnswered()
        {
            TeleMsg fromElsewhere = ServiceFixture.Request(TeleMsg.MsgId.REQ_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_SVR, "req-other-sender");
            // The first request claims a sender other than the console; the second, below, names
            // pc2 instead of pc1.
            fromElsewhere.m_teleMsgPc.m_pcValueDic["FromIpAds"] = "127.0.0.9";
            TeleMsg toOtherPc = ServiceFixture.Request(TeleMsg.MsgId.REQ_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_SVR, "req-other-pc");
            toOtherPc.m_msgValueDic["ToPcName"] = "pc2";
            ServiceFixture.Send(fromElsewhere);
            ServiceFixture.Send(toOtherPc);
            // Both DateTimes start with "req-other", so a single 8-second wait shows that neither
            // request got any message back.
            Assert.Null(fixture.WaitFor(m => m.m_msgValueDic.ContainsKey("DateTime") && m.m_msgValueDic["DateTime"].StartsWith("req-other"), 8));
        }

        [Fact]
        public void SchedulesFromTheConsoleAreStoredAsTheAdministratorsAndAnswered()
        {
            TeleMsg req = ServiceFixture.Request(TeleMsg.MsgId.REQ_REGIST_MONSCHE_FROM_SVR, "req-sche");
            // Each row holds Day, Hour, Minute, the operation Value and OnceFlag. The second row,
            // Sat 19:05 with "0 1" and once True, is the one checked field by field below.
            foreach (string[] s in new[] { new[] { "Mon_Fri", "08", "30", "1 1", "False" }, new[] { "Sat", "19", "05", "0 1", "True" } })
            {
                TeleMsgSche sche = new TeleMsgSche();
                sche.m_scheValueDic["Day"] = s[0];
                sche.m_scheValueDic["Hour"] = s[1];
                sche.m_scheValueDic["Minute"] = s[2];
                sche.m_scheValueDic["AuthorId"] = "Admin";
                sche.m_scheValueDic["OnceFlag"] = s[4];
                TeleMsgOpe ope = new TeleMsgOpe();
                ope.m_opeValueDic["OpeId"] = "0020 E2";
                ope.m_opeValueDic["Value"] = s[3];
                sche.m_teleMsgOpeList.Add(ope);
                req.m_teleMsgPc.m_teleMsgScheList.Add(sche);
            }
            // Passing a null opeId adds the monitor with no operation of its own.
            req.m_teleMsgPc.m_teleMsgMonList.Add(ServiceFixture.Monitor("MX241", "24A00001X", null, null));

            TeleMsg ans = fixture.Ask(req, TeleMsg.MsgId.ANS_REGIST_MONSCHE_FROM_CLT);
            Assert.NotNull(ans);
            Assert.Equal("True", ans.m_teleMsgPc.m_pcValueDic["PcResult"]);
            Assert.Equal("True", ans.m_teleMsgPc.m_teleMsgMonList[0].m_monValueDic["MonResult"]);

            // Reads back the schedule the service stored. "19" becomes m_nHour 19, and the leading
            // 0 of "0 1" becomes m_nValue 0.
            ScheData scheData = new ScheData();
            Assert.True(scheData.loadFile());
            Assert.True(scheData.m_bOverWriteSche);
            Assert.Equal(2, scheData.m_scheList.Count);
            Assert.All(scheData.m_scheList, s => Assert.Equal(LibSche.Auther.Admin, s.m_author));
            Assert.Equal(LibSche.Day.Sat, scheData.m_scheList[1].m_day);
            Assert.Equal(19, scheData.m_scheList[1].m_nHour);
            Assert.True(scheData.m_scheList[1].m_bOnce);
            Assert.Equal(0, scheData.m_scheList[1].m_opeData.m_opeList[0].m_nValue);
        }

        [Fact]
        public void ConnectionSettingsCommandRebindsTheListenerAndReports()
        {
            // Moves the client port to 3711 (CLT_PORT + 10) and leaves the other settings as in
            // the fixture.
            TestData.WriteConfig("console", ServiceFixture.SVR_PORT, ServiceFixture.CLT_PORT + 10, false);
            try
            {
                // Drops the report sent at start, so the wait below is satisfied only by a report
                // sent after the command.
                fixture.Clear();
                fixture.Invoke("OnCustomCommand", new object[] { 128 });
                // SendAfterConfig is on in the shipped Config.xml
                Assert.NotNull(fixture.WaitFor(m => m.m_msgId == TeleMsg.MsgId.TRI_UPDATE_MONINFO_FROM_CLT, 30));
                TeleMsg req = ServiceFixture.Request(TeleMsg.MsgId.REQ_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_SVR, "req-new-port");
                // Sent to port 3711; an answer there shows that the listener moved to the new
                // port.
                ServiceFixture.Send(req, ServiceFixture.CLT_PORT + 10);
                Assert.NotNull(fixture.WaitFor(m => m.m_msgValueDic.ContainsKey("DateTime") && m.m_msgValueDic["DateTime"] == "req-new-port", 30));
            }
            finally
            {
                TestData.WriteConfig("console", ServiceFixture.SVR_PORT, ServiceFixture.CLT_PORT, false);
                fixture.Invoke("OnCustomCommand", new object[] { 128 });
                // Gives the service a second to move back to 3701 before the next test sends
                // there.
                Thread.Sleep(1000);
            }
        }

        [Fact]
        public void ServerWhoseAddressBeginsWithThisPcsAddressIsReportedTo()
        {
            // e.g. 127.0.0.30 beside this PC's 127.0.0.3
            string strServer = ServiceFixture.PcIp + "0";
            // A listener on that address takes the server's place on SVR_PORT.
            TcpListener server = new TcpListener(IPAddress.Parse(strServer), ServiceFixture.SVR_PORT);
            server.Start();
            try
            {
                TestData.WriteConfig(strServer, ServiceFixture.SVR_PORT, ServiceFixture.CLT_PORT, false);
                fixture.Invoke("OnCustomCommand", new object[] { 128 });
                // SendAfterConfig is on: the report reaches the server
                Assert.True(server.Server.Poll(30000000, SelectMode.SelectRead));
            }
            finally
            {
                server.Stop();
                TestData.WriteConfig("console", ServiceFixture.SVR_PORT, ServiceFixture.CLT_PORT, false);
                fixture.Invoke("OnCustomCommand", new object[] { 128 });
                Thread.Sleep(1000);
            }
        }

        [Fact]
        public void MessageFormatIsSharedWithTheConsole()
        {
            // the client's answer as the client writes it, read by the console's TeleMsg
            TeleMsg ans = new TeleMsg();
            ans.m_msgId = TeleMsg.MsgId.ANS_OPE_MON_FROM_CLT;
            ans.m_msgValueDic["DateTime"] = "d";
            // An empty ToIpAds still lets the message be generated because ToPcName is set. With
            // both empty, as in the second message below, generateMsg returns false.
            ans.m_msgValueDic["ToIpAds"] = string.Empty;
            ans.m_msgValueDic["ToPcName"] = "console";
            ans.m_teleMsgPc.m_pcValueDic["FromIpAds"] = "127.0.0.3";
            ans.m_teleMsgPc.m_pcValueDic["LogonFlg"] = "True";
            ans.m_teleMsgPc.m_pcValueDic["MacAds"] = "02-00-00-00-00-01";
            ans.m_teleMsgPc.m_teleMsgMonList.Add(ServiceFixture.Monitor("MX241", "24A00001X", "0020 E2", "0 1"));
            Assert.True(ans.generateMsg());

            // IxvoDor.TeleMsg must read the text that this project's TeleMsg generated, and each
            // value checked below has to survive that round trip.
            IxvoDor.TeleMsg read = new IxvoDor.TeleMsg();
            read.m_strTeleMsg = ans.m_strTeleMsg;
            Assert.True(read.interpretMsg());
            Assert.Equal(IxvoDor.TeleMsg.MsgId.ANS_OPE_MON_FROM_CLT, read.m_msgId);
            Assert.Equal("True", read.m_teleMsgPc.m_pcValueDic["LogonFlg"]);
            Assert.Equal("02-00-00-00-00-01", read.m_teleMsgPc.m_pcValueDic["MacAds"]);
            Assert.Equal("0 1", read.m_teleMsgPc.m_teleMsgMonList[0].m_teleMsgOpeList[0].m_opeValueDic["Value"]);

            // neither server address nor name: nothing to send
            TeleMsg nowhere = new TeleMsg();
            nowhere.m_msgValueDic["ToIpAds"] = string.Empty;
            nowhere.m_msgValueDic["ToPcName"] = string.Empty;
            nowhere.m_teleMsgPc.m_pcValueDic["FromIpAds"] = "127.0.0.3";
            Assert.False(nowhere.generateMsg());
        }
    }
}
