/*
 * Plain holder with three settable properties: two strings and a timestamp. The constructor calls
 * init(), so a new instance starts with both strings empty and the timestamp set to the local time
 * of construction.
 */
using System;

namespace ZenreLia
{
    class Trans
    {
        private string strIpAds;
        private DateTime createDateTime;
        private string strTeleMsg;
        public string m_strIpAds
        {
            get{return this.strIpAds;}
            set{this.strIpAds = value;}
        }
                
        public DateTime m_createDateTime
        {
            get{return this.createDateTime;}
            set{this.createDateTime = value;}
        }
                
        public string m_strTeleMsg
        {
            get { return this.strTeleMsg; }
            set { this.strTeleMsg = value; }
        }

        /// <summary>
        /// 規定値で初期化します
        /// </summary>
        public Trans()
        {
            this.init();
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        private void init()
        {
            this.m_strIpAds = string.Empty;
            // DateTime.Now gives local time, so this value compares only with other local times.
            this.m_createDateTime = System.DateTime.Now;
            this.m_strTeleMsg = string.Empty;
        }
    }
}
