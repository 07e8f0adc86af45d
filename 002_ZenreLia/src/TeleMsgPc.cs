/*
 * Holds one PC's information as a set of collections: a name-to-value dictionary of PC fields plus
 * lists of changed system log entries and of per-monitor monitor, stop-schedule and operation
 * records. The constructor gives every collection an empty instance, so callers can add entries at
 * once without null checks. Each setter can replace a whole collection, and whatever it assigns,
 * including null, is what the getter returns afterwards.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenreLia
{
    /// <summary>
    /// サービス格納用のPC情報を管理するクラス
    /// </summary>
    public class TeleMsgPc
    {
		#region MY_PROPERTY

        // PC情報の名称と値(テレメッセージ要素)が格納されたDictionary
        private Dictionary<string, string> pcValueDic;
        public Dictionary<string, string> m_pcValueDic { get { return pcValueDic; } set { pcValueDic = value; } }
        
        /// <summary>
        /// 変更のあったシステムログ情報
        /// </summary>
		private List<string> sysLogList;
		public List<string> m_sysLogList { get { return sysLogList; } set { sysLogList = value; } }
        
        /// <summary>
        /// 各モニタのモニタ情報
        /// </summary>
		private List<TeleMsgMon> teleMsgMonList;
		public List<TeleMsgMon> m_teleMsgMonList { get { return teleMsgMonList; } set { teleMsgMonList = value; } }

        /// <summary>
        /// 各モニタのスケジュール情報(停止のみ)
        /// </summary>
		private List<TeleMsgSche> teleMsgScheList;
		public List<TeleMsgSche> m_teleMsgScheList { get { return teleMsgScheList; } set { teleMsgScheList = value; } }

        /// <summary>
        /// 各モニタの運用情報
        /// </summary>
		private List<TeleMsgOpe> teleMsgOpeList;
		public List<TeleMsgOpe> m_teleMsgOpeList { get { return teleMsgOpeList; } set { teleMsgOpeList = value; } }

		#endregion // MY_PROPERTY
		
		#region MY_METHOD
		
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
		public TeleMsgPc()
		{
		    init();
		}
		
        /// <summary>
        /// メンバを初期化する
        /// </summary>
        private void init()
        {
            // Dictionary keys are unique, so storing a PC field name a second time through the
            // indexer overwrites its earlier value, while Add with a duplicate name throws.
            m_pcValueDic = new Dictionary<string, string>();
            m_sysLogList = new List<string>();
            m_teleMsgMonList = new List<TeleMsgMon>();
            m_teleMsgScheList = new List<TeleMsgSche>();
            m_teleMsgOpeList = new List<TeleMsgOpe>();
        }

		#endregion // MY_METHOD
    }
}
