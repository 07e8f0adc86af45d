/*
 * Holds data in memory between monitoring and the server link. TeleMsgMon keeps one device's
 * monitor values by name, plus a list of TeleMsgOpe entries. TeleMsgData keeps two
 * Queue.Synchronized queues: one for messages to send to the server and one for messages received
 * from it, each taken out one at a time.
 */
using System.Collections.Generic;
using System.Collections;

namespace ZenreLia
{
    // 機器の状態を一時的に保存するクラス。機器１台分
    public class TeleMsgMon
    {
        /// <summary>
        /// モニタ名and値
        /// </summary>
        private Dictionary<string, string> monValueDic;

        /// <summary>
        /// 機器状態情報
        /// </summary>
        private List<TeleMsgOpe> teleMsgOpeList;

        /// <summary>
        /// モニタ名and値
        /// </summary>
        public Dictionary<string, string> m_monValueDic
        {
            get { return monValueDic; }
            set { monValueDic = value; }
        }

        /// <summary>
        /// 機器状態情報
        /// </summary>
        public List<TeleMsgOpe> m_teleMsgOpeList
        {
            get { return teleMsgOpeList; }
            set { teleMsgOpeList = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TeleMsgMon()
        {
            init();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void init()
        {
            // Both collections are created here, so neither is null unless a caller assigns null
            // through its setter.
            this.monValueDic = new Dictionary<string,string>();
            this.teleMsgOpeList = new List<TeleMsgOpe>();
        }


    }

    /// <summary>
    /// 一時的に保存するデータ
    /// </summary>
    public class TeleMsgData
    {
        // SVに送るデータ。１件づつ取り出される。監視値から作る
        private Queue sndTeleMsgQueue;
        // SVから来たデータ。１件づつ取り出される
        private Queue rcvTeleMsgQueue;

        // SVに送るデータ。１件づつ取り出される。監視値から作る
        public Queue m_sndTeleMsgQueue
        {
            get { return sndTeleMsgQueue; }
            set { sndTeleMsgQueue = value; }
        }
        // SVから来たデータ。１件づつ取り出される
        public Queue m_rcvTeleMsgQueue
        {
            get { return rcvTeleMsgQueue; }
            set { rcvTeleMsgQueue = value; }
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TeleMsgData()
        {
            init();
        }

        // 初期化
        private void init()
        {
            // The Synchronized wrapper makes each single call such as Enqueue or Dequeue
            // thread-safe. A sequence such as checking Count and then calling Dequeue is not
            // atomic, and assigning a plain Queue through the setter removes the wrapper.
            m_sndTeleMsgQueue = Queue.Synchronized(new Queue());
            
            m_rcvTeleMsgQueue = Queue.Synchronized(new Queue());
        }

    }
}
