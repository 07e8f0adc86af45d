/*
 * Finds this machine's host name and then its first IPv4 address through DNS, and stores both in
 * properties. It also holds a TeleMsgData and a TransData that are created empty at construction.
 * getNetInfo runs the name lookup first and then resolves that stored name to an address, and it
 * reports success only if both steps succeed.
 */
using System;
using System.Net;
using System.Net.Sockets;


namespace IxvoDor
{
	class Net
	{
		/// インスタンス変数 ///////
		private string strPcName;		// パソコン名
		private TeleMsgData teleMsgData;
		private TransData transData;

		/// プロパティ ///////
		public IPAddress m_ipAds { get; set; }					// IPアドレス
		public string m_strPcName { get { return this.strPcName; } set { strPcName = value; } }	// パソコン名
		public TeleMsgData m_teleMsgData { get { return this.teleMsgData; } set { teleMsgData = value; } }	// テレメッセージ定義情報
		public TransData m_transData { get { return this.transData; } set { transData = value; } }	// 送信送受信情報

		/// コンストラクタ ///////
		public Net()
		{
			init();
		}

		/// 変数初期化 ///////
		private void init()
		{
			m_ipAds = new IPAddress(0);		// IPアドレスに0を代入（ゼロアドレス）
			m_strPcName = string.Empty;
			m_teleMsgData = new TeleMsgData();
			m_transData = new TransData();
		}

		/// <summary>
		/// IPアドレスとパソコン名取得
		/// </summary>
		/// <returns>
		///		true -> 正常
		///		false -> 異常
		/// </returns>
		public bool getNetInfo()
		{
			bool blnRtn = false;

			// The order matters because getIpAds resolves the name that getPcName stores; with &&
			// no address lookup is made when the name is empty.
			if (getPcName() && getIpAds(m_strPcName)) {
				blnRtn = true;
			}

			return blnRtn;
		}

		/// <summary>
		/// IPアドレス取得
		/// </summary>
		/// <returns>
		///		true -> IPアドレス取得成功
		///		false -> IPアドレス取得失敗
		/// </returns>
		private bool getIpAds(string strHostName)
		{
			bool blnRtn = false;
			IPAddress tmpIp = new IPAddress(0);
			IPHostEntry localEntry = null;

			localEntry = Dns.GetHostEntry(strHostName);

			for (int i = 0; i < localEntry.AddressList.Length; i++) {
				tmpIp = localEntry.AddressList[i];

				// Only the first IPv4 entry is examined; any later addresses are ignored.
				if (tmpIp.AddressFamily == AddressFamily.InterNetwork) {
					// A loopback, broadcast or any address is replaced by the zero address but
					// still counts as success, so callers must check m_ipAds as well as the return
					// value.
					if (tmpIp.Equals(IPAddress.Loopback) || tmpIp.Equals(IPAddress.Broadcast) || tmpIp.Equals(IPAddress.Any)) {
						m_ipAds = new IPAddress(0);		// IPアドレスに0を代入（ゼロアドレス）
					} else {
						m_ipAds = tmpIp;
					}

					blnRtn = true;
					break;

				}
			}

			// Returns false when the host has no IPv4 address, and m_ipAds then keeps its previous
			// value.
			return blnRtn;
		}

		/// <summary>
		/// パソコン名取得
		/// </summary>
		/// <returns>
		///		true -> パソコン名取得成功
		///		false -> パソコン名取得失敗
		/// </returns>
		private bool getPcName()
		{
			bool blnRtn = false;
			string tmpPcName = string.Empty;

			tmpPcName = Dns.GetHostName();

			// An empty host name leaves m_strPcName unchanged and returns false.
			if (tmpPcName != string.Empty) {
				m_strPcName = tmpPcName;

				blnRtn = true;
			}

			return blnRtn;
		}
	}
}
