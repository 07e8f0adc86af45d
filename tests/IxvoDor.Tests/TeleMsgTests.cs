/*
 * Unit tests of the TeleMsg text format: one builds a request from value dictionaries and nested
 * monitor and operation objects, checks the exact text of generateMsg, then reads it back with
 * interpretMsg; the other checks that both directions refuse incomplete input. The assembly
 * attribute turns off parallel runs, so tests sharing the console fixture do not overlap.
 */
using IxvoDor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxvoDor.Tests
{
    public class TeleMsgTests
    {
        [Fact]
        public void RequestIsWrittenInTheWireFormatAndReadBack()
        {
            TeleMsg msg = new TeleMsg();
            msg.m_msgId = TeleMsg.MsgId.REQ_OPE_MON_FROM_SVR;
            msg.m_msgValueDic["DateTime"] = "2026-12-13 10:00:00.000";
            msg.m_msgValueDic["ToIpAds"] = "127.0.0.3";
            msg.m_msgValueDic["ToPcName"] = "pc1";
            msg.m_teleMsgPc.m_pcValueDic["FromIpAds"] = "127.0.0.2";
            TeleMsgMon mon = new TeleMsgMon();
            mon.m_monValueDic["ModelName"] = "M1";
            mon.m_monValueDic["SerialNo"] = "S1";
            TeleMsgOpe ope = new TeleMsgOpe();
            ope.m_opeValueDic["OpeId"] = "0020 E2";
            ope.m_opeValueDic["Value"] = "0 1";
            mon.m_teleMsgOpeList.Add(ope);
            msg.m_teleMsgPc.m_teleMsgMonList.Add(mon);

            Assert.True(msg.generateMsg());
            // The expected text shows keys written in upper case, each value followed by "||", PC
            // fields before each monitor and its operations, and END last.
            Assert.Equal("EEVN13||MSGID||REQ_OPE_MON_FROM_SVR||DATETIME||2026-12-13 10:00:00.000||TOIPADS||127.0.0.3||TOPCNAME||pc1||"
                + "FROMIPADS||127.0.0.2||MODELNAME||M1||SERIALNO||S1||OPEID||0020 E2||VALUE||0 1||END", msg.m_strTeleMsg);

            TeleMsg read = new TeleMsg();
            read.m_strTeleMsg = msg.m_strTeleMsg;
            Assert.True(read.interpretMsg());
            Assert.Equal(TeleMsg.MsgId.REQ_OPE_MON_FROM_SVR, read.m_msgId);
            Assert.Equal("0 1", read.m_teleMsgPc.m_teleMsgMonList[0].m_teleMsgOpeList[0].m_opeValueDic["Value"]);
        }

        [Fact]
        public void MessagesWithoutHeaderOrEndOrAddressesAreRefused()
        {
            TeleMsg noAddress = new TeleMsg();
            noAddress.m_msgValueDic["ToPcName"] = "pc1";
            // A message with no ToIpAds is not generated.
            Assert.False(noAddress.generateMsg());

            TeleMsg broken = new TeleMsg();
            broken.m_strTeleMsg = "EEVN13||MSGID||ANS_OPE_MON_FROM_CLT||TOIPADS||127.0.0.2";
            // Text that stops without "||END" is refused.
            Assert.False(broken.interpretMsg());
        }
    }
}
