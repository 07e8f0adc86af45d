/*
 * Loads and saves the schedule list as an XML file under the shared application-data folder. A
 * schedule is a day, an hour, a minute, an author, a one-time flag and a list of operations, and
 * each operation is an id and an integer value. The file also holds one overwrite flag. loadFile
 * clears the current list and rebuilds it from the file, and saveFile writes the current list back
 * in the layout that loadFile reads. Both methods lock the same object, so on one instance a load
 * and a save never overlap. Both cap the number of schedules at m_nScheduleMaxNum from the global
 * configuration.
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
    /// スケジュール
    /// </summary>
    public class ScheData
    {
        /// <summary>
        /// スケジュール
        /// </summary>
        private List<Sche> scheList;

        /// <summary>
        /// ファイルオープンのロック
        /// </summary>
        private object lockObject = new object();


        /// <summary>
        /// スケジュールが上書きされたか
        /// </summary>
        private bool bOverWriteSche;

        /// <summary>
        /// スケジュール
        /// </summary>
        public List<Sche> m_scheList
        {
            // loadFile clears this list in place rather than replacing it, so a caller holding the
            // reference sees it emptied and refilled; the setter swaps the list that both loadFile
            // and saveFile work on.
            get { return scheList; }
            set { scheList = value; }
        }

        /// <summary>
        /// スケジュールが上書きされたか
        /// </summary>
        public bool m_bOverWriteSche
        {
            // loadFile sets this from the OverWriteSchedule element, and saveFile writes it into
            // the Network section.
            get { return bOverWriteSche; }
            set { bOverWriteSche = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ScheData()
        {
            // After construction the list is empty and the flag is false, so the list is not null
            // unless a caller assigns null through the setter.
            init();
        }


        /// <summary>
        /// 初期化
        /// </summary>
        private void init()
        {
            m_scheList = new List<Sche>();
            m_bOverWriteSche = false;
        }

        /// <summary>
        /// ファイルから読み込む
        /// </summary>
        /// <returns></returns>
        public bool loadFile()
        {
            //ロック
            lock (lockObject)
            {
                // Stays false unless the reader reaches the end of the document without an
                // exception.
                bool bResult = false; //関数の返り値

                //初期化
                m_scheList.Clear();
                // Reset here so a file without an OverWriteSchedule element loads as false rather
                // than keeping an earlier value.
                m_bOverWriteSche = false;

                //ファイルパス
                string strFilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/"
                                     + Resources.strCompanyName + "/" + Resources.strAplName + "/";

                // The folder is CommonApplicationData, then the company name, then the application
                // name, with the schedule file's relative path appended; saveFile builds the same
                // path, so a save followed by a load reads back the same file.
                using (XmlTextReader reader = new XmlTextReader(strFilePath + Resources.strRelPathSche))
                {
                    // With no resolver, external resources referenced from the document, such as
                    // DTDs, are not fetched.
                    reader.XmlResolver = null;
                    try
                    {
                        // sche and ope hold the schedule and operation being filled, and i counts
                        // the schedules kept. Elements are matched by local name only, so wrapper
                        // elements such as ScheduleList, OperationList and Network fall through
                        // with no branch.
                        Sche sche = null;
                        Ope ope = null;
                        int i = 0;
                        while (reader.Read())
                        {
                            // ノードのタイプをテストする。
                            if (reader.NodeType == XmlNodeType.Element)
                            {
                                if (reader.LocalName == "Schedule")
                                {
                                    // A fresh Sche for each Schedule start tag; any child element
                                    // that is missing or fails to parse leaves that field at the
                                    // value Sche gives it.
                                    sche = new Sche();
                                }
                                else if (reader.LocalName == "Day")
                                {
                                    // ReadString returns the element's text. If the day string is
                                    // not accepted, m_day keeps its prior value. A Day element
                                    // before any Schedule leaves sche null, which throws and is
                                    // caught below, so loadFile returns false.
                                    string strDay = reader.ReadString();
                                    LibSche.Day enmDay = LibSche.Day.Everyday; //初期値
                                    if (LibSche.convDayStr2Enum(strDay, ref enmDay))
                                    {
                                        sche.m_day = enmDay;
                                    }
                                }
                                else if (reader.LocalName == "Hour")
                                {
                                    string strHour = reader.ReadString();
                                    int nHour = 0;
                                    // saveFile pads to two digits, and "07" parses to 7 here;
                                    // there is no range check, so "25" is stored as 25.
                                    if (int.TryParse(strHour, out nHour))
                                    {
                                        sche.m_nHour = nHour;
                                    }
                                }
                                else if (reader.LocalName == "Minute")
                                {
                                    string strMinute = reader.ReadString();
                                    int nMinute = 0;
                                    if (int.TryParse(strMinute, out nMinute))
                                    {
                                        sche.m_nMinute = nMinute;
                                    }
                                }
                                else if (reader.LocalName == "Author")
                                {
                                    string strAuthor = reader.ReadString();
                                    // The text must exactly match an enum member name, Admin or
                                    // User; any other text leaves m_author unchanged.
                                    if (strAuthor == LibSche.Auther.Admin.ToString())
                                    {
                                        sche.m_author = LibSche.Auther.Admin;
                                    }
                                    else if (strAuthor == LibSche.Auther.User.ToString())
                                    {
                                        sche.m_author = LibSche.Auther.User;
                                    }
                                }
                                else if (reader.LocalName == "OneTime")
                                {
                                    string strOnce = reader.ReadString();
                                    // true.ToString() is "True", which is what saveFile writes for
                                    // m_bOnce. The comparison is case-sensitive, so "true" or any
                                    // other text gives false.
                                    if (strOnce == true.ToString())
                                    {
                                        sche.m_bOnce = true;
                                    }
                                    else
                                    {
                                        sche.m_bOnce = false;
                                    }
                                }
                                else if (reader.LocalName == "Operation")
                                {
                                    // The operation is attached to its schedule only when its end
                                    // tag is read.
                                    ope = new Ope();
                                }
                                else if (reader.LocalName == "Id")
                                {
                                    string strId = reader.ReadString();
                                    // The id is taken as written, empty text included.
                                    ope.m_strOpeId = strId;
                                }
                                else if (reader.LocalName == "Value")
                                {
                                    string strValue = reader.ReadString();   //空文字列"" もあり得る
                                    // An empty Value leaves m_nValue as Ope sets it.
                                    if (strValue != string.Empty)
                                    {
                                        //1 000(強) ==>  1
                                        string strCurValue = string.Empty;
                                        if (strValue.Contains(" "))     //半角スペース
                                        {
                                            char[] delim = { ' ' };
                                            string[] strSplit = strValue.Split(delim);
                                            // Exactly two parts are required: "1 000(強)" becomes
                                            // "1". Text with two spaces splits into three parts,
                                            // so strCurValue stays empty, TryParse fails and the
                                            // value is left unchanged.
                                            if (2 == strSplit.Length)
                                            {
                                                strCurValue = strSplit[0];
                                            }
                                        }
                                        else
                                        {
                                            strCurValue = strValue;
                                        }

                                        int nTemp = 0;
                                        // Text that is not an integer leaves m_nValue unchanged.
                                        if (int.TryParse(strCurValue, out nTemp))
                                        {
                                            ope.m_nValue = nTemp;
                                        }

                                    }
                                }
                                else if (reader.LocalName == "OverWriteSchedule")
                                {
                                    string strOverWriteSchedule = reader.ReadString();
                                    // This is the same "True" comparison. If the element appears
                                    // more than once, the last one read wins.
                                    if (strOverWriteSchedule == true.ToString())
                                    {
                                        m_bOverWriteSche = true;
                                    }
                                    else
                                    {
                                        m_bOverWriteSche = false;
                                    }

                                }
                            }
                            else if (reader.NodeType == XmlNodeType.EndElement)
                            {
                                if (reader.LocalName == "Schedule")
                                {
                                    // Schedules past m_nScheduleMaxNum are skipped; reading goes on,
                                    // so OverWriteSchedule after them is still read.
                                    if (i >= Content.m_inst.m_confData.m_nScheduleMaxNum)      //最大値の数以上はスルー
                                    {
                                        continue;
                                    }
                                    // Schedules keep their file order. With a limit of 10, the
                                    // first 10 closed Schedule elements are kept and later ones
                                    // are dropped.
                                    m_scheList.Add(sche);
                                    i++;
                                }
                                else if (reader.LocalName == "Operation")
                                {
                                    // Operations are added at their end tag, including to a
                                    // schedule that is later skipped because of the limit.
                                    sche.m_opeData.m_opeList.Add(ope);
                                }
                            }
                        }
                        // Also reached when schedules past the limit were skipped, so true does
                        // not mean every schedule was kept.
                        bResult = true;
                    }
                    catch (FileNotFoundException e)
                    {
                        // The message is logged with the machine address in front, and bResult
                        // stays false; schedules added before the error remain in the list.
                        SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + e.Message);
                    }
                    catch (Exception e)
                    {
                        // Malformed XML and any other read error end up here, with the same
                        // partial list and a false result.
                        SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + e.Message);
                    }
                }

                return bResult;
            } //ロック
        }

        /// <summary>
        /// ファイルに書き込む
        /// </summary>
        /// <returns></returns>
        public bool saveFile()
        {
            //ロック
            lock (lockObject)
            {
                // Becomes true only after a whole document has been written.
                bool bResult = false;

                // Only an IOException raised outside the inner try, such as one from opening the
                // file, causes a wait. At most four waits of 200 ms each, 800 ms in all, come
                // before the fifth and last attempt.
                for (int i = 0; i < 5; ++i) //ファイルに他の処理で書き込みをしていた時に備えて
                {
                    try
                    {
                        //ファイルパス
                        string strFilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/"
                                             + Resources.strCompanyName + "/" + Resources.strAplName + "/";

                        // Constructing the writer on a path creates the file or empties an
                        // existing one. If the file is held by another process, the IOException
                        // comes from here and reaches the outer catch.
                        using (XmlTextWriter writer = new XmlTextWriter(strFilePath + Resources.strRelPathSche, Encoding.UTF8))
                        {
                            try
                            {
                                // Written indented by four spaces; loadFile works only on nodes,
                                // so it ignores this whitespace.
                                writer.Formatting = Formatting.Indented;
                                writer.Indentation = 4;

                                //xmlファイルの作成開始
                                writer.WriteStartDocument();

                                // The layout is ScheduleData, holding ScheduleList (one Schedule
                                // per entry) and then Network (OverWriteSchedule).
                                writer.WriteStartElement("ScheduleData");

                                writer.WriteStartElement("ScheduleList");
                                int nScheCnt;
                                nScheCnt = 0;
                                foreach (Sche sche in m_scheList)
                                {
                                    // This is the same limit as in loadFile; with a limit of 0, an
                                    // empty ScheduleList is written.
                                    if (nScheCnt >= Content.m_inst.m_confData.m_nScheduleMaxNum)      //最大値の数以上はスルー
                                    {
                                        break;
                                    }

                                    writer.WriteStartElement("Schedule");

                                    string strDay = sche.m_day.ToString();
                                    writer.WriteElementString("Day", strDay);

                                    // 7 becomes "07", and 123 stays "123" because PadLeft pads and
                                    // never truncates.
                                    string strHour = sche.m_nHour.ToString().PadLeft(2, '0');   //２桁固定
                                    writer.WriteElementString("Hour", strHour);

                                    string strMinute = sche.m_nMinute.ToString().PadLeft(2, '0');   //２桁固定
                                    writer.WriteElementString("Minute", strMinute);

                                    string strAuthor = sche.m_author.ToString();
                                    writer.WriteElementString("Author", strAuthor);

                                    // The text is "True" or "False", which loadFile's comparison
                                    // reads back.
                                    string strOnce = sche.m_bOnce.ToString();
                                    writer.WriteElementString("OneTime", strOnce);

                                    writer.WriteStartElement("OperationList");

                                    foreach (Ope ope in sche.m_opeData.m_opeList)
                                    {
                                        writer.WriteStartElement("Operation");

                                        string strOpeId = ope.m_strOpeId;
                                        writer.WriteElementString("Id", strOpeId);

                                        // Only the integer is written, so on reload the value text
                                        // has no space and loadFile takes its plain parse branch.
                                        string strValue = ope.m_nValue.ToString();
                                        writer.WriteElementString("Value", strValue);

                                        writer.WriteEndElement();
                                    }

                                    // This closes OperationList; the next end call closes
                                    // Schedule.
                                    writer.WriteEndElement();

                                    writer.WriteEndElement();
                                    nScheCnt++;
                                }

                                writer.WriteEndElement();

                                writer.WriteStartElement("Network");

                                // bool.ToString gives "True" or "False", which loadFile compares
                                // against.
                                string strOverWriteSchedule = m_bOverWriteSche.ToString();
                                writer.WriteElementString("OverWriteSchedule", strOverWriteSchedule);

                                writer.WriteEndElement();

                                writer.WriteEndElement();
                                writer.WriteEndDocument();
                                // break ends the retries once the document is complete; leaving
                                // the using block disposes the writer, which flushes it to the
                                // file.
                                bResult = true;
                                break;
                            }
                            catch (Exception e)
                            {
                                // Errors raised while writing are logged with no wait, and the
                                // loop tries again by re-creating the file. If all five attempts
                                // fail, the method returns false and the file may hold an
                                // incomplete document.
                                SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + e.Message);
                            }
                        }
                    }
                    catch (IOException e)
                    {
                        // Attempts 0 to 3 sleep and retry; the fifth attempt logs instead.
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
            } //ロック
            
        }
    }
}
