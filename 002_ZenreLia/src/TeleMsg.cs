/*
 * Builds and parses the text messages exchanged with the server. A message is a flat run of tokens
 * joined by "||": the header, then alternating keys and values, then END, for example
 * "EEVN13||MSGID||REQ_OPE_MON_FROM_SVR||TOIPADS||A||TOPCNAME||||FROMIPADS||B||END". generateMsg
 * writes the fields held in m_msgValueDic and in the nested TeleMsgPc (schedules, operations,
 * system log lines and monitors) into m_strTeleMsg. interpretMsg reads m_strTeleMsg back into the
 * same structures, rebuilding the nesting from the order of the keys.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ZenreLia
{
    public class TeleMsg
    {
        #region 定数定義
        /// <summary>
        /// This is the first token of every message; interpretMsg rejects any message whose first
        /// token differs.
        /// </summary>
        private const string STR_TELEMSG_HEADER = "EEVN13";
        #endregion

        #region 列挙型定義
        /// <summary>
        /// IDs travel by name: generateMsg writes the member's ToString() and interpretMsg compares
        /// the value against each name. Renaming a member therefore changes the wire text, while
        /// reordering members does not.
        /// </summary>
        public enum MsgId
        {
            REQ_UPDATE_MONINFO_FROM_SVR,
            ANS_UPDATE_MONINFO_FROM_CLT,
            REQ_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_SVR,
            ANS_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_CLT,
            REQ_REGIST_MONSCHE_FROM_SVR,
            ANS_REGIST_MONSCHE_FROM_CLT,
            REQ_OPE_MON_FROM_SVR,
            ANS_OPE_MON_FROM_CLT,
            TRI_UPDATE_MONINFO_FROM_CLT,
            REQ_POWEROFF_PC_FROM_SVR,
            ANS_POWEROFF_PC_FROM_CLT
        };
        #endregion

        #region メンバ変数定義
        /// <summary>
        /// Holds the wire text, which is both the output of generateMsg and the input of
        /// interpretMsg.
        /// </summary>
        String strTeleMsg;
        /// <summary>
        /// Holds the message-level fields under the keys "DateTime", "ToIpAds" and "ToPcName";
        /// everything about the PC lives in teleMsgPc.
        /// </summary>
        Dictionary<String, String> msgValueDic;
        MsgId msgId;
        TeleMsgPc teleMsgPc;
        #endregion
        #region アクセサ宣言
        public string m_strTeleMsg
        {
            get { return strTeleMsg; }
            set { strTeleMsg = value; }
        }
        public Dictionary<string, string> m_msgValueDic
        {
            get { return msgValueDic; }
            set { msgValueDic = value; }
        }
        public MsgId m_msgId
        {
            get { return msgId; }
            set { msgId = value; }
        }
        public TeleMsgPc m_teleMsgPc
        {
            get { return teleMsgPc; }
            set { teleMsgPc = value; }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// 通信メッセージコンストラクタ.
        /// </summary>
        public TeleMsg()
        {
            //各メンバの初期化
            this.init();
        }
        #endregion
        #region メソッド
        /// <summary>
        /// 各メンバの初期化を行います.
        /// </summary>
        private void init()
        {
            // Every container starts empty and m_teleMsgPc is non-null, so on a fresh object the
            // loops in generateMsg and the additions in interpretMsg need no null checks.
            this.m_strTeleMsg = String.Empty;
            this.m_msgValueDic = new Dictionary<string, string>();
            this.m_msgId = MsgId.REQ_UPDATE_MONINFO_FROM_SVR;
            this.m_teleMsgPc = new TeleMsgPc();
        }
        /// <summary>
        /// メッセージを生成します.
        /// </summary>
        /// <returns>生成の成否</returns>
        public Boolean generateMsg()
        {
            Boolean isSuccessGenerate = false;
            Boolean isSuccessVerify = false;

            // FromIpAds is required, and at least one of ToPcName (server given by name, host
            // mode) and ToIpAds (server given by address); the other may be empty. If this check
            // fails, m_strTeleMsg is left unchanged.
            if (this.m_msgValueDic.ContainsKey("ToPcName") && this.m_msgValueDic.ContainsKey("ToIpAds")
                && (this.m_msgValueDic["ToPcName"] != String.Empty || this.m_msgValueDic["ToIpAds"] != String.Empty)
                && this.m_teleMsgPc.m_pcValueDic.ContainsKey("FromIpAds") && this.m_teleMsgPc.m_pcValueDic["FromIpAds"] != String.Empty
                )
            {//必須項目設定をチェック

                // Both To keys must exist even when one is empty, because the lines below read
                // them with the indexer, which throws on a missing key.
                isSuccessVerify = true;
            }

            //メッセージを生成
            if (isSuccessVerify)
            {
                // The text is built by concatenation in a fixed order: header, MSGID, optional
                // DATETIME, TOIPADS, TOPCNAME, the PC fields, schedules with their operations,
                // automatic operations, system log lines, monitors with their operations, then
                // END. Every automatic operation must hold "OpeId", since it is read without a key
                // check. interpretMsg depends on this order only for nesting; the flat fields may
                // appear anywhere.
                String strTeleMsg = String.Empty;

                //ヘッダー生成
                strTeleMsg += STR_TELEMSG_HEADER + "||";
                //MSGID生成
                strTeleMsg += "MSGID" + "||" + this.m_msgId.ToString() + "||";


                // DateTime is written only when present, and interpretMsg does not require it
                // either.
                if (this.m_msgValueDic.ContainsKey("DateTime"))
                {
                    //DateTime生成
                    strTeleMsg += "DATETIME" + "||" + this.m_msgValueDic["DateTime"] + "||";
                }
                //ToIpAds生成
                strTeleMsg += "TOIPADS" + "||" + this.m_msgValueDic["ToIpAds"] + "||";
                //ToPcName生成
                strTeleMsg += "TOPCNAME" + "||" + this.m_msgValueDic["ToPcName"] + "||";

                //TeleMsgPc
                if (this.m_teleMsgPc.m_pcValueDic.ContainsKey("DomainName"))
                {
                    //DomainName生成
                    strTeleMsg += "DOMAINNAME" + "||" + this.m_teleMsgPc.m_pcValueDic["DomainName"] + "||";
                }
                if (this.m_teleMsgPc.m_pcValueDic.ContainsKey("FromIpAds"))
                {
                    //FromIpAds生成
                    strTeleMsg += "FROMIPADS" + "||" + this.m_teleMsgPc.m_pcValueDic["FromIpAds"] + "||";
                }
                // Each PC-level field is written only when its key exists, so to the parser a
                // missing key looks the same as a field that was never set.
                if (this.m_teleMsgPc.m_pcValueDic.ContainsKey("FromPcName"))
                {
                    //FromPcName生成
                    strTeleMsg += "FROMPCNAME" + "||" + this.m_teleMsgPc.m_pcValueDic["FromPcName"] + "||";
                }
                if (this.m_teleMsgPc.m_pcValueDic.ContainsKey("PcResult"))
                {
                    //PcResult生成
                    strTeleMsg += "PCRESULT" + "||" + this.m_teleMsgPc.m_pcValueDic["PcResult"] + "||";
                }
                if (this.m_teleMsgPc.m_pcValueDic.ContainsKey("PcPowerOff"))
                {
                    //PcPowerOff生成
                    strTeleMsg += "PCPOWEROFF" + "||" + this.m_teleMsgPc.m_pcValueDic["PcPowerOff"] + "||";
                }
                if (this.m_teleMsgPc.m_pcValueDic.ContainsKey("LogonFlg"))
                {
                    //LogonFlg生成
                    strTeleMsg += "LOGONFLG" + "||" + this.m_teleMsgPc.m_pcValueDic["LogonFlg"] + "||";
                }
                if (this.m_teleMsgPc.m_pcValueDic.ContainsKey("MacAds"))
                {
                    //MacAds生成
                    strTeleMsg += "MACADS" + "||" + this.m_teleMsgPc.m_pcValueDic["MacAds"] + "||";
                }


                //TeleMsgSche
                foreach (TeleMsgSche teleMsgSche in this.m_teleMsgPc.m_teleMsgScheList)
                {
                    // Each schedule must carry "Day" to survive a round trip, because interpretMsg
                    // starts a new schedule only on DAY. Without it, this schedule's HOUR, MINUTE
                    // and other fields attach to the previous schedule, or are dropped if there is
                    // none.
                    if (teleMsgSche.m_scheValueDic.ContainsKey("Day"))
                    {
                        //Day生成
                        strTeleMsg += "DAY" + "||" + teleMsgSche.m_scheValueDic["Day"] + "||";
                    }
                    if (teleMsgSche.m_scheValueDic.ContainsKey("Hour"))
                    {
                        //Hour生成
                        strTeleMsg += "HOUR" + "||" + teleMsgSche.m_scheValueDic["Hour"] + "||";
                    }
                    if (teleMsgSche.m_scheValueDic.ContainsKey("Minute"))
                    {
                        //Minute生成
                        strTeleMsg += "MINUTE" + "||" + teleMsgSche.m_scheValueDic["Minute"] + "||";
                    }
                    if (teleMsgSche.m_scheValueDic.ContainsKey("AuthorId"))
                    {
                        //AuthorId生成
                        strTeleMsg += "AUTHORID" + "||" + teleMsgSche.m_scheValueDic["AuthorId"] + "||";
                    }
                    if (teleMsgSche.m_scheValueDic.ContainsKey("OnceFlag"))
                    {
                        //OnceFlag生成
                        strTeleMsg += "ONCEFLAG" + "||" + teleMsgSche.m_scheValueDic["OnceFlag"] + "||";
                    }

                    //TeleMsgOpe
                    foreach (TeleMsgOpe teleMsgOpe in teleMsgSche.m_teleMsgOpeList)
                    {
                        // The same rule applies to operations: SCHEOPEID opens a new operation
                        // under the latest schedule, so a SCHEVALUE written without a preceding
                        // SCHEOPEID attaches to the previous operation.
                        if (teleMsgOpe.m_opeValueDic.ContainsKey("OpeId"))
                        {
                            //OpeId生成
                            strTeleMsg += "SCHEOPEID" + "||" + teleMsgOpe.m_opeValueDic["OpeId"] + "||";
                        }
                        if (teleMsgOpe.m_opeValueDic.ContainsKey("Value"))
                        {
                            //Value生成
                            strTeleMsg += "SCHEVALUE" + "||" + teleMsgOpe.m_opeValueDic["Value"] + "||";
                        }
                    }
                }

                //TeleMsgOpe
                foreach (TeleMsgOpe teleMsgOpe in this.m_teleMsgPc.m_teleMsgOpeList)
                {
                    //OpeId生成
                    strTeleMsg += "AUTOOPEID" + "||" + teleMsgOpe.m_opeValueDic["OpeId"] + "||";
                }

                // Every "||" in a log line is replaced with "##" so the line cannot break the
                // framing. interpretMsg does not reverse this, so a parsed line shows "##" where
                // "||" was.
                foreach (String sysLog in teleMsgPc.m_sysLogList)
                {
                    strTeleMsg += "SYSLOG" + "||" + sysLog.Replace("||", "##") + "||";
                }
        


                //TeleMsgMon
                foreach( TeleMsgMon teleMsgMon in this.m_teleMsgPc.m_teleMsgMonList)
                {
                    // ModelName must be present for each monitor, because MODELNAME is what opens
                    // a new monitor when parsing. Without it, this monitor's serial number, flags
                    // and operations attach to the previous monitor.
                    if (teleMsgMon.m_monValueDic.ContainsKey("ModelName"))
                    {
                        //ModelName生成
                        strTeleMsg += "MODELNAME" + "||" + teleMsgMon.m_monValueDic["ModelName"] + "||";
                    }
                    if (teleMsgMon.m_monValueDic.ContainsKey("SerialNo"))
                    {
                        //SerialNo生成
                        strTeleMsg += "SERIALNO" + "||" + teleMsgMon.m_monValueDic["SerialNo"] + "||";
                    }
                    if (teleMsgMon.m_monValueDic.ContainsKey("MonResult"))
                    {
                        //MonResult生成
                        strTeleMsg += "MONRESULT" + "||" + teleMsgMon.m_monValueDic["MonResult"] + "||";
                    }
                    // The dictionary key "Manufacture" travels as MANUFACTUREID, and interpretMsg
                    // maps it back to "Manufacture".
                    if (teleMsgMon.m_monValueDic.ContainsKey("Manufacture"))
                    {
                        //Manufacture生成
                        strTeleMsg += "MANUFACTUREID" + "||" + teleMsgMon.m_monValueDic["Manufacture"] + "||";
                    }
                    // The DDC flags are copied as plain strings; neither direction checks their
                    // format.
                    if (teleMsgMon.m_monValueDic.ContainsKey("StdDDCSupFlg"))
                    {
                        //StdDDCSupFlg生成
                        strTeleMsg += "STDDDCSUPFLG" + "||" + teleMsgMon.m_monValueDic["StdDDCSupFlg"] + "||";
                    }
                    if (teleMsgMon.m_monValueDic.ContainsKey("ExtDDCSupFlg"))
                    {
                        //ExtDDCSupFlg生成
                        strTeleMsg += "EXTDDCSUPFLG" + "||" + teleMsgMon.m_monValueDic["ExtDDCSupFlg"] + "||";
                    }

                    //TeleMsgOpe
                    foreach (TeleMsgOpe teleMsgOpe in teleMsgMon.m_teleMsgOpeList)
                    {
                        // OpeId must come first for each operation: OPEID opens a new operation
                        // under the latest monitor, and VALUE, MAXVALUE and MINVALUE fill
                        // whichever operation is latest.
                        if (teleMsgOpe.m_opeValueDic.ContainsKey("OpeId"))
                        {
                            //OpeId生成
                            strTeleMsg += "OPEID" + "||" + teleMsgOpe.m_opeValueDic["OpeId"] + "||";
                        }
                        if (teleMsgOpe.m_opeValueDic.ContainsKey("Value"))
                        {
                            //Value生成
                            strTeleMsg += "VALUE" + "||" + teleMsgOpe.m_opeValueDic["Value"] + "||";
                        }
                        if (teleMsgOpe.m_opeValueDic.ContainsKey("MaxValue"))
                        {
                            //MaxValue生成
                            strTeleMsg += "MAXVALUE" + "||" + teleMsgOpe.m_opeValueDic["MaxValue"] + "||";
                        }
                        if (teleMsgOpe.m_opeValueDic.ContainsKey("MinValue"))
                        {
                            //MinValue生成
                            strTeleMsg += "MINVALUE" + "||" + teleMsgOpe.m_opeValueDic["MinValue"] + "||";
                        }
                    }
                }

                //終端文字列を終端
                strTeleMsg += "END";

                //メッセージをセット
                this.m_strTeleMsg = strTeleMsg;

                isSuccessGenerate = true;
            }

            return isSuccessGenerate;
        }

        /// <summary>
        /// メッセージを解析します.
        /// </summary>
        /// <returns>解析の成否</returns>
        public Boolean interpretMsg()
        {
            Boolean isSuccessInterpret = false;

            if (this.m_strTeleMsg == String.Empty)
            {//メッセージが空だったら処理しない
                return isSuccessInterpret;
            }


            Boolean isSuccessSeparate = false;

            // A list of pairs is used rather than a dictionary because it keeps both the key order
            // and repeated keys, such as several DAY or MODELNAME entries, which the nesting rules
            // below depend on.
            List<KeyValuePair<String, String>> msgSeparateList = new List<KeyValuePair<String, String>>();

            // Splits on every literal "||". Adjacent separators give empty tokens, which is how
            // empty values survive: "EEVN13||MSGID||X||TOPCNAME||||END" yields EEVN13, MSGID, X,
            // TOPCNAME, "" and END.
            String[] msgSeparate = Regex.Split(this.m_strTeleMsg, @"\|\|");

            //メッセージの正当性チェック
            if (msgSeparate.Length > 1
                && msgSeparate[0] == STR_TELEMSG_HEADER
                && msgSeparate[msgSeparate.Length - 1] == "END"
                )
            {

                //メッセージの分割
                int msgSeparateCnt = 0;
                String key = String.Empty;
                foreach (String msgSeparateCmp in msgSeparate)
                {
                    // Only the tokens between the header and END are paired; odd positions are
                    // keys and the following even position is the value. In the example above,
                    // positions 1 to 4 give (MSGID, X) and (TOPCNAME, "").
                    if (msgSeparateCnt > 0 && msgSeparateCnt < msgSeparate.Length - 1)
                    {
                        if (msgSeparateCnt % 2 == 0)
                        {
                            String value = msgSeparateCmp;
                            KeyValuePair<String, String> msgSeparateSet = new KeyValuePair<String, String>(key, value);
                            msgSeparateList.Add(msgSeparateSet);
                            key = String.Empty;
                        }
                        else
                        {
                            // A key at the last inner position has no value and is dropped without
                            // error: "EEVN13||A||b||C||END" yields only (A, b).
                            key = msgSeparateCmp;
                        }
                    }

                    msgSeparateCnt++;
                }

                //キーの取得数が正しいか判断
                if (msgSeparateList.Count == (msgSeparate.Length - 2) / 2)
                {
                    isSuccessSeparate = true;
                }

            }



            // Nothing is cleared before the values are applied. Parsing into an object that
            // already holds data appends schedules, operations, log lines and monitors to the
            // existing lists and overwrites scalar fields.
            if (isSuccessSeparate)
            {
                TeleMsgMon teleMsgMon = null;
                TeleMsgOpe teleMsgOpe = null;
                TeleMsgSche teleMsgSche = null;
                foreach (KeyValuePair<String, String> messageSet in msgSeparateList)
                {
                    String key = messageSet.Key;
                    String value = messageSet.Value;

                    //analize.
                    if (key == "MSGID")
                    {
                        // If the value matches no member name, m_msgId keeps its earlier value,
                        // which is REQ_UPDATE_MONINFO_FROM_SVR after construction.
                        if (value == TeleMsg.MsgId.REQ_UPDATE_MONINFO_FROM_SVR.ToString())
                        {
                            this.m_msgId = TeleMsg.MsgId.REQ_UPDATE_MONINFO_FROM_SVR;
                        }
                        else if (value == TeleMsg.MsgId.ANS_UPDATE_MONINFO_FROM_CLT.ToString())
                        {
                            this.m_msgId = TeleMsg.MsgId.ANS_UPDATE_MONINFO_FROM_CLT;
                        }
                        else if (value == TeleMsg.MsgId.REQ_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_SVR.ToString())
                        {
                            this.m_msgId = TeleMsg.MsgId.REQ_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_SVR;
                        }
                        else if (value == TeleMsg.MsgId.ANS_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_CLT.ToString())
                        {
                            this.m_msgId = TeleMsg.MsgId.ANS_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_CLT;
                        }
                        else if (value == TeleMsg.MsgId.REQ_REGIST_MONSCHE_FROM_SVR.ToString())
                        {
                            this.m_msgId = TeleMsg.MsgId.REQ_REGIST_MONSCHE_FROM_SVR;
                        }
                        else if (value == TeleMsg.MsgId.ANS_REGIST_MONSCHE_FROM_CLT.ToString())
                        {
                            this.m_msgId = TeleMsg.MsgId.ANS_REGIST_MONSCHE_FROM_CLT;
                        }
                        else if (value == TeleMsg.MsgId.REQ_OPE_MON_FROM_SVR.ToString())
                        {
                            this.m_msgId = TeleMsg.MsgId.REQ_OPE_MON_FROM_SVR;
                        }
                        else if (value == TeleMsg.MsgId.ANS_OPE_MON_FROM_CLT.ToString())
                        {
                            this.m_msgId = TeleMsg.MsgId.ANS_OPE_MON_FROM_CLT;
                        }
                        else if (value == TeleMsg.MsgId.TRI_UPDATE_MONINFO_FROM_CLT.ToString())
                        {
                            this.m_msgId = TeleMsg.MsgId.TRI_UPDATE_MONINFO_FROM_CLT;
                        }
                        else if (value == TeleMsg.MsgId.REQ_POWEROFF_PC_FROM_SVR.ToString())
                        {
                            this.m_msgId = TeleMsg.MsgId.REQ_POWEROFF_PC_FROM_SVR;
                        }
                        else if (value == TeleMsg.MsgId.ANS_POWEROFF_PC_FROM_CLT.ToString())
                        {
                            this.m_msgId = TeleMsg.MsgId.ANS_POWEROFF_PC_FROM_CLT;
                        }
                    }
                    else if (key == "DATETIME")
                    {
                        // For scalar fields a repeated key overwrites the earlier value, so the
                        // last occurrence wins.
                        this.m_msgValueDic["DateTime"] = value;
                    }
                    else if (key == "TOIPADS")
                    {
                        this.m_msgValueDic["ToIpAds"] = value;
                    }
                    else if (key == "TOPCNAME")
                    {
                        this.m_msgValueDic["ToPcName"] = value;
                    }
                    else if (key == "DOMAINNAME")
                    {
                        this.m_teleMsgPc.m_pcValueDic["DomainName"] = value;
                    }
                    else if (key == "FROMIPADS")
                    {
                        this.m_teleMsgPc.m_pcValueDic["FromIpAds"] = value;
                    }
                    else if (key == "FROMPCNAME")
                    {
                        this.m_teleMsgPc.m_pcValueDic["FromPcName"] = value;
                    }
                    else if (key == "PCRESULT")
                    {
                        this.m_teleMsgPc.m_pcValueDic["PcResult"] = value;
                    }
                    else if (key == "LOGONFLG")
                    {
                        this.m_teleMsgPc.m_pcValueDic["LogonFlg"] = value;
                    }
                    else if (key == "MACADS")
                    {
                        this.m_teleMsgPc.m_pcValueDic["MacAds"] = value;
                    }
                    else if (key == "PCPOWEROFF")
                    {
                        this.m_teleMsgPc.m_pcValueDic["PcPowerOff"] = value;
                    }
                    else if (key == "DAY")
                    {
                        // DAY is the only key that starts a new schedule. The HOUR, MINUTE,
                        // AUTHORID, ONCEFLAG and SCHEOPEID keys that follow apply to this latest
                        // schedule until the next DAY.
                        teleMsgSche = new TeleMsgSche();
                        this.m_teleMsgPc.m_teleMsgScheList.Add(teleMsgSche);
                        int scheCnt = this.m_teleMsgPc.m_teleMsgScheList.Count;
                        this.m_teleMsgPc.m_teleMsgScheList[scheCnt - 1].m_scheValueDic["Day"] = value;
                    }
                    else if (key == "HOUR")
                    {
                        int scheCnt = this.m_teleMsgPc.m_teleMsgScheList.Count;
                        // If no schedule exists yet (HOUR before any DAY), the value is dropped
                        // silently; the other schedule fields below behave the same way.
                        if (scheCnt > 0)
                        {
                            this.m_teleMsgPc.m_teleMsgScheList[scheCnt - 1].m_scheValueDic["Hour"] = value;
                        }
                    }
                    else if (key == "MINUTE")
                    {
                        int scheCnt = this.m_teleMsgPc.m_teleMsgScheList.Count;
                        if (scheCnt > 0)
                        {
                            this.m_teleMsgPc.m_teleMsgScheList[scheCnt - 1].m_scheValueDic["Minute"] = value;
                        }
                    }
                    else if (key == "AUTHORID")
                    {
                        int scheCnt = this.m_teleMsgPc.m_teleMsgScheList.Count;
                        if (scheCnt > 0)
                        {
                            this.m_teleMsgPc.m_teleMsgScheList[scheCnt - 1].m_scheValueDic["AuthorId"] = value;
                        }
                    }
                    else if (key == "ONCEFLAG")
                    {
                        int scheCnt = this.m_teleMsgPc.m_teleMsgScheList.Count;
                        if (scheCnt > 0)
                        {
                            this.m_teleMsgPc.m_teleMsgScheList[scheCnt - 1].m_scheValueDic["OnceFlag"] = value;
                        }
                    }
                    else if (key == "SCHEOPEID")
                    {
                        // The new operation is added only when a schedule exists; otherwise both
                        // the object and its value are discarded.
                        teleMsgOpe = new TeleMsgOpe();
                        int scheCnt = this.m_teleMsgPc.m_teleMsgScheList.Count;
                        if (scheCnt > 0)
                        {
                            this.m_teleMsgPc.m_teleMsgScheList[scheCnt - 1].m_teleMsgOpeList.Add(teleMsgOpe);
                            int scheOpeCnt = this.m_teleMsgPc.m_teleMsgScheList[scheCnt - 1].m_teleMsgOpeList.Count;
                            this.m_teleMsgPc.m_teleMsgScheList[scheCnt - 1].m_teleMsgOpeList[scheOpeCnt - 1].m_opeValueDic["OpeId"] = value;
                        }
                    }
                    else if (key == "SCHEVALUE")
                    {
                        int scheCnt = this.m_teleMsgPc.m_teleMsgScheList.Count;
                        if (scheCnt > 0)
                        {
                            int scheOpeCnt = this.m_teleMsgPc.m_teleMsgScheList[scheCnt - 1].m_teleMsgOpeList.Count;
                            // SCHEVALUE goes to the most recent operation of the latest schedule
                            // and is dropped if that schedule has no operation yet.
                            if (scheOpeCnt > 0)
                            {
                                this.m_teleMsgPc.m_teleMsgScheList[scheCnt - 1].m_teleMsgOpeList[scheOpeCnt - 1].m_opeValueDic["Value"] = value;
                            }
                        }
                    }
                    else if (key == "AUTOOPEID")
                    {
                        // AUTOOPEID needs no enclosing key: each one appends a PC-level operation
                        // that holds only its OpeId.
                        teleMsgOpe = new TeleMsgOpe();
                        this.m_teleMsgPc.m_teleMsgOpeList.Add(teleMsgOpe);
                        int opeCnt = this.m_teleMsgPc.m_teleMsgOpeList.Count;
                        this.m_teleMsgPc.m_teleMsgOpeList[opeCnt - 1].m_opeValueDic["OpeId"] = value;
                    }
                    else if (key == "SYSLOG")
                    {
                        this.m_teleMsgPc.m_sysLogList.Add(value);
                    }
                    else if (key == "MODELNAME")
                    {
                        // MODELNAME starts a new monitor. SERIALNO, MONRESULT, MANUFACTUREID, both
                        // DDC flags and OPEID then apply to the latest monitor, and are dropped if
                        // no monitor exists yet.
                        teleMsgMon = new TeleMsgMon();
                        this.m_teleMsgPc.m_teleMsgMonList.Add(teleMsgMon);
                        int monCnt = this.m_teleMsgPc.m_teleMsgMonList.Count;
                        this.m_teleMsgPc.m_teleMsgMonList[monCnt - 1].m_monValueDic["ModelName"] = value;
                    }
                    else if (key == "SERIALNO")
                    {
                        int monCnt = this.m_teleMsgPc.m_teleMsgMonList.Count;
                        if (monCnt > 0)
                        {
                            this.m_teleMsgPc.m_teleMsgMonList[monCnt - 1].m_monValueDic["SerialNo"] = value;
                        }
                    }
                    else if (key == "MONRESULT")
                    {
                        int monCnt = this.m_teleMsgPc.m_teleMsgMonList.Count;
                        if (monCnt > 0)
                        {
                            this.m_teleMsgPc.m_teleMsgMonList[monCnt - 1].m_monValueDic["MonResult"] = value;
                        }
                    }
                    else if (key == "OPEID")
                    {
                        // OPEID adds an operation to the latest monitor, and VALUE, MAXVALUE and
                        // MINVALUE fill that operation. For example,
                        // MODELNAME||M1||OPEID||A||VALUE||5||OPEID||B||VALUE||7 gives monitor M1
                        // with operations A=5 and B=7.
                        teleMsgOpe = new TeleMsgOpe();
                        int monCnt = this.m_teleMsgPc.m_teleMsgMonList.Count;
                        if (monCnt > 0)
                        {
                            this.m_teleMsgPc.m_teleMsgMonList[monCnt - 1].m_teleMsgOpeList.Add(teleMsgOpe);
                            int opeCnt = this.m_teleMsgPc.m_teleMsgMonList[monCnt - 1].m_teleMsgOpeList.Count;
                            this.m_teleMsgPc.m_teleMsgMonList[monCnt - 1].m_teleMsgOpeList[opeCnt - 1].m_opeValueDic["OpeId"] = value;
                        }
                    }
                    else if (key == "VALUE")
                    {
                        int monCnt = this.m_teleMsgPc.m_teleMsgMonList.Count;
                        if (monCnt > 0)
                        {
                            int opeCnt = this.m_teleMsgPc.m_teleMsgMonList[monCnt - 1].m_teleMsgOpeList.Count;
                            if (opeCnt > 0)
                            {
                                this.m_teleMsgPc.m_teleMsgMonList[monCnt - 1].m_teleMsgOpeList[opeCnt - 1].m_opeValueDic["Value"] = value;
                            }
                        }
                    }
                    else if (key == "MAXVALUE")
                    {
                        int monCnt = this.m_teleMsgPc.m_teleMsgMonList.Count;
                        if (monCnt > 0)
                        {
                            int opeCnt = this.m_teleMsgPc.m_teleMsgMonList[monCnt - 1].m_teleMsgOpeList.Count;
                            if (opeCnt > 0)
                            {
                                this.m_teleMsgPc.m_teleMsgMonList[monCnt - 1].m_teleMsgOpeList[opeCnt - 1].m_opeValueDic["MaxValue"] = value;
                            }
                        }
                    }
                    else if (key == "MINVALUE")
                    {
                        int monCnt = this.m_teleMsgPc.m_teleMsgMonList.Count;
                        if (monCnt > 0)
                        {
                            int opeCnt = this.m_teleMsgPc.m_teleMsgMonList[monCnt - 1].m_teleMsgOpeList.Count;
                            if (opeCnt > 0)
                            {
                                this.m_teleMsgPc.m_teleMsgMonList[monCnt - 1].m_teleMsgOpeList[opeCnt - 1].m_opeValueDic["MinValue"] = value;
                            }
                        }
                    }
                    else if (key == "MANUFACTUREID")
                    {
                        // The wire key MANUFACTUREID is stored under "Manufacture", matching the
                        // key generateMsg reads.
                        int monCnt = this.m_teleMsgPc.m_teleMsgMonList.Count;
                        if (monCnt > 0)
                        {
                            this.m_teleMsgPc.m_teleMsgMonList[monCnt - 1].m_monValueDic["Manufacture"] = value;
                        }
                    }
                    else if (key == "STDDDCSUPFLG")
                    {
                        int monCnt = this.m_teleMsgPc.m_teleMsgMonList.Count;
                        if (monCnt > 0)
                        {
                            this.m_teleMsgPc.m_teleMsgMonList[monCnt - 1].m_monValueDic["StdDDCSupFlg"] = value;
                        }
                    }
                    else if (key == "EXTDDCSUPFLG")
                    {
                        int monCnt = this.m_teleMsgPc.m_teleMsgMonList.Count;
                        if (monCnt > 0)
                        {
                            this.m_teleMsgPc.m_teleMsgMonList[monCnt - 1].m_monValueDic["ExtDDCSupFlg"] = value;
                        }
                    }
                }

                // Returns true for any well-framed message, even one with no pairs ("EEVN13||END")
                // or only unknown keys, which are ignored; callers must check that the fields they
                // need are set.
                isSuccessInterpret = true;
            }

            return isSuccessInterpret;
        }
        #endregion
    }
}
