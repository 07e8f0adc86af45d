/*
 * Describes one PC by its ID, IP address, name and MAC address, together with a list of MonId
 * entries. Trans carries one of these with each request.
 */
using System.Collections.Generic;

namespace IxvoDor
{
    /// <summary>ＰＣ情報クラスです。</summary>
    class PcId
    {
        /// <summary>ＰＣＩＤ</summary>
        private string strPcId;
        /// <summary>ＰＣＩＤ</summary>
        public string m_strPcId
        {
            get { return strPcId; }
            set { strPcId = value; }
        }

        /// <summary>ＩＰアドレス</summary>
        private string strIpAds;
        /// <summary>ＩＰアドレス</summary>
        public string m_strIpAds
        {
            get { return strIpAds; }
            set { strIpAds = value; }
        }

        /// <summary>ＰＣ名</summary>
        private string strPcName;
        /// <summary>ＰＣ名</summary>
        public string m_strPcName
        {
            get { return strPcName; }
            set { strPcName = value; }
        }

        /// <summary>モニタＩＤリスト</summary>
        private List<MonId> monIdList;
        /// <summary>モニタＩＤリスト</summary>
        public List<MonId> m_monIdList
        {
            get { return monIdList; }
            set { monIdList = value; }
        }

        /// <summary>ＭＡＣアドレス</summary>
        private string strMacAds;
        /// <summary>ＭＡＣアドレス</summary>
        public string m_strMacAds
        {
            get { return strMacAds; }
            set { strMacAds = value; }
        }
	
        /// <summary>コンストラクタ</summary>
        public PcId()
        {
            init();
        }

        /// <summary>初期化する</summary>
        private void init()
        {
            // The strings start empty rather than null.
            m_strPcId = string.Empty;
            m_strIpAds = string.Empty;
            m_strPcName = string.Empty;
            m_strMacAds = string.Empty;
            // Assigns the field directly rather than through m_monIdList; the list starts empty
            // and can be replaced through the setter.
            monIdList = new List<MonId>();
        }
    }
}
