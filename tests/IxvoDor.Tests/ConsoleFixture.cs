/*
 * Sets up one running console shared by a test collection. It seeds the data folder with
 * bk/Config.bk, copied from the repository's Config.xml, and a fresh SQLite bk/main.bk built from
 * schema.sql, then builds MainForm on its own STA thread running a message loop and waits until
 * the form exists. Tests run UI work through OnUi, which marshals onto that thread. Static helpers
 * act as client PC pc1: ClientMsg builds the wire text, SendToConsole delivers it to the server
 * port with retries, FakeClient answers the console's requests, and ListRows with WaitUntil polls
 * the monitor view. Dispose quits through the tray menu handler and waits for the thread.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace IxvoDor.Tests
{
    /// <summary>
    /// The console started as its start command starts it (a data folder holding only bk/Config.bk
    /// and bk/main.bk), its MainForm running on a UI thread, and helpers that speak for a client PC.
    /// </summary>
    public class ConsoleFixture : IDisposable
    {
        /// <summary>
        /// The console's server port; SendToConsole connects here, including for FakeClient's
        /// answers.
        /// </summary>
        public const int SVR_PORT = 3700;
        /// <summary>
        /// The client port; FakeClient binds here to receive the console's requests.
        /// </summary>
        public const int CLT_PORT = 3701;
        /// <summary>
        /// Resolved once, on first use of the class, from the host names "console" and "pc1",
        /// taking the first address of each; a failed lookup makes every use of the class throw a
        /// TypeInitializationException.
        /// </summary>
        public static readonly string ConsoleIp = Dns.GetHostEntry("console").AddressList[0].ToString();
        public static readonly string PcIp = Dns.GetHostEntry("pc1").AddressList[0].ToString();
        /// <summary>
        /// Ends with "/" so file names such as "bk/main.bk" or "Config.xml" can be appended
        /// directly.
        /// </summary>
        public static readonly string Dir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/"
            + Properties.Resources.strCompanyName + "/" + Properties.Resources.strAplName + "/";

        /// <summary>
        /// Assigned on the UI thread before started is signalled, so it is set once the constructor
        /// returns.
        /// </summary>
        public MainForm Form;
        private readonly Thread ui;
        private Control invoker;

        public ConsoleFixture()
        {
            // Copy overwrites and CreateFile replaces any earlier database, so each run starts
            // from the same two backup files.
            Directory.CreateDirectory(Dir + "bk");
            File.Copy(Path.Combine(RepoData, "Config.xml"), Dir + "bk/Config.bk", true);
            SQLiteConnection.CreateFile(Dir + "bk/main.bk");
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Dir + "bk/main.bk;Version=3;"))
            {
                conn.Open();
                // The whole schema script runs as a single command text.
                new SQLiteCommand(File.ReadAllText(Path.Combine(RepoData, "schema.sql")), conn).ExecuteNonQuery();
            }
            // Keeps the constructor from returning before Form and invoker exist on the UI thread.
            ManualResetEvent started = new ManualResetEvent(false);
            ui = new Thread(() =>
            {
                Form = new MainForm();
                invoker = new Control();
                // Reading Handle creates the window handle on this thread; Control.Invoke needs a
                // created handle to marshal calls here, so OnUi depends on this line.
                IntPtr handle = invoker.Handle;
                started.Set();
                // Run without a form: the loop is not tied to any window, so closing or hiding
                // MainForm does not end it.
                Application.Run();
            });
            // WinForms requires a single-threaded apartment on the thread that owns its controls.
            ui.SetApartmentState(ApartmentState.STA);
            // A background thread cannot keep the test process alive if the loop never ends;
            // Dispose waits for it at most 10 seconds.
            ui.IsBackground = true;
            ui.Start();
            started.WaitOne();
        }

        public static string RepoData
        {
            get
            {
                // Walks up from the test assembly's folder until a parent holds "003_IxvoDor"; if
                // none does, GetDirectoryName finally returns null and Path.Combine throws
                // ArgumentNullException.
                string strDir = Path.GetDirectoryName(typeof(ConsoleFixture).Assembly.Location);
                while (!Directory.Exists(Path.Combine(strDir, "003_IxvoDor")))
                {
                    strDir = Path.GetDirectoryName(strDir.TrimEnd('/'));
                }
                return Path.Combine(strDir, "003_IxvoDor", "data");
            }
        }

        public T OnUi<T>(Func<T> func)
        {
            // Invoke blocks until func has run on the UI thread and returns its result; an
            // exception thrown there is rethrown to the caller.
            return (T)invoker.Invoke(func);
        }

        /// <summary>A message as the client PC pc1 writes it to the console (from strPcIp, else pc1's address).</summary>
        public static string ClientMsg(string strMsgId, string strDateTime, string strMonitors, string strPcIp = null)
        {
            // The DATETIME pair is left out when strDateTime is null; strMonitors is inserted
            // verbatim right before END, so callers pass fields that each end in "||".
            return "EEVN13||MSGID||" + strMsgId + "||" + (strDateTime != null ? "DATETIME||" + strDateTime + "||" : string.Empty)
                + "TOIPADS||" + ConsoleIp + "||TOPCNAME||console||DOMAINNAME||WORKGROUP||FROMIPADS||" + (strPcIp ?? PcIp)
                + "||FROMPCNAME||pc1||PCRESULT||True||LOGONFLG||True||MACADS||02-00-00-00-00-03||" + strMonitors + "END";
        }

        /// <summary>Sends strMsg; with nSplit, its first nSplit characters a second ahead of the rest.</summary>
        public static void SendToConsole(string strMsg, int nSplit = 0)
        {
            // The filter lets attempts 0 to 49 fail and retry 200 ms apart, about 10 seconds while
            // the console's server is not yet listening; the 51st failure propagates.
            for (int i = 0; ; i++)
            {
                try
                {
                    using (TcpClient client = new TcpClient(ConsoleIp, SVR_PORT))
                    using (StreamWriter writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)))
                    {
                        // With nSplit 0 the first write is empty and there is no pause, so the
                        // message goes in one piece; with 40, forty characters are flushed, then
                        // the rest follows a second later.
                        writer.Write(strMsg.Substring(0, nSplit));
                        writer.Flush();
                        Thread.Sleep(nSplit > 0 ? 1000 : 0);
                        writer.Write(strMsg.Substring(nSplit));
                    }
                    // Disposing the writer and client flushes and closes the connection, which
                    // marks the end of the message.
                    return;
                }
                catch (SocketException) when (i < 50)
                {
                    Thread.Sleep(200);
                }
            }
        }

        /// <summary>The monitor list rows as the main list reads them.</summary>
        public static List<Dictionary<string, string>> ListRows()
        {
            List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
            // An empty filter and an empty keyword list select every row of the view.
            LibDb.execSelectFromMonInfoView(new Dictionary<string, string>(), new List<string>(), ref rows);
            return rows;
        }

        public static bool WaitUntil(Func<bool> cond, int nSeconds)
        {
            // The condition is checked at least once and every 200 ms; true is returned as soon as
            // it holds, false only after the limit has passed.
            DateTime limit = DateTime.Now.AddSeconds(nSeconds);
            while (!cond())
            {
                if (DateTime.Now > limit)
                {
                    return false;
                }
                Thread.Sleep(200);
            }
            return true;
        }

        /// <summary>A client PC pc1 (at strPcIp, else its own address) that answers each request with handler's answer (or not, for null).</summary>
        internal static TcpListener FakeClient(Func<TeleMsg, string> handler, string strPcIp = null)
        {
            // Only one listener can bind a given address and port, so a test must stop this one,
            // as Listening does, before another FakeClient starts on the same address.
            TcpListener listener = new TcpListener(IPAddress.Parse(strPcIp ?? PcIp), CLT_PORT);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TeleMsg req = new TeleMsg();
                    try
                    {
                        using (TcpClient client = listener.AcceptTcpClient())
                        using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8))
                        {
                            // Reading to the end means one request per connection, and the request
                            // is handled only after the console closes its side.
                            req.m_strTeleMsg = reader.ReadToEnd();
                        }
                    }
                    catch (Exception)
                    {
                        // Stopping the listener makes AcceptTcpClient throw, which ends this
                        // thread; a failed read ends it too.
                        return;
                    }
                    // Text that interpretMsg rejects is dropped with no answer.
                    if (req.interpretMsg())
                    {
                        string strAnswer = handler(req);
                        if (strAnswer != null)
                        {
                            // The answer goes over a new connection to the console's server port,
                            // not back over the request's connection.
                            SendToConsole(strAnswer);
                        }
                    }
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        public void Dispose()
        {
            // Quit in the tray's menu, as the user ends the program
            OnUi(() =>
            {
                // Calls the private tray handler by its name through reflection with a null
                // sender; renaming that handler makes this lookup return null.
                typeof(MainForm).GetMethod("quitTrayToolStripMenuItem_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(Form, new object[] { null, EventArgs.Empty });
                Form.Dispose();
                return 0;
            });
            // Waits at most 10 seconds; the thread is background, so a loop that does not end
            // cannot hang the run.
            ui.Join(10000);
        }
    }

    /// <summary>
    /// Every test class marked [Collection("console")] shares the one ConsoleFixture created for
    /// this collection.
    /// </summary>
    [Xunit.CollectionDefinition("console")]
    public class ConsoleCollection : Xunit.ICollectionFixture<ConsoleFixture>
    {
    }
}
