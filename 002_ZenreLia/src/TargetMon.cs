/*
 * A serializable record for one monitor to operate on: model name and serial number, a uint
 * m_hPhsMonitor value, the Ope to apply and a success flag. The constructor sets empty strings,
 * zero, a new Ope and false, so no reference field starts as null.
 */
using System;

namespace ZenreLia
{
    /// <summary>
    /// 運用対象のモニタ（モデル名とシリアル番号で探し直す）と操作、その結果
    /// </summary>
    [Serializable]
    public class TargetMon
    {
        private string strModelName;
        public string m_strModelName { get { return strModelName; } set { strModelName = value; } }

        private string strSerialNo;
        public string m_strSerialNo { get { return strSerialNo; } set { strSerialNo = value; } }

        private uint hPhsMonitor;
        public uint m_hPhsMonitor { get { return hPhsMonitor; } set { hPhsMonitor = value; } }

        private Ope ope;
        public Ope m_ope { get { return ope; } set { ope = value; } }

        private bool bSuccess;
        public bool m_bSuccess { get { return bSuccess; } set { bSuccess = value; } }

        public TargetMon()
        {
            m_strModelName = string.Empty;
            m_strSerialNo = string.Empty;
            m_hPhsMonitor = 0;
            m_ope = new Ope();
            m_bSuccess = false;
        }
    }
}
