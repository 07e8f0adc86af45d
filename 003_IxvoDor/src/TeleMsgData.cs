/*
 * Holds two queues, one for messages to send and one for messages received. Each is wrapped by
 * Queue.Synchronized so that different threads can call Enqueue and Dequeue on the same instance.
 */
using System.Collections;
using System.Collections.Generic;

namespace IxvoDor
{
    class TeleMsgData
    {
        #region メンバ変数定義
        /// <summary>
        /// Non-generic queues store object, so callers must cast whatever they dequeue.
        /// </summary>
        Queue sndTeleMsgQueue;
        Queue rcvTeleMsgQueue;
        #endregion
        #region アクセサ宣言
        public Queue m_sndTeleMsgQueue
        {
            get { return sndTeleMsgQueue; }
            set { sndTeleMsgQueue = value; }
        }
        public Queue m_rcvTeleMsgQueue
        {
            get { return rcvTeleMsgQueue; }
            set { rcvTeleMsgQueue = value; }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// 通信メッセージ管理コンストラクタ.
        /// </summary>
        public TeleMsgData()
        {
            //各メンバの初期化
            this.init();
        }
        #endregion
        #region メンバ
        /// <summary>
        /// 各メンバの初期化
        /// </summary>
        private void init()
        {
            // Queue.Synchronized locks each call on its own. Enumerating, or pairing Count with
            // Dequeue, still needs an explicit lock on SyncRoot. Replacing a queue through the
            // setter drops this wrapper unless the new queue is wrapped too.
            this.m_sndTeleMsgQueue = Queue.Synchronized(new Queue());

            this.m_rcvTeleMsgQueue = Queue.Synchronized(new Queue());
        }
        #endregion
    }
}
