/*
 * Checks ConfData.loadFile against configurations that TestData writes: a server host name is kept
 * with m_bUseHost set, the client port is read, and a loopback server address is refused. The test
 * ends by writing the configuration with the fixture's ports again, since later tests in the
 * "service" collection read the same file.
 */
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZenreLia.Tests
{
    [Collection("service")]
    public class ConfDataTests
    {
        [Fact]
        public void ConfigXmlIsReadWithItsUnitsAndRules()
        {
            TestData.WriteConfig("console", 3700, 3701, false);
            ConfData confData = new ConfData();
            // The first LogonDetection interval of 60000 ms equals one minute in the file.
            Assert.True(confData.loadFile());
            Assert.True(confData.m_bUseHost);
            Assert.Equal("console", confData.m_strSvrPcName);
            Assert.Equal(3701, confData.m_nCltPort);
            // LogonDetection is written in minutes and kept in milliseconds
            Assert.Equal(60000, confData.m_nFirstLogonDetectionInterval);

            TestData.WriteConfig("127.0.0.1", 3700, 3701, false);
            // the loopback address is refused: no server at all
            Assert.True(confData.loadFile());
            Assert.Equal(string.Empty, confData.m_strSvrPcName);
            // A refused address leaves the server name empty and m_svrIp set to IPAddress.Any.
            Assert.Equal(System.Net.IPAddress.Any, confData.m_svrIp);
            // Restores the configuration the other service tests expect.
            TestData.WriteConfig("console", ServiceFixture.SVR_PORT, ServiceFixture.CLT_PORT, false);
        }
    }
}
