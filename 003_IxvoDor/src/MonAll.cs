namespace IxvoDor
{
	/// <summary>
	/// One row per display, identified by PC ID and monitor ID. Every value is held as a string, so
	/// any numeric use must parse it and handle the empty string.
	/// </summary>
	class MonAll
	{
		public bool m_bChecked { get; set; }				// チェック状態
		public string m_strPcId { get; set; }				// パソコンID
		public string m_strIpAds { get; set; }				// IPアドレス
		public string m_strPcName { get; set; }				// パソコン名
		public string m_strDomainName { get; set; }			// ドメイン名
		public string m_strMonId { get; set; }				// モニタID
		public string m_strModelName { get; set; }			// 型式
		public string m_strSerialNo { get; set; }			// シリアル番号
		public string m_strPlaceValue { get; set; }			// 設置場所
		public string m_strAssetValue { get; set; }			// 資産番号
		/// <summary>
		/// Each measured item comes as a group of current, estimated (Max) and target (Ctm) values.
		/// PC state has no estimated value, and key lock has all three.
		/// </summary>
		public string m_strUsageTimeValue { get; set; }		// 累積使用時間
		public string m_strUsageTimeMaxValue { get; set; }	// 累積使用時間推定値
		public string m_strUsageTimeValueCtm { get; set; }	// 累積使用時間目標値
		public string m_strPwrValue { get; set; }			// 消費電力
		public string m_strPwrMaxValue { get; set; }		// 消費電力推定値
		public string m_strPwrValueCtm { get; set; }		// 消費電力目標値
		public string m_strEcoValue { get; set; }			// ECOモード
		public string m_strEcoMaxValue { get; set; }		// ECOモード推定値
		public string m_strEcoValueCtm { get; set; }		// ECOモード目標値
		public string m_strBriValue { get; set; }			// 輝度
		public string m_strBriMaxValue { get; set; }		// 輝度推定値
		public string m_strBriValueCtm { get; set; }		// 輝度目標値
		public string m_strLatestLog { get; set; }			// 最新伝送日時
		public string m_strManufacture { get; set; }		// 製造年月
		public string m_strRemainingTime { get; set; }		// 寿命残時間
		/// <summary>
		/// Unlike the other fields, these two hold support flags as strings, not measured values.
		/// </summary>
		public string m_strStdDDCSupFlg { get; set; }		// DDC/CI(規格標準)サポート有無
		public string m_strExtDDCSupFlg { get; set; }		// DDC/CI(規格外)サポート有無
		public string m_strMacAds { get; set; }				// MACアドレス
		public string m_strPcStateValue { get; set; }		// パソコンの状態
		public string m_strPcStateValueCtm { get; set; }	// パソコンの状態目標値
		public string m_strKeylockValue { get; set; }	// キーロック
		public string m_strKeylockMaxValue { get; set; }	// キーロック推定値
		public string m_strKeylockValueCtm { get; set; }	// キーロック目標値

		/// コンストラクタ
		public MonAll()
		{
			init();
		}

		// 変数初期化
		private void init()
		{
			// Every property must be listed here. Any property left out stays null instead of
			// empty, and code that reads it would then see null. Keep this list in step whenever a
			// field is added.
			m_bChecked = false;						// チェック状態
			m_strPcId = string.Empty;				// パソコンID
			m_strIpAds = string.Empty;				// IPアドレス
			m_strPcName = string.Empty;				// パソコン名
			m_strDomainName = string.Empty;			// ドメイン名
			m_strMonId = string.Empty;				// モニタID
			m_strModelName = string.Empty;			// 型式
			m_strSerialNo = string.Empty;			// シリアル番号
			m_strPlaceValue = string.Empty;			// 設置場所
			m_strAssetValue = string.Empty;			// 資産番号
			m_strUsageTimeValue = string.Empty;		// 累積使用時間
			m_strUsageTimeMaxValue = string.Empty;	// 累積使用時間推定値
			m_strUsageTimeValueCtm = string.Empty;	// 累積使用時間目標値
			m_strPwrValue = string.Empty;			// 消費電力
			m_strPwrMaxValue = string.Empty;		// 消費電力推定値
			m_strPwrValueCtm = string.Empty;		// 消費電力目標値
			m_strEcoValue = string.Empty;			// ECOモード
			m_strEcoMaxValue = string.Empty;		// ECOモード推定値
			m_strEcoValueCtm = string.Empty;		// ECOモード目標値
			m_strBriValue = string.Empty;			// 輝度
			m_strBriMaxValue = string.Empty;		// 輝度推定値
			m_strBriValueCtm = string.Empty;		// 輝度目標値
			m_strLatestLog = string.Empty;			// 最新伝送日時
			m_strManufacture = string.Empty;		// 製造年月
			m_strRemainingTime = string.Empty;		// 寿命残時間
			m_strStdDDCSupFlg = string.Empty;		// DDC/CI(規格標準)サポート有無
			m_strExtDDCSupFlg = string.Empty;		// DDC/CI(規格外)サポート有無
			m_strMacAds = string.Empty;				// MACアドレス
			m_strPcStateValue = string.Empty;		// パソコンの状態
			m_strPcStateValueCtm = string.Empty;	// パソコンの状態目標値
			m_strKeylockValue = string.Empty;	// キーロック
			m_strKeylockMaxValue = string.Empty;	// キーロック推定値
			m_strKeylockValueCtm = string.Empty;	// キーロック目標値
		}
	}
}
