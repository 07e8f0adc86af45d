/*
 * Tracks which system-log lines have already been sent and builds the list of lines not yet sent.
 * The time of the newest line sent is kept in log/Log.xml and is read and written by
 * loadLatestSysLog and saveLatestSysLog. loadSysLog parses one log file (the live ZenreLia.log or
 * a rolled ZenreLia.log.n) into SysLog entries split on "__". createSysLogDiff reads the saved
 * time, walks the log files from newest to oldest, and collects lines later than that time. It
 * returns them oldest first, capped by m_nLogNumSendOneTime, and moves m_latestDateTime to the
 * last line returned. It does not save that time; saveLatestSysLog is the call that writes it to
 * the file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using ZenreLia.SysLogger;
using System.Threading;
using ZenreLia.Properties;

namespace ZenreLia
{
    /// <summary>
    ///  保存するシステムログ情報
    /// </summary>
    public class SysLogData
    {
        /// <summary>
        /// システムログ情報
        /// </summary>
        private List<SysLog> sysLogList;

        /// <summary>
        /// 最新のシステムログの記録時間
        /// </summary>
        private DateTime latestDateTime;

        /// <summary>
        /// システムログファイルが無いか
        /// </summary>
        private bool bNoMoreLogFile;

        /// <summary>
        /// システムログ情報
        /// </summary>
        public List<SysLog> m_sysLogList
        {
            // loadSysLog clears this list in place and refills it; createSysLogDiff reverses it,
            // so after that call the list is in newest-first order.
            get { return sysLogList; }
            set { sysLogList = value; }
        }

        /// <summary>
        /// 最新のシステムログの記録時間
        /// </summary>
        public DateTime m_latestDateTime
        {
            // Compared against each log line's time, so a line counts as unsent only when it is
            // strictly later than this value.
            get { return latestDateTime; }
            set { latestDateTime = value; }
        }

        /// <summary>
        /// システムログファイルが無いか
        /// </summary>
        public bool m_bNoMoreLogFile
        {
            // Set by loadSysLog when the requested file does not exist; only createSysLogDiff
            // resets it.
            get { return bNoMoreLogFile; }
            set { bNoMoreLogFile = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SysLogData()
        {
            init();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void init()
        {
            m_sysLogList = new List<SysLog>();
            // Starts at the current time, so before any load every older log line counts as
            // already sent.
            m_latestDateTime = DateTime.Now;
            m_bNoMoreLogFile = false;
        }

        /// <summary>
        /// 最新のシステムログ情報をファイルから読み込む
        /// </summary>
        /// <returns></returns>
        public bool loadLatestSysLog()
        {
            bool bResult = false;

            // A Log.xml with no LatestDateTime element, or with text that does not parse, also
            // leaves the current time here, so only lines stamped later than now would count as
            // unsent.
            m_latestDateTime = DateTime.Now;    //読み込みに失敗したら、サーバ側のエラーにしたいので現在の日付を入れておく

            try
            {
                //ファイルパス
                string strFilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/"
                                     + Resources.strCompanyName + "/" + Resources.strAplName + "/";

                // The path is the application-data folder used for the schedule file, plus
                // log/Log.xml; no lock is taken here.
                using (XmlTextReader reader = new XmlTextReader(strFilePath + "log/Log.xml"))
                {
                    reader.XmlResolver = null;
                    try
                    {
                        while (reader.Read())
                        {
                            // ノードのタイプをテストする。
                            if (reader.NodeType == XmlNodeType.Element)
                            {
                                if (reader.LocalName == "LatestDateTime")
                                {
                                    string strLatestDateTime = reader.ReadString();
                                    DateTime dtLatestDateTime = DateTime.Now;
                                    // DateTime.TryParse uses the current culture. If the element
                                    // appears more than once, the last parsed value wins.
                                    if (DateTime.TryParse(strLatestDateTime, out dtLatestDateTime))
                                    {
                                        m_latestDateTime = dtLatestDateTime;
                                    }
                                }
                            }
                        }

                        // True means the whole document was read, even if it held no
                        // LatestDateTime element.
                        bResult = true;
                    }
                    catch (Exception e)
                    {
                        // Malformed XML and other read errors are logged, and the result stays
                        // false.
                        SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + e.Message);
                    }
                }
            }
            catch (FileNotFoundException e)
            {
                SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + e.Message);
            }

            return bResult;
        }

        /// <summary>
        /// 最新のシステムログ情報をファイルに書き込む
        /// </summary>
        /// <returns></returns>
        public bool saveLatestSysLog()
        {
            bool bResult = false;

            // This uses the same retry scheme as the schedule save: an IOException while opening
            // leads to a 200 ms wait, up to four times. Errors raised while writing are logged and
            // retried at once.
            for (int i = 0; i < 5; ++i)     //ファイルに他の処理で書き込みをしていた時に備えて
            {
                try
                {
                    //ファイルパス
                    string strFilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/"
                                         + Resources.strCompanyName + "/" + Resources.strAplName + "/";

                    using (XmlTextWriter writer = new XmlTextWriter(strFilePath + "log/Log.xml", Encoding.UTF8))
                    {
                        try
                        {
                            writer.Formatting = Formatting.Indented;
                            writer.Indentation = 4;

                            //xmlファイルの作成開始
                            writer.WriteStartDocument();

                            writer.WriteStartElement("LogData");
                            writer.WriteStartElement("Network");

                            // Written in the current culture's default format and read back by
                            // DateTime.TryParse in loadLatestSysLog, so writing and reading must
                            // use the same culture to round-trip.
                            string strLatestDateTime = m_latestDateTime.ToString();
                            writer.WriteElementString("LatestDateTime", strLatestDateTime);

                            writer.WriteEndElement();

                            writer.WriteEndElement();
                            writer.WriteEndDocument();
                            // Success ends the retries; disposing the writer on the way out
                            // flushes the file.
                            bResult = true;
                            break;
                        }
                        catch (Exception e)
                        {
                            SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + e.Message);
                        }
                    }
                }
                catch (IOException e)
                {
                    if (i < 4)
                    {
                        Thread.Sleep(200);
                    }
                    else
                    {
                        SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + e.Message);
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        /// システムログ情報をファイルから読み込む
        /// </summary>
        /// <returns></returns>
        public bool loadSysLog(int nLogNo)
        {
            bool bResult = false;

            // Cleared first, so a missing file or an early error leaves the list empty.
            m_sysLogList.Clear();

            string strLogNo = String.Empty;
            // 0 selects the live log file; 1..n select the rolled files with a ".n" suffix, e.g. 2
            // gives "ZenreLia.log.2".
            if (nLogNo > 0)
            {
                // This is the suffix appended to the log file name.
                strLogNo = "." + nLogNo.ToString();
            }

            try
            {
                //ファイルパス
                string strDefaultPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/"
                                     + Resources.strCompanyName + "/" + Resources.strAplName + "/";

                // A missing file sets m_bNoMoreLogFile and returns false, which createSysLogDiff
                // uses to stop its walk.
                if (File.Exists(strDefaultPath + "log/ZenreLia.log" + strLogNo))
                {
                    // 既存のファイルを読み取りモードで開きます
                    FileStream shareFS = new FileStream(strDefaultPath + "log/ZenreLia.log" + strLogNo,
                                                        FileMode.Open,
                                                        FileAccess.Read,
                                                        FileShare.ReadWrite);

                    // ファイルストリームから新しいStreamReaderクラスのインスタンスを作成します
                    using (StreamReader tr = new StreamReader(shareFS, Encoding.Default))
                    {
                        while (true)
                        {
                            try
                            {
                                string strLine = tr.ReadLine();
                                if (strLine == null)
                                {
                                    // End of file returns true, so an existing file with no usable
                                    // lines returns true with an empty list.
                                    bResult = true;
                                    break;
                                }

                                // The pattern is two literal underscores, so each "__" in the line
                                // marks a field boundary.
                                string[] strSplit = System.Text.RegularExpressions.Regex.Split(strLine, "__");

                                // Lines with fewer than five fields are skipped. For
                                // "t__id__info__a__b", the fields are time t, id, info and message
                                // "a__b". With six fields the message becomes "a__b__c". From
                                // seven fields on, the extras are left out of m_strMsg, though
                                // m_strLog still keeps the whole line.
                                if (5 <= strSplit.Length)
                                {
                                    SysLog sysLog = new SysLog();
                                    sysLog.m_strLog = strLine; //#51 システムログ送信時にファイルから取ってない
                                    string strTime = strSplit[0];
                                    DateTime dtTime = DateTime.Now;
                                    // If the time field does not parse, m_dateTime keeps the value
                                    // SysLog gives it.
                                    if (DateTime.TryParse(strTime, out dtTime))
                                    {
                                        sysLog.m_dateTime = dtTime;
                                    }

                                    sysLog.m_strLogId = strSplit[1];
                                    sysLog.m_strInfo = strSplit[2];
                                    sysLog.m_strMsg = strSplit[3] + "__" + strSplit[4];
                                    if (6 == strSplit.Length)
                                    {
                                        sysLog.m_strMsg = sysLog.m_strMsg + "__" + strSplit[5];
                                    }

                                    m_sysLogList.Add(sysLog);

                                    bResult = true;
                                }
                            }
                            catch (Exception e)
                            {
                                // An exception is logged and the loop tries the next read.
                                SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + e.Message);
                            }
                        }
                    }
                }
                else
                {
                    m_bNoMoreLogFile = true;
                }
            }
            catch (FileNotFoundException e)
            {
                SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + e.Message);
            }

            return bResult;
        }

        /// <summary>
        /// 最新のシステムログから差分のシステムログを作る
        /// </summary>
        /// <param name="sysLogDiffList"></param>
        /// <returns></returns>
        public bool createSysLogDiff(ref List<string> sysLogDiffList)
        {
            bool bResult = false;

            // With a limit of zero or less, nothing is read, sysLogDiffList is left untouched and
            // the method reports success.
            if (0 < Content.m_inst.m_confData.m_nLogNumSendOneTime)    //Config設定で送信しないならやらない
            {
                // If the saved time cannot be read, the method returns false and does nothing
                // more.
                if (loadLatestSysLog())     //ローカルファイルに保存した最新の送信したシステムログ
                {
                    List<string> sysLogDiffTemp = new List<string>();
                    List<string> sysLogTemp = new List<string>();
                    int nSysLogCnt = 0;
                    int nSysLogCntTemp = 0;
                    bool bSearchLog = false;
                    // Cleared so that only a missing file in this walk counts.
                    m_bNoMoreLogFile = false;

                    //システムログを読み込みながら差分をとる
                    int i = 0;
                    // Index 0 is the live file and 1 to 4 are the rolled files; the walk treats
                    // each higher number as holding older lines.
                    for (i = 0; i < 5; ++i)
                    {
                        // A false result means the file is missing (the flag is now set) or
                        // reading failed outside the line loop.
                        if (!loadSysLog(i))
                        {
                            break;
                        }

                        //読み込んだファイルが0バイトだったら終了
                        if (m_sysLogList.Count == 0)
                        {
                            // If a file has no parsable lines, the walk stops here. Unless the
                            // boundary was already found, bSearchLog stays false and nothing is
                            // sent.
                            break;
                        }

                        //読むときは下から読んでいくので逆にする
                        m_sysLogList.Reverse();

                        foreach (SysLog log in m_sysLogList)
                        {
                            // The first line at or before the saved time ends the scan; lines
                            // after it in this order are not examined.
                            if (log.m_dateTime <= m_latestDateTime)
                            {
                                bSearchLog = true;
                                break;
                            }
                            else
                            {
                                sysLogTemp.Add(log.m_strLog);
                                ++nSysLogCntTemp;
                            }
                        }

                        nSysLogCnt += nSysLogCntTemp;
                        nSysLogCntTemp = 0;

                        // Lines are gathered newest first, across files in walk order.
                        sysLogDiffTemp.AddRange(sysLogTemp);
                        sysLogTemp.Clear();

                        if (bSearchLog)
                        {
                            break;
                        }
                    }
                    // If the files ran out before the boundary was found, every line gathered
                    // counts as unsent.
                    if (m_bNoMoreLogFile)
                    {
                        bSearchLog = true;
                    }
                    // All five files were read without finding the boundary, so what was gathered
                    // is sent.
                    if (5 == i)
                    {
                        bSearchLog = true;
                    }

                    // sysLogDiffList is assigned only inside this branch. When no line is newer,
                    // or the walk stopped without a boundary, the method returns false and the
                    // caller's list is unchanged.
                    if (bSearchLog && 0 < sysLogDiffTemp.Count)
                    {
                        //ログがみつかったので発送する
                        sysLogDiffTemp.Reverse();
                        if (sysLogDiffTemp.Count <= Content.m_inst.m_confData.m_nLogNumSendOneTime)
                        {
                            sysLogDiffList = sysLogDiffTemp;
                        }
                        else
                        {
                            // Only the oldest m_nLogNumSendOneTime lines are sent; e.g. 120 unsent
                            // with a limit of 50 sends the first 50 and leaves 70 for later calls.
                            // Lines with the time of the last one sent go along, since the next
                            // call takes every line up to that time as sent.
                            int nSendNum = Content.m_inst.m_confData.m_nLogNumSendOneTime;
                            // With a limit of 3 and times t1, t2, t3, t3, t4 from oldest to
                            // newest, nSendNum starts at 3. Entry 3 has the same time text as
                            // entry 2, so it rises to 4; entry 4 differs, so 4 lines are sent. The
                            // times are compared as raw text of the first field.
                            while (nSendNum < sysLogDiffTemp.Count && System.Text.RegularExpressions.Regex.Split(sysLogDiffTemp[nSendNum], "__")[0] == System.Text.RegularExpressions.Regex.Split(sysLogDiffTemp[nSendNum - 1], "__")[0])
                            {
                                ++nSendNum;
                            }
                            sysLogDiffList = sysLogDiffTemp.GetRange(0, nSendNum);
                        }

                        // The last entry is the newest line being sent, and its time becomes the
                        // new m_latestDateTime; the next call then skips every line up to that
                        // time.
                        string[] strSplit = System.Text.RegularExpressions.Regex.Split(sysLogDiffList[sysLogDiffList.Count - 1], "__");

                        if (5 <= strSplit.Length)
                        {
                            string strTime = strSplit[0];
                            DateTime dtTime = DateTime.Now;
                            if (DateTime.TryParse(strTime, out dtTime))
                            {
                                m_latestDateTime = dtTime;
                            }
                        }

                        bResult = true;
                    }
                }
            }
            else
            {
                bResult = true;   //送信しない設定なので成功扱いとする
            }

            return bResult;
        }
    }
}
