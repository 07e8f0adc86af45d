/*
 * Holds the resident application's settings in memory and moves them to and from an XML file under
 * the common application data folder. The constructor and loadFile both reset every value to the
 * defaults in init. loadFile then overwrites only the values whose elements are found and pass
 * their checks, so a missing or rejected entry falls back to its default. saveFile writes every
 * value back in groups named Network, Schedule, PowerReduction and ColumnList inside a ConfigData
 * root, and retries when it hits IO errors. Both methods take the same lock, so only one load or
 * save runs at a time on an instance, while the properties read and write their fields without
 * locking.
 */
using System;
using System.Windows.Forms;

using System.Xml;

using System.Threading;

using IxvoDor.SysLogger;

using IxvoDor.Properties;

using System.IO;

using System.Text;




namespace IxvoDor
{
    /// <summary>常駐アプリケーションの設定データクラスです。</summary>
    class ConfData
    {
        /// <summary>ロックオブジェクト</summary>
        private object lockObject = new object();

        /// <summary>送受信ポート番号一緒フラグ</summary>
        private bool bSamePort;
        /// <summary>送受信ポート番号一緒フラグ</summary>
        public bool m_bSamePort
        {
            // Setting this flag does not change m_nSvrPort or m_nCltPort; the class stores the
            // flag and the two port numbers independently and never makes them match.
            get { return bSamePort; }
            set { bSamePort = value; }
        }

        /// <summary>ＷＯＬ送信ポート番号</summary>
        private int nSvrPort;
        /// <summary>ＷＯＬ送信ポート番号</summary>
        public int m_nSvrPort
        {
            // loadFile keeps a file value here only if it parses and lies in 0 through 65535; the
            // setter accepts any int, and saveFile writes whatever is set.
            get { return nSvrPort; }
            set { nSvrPort = value; }
        }

        /// <summary>受信ポート番号</summary>
        private int nCltPort;
        /// <summary>受信ポート番号</summary>
        public int m_nCltPort
        {
            // Same range rule as m_nSvrPort when loaded (0 through 65535); the setter itself does
            // no checking.
            get { return nCltPort; }
            set { nCltPort = value; }
        }

        /// <summary>
        /// ＷＯＬ送信スレッド数
        /// </summary>
        private int nSendThreadNum;
        /// <summary>
        /// ＷＯＬ送信スレッド数
        /// </summary>
        public int m_nSendThreadNum
        {
            // loadFile accepts any non-negative value, including 0; the default is 5.
            get { return nSendThreadNum; }
            set { nSendThreadNum = value; }
        }

        /// <summary>
        /// 各機能のタイムアウト延長時間
        /// </summary>
        private int nTimeoutExtend;
        /// <summary>
        /// 各機能のタイムアウト延長時間
        /// </summary>
        public int m_nTimeoutExtend
        {
            // Defaults to 0; loadFile rejects negative values and keeps the default instead.
            get { return nTimeoutExtend; }
            set { nTimeoutExtend = value; }
        }
        
        /// <summary>
        /// 応答中判定リトライ数
        /// </summary>
        private int nCheckDataAvailableRetryNum;
        /// <summary>
        /// 応答中判定リトライ数
        /// </summary>
        public int m_nCheckDataAvailableRetryNum
        {
            // Defaults to 9; loadFile accepts 0 and above.
            get { return nCheckDataAvailableRetryNum; }
            set { nCheckDataAvailableRetryNum = value; }
        }

        /// <summary>
        /// 応答中判定リトライ間隔
        /// </summary>
        private int nCheckDataAvailableRetryInterval;
        /// <summary>
        /// 応答中判定リトライ間隔
        /// </summary>
        public int m_nCheckDataAvailableRetryInterval
        {
            // Defaults to 200; loadFile accepts 0 and above.
            get { return nCheckDataAvailableRetryInterval; }
            set { nCheckDataAvailableRetryInterval = value; }
        }

        /// <summary>
        /// １度に通信するデータの上限文字列長
        /// </summary>
        private int nStringLengthReadOneTime;
        /// <summary>
        /// １度に通信するデータの上限文字列長
        /// </summary>
        public int m_nStringLengthReadOneTime
        {
            // Unlike the other counts, loadFile rejects 0 as well as negatives here, so a loaded
            // value is at least 1; the setter has no such check.
            get { return nStringLengthReadOneTime; }
            set { nStringLengthReadOneTime = value; }
        }

        /// <summary>
        /// スケジュール同時制御最大台数
        /// </summary>
        private int nScheduleMaxNum;
        /// <summary>
        /// スケジュール同時制御最大台数
        /// </summary>
        public int m_nScheduleMaxNum
        {
            // Stored as MaxNum inside the Schedule group; defaults to 20 and loadFile accepts 0
            // and above.
            get { return nScheduleMaxNum; }
            set { nScheduleMaxNum = value; }
        }

        /// <summary>
        /// Working設定時間
        /// </summary>
        private int nWorkingTime;
        /// <summary>
        /// Working設定時間
        /// </summary>
        public int m_nWorkingTime
        {
            // Stored as WorkingTime inside the PowerReduction group; defaults to 10 and loadFile
            // accepts 0 and above.
            get { return nWorkingTime; }
            set { nWorkingTime = value; }
        }

        /// <summary>
        /// ドメイン/ワークグループ列の表示/非表示
        /// </summary>
        private bool bDomainWorkgroup;
        /// <summary>
        /// ドメイン/ワークグループ列の表示/非表示
        /// </summary>
        public bool m_bDomainWorkgroup
        {
            // This flag and the column flags after it default to true and are saved under
            // ColumnList; loadFile sets each one to true only for the exact text True.
            get { return bDomainWorkgroup; }
            set { bDomainWorkgroup = value; }
        }

        /// <summary>
        /// Location列の表示/非表示
        /// </summary>
        private bool bLocation;
        /// <summary>
        /// Location列の表示/非表示
        /// </summary>
        public bool m_bLocation
        {
            get { return bLocation; }
            set { bLocation = value; }
        }

        /// <summary>
        /// Asset Tag No.列の表示/非表示
        /// </summary>
        private bool bAssetTagNo;
        /// <summary>
        /// Asset Tag No.列の表示/非表示
        /// </summary>
        public bool m_bAssetTagNo
        {
            get { return bAssetTagNo; }
            set { bAssetTagNo = value; }
        }

        /// <summary>
        /// Usage time列の表示/非表示
        /// </summary>
        private bool bUsageTime;
        /// <summary>
        /// Usage time列の表示/非表示
        /// </summary>
        public bool m_bUsageTime
        {
            get { return bUsageTime; }
            set { bUsageTime = value; }
        }

        /// <summary>
        /// Suggested time replacement列の表示/非表示
        /// </summary>
        private bool bSuggestedTimeReplacement;
        /// <summary>
        /// Suggested time replacement列の表示/非表示
        /// </summary>
        public bool m_bSuggestedTimeReplacement
        {
            get { return bSuggestedTimeReplacement; }
            set { bSuggestedTimeReplacement = value; }
        }

        /// <summary>
        /// Monitor power列の表示/非表示
        /// </summary>
        private bool bMonitorPower;
        /// <summary>
        /// Monitor power列の表示/非表示
        /// </summary>
        public bool m_bMonitorPower
        {
            get { return bMonitorPower; }
            set { bMonitorPower = value; }
        }

        /// <summary>
        /// Auto EcoView列の表示/非表示
        /// </summary>
        private bool bAutoEcoView;
        /// <summary>
        /// Auto EcoView列の表示/非表示
        /// </summary>
        public bool m_bAutoEcoView
        {
            get { return bAutoEcoView; }
            set { bAutoEcoView = value; }
        }

        /// <summary>
        /// Brightness列の表示/非表示
        /// </summary>
        private bool bBrightness;
        /// <summary>
        /// Brightness列の表示/非表示
        /// </summary>
        public bool m_bBrightness
        {
            get { return bBrightness; }
            set { bBrightness = value; }
        }

        /// <summary>
        /// PC state列の表示/非表示
        /// </summary>
        private bool bPcState;
        /// <summary>
        /// PC state列の表示/非表示
        /// </summary>
        public bool m_bPcState
        {
            get { return bPcState; }
            set { bPcState = value; }
        }

        /// <summary>
        /// Keylock列の表示/非表示
        /// </summary>
        private bool bKeylock;
        /// <summary>
        /// Keylock列の表示/非表示
        /// </summary>
        public bool m_bKeylock
        {
            get { return bKeylock; }
            set { bKeylock = value; }
        }




        /// <summary>コンストラクタ</summary>
        public ConfData()
        {
            // Fills every field with its default, so a new instance can be used before any file is
            // read.
            init();
        }

        /// <summary>初期化する</summary>
        private void init()
        {
            // loadFile calls this first, so a reload discards every value set through the
            // properties since the last load.
            m_bSamePort = true;
            // Both ports start at 3700, the same number WOL uses as its fixed UDP destination
            // port.
            m_nSvrPort = 3700;
            m_nCltPort = 3700;
            m_nSendThreadNum = 5;
            m_nTimeoutExtend = 0;
            m_nCheckDataAvailableRetryNum = 9;
            m_nCheckDataAvailableRetryInterval = 200;
            m_nStringLengthReadOneTime = 200;
            m_nScheduleMaxNum = 20;
            m_nWorkingTime = 10;
            // Every column flag starts true, so a file without a ColumnList section shows all
            // columns.
            m_bDomainWorkgroup = true;
            m_bLocation = true;
            m_bAssetTagNo = true;
            m_bUsageTime = true;
            m_bSuggestedTimeReplacement = true;
            m_bMonitorPower = true;
            m_bAutoEcoView = true;
            m_bBrightness = true;
            m_bPcState = true;
            m_bKeylock = true;
        }

        /// <summary>設定ファイル読み込み</summary>
        public bool loadFile()
        {
            bool bResult = false;
            lock (lockObject)
            {
                // Resetting before parsing means a setting missing from the file ends at its
                // default rather than at a value from an earlier load or a setter call.
                init();

                // 設定ファイルパス名作成
                string strPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/" + Resources.strCompanyName + "/" + Resources.strAplName + "/";

                // The file path is CommonApplicationData/company/application/ followed by
                // Resources.strRelPathConf, the same path that saveFile writes to.
                using (XmlTextReader reader = new XmlTextReader(strPath + Resources.strRelPathConf))
                {
                    // With no resolver, the reader does not fetch external resources, such as a
                    // DTD, that the file refers to.
                    reader.XmlResolver = null;
                    try
                    {
                        // Walks every node in document order and matches elements by local name
                        // alone, whatever their parent, so an element is read at any depth and, if
                        // it appears twice, the later value wins.
                        while (reader.Read())
                        {
                            // Only start elements carry settings: Network and Schedule match empty
                            // branches, and PowerReduction and ColumnList match none, so reading
                            // just continues into their children.
                            if (reader.NodeType == XmlNodeType.Element)
                            {
                                // ネットワーク情報
                                if (reader.LocalName == "Network")
                                {
                                }
                                // 送受信ポート番号一緒フラグ
                                else if (reader.LocalName == "UseSamePort")
                                {
                                    // ReadString returns the element's text content; the
                                    // comparison with bool.TrueString is exact and case-sensitive,
                                    // so True turns the flag on while true, 1, blank or any other
                                    // text turns it off; bool.ToString in saveFile writes True or
                                    // False, which round-trips.
                                    string strWork = reader.ReadString();
                                    if (strWork == bool.TrueString)
                                    {
                                        m_bSamePort = true;
                                    }
                                    else
                                    {
                                        m_bSamePort = false;
                                    }
                                }
                                // ＷＯＬ送信ポート番号
                                else if (reader.LocalName == "ServerPort")
                                {
                                    // Text that does not parse (letters, blank, or beyond int
                                    // range) or a number outside 0 through 65535 is ignored; for
                                    // example 70000 keeps the default 3700, while 8080 is taken.
                                    string strWork = reader.ReadString();
                                    int nWork = 0;
                                    if (int.TryParse(strWork, out nWork))
                                    {
                                        if (nWork >= 0 && nWork <= 65535)
                                        {
                                            m_nSvrPort = nWork;
                                        }
                                    }
                                }
                                // 受信ポート番号
                                else if (reader.LocalName == "ClientPort")
                                {
                                    // Same checks as ServerPort; this value is read regardless of
                                    // UseSamePort, so the file can hold two different ports even
                                    // when the flag is True.
                                    string strWork = reader.ReadString();
                                    int nWork = 0;
                                    if (int.TryParse(strWork, out nWork))
                                    {
                                        if (nWork >= 0 && nWork <= 65535)
                                        {
                                            m_nCltPort = nWork;
                                        }
                                    }
                                }
                                // ＷＯＬスレッド数
                                else if (reader.LocalName == "SendThreadNum")
                                {
                                    // Non-negative values are accepted, so 0 is kept, while -1 or
                                    // unparsable text leaves the default 5.
                                    string strWork = reader.ReadString();
                                    int nWork = 0;
                                    if (int.TryParse(strWork, out nWork))
                                    {
                                        if (nWork >= 0)
                                        {
                                            m_nSendThreadNum = nWork;
                                        }
                                    }
                                }
                                // 各機能のタイムアウト延長時間
                                else if (reader.LocalName == "TimeoutExtend")
                                {
                                    // A negative or unparsable value leaves the default 0.
                                    string strWork = reader.ReadString();
                                    int nWork = 0;
                                    if (int.TryParse(strWork, out nWork))
                                    {
                                        if (nWork >= 0)
                                        {
                                            m_nTimeoutExtend = nWork;
                                        }
                                    }
                                }
                                // 応答中判定リトライ数
                                else if (reader.LocalName == "CheckDataAvailableRetryNum")
                                {
                                    // A negative or unparsable value leaves the default 9.
                                    string strWork = reader.ReadString();
                                    int nWork = 0;
                                    if (int.TryParse(strWork, out nWork))
                                    {
                                        if (nWork >= 0)
                                        {
                                            m_nCheckDataAvailableRetryNum = nWork;
                                        }
                                    }
                                }
                                // 応答中判定リトライ間隔
                                else if (reader.LocalName == "CheckDataAvailableRetryInterval")
                                {
                                    // A negative or unparsable value leaves the default 200.
                                    string strWork = reader.ReadString();
                                    int nWork = 0;
                                    if (int.TryParse(strWork, out nWork))
                                    {
                                        if (nWork >= 0)
                                        {
                                            m_nCheckDataAvailableRetryInterval = nWork;
                                        }
                                    }
                                }
                                // １度に通信するデータの上限文字列長
                                else if (reader.LocalName == "StringLengthReadOneTime")
                                {
                                    // Requires a strictly positive value: 0 leaves the default
                                    // 200, while 1 is accepted.
                                    string strWork = reader.ReadString();
                                    int nWork = 0;
                                    if (int.TryParse(strWork, out nWork))
                                    {
                                        if (nWork > 0)
                                        {
                                            m_nStringLengthReadOneTime = nWork;
                                        }
                                    }
                                }
                                // スケジュール設定
                                else if (reader.LocalName == "Schedule")
                                {
                                }
                                // スケジュール設定 同時制御可能最大モニタ数
                                else if (reader.LocalName == "MaxNum")
                                {
                                    // MaxNum is recognised by its name only, so it is read whether
                                    // or not it sits inside Schedule; a negative or unparsable
                                    // value keeps the default 20.
                                    string strWork = reader.ReadString();
                                    int nWork = 0;
                                    if (int.TryParse(strWork, out nWork))
                                    {
                                        if (nWork >= 0)
                                        {
                                            m_nScheduleMaxNum = nWork;
                                        }
                                    }
                                }
                                // パワーリダクション設定
                                else if (reader.LocalName == "WorkingTime")
                                {
                                    // WorkingTime sits under PowerReduction in saved files, but
                                    // that nesting is not checked here; non-negative values
                                    // replace the default 10.
                                    string strWork = reader.ReadString();
                                    int nWork = 0;
                                    if (int.TryParse(strWork, out nWork))
                                    {
                                        if (nWork >= 0)
                                        {
                                            m_nWorkingTime = nWork;
                                        }
                                    }
                                }
                                // 列表示/非表示 ドメイン名/ワークグループ名
                                else if (reader.LocalName == "DomainWorkgroup")
                                {
                                    // Each column flag from here on follows the same rule as
                                    // UseSamePort: exactly True shows the column, any other text
                                    // hides it, and an absent element leaves it at the default
                                    // true.
                                    string strWork = reader.ReadString();
                                    if (strWork == bool.TrueString)
                                    {
                                        m_bDomainWorkgroup = true;
                                    }
                                    else
                                    {
                                        m_bDomainWorkgroup = false;
                                    }
                                }
                                // 列表示/非表示 場所
                                else if (reader.LocalName == "Location")
                                {
                                    string strWork = reader.ReadString();
                                    if (strWork == bool.TrueString)
                                    {
                                        m_bLocation = true;
                                    }
                                    else
                                    {
                                        m_bLocation = false;
                                    }
                                }
                                // 列表示/非表示 Asset Tag No.
                                else if (reader.LocalName == "AssetTagNo")
                                {
                                    string strWork = reader.ReadString();
                                    if (strWork == bool.TrueString)
                                    {
                                        m_bAssetTagNo = true;
                                    }
                                    else
                                    {
                                        m_bAssetTagNo = false;
                                    }
                                }
                                // 列表示/非表示 使用時間
                                else if (reader.LocalName == "UsageTime")
                                {
                                    string strWork = reader.ReadString();
                                    if (strWork == bool.TrueString)
                                    {
                                        m_bUsageTime = true;
                                    }
                                    else
                                    {
                                        m_bUsageTime = false;
                                    }
                                }
                                // 列表示/非表示 推奨交換年
                                else if (reader.LocalName == "SuggestedTimeReplacement")
                                {
                                    string strWork = reader.ReadString();
                                    if (strWork == bool.TrueString)
                                    {
                                        m_bSuggestedTimeReplacement = true;
                                    }
                                    else
                                    {
                                        m_bSuggestedTimeReplacement = false;
                                    }
                                }
                                // 列表示/非表示 モニタの電源
                                else if (reader.LocalName == "MonitorPower")
                                {
                                    string strWork = reader.ReadString();
                                    if (strWork == bool.TrueString)
                                    {
                                        m_bMonitorPower = true;
                                    }
                                    else
                                    {
                                        m_bMonitorPower = false;
                                    }
                                }
                                // 列表示/非表示 Auto ECO View
                                else if (reader.LocalName == "AutoEcoView")
                                {
                                    string strWork = reader.ReadString();
                                    if (strWork == bool.TrueString)
                                    {
                                        m_bAutoEcoView = true;
                                    }
                                    else
                                    {
                                        m_bAutoEcoView = false;
                                    }
                                }
                                // 列表示/非表示 モニタの明るさ
                                else if (reader.LocalName == "Brightness")
                                {
                                    string strWork = reader.ReadString();
                                    if (strWork == bool.TrueString)
                                    {
                                        m_bBrightness = true;
                                    }
                                    else
                                    {
                                        m_bBrightness = false;
                                    }
                                }
                                // 列表示/非表示 PCの状態
                                else if (reader.LocalName == "PcState")
                                {
                                    string strWork = reader.ReadString();
                                    if (strWork == bool.TrueString)
                                    {
                                        m_bPcState = true;
                                    }
                                    else
                                    {
                                        m_bPcState = false;
                                    }
                                }
                                // 列表示/非表示 キーロック
                                else if (reader.LocalName == "Keylock")
                                {
                                    string strWork = reader.ReadString();
                                    if (strWork == bool.TrueString)
                                    {
                                        m_bKeylock = true;
                                    }
                                    else
                                    {
                                        m_bKeylock = false;
                                    }
                                }

                            }
                            else if (reader.NodeType == XmlNodeType.EndElement)
                            {
                                // End tags need no action, since the reader keeps no record of
                                // which group it is inside.
                                if (reader.LocalName == "Network")
                                {
                                }
                                else if (reader.LocalName == "Schedule")
                                {
                                }
                            }
                        }

                        // Reached only when the whole document was read without an exception.
                        bResult = true;
                    }
                    // Fileが見つからない場合
                    catch (FileNotFoundException e)
                    {
                        // A missing file is caught before the general handler: its message is
                        // logged and shown in an error box, then LibLog.quitApl is called and the
                        // result stays false.
                        LibLog.logger.Info(e.Message);

                        MessageBox.Show(e.Message, Resources.strMsgTitleErr, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        //常駐プログラム終了
                        LibLog.quitApl();
                    }
                    catch (Exception e)
                    {
                        // Any other failure, such as malformed XML, is only logged before
                        // LibLog.quitApl; values assigned before the error stay set on this
                        // instance even though the result is false.
                        LibLog.logger.Info(e.Message);

                        //下記はXMLファイルの入力値異常などがない限り発生しない。発生した場合異常のため常駐アプリを終了
                        LibLog.quitApl();
                    }
                }
            }

            // True only when the entire file was parsed; either catch leaves it false.
            return bResult;
        }

        /// <summary>設定ファイル保存</summary>
        public bool saveFile()
        {
            // Stays false unless a complete document was written on one of the attempts.
            bool bResult = false;

            // This is the same lock as loadFile and it is held through the retry sleeps, so a load
            // on this instance waits for the whole save, retries included.
            lock (lockObject)
            {

                // Up to five attempts; only an IOException raised outside the inner try, when the
                // file is created or when it is closed as the using block ends, leads to another
                // attempt.
                for (int nCnt = 0; nCnt < 5; nCnt++)
                {
                    try
                    {
                        // 設定ファイルパス名作成
                        string strPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/" + Resources.strCompanyName + "/" + Resources.strAplName + "/";

                        // 設定ファイルに書き込む
                        using (XmlTextWriter writer = new XmlTextWriter(strPath + Resources.strRelPathConf, Encoding.UTF8))
                        {
                            // The writer created above replaces any existing file at that path and
                            // encodes it as UTF-8; an exception thrown while writing is handled by
                            // the inner catch and is not retried.
                            try
                            {
                                // Indented output, four indent characters per level, keeps the
                                // file readable by hand; loadFile passes over the whitespace nodes
                                // this adds.
                                writer.Formatting = Formatting.Indented;
                                writer.Indentation = 4;
                                writer.WriteStartDocument();                    // XMLの根元を作る
                                writer.WriteStartElement("ConfigData");         // 根元に<ConfigData>タグを挿入する
                                
                                // Element names written here must match the names loadFile
                                // compares against, and because loadFile ignores grouping, no name
                                // may be reused in two groups.
                                writer.WriteStartElement("Network");            // ネットワーク情報
                                // Booleans are written with ToString, giving True or False, the
                                // exact form loadFile tests for.
                                string strWork = m_bSamePort.ToString();
                                writer.WriteElementString("UseSamePort", strWork);
                                // Integers are written as plain decimal text, which loadFile
                                // parses back with int.TryParse and range-checks.
                                strWork = m_nSvrPort.ToString();
                                writer.WriteElementString("ServerPort", strWork);
                                strWork = m_nCltPort.ToString();
                                writer.WriteElementString("ClientPort", strWork);
                                strWork = m_nSendThreadNum.ToString();
                                writer.WriteElementString("SendThreadNum", strWork);
                                strWork = m_nTimeoutExtend.ToString();
                                writer.WriteElementString("TimeoutExtend", strWork);
                                strWork = m_nCheckDataAvailableRetryNum.ToString();
                                writer.WriteElementString("CheckDataAvailableRetryNum", strWork);
                                strWork = m_nCheckDataAvailableRetryInterval.ToString();
                                writer.WriteElementString("CheckDataAvailableRetryInterval", strWork);
                                strWork = m_nStringLengthReadOneTime.ToString();
                                writer.WriteElementString("StringLengthReadOneTime", strWork);
                                // Closes Network; each group must be closed before the next one is
                                // opened so that the elements nest as loadFile's reader walks
                                // them.
                                writer.WriteEndElement();
                                
                                writer.WriteStartElement("Schedule");           // スケジュール設定
                                strWork = m_nScheduleMaxNum.ToString();
                                writer.WriteElementString("MaxNum", strWork);        // スケジュール設定 同時制御可能最大モニタ数
                                writer.WriteEndElement();
                                
                                writer.WriteStartElement("PowerReduction");     // パワーリダクション設定
                                strWork = m_nWorkingTime.ToString();
                                writer.WriteElementString("WorkingTime", strWork);
                                writer.WriteEndElement();

                                writer.WriteStartElement("ColumnList");         // 列表示/非表示
                                strWork = m_bDomainWorkgroup.ToString();
                                writer.WriteElementString("DomainWorkgroup", strWork);// ドメイン名/ワークグループ名
                                strWork = m_bLocation.ToString();
                                writer.WriteElementString("Location", strWork);       // 場所
                                strWork = m_bAssetTagNo.ToString();
                                writer.WriteElementString("AssetTagNo", strWork);     // Asset Tag No.
                                strWork = m_bUsageTime.ToString();
                                writer.WriteElementString("UsageTime", strWork);      // 使用時間
                                strWork = m_bSuggestedTimeReplacement.ToString();
                                writer.WriteElementString("SuggestedTimeReplacement", strWork);  // 推奨交換年
                                strWork = m_bMonitorPower.ToString();
                                writer.WriteElementString("MonitorPower", strWork); //モニタの電源
                                strWork = m_bAutoEcoView.ToString();
                                writer.WriteElementString("AutoEcoView", strWork);    // Auto ECO View
                                strWork = m_bBrightness.ToString();
                                writer.WriteElementString("Brightness", strWork);     // モニタの明るさ
                                strWork = m_bPcState.ToString();
                                writer.WriteElementString("PcState", strWork);        // PCの状態
                                strWork = m_bKeylock.ToString();
                                writer.WriteElementString("Keylock", strWork);        // キーロック
                                writer.WriteEndElement();
                                
                                // Closes the ConfigData root; WriteEndDocument then closes
                                // anything still left open.
                                writer.WriteEndElement();
                                writer.WriteEndDocument();

                                // The break leaves the retry loop, and the using block then
                                // disposes the writer, which closes the file.
                                bResult = true;
                                break;
                            }
                            catch (Exception e)
                            {
                                // A failure while writing is logged and LibLog.quitApl is called
                                // instead of sleeping and retrying; bResult stays false.
                                LibLog.logger.Info(e.Message);
                                //常駐プログラム終了
                                LibLog.quitApl();
                            }
                        }
                    }
                    // Fileが見つからない場合
                    catch (IOException e)
                    {
                        // Logged on every failed attempt, not only the last.
                        LibLog.logger.Info(e.Message);

                        // Attempts 0 through 3 sleep 200 ms and try again, adding at most 800 ms
                        // in all; the fifth failure shows the message and calls LibLog.quitApl.
                        if (nCnt < 4)
                        {
                            //200ms休止して再度リトライ
                            Thread.Sleep(200);
                        }
                        else
                        {
                            MessageBox.Show(e.Message, Resources.strMsgTitleErr, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            //常駐プログラム終了
                            LibLog.quitApl();
                       }
                    }
                }

            }

            // False if every attempt failed or the writing itself threw.
            return bResult;
        }
    }
}
