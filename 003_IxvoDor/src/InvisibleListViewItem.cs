/*
 * ListView row that carries a PC ID, an IP address and a monitor ID alongside its visible texts,
 * without showing those three values as columns.
 */
using System.Windows.Forms;

namespace IxvoDor
{
    /// <summary>不可視ＰＣ情報付きListViewItemクラスです。</summary>
    class InvisibleListViewItem : ListViewItem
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

        /// <summary>モニタＩＤ</summary>
        private string strMonId;
        /// <summary>モニタＩＤ</summary>
        public string m_strMonId
        {
            get { return strMonId; }
            set { strMonId = value; }
        }

        /// <summary>コンストラクタ</summary>
        public InvisibleListViewItem(string[] strItem) : base(strItem)
        {
            // The column texts go to the base ListViewItem; the three hidden values start as empty
            // strings, not null, until a caller sets them.
            init();
        }

        /// <summary>初期化する</summary>
        private void init()
        {
            m_strPcId = string.Empty;
            m_strIpAds = string.Empty;
            m_strMonId = string.Empty;
        }


    }
}
