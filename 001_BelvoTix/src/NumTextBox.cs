/*
 * Refuses clipboard pastes of text that contains anything but digits, by catching WM_PASTE before
 * the base text box handles it.
 */
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace BelvoTix
{
   class NumTextBox : TextBox
   {
      private const int WM_PASTE = 0x0302;

      /// <summary>
      /// ウインドウ メッセージ WM_PASTE を検出し，貼り付けられるデータが数字のみの
      /// データかチェックする．
      /// 
      /// 数字のみでないの場合，貼り付けを行わない．
      /// </summary>
      ///
      /// <param name="m">ウインドウ メッセージ</param>
      protected override void WndProc(ref System.Windows.Forms.Message m)
      {
         //検出したウインドウメッセージによる処理
         if (m.Msg == WM_PASTE)
         {
            // クリップボードのデータの取得
            IDataObject iData = Clipboard.GetDataObject();
            if (iData.GetDataPresent(DataFormats.Text))
            {
               // 貼り付けるデータが文字列の場合
               string strText = (string)iData.GetData(DataFormats.Text);
               // The pattern needs at least one digit, so a paste of empty text is dropped too;
               // clipboard data with no text format goes to the base control unchecked.
               if (!Regex.IsMatch(strText, @"^\d+$"))
               {
                  // 数字のみのデータでない場合
                  // 貼り付けを行わない
                  return;
               }
            }
         }

         //PASTE以外の基本処理
         base.WndProc(ref m);
      }
   }
}
