/*
 * Holds one monitor's identity as three strings: its ID, model name and serial number.
 */
namespace IxvoDor
{
    /// <summary>モニタＩＤ情報クラスです。</summary>
    class MonId
    {
        /// <summary>モニタＩＤ</summary>
        private string strMonId;
        /// <summary>モニタＩＤ</summary>
        public string m_strMonId
        {
            get { return strMonId; }
            set { strMonId = value; }
        }

        /// <summary>機種名</summary>
        private string strModelName;
        /// <summary>機種名</summary>
        public string m_strModelName
        {
            get { return strModelName; }
            set { strModelName = value; }
        }
	
        /// <summary>モニタシリアル番号</summary>
        private string strSerialNo;
        /// <summary>モニタシリアル番号</summary>
        public string m_strSerialNo
        {
            get { return strSerialNo; }
            set { strSerialNo = value; }
        }
	
        /// <summary>コンストラクタ</summary>
        public MonId()
        {
            init();
        }

        /// <summary>初期化する</summary>
        private void init()
        {
            // All three start as empty strings, so a new instance has no null fields unless a
            // setter later assigns null.
            m_strMonId = string.Empty;
            m_strModelName = string.Empty;
            m_strSerialNo = string.Empty;
        }
    }
}
