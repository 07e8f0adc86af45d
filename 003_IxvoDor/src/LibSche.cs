/*
 * Converts between a day enum, the fixed tokens stored in schedule files, and localized display
 * strings from resources. The static constructor fills three lookup tables once, before first use.
 * Each conversion method uses one table: on a hit it writes the ref argument and returns true, and
 * otherwise it returns false and leaves the argument untouched.
 */
using System.Collections.Generic;

namespace IxvoDor {
	/// <summary>
	/// スケジュールユーティリティクラス
	/// </summary>
	public static class LibSche {
		/// <summary>
		/// 曜日情報：列挙
		/// </summary>
		public enum Day {
			/// <summary>
			/// Declaration order sets the numeric values, from Sat = 0 up to Everyday = 9.
			/// ListViewItemComparer subtracts these values, so reordering the members changes sort
			/// order.
			/// </summary>
			Sat,			// 土
			Fri,			// 金
			Thu,			// 木
			Wed,			// 水
			Tue,			// 火
			Mon,			// 月
			Sun,			// 日
			Mon_Fri,		// 月〜金
			Mon_Sat,		// 月〜土
			Everyday,		// 毎日
		}

		public enum Auther {
			User,
			Admin,
		}

		/// <summary>
		/// 曜日情報
		/// </summary>
		//key:enum value:Item の Value
		public static Dictionary<Day, KeyValuePair<string, string>> m_dayEnumDic;

		//key:スケジュールファイルテキスト value:enum
		public static Dictionary<string, Day> m_dayStrDic;

		//key:Value value:enum
		public static Dictionary<string, Day> m_dayStrCtmDic;

		static LibSche() {
			// 「key = enum、value = KeyValuePair(key = スケジュールファイルテキスト、value = カスタムテキスト)」
			m_dayEnumDic = new Dictionary<Day, KeyValuePair<string, string>>();
			// The Key of each pair is the schedule-file token, and the Value is the display text
			// that convDayEnum2StrCtm returns.
			m_dayEnumDic[Day.Everyday]		= new KeyValuePair<string, string>("Everyday", Properties.Resources.strDayEveryday);
			m_dayEnumDic[Day.Mon_Sat]		= new KeyValuePair<string, string>("Mon_Sat", Properties.Resources.strDayMon_Sat);
			m_dayEnumDic[Day.Mon_Fri]		= new KeyValuePair<string, string>("Mon_Fri", Properties.Resources.strDayMon_Fri);
			m_dayEnumDic[Day.Sun]			= new KeyValuePair<string, string>("Sun", Properties.Resources.strDaySun);
			m_dayEnumDic[Day.Mon]			= new KeyValuePair<string, string>("Mon", Properties.Resources.strDayMon);
			m_dayEnumDic[Day.Tue]			= new KeyValuePair<string, string>("Tue", Properties.Resources.strDayTue);
			m_dayEnumDic[Day.Wed]			= new KeyValuePair<string, string>("Wed", Properties.Resources.strDayWed);
			m_dayEnumDic[Day.Thu]			= new KeyValuePair<string, string>("Thu", Properties.Resources.strDayThu);
			m_dayEnumDic[Day.Fri]			= new KeyValuePair<string, string>("Fri", Properties.Resources.strDayFri);
			m_dayEnumDic[Day.Sat]			= new KeyValuePair<string, string>("Sat", Properties.Resources.strDaySat);

			// 「Key = スケジュールファイルテキスト、Value = 列挙値」
			m_dayStrDic = new Dictionary<string, Day>();
			// Reverse of the Key side of m_dayEnumDic; the two tables must list the same tokens
			// for a round trip to succeed.
			m_dayStrDic["Everyday"]			= Day.Everyday;
			m_dayStrDic["Mon_Sat"]			= Day.Mon_Sat;
			m_dayStrDic["Mon_Fri"]			= Day.Mon_Fri;
			m_dayStrDic["Sun"]				= Day.Sun;
			m_dayStrDic["Mon"]				= Day.Mon;
			m_dayStrDic["Tue"]				= Day.Tue;
			m_dayStrDic["Wed"]				= Day.Wed;
			m_dayStrDic["Thu"]				= Day.Thu;
			m_dayStrDic["Fri"]				= Day.Fri;
			m_dayStrDic["Sat"]				= Day.Sat;

			// 「Key = カスタムテキスト、Value = 列挙値」
			m_dayStrCtmDic = new Dictionary<string, Day>();
			// Keyed by resource text, so if two day resource strings were identical, the later
			// assignment would replace the earlier mapping.
			m_dayStrCtmDic[Properties.Resources.strDayEveryday]	= Day.Everyday;
			m_dayStrCtmDic[Properties.Resources.strDayMon_Sat]	= Day.Mon_Sat;
			m_dayStrCtmDic[Properties.Resources.strDayMon_Fri]	= Day.Mon_Fri;
			m_dayStrCtmDic[Properties.Resources.strDaySun]		= Day.Sun;
			m_dayStrCtmDic[Properties.Resources.strDayMon]		= Day.Mon;
			m_dayStrCtmDic[Properties.Resources.strDayTue]		= Day.Tue;
			m_dayStrCtmDic[Properties.Resources.strDayWed]		= Day.Wed;
			m_dayStrCtmDic[Properties.Resources.strDayThu]		= Day.Thu;
			m_dayStrCtmDic[Properties.Resources.strDayFri]		= Day.Fri;
			m_dayStrCtmDic[Properties.Resources.strDaySat]		= Day.Sat;
		}

		/// <summary>
		/// 曜日文字列(スケジュールファイルテキスト)を曜日enumに変換する
		/// </summary>
		public static bool convDayStr2Enum(string strDay, ref Day day) {
			bool ret = false;

			// Uses the default case-sensitive exact match, so "mon" or " Mon" returns false; a
			// null strDay makes ContainsKey throw.
			if (m_dayStrDic.ContainsKey(strDay)) {
				day = m_dayStrDic[strDay];
				ret = true;
			}

			return ret;
		}

		/// <summary>
		/// コンボボックス用のカスタムの曜日文字列（スケジュールのリスト通りのもの、「毎日」だとか）をenumに変換する
		/// </summary>
		public static bool convDayStrCtm2Enum(string strDayCtm, ref Day day) {
			bool ret = false;

			// The comparer's Day mode relies on this; text that matches no resource day string
			// returns false.
			if (m_dayStrCtmDic.ContainsKey(strDayCtm)) {
				day = m_dayStrCtmDic[strDayCtm];
				ret = true;
			}

			return ret;
		}

		/// <summary>
		/// 曜日enumを(コンボボックス用の、スケジュールのリスト通りの)カスタムの曜日文字列（「毎日」だとか）に変換する
		/// </summary>
		public static bool convDayEnum2StrCtm(Day day, ref string strDayCtm) {
			bool ret = false;

			// Every named Day value has an entry, so this succeeds for them; an integer cast to
			// Day outside 0 to 9 returns false.
			if (m_dayEnumDic.ContainsKey(day)) {
				strDayCtm = m_dayEnumDic[day].Value;
				ret = true;
			}

			return ret;
		}
	}
}
