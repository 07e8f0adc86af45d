/*
 * Holds one record as a selection flag and five pairs of string properties, each pair a plain
 * value and a matching Ctm value, with every property backed by a private field. The constructor
 * calls init, which sets the flag to false and every string to string.Empty, so a new instance
 * returns empty strings rather than null until a caller assigns values.
 */
namespace BelvoTix
{
    public class ScheCtm
    {
        private bool bSelected;
        /// <summary>
        /// Every property passes straight through to its private field, and the setters store any
        /// value, null included, without checks or change notification.
        /// </summary>
        public bool m_bSelected
        {
            get { return this.bSelected; }
            set { this.bSelected = value; }
        }

        private string strDay;
        public string m_strDay
        {
            get { return this.strDay; }
            set { this.strDay = value; }
        }

        /// <summary>
        /// Each Ctm field sits beside the plain field of the same name, but nothing here copies or
        /// compares the two, so a caller must set each one separately.
        /// </summary>
        private string strDayCtm;
        public string m_strDayCtm
        {
            get { return this.strDayCtm; }
            set { this.strDayCtm = value; }
        }

        private string strHour;
        public string m_strHour
        {
            get { return this.strHour; }
            set { this.strHour = value; }
        }

        private string strMinute;
        public string m_strMinute
        {
            get { return this.strMinute; }
            set { this.strMinute = value; }
        }

        private string strAuthorId;
        public string m_strAuthorId
        {
            get { return this.strAuthorId; }
            set { this.strAuthorId = value; }
        }

        private string strAuthorIdCtm;
        public string m_strAuthorIdCtm
        {
            get { return this.strAuthorIdCtm; }
            set { this.strAuthorIdCtm = value; }
        }

        private string strOnceFlag;
        public string m_strOnceFlag
        {
            get { return this.strOnceFlag; }
            set { this.strOnceFlag = value; }
        }

        private string strOnceFlagCtm;
        public string m_strOnceFlagCtm
        {
            get { return this.strOnceFlagCtm; }
            set { this.strOnceFlagCtm = value; }
        }

        private string strPwrValue;
        public string m_strPwrValue
        {
            get { return this.strPwrValue; }
            set { this.strPwrValue = value; }
        }

        private string strPwrValueCtm;
        public string m_strPwrValueCtm
        {
            get { return this.strPwrValueCtm; }
            set { this.strPwrValueCtm = value; }
        }

        public ScheCtm()
        {
            this.init();
        }

        /// <summary>
        /// This is private and only the constructor calls it, so it runs once per instance and
        /// never resets an object later.
        /// </summary>
        private void init()
        {
            this.m_bSelected = false;

            this.m_strDay = string.Empty;
            this.m_strDayCtm = string.Empty;

            this.m_strHour = string.Empty;
            this.m_strMinute = string.Empty;

            this.m_strAuthorId = string.Empty;
            this.m_strAuthorIdCtm = string.Empty;

            this.m_strOnceFlag = string.Empty;
            this.m_strOnceFlagCtm = string.Empty;

            this.m_strPwrValue = string.Empty;
            this.m_strPwrValueCtm = string.Empty;
        }
    }
}
