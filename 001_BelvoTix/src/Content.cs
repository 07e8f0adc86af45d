/*
 * Keeps one shared instance that owns the configuration data and the schedule data, so forms reach
 * the same objects through Content.m_inst. A static field initializer calls the private
 * constructor, which fills both fields with new objects. The public setters let a caller replace
 * either object later.
 */
namespace BelvoTix
{
    class Content
    {
        /* ==========================================
            private
         ========================================== */
        /* ------------------
	        環境設定データ 
         ------------------ */
        private ConfData confData;
        /* ------------------
            スケジュールデータ 
         ------------------ */
        private ScheCtmData scheCtmData;

        /* ==========================================
            public
         ========================================== */
        /* ----------------
            プロパティ
         ---------------- */
        public static Content m_inst
        {
            // Returns the object built by the static initializer; nothing is created lazily or
            // locked here.
            get { return inst; }
        }

        public ConfData m_confData
        {
            set { confData = value; }
            get { return confData; }
        }

        public ScheCtmData m_scheCtmData
        {
            set { scheCtmData = value; }
            get { return scheCtmData; }
        }

        /* ==========================================
            機能
         ========================================== */
        /* ------------------------------
            初期化
           ------------------------------ */
        private Content()
        {
            init();
        }
        private void init()
        {
            // Both objects exist from construction, so readers see null only if a setter later
            // assigns it.
            m_confData = new ConfData();
            m_scheCtmData = new ScheCtmData();
        }
        ~Content()
        {
        }

        /* ==========================================
            インスタンス
         ========================================== */
        private static Content inst = new Content();
    }
}
