/*
 * Holds the day choices used for schedules and converts between three forms: the Day enum, a fixed
 * English key such as "Mon_Fri", and the localized text from Properties.Resources. Each conversion
 * is a dictionary lookup that returns false and leaves the ref argument unchanged when the input
 * is not a key.
 */
using System.Collections.Generic;

namespace ZenreLia
{
    public static class LibSche
    {
        public enum Auther
        {
            User = 0,
            Admin,
        }

        /// <summary>
        /// Values run Sat = 0 through Sun = 6 in reverse weekday order, then the groups Mon_Fri =
        /// 7, Mon_Sat = 8 and Everyday = 9.
        /// </summary>
        public enum Day
        {
            Sat = 0,
            Fri,
            Thu,
            Wed,
            Tue,
            Mon,
            Sun,
            Mon_Fri,
            Mon_Sat,
            Everyday,
        }

        /// <summary>
        /// Maps each Day to its fixed key and its localized text; convDayEnum2StrCtm reads only the
        /// text.
        /// </summary>
        public static Dictionary<Day, KeyValuePair<string, string>> m_dayEnumDic = new Dictionary<Day, KeyValuePair<string, string>>
        {
            [Day.Everyday] = new KeyValuePair<string, string>("Everyday", Properties.Resources.strDayEveryday),
            [Day.Mon_Sat] = new KeyValuePair<string, string>("Mon_Sat", Properties.Resources.strDayMon_Sat),
            [Day.Mon_Fri] = new KeyValuePair<string, string>("Mon_Fri", Properties.Resources.strDayMon_Fri),
            [Day.Sun] = new KeyValuePair<string, string>("Sun",Properties.Resources.strDaySun),
            [Day.Mon] = new KeyValuePair<string, string>("Mon",Properties.Resources.strDayMon),
            [Day.Tue] = new KeyValuePair<string, string>("Tue", Properties.Resources.strDayTue),
            [Day.Wed] = new KeyValuePair<string, string>("Wed", Properties.Resources.strDayWed),
            [Day.Thu] = new KeyValuePair<string, string>("Thu", Properties.Resources.strDayThu),
            [Day.Fri] = new KeyValuePair<string, string>("Fri", Properties.Resources.strDayFri),
            [Day.Sat] = new KeyValuePair<string, string>("Sat", Properties.Resources.strDaySat),
        };
        public static Dictionary<string, Day> m_dayStrDic = new Dictionary<string, Day>
        {
            ["Everyday"] = Day.Everyday,
            ["Mon_Sat"] = Day.Mon_Sat,
            ["Mon_Fri"] = Day.Mon_Fri,
            ["Sun"] = Day.Sun,
            ["Mon"] = Day.Mon,
            ["Tue"] = Day.Tue,
            ["Wed"] = Day.Wed,
            ["Thu"] = Day.Thu,
            ["Fri"] = Day.Fri,
            ["Sat"] = Day.Sat,
        };
        /// <summary>
        /// Keyed by the localized resource strings; with index initializers, two resources with the
        /// same text would keep the later Day instead of throwing.
        /// </summary>
        public static Dictionary<string, Day> m_dayStrCtmDic = new Dictionary<string, Day>
        {
            [Properties.Resources.strDayEveryday] = Day.Everyday,
            [Properties.Resources.strDayMon_Sat] = Day.Mon_Sat,
            [Properties.Resources.strDayMon_Fri] = Day.Mon_Fri,
            [Properties.Resources.strDaySun] = Day.Sun,
            [Properties.Resources.strDayMon] = Day.Mon,
            [Properties.Resources.strDayTue] = Day.Tue,
            [Properties.Resources.strDayWed] = Day.Wed,
            [Properties.Resources.strDayThu] = Day.Thu,
            [Properties.Resources.strDayFri] = Day.Fri,
            [Properties.Resources.strDaySat] = Day.Sat,
        };
        /// <summary>
        /// Converts a fixed key such as "Sat" to Day.Sat; matching is case-sensitive, and a null
        /// strDay throws from ContainsKey.
        /// </summary>
        public static bool convDayStr2Enum(
            string strDay,
            ref Day day)
        {
            bool bRes = false;

            if (m_dayStrDic.ContainsKey(strDay))
            {
                day = m_dayStrDic[strDay];
                bRes = true;
            }

            return bRes;
        }
        /// <summary>
        /// The text must match the resource strings as read when this class was first used.
        /// </summary>
        public static bool convDayStrCtm2Enum(
            string strDayCtm,
            ref Day day)
        {
            bool bRes = false;

            if (m_dayStrCtmDic.ContainsKey(strDayCtm))
            {
                day = m_dayStrCtmDic[strDayCtm];
                bRes = true;
            }

            return bRes;
        }
        /// <summary>
        /// Returns the localized text, not the fixed key; every named Day is in the table, so false
        /// comes only from a value cast outside the enum.
        /// </summary>
        public static bool convDayEnum2StrCtm(
            Day day,
            ref string strDayCtm)
        {
            bool bRes = false;

            if (m_dayEnumDic.ContainsKey(day))
            {
                strDayCtm = m_dayEnumDic[day].Value;
                bRes = true;
            }

            return bRes;
        }
    }
}
