/*
 * Runs queued work items one at a time on a single background thread. Producers call inQue from
 * any thread. After start, the worker waits the configured startup time, then polls the queue,
 * taking at most one item per interval and dispatching it by QueId. Locally triggered IDs run
 * directly, while every other ID runs only after the item's target PC name and sender address pass
 * their checks. Handler exceptions are logged and the loop goes on.
 */
using System;
using System.Collections;
using System.Threading;

namespace ZenreLia
{
    /// <summary>
    /// メインキュー：DequeueInterval毎に一件取り出し、QueIdの処理を実行する
    /// </summary>
    public class QueData
    {
        /// <summary>
        /// キュー（スレッドセーフ）
        /// </summary>
        private Queue queue;

        /// <summary>
        /// 前回スケジュールを実行した時刻（曜日:時:分）
        /// </summary>
        private string strDateTime;
        public string m_strDateTime { get { return strDateTime; } set { strDateTime = value; } }

        /// <summary>
        /// キュー処理スレッド
        /// </summary>
        private Thread thread;

        public QueData()
        {
            // Queue.Synchronized makes each Enqueue and Dequeue call atomic, so inQue can run on
            // other threads while the worker dequeues.
            queue = Queue.Synchronized(new Queue());
            m_strDateTime = string.Empty;
            thread = null;
        }

        /// <summary>
        /// キューに格納する
        /// </summary>
        public void inQue(Que que)
        {
            queue.Enqueue(que);
        }

        /// <summary>
        /// キュー処理スレッドを開始する（PC起動後待ち時間の後に取り出しを始める）
        /// </summary>
        public void start()
        {
            // Calling start again while a thread exists does nothing, so there is one worker
            // between stop calls.
            if (thread == null)
            {
                thread = new Thread(run);
                thread.IsBackground = true;
                thread.Start();
            }
        }

        /// <summary>
        /// キュー処理スレッドを終了する
        /// </summary>
        public void stop()
        {
            if (thread != null)
            {
                thread.Abort();
                thread = null;
            }
        }

        private void run()
        {
            // The startup wait happens once per start, before the first item is taken; items
            // queued earlier simply wait.
            Thread.Sleep(Content.m_inst.m_confData.m_nMainQueueWaitAfterPcStart);
            while (true)
            {
                // Only this loop dequeues from the private queue, so a non-zero Count means
                // Dequeue finds an item.
                if (queue.Count > 0)
                {
                    Que que = (Que)queue.Dequeue();
                    try
                    {
                        doQue(que);
                    }
                    catch (ThreadAbortException)
                    {
                        // The abort is rethrown so that stop ends the thread rather than having
                        // the abort logged as a handler error.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + ex.Message);
                    }
                }
                // The sleep follows every poll, including one that handled an item, so throughput
                // is at most one item per interval: if the interval is one second, five queued
                // items take about five seconds.
                Thread.Sleep(Content.m_inst.m_confData.m_nMainQueueDequeueInterval);
            }
        }

        /// <summary>
        /// QueIdの処理を実行する。サーバからの要求は送信先・送信元を確認してから実行する
        /// </summary>
        public void doQue(Que que)
        {
            switch (que.m_queId)
            {
                case Que.QueId.DoSche:
                    que.doSche();
                    break;
                case Que.QueId.PwrOnAllMon:
                    que.pwrOnAllMon();
                    break;
                case Que.QueId.TriUpdateMonInfo:
                    if (que.updateMonInfo())
                    {
                        que.sndMonInfo(TeleMsg.MsgId.TRI_UPDATE_MONINFO_FROM_CLT);
                    }
                    break;
                case Que.QueId.TriUpdateMonInfoWithoutSearch:
                    que.sndMonInfo(TeleMsg.MsgId.TRI_UPDATE_MONINFO_FROM_CLT);
                    break;
                case Que.QueId.TriUpdateMonInfoWithoutSend:
                    que.updateMonInfo();
                    break;
                default:
                    // Any QueId other than the five above is treated as a server request and is
                    // dropped silently unless both checks return true.
                    if (que.checkToPcName() && que.checkFromIpAds())
                    {
                        doReqQue(que);
                    }
                    break;
            }
        }

        /// <summary>
        /// IDs that pass the checks but are not listed here are dropped without a log entry.
        /// </summary>
        private void doReqQue(Que que)
        {
            switch (que.m_queId)
            {
                case Que.QueId.ReqUpdateMonInfo:
                    // A request always gets an answer: the monitor info on success, or a failure
                    // result otherwise. TriUpdateMonInfo above sends nothing when the update
                    // fails.
                    if (que.updateMonInfo())
                    {
                        que.sndMonInfo(TeleMsg.MsgId.ANS_UPDATE_MONINFO_FROM_CLT);
                    }
                    else
                    {
                        que.sndFalsePcResult(TeleMsg.MsgId.ANS_UPDATE_MONINFO_FROM_CLT);
                    }
                    break;
                case Que.QueId.ReqUpdateMonInfoWithoutSearch:
                    que.sndMonInfo(TeleMsg.MsgId.ANS_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_CLT);
                    break;
                case Que.QueId.SetSche:
                    que.setSche();
                    break;
                case Que.QueId.OpeMon:
                    que.opeMon();
                    break;
                case Que.QueId.PwrOffPc:
                    que.shutdownPc();
                    break;
            }
        }
    }
}
