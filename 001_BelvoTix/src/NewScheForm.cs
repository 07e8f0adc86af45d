/*
 * A modal dialog that adds one schedule entry or edits the selected entries in the shared list
 * held by Content.m_inst.m_scheCtmData. The mode passed to the constructor decides two things: how
 * the Load handler fills the day list, time and power controls (defaults or the first selected
 * entry), and whether the OK handler appends a new ScheCtm or overwrites the selected ones. Before
 * saving, OK rejects any entry whose hour, minute and day range overlap an existing entry and
 * keeps the dialog open. The hour and minute boxes wrap around at their ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BelvoTix
{
    public partial class NewScheForm : Form
    {
        /* ==========================================
            列挙型
         ========================================== */
        /* ---------------------------------
            新規or編集
         -------------------------------- */
        public enum FormId
        {
            /// <summary>
            /// The mode is read in both the Load and OK handlers, and any other value makes Load
            /// close the form.
            /// </summary>
            New = 0, // 新規 
            Mod = 1, // 変更 
        };
        /* ==========================================
            private
         ========================================== */
        /* ----------------
            フォームID 
         ---------------- */
        private FormId formId;

        /* ==========================================
            public
         ========================================== */
        /* ----------------
            プロパティ
         ---------------- */
        public FormId m_formId
        {
            // The constructor sets this; the handlers only read it, so changing it after Load
            // leaves the controls filled for the old mode.
            get { return this.formId; }
            set { formId = value; }
        }

        /* ==========================================
            機能
         ========================================== */
        /* ------------------------------
            初期化
           ------------------------------ */
        public NewScheForm(FormId formId)
        {
            // formId is stored before the controls are built, and it is first read when the Load
            // event fires.
            init(formId);
            InitializeComponent();
        }
        private void init(FormId formId)
        {
            m_formId = formId;
        }
        /* ------------------------------
            フォームロード
           ------------------------------ */
        private void NewScheForm_Load(object sender, EventArgs e)
        {
            // Both branches fill the combo box with the same ten labels in the same order; they
            // differ in the caption and in where the initial values come from.
            switch (m_formId)
            {
                case FormId.New: // 新規 
                    this.Text = Properties.Resources.strNewScheFormTxt;

                    /* -------------------
                        日付の取得
                     ------------------- */
                    List<string> dayLi = new List<string>();
                    // Index 0 is the "every day" label, which the New branch selects by default;
                    // the display text chosen here is later compared against these same resource
                    // strings in okButton_Click.
                    dayLi.Add(Properties.Resources.strDayEveryday);
                    dayLi.Add(Properties.Resources.strDayMon_Sat);
                    dayLi.Add(Properties.Resources.strDayMon_Fri);
                    dayLi.Add(Properties.Resources.strDaySun);
                    dayLi.Add(Properties.Resources.strDayMon);
                    dayLi.Add(Properties.Resources.strDayTue);
                    dayLi.Add(Properties.Resources.strDayWed);
                    dayLi.Add(Properties.Resources.strDayThu);
                    dayLi.Add(Properties.Resources.strDayFri);
                    dayLi.Add(Properties.Resources.strDaySat);
                    dayComboBox.Items.AddRange(dayLi.ToArray());
                    // A new entry starts as every day at 00:00 with power on.
                    dayComboBox.SelectedIndex = 0;
                    /* -------------------
                        時刻 
                     ------------------- */
                    hourNumericUpDown.Value = 0;
                    minuteNumericUpDown.Value = 0;
                    /* -------------------
                        動作 
                     ------------------- */
                    pwrOnRadioButton.Checked = true;
                    // A new entry defaults to power on.
                    pwrOffRadioButton.Checked = false;
                    break;
                case FormId.Mod: // 変更 
                    this.Text = Properties.Resources.strModScheFormTxt;

                    /* -------------------
                        日付の取得
                     ------------------- */
                    List<string> dayLiMod = new List<string>();
                    dayLiMod.Add(Properties.Resources.strDayEveryday);
                    dayLiMod.Add(Properties.Resources.strDayMon_Sat);
                    dayLiMod.Add(Properties.Resources.strDayMon_Fri);
                    dayLiMod.Add(Properties.Resources.strDaySun);
                    dayLiMod.Add(Properties.Resources.strDayMon);
                    dayLiMod.Add(Properties.Resources.strDayTue);
                    dayLiMod.Add(Properties.Resources.strDayWed);
                    dayLiMod.Add(Properties.Resources.strDayThu);
                    dayLiMod.Add(Properties.Resources.strDayFri);
                    dayLiMod.Add(Properties.Resources.strDaySat);
                    dayComboBox.Items.AddRange(dayLiMod.ToArray());

                    // Copies the first entry flagged m_bSelected into the controls; if no entry is
                    // selected the day box stays unselected and the time boxes keep their initial
                    // values.
                    foreach (ScheCtm scheCtm in Content.m_inst.m_scheCtmData.m_scheCtmList)
                    {
                        if (scheCtm.m_bSelected)
                        {
                            // m_strDayCtm holds the display label, which must equal one of the
                            // items added above for the drop-down list to show it.
                            dayComboBox.Text = scheCtm.m_strDayCtm;

                            int hourInt;
                            // Stored hours are two-digit strings such as "07", which parse to 7;
                            // text that does not parse shows as 0.
                            if (Int32.TryParse(scheCtm.m_strHour, out hourInt))
                            {
                                hourNumericUpDown.Value = hourInt;
                            }
                            else
                            {
                                hourNumericUpDown.Value = 0;
                            }
                            int minuteInt;
                            // Same parse-or-zero rule as the hour, e.g. "30" becomes 30.
                            if (Int32.TryParse(scheCtm.m_strMinute, out minuteInt))
                            {
                                minuteNumericUpDown.Value = minuteInt;
                            }
                            else
                            {
                                minuteNumericUpDown.Value = 0;
                            }

                            // "1" means power on and "0" power off, the same encoding
                            // okButton_Click writes; any other value leaves both buttons
                            // untouched.
                            if (scheCtm.m_strPwrValue == "1")
                            {
                                pwrOnRadioButton.Checked = true;
                                pwrOffRadioButton.Checked = false;
                            }
                            else if (scheCtm.m_strPwrValue == "0")
                            {
                                pwrOnRadioButton.Checked = false;
                                pwrOffRadioButton.Checked = true;
                            }

                            // Only the first selected entry is loaded into the form.
                            break;
                        }
                    }

                    break;
                default:
                    // Any mode other than New or Mod closes the dialog without filling it.
                    this.Close();
                    break;
            }
        }
        /* -------------------------------------
            OKボタンクリック
           ------------------------------------- */
        private void okButton_Click(object sender, EventArgs e)
        {
            /* ----------------
                重複チェック
             ---------------- */
            bool bDouble = false; // false：重複なし、true：重複 

            // strDay is the displayed label, while stored entries keep their day as a LibSche.Day
            // name in m_strDay, so the checks below compare the label against resources and the
            // stored value against enum names.
            string strDay = dayComboBox.Text;
            // Padding makes the text match the stored two-digit format, e.g. 7 becomes "07" and 0
            // becomes "00", so string equality works against entries written by this form.
            string strHour = hourNumericUpDown.Value.ToString().PadLeft(2, '0');
            string strMinute = minuteNumericUpDown.Value.ToString().PadLeft(2, '0');

            // Each entry is checked against the new day and time; the first overlap sets bDouble
            // and leaves the loop.
            foreach (ScheCtm scheCtm in Content.m_inst.m_scheCtmData.m_scheCtmList)
            {
                // A break inside this switch only exits the switch, while continue skips to the
                // next entry of the foreach.
                switch (m_formId)
                {
                    case FormId.New:
                        break;
                    case FormId.Mod:
                        if (scheCtm.m_bSelected)
                        {
                            // In edit mode the entries being edited are skipped, so an edited
                            // entry never clashes with its own old values.
                            continue;
                        }
                        break;
                }
                // Entries are compared only when hour and minute are both equal; a different time
                // never counts as a duplicate, whatever the day.
                if (strHour == scheCtm.m_strHour && strMinute == scheCtm.m_strMinute)
                {
                    // 毎日
                    if (strDay == Properties.Resources.strDayEveryday)
                    {
                        // Every day overlaps any entry at the same time, so no day check is
                        // needed.
                        bDouble = true;
                        break;
                    }
                    // 月、土日
                    if (strDay == Properties.Resources.strDayMon_Sat)
                    {
                        // Mon–Sat overlaps every stored day value except a Sunday-only entry.
                        if (scheCtm.m_strDay == LibSche.Day.Everyday.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Mon_Sat.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Mon_Fri.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Mon.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Tue.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Wed.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Thu.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Fri.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Sat.ToString())
                        {
                            // This break leaves the foreach, so bDouble stays true for the check
                            // below.
                            bDouble = true;
                            break;
                        }
                        else
                        {
                            // No overlap with this entry; move on to the next one.
                            continue;
                        }
                    }
                    // 月、金日
                    if (strDay == Properties.Resources.strDayMon_Fri)
                    {
                        // Mon–Fri overlaps every day and both weekday ranges, plus each single day
                        // Monday to Friday; Saturday-only and Sunday-only entries do not clash.
                        if (scheCtm.m_strDay == LibSche.Day.Everyday.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Mon_Sat.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Mon_Fri.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Mon.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Tue.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Wed.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Thu.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Fri.ToString())
                        {
                            bDouble = true;
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    // 日
                    if (strDay == Properties.Resources.strDaySun)
                    {
                        // Sunday clashes only with every day or another Sunday-only entry, since
                        // neither range includes Sunday.
                        if (scheCtm.m_strDay == LibSche.Day.Everyday.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Sun.ToString())
                        {
                            bDouble = true;
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    // 月
                    if (strDay == Properties.Resources.strDayMon)
                    {
                        // A single weekday clashes with every day, with both ranges (each covers
                        // Monday to Friday) and with the same weekday; e.g. Monday 07:30 against a
                        // stored Mon_Fri at "07","30" is a duplicate.
                        if (scheCtm.m_strDay == LibSche.Day.Everyday.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Mon_Sat.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Mon_Fri.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Mon.ToString())
                        {
                            bDouble = true;
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    // 火
                    if (strDay == Properties.Resources.strDayTue)
                    {
                        // Same rule as Monday, applied to Tuesday.
                        if (scheCtm.m_strDay == LibSche.Day.Everyday.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Mon_Sat.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Mon_Fri.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Tue.ToString())
                        {
                            bDouble = true;
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    // 水
                    if (strDay == Properties.Resources.strDayWed)
                    {
                        // Same rule as Monday, applied to Wednesday.
                        if (scheCtm.m_strDay == LibSche.Day.Everyday.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Mon_Sat.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Mon_Fri.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Wed.ToString())
                        {
                            bDouble = true;
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    // 木
                    if (strDay == Properties.Resources.strDayThu)
                    {
                        // Same rule as Monday, applied to Thursday.
                        if (scheCtm.m_strDay == LibSche.Day.Everyday.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Mon_Sat.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Mon_Fri.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Thu.ToString())
                        {
                            bDouble = true;
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    // 金
                    if (strDay == Properties.Resources.strDayFri)
                    {
                        // Same rule as Monday, applied to Friday.
                        if (scheCtm.m_strDay == LibSche.Day.Everyday.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Mon_Sat.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Mon_Fri.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Fri.ToString())
                        {
                            bDouble = true;
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    // 土
                    if (strDay == Properties.Resources.strDaySat)
                    {
                        // Saturday clashes with every day, Mon–Sat and Saturday-only entries, but
                        // not with Mon–Fri.
                        if (scheCtm.m_strDay == LibSche.Day.Everyday.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Mon_Sat.ToString() ||
                            scheCtm.m_strDay == LibSche.Day.Sat.ToString())
                        {
                            bDouble = true;
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }
            /* ----------------
                重複メッセージ
             ---------------- */
            if (bDouble) // true：重複 
            {
                // Returning before DialogResult is set keeps the dialog open so the user can
                // change the input; nothing in the list has been changed yet.
                MessageBox.Show(Properties.Resources.strMsgDoubleSche,
                    Properties.Resources.strMsgTitleErr,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            /* ----------------
                処理 
             ---------------- */
            switch (m_formId)
            {
                case FormId.New: // 新規 
                    /* ------------------
                        スケジュールデータ 
                     ------------------ */
                    ScheCtm scheCtmAdd = new ScheCtm();
                    // Entries made here are tagged with a fixed author id and the matching display
                    // text.
                    scheCtmAdd.m_strAuthorId = "User";
                    scheCtmAdd.m_strAuthorIdCtm = Properties.Resources.strAuthorUser;
                    LibSche.Day day = LibSche.Day.Everyday;
                    // The day fields are set only when the label converts to a LibSche.Day;
                    // otherwise this method leaves them unassigned.
                    if (LibSche.convDayStrCtm2Enum(strDay, ref day))
                    {
                        scheCtmAdd.m_strDay = day.ToString();
                        scheCtmAdd.m_strDayCtm = strDay;
                    }	
                    // Times are stored as the padded strings already used in the duplicate check.
                    scheCtmAdd.m_strHour = strHour;
                    scheCtmAdd.m_strMinute = strMinute;
                    if (pwrOnRadioButton.Checked)
                    {
                        // The raw value uses "1"/"0", matching what the Load handler reads back,
                        // and the Ctm field holds the display text.
                        scheCtmAdd.m_strPwrValue = "1";
                        scheCtmAdd.m_strPwrValueCtm = Properties.Resources.strOn;
                    }
                    else
                    {
                        scheCtmAdd.m_strPwrValue = "0";
                        scheCtmAdd.m_strPwrValueCtm = Properties.Resources.strOff;
                    }
                    // Entries saved by this form always get the once flag "False" with the "off"
                    // label.
                    scheCtmAdd.m_strOnceFlag = "False";
                    scheCtmAdd.m_strOnceFlagCtm = Properties.Resources.strOff;
                    // The new entry goes straight into the shared list held by Content, so any
                    // other code reading that list sees it.
                    Content.m_inst.m_scheCtmData.m_scheCtmList.Add(scheCtmAdd);
                    break;
                case FormId.Mod: // 変更 
                    /* ------------------
                        スケジュールデータ 
                     ------------------ */
                    foreach (ScheCtm scheCtmMod in Content.m_inst.m_scheCtmData.m_scheCtmList)
                    {
                        // Unlike Load, this loop does not stop at the first match: every entry
                        // flagged m_bSelected receives the same values.
                        if (scheCtmMod.m_bSelected)
                        {
                            LibSche.Day dayEnum = LibSche.Day.Everyday;
                            // As in the New branch, a label that does not convert leaves the
                            // stored day fields as they were.
                            if (LibSche.convDayStrCtm2Enum(strDay, ref dayEnum))
                            {
                                scheCtmMod.m_strDay = dayEnum.ToString();
                                scheCtmMod.m_strDayCtm = strDay;
                            }
                            scheCtmMod.m_strHour = strHour;
                            scheCtmMod.m_strMinute = strMinute;
                            if (pwrOnRadioButton.Checked)
                            {
                                scheCtmMod.m_strPwrValue = "1";
                                scheCtmMod.m_strPwrValueCtm = Properties.Resources.strOn;
                            }
                            else
                            {
                                scheCtmMod.m_strPwrValue = "0";
                                scheCtmMod.m_strPwrValueCtm = Properties.Resources.strOff;
                            }
                            scheCtmMod.m_strOnceFlag = "False";
                            scheCtmMod.m_strOnceFlagCtm = Properties.Resources.strOff;
                        }
                    }
                    break;
            }
            // Setting DialogResult on a modally shown form closes it, and the caller receives OK.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        /* -------------------------------------
            キャンセルボタンクリック
           ------------------------------------- */
        private void cclButton_Click(object sender, EventArgs e)
        {
        }
        /* ------------------------------
            時刻が変更された
           ------------------------------ */
        private void hourNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // The designer range for hours is -1 to 24, one step past each end, so stepping up
            // from 23 gives 24 and becomes 0, and stepping down from 0 gives -1 and becomes 23.
            if (hourNumericUpDown.Value == 24)
            {
                hourNumericUpDown.Value = 0;
            }
            else if (hourNumericUpDown.Value == -1)
            {
                hourNumericUpDown.Value = 23;
            }
        }
        private void minuteNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // The minute range is -1 to 60, so 59 up wraps to 0 and 0 down wraps to 59; the
            // assignment raises ValueChanged again, but the new value is inside the range and is
            // left alone.
            if (minuteNumericUpDown.Value == 60)
            {
                minuteNumericUpDown.Value = 0;
            }
            else if (minuteNumericUpDown.Value == -1)
            {
                minuteNumericUpDown.Value = 59;
            }
        }
    }
}
