namespace BelvoTix
{
    /// <summary>
    /// 操作設定クラス
    /// </summary>
    public class Ope
    {

        /// <summary> 操作ID </summary>
        public string m_strOpeId
        { get { return strOpeId; } set { strOpeId = value; } }
        private string strOpeId;

        /// <summary> 操作値 </summary>
        public int m_nValue
        { get { return nValue; } set { nValue = value; } }
        private int nValue;

        /// <summary> 操作値の上限値 </summary>
        public int m_nMaxValue
        { get { return nMaxValue; } set { nMaxValue = value; } }
        private int nMaxValue;

        /// <summary> 操作値の下限値 </summary>
        public int m_nMinValue
        { get { return nMinValue; } set { nMinValue = value; } }
        private int nMinValue;

        /// <summary> 使用可否 </summary>
        public bool m_bResult
        { get { return bResult; } set { bResult = value; } }
        private bool bResult;

        //#####################################################################
        // メソッド
        //#####################################################################   

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Ope()
        {
            // All values start at zero and m_bResult starts false. Nothing here keeps m_nValue
            // between m_nMinValue and m_nMaxValue, so callers must check the range.
            init();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void init()
        {
            this.m_strOpeId = string.Empty;
            this.m_nValue = 0;
            this.m_nMaxValue = 0;
            this.m_nMinValue = 0;
            this.m_bResult = false;
        }
    }

}
