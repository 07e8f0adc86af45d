/*
 * Wraps a single Net object, which the constructor creates so m_net is non-null from the start.
 */
namespace IxvoDor
{
    /// <summary>ＰＣデータクラスです。</summary>
    class Pc
    {
        #region インスタンス変数

        /// <summary>ネット</summary>
        private Net net;
        /// <summary>ネット</summary>
        public Net m_net
        {
            get { return net; }
            set { net = value; }
        }

        #endregion


        /// <summary>コンストラクタ</summary>
        public Pc()
        {
            init();
        }

        /// <summary>初期化する</summary>
        private void init()
        {
            m_net = new Net();
        }
    }
}
