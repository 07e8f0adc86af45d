/*
 * Holds a selection flag and a set of string values for day, hour, minute, author id, once flag
 * and power value, where each property just reads and writes its private field without checks or
 * conversion.
 */
using System.Data.SQLite;

namespace IxvoDor
{
    public class ScheCtm
    {
        public bool m_bSelected
        {
            get { return bSelected; }
            set { bSelected = value; }
        }
        public string m_strDay
        {
            get { return strDay; }
            set { strDay = value; }
        }
        /// <summary>
        /// Day, author id, once flag and power value each come as a plain and Ctm pair, while hour
        /// and minute have no Ctm partner; nothing here keeps a pair in step.
        /// </summary>
        public string m_strDayCtm
        {
            get { return strDayCtm; }
            set { strDayCtm = value; }
        }
        public string m_strHour
        {
            get { return strHour; }
            set { strHour = value; }
        }
        public string m_strMinute
        {
            get { return strMinute; }
            set { strMinute = value; }
        }
        public string m_strAuthorId
        {
            get { return strAuthorId; }
            set { strAuthorId = value; }
        }
        public string m_strAuthorIdCtm
        {
            get { return strAuthorIdCtm; }
            set { strAuthorIdCtm = value; }
        }
        public string m_strOnceFlag
        {
            get { return strOnceFlag; }
            set { strOnceFlag = value; }
        }
        public string m_strOnceFlagCtm
        {
            get { return strOnceFlagCtm; }
            set { strOnceFlagCtm = value; }
        }
        public string m_strPwrValue
        {
            get { return strPwrValue; }
            set { strPwrValue = value; }
        }
        public string m_strPwrValueCtm
        {
            get { return strPwrValueCtm; }
            set { strPwrValueCtm = value; }
        }
        //変数初期化
        public ScheCtm()
        {
            // A new instance never exposes null strings: every string property reads as empty and
            // m_bSelected as false until a caller assigns it.
            init();
        }

        /// <summary>
        /// Being private, only the constructor runs this reset, so an existing instance cannot be
        /// cleared through it from outside.
        /// </summary>
        private void init()
        {
            m_bSelected = false;
            m_strDay = string.Empty;
            m_strDayCtm = string.Empty;
            m_strHour = string.Empty;
            m_strMinute = string.Empty;
            m_strAuthorId = string.Empty;
            m_strAuthorIdCtm = string.Empty;
            m_strOnceFlag = string.Empty;
            m_strOnceFlagCtm = string.Empty;
            m_strPwrValue = string.Empty;
            m_strPwrValueCtm = string.Empty;
        }
        /// <summary>
        /// A null passed to a setter is stored as is, so the empty defaults hold only until a
        /// caller assigns null.
        /// </summary>
        private bool bSelected;
        private string strDay;
        private string strDayCtm;
        private string strHour;
        private string strMinute;
        private string strAuthorId;
        private string strAuthorIdCtm;
        private string strOnceFlag;
        private string strOnceFlagCtm;
        private string strPwrValue;
        private string strPwrValueCtm;
    }
}
