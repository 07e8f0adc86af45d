/*
 * Orders ListView rows by the text of one subitem, for use as a ListView sort comparer. Column
 * picks the subitem, Order the direction, and ColumnModes, when set, chooses per column how the
 * text is interpreted. Compare looks up that mode on each call and overwrites Mode with it.
 * Assigning the same column again flips between ascending and descending, which gives
 * click-to-toggle sorting.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace IxvoDor {
	public class ListViewItemComparer : IComparer {
		public enum ComparerMode {
			String,
			Integer,
			DateTime,
			Day,
			UsageTime,
			RemainingTime,
		}

		private int _column;
		public int Column {
			get {
				return _column;
			}

			set {
				// Reassigning the current column toggles direction; a different column keeps the
				// current order, and None stays None.
				if (_column == value) {
					if (_order == SortOrder.Ascending) {
						_order = SortOrder.Descending;
					} else if (_order == SortOrder.Descending) {
						_order = SortOrder.Ascending;
					}
				}
				_column = value;
			}
		}

		private SortOrder _order;
		public SortOrder Order {
			get {
				return _order;
			}

			set {
				_order = value;
			}
		}

		private ComparerMode _mode;
		public ComparerMode Mode {
			get {
				return _mode;
			}

			set {
				_mode = value;
			}
		}

		private ComparerMode[] _columnModes;
		public ComparerMode[] ColumnModes {
			set {
				_columnModes = value;
			}
		}

		public ListViewItemComparer(int col, SortOrder ord, ComparerMode cmod) {
			this._column = col;
			this._order = ord;
			this._mode = cmod;
		}

		public ListViewItemComparer() {
			this._column = 0;
			this._order = SortOrder.Ascending;
			this._mode = ComparerMode.String;
		}

		public int Compare(object x, object y) {
			int compareResult = 0;
			ListViewItem itemX = (ListViewItem)x;
			ListViewItem itemY = (ListViewItem)y;

			string usageTime1 = String.Empty;
			string usageTime2 = String.Empty;

			// Specify the compare mode according to the column mode
			if (_columnModes != null && _columnModes.Length > _column) {
				// A column index at or beyond the array length keeps whatever Mode was last set.
				_mode = _columnModes[_column];
			}

			switch (_mode) {
			case ComparerMode.String:
				// Compare the character as a string
				compareResult = String.Compare(itemX.SubItems[_column].Text, itemY.SubItems[_column].Text);
				break;

			case ComparerMode.Integer:
				// Compare the character as the number
				compareResult = Int32.Parse(itemX.SubItems[_column].Text) - Int32.Parse(itemY.SubItems[_column].Text);
				break;

			case ComparerMode.DateTime:
				// Compare the character as the date
				compareResult = DateTime.Compare(DateTime.Parse(itemX.SubItems[_column].Text),
													DateTime.Parse(itemY.SubItems[_column].Text));
				break;

			case ComparerMode.Day:
				// Compare as the date list
				string targetDay1 = itemX.SubItems[_column].Text;
				string targetDay2 = itemY.SubItems[_column].Text;

				LibSche.Day dayEnum1 = LibSche.Day.Everyday;
				// If either cell is not a known display day string, compareResult stays 0 and the
				// rows count as equal. Otherwise the enum values are subtracted, so ascending
				// order runs Sat (0) through Sun (6), then Mon_Fri, Mon_Sat and Everyday (9).
				if (LibSche.convDayStrCtm2Enum(targetDay1, ref dayEnum1)) {
					LibSche.Day dayEnum2 = LibSche.Day.Everyday;
					if (LibSche.convDayStrCtm2Enum(targetDay2, ref dayEnum2)) {
						// 変換成功したら比較する
						compareResult = (int)dayEnum1 - (int)dayEnum2;
					}
				}
				break;

			case ComparerMode.UsageTime:
				// Compare as the usageTime
				usageTime1 = itemX.SubItems[_column].Text;
				usageTime2 = itemY.SubItems[_column].Text;
				
				// TrimEnd strips any trailing characters found in the hour unit string.
				// Zero-padding to 5 then makes the string compare act numerically: "9" becomes
				// "00009" and sorts before "00012". Text equal to the unsupported string is left
				// unpadded.
				usageTime1 = usageTime1.TrimEnd(Properties.Resources.strHourUnit.ToCharArray());
				usageTime2 = usageTime2.TrimEnd(Properties.Resources.strHourUnit.ToCharArray());
				if (usageTime1 != Properties.Resources.strUnSupported) {
					usageTime1 = usageTime1.PadLeft(5, '0');
				}
				if (usageTime2 != Properties.Resources.strUnSupported) {
					usageTime2 = usageTime2.PadLeft(5, '0');
				}
				compareResult = System.String.Compare(usageTime1, usageTime2);
				break;
			case ComparerMode.RemainingTime:
				// Compare as the remainingTime
				usageTime1 = itemX.SubItems[_column-1].Text;
				usageTime2 = itemY.SubItems[_column-1].Text;
				
				usageTime1 = usageTime1.TrimEnd(Properties.Resources.strHourUnit.ToCharArray());
				usageTime2 = usageTime2.TrimEnd(Properties.Resources.strHourUnit.ToCharArray());
				if (usageTime1 != Properties.Resources.strUnSupported) {
					usageTime1 = usageTime1.PadLeft(5, '0');
				}
				if (usageTime2 != Properties.Resources.strUnSupported) {
					usageTime2 = usageTime2.PadLeft(5, '0');
				}
				compareResult = System.String.Compare(usageTime1, usageTime2);
				compareResult = -compareResult;		// 反対
				break;
			}

			// Reverse the result if the descending order is specified
			if (_order == SortOrder.Descending) {
				compareResult = -compareResult;
			} else if (_order == SortOrder.None) {
				// SortOrder.None reports every pair as equal, whatever the mode produced.
				compareResult = 0;
			}

			return compareResult;
		}
	}
}
