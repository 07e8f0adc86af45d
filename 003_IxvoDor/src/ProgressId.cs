using IxvoDor;
using IxvoDor.SysLogger;
using Microsoft.Win32;

namespace IxvoDor
{
    /// <summary>
    /// 別スレッド処理
    /// </summary>
    public enum ProgressId
    {
      /// <summary>
      /// Values are numbered from 0 in the order listed, so inserting a member shifts every later
      /// value.
      /// </summary>
      RefreshMon = 0,         //月データ更新
      RefreshMonWithoutSearch,//月データ更新（画面表示処理なし）
      RegiSche,               //スケジュール処理中
      OpePwr,                 //電源ON/OFF
      OpeEco,                 //エコ持続時間設定
      OpeBri,                 //画面の明るさ設定
      OpePcPwr,               //PC電源ON/OFF設定
      OpeKeylock              //キーロック設定
    }
}
