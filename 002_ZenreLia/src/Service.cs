/*
 * Holds plain data objects for a schedule entry, a PC with its monitors, and a system log record,
 * plus the routines that fill a PC's monitor data. Pc keeps its monitor count, monitor list and
 * power-off flag inside one PcInfo object, so replacing that object swaps all three together.
 * getMonInfo runs the monitor operation process and, on success, adopts the deserialized PcInfo;
 * createValueList then turns each monitor flagged m_bDdcciExSup into a string dictionary of
 * network identity and operation values. The Dummy methods fill the same structures with synthetic
 * monitors and values built from the IP address, the PC name and the current clock.
 */
using System.ServiceProcess;
using ZenreLia.SysLogger;
using static ZenreLia.LibSche;
using System;
using System.Collections.Generic;
using System.Threading;

namespace ZenreLia
{
	public class Sche
	{
		private Day day;
		public Day m_day {
			get { return this.day; }
			set { this.day = value; }
		}
		private int nHour;
		public int m_nHour {
			get { return this.nHour; }
			set { this.nHour = value; }
		}
		private int nMinute;
		public int m_nMinute {
			get { return this.nMinute; }
			set { this.nMinute = value; }
		}
		private Auther author;
		public Auther m_author {
			get { return this.author; }
			set { this.author = value; }
		}
		private bool bOnce;
		public bool m_bOnce {
			get { return this.bOnce; }
			set { this.bOnce = value; }
		}
		private OpeData opeData;
		public OpeData m_opeData {
			get { return this.opeData; }
			set { this.opeData = value; }
		}

		public Sche()
		{
			init();
		}

		/// <summary>
		/// Defaults give a schedule that runs every day at 00:00 as Admin, repeating rather than
		/// once, with an empty OpeData.
		/// </summary>
		private void init()
		{
			this.m_day = Day.Everyday;
			this.m_nHour = 0;
			this.m_nMinute = 0;
			this.m_author = Auther.Admin;
			this.m_bOnce = false;
			this.m_opeData = new OpeData();
		}
	}

	public class Pc
	{
		private Net net;
		public Net m_net {
			get { return this.net; }
			set { this.net = value; }
		}

		public uint m_unMonNum {
			get { return this.pcInfo.m_unMonNum; }
			set { this.pcInfo.m_unMonNum = value; }
		}
		public List<Mon> m_monList {
			get { return this.m_pcInfo.m_monList; }
			set { this.m_pcInfo.m_monList = value; }
		}

		public bool m_bPwrOffbyApl {
			get { return this.pcInfo.m_bPwrOffbyApl; }
			set { this.pcInfo.m_bPwrOffbyApl = value; }
		}
		private int nUserNumBk;
		public int m_nUserNumBk {
			get { return this.nUserNumBk; }
			set { this.nUserNumBk = value; }
		}
		private PcInfo pcInfo;
		public PcInfo m_pcInfo {
			get { return this.pcInfo; }
			set { this.pcInfo = value; }
		}

		public bool HasDdcciExSupportMonitor {
			get {
				return this.pcInfo.HasDdcciExSupportMonitor;
			}
		}

		/// <summary>
		/// Treats any running process named explorer as a sign that a user is logged on; each read
		/// enumerates the processes again.
		/// </summary>
		public bool IsLogon {
			get {
				System.Diagnostics.Process[] proList = System.Diagnostics.Process.GetProcessesByName("explorer");
				return proList.Length > 0;
			}
		}

		public Pc()
		{
			init();
		}

		/// <summary>
		/// pcInfo must be created first, because m_unMonNum, m_monList and m_bPwrOffbyApl read and
		/// write through it and would throw NullReferenceException otherwise.
		/// </summary>
		private void init()
		{
			this.pcInfo = new PcInfo();
			this.m_net = new Net();
			this.m_unMonNum = 0;
			this.m_monList = new List<Mon>();
			this.m_bPwrOffbyApl = false;
			this.m_nUserNumBk = 0;
		}
		/// <summary>
		/// PCから操作値を読み込み、値のリストを作成する
		/// </summary>
		/// <param name="valueList">操作値のリスト</param>
		/// <returns>取得結果(true:成功/false：失敗)</returns>
		public bool createValueList(ref List<Dictionary<string, string>> valueList)
		{
			bool bRet = false;
			// 読み込みフラグ
			bool bOpeFlg = false;
			// This first pass only decides whether any monitor qualifies; with none, the method
			// returns true and valueList gets no rows.
			foreach (Mon mon in this.m_monList)
			{
				if (mon.m_bDdcciExSup)
				{
					bOpeFlg = true;
					break;
				}
			}

			if (bOpeFlg)
			{
				foreach (Mon mon in this.m_monList)
				{
					// SomnoCom対応モニタのみ
					if (mon.m_bDdcciExSup)
					{
						Dictionary<string, string> temp = new Dictionary<string, string>();
						temp["DomainName"] = m_net.m_strDomainName;
						temp["IpAds"] = m_net.m_ipAds.ToString();
						temp["PcName"] = m_net.m_strPcName;
						temp["ModelName"] = mon.m_strModelName;
						temp["SerialNo"] = mon.m_strSerialNo;
						foreach (Ope ope in mon.m_opeData.m_opeList)
						{
							// Each operation id becomes a key whose value is the current and
							// maximum value joined by a space, e.g. value 30 and max 100 give "30
							// 100"; an id equal to one of the fixed keys above replaces that
							// entry.
							temp[ope.m_strOpeId] = ope.m_nValue.ToString() + " " + ope.m_nMaxValue.ToString();
						}
						// Rows are appended to the caller's list, which is not cleared here, so
						// repeated calls accumulate rows.
						valueList.Add(temp);

						bRet = true;
					}
				}
			}
			else
			{
				bRet = true; // valueListは0行
			}

			return bRet;
		}
		/// <summary>
		/// モニタ操作プロセスを実行し、PCのモニタ情報を取得する
		/// </summary>
		/// <param name="exitCode">モニタ操作プロセスの終了コード</param>
		/// <returns>取得結果(true:成功/false：失敗)</returns>
		public bool getMonInfo(out int exitCode)
		{
			bool bRet = false;
			// Stays NO_SET (1) unless the monitor process returns, so callers see a non-zero code
			// when setup or the call throws.
			exitCode = OpeMonInfo.NO_SET;
			try
			{

				
				OpeMonInfo opeMonInfo = new OpeMonInfo();

				// 操作値を取得
				opeMonInfo.InitSearch();
				// The wait limit for the external monitor process comes from the shared
				// configuration in Content.m_inst.
				int monTimeout = Content.m_inst.m_confData.m_nMonProcWaitTimeout;
				exitCode = OpeMonProc.OperationMonitor(opeMonInfo, monTimeout);


				if (exitCode == OpeMonInfo.SUCCESS)
				{
					// The process's result is only read back when its exit code is SUCCESS; any
					// other code returns false with that code passed out.
					OpeMonInfo resultOpeMonInfo = OpeMonProc.DeserializeParam();
					bRet = resultOpeMonInfo.m_targetMon.m_bSuccess;
					if (bRet)
					{
						bRet = false;
						PcInfo pcInfo = OpeMonProc.DeserializePcInfo();
						// pcInfo is replaced only with a non-null result, so a failed read keeps
						// the previous monitor list and count.
						if(pcInfo != null)
						{
							this.pcInfo = pcInfo;
							bRet = true;
                        }

					}
				}
			}
			catch (Exception ex)
			{
				// Exceptions are logged at Info level, prefixed with the IP of Content.m_inst.m_pc
				// rather than this instance's m_net, and reported as false.
				SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + ex.Message);
				bRet = false;
			}
			return bRet;
		}

		/// <summary>
		/// ダミーのモニタ情報を作成する
		/// </summary>
		/// <returns>取得結果(true:成功/false：失敗)</returns>
		public bool getMonInfoDummy()
		{
            // Blocks the calling thread for 40 seconds before building the dummy data.
            System.Threading.Thread.Sleep(40 * 1000);

            bool bRet = false;
			// The list is rebuilt with exactly two new monitors, indexed 0 and 1, and that index
			// is appended to each generated serial and model.
			this.m_monList.Clear();
            Mon mon = new Mon();
            this.m_monList.Add(mon);
            Mon mon2 = new Mon();
            this.m_monList.Add(mon2);
            int index = 0;
            foreach (Mon mon3 in this.m_monList)
            {
                bool bMutex = false;
                try
                {
                    //PCから取得できる情報で代用

                    string serialNo = string.Empty;
                    string target = string.Empty;
                    target = Content.m_inst.m_pc.m_net.m_ipAds.ToString();
                    string[] ss = target.Split('.');
                    // If the IP text does not split into four parts, serialNo stays empty here,
                    // and the later ss[3] access throws into the catch, leaving that monitor
                    // without m_bDdcciExSup.
                    if (ss.Length == 4)
                    {
                        //IPアドレスを12桁(3桁固定)で表記
                        target = ss[0].PadLeft(3, '0') + ss[1].PadLeft(3, '0') + ss[2].PadLeft(3, '0') + ss[3].PadLeft(3, '0');

                        serialNo = target.Substring(2, 1) + target.Substring(1, 1) + target.Substring(0, 1) +
                            target.Substring(5, 1) + target.Substring(4, 1) + target.Substring(3, 1) +
                            target.Substring(8, 1) + target.Substring(7, 1) + target.Substring(6, 1) +
                            target.Substring(11, 1) + target.Substring(10, 1) + target.Substring(9, 1);
                    }
                    mon3.m_strSerialNo = serialNo + index.ToString();


                    string model = string.Empty;
                    string pcName = string.Empty;
                    pcName = Content.m_inst.m_pc.m_net.m_strPcName.ToUpper();
                    //10未満なら10に足り細かった分をSで埋める
                    pcName = pcName.PadRight(10, 'S');
                    // Characters 9 down to 6 are taken in reverse and the padded last octet
                    // appended, e.g. "PC01" becomes "PC01SSSSSS" and, with last octet 5, the model
                    // is "SSSS005" plus the index.
                    model = pcName.Substring(9, 1) + pcName.Substring(8, 1) + pcName.Substring(7, 1) + pcName.Substring(6, 1) + ss[3].PadLeft(3, '0');
                    mon3.m_strModelName = model + index.ToString();

                    mon3.m_bDdcciExSup = true;
                    bRet = true;
                }
                catch (Exception ex)
                {
                    SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + ex.Message);
                }
                finally
                {
                    if (bMutex)
                    {
                        LibDdcci.releaseMutex(mon3.m_hPhsMon, true);
                    }
                }

                index++;
            }
            // SomnoCom対応モニタなし
            bool som = false;
            foreach (Mon m in m_monList)
            {
                if (m.m_bDdcciExSup)
                {
                    som = true;
                }
            }
            // With no monitor flagged, the result is still true.
            if (!som)
            {
                bRet = true;
            }
            return bRet;
		}
		/// <summary>
		/// ダミーの操作値を作成する
		/// </summary>
		/// <returns>取得結果(true:成功/false：失敗)</returns>
		public bool getMonValueDummy()
		{
			bool bRet = false;
			// 読み込みフラグ
			bool bOpeFlg = false;
			foreach (Mon mon in this.m_monList)
			{
				if (mon.m_bDdcciExSup)
				{
					bOpeFlg = true;
					break;
				}
			}

			if (bOpeFlg)
			{
				foreach (Mon mon in this.m_monList)
				{
					// SomnoCom対応モニタのみ
					if (mon.m_bDdcciExSup)
					{
						// Only monitors whose operation file loads get values; the loaded
						// m_opeList decides how many entries exist.
						if (mon.m_opeData.loadFile())
						{
							int n = 0;
							foreach (Ope ope in mon.m_opeData.m_opeList)
							{
								// Only the first four operations get synthetic values; later
								// entries keep what loadFile gave them.
								if (n == 0)
								{
									// Hour times minute, e.g. 14:30 gives 420, within the 0 to
									// 65535 range set below.
									ope.m_nValue = DateTime.Now.Hour * DateTime.Now.Minute;
									ope.m_nMaxValue = 65535;
									ope.m_nMinValue = 0;
									ope.m_bResult = true;
								}
								else if (n == 1)
								{
									// Minute parity gives 0 or 1 with a maximum of 1.
									ope.m_nValue = DateTime.Now.Minute % 2;
									ope.m_nMaxValue = 1;
									ope.m_nMinValue = 0;
									ope.m_bResult = true;
								}
								else if (n == 2)
								{
									// Second parity gives 0 or 1 with a maximum of 1.
									ope.m_nValue = DateTime.Now.Second % 2;
									ope.m_nMaxValue = 1;
									ope.m_nMinValue = 0;
									ope.m_bResult = true;
								}
                                else if(n == 3)
                                {
                                    // Multiplication runs before the remainder, e.g. minute 30 and
                                    // second 45 give 1350 % 200 = 150, within 0 to 200.
                                    ope.m_nValue = DateTime.Now.Minute * DateTime.Now.Second % 200;
                                    ope.m_nMaxValue = 200;
                                    ope.m_nMinValue = 0;
                                    ope.m_bResult = true;
                                }
								n++;
							}
							// 全ての設定値が取り込めていること
							if (n == mon.m_opeData.m_opeList.Count)
							{
								bRet = true;

							}
						}
					}
				}
			}
			else
			{
				bRet = true; // valueListは0行
			}

			return bRet;
		}
	}

	/// <summary>
	/// Log record whose text fields start empty rather than null.
	/// </summary>
	public class SysLog
	{
            private string strLog;
            public string m_strLog
            {
                  get { return this.strLog; }
                  set { this.strLog = value; }
            }

            private DateTime dateTime;
            public DateTime m_dateTime
            {
                  get { return this.dateTime; }
                  set { this.dateTime = value; }
            }

            private string strLogId;
            public string m_strLogId
            {
                  get { return this.strLogId; }
                  set { this.strLogId = value; }
            }

            private string strInfo;
            public string m_strInfo
            {
                  get { return this.strInfo; }
                  set { this.strInfo = value; }
            }

            private string strMsg;
            public string m_strMsg
            {
                  get { return this.strMsg; }
                  set { this.strMsg = value; }
            }

		public SysLog()
		{
			init();
		}

		private void init()
		{
            this.m_strLog = string.Empty;
            // The timestamp is the construction time unless a caller overwrites it.
            this.m_dateTime = DateTime.Now;
            this.m_strLogId = string.Empty;
            this.m_strInfo = string.Empty;
            this.m_strMsg = string.Empty;
		}
	}

}
