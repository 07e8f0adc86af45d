/*
 * Provides static lookup tables that convert a schedule day selection between three forms. These
 * are the Day enum, a fixed code string such as "Mon_Fri", and a display string taken from the
 * resources. The static constructor fills all three dictionaries once before first use, and the
 * conversion methods read them. When a key is absent, a method returns false and leaves its ref
 * argument unchanged.
 */
using System.Collections.Generic;

namespace BelvoTix
{
    // ライブラリクラス（スケジュール）
    public static class LibSche
    {
        // データ ------------------------------------------------------------------------------
        public enum Day { Sat, Fri, Thu, Wed, Tue, Mon, Sun,
                          Mon_Fri, Mon_Sat, Everyday }
        /// <summary>
        /// Maps each Day to a pair of code string and display string; convDayEnum2StrCtm reads only
        /// the display Value.
        /// </summary>
        public static Dictionary<Day, KeyValuePair<string, string>> m_dayEnumDic;
        /// <summary>
        /// Maps a code string to its Day, the reverse of the Keys in m_dayEnumDic.
        /// </summary>
        public static Dictionary<string, Day> m_dayStrDic;
        /// <summary>
        /// Maps a display string to its Day. Keys are the resource text, so matching is against the
        /// current display wording.
        /// </summary>
        public static Dictionary<string, Day> m_dayStrCtmDic;
        public enum Auther { User, Admin }

        // メソッド -----------------------------------------------------------------------------
        // コンストラクタ
        static LibSche()
        {
            // 選択可能な曜日とKeyValue対応
            m_dayEnumDic = new Dictionary<Day, KeyValuePair<string, string>>();
            // Uses indexer assignment rather than Add, so assigning a key again replaces it
            // instead of throwing.
            m_dayEnumDic[Day.Everyday] = new KeyValuePair<string, string>("Everyday", Properties.Resources.strDayEveryday);
            m_dayEnumDic[Day.Mon_Sat]  = new KeyValuePair<string, string>("Mon_Sat",  Properties.Resources.strDayMon_Sat);
            m_dayEnumDic[Day.Mon_Fri]  = new KeyValuePair<string, string>("Mon_Fri",  Properties.Resources.strDayMon_Fri);
            m_dayEnumDic[Day.Sun]      = new KeyValuePair<string, string>("Sun",      Properties.Resources.strDaySun);
            m_dayEnumDic[Day.Mon]      = new KeyValuePair<string, string>("Mon",      Properties.Resources.strDayMon);
            m_dayEnumDic[Day.Tue]      = new KeyValuePair<string, string>("Tue",      Properties.Resources.strDayTue);
            m_dayEnumDic[Day.Wed]      = new KeyValuePair<string, string>("Wed",      Properties.Resources.strDayWed);
            m_dayEnumDic[Day.Thu]      = new KeyValuePair<string, string>("Thu",      Properties.Resources.strDayThu);
            m_dayEnumDic[Day.Fri]      = new KeyValuePair<string, string>("Fri",      Properties.Resources.strDayFri);
            m_dayEnumDic[Day.Sat]      = new KeyValuePair<string, string>("Sat",      Properties.Resources.strDaySat);

            // 曜日対応table（コード）
            m_dayStrDic = new Dictionary<string, Day>();
            m_dayStrDic["Everyday"] = Day.Everyday;
            m_dayStrDic["Mon_Sat"] = Day.Mon_Sat;
            m_dayStrDic["Mon_Fri"] = Day.Mon_Fri;
            m_dayStrDic["Sun"] = Day.Sun;
            m_dayStrDic["Mon"] = Day.Mon;
            m_dayStrDic["Tue"] = Day.Tue;
            m_dayStrDic["Wed"] = Day.Wed;
            m_dayStrDic["Thu"] = Day.Thu;
            m_dayStrDic["Fri"] = Day.Fri;
            m_dayStrDic["Sat"] = Day.Sat;

            // 曜日対応table（画面表現）（ファイル格納無し）
            m_dayStrCtmDic = new Dictionary<string, Day>();
            // The default string comparer is ordinal and case-sensitive, so only the exact
            // resource text matches.
            m_dayStrCtmDic[Properties.Resources.strDayEveryday] = Day.Everyday;
            m_dayStrCtmDic[Properties.Resources.strDayMon_Sat] = Day.Mon_Sat;
            m_dayStrCtmDic[Properties.Resources.strDayMon_Fri] = Day.Mon_Fri;
            m_dayStrCtmDic[Properties.Resources.strDaySun] = Day.Sun;
            m_dayStrCtmDic[Properties.Resources.strDayMon] = Day.Mon;
            m_dayStrCtmDic[Properties.Resources.strDayTue] = Day.Tue;
            m_dayStrCtmDic[Properties.Resources.strDayWed] = Day.Wed;
            m_dayStrCtmDic[Properties.Resources.strDayThu] = Day.Thu;
            m_dayStrCtmDic[Properties.Resources.strDayFri] = Day.Fri;
            m_dayStrCtmDic[Properties.Resources.strDaySat] = Day.Sat;
        }

        // 曜日の表記を変換（コード表現　->　列挙型表現）
        public static bool convDayStr2Enum(string strDay, ref Day day)
        {
            // 初期化
            bool bRetVal = false;

            // コード側の曜日から、曜日を列挙型に変換する
            if (m_dayStrDic.ContainsKey(strDay))
            {
                // ContainsKey guards the indexer, so an unknown code returns false instead of
                // throwing. For example, "Mon_Fri" gives Day.Mon_Fri, while "mon" gives false. A
                // null string makes ContainsKey throw.
                day = m_dayStrDic[strDay];
                bRetVal = true;
            }
            else
            {
                ;
            }

            // 戻り値を返す
            return bRetVal;
        }

        // 曜日の表記を変換（画面表現　->　列挙型表現）
        public static bool convDayStrCtm2Enum(string strDayCtm, ref Day day)
        {
            // 初期化
            bool bRetVal = false;

            // 画面側の曜日から、曜日を列挙型に変換する
            if (m_dayStrCtmDic.ContainsKey(strDayCtm))
            {
                // Works like convDayStr2Enum but keyed by display text.
                day = m_dayStrCtmDic[strDayCtm];
                bRetVal = true;
            }
            else
            {
                ;
            }

            // 戻り値を返す
            return bRetVal;
        }

        // 曜日の表記を変換（列挙型表現　->　画面表現）
        public static bool convDayEnum2StrCtm(Day day, ref string strDayCtm)
        {
            // 初期化
            bool bRetVal = false;

            // 列挙型の曜日から、曜日を画面表現に変換する
            if (m_dayEnumDic.ContainsKey(day))
            {
                // Every named Day value has an entry, so this branch is taken for all ten members.
                // Only the display text is returned.
                strDayCtm = m_dayEnumDic[day].Value;
                bRetVal = true;
            }
            else
            {
                ;
            }

            // 戻り値を返す
            return bRetVal;
        }
    }
}
