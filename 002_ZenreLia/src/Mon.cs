/*
 * Holds the state of one monitor, plus the DDC/CI and EDID routines that fill and use that state.
 * getCapa reads the capability string into m_strCapa, and getSupVcp parses it into m_supVcpDic.
 * getExCapa reads a second string through paged block reads, and getSupPageVcp parses it into
 * m_supPageVcpDic. The private getValue, getStrValue and setValue check those tables before any
 * device call, so the parse methods must run first or the checks fail and nothing is sent. The one
 * exception is the extended capability read, which skips its check. Paged calls take a per-page
 * mutex through LibDdcci unless the caller omits it. getEdid loads m_bEdid, which the EDID-based
 * serial, model and manufacturer helpers then decode.
 */
namespace ZenreLia
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// Marked serializable, so serializing an instance also walks the nested RECT, the
    /// dictionaries, the EDID array and the OpeData instance, and each of those types must be
    /// serializable as well.
    /// </summary>
    [Serializable]
    public class Mon
    {
        public IntPtr m_hMon
        {
            get { return hMon; }
            set { hMon = value; }
        }
        private IntPtr hMon;

        /// <summary>
        /// Display device name; the three-argument isEvsatorMon compares it with the names returned
        /// by monitor enumeration.
        /// </summary>
        public String m_strDeviceName
        {
            get { return strDeviceName; }
            set { strDeviceName = value; }
        }
        private String strDeviceName;

        public bool m_bDdcciExSup
        {
            get { return bDdcciExSup; }
            set { bDdcciExSup = value; }
        }
        private bool bDdcciExSup;

        /// <summary>
        /// Physical monitor handle passed to every LibDdcci capability, VCP get/set and mutex call
        /// made by this class.
        /// </summary>
        public IntPtr m_hPhsMon
        {
            get { return hPhsMon; }
            set { hPhsMon = value; }
        }
        private IntPtr hPhsMon;

        public UInt32 m_hUsbMon
        {
            get { return hUsbMon; }
            set { hUsbMon = value; }
        }
        private UInt32 hUsbMon;

        public String m_strDesc
        {
            get { return strDesc; }
            set { strDesc = value; }
        }
        private String strDesc;

        /// <summary>
        /// Raw capability string stored by getCapa; getSupVcp parses it, and an empty value makes
        /// that parse return false.
        /// </summary>
        public String m_strCapa
        {
            get { return strCapa; }
            set { strCapa = value; }
        }
        private String strCapa;

        /// <summary>
        /// Extended capability text that getExCapa decodes from the bytes returned by getStrValue;
        /// getSupPageVcp parses it into m_supPageVcpDic.
        /// </summary>
        public String m_strExCapa
        {
            get { return strExCapa; }
            set { strExCapa = value; }
        }
        private String strExCapa;

        /// <summary>
        /// Model text, set by getModelName, getProductNameEDIDDetailedTimingBlock or
        /// getProductCodeFromEDID.
        /// </summary>
        public String m_strModelName
        {
            get { return strModelName; }
            set { strModelName = value; }
        }
        private String strModelName;

        /// <summary>
        /// Serial text, set by getSerialNo from DDC/CI or by the EDID helpers, which may also reset
        /// it to empty.
        /// </summary>
        public String m_strSerialNo
        {
            get { return strSerialNo; }
            set { strSerialNo = value; }
        }
        private String strSerialNo;

        /// <summary>
        /// Standard VCP codes the monitor reports, each mapped to the values allowed for writing.
        /// An empty list means the code was listed with no value list, and the checks then accept
        /// any value. A missing key means the code is unsupported.
        /// </summary>
        public Dictionary<byte, List<uint>> m_supVcpDic
        {
            get { return supVcpDic; }
            set { supVcpDic = value; }
        }
        private Dictionary<byte, List<uint>> supVcpDic;

        /// <summary>
        /// Extended support table keyed by page and code. KeyValuePair is a struct, so a lookup
        /// with a newly built key compares both parts by value. An empty list means any value may
        /// be written.
        /// </summary>
        public Dictionary<KeyValuePair<UInt16, byte>, List<uint>> m_supPageVcpDic
        {
            get { return supPageVcpDic; }
            set { supPageVcpDic = value; }
        }
        private Dictionary<KeyValuePair<UInt16, byte>, List<uint>> supPageVcpDic;

        public OpeData m_opeData
        {
            get { return opeData; }
            set { opeData = value; }
        }
        private OpeData opeData;

        public bool m_bDdcciStdSup
        {
            get { return bDdcciStdSup; }
            set { bDdcciStdSup = value; }
        }
        private bool bDdcciStdSup;

        /// <summary>
        /// EDID bytes filled by getEdid; the decoders read fixed offsets up to 249, inside the 256
        /// bytes allocated by init.
        /// </summary>
        public byte[] m_bEdid
        {
            get { return bEdid; }
            set { bEdid = value; }
        }
        private byte[] bEdid;

        /// <summary>
        /// Three-letter manufacturer code that getManufactureID decodes from EDID bytes 8 and 9.
        /// </summary>
        public String m_strManufactureID
        {
            get { return strManufactureID; }
            set { strManufactureID = value; }
        }
        private String strManufactureID;

        public bool m_bUnsupportDDCCIMonitor
        {
            get { return bUnsupportDDCCIMonitor; }
            set { bUnsupportDDCCIMonitor = value; }
        }
        private bool bUnsupportDDCCIMonitor;

        public RECT m_rectMon
        {
            get { return rectMon; }
            set { rectMon = value; }
        }
        private RECT rectMon;

        /// <summary>
        /// Key passed to LibDdcci.GetEdidData by getEdid to locate this monitor's EDID.
        /// </summary>
        public String m_strDeviceKey
        {
            get { return strDeviceKey; }
            set { strDeviceKey = value; }
        }
        private String strDeviceKey;

        /// <summary>
        /// 256 bytes hold the 128-byte base EDID block plus one 128-byte extension block; the
        /// descriptor scans read the extension when byte 126 is non-zero.
        /// </summary>
        private const int edidSize = 256;

        /// <summary>
        /// Delegates to init, so a new instance starts with no null strings, collections or arrays.
        /// </summary>
        public Mon()
        {
            this.init();
        }

        /// <summary>
        /// Strings start as string.Empty because getSupVcp and getSupPageVcp compare their source
        /// text with it. The dictionaries start empty, so every support check returns false until
        /// the parse methods run. m_bEdid starts zero-filled, so a decoder run before getEdid sees
        /// zeros; getManufactureID then yields "@@@".
        /// </summary>
        private void init()
        {
            this.m_hMon = IntPtr.Zero;
            this.m_strDeviceName = string.Empty;
            this.m_bDdcciExSup = false;
            this.m_hPhsMon = IntPtr.Zero;
            this.m_hUsbMon = 0;
            this.m_strDesc = string.Empty;
            this.m_strCapa = string.Empty;
            this.m_strExCapa = string.Empty;
            this.m_strModelName = string.Empty;
            this.m_strSerialNo = string.Empty;
            this.m_supVcpDic = new Dictionary<byte, List<uint>>();
            this.m_supPageVcpDic = new Dictionary<KeyValuePair<UInt16, byte>, List<uint>>();
            this.m_opeData = new OpeData();

            this.bEdid = new byte[edidSize];
            this.m_bDdcciStdSup = false;
            this.m_strManufactureID = string.Empty;
            this.m_bUnsupportDDCCIMonitor = false;
            this.m_rectMon = new RECT(0, 0, 0, 0);
            this.m_strDeviceKey = string.Empty;
        }

        /// <summary>
        /// Returns true when enumeration finds a monitor whose name equals the device name of entry
        /// nMonIdx in the shared Content monitor list, not this instance's own name. nMonIdx must
        /// be a valid index into that list.
        /// </summary>
        public bool isEvsatorMon(int nMonIdx, bool bRetry)
        {
            bool bRes = false;

            // Without retry one enumeration runs. With retry up to five run, 200 ms apart,
            // stopping as soon as at least one monitor is found.
            int nTryNum = 1;
            int nTryInterval = 0;
            if (bRetry)
            {
                nTryNum = 5;
                nTryInterval = 200;
            }

            int nMonNum = 0;
            for (int i = 0; i < nTryNum; i++)
            {
                // The count from this call bounds the lookups below; if it stays 0 the lookup loop
                // is skipped and the method returns false.
                LibMonInfo.EmSUCCEEDED(LibMonInfo.EncFindMonitors(ref nMonNum, LibMonInfo.ENC_FM_FLG.ENC_FM_EIZOONLY));

                if (nMonNum > 0)
                {
                    break;
                }

                System.Threading.Thread.Sleep(nTryInterval);
            }

            for (int i = 0; i < nMonNum; i++)
            {
                // Each index from 0 to nMonNum - 1 is queried by index, and the first name match
                // ends the search.
                LibMonInfo.ENCMONINFO encMonInfo = new LibMonInfo.ENCMONINFO();

                LibMonInfo.EmSUCCEEDED(LibMonInfo.EncGetMonitorInfo(i, ref encMonInfo, LibMonInfo.ENC_GMI_FLG.ENC_GMI_INDEX));

                if (encMonInfo.DeviceName == Content.m_inst.m_pc.m_monList[nMonIdx].m_strDeviceName)
                {
                    bRes = true;
                    break;
                }
            }

            return bRes;
        }

        /// <summary>
        /// Uses the same enumeration and retry as the other overload but matches this instance's
        /// m_strDeviceName. On a match it copies the entry's Serial and Product into serial and
        /// model; with no match both arguments stay unchanged.
        /// </summary>
        public bool isEvsatorMon(bool bRetry, ref string serial, ref string model)
        {
            bool bRes = false;

            int nTryNum = 1;
            int nTryInterval = 0;
            if (bRetry)
            {
                nTryNum = 5;
                nTryInterval = 200;
            }

            int nMonNum = 0;
            for (int i = 0; i < nTryNum; i++)
            {
                LibMonInfo.EmSUCCEEDED(LibMonInfo.EncFindMonitors(ref nMonNum, LibMonInfo.ENC_FM_FLG.ENC_FM_EIZOONLY));

                if (nMonNum > 0)
                {
                    break;
                }

                System.Threading.Thread.Sleep(nTryInterval);
            }

            for (int i = 0; i < nMonNum; i++)
            {
                LibMonInfo.ENCMONINFO encMonInfo = new LibMonInfo.ENCMONINFO();

                LibMonInfo.EmSUCCEEDED(LibMonInfo.EncGetMonitorInfo(i, ref encMonInfo, LibMonInfo.ENC_GMI_FLG.ENC_GMI_INDEX));

                if (encMonInfo.DeviceName == this.m_strDeviceName)
                {
                    bRes = true;
                    serial = encMonInfo.Serial;
                    model = encMonInfo.Product;
                    break;
                }
            }

            return bRes;
        }

        /// <summary>
        /// VCP設定項目確認(引数変更あり)
        /// </summary>
        /// <param name="bVcp"></param>
        /// <param name="unValue"></param>
        /// <returns></returns>
        public bool IsSupportVcp(byte bVcp, UInt32 unValue)
        {
            // True when bVcp is in the standard table with an empty value list, or with unValue in
            // its list.
            return this.isSupVcp(bVcp, unValue);
        }

        /// <summary>
        /// 機能拡張VCP設定項目確認
        /// </summary>
        /// <param name="usPage"></param>
        /// <param name="bVcp"></param>
        /// <returns></returns>
        public bool IsSupportSetPageVcp(UInt16 usPage, byte bVcp, UInt32 unValue)
        {
            // True when the page and code pair is in the extended table with an empty value list,
            // or with unValue in its list.
            return this.isSupSetPageVcp(usPage, bVcp, unValue);
        }

        /// <summary>
        /// 機能拡張VCP取得項目確認
        /// </summary>
        /// <param name="usPage"></param>
        /// <param name="bVcp"></param>
        /// <returns></returns>
        public bool IsSupportGetPageVcp(UInt16 usPage, byte bVcp)
        {
            // True when the page and code pair is in the extended table, whatever its value list
            // holds.
            return this.isSupGetPageVcp(usPage, bVcp);
        }

        /// <summary>
        /// 機能を取得する(引数変更あり)
        /// </summary>
        /// <param name="bRetry"></param>
        /// <returns></returns>
        public bool getCapa(bool bRetry)
        {
            // Reads the capability string in two steps: the length first, then the reply into a
            // buffer of that size. The string is stored in m_strCapa only when both steps succeed;
            // otherwise m_strCapa keeps its old value. With retry up to five attempts run, 200 ms
            // apart.
            var bRes = false;

            var nTryNum = 1;
            var nTryInterval = 0;
            if (bRetry)
            {
                nTryNum = 5;
                nTryInterval = 200;
            }

            // A fixed 40 ms pause runs once, before the first attempt.
            System.Threading.Thread.Sleep(40);

            for (int i = 0; i < nTryNum; i++)
            {
                uint unLength = 0;

                // The count of processes named explorer is compared with the count saved on the
                // shared PC object after the previous DDC/CI call. Any difference adds the
                // configured m_nDdcciWaitAfterLogon pause before the next call.
                Process[] userPro = Process.GetProcessesByName("explorer");
                if (userPro.Length != Content.m_inst.m_pc.m_nUserNumBk)
                {
                    System.Threading.Thread.Sleep(Content.m_inst.m_confData.m_nDdcciWaitAfterLogon);
                }

                // The length call comes first so the reply buffer can be sized; if it fails, the
                // capability request is skipped and the attempt fails.
                var bBuf = LibDdcci.GetCapabilitiesStringLength(this.m_hPhsMon, ref unLength);
                // The saved count is updated after every call, successful or not, so a change in
                // the count causes only one extra pause.
                Content.m_inst.m_pc.m_nUserNumBk = userPro.Length;

                if (bBuf)
                {
                    // The same count check and update are repeated around the second call.
                    Process[] userPro2 = Process.GetProcessesByName("explorer");
                    if (userPro2.Length != Content.m_inst.m_pc.m_nUserNumBk)
                    {
                        System.Threading.Thread.Sleep(Content.m_inst.m_confData.m_nDdcciWaitAfterLogon);
                    }

                    // The buffer capacity is the length reported by the first call, and the same
                    // length is passed to the reply call.
                    StringBuilder capa = new StringBuilder((int)unLength);
                    bBuf = LibDdcci.CapabilitiesRequestAndCapabilitiesReply(this.m_hPhsMon, capa, unLength);
                    Content.m_inst.m_pc.m_nUserNumBk = userPro2.Length;

                    if (bBuf)
                    {
                        this.m_strCapa = capa.ToString();
                        bRes = true;
                    }
                }

                if (bRes)
                    break;

                System.Threading.Thread.Sleep(nTryInterval);
            }

            return bRes;
        }

        /// <summary>
        /// 機能文字列からVCP情報を取得する
        /// </summary>
        /// <returns></returns>
        public bool getSupVcp()
        {
            // Parses the vcp(...) section of m_strCapa into m_supVcpDic, adding or overwriting
            // entries without clearing existing ones. It returns false when m_strCapa is empty,
            // when vcp( is missing, or when neither end marker is found; otherwise it returns true
            // once the scan finishes. A token that is not hex, or is above ff, makes
            // Convert.ToByte throw, and the exception leaves the method.
            var bRes = false;

            var strBuf = this.m_strCapa;

            if (strBuf == string.Empty)
            {
                return bRes;
            }

            //VCP情報取得
            strBuf = strBuf.Trim();
            // Lower-casing lets the markers match whatever case the monitor sends; Convert accepts
            // lower-case hex digits.
            strBuf = strBuf.ToLower();

            // Runs of spaces collapse to one, and the four replacements below drop spaces next to
            // brackets. The scanner therefore sees single spaces between tokens and none beside a
            // bracket.
            while (strBuf.Contains("  "))
            {
                strBuf = strBuf.Replace("  ", " ");
            }
            strBuf = strBuf.Replace("( ", "(");
            strBuf = strBuf.Replace(") ", ")");
            strBuf = strBuf.Replace(" (", "(");
            strBuf = strBuf.Replace(" )", ")");
            var nIdxVcp = strBuf.IndexOf("vcp(");
            if (nIdxVcp != -1)
            {
                var nIdxWhql = strBuf.IndexOf(")mswhql");
                var nIdxVer = strBuf.IndexOf(")mccs_ver");
                // The vcp section ends at whichever of ")mswhql" or ")mccs_ver" comes first. When
                // only one of them is present, that one ends it; with neither, the parse fails.
                var nVcpEndIdx = (nIdxWhql == -1 || (nIdxVer != -1 && nIdxVer < nIdxWhql)) ? nIdxVer : nIdxWhql;
                if (nVcpEndIdx != -1)
                {
                    // Example: "(vcp(10 14(01 05)16)mswhql(1))" has vcp( at 1 and )mswhql at 19.
                    // Cutting after index 19 and then removing the first 5 characters leaves "10
                    // 14(01 05)16)", which keeps the bracket that closes the list.
                    strBuf = strBuf.Remove(nVcpEndIdx + 1, strBuf.Length - nVcpEndIdx - 1);
                    strBuf = strBuf.Remove(0, nIdxVcp + 4);

                    //### 解析 ###
                    var tmpStr = string.Empty;// 保存したvcp返り値
                    // Step 0 reads codes; step 1 reads the value list of the code just before '('.
                    // Tracing "10 14(01 05)16)" gives 0x10 with an empty list, 0x14 with [1, 5],
                    // and 0x16 with an empty list, which is stored at the final bracket.
                    var nStep = 0; //0:VCPコード解析;1:VCP値解析
                    byte bVcpCode = 0; //VCPコード
                    var vcpList = new List<uint>(); //VCPの値
                    var i = 0;
                    for (i = 0; i < strBuf.Length; i++)
                    {
                        char tmpChr = strBuf[i];

                        if (nStep == 0)
                        {
                            switch (tmpChr)
                            {
                                // A space after a code that has no value list stores that code
                                // with an empty list.
                                case ' ':
                                    {
                                        if (tmpStr != string.Empty)
                                        {
                                            var bTmpVcpCode = Convert.ToByte(tmpStr, 16);
                                            this.m_supVcpDic[bTmpVcpCode] = new List<uint>();
                                            tmpStr = string.Empty;
                                        }
                                    }
                                    break;
                                // The pending token becomes the code whose values follow. If no
                                // token is pending, bVcpCode keeps 0 from its last reset, and the
                                // values are stored under code 0.
                                case '(':
                                    if (tmpStr != string.Empty)
                                    {
                                        bVcpCode = Convert.ToByte(tmpStr, 16);
                                        tmpStr = string.Empty;
                                    }
                                    nStep = 1;
                                    vcpList = new List<uint>();
                                    break;
                                // A closing bracket in step 0, such as the one ending the whole
                                // section, stores a pending code with an empty list.
                                case ')':
                                    {
                                        if (tmpStr != string.Empty)
                                        {
                                            var bTmpVcpCode = Convert.ToByte(tmpStr, 16);
                                            this.m_supVcpDic[bTmpVcpCode] = new List<uint>();
                                            tmpStr = string.Empty;
                                        }
                                    }
                                    break;
                                default:
                                    tmpStr += tmpChr;
                                    break;
                            }
                        }
                        else if (nStep == 1)
                        {
                            switch (tmpChr)
                            {
                                // Nested opening brackets inside a value list are skipped, so
                                // their contents join the same list.
                                case '(':
                                    break;
                                case ' ':
                                    {
                                        if (tmpStr != string.Empty)
                                        {
                                            // Values are parsed as bytes, so each must be at most
                                            // ff.
                                            var bTmpVcpVal = Convert.ToByte(tmpStr, 16);
                                            vcpList.Add(bTmpVcpVal);
                                            tmpStr = string.Empty;
                                        }
                                    }
                                    break;
                                // The list is stored only when a token is pending, so an empty
                                // pair of brackets such as "14()" leaves the code out of the
                                // table.
                                case ')':
                                    if (tmpStr != string.Empty)
                                    {
                                        var bTmpVcpVal = Convert.ToByte(tmpStr, 16);
                                        vcpList.Add(bTmpVcpVal);
                                        this.m_supVcpDic[bVcpCode] = vcpList;
                                        tmpStr = string.Empty;
                                    }
                                    //初期値に戻す
                                    bVcpCode = 0;
                                    nStep = 0;
                                    break;
                                default:
                                    tmpStr += tmpChr;
                                    break;
                            }
                        }
                    }

                    //最後まで回っていた場合は成功
                    if (i == strBuf.Length)
                        bRes = true;
                }
            }

            return bRes;
        }

        /// <summary>
        /// ミューテックス用VCPがサポートされているか確認を行う
        /// </summary>
        /// <returns></returns>
        public bool isSupMutexPage()
        {
            // True only when codes E0 and E1 are both in the standard table with empty value
            // lists, because the one-argument isSupVcp rejects codes that have value lists.
            bool bRes = false;

            if (this.isSupVcp(0xE0) && this.isSupVcp(0xE1))
            {
                bRes = true;
            }

            return bRes;
        }

        /// <summary>
        /// 拡張機能文字列を取得する
        /// </summary>
        /// <returns></returns>
        public bool getExCapa(bool bOmitMutex, bool bRetry)
        {
            // Reads the extended capability text from page 10 code E2 and decodes it into
            // m_strExCapa; on failure m_strExCapa is unchanged. getStrValue skips its support
            // check for this pair, so this call works before m_supPageVcpDic is filled.
            var bRes = false;

            {
                var bufList = new List<byte>();
                if (this.getStrValue(0x10, 0xE2, ref bufList, bOmitMutex, bRetry))
                {
                    // getStrValue has already removed bytes below 0x20, and ASCII decoding turns
                    // any byte above 0x7F into '?'.
                    this.m_strExCapa = Encoding.GetEncoding("us-ascii").GetString(bufList.ToArray());
                    bRes = true;
                }
            }

            return bRes;
        }

        /// <summary>
        /// シリアル番号を取得する
        /// </summary>
        /// <param name="bOmitMutex"></param>
        /// <param name="bRetry"></param>
        /// <returns></returns>
        public bool getSerialNo(bool bOmitMutex, bool bRetry)
        {
            // Reads the serial text from page 10 code E8. m_strSerialNo is overwritten with the
            // trimmed text even when the result is false; true needs more than four characters
            // after trimming.
            var bRes = false;
            var bufList = new List<byte>();
            if (this.getStrValue(0x10, 0xE8, ref bufList, bOmitMutex, bRetry))
            {
                this.m_strSerialNo = Encoding.GetEncoding("us-ascii").GetString(bufList.ToArray());
                this.m_strSerialNo = this.m_strSerialNo.Trim();
                //5文字以上を正とする
                if (this.m_strSerialNo.Length > 4)
                {
                    bRes = true;
                }
            }

            return bRes;
        }

        /// <summary>
        /// モデル名を取得する
        /// </summary>
        /// <param name="bOmitMutex"></param>
        /// <param name="bRetry"></param>
        /// <returns></returns>
        public bool getModelName(bool bOmitMutex, bool bRetry)
        {
            // Reads the model text from page 10 code EB the same way. m_strModelName is
            // overwritten whenever the read succeeds, and true needs more than two characters
            // after trimming.
            var bRes = false;
            var bufList = new List<byte>();
            if (this.getStrValue(0x10, 0xEB, ref bufList, bOmitMutex, bRetry))
            {
                this.m_strModelName = Encoding.GetEncoding("us-ascii").GetString(bufList.ToArray());
                this.m_strModelName = this.m_strModelName.Trim();
                //3文字以上を正とする
                if (this.m_strModelName.Length > 2)
                {
                    bRes = true;
                }
            }

            return bRes;
        }

        public bool setAntiEcoMode(bool bOmitMutex, bool bRetry)
        {
            // Writes 1 to page E0 code EA. setValue first requires that pair in the extended table
            // with an empty list or a list containing 1, and takes the page mutex unless
            // bOmitMutex is set.
            bool bRes = false;

            if (this.setValue(0xE0, //UInt16 page code
                                0xEA, //byte VCP_Cmd
                                0x01, //UInt32 value
                                bOmitMutex, //bool bOmitMutex
                                bRetry //bool bRetry
                                ))
            {
                bRes = true;
            }

            return bRes;
        }

        /// <summary>
        /// 機能拡張VCPコードの取得を行う
        /// </summary>
        /// <returns></returns>
        public bool getSupPageVcp()
        {
            // Parses m_strExCapa into m_supPageVcpDic without clearing it first. The text has the
            // form page(code code(values)code)page(...), with no outer wrapper. An empty string
            // returns false; otherwise the result is true once the scan completes. Non-hex tokens,
            // codes above ff and values above ffff make Convert throw out of the method.
            var bRes = false;

            var strBuf = this.m_strExCapa;
            if (strBuf == string.Empty)
            {
                return bRes;
            }

            // Applies the same normalization as getSupVcp: single spaces, and none beside
            // brackets.
            strBuf = strBuf.Trim();
            strBuf = strBuf.ToLower();

            while (strBuf.Contains("  "))
            {
                strBuf = strBuf.Replace("  ", " ");
            }
            strBuf = strBuf.Replace("( ", "(");
            strBuf = strBuf.Replace(") ", ")");
            strBuf = strBuf.Replace(" (", "(");
            strBuf = strBuf.Replace(" )", ")");

            //### 解析 ###
            var tmpStr = string.Empty;// 保存したvcp返り値
            // Three states: 0 reads a page, 1 reads codes in that page, 2 reads one code's value
            // list. Tracing "10(e2 e8)e0(ea(01 02)e3)" gives (10,E2) and (10,E8) with empty lists,
            // (E0,EA) with [1, 2], and (E0,E3) with an empty list.
            var nStep = 0; //0:VCPページ解析;1:VCPコード解析;2:VCP値解析
            UInt16 usPageCode = 0; //VCPページ
            KeyValuePair<UInt16, byte> pageVcpKey = new KeyValuePair<UInt16, byte>(); //page vcp code
            var vcpList = new List<uint>(); //vcp valueの値
            var i = 0;
            for (i = 0; i < strBuf.Length; i++)
            {
                char tmpChr = strBuf[i];

                if (nStep == 0)
                {
                    switch (tmpChr)
                    {
                        // Stray closing brackets between pages are ignored.
                        case ')':
                            break;
                        // A space or an opening bracket ends the page number and moves on to
                        // reading codes. With no pending token the previous page value is kept,
                        // which is 0 after a page ends.
                        case ' ':
                        case '(':
                            {
                                if (tmpStr != string.Empty)
                                {
                                    usPageCode = Convert.ToUInt16(tmpStr, 16);
                                    tmpStr = string.Empty;
                                }
                                nStep = 1;
                            }
                            break;
                        default:
                            tmpStr += tmpChr;
                            break;
                    }
                }
                else if (nStep == 1)
                {
                    switch (tmpChr)
                    {
                        // A space ends a code that has no value list; that code is stored with an
                        // empty list.
                        case ' ':
                            {
                                if (tmpStr != string.Empty)
                                {
                                    var bTmpPageVcpVal = Convert.ToByte(tmpStr, 16);
                                    pageVcpKey = new KeyValuePair<UInt16, byte>(usPageCode, bTmpPageVcpVal);
                                    this.m_supPageVcpDic[pageVcpKey] = new List<uint>();

                                    tmpStr = string.Empty;
                                }
                            }
                            break;
                        // An opening bracket makes the pending code the key for the value list
                        // that follows; with no pending token the previous key is reused.
                        case '(':
                            if (tmpStr != string.Empty)
                            {
                                var bTmpPageVcpVal = Convert.ToByte(tmpStr, 16);
                                pageVcpKey = new KeyValuePair<UInt16, byte>(usPageCode, bTmpPageVcpVal);
                                vcpList = new List<uint>(); //VCPの値

                                tmpStr = string.Empty;
                            }
                            nStep = 2;
                            break;
                        // A closing bracket ends the page: any pending code is stored with an
                        // empty list, then parsing returns to reading a page number.
                        case ')':
                            if (tmpStr != string.Empty)
                            {
                                var bTmpPageVcpVal = Convert.ToByte(tmpStr, 16);
                                pageVcpKey = new KeyValuePair<UInt16, byte>(usPageCode, bTmpPageVcpVal);
                                this.m_supPageVcpDic[pageVcpKey] = new List<uint>();
                                tmpStr = string.Empty;
                            }
                            //初期値に戻す
                            usPageCode = 0;
                            nStep = 0;
                            break;
                        default:
                            tmpStr += tmpChr;
                            break;
                    }
                }
                else if (nStep == 2)
                {
                    switch (tmpChr)
                    {
                        // Nested opening brackets inside a value list are skipped.
                        case '(':
                            break;
                        case ' ':
                            {
                                if (tmpStr != string.Empty)
                                {
                                    // Values are parsed as 16-bit numbers, so they can go up to
                                    // ffff, and are widened to uint for the list.
                                    var usTmpPageVcpVal = Convert.ToUInt16(tmpStr, 16);
                                    var unTmpPageVcpVal = Convert.ToUInt32(usTmpPageVcpVal);
                                    vcpList.Add(unTmpPageVcpVal);
                                    tmpStr = string.Empty;
                                }
                            }
                            break;
                        case ')':
                            // The list is stored only when a token is pending, so "ea()" adds
                            // nothing for that code. Parsing then returns to step 1 to read
                            // further codes in the same page.
                            if (tmpStr != string.Empty)
                            {
                                var usTmpPageVcpVal = Convert.ToUInt16(tmpStr, 16);
                                var unTmpPageVcpVal = Convert.ToUInt32(usTmpPageVcpVal);
                                vcpList.Add(unTmpPageVcpVal);
                                this.m_supPageVcpDic[pageVcpKey] = vcpList;
                                tmpStr = string.Empty;
                            }
                            nStep = 1;
                            break;
                        default:
                            tmpStr += tmpChr;
                            break;
                    }
                }
            }

            //最後まで回っていた場合は成功
            if (i == strBuf.Length)
                bRes = true;

            return bRes;
        }

        /// <summary>
        /// DDCCI操作を行う
        /// </summary>
        /// <param name="ope"></param>
        /// <returns></returns>
        public bool doDdcciGet(Ope ope)
        {
            // Reads a VCP value whose id is "page code" in hex, for example "0 10" for standard
            // code 10 or "e0 ea" for page E0 code EA, and stores the value and maximum in ope. The
            // outputs are cleared first, so a failed read leaves them at 0 with m_bResult false.
            // Ids that do not split into exactly two parts are rejected, and invalid hex makes
            // Convert throw.
            bool bRes = false;
            if (ope == null || ope.m_strOpeId == string.Empty)
            {
                return bRes;
            }

            ope.m_nValue = 0;
            ope.m_nMaxValue = 0;
            ope.m_nMinValue = 0;
            ope.m_bResult = false;

            if (ope.m_strOpeId.Contains(" "))
            {
                var arrStrID = ope.m_strOpeId.Split(' ');
                if (arrStrID.Length == 2 && arrStrID[0] != string.Empty && arrStrID[1] != string.Empty)
                {
                    var usPage = Convert.ToUInt16(arrStrID[0], 16);
                    var bVcpCode = Convert.ToByte(arrStrID[1], 16);

                    UInt32 unValue, unMaxValue, unMinValue;
                    unValue = unMaxValue = unMinValue = 0;
                    // Reads with the page mutex taken and with retries enabled.
                    if (this.getValue(usPage, bVcpCode, ref unValue, ref unMaxValue, false, true))
                    {
                        ope.m_nValue = (int)unValue;
                        ope.m_nMaxValue = (int)unMaxValue;
                        // unMinValue is never filled by getValue, so m_nMinValue is always 0.
                        ope.m_nMinValue = (int)unMinValue;
                        ope.m_bResult = true;
                        bRes = true;
                    }
                }
            }

            return bRes;
        }

        /// <summary>
        /// DDCCI操作を行う
        /// </summary>
        /// <param name="ope"></param>
        /// <returns></returns>
        public bool doDdcciSet(Ope ope)
        {
            // Writes ope.m_nValue to a "page code" id in the same format as doDdcciGet, with the
            // mutex taken and retries enabled. Only m_bResult is cleared first, and it becomes
            // true only after a successful write.
            bool bRes = false;
            if (ope == null || ope.m_strOpeId == string.Empty)
            {
                return bRes;
            }

            ope.m_bResult = false;

            if (ope.m_strOpeId.Contains(" "))
            {
                var arrStrID = ope.m_strOpeId.Split(' ');
                if (arrStrID.Length == 2 && arrStrID[0] != string.Empty && arrStrID[1] != string.Empty)
                {
                    var usPage = Convert.ToUInt16(arrStrID[0], 16);
                    var bVcpCode = Convert.ToByte(arrStrID[1], 16);
                    // A negative m_nValue is reinterpreted as a large uint by this cast.
                    var unValue = (uint)ope.m_nValue;
                    if (this.setValue(usPage, bVcpCode, unValue, false, true))
                    {
                        ope.m_bResult = true;
                        bRes = true;
                    }
                }
            }

            return bRes;
        }

        /// <summary>
        /// 明るさ調節
        /// </summary>
        /// <param name="ope"></param>
        /// <returns></returns>
        public bool doDdcciSetBrightness(Ope ope)
        {
            // Writes a brightness value as a chain of writes that stops at the first failure.
            // Earlier writes stay in effect and the method returns false. ope must not be null,
            // because m_bResult is written before any check.
            bool bRes = false;

            ope.m_bResult = false;

            UInt16 usPageCode = 0;
            Byte bVcp = 0;
            UInt32 unValue = 0;

            // The chain runs only when GetPageAndVcpCode succeeds; the value written is
            // ope.m_nValue, reinterpreted as uint.
            if (ope.GetPageAndVcpCode(ref usPageCode, ref bVcp))
            {
                unValue = (uint)ope.m_nValue;

                // When page E0 code E3 is in the extended table, the brightness write is framed by
                // E0/E3 writes of 1, then 2, and finally 0. Each write still needs its value
                // accepted by the set check.
                if (this.isSupGetPageVcp(0xE0, 0xE3))
                {
                    // The order is: E0/E3 = 1; standard code 10 = value; E0/E3 = 2, through the
                    // overload that passes false as the last LibDdcci.setValue argument; F0/E3 =
                    // 0; E0/E3 = 0. The standard write needs code 10 in m_supVcpDic with an empty
                    // list or a list containing the value.
                    if (this.setValue(0xE0,
                                        0xE3,
                                        1,
                                        false,
                                        true) &&
                        this.setValue(0,
                                        0x10,
                                        unValue,
                                        false,
                                        true) &&
                        this.setValue(0xE0, //UInt16 page code
                                        0xE3, //byte VCP_Cmd
                                        2,                  //UInt32 value
                                        false,              //bool bOmitMutex
                                        true,                //bool bRetry
                                        false               //bool bVerify
                                        ) &&
                        this.setValue(0xF0, //UInt16 page code
                                        0xE3, //byte VCP_Cmd
                                        0,                  //UInt32 value
                                        false,              //bool bOmitMutex
                                        true                //bool bRetry
                                        ) &&
                        this.setValue(0xE0,
                                        0xE3,
                                        0,
                                        false,
                                        true))
                    {
                        ope.m_bResult = true;
                        bRes = true;
                    }
                }
                else
                {
                    // Without E0/E3 support, only the brightness write and the F0/E3 = 0 write
                    // run, in that order.
                    if (this.setValue(0,
                                        0x10,
                                        unValue,
                                        false,
                                        true) &&
                        this.setValue(0xF0, //UInt16 page code
                                        0xE3, //byte VCP_Cmd
                                        0,                  //UInt32 value
                                        false,              //bool bOmitMutex
                                        true                //bool bRetry
                                        ))
                    {
                        ope.m_bResult = true;
                        bRes = true;
                    }
                }
            }

            return bRes;
        }

        /// <summary>
        /// VCPを取得する
        /// </summary>
        /// <param name="usPage"></param>
        /// <param name="bVcp"></param>
        /// <param name="unCurValue"></param>
        /// <returns></returns>
        private bool getValue(UInt16 usPage, byte bVcp, ref UInt32 unCurValue, ref UInt32 unMaxValue, bool bOmitMutex, bool bRetry)
        {
            // Reads the current and maximum values of a VCP code; page 0 means the standard set.
            // An attempt is accepted only when the library call succeeds, the maximum is above 0,
            // and the current value does not exceed it. For example, 50 of 100 passes, while 120
            // of 100 or 0 of 0 is retried. The ref outputs are not reset on failure.
            bool bRes = false;

            if (usPage == 0)
            {
                // A standard read needs the code listed with an empty value list; a code that has
                // a value list fails this check, and nothing is read.
                if (this.isSupVcp(bVcp))
                {
                    var nTryNum = 1;
                    var nTryInterval = 0;
                    if (bRetry)
                    {
                        nTryNum = 5;
                        nTryInterval = 200;
                    }

                    for (int i = 0; i < nTryNum; i++)
                    {
                        if (LibDdcci.getValue(this.m_hPhsMon, usPage, bVcp, ref unCurValue, ref unMaxValue) && unCurValue <= unMaxValue && unMaxValue > 0)
                        {
                            switch (bVcp)
                            {
                                // For code 10 the maximum must also fit in a byte, so 100 passes
                                // and 300 is retried.
                                case 0x10:
                                    if (unMaxValue <= 0xff)
                                    {
                                        bRes = true;
                                    }
                                    break;
                                default:
                                    bRes = true;
                                    break;
                            }
                        }

                        if (bRes)
                            break;

                        System.Threading.Thread.Sleep(nTryInterval);
                    }
                }
            }
            else
            {
                //機能拡張VCPを発行できること
                if (this.isSupGetPageVcp(usPage, bVcp))
                {
                    // An extended read needs only the pair to be in the table. bTmpRes records
                    // whether the mutex is held or was omitted, and the release below runs only
                    // when the mutex was actually caught.
                    bool bTmpRes = false;
                    if (bOmitMutex)
                    {
                        bTmpRes = true;
                    }
                    else
                    {
                        if (LibDdcci.catchMutex(this.m_hPhsMon, usPage, true))
                        {
                            bTmpRes = true;
                        }
                    }

                    if (bTmpRes)
                    {
                        var nTryNum = 1;
                        var nTryInterval = 0;
                        if (bRetry)
                        {
                            nTryNum = 5;
                            nTryInterval = 200;
                        }
                        for (int i = 0; i < nTryNum; i++)
                        {
                            if (LibDdcci.getValue(this.m_hPhsMon, usPage, bVcp, ref unCurValue, ref unMaxValue) && unCurValue <= unMaxValue && unMaxValue > 0)
                            {
                                // On page 20, code E2 is accepted only with a current value of 0
                                // or 1; any other code on any page needs only the common range
                                // check.
                                switch (usPage)
                                {
                                    case 0x20:
                                        switch (bVcp)
                                        {
                                            case 0xE2:
                                                if (unCurValue >= 0 && unCurValue <= 1)
                                                {
                                                    bRes = true;
                                                }
                                                break;
                                            default:
                                                bRes = true;
                                                break;
                                        }
                                        break;
                                    default:
                                        bRes = true;
                                        break;
                                }
                            }

                            if (bRes)
                                break;

                            System.Threading.Thread.Sleep(nTryInterval);
                        }
                    }

                    // The mutex is released after the retry loop, once per call, so all attempts
                    // run under a single hold.
                    if (!bOmitMutex)
                    {
                        if (bTmpRes)
                            LibDdcci.releaseMutex(this.m_hPhsMon, true);
                    }
                }
            }

            return bRes;
        }

        private bool getStrValue(UInt16 usPageCode, byte bVcp, ref List<byte> valueList, bool bOmitMutex, bool bRetry)
        {
            // Reads a text value that page 10 exposes through three codes: a length code, a set
            // code written before reading, and a get code read repeatedly. Only the length codes
            // E2, E5, E8 and EB are accepted, each mapped to the next two codes; anything else
            // returns false at once. On success valueList holds the text bytes with control bytes
            // removed.
            var bRes = false;

            byte bTmpLengthVcp = 0;//page vcpコードPL
            byte bTmpSetVcp = 0;//page vcpコードSET
            byte bTmpGetVcp = 0;//page vcpコードGET

            switch (usPageCode)
            {
                case 0x10:
                    {
                        switch (bVcp)
                        {
                            case 0xE2:
                                {
                                    bTmpLengthVcp = 0xE2;
                                    bTmpSetVcp = 0xE3;
                                    bTmpGetVcp = 0xE4;
                                }
                                break;
                            case 0xE5:
                                {
                                    bTmpLengthVcp = 0xE5;
                                    bTmpSetVcp = 0xE6;
                                    bTmpGetVcp = 0xE7;
                                }
                                break;
                            case 0xE8:
                                {
                                    bTmpLengthVcp = 0xE8;
                                    bTmpSetVcp = 0xE9;
                                    bTmpGetVcp = 0xEA;
                                }
                                break;
                            case 0xEB:
                                {
                                    bTmpLengthVcp = 0xEB;
                                    bTmpSetVcp = 0xEC;
                                    bTmpGetVcp = 0xED;
                                }
                                break;
                            default:
                                //パラメーター不正
                                return bRes;
                        }
                    }
                    break;
                default:
                    {
                        //パラメーター不正
                        return bRes;
                    }
            }

            bool bTmpRes = false;
            // The pair 10/E2 skips the support check, which lets getExCapa read the text that
            // later fills the table. Every other string needs all three of its codes in
            // m_supPageVcpDic.
            if (usPageCode == 0x10 && bVcp == 0xE2)
            {
                bTmpRes = true;
            }
            else if (this.isSupGetPageVcp(usPageCode, bTmpLengthVcp) &&
                this.isSupGetPageVcp(usPageCode, bTmpSetVcp) &&
                this.isSupGetPageVcp(usPageCode, bTmpGetVcp))
            {
                bTmpRes = true;
            }

            if (bTmpRes)
            {
                bool bMutexRes = false;
                {
                    if (bOmitMutex)
                    {
                        bMutexRes = true;
                    }
                    else
                    {
                        // The page mutex is caught once and held across all retries.
                        if (LibDdcci.catchMutex(this.m_hPhsMon, usPageCode, true))
                        {
                            bMutexRes = true;
                        }
                    }

                    if (bMutexRes)
                    {
                        var nTryNum = 1;
                        var nTryInterval = 0;
                        if (bRetry)
                        {
                            nTryNum = 5;
                            nTryInterval = 200;
                        }

                        for (int nRetryCnt = 0; nRetryCnt < nTryNum; nRetryCnt++)
                        {
                            UInt32 uiLength = 0;
                            UInt32 uiMax = 0;
                            // The length code's current value is the byte count; an attempt needs
                            // both that count and the reported maximum to be above 0.
                            if (LibDdcci.getValue(this.m_hPhsMon, usPageCode, bTmpLengthVcp, ref uiLength, ref uiMax) && uiLength > 0 && uiMax > 0)
                            {
                                UInt32 uiSetVal = 0;
                                // Writing 0 to the set code comes before the block reads; if that
                                // write fails, the attempt is abandoned.
                                if (LibDdcci.setValue(this.m_hPhsMon, usPageCode, bTmpSetVcp, uiSetVal, true))
                                {
                                    int blockNum = 0;
                                    // Each get read returns four bytes, so the block count is the
                                    // length rounded up to whole blocks. A length of 10 gives 10 /
                                    // 4 + 1 = 3 blocks, or 12 bytes, with a remainder of 2.
                                    blockNum = uiLength % 4 == 0 ? (int)(uiLength / 4) : (int)(uiLength / 4 + 1);
                                    UInt32 uiLastMod = 0;
                                    uiLastMod = uiLength % 4;
                                    List<byte> tmpByteList = new List<byte>();

                                    var i = 0;
                                    for (i = 0; i < blockNum; i++)
                                    {
                                        UInt32 uiCurValue = 0;
                                        UInt32 uiMaxValue = 0;
                                        // A failed block read stops the loop early, leaving i
                                        // below blockNum, so the attempt is discarded.
                                        if (!LibDdcci.getValue(this.m_hPhsMon, usPageCode, bTmpGetVcp, ref uiCurValue, ref uiMaxValue))
                                        {
                                            break;
                                        }

                                        tmpByteList.Add(0x00);
                                        tmpByteList.Add(0x00);
                                        tmpByteList.Add(0x00);
                                        tmpByteList.Add(0x00);

                                        // Bytes come from the low 16 bits of the maximum and then
                                        // of the current value, high byte first. A maximum of
                                        // 0x1234 and a current value of 0x5678 give 12 34 56 78.
                                        tmpByteList[i * 4] = ((byte)((uiMaxValue & 0xff00) >> 8));
                                        tmpByteList[i * 4 + 1] = ((byte)(uiMaxValue & 0x00ff));
                                        tmpByteList[i * 4 + 2] = ((byte)((uiCurValue & 0xff00) >> 8));
                                        tmpByteList[i * 4 + 3] = ((byte)(uiCurValue & 0x00ff));
                                    }

                                    // Validation runs only when every block was read; otherwise
                                    // the attempt fails and, with retry, the next one starts after
                                    // the pause.
                                    if (i == blockNum)
                                    {
                                        //最終ブロックの余剰パケット
                                        bool bUseRes = true;
                                        if (uiLastMod > 0)
                                        {
                                            // The padding past the length in the last block must
                                            // be zero. With a remainder of 2, the last two of the
                                            // 12 bytes are checked, and any non-zero byte rejects
                                            // the attempt. A remainder of 0 means there is no
                                            // padding to check.
                                            for (int j = 0; j < (4 - uiLastMod); j++)
                                            {
                                                if (tmpByteList[tmpByteList.Count - 1 - j] != 0)
                                                {
                                                    bUseRes = false;
                                                }
                                            }
                                        }

                                        if (bUseRes)
                                        {
                                            // valueList is replaced with the first uiLength bytes
                                            // before validation, so even after a rejected attempt
                                            // the caller's list can hold these raw bytes.
                                            valueList = tmpByteList.GetRange(0, (int)uiLength);

                                            {
                                                bool bTmpValueRes = true;
                                                // Any byte from 1 to 1F rejects the text. A zero
                                                // byte rejects it only for codes E2 and E5; for E8
                                                // and EB zeros are allowed.
                                                foreach (var item in valueList)
                                                {
                                                    if (item == 0)
                                                    {
                                                        if ((usPageCode == 0x10 && bVcp == 0xE2) ||
                                                            (usPageCode == 0x10 && bVcp == 0xE5))
                                                        {
                                                            bTmpValueRes = false;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (item < 0x20)
                                                        {
                                                            bTmpValueRes = false;
                                                            break;
                                                        }
                                                    }
                                                }

                                                if (bTmpValueRes)
                                                {
                                                    // After validation, only zero bytes can be at or
                                                    // below 1F. They are removed in place, and the index
                                                    // steps back after each removal so the next byte is
                                                    // not skipped.
                                                    for (i = 0; i < valueList.Count; i++)
                                                    {
                                                        if (valueList[i] >= 0 && valueList[i] <= 0x1f)
                                                        {
                                                            valueList.RemoveAt(i);
                                                            i--;
                                                        }
                                                    }
                                                    bRes = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            if (bRes)
                                break;

                            System.Threading.Thread.Sleep(nTryInterval);
                        }
                    }

                    // The mutex is released once, after all attempts, and only if this call caught
                    // it.
                    if (!bOmitMutex)
                    {
                        if (bMutexRes)
                            LibDdcci.releaseMutex(this.m_hPhsMon, true);
                    }

                }
            }

            return bRes;
        }

        /// <summary>
        /// VCP値を設定する
        /// </summary>
        /// <param name="usPage"></param>
        /// <param name="bVcp"></param>
        /// <param name="unCurValue"></param>
        /// <returns></returns>
        private bool setValue(UInt16 usPage, byte bVcp, UInt32 unCurValue, bool bOmitMutex, bool bRetry)
        {
            // Writes a VCP value; page 0 means the standard set. The code must be in the support
            // table, and when it has a value list the value must be in that list. Each attempt
            // passes true as the last LibDdcci.setValue argument. With retry up to five attempts
            // run, 200 ms apart.
            bool bRes = false;

            if (usPage == 0)
            {
                if (this.isSupVcp(bVcp, unCurValue))
                {
                    var nTryNum = 1;
                    var nTryInterval = 0;
                    if (bRetry)
                    {
                        nTryNum = 5;
                        nTryInterval = 200;
                    }
                    for (int i = 0; i < nTryNum; i++)
                    {
                        if (LibDdcci.setValue(this.m_hPhsMon, usPage, bVcp, unCurValue, true))
                        {
                            bRes = true;
                        }

                        if (bRes)
                            break;

                        System.Threading.Thread.Sleep(nTryInterval);
                    }
                }
            }
            else
            {
                // Extended writes use isSupSetPageVcp, which also checks the value, and wrap all
                // attempts in one mutex hold unless bOmitMutex is set.
                if (this.isSupSetPageVcp(usPage, bVcp, unCurValue))
                {
                    bool bTmpRes = false;
                    if (bOmitMutex)
                    {
                        bTmpRes = true;
                    }
                    else
                    {
                        if (LibDdcci.catchMutex(this.m_hPhsMon, usPage, true))
                        {
                            bTmpRes = true;
                        }
                    }

                    if (bTmpRes)
                    {
                        var nTryNum = 1;
                        var nTryInterval = 0;
                        if (bRetry)
                        {
                            nTryNum = 5;
                            nTryInterval = 200;
                        }
                        for (int i = 0; i < nTryNum; i++)
                        {
                            if (LibDdcci.setValue(this.m_hPhsMon, usPage, bVcp, unCurValue, true))
                            {
                                bRes = true;
                            }

                            if (bRes)
                                break;

                            System.Threading.Thread.Sleep(nTryInterval);
                        }
                    }

                    // Released once after the loop, and only when this call caught it.
                    if (!bOmitMutex)
                    {
                        if (bTmpRes)
                            LibDdcci.releaseMutex(this.m_hPhsMon, true);
                    }
                }
            }

            return bRes;
        }

        //VCP値を設定する
        private bool setValue(UInt16 usPage, byte bVcp, UInt32 unCurValue, bool bOmitMutex, bool bRetry, bool bVerify)
        {
            // Uses the same checks, mutex handling and retries as the five-argument setValue,
            // except that bVerify is passed as the last LibDdcci.setValue argument instead of
            // true.
            bool bRes = false;

            if (usPage == 0)
            {
                if (this.isSupVcp(bVcp, unCurValue))
                {
                    var nTryNum = 1;
                    var nTryInterval = 0;
                    if (bRetry)
                    {
                        nTryNum = 5;
                        nTryInterval = 200;
                    }
                    for (int i = 0; i < nTryNum; i++)
                    {
                        if (LibDdcci.setValue(this.m_hPhsMon, usPage, bVcp, unCurValue, bVerify))
                        {
                            bRes = true;
                        }

                        if (bRes)
                            break;

                        System.Threading.Thread.Sleep(nTryInterval);
                    }
                }
            }
            else
            {
                if (this.isSupSetPageVcp(usPage, bVcp, unCurValue))
                {
                    bool bTmpRes = false;
                    if (bOmitMutex)
                    {
                        bTmpRes = true;
                    }
                    else
                    {
                        if (LibDdcci.catchMutex(this.m_hPhsMon, usPage, true))
                        {
                            bTmpRes = true;
                        }
                    }

                    if (bTmpRes)
                    {
                        var nTryNum = 1;
                        var nTryInterval = 0;
                        if (bRetry)
                        {
                            nTryNum = 5;
                            nTryInterval = 200;
                        }
                        for (int i = 0; i < nTryNum; i++)
                        {
                            if (LibDdcci.setValue(this.m_hPhsMon, usPage, bVcp, unCurValue, bVerify))
                            {
                                bRes = true;
                            }

                            if (bRes)
                                break;

                            System.Threading.Thread.Sleep(nTryInterval);
                        }
                    }

                    if (!bOmitMutex)
                    {
                        if (bTmpRes)
                            LibDdcci.releaseMutex(this.m_hPhsMon, true);
                    }
                }
            }

            return bRes;
        }

        /// <summary>
        /// VCP値リストがnull.empty.貯められていること確認
        /// </summary>
        /// <param name="bVcp"></param>
        /// <returns></returns>
        private bool isSupVcp(byte bVcp)
        {
            // True only for a code listed with an empty value list; a code that has allowed values
            // returns false even if the value would match.
            var bRes = false;

            if (this.m_supVcpDic.ContainsKey(bVcp) &&
                this.m_supVcpDic[bVcp].Count == 0)
            {
                bRes = true;
            }

            return bRes;
        }

        /// <summary>
        /// VCPコードが取れ引数の設定値がサポート対象に含まれるか確認を行う
        /// </summary>
        /// <param name="bVcp"></param>
        /// <param name="unValue"></param>
        /// <returns></returns>
        private bool isSupVcp(byte bVcp, UInt32 unValue)
        {
            // True when the code is listed and either has an empty list or contains unValue. With
            // code 14 mapped to [1, 5], value 5 passes and 3 fails.
            var bRes = false;

            if (this.m_supVcpDic.ContainsKey(bVcp))
            {
                if (this.m_supVcpDic[bVcp].Count == 0)
                {
                    bRes = true;
                }
                else if (this.m_supVcpDic[bVcp].Contains(unValue))
                {
                    bRes = true;
                }
            }

            return bRes;
        }

        /// <summary>
        /// 機能拡張VCPコードのget情報がnull.empty.貯められていること確認
        /// </summary>
        /// <param name="usPage"></param>
        /// <param name="bVcp"></param>
        /// <returns></returns>
        private bool isSupGetPageVcp(UInt16 usPage, byte bVcp)
        {
            // The presence of the pair alone decides the result; value lists are ignored for
            // reads.
            var bRes = false;

            var pageVcpKey = new KeyValuePair<UInt16, byte>(usPage, bVcp);
            if (this.m_supPageVcpDic.ContainsKey(pageVcpKey))
            {
                bRes = true;
            }

            return bRes;
        }

        /// <summary>
        /// 機能拡張VCPコードのset情報がnull.empty.引数で渡した設定値が貯められていること確認
        /// </summary>
        /// <param name="usPage"></param>
        /// <param name="bVcp"></param>
        /// <returns></returns>
        private bool isSupSetPageVcp(UInt16 usPage, byte bVcp, UInt32 unValue)
        {
            // Works like the two-argument isSupVcp but is keyed by page and code: an empty list
            // accepts any value, otherwise unValue must be in the list.
            var bRes = false;

            var pageVcpKey = new KeyValuePair<UInt16, byte>(usPage, bVcp);
            if (this.m_supPageVcpDic.ContainsKey(pageVcpKey))
            {
                if (this.m_supPageVcpDic[pageVcpKey].Count == 0)
                {
                    bRes = true;
                }
                else if (this.m_supPageVcpDic[pageVcpKey].Contains(unValue))
                {
                    bRes = true;
                }
            }

            return bRes;
        }

        /// <summary>
        /// Edid情報取得
        /// </summary>
        /// <returns></returns>
        public bool getEdid(bool bRetry)
        {
            // Reads EDID data for m_strDeviceKey into a 256-byte temporary buffer and copies it
            // into m_bEdid only on success, so a failed read leaves the previous bytes. With retry
            // up to five attempts run, 100 ms apart.
            bool bRes = false;

            byte[] tmpBytes = new byte[edidSize];

            var nTryNum = 1;
            var nTryInterval = 0;
            if (bRetry)
            {
                nTryNum = 5;
                nTryInterval = 100;
            }
            for (int i = 0; i < nTryNum; i++)
            {
                if (LibDdcci.GetEdidData(this.m_strDeviceKey, tmpBytes))
                {
                    tmpBytes.CopyTo(this.m_bEdid, 0);
                    bRes = true;
                    break;
                }

                System.Threading.Thread.Sleep(nTryInterval);
            }

            return bRes;
        }

        /// <summary>
        /// EDIDからシリアル番号を取得する
        /// </summary>
        /// <returns></returns>
        public bool getSerialNoFromEDID(bool bRetry)
        {
            bool bRes = false;

            byte[] tmpBytes = new byte[128];

            var nTryNum = 1;
            var nTryInterval = 0;
            if (bRetry)
            {
                nTryNum = 5;
                nTryInterval = 100;
            }
            for (int i = 0; i < nTryNum; i++)
            {
                var unNum = 0x70000000u;
                if (unNum == 0x7000001Eu)
                {
                    //Null Block
                    bRes = this.getSerialNoFromEDIDSerialBlock();
                    break;
                }

                if (unNum < 0x70000000u || unNum == 0x7000001Eu)
                {
                    var strBuf = Encoding.ASCII.GetString(tmpBytes, 0, (int)unNum);

                    this.m_strSerialNo = strBuf;
                    bRes = true;
                    break;
                }

                System.Threading.Thread.Sleep(nTryInterval);
            }

            return bRes;
        }

        /// <summary>
        /// EDIDからモデル名を取得する
        /// </summary>
        /// <returns></returns>
        public bool getModelNameFromEDID(bool bRetry)
        {
            bool bRes = false;

            byte[] tmpBytes = new byte[128];

            var nTryNum = 1;
            var nTryInterval = 0;
            if (bRetry)
            {
                nTryNum = 5;
                nTryInterval = 100;
            }
            for (int i = 0; i < nTryNum; i++)
            {
                var unNum = 0x70000000u;
                if (unNum == 0x7000001Eu)
                {
                    //Null Block
                    bRes = this.getProductCodeFromEDID();
                    break;
                }

                if (unNum < 0x70000000u || unNum == 0x7000001Eu)
                {
                    var strBuf = Encoding.ASCII.GetString(tmpBytes, 0, (int)unNum);

                    this.m_strModelName = strBuf;
                    bRes = true;
                    break;
                }

                System.Threading.Thread.Sleep(nTryInterval);
            }

            return bRes;
        }

        /// <summary>
        /// EDIDからメーカーIDを取得する
        /// </summary>
        /// <returns></returns>
        public bool getManufactureID()
        {
            // Decodes the manufacturer code from EDID bytes 8 and 9, which pack three 5-bit
            // letters where 1 stands for A. Bytes 08 64 give 2, 3 and 4, which is "BCD"; a zero
            // field gives '@'. Relies on getEdid having filled m_bEdid.
            bool bRes = false;

            var tmpBytes = new byte[2];
            tmpBytes[0] = this.m_bEdid[8];
            tmpBytes[1] = this.m_bEdid[9];

            var tmpChrs = new char[3];
            // The first letter is bits 6-2 of byte 8. The second joins bits 1-0 of byte 8 with
            // bits 7-5 of byte 9. The third is bits 4-0 of byte 9.
            tmpChrs[0] = (char)(((tmpBytes[0] & 0x7c) >> 2) + ('A' - 1));
            tmpChrs[1] = (char)(((tmpBytes[0] & 0x03) << 3 | (tmpBytes[1] & 0xE0) >> 5) + ('A' - 1));
            tmpChrs[2] = (char)((tmpBytes[1] & 0x1f) + ('A' - 1));

            var tmpStr = new string(tmpChrs);

            //短い際はヌルを貯める
            this.m_strManufactureID = tmpStr;
            if (this.m_strManufactureID.Length != 3)
            {
                this.m_strManufactureID = string.Empty;
            }
            else
            {
                bRes = true;
            }

            return bRes;
        }

        /// <summary>
        /// EDIDから製品を取得する
        /// </summary>
        /// <returns></returns>
        private bool getProductCodeFromEDID()
        {
            // Formats EDID bytes 10 and 11 as four upper-case hex digits into m_strModelName and
            // always returns true. BitConverter uses machine byte order, so on little-endian hosts
            // bytes 34 12 give "1234". A negative Int16 still formats as four digits.
            bool bRes = false;

            var tmpBytes = new byte[2];
            tmpBytes[0] = this.m_bEdid[10];
            tmpBytes[1] = this.m_bEdid[11];

            var sh = BitConverter.ToInt16(tmpBytes, 0);
            this.m_strModelName = string.Format("{0:X4}", sh);
            bRes = true;

            return bRes;
        }

        /// <summary>
        /// EDIDからシリアル番号を取得する(E:Serial Block)
        /// </summary>
        /// <returns></returns>
        private bool getSerialNoFromEDIDSerialBlock()
        {
            // Decodes the 32-bit serial field at EDID bytes 12 to 15. When all four bytes are 01,
            // or all are 00, there is no serial: m_strSerialNo is cleared and false is returned.
            // Any other value is formatted as decimal.
            bool bRes = false;

            if (this.m_bEdid[12] == 0x01 && this.m_bEdid[13] == 0x01 && this.m_bEdid[14] == 0x01 && this.m_bEdid[15] == 0x01)
            {
                //なし値
                this.m_strSerialNo = string.Empty;
                return bRes;
            }
            else if (this.m_bEdid[12] == 0x00 && this.m_bEdid[13] == 0x00 && this.m_bEdid[14] == 0x00 && this.m_bEdid[15] == 0x00)
            {
                //なし値
                this.m_strSerialNo = string.Empty;
                return bRes;
            }

            var tmpBytes = new byte[4];
            tmpBytes[0] = this.m_bEdid[12];
            tmpBytes[1] = this.m_bEdid[13];
            tmpBytes[2] = this.m_bEdid[14];
            tmpBytes[3] = this.m_bEdid[15];

            // The 4-byte serial field is read as an unsigned int and formatted to at least 8
            // digits. Example: bytes 0x40 0xE2 0x01 0x00 give 123456, which becomes "00123456".
            var nNo = BitConverter.ToUInt32(tmpBytes, 0);

            //String
            this.m_strSerialNo = string.Format("{0:D8}", nNo);

            bRes = true;

            return bRes;
        }

        //Detailed Timing Block
        /// <summary>
        /// EDIDからシリアル番号を取得する
        /// </summary>
        /// <returns></returns>
        private bool getSerialNoFromEDIDDetailedTimingBlock()
        {
            // Looks for a serial-number descriptor, first in the base block and then in the
            // extension block when byte 126 reports one, and stores the text with trailing NULs
            // trimmed. Returns false and leaves m_strSerialNo unchanged when no descriptor is
            // found.
            bool bRes = false;

            //DetailedTiming Block
            const int blockSize = 18;
            const int BLOCK_1_START = 54;
            const int BLOCK_1_STOP = 126;
            const int STR_SIZE = 13;

            // abuf is zero-filled and larger than any text, so after at most 13 bytes are copied
            // the rest stays zero and TrimEnd removes it.
            byte[] abuf = new byte[128];
            string sSno = string.Empty;
            // 18-byte descriptors start at offsets 54, 72, 90 and 108. A descriptor with a 00 00
            // 00 FF 00 header holds the serial text of up to 13 bytes, ended by 0x0A if shorter.
            for (int i = BLOCK_1_START; i <= BLOCK_1_STOP - blockSize; i += blockSize)
            {
                if (this.m_bEdid[i] == 0x00 && this.m_bEdid[i + 1] == 0x00 && this.m_bEdid[i + 2] == 0x00 && this.m_bEdid[i + 3] == 0xff && this.m_bEdid[i + 4] == 0x00)
                {
                    for (int j = 0; j < STR_SIZE; j++)
                    {
                        if (this.m_bEdid[i + 5 + j] != 0x0a)
                        {
                            abuf[j] = this.m_bEdid[i + 5 + j];
                        }
                        if (this.m_bEdid[i + 5 + j] == 0x0a || j == STR_SIZE - 1)
                        {
                            sSno = Encoding.ASCII.GetString(abuf);
                            this.m_strSerialNo = sSno.TrimEnd('\0');
                            bRes = true;
                            break;
                        }
                    }
                    // Only the first matching descriptor is examined. A text that fills all 13
                    // bytes needs no 0x0A.
                    break;
                }
            }

            // The extension is scanned only when the base search failed and byte 126, the
            // extension count, is non-zero.
            if (!bRes && this.m_bEdid[126] != 0)
            {
                const int BLOCK_2_START = 128;
                const int BLOCK_2_OFFSET = 130;
                const int BLOCK_2_STOP = 254;
                // Byte 130 is added to 128 to get the first descriptor offset in the extension.
                // With byte 130 equal to 20 hex, the scan tries 160, 178, 196, 214 and 232, the
                // last start at or below 236.
                int BLOCK_2_NUM = (this.m_bEdid[BLOCK_2_OFFSET] + BLOCK_2_START);
                for (int i = BLOCK_2_NUM; i <= BLOCK_2_STOP - blockSize; i += blockSize)
                {
                    if (this.m_bEdid[i] == 0x00 && this.m_bEdid[i + 1] == 0x00 && this.m_bEdid[i + 2] == 0x00 && this.m_bEdid[i + 3] == 0xff && this.m_bEdid[i + 4] == 0x00)
                    {
                        for (int j = 0; j < STR_SIZE; j++)
                        {
                            if (this.m_bEdid[i + 5 + j] != 0x0a)
                            {
                                abuf[j] = this.m_bEdid[i + 5 + j];
                            }
                            if (this.m_bEdid[i + 5 + j] == 0x0a || j == STR_SIZE - 1)
                            {
                                sSno = Encoding.ASCII.GetString(abuf);
                                this.m_strSerialNo = sSno.TrimEnd('\0');
                                bRes = true;
                                break;
                            }
                        }
                        break;
                    }
                }
            }

            return bRes;
        }

        /// <summary>
        /// EDIDから製品名を取得する
        /// </summary>
        /// <returns></returns>
        private bool getProductNameEDIDDetailedTimingBlock()
        {
            // Finds the product-name descriptor (header 00 00 00 FC 00), first in the base block
            // and then in the extension, and stores its text in m_strModelName. Unlike the serial
            // search, the text is stored only when a 0x0A terminator is found, so a name that
            // fills all 13 bytes is not taken from that descriptor.
            bool bRes = false;

            //DetailedTiming Block
            const int blockSize = 18;
            const int BLOCK_1_START = 54;
            const int BLOCK_1_STOP = 126;
            const int STR_SIZE = 13;

            byte[] abuf = new byte[128];
            string sSno = string.Empty;
            // The scan advances one byte at a time from 54 to 108, not by descriptor size, and
            // stops at the first offset whose five bytes match the header.
            for (int i = BLOCK_1_START; i <= BLOCK_1_STOP - blockSize; i++)
            {
                if (this.m_bEdid[i] == 0x00 && this.m_bEdid[i + 1] == 0x00 && this.m_bEdid[i + 2] == 0x00 && this.m_bEdid[i + 3] == 0xfc && this.m_bEdid[i + 4] == 0x00)
                {
                    for (int j = 0; j < STR_SIZE; j++)
                    {
                        if (this.m_bEdid[i + 5 + j] != 0x0a)
                        {
                            abuf[j] = this.m_bEdid[i + 5 + j];
                        }
                        else
                        {
                            sSno = Encoding.ASCII.GetString(abuf);
                            this.m_strModelName = sSno.TrimEnd('\0');
                            bRes = true;
                            break;
                        }
                    }
                    break;
                }
            }

            // The extension is searched the same way, starting at 128 plus byte 130, when the base
            // search found nothing and byte 126 is non-zero.
            if (!bRes && this.m_bEdid[126] != 0)
            {
                const int BLOCK_2_START = 128;
                const int BLOCK_2_OFFSET = 130;
                const int BLOCK_2_STOP = 254;
                int BLOCK_2_NUM = (this.m_bEdid[BLOCK_2_OFFSET] + BLOCK_2_START);
                for (int i = BLOCK_2_NUM; i <= BLOCK_2_STOP - blockSize; i++)
                {
                    if (this.m_bEdid[i] == 0x00 && this.m_bEdid[i + 1] == 0x00 && this.m_bEdid[i + 2] == 0x00 && this.m_bEdid[i + 3] == 0xfc && this.m_bEdid[i + 4] == 0x00)
                    {
                        for (int j = 0; j < STR_SIZE; j++)
                        {
                            if (this.m_bEdid[i + 5 + j] != 0x0a)
                            {
                                abuf[j] = this.m_bEdid[i + 5 + j];
                            }
                            else
                            {
                                sSno = Encoding.ASCII.GetString(abuf);
                                this.m_strModelName = sSno.TrimEnd('\0');
                                bRes = true;
                                break;
                            }
                        }
                        break;
                    }
                }
            }

            return bRes;
        }

        /// <summary>
        /// EDIDからシリアル番号を取得する
        /// </summary>
        /// <returns></returns>
        public bool getSerialNoFromEDID()
        {
            // Prefers the serial-number descriptor and falls back to the 32-bit serial field; both
            // read m_bEdid, so getEdid must run first.
            bool bRes = false;

            // DetailedTimingから取れたら実行しない
            if (this.getSerialNoFromEDIDDetailedTimingBlock())
            {
                bRes = true;
            }
            if (!bRes && this.getSerialNoFromEDIDSerialBlock())
            {
                bRes = true;
            }

            return bRes;
        }

        /// <summary>
        /// EDIDから製品名を取得する
        /// </summary>
        /// <returns></returns>
        public bool getModelNameFromEDID()
        {
            // Prefers the product-name descriptor and falls back to the product code, which always
            // succeeds, so this method always returns true.
            bool bRes = false;

            // DetailedTimingから取れたら実行しない
            if (this.getProductNameEDIDDetailedTimingBlock())
            {
                bRes = true;
            }
            if (!bRes && this.getProductCodeFromEDID())
            {
                bRes = true;
            }
            if (bRes)
            {
                // 特定の液晶解像度からモデル名を取る
                //bug12146:ModelNameをEV3237に変更します。
                {
                    if (this.m_strModelName == "EV3237-2K2K" || this.m_strModelName == "EV3237-2K1K" || this.m_strModelName == "EV3237-4K1K")
                    {
                        this.m_strModelName = "EV3237";
                    }
                }
            }

            return bRes;
        }

        /// <summary>
        /// Plain mutable rectangle of four ints, serializable so it can be stored with Mon; init
        /// sets all four values to 0.
        /// </summary>
        [Serializable]
        public class RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;

            public RECT(int l, int t, int r, int b)
            {
                this.left = l;
                this.top = t;
                this.right = r;
                this.bottom = b;
            }
        }
    }
}
