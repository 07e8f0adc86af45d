/*
 * Single shared holder for the application's data objects: settings, PC data, monitor data,
 * schedule data, internal data and a list of selected monitor indexes. The one instance is created
 * by a static field initialiser and reached through m_inst. Its private constructor builds a fresh
 * object for each member, so all start non-null, and every member has a public setter through
 * which any caller can replace it for everyone.
 */
using System.Collections.Generic;

namespace IxvoDor
{
    /// <summary>内部データクラスです。</summary>
    class Content
    {
        private static Content inst = new Content();
        /// <summary>
        /// Returns the same instance on every call; the constructor is private, so no other
        /// instance can be made from outside this class.
        /// </summary>
        public static Content m_inst { get { return inst; } }

        private Content()
        {
            init();
        }



        /// <summary>設定</summary>
        private ConfData confData;
        /// <summary>設定</summary>
        public ConfData m_confData
        {
            get { return confData; }
            set { confData = value; }
        }

        /// <summary>ＰＣ情報クラスです。</summary>
        private Pc pc;
        /// <summary>ＰＣ情報クラスです。</summary>
        public Pc m_pc
        {
            get { return pc; }
            set { pc = value; }
        }


        /// <summary>モニタ情報全部データクラスです。</summary>
        private MonAllData monAllData;
        /// <summary>モニタ情報全部データクラスです。</summary>
        public MonAllData m_monAllData
        {
            get { return monAllData; }
            set { monAllData = value; }
        }


        /// <summary>スケジュール制御データクラスです。</summary>
        private ScheCtmData scheCtmData;
        /// <summary>スケジュール制御データクラスです。</summary>
        public ScheCtmData m_scheCtmData
        {
            get { return scheCtmData; }
            set { scheCtmData = value; }
        }

        /// <summary>常駐アプリケーション内部データクラス</summary>
        private InternalData internalData;
        /// <summary>常駐アプリケーション内部データクラス</summary>
        public InternalData m_internalData
        {
            get { return internalData; }
            set { internalData = value; }
        }

        /// <summary>全ＰＣ表示で選択されたモニタのListViewのインデックスリスト</summary>
        private List<int> chkMonList;
        /// <summary>全ＰＣ表示で選択されたモニタのListViewのインデックスリスト</summary>
        public List<int> m_chkMonList
        {
            get { return chkMonList; }
            set { chkMonList = value; }
        }

        /// <summary>初期化する</summary>
        private void init()
        {
            // This ConfData holds only its defaults; file values arrive once loadFile is called on
            // it.
            m_confData = new ConfData();
            m_pc = new Pc();
            m_monAllData = new MonAllData();
            m_scheCtmData = new ScheCtmData();
            m_internalData = new InternalData();
            // Starts empty; it holds ListView indexes of the monitors chosen in the all-PC view.
            m_chkMonList = new List<int>();
        }
    }
}
