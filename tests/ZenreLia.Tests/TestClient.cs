/*
 * Runs the service inside the test process by calling ServiceBase's protected OnStart, OnStop and
 * OnCustomCommand through reflection, and plays the console on both sides of the wire. A
 * background thread accepts connections on the console's address at SVR_PORT and keeps each
 * message it can interpret, while Send connects to the client port and writes a generated request.
 * WaitFor polls the kept messages, Ask pairs a Send with a WaitFor on the request's DateTime, and
 * Clear empties the list. xUnit creates one ServiceFixture for the "service" collection, so every
 * test class in it shares the running service and the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceProcess;
using System.Text;
using System.Threading;

namespace ZenreLia.Tests
{
    /// <summary>
    /// The service of this test PC (pc1), started once as the service manager starts it, and a
    /// console's listener on the console's address that collects what the service sends.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        public const int SVR_PORT = 3700;
        public const int CLT_PORT = 3701;
        /// <summary>
        /// Both addresses come from the first DNS entry for the names "console" and "pc1". Requests
        /// carry them as sender and target.
        /// </summary>
        public static readonly string ConsoleIp = Dns.GetHostEntry("console").AddressList[0].ToString();
        public static readonly string PcIp = Dns.GetHostEntry("pc1").AddressList[0].ToString();

        public readonly ZenreLia Service;
        private readonly TcpListener listener;
        /// <summary>
        /// The accept thread fills this list and WaitFor reads it, and every access locks the list.
        /// </summary>
        private readonly List<TeleMsg> received = new List<TeleMsg>();

        public ServiceFixture()
        {
            // The config and data files are written before OnStart, so the service starts from the
            // repository copies.
            TestData.WriteConfig("console", SVR_PORT, CLT_PORT, false);
            foreach (string strFile in new[] { "Schedule.xml", "Operation.xml" })
            {
                File.Copy(Path.Combine(TestData.RepoData, strFile), TestData.Dir + strFile, true);
            }
            File.Copy(Path.Combine(TestData.RepoData, "log/Log.xml"), TestData.Dir + "log/Log.xml", true);
            // The listener starts before OnStart so that the report sent at start is caught.
            listener = new TcpListener(IPAddress.Parse(ConsoleIp), SVR_PORT);
            listener.Start();
            new Thread(accept) { IsBackground = true }.Start();
            Service = new ZenreLia();
            Invoke("OnStart", new object[] { new string[0] });
        }

        public void Invoke(string strMethod, object[] args)
        {
            // The MethodInfo comes from ServiceBase, but Invoke dispatches to ZenreLia's override
            // of the virtual method.
            typeof(ServiceBase).GetMethod(strMethod, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Service, args);
        }

        private void accept()
        {
            while (true)
            {
                TcpClient accepted;
                try
                {
                    // Stop in Dispose makes AcceptTcpClient throw a SocketException, which ends
                    // this thread.
                    accepted = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return; // stopped
                }
                using (TcpClient client = accepted)
                using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8))
                {
                    TeleMsg msg = new TeleMsg();
                    // Reads until the sender closes, so each connection is taken as one message.
                    // Text that fails interpretMsg is dropped.
                    msg.m_strTeleMsg = reader.ReadToEnd();
                    if (msg.interpretMsg())
                    {
                        lock (received)
                        {
                            received.Add(msg);
                        }
                    }
                }
            }
        }

        /// <summary>A message the service has sent, or sends within the wait, that matches; else null.</summary>
        public TeleMsg WaitFor(Func<TeleMsg, bool> match, int nSeconds)
        {
            DateTime limit = DateTime.Now.AddSeconds(nSeconds);
            while (true)
            {
                lock (received)
                {
                    // Messages stay in the list after a match, so a later call with the same match
                    // returns the same message.
                    TeleMsg msg = received.Find(m => match(m));
                    if (msg != null)
                    {
                        return msg;
                    }
                }
                // The list is checked before the limit, so nSeconds 0 still looks once.
                if (DateTime.Now > limit)
                {
                    return null;
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>Waits until the service has reported after its start (its first monitor search is over).</summary>
        public void WaitStarted()
        {
            if (WaitFor(m => m.m_msgId == TeleMsg.MsgId.TRI_UPDATE_MONINFO_FROM_CLT, 60) == null)
            {
                throw new System.TimeoutException("the service did not report");
            }
        }

        /// <summary>Forgets what the service has sent so far.</summary>
        public void Clear()
        {
            lock (received)
            {
                received.Clear();
            }
        }

        /// <summary>A request as the console sends it to this PC.</summary>
        public static TeleMsg Request(TeleMsg.MsgId msgId, string strDateTime)
        {
            TeleMsg msg = new TeleMsg();
            msg.m_msgId = msgId;
            msg.m_msgValueDic["DateTime"] = strDateTime;
            msg.m_msgValueDic["ToIpAds"] = PcIp;
            msg.m_msgValueDic["ToPcName"] = "pc1";
            msg.m_teleMsgPc.m_pcValueDic["FromIpAds"] = ConsoleIp;
            msg.m_teleMsgPc.m_pcValueDic["FromPcName"] = "console";
            return msg;
        }

        public static TeleMsgMon Monitor(string strModel, string strSerial, string strOpeId, string strValue)
        {
            TeleMsgMon mon = new TeleMsgMon();
            mon.m_monValueDic["ModelName"] = strModel;
            mon.m_monValueDic["SerialNo"] = strSerial;
            // A null strOpeId leaves the monitor with no operation, and strValue is then unused.
            if (strOpeId != null)
            {
                TeleMsgOpe ope = new TeleMsgOpe();
                ope.m_opeValueDic["OpeId"] = strOpeId;
                ope.m_opeValueDic["Value"] = strValue;
                mon.m_teleMsgOpeList.Add(ope);
            }
            return mon;
        }

        /// <summary>Sends msg; with nSplit, its first nSplit characters a second ahead of the rest.</summary>
        public static void Send(TeleMsg msg, int nPort = CLT_PORT, int nSplit = 0)
        {
            if (!msg.generateMsg())
            {
                throw new InvalidOperationException("message not generated");
            }
            // A SocketException on attempts 0 through 49 is retried after 200 ms, and the 51st
            // failure propagates. A port still being rebound therefore gets about 10 seconds.
            for (int i = 0; ; i++)
            {
                try
                {
                    using (TcpClient client = new TcpClient(PcIp, nPort))
                    using (StreamWriter writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)))
                    {
                        // With nSplit 0 the first write is empty and there is no pause.
                        writer.Write(msg.m_strTeleMsg.Substring(0, nSplit));
                        writer.Flush();
                        Thread.Sleep(nSplit > 0 ? 1000 : 0);
                        writer.Write(msg.m_strTeleMsg.Substring(nSplit));
                    }
                    return;
                }
                catch (SocketException) when (i < 50)
                {
                    Thread.Sleep(200);
                }
            }
        }

        /// <summary>A request sent and the answer that carries its DATETIME.</summary>
        public TeleMsg Ask(TeleMsg request, TeleMsg.MsgId answerId, int nSeconds = 60)
        {
            Send(request);
            string strDateTime = request.m_msgValueDic["DateTime"];
            // Matching on DateTime as well as answerId keeps answers to earlier requests from
            // being returned.
            return WaitFor(m => m.m_msgId == answerId && m.m_msgValueDic.ContainsKey("DateTime") && m.m_msgValueDic["DateTime"] == strDateTime, nSeconds);
        }

        public void Dispose()
        {
            Invoke("OnStop", new object[0]);
            listener.Stop();
        }
    }

    /// <summary>
    /// Ties ServiceFixture to the "service" collection named by the test classes, so xUnit builds
    /// it once and disposes it after them.
    /// </summary>
    [Xunit.CollectionDefinition("service")]
    public class ServiceCollection : Xunit.ICollectionFixture<ServiceFixture>
    {
    }
}
