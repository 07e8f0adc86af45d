/*
 * Builds parameterized SQL for the SQLite database under the common application data folder and
 * runs it through one locked helper. That helper opens a fresh connection for each call. Callers
 * pass conditions and updates as dictionaries from column name to string. where, set and inList
 * turn these into SQL text, while param appends each value to a shared list and returns its @pN
 * placeholder, so every builder for one statement must use the same list before execute binds it.
 * Results come back as rows of column-to-string dictionaries with NULL read as an empty string,
 * and a failure is logged and returned as false.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

using IxvoDor.SysLogger;

namespace IxvoDor
{
    /// <summary>
    /// データベース(main.sqlite)へのアクセスクラスです。辞書のキーはカラム名、値は文字列です。
    /// </summary>
    static class LibDb
    {
        /// <summary>PC情報テーブルのカラム</summary>
        private static readonly string[] PC_COLUMNS = { "PcId", "PcName", "IpAds", "DomainName", "PcState", "MacAds", "WorkingTime", "LastConnectDate" };

        /// <summary>データベースファイルのパス（データフォルダのstrRelPathMainDb）</summary>
        private static string getDbPath()
        {
            // Joins the common application data folder, company name, application name and
            // relative file path from the resources with forward slashes.
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/" + Properties.Resources.strCompanyName
                + "/" + Properties.Resources.strAplName + "/" + Properties.Resources.strRelPathMainDb;
        }

        /// <summary>
        /// Shared by every execute call, so only one statement runs at a time across threads; the
        /// connections themselves are never shared.
        /// </summary>
        private static object lockObject = new object();

        /// <summary>
        /// Each call opens a new connection that the caller must dispose, which execute does with
        /// using.
        /// </summary>
        private static SQLiteConnection open()
        {
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + getDbPath() + ";Version=3;");
            conn.Open();
            return conn;
        }

        /// <summary>
        /// SQLを実行する。値は全てパラメータで渡す
        /// </summary>
        private static bool execute(string strSql, List<string> values, List<Dictionary<string, string>> rows)
        {
            // Stays false unless the whole statement, including reading every result row, finishes
            // without an exception.
            bool bRet = false;
            lock (lockObject)
            {
                try
                {
                    using (SQLiteConnection conn = open())
                    using (SQLiteCommand cmd = new SQLiteCommand(strSql, conn))
                    {
                        // Binds values[i] to @pi, so placeholders produced by param line up with
                        // this list by index; their position in the SQL text does not matter.
                        for (int i = 0; i < values.Count; i++)
                        {
                            cmd.Parameters.AddWithValue("@p" + i, values[i]);
                        }
                        // A null rows list runs the statement as a non-query. A non-null list
                        // receives each result row, appended after whatever the caller already put
                        // in it.
                        if (rows == null)
                        {
                            cmd.ExecuteNonQuery();
                        }
                        else
                        {
                            using (SQLiteDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    Dictionary<string, string> row = new Dictionary<string, string>();
                                    for (int i = 0; i < reader.FieldCount; i++)
                                    {
                                        // NULL becomes an empty string and other values become
                                        // their text, e.g. an integer 5 becomes "5". If a result
                                        // has duplicate column names, only the last value is kept.
                                        row[reader.GetName(i)] = reader.IsDBNull(i) ? string.Empty : Convert.ToString(reader.GetValue(i));
                                    }
                                    rows.Add(row);
                                }
                            }
                        }
                        bRet = true;
                    }
                }
                catch (Exception e)
                {
                    // Any exception is logged with only its message and reported as false. Rows
                    // read before the exception remain in the caller's list.
                    LibLog.logger.Info(e.Message);
                }
            }
            return bRet;
        }

        private static string param(List<string> values, string value)
        {
            values.Add(value);
            // The placeholder index comes from the count after adding: with two values already
            // present, the new value gets "@p2". Values must therefore never be removed while a
            // statement is being built.
            return "@p" + (values.Count - 1);
        }

        /// <summary>
        /// 条件（カラム = 値 の AND）を作る。prefixはカラムの表の別名を返す
        /// </summary>
        private static string where(Dictionary<string, string> cond, List<string> values, Func<string, string> prefix)
        {
            // Each entry becomes prefix + column = placeholder, joined by AND. For cond {PcName:
            // "A", PcState: "1"} on an empty list, the result is " WHERE PcName = @p0 AND PcState
            // = @p1". An empty cond yields no WHERE clause, so the statement applies to every row.
            List<string> terms = new List<string>();
            foreach (KeyValuePair<string, string> kv in cond)
            {
                terms.Add(prefix(kv.Key) + kv.Key + " = " + param(values, kv.Value));
            }
            return (terms.Count > 0) ? " WHERE " + string.Join(" AND ", terms) : string.Empty;
        }

        private static string set(Dictionary<string, string> upd, List<string> values)
        {
            // string.Join enumerates the Select at once, so every SET value is appended before any
            // WHERE value added later. For example, {PcState: "1"} on an empty list gives "PcState
            // = @p0".
            return string.Join(", ", upd.Select(kv => kv.Key + " = " + param(values, kv.Value)));
        }

        private static string inList(List<string> ids, List<string> values)
        {
            // Produces a bracketed placeholder list for IN. For example, ids ["3", "7"] after one
            // existing value give "(@p1, @p2)".
            return "(" + string.Join(", ", ids.Select(id => param(values, id))) + ")";
        }

        /// <summary>モニタ情報テーブルとPC情報テーブルの結合で、PCのカラムはp.、他はm.</summary>
        private static string monPcPrefix(string column)
        {
            // Only PC columns other than IpAds and PcId take "p.". Those two and every non-PC
            // column are read from MonTbl, so "PcName" becomes "p.PcName" while "PcId" becomes
            // "m.PcId".
            return (column != "IpAds" && column != "PcId" && PC_COLUMNS.Contains(column)) ? "p." : "m.";
        }

        private static bool insert(string strTable, Dictionary<string, string> values)
        {
            List<string> pv = new List<string>();
            // The column list and the placeholder list both come from the same dictionary's Keys
            // and Values, which enumerate in matching order, so each column lines up with its
            // value.
            string strSql = "INSERT INTO " + strTable + " (" + string.Join(", ", values.Keys) + ") VALUES ("
                + string.Join(", ", values.Values.Select(v => param(pv, v))) + ")";
            return execute(strSql, pv, null);
        }

        /// <summary>
        /// モニタ情報テーブルを更新する（条件にPC情報テーブルのカラムがあれば結合する）
        /// </summary>
        public static bool execUpdateMonTbl(Dictionary<string, string> cond, Dictionary<string, string> upd)
        {
            List<string> values = new List<string>();
            // set runs first on the shared list, so the SET placeholders are numbered before the
            // WHERE ones. The subquery selects MonIds from the join so conditions on PcTbl columns
            // can pick MonTbl rows. With an empty cond, every monitor row is updated.
            string strSql = "UPDATE MonTbl SET " + set(upd, values)
                + " WHERE MonId IN (SELECT m.MonId FROM MonTbl m LEFT JOIN PcTbl p ON m.PcId = p.PcId" + where(cond, values, monPcPrefix) + ")";
            return execute(strSql, values, null);
        }

        /// <summary>
        /// PC情報テーブルから取得する
        /// </summary>
        public static bool execSelectFromPcTbl(Dictionary<string, string> cond, ref List<Dictionary<string, string>> rows)
        {
            List<string> values = new List<string>();
            // No prefix is needed on a single table; rows come back in PcId order, and
            // execInsertOrUpdatePcTbl takes the first.
            return execute("SELECT * FROM PcTbl" + where(cond, values, c => string.Empty) + " ORDER BY PcId", values, rows);
        }

        /// <summary>
        /// PC状態を更新する。bConnectedがtrueならPCからの受信であり、最終接続日時も更新する
        /// </summary>
        public static bool UpdateDbPcState(string strPcName, string strPcState, bool bConnected)
        {
            Dictionary<string, string> upd = new Dictionary<string, string>();
            upd["PcState"] = strPcState;
            if (bConnected)
            {
                // Local time in a fixed sortable text format, added only when the update comes
                // from the PC itself.
                upd["LastConnectDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            List<string> values = new List<string>();
            // Every PcTbl row with this PcName is updated; the name placeholder is numbered after
            // the SET placeholders.
            return execute("UPDATE PcTbl SET " + set(upd, values) + " WHERE PcName = " + param(values, strPcName), values, null);
        }

        /// <summary>
        /// モニタ情報ビューから取得する。キーワードはそれぞれ、いずれかの文字列カラムに含まれること
        /// </summary>
        public static bool execSelectFromMonInfoView(Dictionary<string, string> cond, List<string> keywords, ref List<Dictionary<string, string>> rows)
        {
            List<string> values = new List<string>();
            string strSql = "SELECT * FROM MonInfoView" + where(cond, values, c => string.Empty);
            string[] textColumns = { "IpAds", "PcName", "DomainName", "ModelName", "SerialNo", "PlaceValue", "AssetValue", "Manufacture", "LatestLog" };
            // Each keyword adds its own bracketed group joined by AND. Inside a group, one shared
            // %keyword% placeholder is tested with LIKE against all nine text columns, so a row
            // must contain every keyword, each in any one column. For cond {DomainName: "D"} and
            // keywords ["ab"], the text becomes "... WHERE DomainName = @p0 AND (IpAds LIKE @p1 OR
            // ... OR LatestLog LIKE @p1)".
            foreach (string keyword in keywords)
            {
                string p = param(values, "%" + keyword + "%");
                // Whether WHERE is already present is read from the text itself, which covers both
                // an empty cond and the first of several keywords.
                strSql += (strSql.Contains(" WHERE ") ? " AND (" : " WHERE (") + string.Join(" OR ", textColumns.Select(c => c + " LIKE " + p)) + ")";
            }
            // PcId is cast to INTEGER so PCs sort numerically, putting "9" before "10".
            return execute(strSql + " ORDER BY CAST(PcId AS INTEGER), MonId", values, rows);
        }

        /// <summary>
        /// モニタ情報ビューのカラムの値の一覧（重複なし）
        /// </summary>
        public static bool execSelectDomainEtcFromMonInfoView(string strColumn, ref List<string> list)
        {
            // The column name is concatenated into the SQL, so only these two names are accepted;
            // any other name returns false without a query.
            if (strColumn != "DomainName" && strColumn != "PlaceValue")
            {
                return false;
            }
            List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
            bool bRet = execute("SELECT DISTINCT " + strColumn + " FROM MonInfoView ORDER BY " + strColumn, new List<string>(), rows);
            // Values are appended to the caller's list without clearing it, and a NULL value
            // arrives as an empty string.
            foreach (Dictionary<string, string> row in rows)
            {
                list.Add(row[strColumn]);
            }
            return bRet;
        }

        public static bool execSelectFromPcTblByIdList(List<string> pcIds, ref List<Dictionary<string, string>> rows)
        {
            List<string> values = new List<string>();
            return execute("SELECT * FROM PcTbl WHERE PcId IN " + inList(pcIds, values) + " ORDER BY PcId", values, rows);
        }

        public static bool execUpdatePcTblByIdList(List<string> pcIds, Dictionary<string, string> upd)
        {
            List<string> values = new List<string>();
            string strSql = "UPDATE PcTbl SET " + set(upd, values);
            return execute(strSql + " WHERE PcId IN " + inList(pcIds, values), values, null);
        }

        /// <summary>
        /// 使用時間テーブルの期間（最初と最後の月 yyyy-MM）
        /// </summary>
        public static bool execSelectPeriodFromUsageTimeTbl(List<string> monIds, out string strMin, out string strMax)
        {
            strMin = string.Empty;
            strMax = string.Empty;
            List<string> values = new List<string>();
            List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
            // An aggregate query returns one row even when nothing matches. In that case both
            // columns are NULL and therefore come back as empty strings.
            bool bRet = execute("SELECT MIN(Month) AS MinMonth, MAX(Month) AS MaxMonth FROM UsageTimeTbl WHERE MonId IN " + inList(monIds, values), values, rows);
            if (bRet && rows.Count > 0)
            {
                strMin = rows[0]["MinMonth"];
                strMax = rows[0]["MaxMonth"];
            }
            return bRet;
        }

        public static bool execSelectFromUsageTimeTbl(List<string> monIds, string strFrom, string strTo, ref List<UsagetimeMonthData> list)
        {
            List<string> values = new List<string>();
            List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
            // Month is text, and for yyyy-MM values string comparison follows calendar order, so
            // strFrom and strTo bound the range inclusively.
            string strSql = "SELECT * FROM UsageTimeTbl WHERE MonId IN " + inList(monIds, values)
                + " AND Month >= " + param(values, strFrom) + " AND Month <= " + param(values, strTo) + " ORDER BY Month";
            bool bRet = execute(strSql, values, rows);
            foreach (Dictionary<string, string> row in rows)
            {
                UsagetimeMonthData data = new UsagetimeMonthData();
                data.m_strMonID = row["MonId"];
                data.m_strMonth = row["Month"];
                data.m_strStartTime = row["StartTime"];
                data.m_strLastTime = row["LastTime"];
                // int.Parse needs CountDay and WorkingTime to hold integer text; a NULL column
                // arrives here as an empty string.
                data.m_nCountDay = int.Parse(row["CountDay"]);
                data.m_sLastDay = row["LastDay"];
                data.m_nWorkingTime = int.Parse(row["WorkingTime"]);
                data.m_strBri = row["Bri"];
                list.Add(data);
            }
            return bRet;
        }

        private static Dictionary<string, string> usageValues(UsagetimeMonthData data)
        {
            // Collects only the non-key columns. The update can then match on MonId and Month,
            // while the insert adds those two itself.
            Dictionary<string, string> values = new Dictionary<string, string>();
            values["StartTime"] = data.m_strStartTime;
            values["LastTime"] = data.m_strLastTime;
            values["CountDay"] = data.m_nCountDay.ToString();
            values["LastDay"] = data.m_sLastDay;
            values["WorkingTime"] = data.m_nWorkingTime.ToString();
            values["Bri"] = data.m_strBri;
            return values;
        }

        public static bool execUpdateUsageTimeTbl(UsagetimeMonthData data)
        {
            List<string> values = new List<string>();
            string strSql = "UPDATE UsageTimeTbl SET " + set(usageValues(data), values)
                + " WHERE MonId = " + param(values, data.m_strMonID) + " AND Month = " + param(values, data.m_strMonth);
            return execute(strSql, values, null);
        }

        public static bool execInsertUsageTimeTbl(ref UsagetimeMonthData data)
        {
            Dictionary<string, string> values = usageValues(data);
            // The key columns join the shared value set so the inserted row is complete.
            values["MonId"] = data.m_strMonID;
            values["Month"] = data.m_strMonth;
            return insert("UsageTimeTbl", values);
        }

        public static bool execDeleteMonScheTbl(Dictionary<string, string> cond)
        {
            List<string> values = new List<string>();
            // An empty cond produces no WHERE clause and deletes every schedule row.
            return execute("DELETE FROM MonScheTbl" + where(cond, values, c => string.Empty), values, null);
        }

        public static bool execSelectFromScheTbl(Dictionary<string, string> cond, ref List<Dictionary<string, string>> rows)
        {
            List<string> values = new List<string>();
            return execute("SELECT * FROM MonScheTbl" + where(cond, values, c => string.Empty) + " ORDER BY ScheId", values, rows);
        }

        public static bool execInsertIntoScheTbl(Dictionary<string, string> values)
        {
            return insert("MonScheTbl", values);
        }

        /// <summary>
        /// PC情報テーブルに登録または更新し、PC-IDを返す（受信したPCなので最終接続日時も更新する）
        /// </summary>
        public static bool execInsertOrUpdatePcTbl(Dictionary<string, string> cond, Dictionary<string, string> upd, ref string strPcId)
        {
            // The copy keeps the added LastConnectDate out of the caller's dictionary.
            Dictionary<string, string> values = new Dictionary<string, string>(upd);
            values["LastConnectDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
            // After the insert or update, the row is read back by the same conditions to learn its
            // PcId. The && chain stops at the first failure. If several rows match, the first in
            // PcId order is used.
            bool bRet = insertOrUpdate("PcTbl", cond, values) && execSelectFromPcTbl(cond, ref rows) && rows.Count > 0;
            if (bRet)
            {
                strPcId = rows[0]["PcId"];
            }
            return bRet;
        }

        /// <summary>
        /// モニタ情報テーブルに登録または更新する。モニタは型式とシリアル番号で特定し、条件の他のカラムも更新する
        /// </summary>
        public static bool execInsertOrUpdateMonTbl(Dictionary<string, string> cond, Dictionary<string, string> upd)
        {
            Dictionary<string, string> monCond = new Dictionary<string, string>();
            Dictionary<string, string> monUpd = new Dictionary<string, string>(upd);
            // ModelName and SerialNo identify the monitor. Every other condition column moves into
            // the update set, replacing an upd entry with the same name.
            foreach (KeyValuePair<string, string> kv in cond)
            {
                if (kv.Key == "ModelName" || kv.Key == "SerialNo")
                {
                    monCond[kv.Key] = kv.Value;
                }
                else
                {
                    monUpd[kv.Key] = kv.Value;
                }
            }
            return insertOrUpdate("MonTbl", monCond, monUpd);
        }

        private static bool insertOrUpdate(string strTable, Dictionary<string, string> cond, Dictionary<string, string> upd)
        {
            List<string> values = new List<string>();
            List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
            // Counts the rows matching cond; with an empty cond, the whole table is counted.
            bool bRet = execute("SELECT COUNT(*) AS Num FROM " + strTable + where(cond, values, c => string.Empty), values, rows);
            // Any nonzero count updates every matching row, and zero inserts a new row.
            if (bRet && rows[0]["Num"] != "0")
            {
                // A new list restarts the placeholders at @p0, so the count query's values are not
                // bound to the update.
                values = new List<string>();
                string strSql = "UPDATE " + strTable + " SET " + set(upd, values);
                bRet = execute(strSql + where(cond, values, c => string.Empty), values, null);
            }
            else if (bRet)
            {
                // The inserted row merges the condition and update columns; when a column appears
                // in both, the update value wins.
                Dictionary<string, string> all = new Dictionary<string, string>(cond);
                foreach (KeyValuePair<string, string> kv in upd)
                {
                    all[kv.Key] = kv.Value;
                }
                bRet = insert(strTable, all);
            }
            return bRet;
        }

        public static bool execSelectFromMonTbl(Dictionary<string, string> cond, ref List<Dictionary<string, string>> rows)
        {
            List<string> values = new List<string>();
            return execute("SELECT * FROM MonTbl" + where(cond, values, c => string.Empty) + " ORDER BY MonId", values, rows);
        }
    }
}
