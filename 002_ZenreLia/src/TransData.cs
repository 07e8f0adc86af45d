/*
 * Moves message text between this PC and remote peers over TCP, using three background workers and
 * two synchronized queues. Outgoing, separateSnd drains the shared TeleMsg send queue, resolves
 * each target address, wraps it as a Trans and starts the send worker, which opens a new
 * connection per message through sndTeleMsg. Incoming, the receive worker loops forever,
 * rebuilding the listener whenever m_bChangePort is set and polling rcvTeleMsg, which accepts
 * clients, reads each payload and queues it. The reflect worker then parses queued text and routes
 * server requests to the business-logic queue.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.ComponentModel;
using System.IO;
using System.Threading;

namespace ZenreLia
{
	/// <summary>
	/// 送受信データを管理するクラス
	/// </summary>
	public class TransData
	{
		#region MY_PROPERTY

		/// <summary>
		/// 電文送信バックグラウンドワーカ
		/// </summary>
		private BackgroundWorker sndBackgroundWorker;
		public BackgroundWorker m_sndBackgroundWorker { get { return sndBackgroundWorker; } set { sndBackgroundWorker = value; } }
		
		/// <summary>
		/// 電文受信バックグラウンドワーカ
		/// </summary>
		private BackgroundWorker rcvBackgroundWorker;
		public BackgroundWorker m_rcvBackgroundWorker { get { return rcvBackgroundWorker; } set { rcvBackgroundWorker = value; } }
		
		/// <summary>
		/// 反射電文処理バックグラウンドワーカ
		/// </summary>
		private BackgroundWorker reflectBackgroundWorker;
		public BackgroundWorker m_reflectBackgroundWorker { get { return reflectBackgroundWorker; } set { reflectBackgroundWorker = value; } }
		
		/// <summary>
		/// 送信データ送信キュー
		/// </summary>
		private Queue sndTransQueue;
		/// <summary>
		/// Filled by separateSnd on the caller's thread and drained by the send worker, which is
		/// why init wraps it with Queue.Synchronized.
		/// </summary>
		public Queue m_sndTransQueue { get { return sndTransQueue; } set { sndTransQueue = value; } }
		
		/// <summary>
		/// 受信データ受信キュー
		/// </summary>
		private Queue rcvTransQueue;
		/// <summary>
		/// Filled by rcvTeleMsg on the receive worker and drained by the reflect worker.
		/// </summary>
		public Queue m_rcvTransQueue { get { return rcvTransQueue; } set { rcvTransQueue = value; } }
		
		/// <summary>
		/// TCPリスナ
		/// </summary>
		private TcpListener tcpListener;
		public TcpListener m_tcpListener { get { return tcpListener; } set { tcpListener = value; } }
		
		/// <summary>
		/// 受信用TCPクライアントリスト
		/// </summary>
		private List<TcpClient> rcvTcpCltList;
		/// <summary>
		/// Accepted connections waiting to be read; rcvTeleMsg adds at most one per call and closes
		/// and removes every entry after its read pass.
		/// </summary>
		public List<TcpClient> m_rcvTcpCltList { get { return rcvTcpCltList; } set { rcvTcpCltList = value; } }
		
		/// <summary>
		/// 送信先ポート番号変更済フラグ
		/// </summary>
		private bool bChangePort;
		/// <summary>
		/// Starts true so the first createListener call builds a listener; setting it true again
		/// makes the receive worker reload configuration and rebind on the next pass.
		/// </summary>
		public bool m_bChangePort { get { return bChangePort; } set { bChangePort = value; } }
		
		/// <summary>
		/// 永久エラー停止中フラグ
		/// </summary>
		private bool bEternalErrStop;
		/// <summary>
		/// Set when binding fails because the port is in use, so that error is logged only once
		/// until a listener starts successfully.
		/// </summary>
		public bool m_bEternalErrStop { get { return bEternalErrStop; } set { bEternalErrStop = value; } }

		/// <summary>
		/// 送受信失敗重複ログ出力フラグ
		/// </summary>
		private bool bDoubleTriLog;
		/// <summary>
		/// Once set, connection and lookup failures are no longer logged; sndTeleMsg clears it as
		/// soon as a connection is made.
		/// </summary>
		public bool m_bDoubleTriLog {get { return bDoubleTriLog; } set { bDoubleTriLog = value; } }

		#endregion // MY_PROPERTY

		#region MY_METHOD

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public TransData()
		{
			init();
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~TransData()
		{
			// On finalization, closes any clients still held and stops the listener.
			for (int i = 0; i < m_rcvTcpCltList.Count; i++)
			{
				if (m_rcvTcpCltList[i] != null)
				{
					m_rcvTcpCltList[i].Close();
				}
			}
			if (m_tcpListener != null)
			{
				m_tcpListener.Stop();
			}
		}

		/// <summary>
		/// メンバを初期化する
		/// </summary>
		private void init()
		{
			m_sndBackgroundWorker = new BackgroundWorker();
			m_sndBackgroundWorker.DoWork += new DoWorkEventHandler(sndBackgroundWorker_DoWork);
			// バックグランドワーカによる中止依頼が可能
			m_sndBackgroundWorker.WorkerSupportsCancellation = true;

			// The receive and reflect workers are not marked cancellable; the receive worker's
			// loop has no exit.
			m_rcvBackgroundWorker = new BackgroundWorker();
			m_rcvBackgroundWorker.DoWork += new DoWorkEventHandler(rcvBackgroundWorker_DoWork);

			m_reflectBackgroundWorker = new BackgroundWorker();
			m_reflectBackgroundWorker.DoWork += new DoWorkEventHandler(reflectBackgroundWorker_DoWork);

			// Dequeue on an empty Queue throws InvalidOperationException, and every drain loop in
			// this class uses that exception as its end-of-queue signal.
			m_sndTransQueue = Queue.Synchronized(new Queue());
			m_rcvTransQueue = Queue.Synchronized(new Queue());
			
			m_tcpListener = null;
			
			m_rcvTcpCltList = new List<TcpClient>();

			m_bChangePort = true;
			m_bEternalErrStop = false;
			m_bDoubleTriLog = false;
		}

		/// <summary>
		/// 電文データ格納TeleMsgクラスから、転送データクラス（送信先+電文データ）の一時格納用キューに格納し、
		/// 転送データクラス送信スレッドへのデータ受け渡しを行なう
		/// </summary>
		/// <returns>送信試行データ有無</returns>
		public bool separateSnd()
		{
			// Returns true when the send queue holds items after draining, including items left
			// from an earlier call.
			bool bSnded = false;

			// 送信資料が送信データキューからなくなるまで送信
			try
			{
				// Loops until Dequeue throws on an empty queue; a message whose generateMsg
				// returns false is dropped.
				while (true)
				{
					TeleMsg sndTeleMsgData = (TeleMsg)Content.m_inst.m_pc.m_net.m_teleMsgData.m_sndTeleMsgQueue.Dequeue();
					bool bGeneratedMsg = sndTeleMsgData.generateMsg();
					if (bGeneratedMsg == false)
						continue;

					// The target can only end up empty through an empty ToIpAds, which drops the
					// current message and stops draining, leaving later messages for the next
					// call.
					string strToIpAds = string.Empty;
					if (Content.m_inst.m_confData.m_bUseHost)
					{
						// ホストPc名指定なら確認してから送信
						strToIpAds = IPAddress.Any.ToString();
						IPHostEntry IPHost = new IPHostEntry();
						try
						{
							if (sndTeleMsgData.m_msgValueDic["ToPcName"] != string.Empty)
							{
								IPHost = Dns.GetHostEntry(sndTeleMsgData.m_msgValueDic["ToPcName"]);
								foreach (IPAddress ipAds in IPHost.AddressList)
								{
									if (ipAds.AddressFamily == AddressFamily.InterNetwork)
									{
										// 最終的にIPv4の一番最後のIPアドレスを採用する
										strToIpAds = ipAds.ToString();
									}
								}
							}
						}
						catch (Exception ex)
						{
							// Failures are logged only while suppression is off; only a failed
							// trigger message turns suppression on.
							if (!m_bDoubleTriLog)
							{
								SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + ex.Message);
							}
							if (sndTeleMsgData.m_msgId == TeleMsg.MsgId.TRI_UPDATE_MONINFO_FROM_CLT)
							{
								m_bDoubleTriLog = true;
							}
						}
					}
					else
					{
						// 電文から直接ＩＰアドレス指定の場合
						strToIpAds = sndTeleMsgData.m_msgValueDic["ToIpAds"];
					}

					// 送信先不明なら取り出しを終える
					if (strToIpAds == string.Empty)
						break;

					// 転送先ＩＰアドレスと電文データを格納するクラスのインスタンスを作成
					Trans trans = new Trans();
					trans.m_strIpAds = strToIpAds;
					trans.m_strTeleMsg = sndTeleMsgData.m_strTeleMsg;

					// 転送先ＩＰアドレスと電文データを格納するクラスを送信キューに格納
					m_sndTransQueue.Enqueue(trans);
				}
			}
			catch (InvalidOperationException)
			{
				// キューが空になった
			}

			// 送信指示
			if (m_sndTransQueue.Count > 0)
			{
				// A busy worker keeps draining until the queue is empty, so it normally picks up
				// the newly queued items too.
				if (m_sndBackgroundWorker.IsBusy == false)
				{
					m_sndBackgroundWorker.RunWorkerAsync();
				}
				bSnded = true;
			}

			return bSnded;
		}

		/// <summary>
		/// 転送先ＩＰアドレスと電文データを格納するクラスを送信するスレッド
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sndBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// Drains the send queue reached through Content.m_inst until Dequeue throws on empty,
			// sending one connection per item.
			try
			{
				while (true)
				{
					Trans trans = (Trans)Content.m_inst.m_pc.m_net.m_transData.m_sndTransQueue.Dequeue();
					// 送信元不明または送信先＝自IPアドレスの場合は送信しない
					if (trans.m_strTeleMsg.Contains("FROMIPADS||0.0.0.0"))
						continue;
					if (trans.m_strTeleMsg.Contains("TOIPADS||" + Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "||"))
						continue;
					// A failed send is not requeued; the message is lost.
					bool bSndedTeleMsg = sndTeleMsg(trans.m_strIpAds, trans.m_strTeleMsg);
					if (bSndedTeleMsg == false)
						continue;

					// ssm_exeのシステムログ送信が成功した場合
					if (trans.m_strTeleMsg.Contains("ANS_UPDATE_MONINFO_FROM_CLT")
						|| trans.m_strTeleMsg.Contains("ANS_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_CLT")
						|| trans.m_strTeleMsg.Contains("TRI_UPDATE_MONINFO_FROM_CLT")
					)
					{
						// まとめて送信するシステムログ送信数が指定されていたら
						if (Content.m_inst.m_confData.m_nLogNumSendOneTime > 0)
						{
							// Only after a monitor-info answer or trigger was actually sent, and
							// only when batched log sending is configured, is the latest system
							// log state saved.
							bool bSaved = Content.m_inst.m_sysLogData.saveLatestSysLog();
							if (bSaved == false)
								continue;
						}
					}
				}
			}
			catch (InvalidOperationException)
			{
				// キューが空になった
			}
		}

		/// <summary>
		/// TeleMsgクラスに格納された電文を送信
		/// </summary>
		/// <param name="strIpAds">送信先IPアドレス</param>
		/// <param name="strTeleMsg">電文</param>
		/// <returns>送信成功or失敗</returns>
		public bool sndTeleMsg(string strIpAds, string strTeleMsg)
		{
			bool bConnected = false;
			// An empty address or message returns false without touching the network.
			if (strIpAds == string.Empty || strTeleMsg == string.Empty)
			{
				return bConnected;
			}
			int nSvrPort = Content.m_inst.m_confData.m_nSvrPort;
			try
			{
				TcpClient sndTcpClt = null;
				bool bCreatedTCPClt = false;
				// Tries to connect up to five times, sleeping 2000, 2200, 2400, 2600 and 2800 ms
				// after successive failures; the fifth failure is rethrown to the outer handler
				// after 12 seconds of waiting in total.
				for (int i = 0; i < 5; i++)
				{
					try
					{
						sndTcpClt = new TcpClient(strIpAds, nSvrPort);
						bCreatedTCPClt = true;
						break;
					}
					catch (Exception ex)
					{
						// 接続失敗時は少し待ってからリトライする
						Thread.Sleep(2000 + i * 200);
						if (i == 4)
						{
							throw ex;
						}
					}
				}
				if (bCreatedTCPClt && sndTcpClt != null)
				{
					// A successful connection turns failure logging back on for the next error.
					m_bDoubleTriLog = false;
					using (NetworkStream ns = sndTcpClt.GetStream())
					{
						// The text is written with no length prefix or terminator; the receiver
						// reads until end of stream, so disposing the writer and closing the
						// client marks the message end.
						using (StreamWriter sw = new StreamWriter(ns, Encoding.UTF8)) // 出力ストリームを得る
						{
							sw.Write(strTeleMsg);
							sw.Flush(); // ストリームをフラッシュする。
							bConnected = true;
						}
					}
					sndTcpClt.Close();
				}
			}
			catch (IOException)
			{
				// 送信失敗してもスレッドは止めない
				bConnected = false;
			}
			catch (Exception ex)
			{
				// IOException returns false silently; any other failure is logged unless
				// suppressed and returns false.
				if (!m_bDoubleTriLog)
				{
					string strPrintLog = Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + ex.Message;
					SysLogger.LibLog.logger.Info(strPrintLog);
				}
				if (strTeleMsg.Contains("TRI_UPDATE_MONINFO_FROM_CLT")) {
					m_bDoubleTriLog = true;
				}
			}

			return bConnected;
		}

		/// <summary>
		/// 電文受信スレッド
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void rcvBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// 自スレッドだけ生存を続ける
			while (true)
			{
				try
				{
					// Each pass makes sure a listener exists, runs one rcvTeleMsg step, then
					// sleeps 100 ms; exceptions are logged and the loop carries on.
					bool createdList = createListener();
					if (createdList)
					{
						// リスナになっているとき、着信を監視する
						rcvTeleMsg();	// ブロッキングコール
					}
					Thread.Sleep(100); // リスナや受信可能データがない場合も連続で呼び続けないように
				}
				catch (Exception ex)
				{
					SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + ex.Message);
				}
			}
		}

		/// <summary>
		/// TCPリスナを作成
		/// </summary>
		/// <returns></returns>
		public bool createListener()
		{
			bool bCreatedList = false;
			//  送信先ポート番号が変更された場合はリスナを再作成
			if (m_bChangePort)
			{
				// If configuration fails to load, the flag stays set and false is returned, so the
				// next pass retries.
				bool isLoaded = Content.m_inst.m_confData.loadFile();
				if (isLoaded)
				{
					try
					{
						// Every accepted client is closed and the old listener stopped before the
						// new listener is bound.
						for (int i=0; i<m_rcvTcpCltList.Count; i++)
						{
							if (m_rcvTcpCltList[i] != null)
							{
								m_rcvTcpCltList[i].Close();
							}
						}
						m_rcvTcpCltList.Clear();
						if (m_tcpListener != null)
						{
							m_tcpListener.Stop();
						}

						// サーバはクライアントポートへ送信するので、クライアントポートで受信する
						int nSvrPort = Content.m_inst.m_confData.m_nCltPort;
						m_tcpListener = new TcpListener(IPAddress.Any, nSvrPort); // すべて受信対象にする
						if (m_tcpListener != null)
						{
							m_tcpListener.Server.ReceiveBufferSize = 20000;
							m_tcpListener.Start();
							m_bEternalErrStop = false;

							// The flag is cleared only after Start succeeds; any exception leaves
							// it set so the next pass retries.
							m_bChangePort = false;
							bCreatedList = true;
						}
					}
					catch (SocketException sex)
					{
						// Port-in-use is logged once and then waits 10 seconds before the worker's
						// next attempt; other socket errors are not logged.
						if (sex.SocketErrorCode == SocketError.AddressAlreadyInUse)
						{
							if (!m_bEternalErrStop)
							{
								m_bEternalErrStop = true;
								SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + sex.Message);
							}
							Thread.Sleep(10000);
						}
					}
					catch (Exception ex)
					{
						string strPrintLog = Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + ex.Message;
						SysLogger.LibLog.logger.Info(strPrintLog);
					}
				}
			}
			else
			{
				bCreatedList = true;
			}

			return bCreatedList;
		}

		/// <summary>
		/// 電文を受信
		/// </summary>
		/// <returns>受信処理を実施したか</returns>
		public bool rcvTeleMsg()
		{
			bool bRcved = false;
			string strPrintLog = string.Empty;
			try
			{
				// Each call either accepts one pending connection or, when none is pending, reads
				// every accepted client once and then closes them all.
				if (m_tcpListener != null)
				{
					if (m_tcpListener.Pending())
					{
						// 新規接続処理
						TcpClient rcvTcpClt = m_tcpListener.AcceptTcpClient(); // 接続を受け入れる
						if (rcvTcpClt != null)
						{
							m_rcvTcpCltList.Add(rcvTcpClt);
						}
					}
					else if (m_rcvTcpCltList.Count > 0)
					{
						for (int i = 0; i < m_rcvTcpCltList.Count; i++)
						{
							// Removing at i shifts the next client into slot i, so i is
							// decremented to visit it.
							if (m_rcvTcpCltList[i].Connected == false) // 切断されていたらリストから削除
							{
								m_rcvTcpCltList[i].Close();
								m_rcvTcpCltList.RemoveAt(i);
								i--;
								continue;
							}
							string strRcvTeleMsg = string.Empty;
							List<char> rcvMsgList = new List<char>();
							using (NetworkStream ns = m_rcvTcpCltList[i].GetStream())
							{
								// データが送られているのを確認する
								bool dataAvailable = false;
								// Checks for data RetryNum+1 times, sleeping the interval after
								// each empty check; with RetryNum 2 and 100 ms that is three
								// checks and up to 300 ms before the client is dropped with
								// nothing read.
								for (int j = 0; j < Content.m_inst.m_confData.m_nCheckDataAvailableRetryNum + 1; j++)
								{
									if (ns != null && ns.DataAvailable)
									{
										dataAvailable = true;
										using (StreamReader sr = new StreamReader(ns, Encoding.UTF8))
										{
											int nActualReadByte = 0;
											char[] removeChars = { '\0' };	// trimに使う文字を作っておく
											// Keeps reading chunks while data is available, and
											// after that stops reads again whenever the last read
											// got characters, so the loop ends only on a read
											// returning 0 at end of stream.
											while (true) {
												char[] buffers = new char[Content.m_inst.m_confData.m_nStringLengthReadOneTime];
												nActualReadByte = 0;
												nActualReadByte = sr.Read(buffers, 0, buffers.Length);
												// strPrintLog keeps the last chunk with NUL
												// characters trimmed, only to add context to the
												// general exception log.
												strPrintLog = new string(buffers);
												strPrintLog = strPrintLog.Trim(removeChars);
												// Only the characters actually read are kept, so
												// unused buffer slots never reach the message.
												rcvMsgList.AddRange(new ArraySegment<char>(buffers, 0, nActualReadByte));
												if (ns.DataAvailable) {
													// まだデータ流れてる場合
													continue;
												}
												else {
													// もう流れてない場合
													if (nActualReadByte > 0) {
														// 正常に読んでるなら、データが無くなると駄目なので最後にもう一回やる
														continue;
													}
													else {
														// 読んでないと意味が無いので外に出る
														break;
													}
												}
											}
											strRcvTeleMsg = new string(rcvMsgList.ToArray());
											strRcvTeleMsg = strRcvTeleMsg.Trim(removeChars);
										}
									}
									if (dataAvailable)
									{
										break; // データが来ていたらループでやることは無いので抜ける
									}
									System.Threading.Thread.Sleep(Content.m_inst.m_confData.m_nCheckDataAvailableRetryInterval); // もう少し粘って通信できるかの確認
								}
							}
							// A client that sent nothing is closed without queuing anything.
							if (strRcvTeleMsg != string.Empty)
							{
								// 電文データとそれを受け取ったポートを格納するクラス
								Trans trans = new Trans();
								trans.m_strTeleMsg = strRcvTeleMsg;
								m_rcvTransQueue.Enqueue(trans); // 受信した電文を受信キューへ格納する
								bRcved = true;
							}
							// Each client gets one read pass, then is closed and removed, with i
							// decremented to reach the next.
							m_rcvTcpCltList[i].Close();
							m_rcvTcpCltList.RemoveAt(i);
							i--;
						}
						m_rcvTcpCltList.Clear();
						// 反射処理スレッドが動いていなければ開始する
						if (Content.m_inst.m_pc.m_net.m_transData.m_reflectBackgroundWorker.IsBusy == false)
						{
							Content.m_inst.m_pc.m_net.m_transData.m_reflectBackgroundWorker.RunWorkerAsync(); // 反射処理スレッド開始
						}
					}
				}
			}
			catch (SocketException sex)
			{
				// Only Interrupted socket errors are logged; other socket errors are dropped.
				if (sex.SocketErrorCode == SocketError.Interrupted)
				{
					// TCPリスナーInterrupt処理失敗
					strPrintLog = Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + sex.Message;
					SysLogger.LibLog.logger.Info(strPrintLog);
				}
			}
			catch (Exception ex)
			{
				// The last chunk read is appended to the message to show how far reading got.
				strPrintLog = Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + ex.Message + "__" + strPrintLog;
				SysLogger.LibLog.logger.Info(strPrintLog);
			}

			return bRcved;
		}

		/// <summary>
		/// 反射電文処理スレッド
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void reflectBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// Each pass parses one item from the receive queue and then routes one parsed item;
			// the worker ends as soon as the receive queue is empty.
			while (true)
			{
				// 受信資料をビジネスロジックに渡す
				try
				{
					// 受信データキューから、受信データと受信ポートが格納されたデータを取り出す
					Trans trans = (Trans)Content.m_inst.m_pc.m_net.m_transData.m_rcvTransQueue.Dequeue();
		
					// 受信した電文を解釈し電文情報キューに格納する
					TeleMsg rcvTeleMsgData = new TeleMsg();
					rcvTeleMsgData.m_strTeleMsg = trans.m_strTeleMsg;
					// Text that interpretMsg rejects is discarded.
					bool bInterpreted = rcvTeleMsgData.interpretMsg();
					if (bInterpreted == true)
					{
						Content.m_inst.m_pc.m_net.m_teleMsgData.m_rcvTeleMsgQueue.Enqueue(rcvTeleMsgData);
					}
				}
				catch (InvalidOperationException)
				{
					// キューが空になった
					break;
				}

				// 受信した電文を解釈した電文情報が格納されたキューから電文情報を取り出す
				TeleMsg teleMsgData = null;
				try
				{
					// The parsed queue can be empty here when the message just taken failed to
					// parse.
					teleMsgData = (TeleMsg)Content.m_inst.m_pc.m_net.m_teleMsgData.m_rcvTeleMsgQueue.Dequeue();
				}
				catch (InvalidOperationException)
				{
					// キューが空になった
				}
				if (teleMsgData != null)
				{
					// 取り出した電文がビジネスロジック追加対象なら、ビジネスロジックキューに格納する
					try
					{
						// The five server requests each map to one business-logic queue id; the
						// three client answers, and any other id, are consumed with no action.
						switch (teleMsgData.m_msgId)
						{
							case TeleMsg.MsgId.REQ_UPDATE_MONINFO_FROM_SVR:
								{
									Que que = new Que();
									que.m_queId = Que.QueId.ReqUpdateMonInfo;
									que.m_teleMsg = teleMsgData;
									Content.m_inst.m_queData.inQue(que);
								}
								break;
							case TeleMsg.MsgId.REQ_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_SVR:
								{
									Que que = new Que();
									que.m_queId = Que.QueId.ReqUpdateMonInfoWithoutSearch;
									que.m_teleMsg = teleMsgData;
									Content.m_inst.m_queData.inQue(que);
								}
								break;
							case TeleMsg.MsgId.REQ_REGIST_MONSCHE_FROM_SVR:
								{
									Que que = new Que();
									que.m_queId = Que.QueId.SetSche;
									que.m_teleMsg = teleMsgData;
									Content.m_inst.m_queData.inQue(que);
								}
								break;
							case TeleMsg.MsgId.REQ_OPE_MON_FROM_SVR:
								{
									Que que = new Que();
									que.m_queId = Que.QueId.OpeMon;
									que.m_teleMsg = teleMsgData;
									Content.m_inst.m_queData.inQue(que);
								}
								break;
							case TeleMsg.MsgId.REQ_POWEROFF_PC_FROM_SVR:
								{
									Que que = new Que();
									que.m_queId = Que.QueId.PwrOffPc;
									que.m_teleMsg = teleMsgData;
									Content.m_inst.m_queData.inQue(que);
								}
								break;
							// 複数クライアント同時運用時の排他操作のために、ssm_viewerにsyslog追加ロジックを実装したので、
							// ssm_exeのシステムログ追加は実施する必要がなくなった
							case TeleMsg.MsgId.ANS_UPDATE_MONINFO_FROM_CLT:
							break;
							// 同上
							case TeleMsg.MsgId.ANS_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_CLT:
							break;
							// 同上
							case TeleMsg.MsgId.ANS_REGIST_MONSCHE_FROM_CLT:
							break;
						}
					}
					catch (Exception ex)
					{
						// A routing failure is logged and the loop moves on to the next received
						// item.
						SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + ex.Message);
					}
				}
			}
		}

		#endregion // MY_METHOD
	}
}
