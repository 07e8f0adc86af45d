/*
 * Orders ListViewItem rows by the text of one sub-item column, read as a string, an integer, a
 * date-time or a day name. The Column setter also acts as a click handler: picking the same column
 * again flips the order, while a new column keeps it. When a per-column mode array is set, Compare
 * copies that column's mode into _mode on each call, so the array overrides Mode for every column
 * it covers. A final step then negates or zeroes the raw result according to Order.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace BelvoTix
{
    /// <summary>
    /// リストビューをソートするためのクラス
    /// </summary>
    public class ListViewItemComparer : IComparer
    {
        /// <summary>
        /// 比較方法を指定する型
        /// </summary>
        public enum ComparerMode
        {
            String,     // 文字列として比較
            Integer,    // 整数に変換して比較
            DateTime,    // 時間に変換して比較
            /// <summary>
            /// Converts both cells with LibSche.convDayStrCtm2Enum and compares the integer values
            /// of the resulting enums.
            /// </summary>
            Day,            // 独自
        }

        //フィールド
        private int _column;                //比較する列番号
        private SortOrder _order;           //昇順か降順か
        private ComparerMode _mode;         //比較方法
        /// <summary>
        /// Indexed by column number; when present and long enough it replaces _mode inside Compare,
        /// and columns past its end keep whatever _mode last held.
        /// </summary>
        private ComparerMode[] _columnModes;    //各列における比較方法

        //プロパティ
        public int Column
        {
            get { return _column; }
            set
            {
                // Example: column 1 ascending, then Column = 1 gives descending; Column = 2 after
                // that keeps descending and only moves the column. SortOrder.None is never
                // flipped.
                if (_column == value)
                {
                    //同じ列番をクリックしたのなら、昇順、降順を反転させる
                    //違うのならそのまま
                    if (_order == SortOrder.Ascending)
                    {
                        _order = SortOrder.Descending;
                    }
                    else if (_order == SortOrder.Descending)
                    {
                        _order = SortOrder.Ascending;
                    }
                }
                _column = value;
            }
        }
        public SortOrder Order
        {
            get { return _order; }
            set { _order = value; }
        }
        public ComparerMode Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }
        /// <summary>
        /// 各列の比較方法を指定する配列を設定するプロパティ
        /// </summary>
        public ComparerMode[] ColumnModes
        {
            // Write-only; the array is read only by Compare.
            set { _columnModes = value; }
        }

        //コンストラクタ
        /// <summary>
        /// 列番号、比較方法、昇順／降順を指定したインスタンスを初期化する
        /// </summary>
        /// <param name="col">列番号</param>
        /// <param name="ord">昇順／降順</param>
        /// <param name="cmod">比較方法</param>
        public ListViewItemComparer(int col, SortOrder ord, ComparerMode cmod)
        {
            _column = col;             //比較する列番号
            _order = ord;              //昇順か降順
            _mode = cmod;                 //比較方法
        }
        /// <summary>
        /// 初期値を設定してインスタンスを初期化する
        /// 0列、昇順、文字列として比較
        /// </summary>
        public ListViewItemComparer()
        {
            _column = 0;                //比較する列番号
            _order = SortOrder.Ascending;//昇順か降順
            _mode = ComparerMode.String;    //比較方法
        }

        //メソッド
        //IComparerのメソッド
        /// <summary>
        /// xとyを比較して、小さいときは負の値、大きいときは正の値、
        /// 同じときは0を返す
        /// </summary>
        /// <param name="x">ListViewItemオブジェクト</param>
        /// <param name="y">ListViewItemオブジェクト</param>
        /// <returns>xとyを比較した結果</returns>
        public int Compare(object x, object y)
        {
            // Stays 0 when _mode matches none of the cases, and also when a Day conversion fails.
            int result = 0;

            //xとyをListViewItemに変換
            ListViewItem itemx = (ListViewItem)x;
            ListViewItem itemy = (ListViewItem)y;

            // This writes the shared _mode field, so after a sort the Mode getter returns the mode
            // of the last compared column.
            if (_columnModes != null && _columnModes.Length > _column)
            {   // 列ごとに異なるソートモードを利用する
                _mode = _columnModes[_column];
            }

            switch (_mode)
            {
                case ComparerMode.String:
                    //文字列として指定した列の値を比較する
                    result = string.Compare(
                        itemx.SubItems[_column].Text,
                        itemy.SubItems[_column].Text);
                    break;
                case ComparerMode.Integer:
                    //整数として指定した列の値を比較する
                    int ix, iy;
                    ix = int.Parse(itemx.SubItems[_column].Text);
                    iy = int.Parse(itemy.SubItems[_column].Text);
                    result = ix - iy;
                    break;
                case ComparerMode.DateTime:
                    //時間として指定した列の値を比較する
                    DateTime dx, dy;
                    dx = DateTime.Parse(itemx.SubItems[_column].Text);
                    dy = DateTime.Parse(itemy.SubItems[_column].Text);
                    result = DateTime.Compare(dx, dy);
                    break;
                case ComparerMode.Day:
                    //曜日ソート今回独自
                    string strDayX = itemx.SubItems[_column].Text;
                    string strDayY = itemy.SubItems[_column].Text;

                    LibSche.Day dayEnumX = LibSche.Day.Everyday;
                    // If either text fails to convert, result stays 0 and the pair counts as
                    // equal.
                    if (LibSche.convDayStrCtm2Enum(strDayX, ref dayEnumX))
                    {
                        LibSche.Day dayEnumY = LibSche.Day.Everyday;
                        if(LibSche.convDayStrCtm2Enum(strDayY, ref dayEnumY))
                        {
                            // Example: if X converts to an enum whose value is 1 and Y to one
                            // whose value is 3, result is -2 and X sorts first in ascending order.
                            result = (int)dayEnumX - (int)dayEnumY;
                        }
                    }

                    break;
            }

            //降順のときは、比較結果を反転する
            if (_order == SortOrder.Descending)
                result = -result;
            else if (_order == SortOrder.None)
                result = 0;

            // By this point a Descending order has negated the result, and None has forced it to
            // 0, which makes every pair equal.
            return result;
        }
    }
}
