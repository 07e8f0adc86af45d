/*
 * Request record that pairs a PcId with a message string and the time the request was created.
 */
using System;

namespace IxvoDor
{
    /// <summary>処理要求データクラスです。</summary>
    class Trans
    {
        /// <summary>PC情報</summary>
        private PcId pcId;
        /// <summary>PC情報</summary>
        public PcId m_pcId
        {
            get { return pcId; }
            set { pcId = value; }
        }

        /// <summary>作成日時</summary>
        private DateTime createDateTime;
        /// <summary>作成日時</summary>
        public DateTime m_createDateTime
        {
            get { return createDateTime; }
            set { createDateTime = value; }
        }

        /// <summary>テレメッセージ</summary>
        private string strTeleMsg;
        /// <summary>テレメッセージ</summary>
        public string m_strTeleMsg
        {
            get { return strTeleMsg; }
            set { strTeleMsg = value; }
        }

        /// <summary>コンストラクタ</summary>
        public Trans()
        {
            init();
        }

        /// <summary>初期化する</summary>
        private void init()
        {
            // Each Trans gets its own PcId with empty fields, so two requests share one only if a
            // caller assigns the same instance.
            m_pcId = new PcId();
            // Captured once from the local clock at construction and unchanged unless a caller
            // sets it.
            m_createDateTime = DateTime.Now;
            m_strTeleMsg = string.Empty;
        }
    }
}
