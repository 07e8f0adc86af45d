/*
 * Holds a string-keyed dictionary of monitored values and a list of TeleMsgOpe entries, both
 * created empty at construction so they start out non-null.
 */
using System.Collections.Generic;

namespace IxvoDor
{
	class TeleMsgMon
	{
		// テレメッセージ定義
		private Dictionary<string, string> monValueDic;		// 監視値データ

		public Dictionary<string, string> m_monValueDic { get { return this.monValueDic; } set { monValueDic = value; } }
		public List<TeleMsgOpe> m_teleMsgOpeList { get; set; }

		/// コンストラクタ
		public TeleMsgMon()
		{
			init();
		}

		/// 変数初期化
		private void init()
		{
			m_monValueDic = new Dictionary<string,string>();
			m_teleMsgOpeList = new List<TeleMsgOpe>();
		}
	}
}
