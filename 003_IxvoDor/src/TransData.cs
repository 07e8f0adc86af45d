/*
 * Relays request messages to client PCs over TCP and turns their answers into database updates.
 * separateSnd drains the shared outgoing queue into one synchronized queue per send worker,
 * round-robin, and each send worker opens one connection per message. The receive worker runs
 * forever: it opens the listener when m_bChangePort is set, accepts and reads connections, and
 * queues the raw text. The reflect worker turns that text into TeleMsg objects and dispatches them
 * to the updateDb* methods. Those methods share the bookkeeping lists, m_strReqDateTime and
 * m_bTimeOutOrComplete across threads, and createSndThread must run before separateSnd because
 * both index the per-worker lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using IxvoDor.SysLogger;

namespace IxvoDor
{
    /// <summary>
    /// Holds the worker threads, queues, listener and flags for one round of sending and receiving.
    /// Its handlers often reach this data through Content.m_inst.m_pc.m_net.m_transData rather than
    /// through this, so they act on that instance.
    /// </summary>
    class TransData
    {
        /// <summary> モニタ送信BackgroundWorkerList </summary>
        private ArrayList sndBackgroundWorkerList;
        /// <summary>
        /// One BackgroundWorker per configured send thread. Entry i drains m_sndTransQueueList[i],
        /// so both lists must keep the same length and order, which createSndThread ensures by
        /// rebuilding them together.
        /// </summary>
        public ArrayList m_sndBackgroundWorkerList
        {
            get { return sndBackgroundWorkerList; }
            set { sndBackgroundWorkerList = value; }
        }

        /// <summary> モニタ受信受信BackgroundWorker </summary>
        private BackgroundWorker rcvBackgroundWorker;
        /// <summary>
        /// Its DoWork never returns, so once started this worker stays busy for the life of the
        /// process.
        /// </summary>
        public BackgroundWorker m_rcvBackgroundWorker
        {
            get { return rcvBackgroundWorker; }
            set { rcvBackgroundWorker = value; }
        }

        /// <summary> 反映BackgroundWorker </summary>
        private BackgroundWorker reflectBackgroundWorker;
        /// <summary>
        /// Its DoWork exits as soon as the receive queue is empty, so rcvTeleMsg starts it again
        /// after each read pass if it is idle.
        /// </summary>
        public BackgroundWorker m_reflectBackgroundWorker
        {
            get { return reflectBackgroundWorker; }
            set { reflectBackgroundWorker = value; }
        }

        /// <summary> モニタ（CLT）送信キューlist </summary>
        private List<Queue> sndTransQueueList;
        /// <summary>
        /// One Queue.Synchronized per send worker, filled by separateSnd and emptied on that
        /// worker's own thread.
        /// </summary>
        public List<Queue> m_sndTransQueueList
        {
            get { return sndTransQueueList; }
            set { sndTransQueueList = value; }
        }

        /// <summary> モニタ送信全情報breaker </summary>
        private ArrayList sndAllTransBkList;
        /// <summary>
        /// Every Trans built by separateSnd, in build order. The reflect handler reads element [0]
        /// to learn which request kind is outstanding before it accepts an ANS message.
        /// </summary>
        public ArrayList m_sndAllTransBkList
        {
            get { return sndAllTransBkList; }
            set { sndAllTransBkList = value; }
        }

        /// <summary> モニタ送信OK情報breaker </summary>
        private ArrayList sndOkTransBkList;
        /// <summary>
        /// Trans objects whose text the send workers delivered through sndTeleMsg.
        /// </summary>
        public ArrayList m_sndOkTransBkList
        {
            get { return sndOkTransBkList; }
            set { sndOkTransBkList = value; }
        }

        /// <summary> モニタ送信NG情報breaker </summary>
        private ArrayList sndNgTransBkList;
        /// <summary>
        /// Trans objects that were not delivered: either skipped by the address filter in the send
        /// worker or failed in sndTeleMsg.
        /// </summary>
        public ArrayList m_sndNgTransBkList
        {
            get { return sndNgTransBkList; }
            set { sndNgTransBkList = value; }
        }

        /// <summary> モニタ送信応答NG情報breaker </summary>
        private ArrayList sndrcvNgTransBkList;
        /// <summary>
        /// Starts holding every generated Trans. countAnsPc removes one entry per answering PC, so
        /// the entries left are PCs that have not answered in time.
        /// </summary>
        public ArrayList m_sndrcvNgTransBkList
        {
            get { return sndrcvNgTransBkList; }
            set { sndrcvNgTransBkList = value; }
        }

        /// <summary> 反映情報キュー </summary>
        private Queue rcvTransQueue;
        /// <summary>
        /// Raw text of each received connection, queued by rcvTeleMsg on the receive thread and
        /// dequeued by the reflect worker.
        /// </summary>
        public Queue m_rcvTransQueue
        {
            get { return rcvTransQueue; }
            set { rcvTransQueue = value; }
        }

        /// <summary> 反映情報breaker </summary>
        private ArrayList rcvTransBkList;
        /// <summary>
        /// One Trans per counted answer, holding the answering PC name and the monitor model/serial
        /// pairs from it.
        /// </summary>
        public ArrayList m_rcvTransBkList
        {
            get { return rcvTransBkList; }
            set { rcvTransBkList = value; }
        }

        /// <summary> listener </summary>
        private TcpListener tcpListener;
        /// <summary>
        /// Stays null until createListener succeeds. While it is null, rcvTeleMsg does nothing.
        /// </summary>
        public TcpListener m_tcpListener
        {
            get { return tcpListener; }
            set { tcpListener = value; }
        }

        /// <summary> tcpClient </summary>
        private List<TcpClient> rcvTcpCltList;
        /// <summary>
        /// Connections accepted by rcvTeleMsg that are still waiting to be read. Each one is closed
        /// and removed after one read.
        /// </summary>
        public List<TcpClient> m_rcvTcpCltList
        {
            get { return rcvTcpCltList; }
            set { rcvTcpCltList = value; }
        }

        /// <summary> true=ポート設定が変更された、false=ポート設定が変更されてない </summary>
        private bool bChangePort;
        /// <summary>
        /// Starts true so the first createListener call loads the configuration and opens the
        /// listener. It is cleared only after the listener has started.
        /// </summary>
        public bool m_bChangePort
        {
            get { return bChangePort; }
            set { bChangePort = value; }
        }

        /// <summary> true=エラー停止　false=正常 </summary>
        private bool bEternalErrStop;
        /// <summary>
        /// Set on a port conflict so the error box is shown once per run of failures. A later
        /// successful start clears it, so a new conflict shows the box again.
        /// </summary>
        public bool m_bEternalErrStop
        {
            get { return bEternalErrStop; }
            set { bEternalErrStop = value; }
        }

        /// <summary> StartOperation要求電文の日付 </summary>
        private string strReqDateTime;
        /// <summary>
        /// Compared for equality with the "DateTime" value of incoming ANS messages. Answers with
        /// any other value are ignored and not counted.
        /// </summary>
        public string m_strReqDateTime
        {
            get { return strReqDateTime; }
            set { strReqDateTime = value; }
        }

        /// <summary> true=時間切れでタイマーを止めた、false=それ以外（タイマーを止めてないか、受信完了） </summary>
        private bool bTimeOutOrComplete;
        /// <summary>
        /// When true, the ANS handlers skip their database updates, and countAnsPc keeps the
        /// answering PC in m_sndrcvNgTransBkList.
        /// </summary>
        public bool m_bTimeOutOrComplete
        {
            get { return bTimeOutOrComplete; }
            set { bTimeOutOrComplete = value; }
        }

        /// <summary> true=スケジュール取得したPCのDBへのアクセス有、false=DBへのアクセス無 </summary>
        private bool bAccessDb;
        /// <summary>
        /// Set to true before an unsolicited TRI update and reset only when that update reports
        /// success. It stays true after a failed update.
        /// </summary>
        public bool m_bAccessDb
        {
            get { return bAccessDb; }
            set { bAccessDb = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TransData()
        {
            // The send workers are not created here; createSndThread builds them from the current
            // configuration.
            init();
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~TransData()
        {
            // The finalizer closes every accepted connection still listed and stops the listener,
            // if one was created.
            if (m_rcvTcpCltList != null)
            {
                for (int i = 0; i < m_rcvTcpCltList.Count; i++)
                {
                    if (m_rcvTcpCltList[i] != null)
                    {
                        m_rcvTcpCltList[i].Close();
                    }
                }
            }
            if (m_tcpListener != null)
            {
                m_tcpListener.Stop();
            }
        }

        /// <summary>
        /// initialize
        /// </summary>
        private void init()
        {
            // Starts empty; createSndThread fills it. Sending before that finds no workers to
            // start.
            m_sndBackgroundWorkerList = new ArrayList();    // モニタ送信BackgroundWorkerList
            m_rcvBackgroundWorker = new BackgroundWorker();    // モニタ受信BackgroundWorker
            // The DoWork handlers are attached once here. Attaching them again would run each
            // handler twice per start.
            m_rcvBackgroundWorker.DoWork += new DoWorkEventHandler(rcvBackgroundWorker_DoWork);
            m_reflectBackgroundWorker = new BackgroundWorker();    // 反映BackgroundWorker
            m_reflectBackgroundWorker.DoWork += new DoWorkEventHandler(reflectBackgroundWorker_DoWork);

            // The per-worker queues are also created empty; createSndThread sizes this list to
            // match the worker list.
            m_sndTransQueueList = new List<Queue>();

            // These bookkeeping lists are written from the send workers and read from the reflect
            // worker, which is why they are Synchronized wrappers.
            m_sndAllTransBkList = ArrayList.Synchronized(new ArrayList());
            m_sndOkTransBkList = ArrayList.Synchronized(new ArrayList());
            m_sndNgTransBkList = ArrayList.Synchronized(new ArrayList());
            m_sndrcvNgTransBkList = ArrayList.Synchronized(new ArrayList());

            // Filled on the receive thread and drained on the reflect thread, so it is also a
            // Synchronized wrapper.
            m_rcvTransQueue = Queue.Synchronized(new Queue());
            m_rcvTransBkList = ArrayList.Synchronized(new ArrayList());

            // A null listener makes rcvTeleMsg skip its work until createListener succeeds.
            m_tcpListener = null;
            m_rcvTcpCltList = new List<TcpClient>();
            // True here so the first receive pass builds the listener.
            m_bChangePort = true;
            m_bEternalErrStop = false;
            // Empty until a request is sent, so no ANS message with a non-empty DateTime can match
            // before then.
            m_strReqDateTime = String.Empty;
            m_bTimeOutOrComplete = false;
            m_bAccessDb = false;
        }

        /// <summary>
        /// createSndThread （モニタ送信スレッドを作成する）
        /// </summary>
        public Boolean createSndThread()
        {
            // Rebuilds both per-worker lists from scratch, so their lengths always equal
            // m_nSendThreadNum at the time of the call. Example: with 3, workers and queues get
            // indices 0, 1 and 2; with 0, both lists end up empty.
            Boolean bRet = false;

            m_sndBackgroundWorkerList.Clear();
            for (int i = 0; i < Content.m_inst.m_confData.m_nSendThreadNum; i++)
            {
                BackgroundWorker sndBackgroundWorker = new BackgroundWorker();
                // Cancellation must be enabled here, or CancelAsync on these workers would throw
                // and the CancellationPending check in the worker would never see true.
                sndBackgroundWorker.WorkerSupportsCancellation = true;  // 処理を中断可能にしておく
                sndBackgroundWorker.DoWork += new DoWorkEventHandler(sndBackgroundWorker_DoWork);
                m_sndBackgroundWorkerList.Add(sndBackgroundWorker);
            }

            // Clearing drops any Trans still waiting in the old queues; those messages are not
            // sent.
            m_sndTransQueueList.Clear();
            for (int i = 0; i < Content.m_inst.m_confData.m_nSendThreadNum; i++)
            {
                m_sndTransQueueList.Add(Queue.Synchronized(new Queue()));
            }

            // The result is always true; nothing here reports failure.
            bRet = true;

            return (bRet);
        }

        /// <summary>
        /// モニタ送信スレッドに処理を分けて送信する
        /// </summary>
        public Boolean separateSnd()
        {
            // Drains the shared outgoing queue until Dequeue throws InvalidOperationException on
            // empty; that exception is how the loop ends. Each message that generateMsg accepts
            // becomes a Trans and goes to queue nCount % m_nSendThreadNum. Example: with 3 threads
            // and 5 messages, they go to queues 0, 1, 2, 0 and 1. Afterwards every idle worker
            // whose queue has items is started with its index. The result is true if any queue
            // held items.
            Boolean bRet = false;

            int nCount = 0;
            try
            {
                while (true)
                {
                    KeyValuePair<PcId, TeleMsg> teleMsgWithPcIdPair = new KeyValuePair<PcId, TeleMsg>();
                    PcId pcId = null;
                    TeleMsg teleMsg = null;

                    // The shared queue holds boxed KeyValuePair<PcId, TeleMsg> entries, so each
                    // one is unboxed here. When the queue is empty, Dequeue throws and control
                    // goes to the catch below.
                    teleMsgWithPcIdPair = (KeyValuePair<PcId, TeleMsg>)Content.m_inst.m_pc.m_net.m_teleMsgData.m_sndTeleMsgQueue.Dequeue();
                    pcId = teleMsgWithPcIdPair.Key;
                    teleMsg = teleMsgWithPcIdPair.Value;

                    // PC送信電文を生成する
                    if (teleMsg.generateMsg())
                    {
                        // Messages for which generateMsg returns false are dropped and do not
                        // advance nCount, so round-robin placement counts only sent messages.
                        Trans trans = new Trans();
                        trans.m_pcId = pcId;
                        trans.m_strTeleMsg = teleMsg.m_strTeleMsg;
                        // The Trans goes into the all-list and the awaiting-answer list before it
                        // is sent, so it counts as unanswered until countAnsPc removes it.
                        m_sndAllTransBkList.Add(trans);
                        m_sndrcvNgTransBkList.Add(trans);
                        // Guards the modulo against a zero thread count. With zero threads, a
                        // Trans still enters both bookkeeping lists but is never queued or sent.
                        if (Content.m_inst.m_confData.m_nSendThreadNum > 0)
                        {
                            m_sndTransQueueList[(nCount % Content.m_inst.m_confData.m_nSendThreadNum)].Enqueue(trans);
                        }
                        nCount++;
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // queueが空
            }
            // Walks the per-worker lists by index, which assumes createSndThread built them with
            // the current m_nSendThreadNum entries.
            for (int i = 0; i < Content.m_inst.m_confData.m_nSendThreadNum; i++)
            {
                if (m_sndTransQueueList[i].Count > 0)
                {
                    // RunWorkerAsync on a busy worker throws, so busy workers are skipped; a busy
                    // worker's loop keeps dequeuing from this same queue. Each worker receives its
                    // own index as the argument.
                    if (((BackgroundWorker)m_sndBackgroundWorkerList[i]).IsBusy != true) // バックグラウンド処理が非稼働中
                    {
                        // バックグラウンド処理を開始する
                        ((BackgroundWorker)m_sndBackgroundWorkerList[i]).RunWorkerAsync(i);
                    }

                    // Reports true whenever a queue had items, even if its worker was already
                    // running.
                    bRet = true;
                }
            }

            return (bRet);
        }

        /// <summary>
        /// モニタ送信スレッドの中で応答電文を送信し、応答電文の受信をキューに保存する
        /// </summary>
        private void sndBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The index passed by separateSnd selects which per-worker queue this thread drains.
            // The loop ends on cancellation, or when Dequeue throws on an empty queue.
            int nSendThreadNumber = (int)e.Argument;

            try
            {
                while (true)
                {
                    // 別のスレッドで処理が中止されていないか確認する
                    BackgroundWorker bkWorker = (BackgroundWorker)sender;
                    // Checked once per message, so a cancel request takes effect after the current
                    // send finishes.
                    if (bkWorker.CancellationPending == true)
                    {
                        e.Cancel = true;
                        break;
                    }

                    Boolean status = false;
                    Trans trans = (Trans)Content.m_inst.m_pc.m_net.m_transData.m_sndTransQueueList[nSendThreadNumber].Dequeue();

                    // Every message is logged before the address filter, including those that are
                    // then skipped.
                    LibLog.logger.Info(Properties.Resources.strSend + "__" + trans.m_strTeleMsg);

                    if ((!trans.m_strTeleMsg.Contains("FROMIPADS||0.0.0.0")) && (!trans.m_strTeleMsg.Contains("TOIPADS||" + Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "||")))
                    {
                        if (sndTeleMsg(trans.m_pcId.m_strIpAds, trans.m_strTeleMsg))
                        {
                            m_sndOkTransBkList.Add(trans);
                            status = true;
                        }
                    }

                    // A skipped or failed message goes to the NG list, so each dequeued Trans
                    // lands in either the OK list or the NG list.
                    if (!status)
                    {
                        m_sndNgTransBkList.Add(trans);
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // queueが空
            }
        }

        /// <summary>
        /// sndTeleMsg （送信電文の送信を行う）
        /// </summary>
        public Boolean sndTeleMsg(String strIpAds, String strTeleMsg)
        {
            // Opens a new TCP connection to strIpAds on m_nCltPort for each message, writes the
            // text as UTF-8, flushes, and closes. No reply is read here; answers come back through
            // the listener. The message has no length prefix or terminator, so closing the
            // connection is what marks its end. It returns true once the flush completes; any
            // exception is logged with the message text and yields false.
            Boolean bRet = false;

            // 引数をチェック
            if (((strIpAds == String.Empty) || (strTeleMsg == String.Empty)))
            {
                // Empty arguments are rejected before any connection is attempted.
                return bRet;
            }

            int cltPort = Content.m_inst.m_confData.m_nCltPort;
            try
            {
                using (TcpClient cltTcp = new TcpClient(strIpAds, cltPort))
                {
                    using (NetworkStream network = cltTcp.GetStream())
                    {
                        using (StreamWriter stWriter = new StreamWriter(network, Encoding.UTF8))
                        {
                            stWriter.Write(strTeleMsg);
                            // Flush pushes the buffered text into the stream before the using
                            // blocks dispose the writer, the stream and the client, in that order.
                            stWriter.Flush();

                            bRet = true;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // The message text is logged with the exception so the undelivered message can be
                // identified.
                String strLogMsg = exc.Message
                                    + "__" + strTeleMsg;
                LibLog.logger.Info(strLogMsg);
            }

            return bRet;
        }

        /// <summary>
        /// モニタ受信アクティブスレッドを作成する
        /// </summary>
        private void rcvBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Never returns. Each pass makes sure the listener exists, runs one rcvTeleMsg pass,
            // and sleeps 100 ms, so connections are polled roughly ten times a second. Exceptions
            // are logged and the loop continues.
            while (true)
            {
                try
                {
                    if (createListener())
                    {
                        rcvTeleMsg();
                    }
                    Thread.Sleep(100);
                }
                catch (Exception exc)
                {
                    LibLog.logger.Info(exc.Message);
                }
            }
        }

        /// <summary>
        /// createListener （listenerを作る）
        /// </summary>
        public Boolean createListener()
        {
            // Returns true at once when m_bChangePort is false. Otherwise it reloads the
            // configuration, closes all accepted connections, stops the old listener, and starts a
            // new one on every local address at m_nSvrPort. The flag is cleared only after Start
            // succeeds. So a failed configuration load, a port conflict, or any other exception
            // leaves it true and returns false, and the next receive pass tries again.
            Boolean bRet = false;

            if (m_bChangePort)
            {
                // 設定ファイルを読み込む
                if (Content.m_inst.m_confData.loadFile())
                {
                    // m_nSvrPort below comes from the configuration just reloaded, so a port
                    // change takes effect here.
                    try
                    {
                        // tcpClientをクローズする
                        for (int i = 0; i < m_rcvTcpCltList.Count; i++)
                        {
                            if (m_rcvTcpCltList[i] != null)
                            {
                                // Connections accepted on the old listener are closed unread, so
                                // their messages are not received.
                                m_rcvTcpCltList[i].Close();
                            }
                        }
                        m_rcvTcpCltList.Clear();
                        // listenerをクローズする
                        if (m_tcpListener != null)
                        {
                            // Stopping the old listener releases its port before the new listener
                            // binds, which matters when the port number has not changed.
                            m_tcpListener.Stop();
                        }

                        // listenerを作成する
                        m_tcpListener = new TcpListener(IPAddress.Any, Content.m_inst.m_confData.m_nSvrPort);
                        if (m_tcpListener != null)
                        {
                            // RcvBuffer設定値を6MByteにする（要求PC分の応答電文を受信できるように）
                            m_tcpListener.Server.ReceiveBufferSize = 6291456;
                            // listenerをスタートする
                            m_tcpListener.Start();

                            m_bEternalErrStop = false;  // FALSEを設定してから、処理が正常だった時、または処理が途中でエラーで停止した時にTRUEを設定する
                            // Clearing this last means the whole rebuild is repeated on the next
                            // pass if any earlier step threw.
                            m_bChangePort = false;

                            bRet = true;
                        }
                    }
                    catch (SocketException exc)
                    {
                        // Other socket error codes are caught here without a log entry; the flag
                        // stays true, so the next pass retries.
                        if (exc.SocketErrorCode == SocketError.AddressAlreadyInUse)
                        {
                            if (m_bEternalErrStop == false)
                            {
                                // MessageBox.Show blocks this worker thread until the user
                                // dismisses it, so nothing is received meanwhile. The 10-second
                                // sleep that follows spaces out the retries.
                                m_bEternalErrStop = true;

                                LibLog.logger.Info(exc.Message);

                                MessageBox.Show(Properties.Resources.strMsgOverlapPort,
                                    Properties.Resources.strMsgTitleErr,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                            }

                            // 次の処理はループしないように10sec待つ
                            Thread.Sleep(10000);
                        }
                    }
                    catch (Exception exc)
                    {
                        // Any non-socket failure, including one from Start, is only logged, and
                        // the rebuild is retried on the next pass.
                        String strLogMsg = exc.Message;
                        LibLog.logger.Info(strLogMsg);
                    }
                }
            }
            else
            {
                // An unchanged port means the existing listener is reused.
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// モニタ応答電文を受信する
        /// </summary>
        public Boolean rcvTeleMsg()
        {
            // One polling pass. If a connection is pending, exactly one is accepted and nothing is
            // read on that pass, so a burst of connections is accepted before any of them is read.
            // Otherwise each accepted connection is read to its end, queued as a Trans, closed and
            // removed. The reflect worker is then started if it is idle. The result is true if at
            // least one non-empty message was queued.
            Boolean bRet = false;

            string data = string.Empty;
            try
            {
                if (m_tcpListener != null)
                {
                    // 接続を確認する
                    if (m_tcpListener.Pending())
                    {
                        // Pending returns without blocking, so AcceptTcpClient here does not wait.
                        TcpClient cltTcp = m_tcpListener.AcceptTcpClient();
                        if (cltTcp != null)
                        {
                            // acceptしたTcpClientをListに追加
                            m_rcvTcpCltList.Add(cltTcp);
                        }
                    }
                    else
                    {
                        //  以前、acceptしてListに追加したTcpClient接続が成立しているか確認する
                        if (m_rcvTcpCltList.Count > 0)
                        {
                            // After RemoveAt, i-- keeps the next connection from being skipped,
                            // because it has moved down into index i.
                            for (int i = 0; i < m_rcvTcpCltList.Count; i++)
                            {
                                // データを受信する
                                // TcpClient接続が切れている場合、continue
                                if (!m_rcvTcpCltList[i].Connected)
                                {
                                    // Connections reported as not connected are discarded without
                                    // a read.
                                    m_rcvTcpCltList[i].Close();
                                    m_rcvTcpCltList.RemoveAt(i);
                                    i--;
                                    continue;
                                }

                                string strData = string.Empty;
                                List<Char> cRcvDataList = new List<Char>();
                                using (NetworkStream network = m_rcvTcpCltList[i].GetStream())
                                {
                                    Boolean bDataAvailable = false;
                                    // Makes m_nCheckDataAvailableRetryNum + 1 checks, sleeping
                                    // m_nCheckDataAvailableRetryInterval after each failed one.
                                    // Example: with 2 retries and 100, a silent client holds up
                                    // this pass for about 300 ms before it is closed with nothing
                                    // queued.
                                    for (int j = 0; j < Content.m_inst.m_confData.m_nCheckDataAvailableRetryNum + 1; j++)
                                    {
                                        // クライアントから受信データがあるかを確認する
                                        if (network != null)
                                        {
                                            if (network.DataAvailable)
                                            {
                                                bDataAvailable = true;

                                                using (StreamReader stReader = new StreamReader(network, Encoding.UTF8))
                                                {
                                                    // クライアントからの読み込みを繰り返す
                                                    int nRet;
                                                    // A new char[1] holds '\0', so the Trim calls below
                                                    // strip NUL characters from both ends and nothing
                                                    // else.
                                                    char[] trimChars = new char[1];
                                                    while (true)
                                                    {
                                                        // A fresh buffer of m_nStringLengthReadOneTime
                                                        // characters for each read.
                                                        char[] cRcvData = new char[Content.m_inst.m_confData.m_nStringLengthReadOneTime];
                                                        nRet = 0;
                                                        // Read waits until at least one character arrives or
                                                        // the sender closes its side, and it returns 0 only
                                                        // at the end of the stream. The loop continues while
                                                        // data is reported and exits only on a zero-length
                                                        // read with nothing pending. In effect, a message is
                                                        // read until the sender closes the connection.
                                                        nRet = stReader.Read(cRcvData, 0, cRcvData.Length);

                                                        // NULL除去
                                                        data = new string(cRcvData);
                                                        data = data.Trim(trimChars);

                                                        // Only the first nRet characters are appended, so
                                                        // the unused tail of the buffer never enters the
                                                        // message.
                                                        cRcvDataList.AddRange(new ArraySegment<char>(cRcvData, 0, nRet));    // 配列に追加

                                                        // 受信データがあるかを確認する
                                                        if (network != null)
                                                        {
                                                            if (network.DataAvailable == true)
                                                            {
                                                                continue;       // データがあるので次のループへ
                                                            }
                                                        }

                                                        if (nRet <= 0)  // データ受信が0バイト
                                                        {
                                                            break;
                                                        }

                                                    } // たまった行を出し終わったら、再度読み込みに戻る

                                                    // NULL除去
                                                    strData = new string(cRcvDataList.ToArray());
                                                    // The assembled message is trimmed of NULs at both
                                                    // ends before it is queued.
                                                    strData = strData.Trim(trimChars);
                                                }
                                            }
                                        }

                                        if (bDataAvailable)
                                        {
                                            // Once a message has been read, no further
                                            // availability checks or sleeps are done for this
                                            // connection.
                                            break;
                                        }
                                        
                                        Thread.Sleep(Content.m_inst.m_confData.m_nCheckDataAvailableRetryInterval);
                                    }
                                }

                                // 受信データをチェック
                                if (strData != String.Empty)
                                {
                                    // Only the resource label is logged, not the content. The
                                    // Trans carries only the text; its PC identity is filled in
                                    // later, from the parsed message, by countAnsPc.
                                    LibLog.logger.Info(Properties.Resources.strReceive);

                                    Trans trans = new Trans();
                                    trans.m_strTeleMsg = strData;
                                    m_rcvTransQueue.Enqueue(trans);

                                    bRet = true;
                                }

                                // The connection is closed whether or not data arrived, so each
                                // accepted connection carries at most one message.
                                m_rcvTcpCltList[i].Close();
                                m_rcvTcpCltList.RemoveAt(i);
                                i--;
                            }

                            m_rcvTcpCltList.Clear();

                            // Runs after every read pass that had connections, even when nothing
                            // was queued. The reflect worker exits as soon as the receive queue is
                            // empty, so this restart is what gets newly queued text processed.
                            if(Content.m_inst.m_pc.m_net.m_transData.m_reflectBackgroundWorker.IsBusy == false) // バックグラウンド処理が非稼働中
                            {
                                // 反映処理
                                Content.m_inst.m_pc.m_net.m_transData.m_reflectBackgroundWorker.RunWorkerAsync();
                            }
                        }
                    }
                }
            }
            catch (SocketException exc)
            {
                // Only the Interrupted socket error is logged; other socket error codes are
                // dropped. The pass returns its current result either way.
                if (exc.SocketErrorCode == SocketError.Interrupted)
                {
                    LibLog.logger.Info(exc.Message);
                }
            }
            catch (Exception exc)
            {
                String strLogMsg = exc.Message;
                // Logged and swallowed, so the receive loop continues on its next pass.
                LibLog.logger.Info(strLogMsg);
            }

            return bRet;
        }

        /// <summary>
        /// 反映アクティブスレッド
        /// </summary>
        private void reflectBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Each pass first moves one raw Trans from the receive queue through interpretMsg into
            // m_rcvTeleMsgQueue, then takes one TeleMsg from that queue and dispatches it by
            // message id. The worker exits when the receive queue is empty. Text that interpretMsg
            // rejects is dropped, so the second dequeue may return nothing on that pass. An
            // exception in any handler is logged and followed by LibLog.quitApl.
            while (true)
            {
                try
                {
                    // 受信キューから取り出す
                    Trans trans = (Trans)Content.m_inst.m_pc.m_net.m_transData.m_rcvTransQueue.Dequeue();
                    // TeleMsgを生成し、interpretMsg
                    TeleMsg teleMsg = new TeleMsg();
                    teleMsg.m_strTeleMsg = trans.m_strTeleMsg;
                    // Only messages that parse successfully go forward; the others are discarded
                    // without a log entry.
                    if (teleMsg.interpretMsg())
                    {
                        // interpretMsgできた電文は（teleMsgデータの）受信応答キューに格納する
                        Content.m_inst.m_pc.m_net.m_teleMsgData.m_rcvTeleMsgQueue.Enqueue(teleMsg);
                    }
                }
                catch (InvalidOperationException)
                {
                    // queueが空
                    break;
                }

                // 受信ANS処理
                TeleMsg teleMsgFromClt = null;
                try
                {
                    // An empty queue leaves teleMsgFromClt null, and the dispatch below is
                    // skipped.
                    teleMsgFromClt = (TeleMsg)Content.m_inst.m_pc.m_net.m_teleMsgData.m_rcvTeleMsgQueue.Dequeue();
                }
                catch (InvalidOperationException)
                {
                    // queueが空
                }

                if (teleMsgFromClt != null)
                {
                    try
                    {
                        switch (teleMsgFromClt.m_msgId)
                        {
                            // The answer is handled only before timeout and while a request is
                            // recorded, and only if the first sent Trans is a
                            // REQ_UPDATE_MONINFO_FROM_SVR request and the answer's DateTime equals
                            // m_strReqDateTime. The && chain runs the DB update and then
                            // countAnsPc, and stops at the first false, so the empty body is
                            // intentional. Example: an answer stamped with an earlier request's
                            // DateTime is ignored, and its PC stays in m_sndrcvNgTransBkList.
                            case TeleMsg.MsgId.ANS_UPDATE_MONINFO_FROM_CLT:
                                // タイムアウト処理 && sndキュー残っている場合
                                if ((!m_bTimeOutOrComplete) && (Content.m_inst.m_pc.m_net.m_transData.m_sndAllTransBkList.Count > 0))
                                {
                                    Trans sndTrans = (Trans)Content.m_inst.m_pc.m_net.m_transData.m_sndAllTransBkList[0];

                                    if (((sndTrans.m_strTeleMsg.Contains("REQ_UPDATE_MONINFO_FROM_SVR"))
                                            && (teleMsgFromClt.m_msgValueDic.ContainsKey("DateTime"))
                                            && (teleMsgFromClt.m_msgValueDic["DateTime"] == Content.m_inst.m_pc.m_net.m_transData.m_strReqDateTime))
                                            && (updateDbMonInfo(teleMsgFromClt))
                                            && (countAnsPc(teleMsgFromClt))
                                        )
                                    {
                                    }
                                }
                                break;

                            // Same rule as above for the variant without search. The keyword
                            // REQ_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_SVR does not contain
                            // REQ_UPDATE_MONINFO_FROM_SVR, so the two kinds cannot match each
                            // other's answers.
                            case TeleMsg.MsgId.ANS_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_CLT:
                                // タイムアウト処理 && sndキュー残っている場合
                                if ((!m_bTimeOutOrComplete) && (Content.m_inst.m_pc.m_net.m_transData.m_sndAllTransBkList.Count > 0))
                                {
                                    Trans sndTrans = (Trans)Content.m_inst.m_pc.m_net.m_transData.m_sndAllTransBkList[0];

                                    if (((sndTrans.m_strTeleMsg.Contains("REQ_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_SVR"))
                                            && (teleMsgFromClt.m_msgValueDic.ContainsKey("DateTime"))
                                            && (teleMsgFromClt.m_msgValueDic["DateTime"] == Content.m_inst.m_pc.m_net.m_transData.m_strReqDateTime))
                                            && (updateDbMonInfo(teleMsgFromClt))
                                            && (countAnsPc(teleMsgFromClt))
                                        )
                                    {
                                    }
                                }
                                break;

                            // Schedule answers run updateDbPcState, then updateDbSche, then
                            // countAnsPc. If updateDbPcState returns false, for example when
                            // LogonFlg is missing or PcPowerOff is present, the schedule is not
                            // saved and the PC is not counted.
                            case TeleMsg.MsgId.ANS_REGIST_MONSCHE_FROM_CLT:
                                // タイムアウト処理 && sndキュー残っている場合
                                if ((!m_bTimeOutOrComplete) && (Content.m_inst.m_pc.m_net.m_transData.m_sndAllTransBkList.Count > 0))
                                {
                                    Trans sndTrans = (Trans)Content.m_inst.m_pc.m_net.m_transData.m_sndAllTransBkList[0];

                                    if (((sndTrans.m_strTeleMsg.Contains("REQ_REGIST_MONSCHE_FROM_SVR"))
                                            && (teleMsgFromClt.m_msgValueDic.ContainsKey("DateTime"))
                                            && (teleMsgFromClt.m_msgValueDic["DateTime"] == Content.m_inst.m_pc.m_net.m_transData.m_strReqDateTime))
                                            && (updateDbPcState(teleMsgFromClt))
                                            && (updateDbSche(teleMsgFromClt))
                                            && (countAnsPc(teleMsgFromClt))
                                        )
                                    {
                                    }
                                }
                                break;

                            // Operation answers chain updateDbPcState, updateDbOpe and countAnsPc
                            // in the same short-circuit way. An unrecognized first OpeId makes
                            // updateDbOpe return false, so the PC is not counted.
                            case TeleMsg.MsgId.ANS_OPE_MON_FROM_CLT:
                                // タイムアウト処理 && sndキュー残っている場合
                                if ((!m_bTimeOutOrComplete) && (Content.m_inst.m_pc.m_net.m_transData.m_sndAllTransBkList.Count > 0))
                                {
                                    Trans sndTrans = (Trans)Content.m_inst.m_pc.m_net.m_transData.m_sndAllTransBkList[0];

                                    if (((sndTrans.m_strTeleMsg.Contains("REQ_OPE_MON_FROM_SVR"))
                                            && (teleMsgFromClt.m_msgValueDic.ContainsKey("DateTime"))
                                            && (teleMsgFromClt.m_msgValueDic["DateTime"] == Content.m_inst.m_pc.m_net.m_transData.m_strReqDateTime))
                                            && (updateDbPcState(teleMsgFromClt))
                                            && (updateDbOpe(teleMsgFromClt))
                                            && (countAnsPc(teleMsgFromClt))
                                        )
                                    {
                                    }
                                }
                                break;

                            case TeleMsg.MsgId.TRI_UPDATE_MONINFO_FROM_CLT:
                                // TRI messages are unsolicited: there is no DateTime, timeout or
                                // request check, and they are never counted as answers. The flag
                                // stays true if the update returns false.
                                m_bAccessDb = true;
                                if (updateDbMonInfo(teleMsgFromClt))
                                {
                                    m_bAccessDb = false;
                                }
                                break;

                            case TeleMsg.MsgId.ANS_POWEROFF_PC_FROM_CLT:
                                // Power-off answers skip the DateTime and request-kind checks and
                                // depend only on the timeout flag. The result of countAnsPc is not
                                // used.
                                if ((!m_bTimeOutOrComplete) && (updateDbPcPowerOffResult(teleMsgFromClt)))
                                {
                                    countAnsPc(teleMsgFromClt);
                                }
                                break;
                        }
                    }
                    catch (Exception exc)
                    {
                        LibLog.logger.Info(exc.Message);
                        // Any exception thrown while handling one message, including from the DB
                        // helpers, leads to LibLog.quitApl after it is logged.
                        LibLog.quitApl();
                    }
                }
            }
        }

        /// <summary>
        /// PC送信数、PC受信数をカウントする
        /// </summary>
        private Boolean countAnsPc(TeleMsg teleMsg)
        {
            // Records the answer in m_rcvTransBkList, with the answering PC name and every monitor
            // that has both ModelName and SerialNo. It then removes the first
            // m_sndrcvNgTransBkList entry with the same PC name, unless the timeout flag is set.
            // Only one entry is removed per answer, and the result is always true. An answer
            // without FromPcName is recorded under an empty name and can only remove an entry
            // whose name is also empty.
            Boolean bRet = false;

            String strPcName = String.Empty;
            if(teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("FromPcName"))
            {
                strPcName = teleMsg.m_teleMsgPc.m_pcValueDic["FromPcName"];
            }
            
            Trans trans = new Trans();
            trans.m_pcId.m_strPcName = strPcName;
            foreach (TeleMsgMon teleMsgMon in teleMsg.m_teleMsgPc.m_teleMsgMonList)
            {
                // Monitors missing either key are left out of the recorded list instead of being
                // stored with blanks.
                if ((teleMsgMon.m_monValueDic.ContainsKey("ModelName")) && (teleMsgMon.m_monValueDic.ContainsKey("SerialNo")))
                {
                    MonId monId = new MonId();
                    monId.m_strModelName = teleMsgMon.m_monValueDic["ModelName"];
                    monId.m_strSerialNo = teleMsgMon.m_monValueDic["SerialNo"];
                    trans.m_pcId.m_monIdList.Add(monId);
                }
            }
            trans.m_strTeleMsg = teleMsg.m_strTeleMsg;
            m_rcvTransBkList.Add(trans);

            for (int i = 0; i < m_sndrcvNgTransBkList.Count; i++)
            {
                Trans sndNgTrans = (Trans)m_sndrcvNgTransBkList[i];
                if (sndNgTrans.m_pcId.m_strPcName == strPcName)
                {
                    // Checked again here because the flag can be set by another thread after the
                    // caller's own check.
                    if (m_bTimeOutOrComplete)
                    {
                        // 時間切れでタイマーが止まった後にANSが返ってきた場合、listから削除しない
                        break;
                    }
                    else
                    {
                        m_sndrcvNgTransBkList.RemoveAt(i);
                        i--;
                        break;
                    }
                }
            }

            bRet = true;

            return bRet;
        }

        /// <summary>
        /// updateDbPcPowerOffResult
        /// </summary>
        private Boolean updateDbPcPowerOffResult(TeleMsg teleMsg)
        {
            // Acts only when the message carries a PcPowerOff key; otherwise it writes nothing and
            // returns false. It derives a PC state and a LatestLog text, writes the state through
            // LibDb.UpdateDbPcState, and then writes LatestLog to the non-deleted monitor rows of
            // that PC name. The result reflects only that second write. Example: PcResult "False"
            // with LogonFlg "False" gives state "2" and a log of strPcPwrOff + "-" +
            // strErrCltLogoff.
            Boolean bRet = false;

            if (teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("PcPowerOff"))
            {
                String strPcName = String.Empty;
                if (teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("FromPcName"))
                {
                    strPcName = teleMsg.m_teleMsgPc.m_pcValueDic["FromPcName"];
                }

                String strPcResult = String.Empty;
                String strLogonFlg = String.Empty;
                if (teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("PcResult"))
                {
                    strPcResult = teleMsg.m_teleMsgPc.m_pcValueDic["PcResult"];
                }
                if (teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("LogonFlg"))
                {
                    strLogonFlg = teleMsg.m_teleMsgPc.m_pcValueDic["LogonFlg"];
                }

                String strPcState = String.Empty;
                String strPcPowerOffResult = String.Empty;
                // Boolean.TrueString is "True" and == is case-sensitive, so a value such as "true"
                // takes the failure branch.
                if ((strPcResult == Boolean.TrueString))
                {
                    strPcState = "0";  // 正常設定
                    strPcPowerOffResult = Properties.Resources.strPcPwrOff + "-" + Properties.Resources.strSuccess;
                }
                else
                {
                    if (strLogonFlg == Boolean.TrueString)
                    {
                        // When LogonFlg is neither "True" nor "False", strPcState stays empty, and
                        // that empty state is still passed to UpdateDbPcState below.
                        strPcState = "1";   // 接続設定
                    }
                    else if (strLogonFlg == Boolean.FalseString)
                    {
                        strPcState = "2";  // 未接続設定
                    }

                    strPcPowerOffResult = Properties.Resources.strPcPwrOff;
                    String strErr = Properties.Resources.strErrClt;
                    if (strLogonFlg == Boolean.FalseString)
                    {
                        strErr = Properties.Resources.strErrCltLogoff;
                    }
                    strPcPowerOffResult = strPcPowerOffResult + "-" + strErr;
                }
                Boolean bFlgUnmonitored = true;  // Update未監視Pcの状態
                // The result of the PC-state write is not checked; only the monitor-table write
                // decides the return value.
                LibDb.UpdateDbPcState(strPcName, strPcState, bFlgUnmonitored);

                Dictionary<String, String> whereMap = new Dictionary<String, String>();
                whereMap["PcName"] = strPcName;
                whereMap["DelFlg"] = Boolean.FalseString;
                Dictionary<String, String> updateMap = new Dictionary<String, String>();
                updateMap["LatestLog"] = strPcPowerOffResult;
                if (LibDb.execUpdateMonTbl(whereMap, updateMap))
                {
                    bRet = true;
                }
            }

            return bRet;
        }

        /// <summary>
        /// updateDbPcState（CMD_UPDATE_MONINFOの処理で使うのでメソッドで切り分ける）
        /// </summary>
        private Boolean updateDbPcState(TeleMsg teleMsg)
        {
            // Needs both FromPcName and LogonFlg. It writes state "1" for LogonFlg "True" and "2"
            // for "False". It returns false, writing nothing, if PcPowerOff is present or LogonFlg
            // holds any other value. Because the schedule and operation dispatch chains stop on
            // false, this gate decides whether those answers are processed at all.
            Boolean bRet = false;

            if ((teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("FromPcName"))
                && (teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("LogonFlg")))
            {
                // ログオン状態
                String strPcState = String.Empty;
                if (!teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("PcPowerOff"))
                {
                    String strLogFlg = teleMsg.m_teleMsgPc.m_pcValueDic["LogonFlg"];
                    if (strLogFlg == Boolean.TrueString)
                    {
                        strPcState = "1";
                    }
                    else if (strLogFlg == Boolean.FalseString)
                    {
                        strPcState = "2";
                    }
                }
                if (strPcState != String.Empty)
                {
                    // PC情報テーブルのPC状態の変更
                    String strPcName = teleMsg.m_teleMsgPc.m_pcValueDic["FromPcName"];
                    Boolean bFlgUnmonitored = true;  // Update未監視Pcの状態

                    // The result is true only if the database call reports success.
                    if (LibDb.UpdateDbPcState(strPcName, strPcState, bFlgUnmonitored))
                    {
                        bRet = true;
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// updateDbMonInfo（FmMon画面の表示を更新する）
        /// </summary>
        private Boolean updateDbMonInfo(TeleMsg teleMsg)
        {
            // Handles only the two ANS update ids and the TRI update id; any other id returns
            // false. When PcResult is not "True", it returns true with no writes, so the answer is
            // still counted. Otherwise it inserts or updates the PC row, gets its id, and writes
            // one monitor row per reported monitor. The result is true if any monitor write, or
            // fallback error write, succeeded.
            Boolean bRet = false;

            if ((teleMsg.m_msgId == TeleMsg.MsgId.ANS_UPDATE_MONINFO_FROM_CLT) 
                || (teleMsg.m_msgId == TeleMsg.MsgId.ANS_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_CLT)
                || (teleMsg.m_msgId == TeleMsg.MsgId.TRI_UPDATE_MONINFO_FROM_CLT))
            {
                String strPcName = string.Empty;
                String strPcIpAds = string.Empty;
                String strPcResult = string.Empty;
                String strLogonFlg = string.Empty;
                String strMacAds = string.Empty;
                String strDomainName = string.Empty;

                if (teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("FromPcName"))
                {
                    strPcName = teleMsg.m_teleMsgPc.m_pcValueDic["FromPcName"];
                }
                if (teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("FromIpAds"))
                {
                    strPcIpAds = teleMsg.m_teleMsgPc.m_pcValueDic["FromIpAds"];
                }
                if (teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("DomainName"))
                {
                    strDomainName = teleMsg.m_teleMsgPc.m_pcValueDic["DomainName"];
                }
                if (teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("PcResult"))
                {
                    strPcResult = teleMsg.m_teleMsgPc.m_pcValueDic["PcResult"];
                }
                if (teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("LogonFlg"))
                {
                    strLogonFlg = teleMsg.m_teleMsgPc.m_pcValueDic["LogonFlg"];
                }
                if (teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("MacAds"))
                {
                    strMacAds = teleMsg.m_teleMsgPc.m_pcValueDic["MacAds"];
                }

                // The else branch for a failed PC result returns true without touching the
                // database, so a PC that reported failure still counts as having answered.
                if (strPcResult == Boolean.TrueString)
                {
                    Boolean bUpdateMonTbl = false;

                    Dictionary<String, String> whereMapPc = new Dictionary<string, string>();
                    whereMapPc["PcName"] = strPcName;

                    Dictionary<String, String> updateMapPc = new Dictionary<string, string>();
                    updateMapPc["IpAds"] = strPcIpAds;
                    updateMapPc["DomainName"] = strDomainName;
                    String strPcState = String.Empty;
                    // PcState is included in the update only for LogonFlg "True" or "False", while
                    // IpAds, DomainName and MacAds are always written, empty if absent.
                    if (strLogonFlg == Boolean.TrueString)
                    {
                        strPcState = "1";
                    }
                    else if (strLogonFlg == Boolean.FalseString)
                    {
                        strPcState = "2";
                    }

                    if (strPcState != String.Empty)
                    {
                        updateMapPc["PcState"] = strPcState;
                    }
                    updateMapPc["MacAds"] = strMacAds;

                    String strPcId = string.Empty;
                    // strPcId receives the PC row id through ref, and it is used below as PcId on
                    // each monitor row. If this call fails, no monitor is processed and the result
                    // is false.
                    if (LibDb.execInsertOrUpdatePcTbl(whereMapPc, updateMapPc, ref strPcId))
                    {
                        // A PC with no monitors counts as success once the PC row is written.
                        if (teleMsg.m_teleMsgPc.m_teleMsgMonList.Count == 0)
                        {
                            // ANS電文のMon情報が0ならPC情報テーブル更新のみで終える
                            bRet = true;
                        }
                        else
                        {
                            // PC接続でAns電文のMon情報が0でない場合、モニタ情報テーブルの更新を行う
                            foreach (TeleMsgMon teleMsgMon in teleMsg.m_teleMsgPc.m_teleMsgMonList)
                            {
                                // Reset for each monitor, so the decision below reflects only the
                                // current monitor's write.
                                bUpdateMonTbl = false;
                                String strMonNec = String.Empty;
                                String strMonSerialNo = String.Empty;
                                String strMonResult = String.Empty;
                                String strManuName = String.Empty;
                                String strStdDDCSupFlg = String.Empty;
                                String strExtDDCSupFlg = String.Empty;
                                if (teleMsgMon.m_monValueDic.ContainsKey("ModelName"))
                                {
                                    strMonNec = teleMsgMon.m_monValueDic["ModelName"];
                                }
                                if (teleMsgMon.m_monValueDic.ContainsKey("SerialNo"))
                                {
                                    strMonSerialNo = teleMsgMon.m_monValueDic["SerialNo"];
                                }
                                if (teleMsgMon.m_monValueDic.ContainsKey("MonResult"))
                                {
                                    strMonResult = teleMsgMon.m_monValueDic["MonResult"];
                                }
                                if (teleMsgMon.m_monValueDic.ContainsKey("Manufacture"))
                                {
                                    String strManufacture = teleMsgMon.m_monValueDic["Manufacture"];
                                    // strManuName stays empty when the message has no Manufacture
                                    // key; otherwise GetManuName fills it through ref.
                                    ManufactureName.GetManuName(strManufacture, ref strManuName);
                                }
                                if (teleMsgMon.m_monValueDic.ContainsKey("StdDDCSupFlg"))
                                {
                                    strStdDDCSupFlg = teleMsgMon.m_monValueDic["StdDDCSupFlg"];
                                }
                                if (teleMsgMon.m_monValueDic.ContainsKey("ExtDDCSupFlg"))
                                {
                                    strExtDDCSupFlg = teleMsgMon.m_monValueDic["ExtDDCSupFlg"];
                                }

                                String strUsageTimeValue = String.Empty;
                                String strPwrValue = String.Empty;
                                String strEcoValue = String.Empty;
                                String strBriValue = String.Empty;
                                String strKeyLockValue = String.Empty;
                                String strRemainingTime = String.Empty;
                                
                                Int32 nRevOpeCount = 0;
                                foreach (TeleMsgOpe teleMsgOpe in teleMsgMon.m_teleMsgOpeList)
                                {
                                    String strOpeId = String.Empty;
                                    String strValue = String.Empty;
                                    if (teleMsgOpe.m_opeValueDic.ContainsKey("OpeId"))
                                    {
                                        strOpeId = teleMsgOpe.m_opeValueDic["OpeId"];
                                        if (teleMsgOpe.m_opeValueDic.ContainsKey("Value"))
                                        {
                                            strValue = teleMsgOpe.m_opeValueDic["Value"];

                                            if ((strValue != String.Empty) && (strOpeId != String.Empty))
                                            {
                                                // For usage time, the whole value is stored, and its
                                                // first space-separated token is passed to
                                                // GetMonitorRemainingTime. Example: "1234 5678"
                                                // passes "1234".
                                                if (strOpeId == "0000 C0")
                                                {
                                                    strUsageTimeValue = strValue;
                                                    String[] arrUsageTime = strValue.Split(' ');
                                                    RemainingTime.GetMonitorRemainingTime(arrUsageTime[0], ref strRemainingTime);
                                                }
                                                else if (strOpeId == "0020 E2")
                                                {
                                                    strPwrValue = strValue;
                                                }
                                                else if (strOpeId == "00E0 E2")
                                                {
                                                    strEcoValue = strValue;
                                                }
                                                else if (strOpeId == "0000 10")
                                                {
                                                    strBriValue = strValue;
                                                }
                                                else if (strOpeId == "00E0 E9")
                                                {
                                                    strKeyLockValue = strValue;
                                                }
                                                // Every entry with a non-empty OpeId and Value is
                                                // counted, including ids not recognized above.
                                                nRevOpeCount++;
                                            }
                                        }
                                    }
                                }
                                // A monitor row is written only if every ope entry had both
                                // fields. Example: three entries with one Value missing give a
                                // count of 2, which is not 3, so nothing is written for that
                                // monitor. An empty ope list gives 0 == 0 and is written.
                                if (nRevOpeCount == teleMsgMon.m_teleMsgOpeList.Count) // 受信Ope情報すべてを保持するまで書込まない
                                {
                                    // All five identifying values go into the where map passed to
                                    // execInsertOrUpdateMonTbl.
                                    Dictionary<String, String> whereMap = new Dictionary<String, String>();
                                    whereMap["ModelName"] = strMonNec;
                                    whereMap["SerialNo"] = strMonSerialNo;
                                    whereMap["Manufacture"] = strManuName;
                                    whereMap["StdDDCSupFlg"] = strStdDDCSupFlg;
                                    whereMap["ExtDDCSupFlg"] = strExtDDCSupFlg;

                                    Dictionary<String, String> updateMap = new Dictionary<String, String>();
                                    // Links the monitor row to the PC row written earlier.
                                    updateMap["PcId"] = strPcId;

                                    // Only values that arrived in this message are put into
                                    // updateMap; RemainingTime goes in with the usage time it was
                                    // derived from.
                                    if (strUsageTimeValue != String.Empty)
                                    {
                                        updateMap["UsageTimeValue"] = strUsageTimeValue;
                                        updateMap["RemainingTime"] = strRemainingTime;
                                    }
                                    if (strPwrValue != String.Empty)
                                    {
                                        updateMap["PwrValue"] = strPwrValue;
                                    }
                                    if (strEcoValue != String.Empty)
                                    {
                                        updateMap["EcoValue"] = strEcoValue;
                                    }
                                    if (strBriValue != String.Empty)
                                    {
                                        updateMap["BriValue"] = strBriValue;
                                    }
                                    if (strKeyLockValue != String.Empty)
                                    {
                                        updateMap["KeylockValue"] = strKeyLockValue;
                                    }
                                    //操作が発生していない場合でも更新
                                    if ((teleMsg.m_msgId == TeleMsg.MsgId.ANS_UPDATE_MONINFO_FROM_CLT) || (teleMsg.m_msgId == TeleMsg.MsgId.ANS_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_CLT))
                                    {
                                        // Only the two ANS kinds set a success LatestLog; TRI
                                        // updates leave LatestLog unchanged.
                                        updateMap["LatestLog"] = Properties.Resources.strRefreshMon + "-" + Properties.Resources.strSuccess;
                                    }
                                    updateMap["DelFlg"] = Boolean.FalseString;

                                    if (LibDb.execInsertOrUpdateMonTbl(whereMap, updateMap))
                                    {
                                        bUpdateMonTbl = true;
                                    }
                                }

                                if (bUpdateMonTbl)
                                {
                                    // One successful monitor makes the overall result true, and a
                                    // later failing monitor does not reset it.
                                    bRet = true;
                                }
                                else if ((teleMsg.m_msgId == TeleMsg.MsgId.ANS_UPDATE_MONINFO_FROM_CLT) || (teleMsg.m_msgId == TeleMsg.MsgId.ANS_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_CLT))
                                {
                                    // モニタ情報テーブルが更新できなかった場合はLatestLogにエラーを書き込む
                                    Dictionary<String, String> whereMap = new Dictionary<String, String>();
                                    // The fallback error entry is written only for the two ANS
                                    // kinds and is keyed by model and serial alone. It also sets
                                    // IpAds, and its success also makes the result true.
                                    whereMap["ModelName"] = strMonNec;
                                    whereMap["SerialNo"] = strMonSerialNo;
                                    Dictionary<String, String> updateMap = new Dictionary<String, String>();
                                    updateMap["IpAds"] = strPcIpAds;
                                    updateMap["LatestLog"] = Properties.Resources.strRefreshMon + "-" + Properties.Resources.strErrClt;
                                    updateMap["DelFlg"] = Boolean.FalseString;
                                    if (LibDb.execInsertOrUpdateMonTbl(whereMap, updateMap))
                                    {
                                        bRet = true;
                                    }
                                }

                                // Compares with Properties.Resources.strTrue rather than
                                // Boolean.TrueString. The usage-time update runs whether or not
                                // the monitor write succeeded.
                                if ((strStdDDCSupFlg.Equals(Properties.Resources.strTrue))
                                    && (strExtDDCSupFlg.Equals(Properties.Resources.strTrue)))
                                {
                                    updateDbUsageTimeMonth(strMonNec, strMonSerialNo);
                                }
                            }
                        }
                    }
                }
                else
                {
                    bRet = true;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Looks up monitor rows by model and serial, handles only the first one, and stops if that
        /// row has no MonId. It takes WorkingTime from that monitor's PC row and then updates or
        /// creates the current month's usage record. The result is always false, and
        /// updateDbMonInfo ignores it.
        /// </summary>
        private Boolean updateDbUsageTimeMonth(string strModelName, string strSerialNo)
        {
            Boolean ret = false;

            Dictionary<string, string> whereMapMon = new Dictionary<string, string>();
            whereMapMon.Add("ModelName", strModelName);
            whereMapMon.Add("SerialNo", strSerialNo);

            List<Dictionary<string, string>> selectListMon = new List<Dictionary<string, string>>();
            LibDb.execSelectFromMonTbl(whereMapMon, ref selectListMon);

            foreach (Dictionary<string, string> selectItem in selectListMon)
            {
                // A first row without MonId ends the method with no usage-time change.
                if(!selectItem.ContainsKey("MonId")){
                    break;
                }
                
                List<string> pcIds = new List<string>();
                pcIds.Add(selectItem["PcId"]);

                List<Dictionary<string, string>> pcTbljsonList = new List<Dictionary<string, string>>();
                LibDb.execSelectFromPcTblByIdList(pcIds, ref pcTbljsonList);

                // int.Parse throws on a non-numeric WorkingTime, and indexing [0] throws when no
                // PC row matches. Either exception reaches the dispatch catch in the reflect
                // worker.
                int nWorkingTime = int.Parse(pcTbljsonList[0]["WorkingTime"].ToString());

                List<string> monIds = new List<string>();
                DateTime todayDate = DateTime.Now;
                List<UsagetimeMonthData> usageList = new List<UsagetimeMonthData>();

                monIds.Add(selectItem["MonId"]);
                // Passing the same "yyyy-MM" as both bounds limits the query to the current month.
                string nowDate = todayDate.ToString("yyyy-MM");

                LibDb.execSelectFromUsageTimeTbl(monIds, nowDate, nowDate, ref usageList);

                if (usageList.Count > 0)
                {
                    // Only the first record returned is updated, and its last value becomes the
                    // monitor row's current UsageTimeValue.
                    UsagetimeMonthData todayUsageData = usageList[0];
                    todayUsageData.m_strLastTime = selectItem["UsageTimeValue"];

                    //稼働日数更新
                    if (todayDate.ToString("yyyy-MM-dd").CompareTo(todayUsageData.m_sLastDay) > 0)
                    {
                        // Fixed-width yyyy-MM-dd strings compare in calendar order, so the day
                        // count grows at most once per day, on the first update of a later day.
                        todayUsageData.m_nCountDay += 1;
                        todayUsageData.m_sLastDay = todayDate.ToString("yyyy-MM-dd");
                    }

                    //稼働時間更新
                    todayUsageData.m_nWorkingTime = nWorkingTime;
                    // Working time and brightness are overwritten with the latest values on every
                    // update.
                    todayUsageData.m_strBri = selectItem["BriValue"];

                    //DB更新
                    LibDb.execUpdateUsageTimeTbl(todayUsageData);
                }
                else
                {
                    //登録処理
                    UsagetimeMonthData todayUsageData = new UsagetimeMonthData(todayDate);

                    // A new month's record starts with start and last values both equal to the
                    // current UsageTimeValue.
                    todayUsageData.m_strMonID = selectItem["MonId"];
                    todayUsageData.m_strStartTime = selectItem["UsageTimeValue"];
                    todayUsageData.m_strLastTime = todayUsageData.m_strStartTime;
                    todayUsageData.m_nWorkingTime = nWorkingTime;
                    todayUsageData.m_strBri = selectItem["BriValue"];

                    //DB登録
                    LibDb.execInsertUsageTimeTbl(ref todayUsageData);
                }


                // Unconditional, so at most one monitor row is processed even when several share
                // the same model and serial.
                break;
            }

            return ret;
        }

        /// <summary>
        /// updateDbSche（Start Operation画面の表示を更新する）
        /// </summary>
        private Boolean updateDbSche(TeleMsg teleMsg)
        {
            // On PcResult "True", it finds the first entry in m_monAllWithoutSearchList with the
            // same address and PC name and saves the schedule for its PcId. Only if that save
            // succeeds does it write a success LatestLog to the PC's non-deleted monitor rows. A
            // missing match or a failed save writes nothing and returns false. On any other
            // PcResult, it writes an error LatestLog and returns that write's result.
            Boolean bRet = false;

            String strIpAds = String.Empty;
            String strPcName = String.Empty;
            String strPcResult = String.Empty;
            if (teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("FromIpAds"))
            {
                strIpAds = teleMsg.m_teleMsgPc.m_pcValueDic["FromIpAds"];
            }
            if (teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("FromPcName"))
            {
                strPcName = teleMsg.m_teleMsgPc.m_pcValueDic["FromPcName"];
            }
            if (teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("PcResult"))
            {
                strPcResult = teleMsg.m_teleMsgPc.m_pcValueDic["PcResult"];
            }

            if (strPcResult == Boolean.TrueString)
            {
                Boolean bRegistMonsche = false;
                foreach (MonAll monAll in Content.m_inst.m_monAllData.m_monAllWithoutSearchList)
                {
                    if ((monAll.m_strIpAds == strIpAds) && (monAll.m_strPcName == strPcName))
                    {
                        // スケジュール情報テーブルの書込み
                        if (!Content.m_inst.m_scheCtmData.saveScheCtmData(monAll.m_strPcId))
                        {
                            // A failed schedule save stops the search and leaves bRegistMonsche
                            // false, so no success log is written.
                            break;
                        }

                        bRegistMonsche = true;
                        break;
                    }
                }

                // The result is true only when both the schedule save and the LatestLog write
                // succeeded.
                if (bRegistMonsche)
                {
                    Dictionary<String, String> whereMap = new Dictionary<String, String>();
                    whereMap["PcName"] = strPcName;
                    whereMap["DelFlg"] = Boolean.FalseString;
                    Dictionary<String, String> updateMap = new Dictionary<String, String>();
                    updateMap["LatestLog"] = Properties.Resources.strRegiSche + "-" + Properties.Resources.strSuccess;
                    if (LibDb.execUpdateMonTbl(whereMap, updateMap))
                    {
                        bRet = true;
                    }
                }
            }
            else
            {
                Dictionary<String, String> whereMap = new Dictionary<String, String>();
                whereMap["PcName"] = strPcName;
                whereMap["DelFlg"] = Boolean.FalseString;
                Dictionary<String, String> updateMap = new Dictionary<String, String>();
                // On failure, the error text is written even though no schedule was saved.
                updateMap["LatestLog"] = Properties.Resources.strRegiSche + "-" + Properties.Resources.strErrClt;
                if (LibDb.execUpdateMonTbl(whereMap, updateMap))
                {
                    bRet = true;
                }
            }

            return bRet;
        }

        /// <summary>
        /// updateDbOpe（FmMon画面の表示を更新する）
        /// </summary>
        private Boolean updateDbOpe(TeleMsg teleMsg)
        {
            // The operation label comes only from the first ope entry of the first monitor. If it
            // is none of the four known ids, nothing is written and the result is false. On
            // PcResult "True", each monitor gets either its values, a success log and
            // LastConnectDt, or an error log. Otherwise only monitors whose MonResult is not
            // "True" get an error log. The result is true if any write succeeded.
            Boolean bRet = false;

            // opeId文字列を取得する
            String strOpeIdString = string.Empty;
            if (teleMsg.m_teleMsgPc.m_teleMsgMonList.Count > 0)
            {
                TeleMsgMon teleMsgMon = teleMsg.m_teleMsgPc.m_teleMsgMonList[0];
                if ((teleMsgMon.m_teleMsgOpeList.Count > 0) && (teleMsgMon.m_teleMsgOpeList[0].m_opeValueDic.ContainsKey("OpeId")))
                {
                    String strOpeId = teleMsgMon.m_teleMsgOpeList[0].m_opeValueDic["OpeId"];
                    // These four ids match the ones updateDbMonInfo stores, each mapped here to a
                    // resource label used in LatestLog.
                    if (strOpeId == "0020 E2")
                    {
                        strOpeIdString = Properties.Resources.strOpePwr;
                    }
                    else if (strOpeId == "00E0 E2")
                    {
                        strOpeIdString = Properties.Resources.strOpeEco;
                    }
                    else if (strOpeId == "0000 10")
                    {
                        strOpeIdString = Properties.Resources.strOpeBri;
                    }
                    else if (strOpeId == "00E0 E9")
                    {
                        strOpeIdString = Properties.Resources.strOpeKeylock;
                    }
                }
            }

            // opeIdがあったら
            if (strOpeIdString != string.Empty)
            {
                // PC fields missing from the message stay empty; an empty PcName then goes into
                // the where maps below unchanged.
                String strIpAds = string.Empty;
                String strPcName = string.Empty;
                String strPcResult = string.Empty;
                String strLogonFlg = string.Empty;

                if (teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("FromIpAds"))
                {
                    strIpAds = teleMsg.m_teleMsgPc.m_pcValueDic["FromIpAds"];
                }
                if (teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("FromPcName"))
                {
                    strPcName = teleMsg.m_teleMsgPc.m_pcValueDic["FromPcName"];
                }
                if (teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("PcResult"))
                {
                    strPcResult = teleMsg.m_teleMsgPc.m_pcValueDic["PcResult"];
                }
                if (teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("LogonFlg"))
                {
                    strLogonFlg = teleMsg.m_teleMsgPc.m_pcValueDic["LogonFlg"];
                }

                // The PC-level result decides which of the two per-monitor loops runs.
                if (strPcResult == Boolean.TrueString)
                {
                    foreach (TeleMsgMon teleMsgMon in teleMsg.m_teleMsgPc.m_teleMsgMonList)
                    {
                        Boolean bUpdateMonTbl = false;
                        String strMonNec = string.Empty;
                        String strMonSerialNo = string.Empty;
                        String strMonResult = string.Empty;
                        if (teleMsgMon.m_monValueDic.ContainsKey("ModelName"))
                        {
                            strMonNec = teleMsgMon.m_monValueDic["ModelName"];
                        }
                        if (teleMsgMon.m_monValueDic.ContainsKey("SerialNo"))
                        {
                            strMonSerialNo = teleMsgMon.m_monValueDic["SerialNo"];
                        }
                        if (teleMsgMon.m_monValueDic.ContainsKey("MonResult"))
                        {
                            strMonResult = teleMsgMon.m_monValueDic["MonResult"];
                        }

                        // A monitor that reported failure, or has no MonResult, is not updated
                        // with values and falls through to the error log below.
                        if (strMonResult == Boolean.TrueString)
                        {
                            String strPwrValue = string.Empty;
                            String strEcoValue = string.Empty;
                            String strBriValue = string.Empty;
                            String strKeyLockValue = string.Empty;
                            Int32 nRevOpeCount = 0;
                            foreach (TeleMsgOpe teleMsgOpe in teleMsgMon.m_teleMsgOpeList)
                            {
                                String strOpeId = string.Empty;
                                String strValue = string.Empty;
                                if (teleMsgOpe.m_opeValueDic.ContainsKey("OpeId"))
                                {
                                    strOpeId = teleMsgOpe.m_opeValueDic["OpeId"];
                                    if (teleMsgOpe.m_opeValueDic.ContainsKey("Value"))
                                    {
                                        strValue = teleMsgOpe.m_opeValueDic["Value"];

                                        if ((strValue != string.Empty) && (strOpeId != string.Empty))
                                        {
                                            if (strOpeId == "0020 E2")
                                            {
                                                strPwrValue = strValue;
                                            }
                                            else if (strOpeId == "00E0 E2")
                                            {
                                                strEcoValue = strValue;
                                            }
                                            else if (strOpeId == "0000 10")
                                            {
                                                strBriValue = strValue;
                                            }
                                            else if (strOpeId == "00E0 E9")
                                            {
                                                strKeyLockValue = strValue;
                                            }
                                            nRevOpeCount++;
                                        }
                                    }
                                }
                            }
                            // Same all-or-nothing rule as in updateDbMonInfo: an entry missing
                            // OpeId or Value blocks the value write and leads to the error log
                            // instead.
                            if (nRevOpeCount == teleMsgMon.m_teleMsgOpeList.Count) // 受信Ope情報すべてを保持するまで書込まない
                            {
                                Dictionary<String, String> whereMap = new Dictionary<String, String>();
                                whereMap["PcName"] = strPcName;
                                whereMap["ModelName"] = strMonNec;
                                whereMap["SerialNo"] = strMonSerialNo;
                                whereMap["DelFlg"] = Boolean.FalseString;
                                Dictionary<String, String> updateMap = new Dictionary<String, String>();
                                if (strPwrValue != string.Empty)
                                {
                                    updateMap["PwrValue"] = strPwrValue;
                                }
                                if (strEcoValue != string.Empty)
                                {
                                    updateMap["EcoValue"] = strEcoValue;
                                }
                                if (strBriValue != string.Empty)
                                {
                                    updateMap["BriValue"] = strBriValue;
                                }
                                if (strKeyLockValue != string.Empty)
                                {
                                    updateMap["KeylockValue"] = strKeyLockValue;
                                }
                                updateMap["LatestLog"] = strOpeIdString + "-" + Properties.Resources.strSuccess;
                                // Uses local time in 24-hour form and is set only when the
                                // operation succeeded.
                                updateMap["LastConnectDt"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                if (LibDb.execUpdateMonTbl(whereMap, updateMap))
                                {
                                    bUpdateMonTbl = true;
                                }
                            }
                        }

                        // Reached by monitors that failed, had incomplete ope data, or whose
                        // update call failed; all of them get an error LatestLog.
                        if (bUpdateMonTbl)
                        {
                            bRet = true;
                        }
                        else
                        {
                            Dictionary<String, String> whereMap = new Dictionary<String, String>();
                            whereMap["PcName"] = strPcName;
                            whereMap["ModelName"] = strMonNec;
                            whereMap["SerialNo"] = strMonSerialNo;
                            whereMap["DelFlg"] = Boolean.FalseString;
                            Dictionary<String, String> updateMap = new Dictionary<String, String>();
                            String strErr = Properties.Resources.strErrClt;
                            // A logoff-specific error text is used only when LogonFlg is exactly
                            // "False".
                            if (strLogonFlg == Boolean.FalseString)
                            {
                                strErr = Properties.Resources.strErrCltLogoff;
                            }
                            updateMap["LatestLog"] = strOpeIdString + "-" + strErr;
                            if (LibDb.execUpdateMonTbl(whereMap, updateMap))
                            {
                                bRet = true;
                            }
                        }
                    }
                }
                else
                {
                    foreach (TeleMsgMon teleMsgMon in teleMsg.m_teleMsgPc.m_teleMsgMonList)
                    {
                        String strMonNec = string.Empty;
                        String strMonSerialNo = string.Empty;
                        String strMonResult = string.Empty;
                        if (teleMsgMon.m_monValueDic.ContainsKey("ModelName"))
                        {
                            strMonNec = teleMsgMon.m_monValueDic["ModelName"];
                        }
                        if (teleMsgMon.m_monValueDic.ContainsKey("SerialNo"))
                        {
                            strMonSerialNo = teleMsgMon.m_monValueDic["SerialNo"];
                        }
                        if (teleMsgMon.m_monValueDic.ContainsKey("MonResult"))
                        {
                            strMonResult = teleMsgMon.m_monValueDic["MonResult"];
                        }

                        // When the PC as a whole reported failure, monitors that still reported
                        // success get no write.
                        if (strMonResult != Boolean.TrueString)
                        {
                            Dictionary<String, String> whereMap = new Dictionary<String, String>();
                            whereMap["PcName"] = strPcName;
                            whereMap["ModelName"] = strMonNec;
                            whereMap["SerialNo"] = strMonSerialNo;
                            whereMap["DelFlg"] = Boolean.FalseString;
                            Dictionary<String, String> updateMap = new Dictionary<String, String>();
                            String strErr = Properties.Resources.strErrClt;
                            if (strLogonFlg == Boolean.FalseString)
                            {
                                strErr = Properties.Resources.strErrCltLogoff;
                            }
                            updateMap["LatestLog"] = strOpeIdString + "-" + strErr;
                            // As in the success branch, any one successful write makes the overall
                            // result true.
                            if (LibDb.execUpdateMonTbl(whereMap, updateMap))
                            {
                                bRet = true;
                            }
                        }
                    }
                }
            }

            return bRet;
        }
    }
}
