/*
 * Keeps the schedule list that the application shows and saves, plus one flag read from the same
 * file, and moves them to and from an XML file under the common application data folder.
 * loadScheCtmData clears the list and rebuilds it from the file. It checks each field's text
 * before copying it into a ScheCtm, and keeps at most the configured maximum number of entries.
 * saveScheCtmData writes the list back in the same element layout, also capped at that maximum,
 * and retries opening the file a few times. Both methods build the same path, so a save replaces
 * the file that a later load reads, and read or write failures end the application through
 * LibLog.quitApl.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using System.Threading;

using BelvoTix.Properties;
using BelvoTix.SysLogger;

#endregion Using Directives

namespace BelvoTix
{
    /// <summary>
    /// スケジュールの一覧および設定値を保持する機能です。
    /// </summary>
    public class ScheCtmData
    {
        #region field
        #region メモ
        // なし
        #endregion メモ

        /// <summary>
        /// 表示用・保存用に分類したスケジュールリスト
        /// </summary>
        private List<ScheCtm> scheCtmList;
        /// <summary>
        /// スケジュールの保存動作時に、保存の確認ダイアログで「OK」を押されていたら、 
        /// 確認ダイアログの出力なしに保存しなければならない。そのためのフラグです。
        /// </summary>
        private bool bOverWriteSche;
        #endregion field


        #region property
        #region メモ
        // なし
        #endregion メモ

        /// <summary>
        /// 表示用・保存用に分類したスケジュールリスト
        /// </summary>
        public List<ScheCtm> m_scheCtmList
        {
            get { return this.scheCtmList; }
            set { this.scheCtmList = value; }
        }
        /// <summary>
        /// スケジュールの保存動作時に、保存の確認ダイアログで「OK」を押されていたら、 
        /// 確認ダイアログの出力なしに保存しなければならない。そのためのフラグです。
        /// </summary>
        public bool m_bOverWriteSche
        {
            // Set by loadScheCtmData from the OverWriteSchedule element; any text other than
            // exactly "True" makes it false.
            get { return this.bOverWriteSche; }
            set { this.bOverWriteSche = value; }
        }
        #endregion property


        #region constructor
        #region method
        // 関数名      : ScheCtmData
        // 機能概要    : クラスのインスタンス
        // 引数        : なし
        // 戻り値      : なし 
        // その他特記  : なし
        public ScheCtmData()
        {
            // Because init runs here, m_scheCtmList is never null after construction and the flag
            // starts false before any load.
            init();
        }
        #endregion method
        #endregion constructor


        #region private method
        #region メモ
        // なし
        #endregion メモ

        // 関数名      : init
        // 機能概要    : スケジュールリストとbOverWriteScheフィールドを初期化する
        // 引数　  　　:なし
        // 戻り値  　　:なし
        // その他特記　:なし
        private void init()
        {
            m_scheCtmList = new List<ScheCtm>();
            m_bOverWriteSche = false;
        }
        #endregion private method


        #region public method
        #region メモ
        // なし
        #endregion メモ

        /// <summary>
        /// スケジュール情報のロード
        /// </summary>
        /// <returns>成功:true or 失敗:false</returns>
        public bool loadScheCtmData()
        {
            bool bRet = false;
            // Clearing first makes a load replace the list rather than append to it; entries added
            // before a failure stay in the list.
            this.m_scheCtmList.Clear();

            // 絶対パス生成
            string appPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) +
                            "/" + Resources.strCompanyName + "/" + Resources.strAplName + "/";

            // The path is CommonApplicationData plus company name, application name and the
            // relative schedule path, the same path saveScheCtmData writes.
            using (XmlTextReader xmlReader = new XmlTextReader(appPath + Resources.strRelPathSche))
            {
                try
                {
                    // With no resolver, external resources that the document refers to, such as a
                    // DTD, are not fetched.
                    xmlReader.XmlResolver = null;

                    // 初期化
                    ScheCtm scheCtmOne = null;
                    // Counts the entries actually stored; it is compared with m_nScheduleMaxNum
                    // each time a Schedule end tag is met.
                    int nScheCtmNum = 0;

                    // 読み込み
                    while (xmlReader.Read())
                    {
                        // Only start and end tags are acted on, and text is pulled with ReadString
                        // from the start tag. Elements with no branch below, such as the
                        // ScheduleData root that saveScheCtmData writes, are passed over.
                        if (xmlReader.NodeType == XmlNodeType.Element)
                        {
                            if (xmlReader.LocalName == "ScheduleList") continue;
                            else if (xmlReader.LocalName == "Schedule")
                            {
                                // A fresh object for each Schedule start tag; the field elements
                                // that follow fill it until the Schedule end tag adds it to the
                                // list.
                                scheCtmOne = new ScheCtm();
                                continue;
                            }
                            else if (xmlReader.LocalName == "Day")
                            {
                                #region 取得した曜日文字列の検査
                                string strDayXml = xmlReader.ReadString();
                                LibSche.Day enDay = LibSche.Day.Everyday;
                                // Day text must convert to the enum and is then stored in its
                                // enum-name form. Its display text is set only if
                                // convDayEnum2StrCtm also succeeds. Text that fails leaves both
                                // Day fields as ScheCtm holds them.
                                if (LibSche.convDayStr2Enum(strDayXml, ref enDay))
                                {
                                    scheCtmOne.m_strDay = enDay.ToString();
                                    string strDayCtm = string.Empty;
                                    if (LibSche.convDayEnum2StrCtm(enDay, ref strDayCtm))
                                    {
                                        scheCtmOne.m_strDayCtm = strDayCtm;
                                    }
                                }
                                #endregion 取得した曜日文字列の検査
                            }
                            else if (xmlReader.LocalName == "Hour")
                            {
                                #region 取得した時（Hour）文字列の検査
                                string strHourXml = xmlReader.ReadString();
                                Int32 nHour = 0;
                                // Example: "07" parses to 7, which lies in 0 to 23, so the raw
                                // text "07" is stored; "24" or "ab" is dropped and m_strHour keeps
                                // its earlier value.
                                if (Int32.TryParse(strHourXml, out nHour) == true && nHour >= 0 && nHour <= 23)
                                {
                                    scheCtmOne.m_strHour = strHourXml;
                                }
                                #endregion 取得した時（Hour）文字列の検査
                            }
                            else if (xmlReader.LocalName == "Minute")
                            {
                                #region 取得した分（Minute）文字列の検査
                                string strMinuteXml = xmlReader.ReadString();
                                Int32 nMinute = 0;
                                // Same check as for Hour with the range 0 to 59: "59" is stored as
                                // written, while "60" is dropped.
                                if (Int32.TryParse(strMinuteXml, out nMinute) == true && nMinute >= 0 && nMinute <= 59)
                                {
                                    scheCtmOne.m_strMinute = strMinuteXml;
                                }
                                #endregion 取得した分（Minute）文字列の検査
                            }
                            else if (xmlReader.LocalName == "Author")
                            {
                                #region 取得した予約種別（Author）文字列の検査
                                string strAuthorId = xmlReader.ReadString();
                                // Only the exact enum names for Admin and User are accepted, each
                                // paired with its display string from Resources; any other text
                                // leaves both author fields unchanged.
                                if (strAuthorId == LibSche.Auther.Admin.ToString())
                                {
                                    scheCtmOne.m_strAuthorId = strAuthorId;
                                    scheCtmOne.m_strAuthorIdCtm = Resources.strAuthorAdmin;
                                }
                                else if (strAuthorId == LibSche.Auther.User.ToString())
                                {
                                    scheCtmOne.m_strAuthorId = strAuthorId;
                                    scheCtmOne.m_strAuthorIdCtm = Resources.strAuthorUser;
                                }
                                #endregion 取得した予約種別（Author）文字列の検査
                            }
                            else if (xmlReader.LocalName == "OneTime")
                            {
                                #region 取得した単発実行フラグ（OneTime）文字列の検査
                                string strOnceFlag = xmlReader.ReadString();
                                // The comparison with "True" and "False" is case-sensitive, so
                                // "true" matches neither branch and both flag fields keep their
                                // earlier values.
                                if (strOnceFlag == Boolean.TrueString)
                                {
                                    scheCtmOne.m_strOnceFlag = strOnceFlag;
                                    scheCtmOne.m_strOnceFlagCtm = Resources.strOn;
                                }
                                else if (strOnceFlag == Boolean.FalseString)
                                {
                                    scheCtmOne.m_strOnceFlag = strOnceFlag;
                                    scheCtmOne.m_strOnceFlagCtm = Resources.strOff;
                                }
                                #endregion 取得した単発実行フラグ（OneTime）文字列の検査
                            }
                            else if (xmlReader.LocalName == "OperationList") continue;
                            else if (xmlReader.LocalName == "Operation") continue;
                            else if (xmlReader.LocalName == "Id") continue;
                            else if (xmlReader.LocalName == "Value")
                            {
                                #region 取得した電源ON/OFF（Value）文字列の検査
                                string strPwrValue = xmlReader.ReadString();
                                // An empty Value sets neither power field.
                                if (strPwrValue != string.Empty)
                                {
                                    Boolean isSplit = false;
                                    string[] valueSplit = new string[0];
                                    string strOnOffValue = string.Empty;

                                    // Value may be one token or two tokens separated by spaces;
                                    // only the first token of exactly two tokens decides on or
                                    // off.
                                    if (strPwrValue.Contains(" "))
                                    {
                                        valueSplit = strPwrValue.Split(' ');
                                        isSplit = true;
                                    }
                                    else
                                    {
                                        isSplit = false;
                                    }

                                    if (isSplit == true)
                                    {
                                        if (valueSplit.Length == 2)
                                        {
                                            strOnOffValue = valueSplit[0];
                                        }
                                    }
                                    else
                                    {
                                        strOnOffValue = strPwrValue;
                                    }

                                    // The raw text is always stored. Example: "1 3" gives On, and
                                    // "0" gives Off. "1 2 3" splits into three parts, so
                                    // strOnOffValue stays empty and no display text is set,
                                    // although m_strPwrValue holds "1 2 3".
                                    scheCtmOne.m_strPwrValue = strPwrValue;
                                    if (strOnOffValue == "0")
                                    {
                                        scheCtmOne.m_strPwrValueCtm = Resources.strOff;
                                    }
                                    else if (strOnOffValue == "1")
                                    {
                                        scheCtmOne.m_strPwrValueCtm = Resources.strOn;
                                    }
                                }
                                #endregion 取得した電源ON/OFF（Value）文字列の検査
                            }
                            else if (xmlReader.LocalName == "Network") continue;
                            else if (xmlReader.LocalName == "OverWriteSchedule")
                            {
                                #region OverWriteScheduleフィールド
                                string strOverWriteSche = xmlReader.ReadString();
                                // Only the exact text "True" sets the flag; anything else,
                                // including "true", clears it.
                                if (strOverWriteSche == Boolean.TrueString)
                                {
                                    m_bOverWriteSche = true;
                                }
                                else
                                {
                                    m_bOverWriteSche = false;
                                }
                                #endregion OverWriteScheduleフィールド
                            }

                        }
                        else if (xmlReader.NodeType == XmlNodeType.EndElement)
                        {
                            // Of the end tags, only Schedule changes state; the others are passed
                            // over.
                            if (xmlReader.LocalName == "ScheduleList") continue;
                            else if (xmlReader.LocalName == "Schedule")
                            {
                                // Checked only when a Schedule element closes: once
                                // m_nScheduleMaxNum entries are stored, each further Schedule is
                                // skipped. Reading goes on, so the OverWriteSchedule value under
                                // Network is still read.
                                if (nScheCtmNum >= Content.m_inst.m_confData.m_nScheduleMaxNum)
                                {
                                    continue;
                                }
                                else
                                {
                                    // リストに格納
                                    this.m_scheCtmList.Add(scheCtmOne);
                                    nScheCtmNum++;
                                }
                            }
                            else if (xmlReader.LocalName == "OperationList") continue;
                            else if (xmlReader.LocalName == "Operation") continue;
                            else if (xmlReader.LocalName == "Network") continue;

                        }

                    }

                    // Reached only when the reader hits the end of the file without an exception.
                    bRet = true;
                }
                catch (System.IO.FileNotFoundException err)
                {
                    // Shows the reader's message to the user before ending the application.
                    MessageBox.Show(err.Message, Resources.strMsgTitleErr, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    LibLog.quitApl();
                }
                catch (Exception)
                {
                    // Any other failure ends the application without a message. This includes a
                    // NullReferenceException when a field element such as Day comes before any
                    // Schedule start tag, because scheCtmOne is still null then.
                    LibLog.quitApl();
                }

            }

            // False only on the exception paths, and only if quitApl returns.
            return bRet;

        }

        /// <summary>
        /// スケジュール情報シリアライズ
        /// </summary>
        /// <returns>成功:true or 失敗:false</returns>
        public bool saveScheCtmData()
        {
            bool bRet = false;

            // Up to five attempts to open and write the file.
            for (int i = 0; i < 5; i++)
            {
                // 絶対パス生成
                string appPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) +
                                "/" + Resources.strCompanyName + "/" + Resources.strAplName + "/";

                try
                {
                    // Creating the writer on the path creates or overwrites the file; an
                    // IOException while opening it goes to the outer catch, which drives the
                    // retry.
                    using (XmlTextWriter xmlWriter = new XmlTextWriter(appPath + Resources.strRelPathSche, Encoding.UTF8))
                    {
                        // This catch takes every exception thrown while writing elements,
                        // IOExceptions included, so only failures outside it, such as opening or
                        // disposing the writer, reach the retry logic.
                        try
                        {
                            xmlWriter.Formatting = Formatting.Indented;
                            xmlWriter.Indentation = 4;

                            xmlWriter.WriteStartDocument();

                            // The element names below match those that loadScheCtmData checks, so
                            // a saved file loads back into the same fields; the ScheduleData root
                            // itself is ignored by the loader.
                            xmlWriter.WriteStartElement("ScheduleData");

                            {
                                xmlWriter.WriteStartElement("ScheduleList");

                                int nScheCtmNum = 0;

                                foreach (ScheCtm scheCtm in this.m_scheCtmList)
                                {
                                    // Stops writing once m_nScheduleMaxNum entries are written, so
                                    // later entries in the list are not saved.
                                    if (nScheCtmNum >= Content.m_inst.m_confData.m_nScheduleMaxNum)
                                    {
                                        break;
                                    }

                                    xmlWriter.WriteStartElement("Schedule");

                                    xmlWriter.WriteElementString("Day", scheCtm.m_strDay);
                                    xmlWriter.WriteElementString("Hour", scheCtm.m_strHour);
                                    xmlWriter.WriteElementString("Minute", scheCtm.m_strMinute);
                                    xmlWriter.WriteElementString("Author", scheCtm.m_strAuthorId);
                                    xmlWriter.WriteElementString("OneTime", scheCtm.m_strOnceFlag);

                                    {
                                        xmlWriter.WriteStartElement("OperationList");

                                        xmlWriter.WriteStartElement("Operation");

                                        // Written as fixed text for every schedule; the loader
                                        // skips Id and reads back only Value.
                                        xmlWriter.WriteElementString("Id", "0020 E2");      // 電源ON/OFF
                                        // Writes the raw power text that was loaded or set, not
                                        // its display form.
                                        xmlWriter.WriteElementString("Value", scheCtm.m_strPwrValue);

                                        xmlWriter.WriteEndElement();    // Operation End

                                        xmlWriter.WriteEndElement();    // OperationList End
                                    }

                                    xmlWriter.WriteEndElement();    // Schedule End

                                    nScheCtmNum++;
                                }

                                xmlWriter.WriteEndElement();    // ScheduleList End
                            }

                            {
                                xmlWriter.WriteStartElement("Network");

                                // Always written as False, so loading this file afterwards sets
                                // m_bOverWriteSche to false.
                                xmlWriter.WriteElementString("OverWriteSchedule", Boolean.FalseString);

                                xmlWriter.WriteEndElement();    // Network End
                            }

                            xmlWriter.WriteEndElement();    // ScheduleData End

                            xmlWriter.WriteEndDocument();

                            bRet = true;
                            // Leaving the loop ends the using block, which disposes the writer and
                            // closes the file.
                            break;
                        }
                        catch (System.Exception)
                        {
                            LibLog.quitApl();
                        }

                    }

                }

                catch (System.IO.IOException err)
                {
                    // Attempts 0 to 3 sleep 200 ms before trying again, a wait of up to 800 ms in
                    // all; a failure on the fifth attempt shows the message and ends the
                    // application.
                    if (i < 4)
                    {
                        Thread.Sleep(200);
                    }
                    else
                    {
                        MessageBox.Show(err.Message, Resources.strMsgTitleErr, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        LibLog.quitApl();
                    }
                }
            }
            // True only when a full write finished inside the inner try.
            return bRet;
        }
        #endregion public method
    }
}
