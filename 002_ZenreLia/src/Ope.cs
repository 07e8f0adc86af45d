/*
 * Serializable record of one monitor operation: an id naming a page and VCP code in hex, a value
 * with its min and max, and a result flag. GetPageAndVcpCode parses the id, and isMonPwerCommand
 * uses it to test for page 0x0020 code 0xE2.
 */
using System;

namespace ZenreLia
{
    [Serializable]
    public class Ope
    {
        private string strOpeId;
        public string m_strOpeId
        {
            get { return strOpeId; }
            set { strOpeId = value; }
        }

        private int nVlaue = 0;
        public int m_nValue
        {
            get { return nVlaue; }
            set { nVlaue = value; }
        }

        private int nMaxVlaue = 0;
        public int m_nMaxValue
        {
            get { return nMaxVlaue; }
            set { nMaxVlaue = value; }
        }

        private int nMinVlaue = 0;
        public int m_nMinValue
        {
            get { return nMinVlaue; }
            set { nMinVlaue = value; }
        }

        private bool bResult = false;
        public bool m_bResult
        {
            get { return bResult; }
            set { bResult = value; }
        }
        
        public Ope()
        {
            init();
        }

        private void init()
        {
            m_strOpeId = string.Empty;
            m_nValue = 0;
            m_nMaxValue = 0;
            m_nMinValue = 0;
            m_bResult = false;
        }

        /// <summary>
        /// Parses two hex fields split by one space, e.g. "0020 E2" gives page 0x0020 and code
        /// 0xE2. Extra spaces or an empty field return false with the refs untouched; non-hex text
        /// or a value past the type's range throws from Convert.
        /// </summary>
        public bool GetPageAndVcpCode(ref ushort uspage, ref byte vcp)
        {
            bool bRes = false;

            if ((m_strOpeId != string.Empty) && (m_strOpeId.Contains(" ")))
            {
                string[] strTmp = m_strOpeId.Split(new char[] { ' ' });
                if ((strTmp.Length == 2) &&
                    (strTmp[0] != string.Empty) &&
                    (strTmp[1] != string.Empty))
                {
                    uspage = Convert.ToUInt16(strTmp[0], 16);
                    vcp = Convert.ToByte(strTmp[1], 16);

                    bRes = true;
                }
            }

            return bRes;
        }

        /// <summary>
        /// If the id does not parse, page and code stay 0, so the result is false.
        /// </summary>
        public bool isMonPwerCommand()
        {
            bool bRes = false;

            ushort usPage = 0;
            byte vcp = 0;
            this.GetPageAndVcpCode(ref usPage, ref vcp);

            if ((usPage == 0x0020) && (vcp == 0xE2))
            {
                bRes = true;
            }

            return bRes;
        }
    }
}
