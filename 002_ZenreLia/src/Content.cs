/*
 * Holds the process-wide shared state: one Content instance, created by a static initializer, owns
 * the settings, PC information, schedule data, main queue, mouse watcher and system log data, all
 * reached through m_inst.
 */
namespace ZenreLia
{
    /// <summary>
    /// サービス内部データクラス（プロセスに一つ）
    /// </summary>
    public class Content
    {
        /// <summary>
        /// Created when the class is first used; the private constructor keeps this the only
        /// instance.
        /// </summary>
        private static Content inst = new Content();
        public static Content m_inst { get { return inst; } }

        /// <summary>設定</summary>
        private ConfData confData;
        public ConfData m_confData { get { return confData; } set { confData = value; } }

        /// <summary>ＰＣ情報</summary>
        private Pc pc;
        public Pc m_pc { get { return pc; } set { pc = value; } }

        /// <summary>スケジュールデータ</summary>
        private ScheData scheData;
        public ScheData m_scheData { get { return scheData; } set { scheData = value; } }

        /// <summary>メインキュー</summary>
        private QueData queData;
        public QueData m_queData { get { return queData; } set { queData = value; } }

        /// <summary>マウスによる電源ON</summary>
        private MouseHook mouseHook;
        public MouseHook m_mouseHook { get { return mouseHook; } set { mouseHook = value; } }

        /// <summary>システムログデータ</summary>
        private SysLogData sysLogData;
        public SysLogData m_sysLogData { get { return sysLogData; } set { sysLogData = value; } }

        private Content()
        {
            init();
        }

        /// <summary>
        /// Each part starts as a new object; the public setters let other code replace a part
        /// later, and every caller of m_inst then sees the replacement.
        /// </summary>
        private void init()
        {
            m_confData = new ConfData();
            m_pc = new Pc();
            m_scheData = new ScheData();
            m_queData = new QueData();
            m_mouseHook = new MouseHook();
            m_sysLogData = new SysLogData();
        }
    }
}
