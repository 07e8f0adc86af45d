-- The console's database (main.sqlite); the start command lays it out as bk/main.bk.
CREATE TABLE PcTbl (
    PcId INTEGER PRIMARY KEY AUTOINCREMENT,
    PcName TEXT NOT NULL DEFAULT '',
    IpAds TEXT NOT NULL DEFAULT '',
    DomainName TEXT NOT NULL DEFAULT '',
    PcState TEXT NOT NULL DEFAULT '0',
    MacAds TEXT NOT NULL DEFAULT '',
    WorkingTime TEXT NOT NULL DEFAULT '10',
    LastConnectDate TEXT NOT NULL DEFAULT ''
);
CREATE TABLE MonTbl (
    MonId INTEGER PRIMARY KEY AUTOINCREMENT,
    PcId TEXT NOT NULL DEFAULT '',
    IpAds TEXT NOT NULL DEFAULT '',
    ModelName TEXT NOT NULL DEFAULT '',
    SerialNo TEXT NOT NULL DEFAULT '',
    Manufacture TEXT NOT NULL DEFAULT '',
    StdDDCSupFlg TEXT NOT NULL DEFAULT 'False',
    ExtDDCSupFlg TEXT NOT NULL DEFAULT 'False',
    PlaceValue TEXT NOT NULL DEFAULT '',
    AssetValue TEXT NOT NULL DEFAULT '',
    RemainingTime TEXT NOT NULL DEFAULT '',
    UsageTimeValue TEXT NOT NULL DEFAULT '',
    PwrValue TEXT NOT NULL DEFAULT '',
    EcoValue TEXT NOT NULL DEFAULT '',
    BriValue TEXT NOT NULL DEFAULT '',
    KeylockValue TEXT NOT NULL DEFAULT '',
    LatestLog TEXT NOT NULL DEFAULT '',
    LastConnectDt TEXT NOT NULL DEFAULT '',
    DelFlg TEXT NOT NULL DEFAULT 'False'
);
CREATE TABLE MonScheTbl (
    ScheId INTEGER PRIMARY KEY AUTOINCREMENT,
    PcId TEXT NOT NULL DEFAULT '',
    Day TEXT NOT NULL DEFAULT '',
    Hour TEXT NOT NULL DEFAULT '',
    Minute TEXT NOT NULL DEFAULT '',
    AuthorId TEXT NOT NULL DEFAULT '',
    OnceFlag TEXT NOT NULL DEFAULT 'False',
    NextDateTime TEXT NOT NULL DEFAULT '',
    PwrValue TEXT NOT NULL DEFAULT ''
);
CREATE TABLE UsageTimeTbl (
    MonId TEXT NOT NULL,
    Month TEXT NOT NULL,
    StartTime TEXT NOT NULL DEFAULT '0',
    LastTime TEXT NOT NULL DEFAULT '0',
    CountDay INTEGER NOT NULL DEFAULT 1,
    LastDay TEXT NOT NULL DEFAULT '',
    WorkingTime INTEGER NOT NULL DEFAULT 0,
    Bri TEXT NOT NULL DEFAULT '',
    PRIMARY KEY (MonId, Month)
);
CREATE VIEW MonInfoView AS
    SELECT p.PcId AS PcId, p.IpAds AS IpAds, p.PcName AS PcName, p.DomainName AS DomainName, p.PcState AS PcState,
           m.MonId AS MonId, m.ModelName AS ModelName, m.SerialNo AS SerialNo, m.PlaceValue AS PlaceValue,
           m.AssetValue AS AssetValue, m.Manufacture AS Manufacture, m.RemainingTime AS RemainingTime,
           m.StdDDCSupFlg AS StdDDCSupFlg, m.ExtDDCSupFlg AS ExtDDCSupFlg, m.UsageTimeValue AS UsageTimeValue,
           m.PwrValue AS PwrValue, m.EcoValue AS EcoValue, m.BriValue AS BriValue, m.KeylockValue AS KeylockValue,
           m.LatestLog AS LatestLog
    FROM MonTbl m JOIN PcTbl p ON m.PcId = p.PcId
    WHERE m.DelFlg = 'False';
