using System;

namespace ZenreLia
{
    /// <summary>
    /// 運用制御に使用する情報を格納したクラス
    /// </summary>
    [Serializable]
    public class OpeMonInfo
    {
        #region PUBLIC_DEF

        /// <summary>
        /// Svc側運用結果取得失敗
        /// </summary>
        public const int FAILED_READ_RESULT_FILE_SVC = -105;

        /// <summary>
        /// Svc側運用リストファイル読取失敗
        /// </summary>
        public const int FAILED_READ_OPE_FILE_SVC = -104;

        /// <summary>
        /// Svc側運用リストファイル作成失敗
        /// </summary>
        public const int FAILED_CREATE_OPE_FILE_SVC = -101;

        /// <summary>
        /// Svc側プロセス起動失敗
        /// </summary>
        public const int FAILED_RUN_PROC_SVC = -102;

        /// <summary>
        /// Svc側プロセスタイムアウト
        /// </summary>
        public const int TIMEOUT_SVC = -103;

        /// <summary>
        /// Monitor.exe側プロセス異常終了
        /// </summary>
        public const int FAILED_ABNORMAL_END_PRC = -4;

        /// <summary>
        /// Monitor.exe側運用結果作成失敗
        /// </summary>
        public const int FAILED_CREATE_RESULT_FILE_PRC = -3;

        /// <summary>
        /// Monitor.exe側運用リストファイル作成失敗
        /// </summary>
        public const int FAILED_CREATE_OPE_FILE_PRC = -2;

        /// <summary>
        /// Monitor.exe側運用リストファイル読取失敗
        /// </summary>
        public const int FAILED_READ_OPE_FILE_PRC = -1;

        /// <summary>
        /// Monitor.exe正常終了
        /// </summary>
        public const int SUCCESS = 0;

        /// <summary>
        /// Monitor.exeパラメータ未設定
        /// </summary>
        public const int NO_SET = 1;

        #endregion //PUBLIC_MEMBER

        #region MY_PROPERTY

        /// <summary>
        /// Monitor.exeの戻り値
        /// </summary>
        private int iExitCode;
        /// <summary>
        /// Holds one of the constants above. 0 is success, 1 means no result has been written yet,
        /// -1 to -4 are failures reported by Monitor.exe, and -101 to -105 are failures on the
        /// service side.
        /// </summary>
        public int m_iExitCode { get { return iExitCode; } set { iExitCode = value; } }

        /// <summary>
        /// クライアント運用の種類
        /// </summary>
        public enum OPE_TYPE
        {
            /// <summary>
            /// 無
            /// </summary>
            NOP = 0,
            /// <summary>
            /// モニタ検索
            /// </summary>
            SEARCH = 1,
            /// <summary>
            /// 電源
            /// </summary>
            POWER = 2,
            /// <summary>
            /// エコビュー
            /// </summary>
            ECOVIEW = 3,
            /// <summary>
            /// 明るさ調整
            /// </summary>
            BRIGHTNESS = 4,
            /// <summary>
            /// 明るさ調整（標準）
            /// </summary>
            BRIGHTNESS_STD = 5,
            /// <summary>
            /// キーロック
            /// </summary>
            KEYLOCK = 6
        }

        /// <summary>
        /// クライアント運用の種類
        /// </summary>
        private OPE_TYPE opeType;
        /// <summary>
        /// Stays NOP until InitSearch or Init assigns a type.
        /// </summary>
        public OPE_TYPE m_opeType { get { return opeType; } set { opeType = value; } }
        
        /// <summary>
        /// 転送するモニタ情報
        /// </summary>
        private TargetMon targetMon;
        public TargetMon m_targetMon { get { return targetMon; } set { targetMon = value; } }
        /// <summary>
        /// Both getters read through m_targetMon. init always assigns it, but the setter accepts
        /// null, and then these getters throw NullReferenceException.
        /// </summary>
        public Ope m_ope { get { return m_targetMon.m_ope; } }
        /// <summary>
        /// TargetMon keeps the handle as uint, because Init narrows it. It is widened back to
        /// IntPtr here on every read.
        /// </summary>
        public IntPtr m_hPhsMonitor { get { return (IntPtr)m_targetMon.m_hPhsMonitor; } }

        #endregion // MY_MEMBER

        #region MY_METHOD

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public OpeMonInfo()
        {
            init();
        }

        /// <summary>
        /// メンバを初期化する
        /// </summary>
        private void init()
        {
            // Starts at NO_SET (1), not SUCCESS (0), so an exit code that was never filled in
            // cannot be read as a success.
            m_iExitCode = NO_SET;
            m_opeType = OPE_TYPE.NOP;
            m_targetMon = new TargetMon();
            m_targetMon.m_strModelName = string.Empty;
            m_targetMon.m_strSerialNo = string.Empty;
        }

        /// <summary>
        /// モニタ検索情報初期化
        /// </summary>
        public void InitSearch()
        {
            // Only the type changes. The target monitor fields keep whatever an earlier Init
            // stored.
            m_opeType = OPE_TYPE.SEARCH;
        }

        /// <summary>
        /// モニタ情報からデータを格納する
        /// </summary>
        /// <param name="mon"></param>
        public void Init(Mon mon, Ope ope, OpeMonInfo.OPE_TYPE type)
        {
            // m_iExitCode is not touched, so a reused instance keeps its previous result until it
            // is overwritten.
            m_targetMon.m_hPhsMonitor = (uint)mon.m_hPhsMon;
            m_targetMon.m_ope = ope;
            m_opeType = type;
            m_targetMon.m_strModelName = mon.m_strModelName;
            m_targetMon.m_strSerialNo = mon.m_strSerialNo;
        }
        #endregion // MY_METHOD
    }
}
