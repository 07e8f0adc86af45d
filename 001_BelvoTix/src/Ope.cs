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
        public int m_nVlaue
        { get { return nVlaue; } set { nVlaue = value; } }
        private int nVlaue;

        /// <summary> 操作値の上限値 </summary>
        public int m_nMaxVlaue
        { get { return nMaxVlaue; } set { nMaxVlaue = value; } }
        private int nMaxVlaue;

        /// <summary> 操作値の下限値 </summary>
        public int m_nMinVlaue
        { get { return nMinVlaue; } set { nMinVlaue = value; } }
        private int nMinVlaue;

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
            // All values start at zero and m_bResult starts false. Nothing here keeps m_nVlaue
            // between m_nMinVlaue and m_nMaxVlaue, so callers must check the range.
            init();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void init()
        {
            this.m_strOpeId = string.Empty;
            this.m_nVlaue = 0;
            this.m_nMaxVlaue = 0;
            this.m_nMinVlaue = 0;
            this.m_bResult = false;
        }
    }

}
