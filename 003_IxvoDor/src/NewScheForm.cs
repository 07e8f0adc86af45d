/*
 * Shows a fixed dialog that either adds a new schedule entry or edits the selected entries in the
 * shared list Content.m_inst.m_scheCtmData.m_scheCtmList, depending on the mode passed to the
 * constructor. On Load the mode sets the title and fills a ten-item day list, then either sets
 * default values or copies values from the first selected entry. On OK the chosen day, the
 * zero-padded hour and the zero-padded minute are checked against the other entries for
 * overlapping days at the same time. A clash shows an error and keeps the dialog open. Otherwise
 * the entry is appended or overwritten, and DialogResult becomes OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace IxvoDor
{
    /// <summary>
    /// Holds the mode in formId, and the two event handlers branch on it.
    /// </summary>
    public class NewScheForm : Form
    {
        /// <summary>
        /// Builds the controls from localized resources and wires the Load, OK, day-selection and
        /// spin-box handlers. The hour box allows -1..24 and the minute box allows -1..60, one step
        /// past each valid range, so the ValueChanged handlers can wrap the value around. The
        /// decimal built from {1,0,0,-2147483648} has its sign bit set and equals -1. The cancel
        /// button closes the dialog through its DialogResult. The OK button does not, so it can
        /// keep the dialog open after a clash.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewScheForm));
            this.onceCheckBox = new System.Windows.Forms.CheckBox();
            this.cclButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.timeTitleLabel = new System.Windows.Forms.Label();
            this.pwrTitleLabel = new System.Windows.Forms.Label();
            this.pwrOffRadioButton = new System.Windows.Forms.RadioButton();
            this.dayTitleLabel = new System.Windows.Forms.Label();
            this.pwrOnRadioButton = new System.Windows.Forms.RadioButton();
            this.HourLabel = new System.Windows.Forms.Label();
            this.hourNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.dayComboBox = new System.Windows.Forms.ComboBox();
            this.minuteNumericUpDown = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.hourNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.minuteNumericUpDown)).BeginInit();
            this.SuspendLayout();
            //
            // onceCheckBox
            //
            this.onceCheckBox.AccessibleDescription = null;
            this.onceCheckBox.AccessibleName = null;
            resources.ApplyResources(this.onceCheckBox, "onceCheckBox");
            this.onceCheckBox.BackgroundImage = null;
            this.onceCheckBox.Font = null;
            this.onceCheckBox.Name = "onceCheckBox";
            this.onceCheckBox.UseVisualStyleBackColor = true;
            //
            // cclButton
            //
            this.cclButton.AccessibleDescription = null;
            this.cclButton.AccessibleName = null;
            resources.ApplyResources(this.cclButton, "cclButton");
            this.cclButton.BackgroundImage = null;
            this.cclButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cclButton.Font = null;
            this.cclButton.Name = "cclButton";
            this.cclButton.UseVisualStyleBackColor = true;
            //
            // okButton
            //
            this.okButton.AccessibleDescription = null;
            this.okButton.AccessibleName = null;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.BackgroundImage = null;
            this.okButton.Font = null;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // timeTitleLabel
            // 
            this.timeTitleLabel.AccessibleDescription = null;
            this.timeTitleLabel.AccessibleName = null;
            resources.ApplyResources(this.timeTitleLabel, "timeTitleLabel");
            this.timeTitleLabel.Font = null;
            this.timeTitleLabel.Name = "timeTitleLabel";
            // 
            // pwrTitleLabel
            // 
            this.pwrTitleLabel.AccessibleDescription = null;
            this.pwrTitleLabel.AccessibleName = null;
            resources.ApplyResources(this.pwrTitleLabel, "pwrTitleLabel");
            this.pwrTitleLabel.Font = null;
            this.pwrTitleLabel.Name = "pwrTitleLabel";
            // 
            // pwrOffRadioButton
            // 
            this.pwrOffRadioButton.AccessibleDescription = null;
            this.pwrOffRadioButton.AccessibleName = null;
            resources.ApplyResources(this.pwrOffRadioButton, "pwrOffRadioButton");
            this.pwrOffRadioButton.BackgroundImage = null;
            this.pwrOffRadioButton.Font = null;
            this.pwrOffRadioButton.Name = "pwrOffRadioButton";
            this.pwrOffRadioButton.TabStop = true;
            this.pwrOffRadioButton.UseVisualStyleBackColor = true;
            // 
            // dayTitleLabel
            // 
            this.dayTitleLabel.AccessibleDescription = null;
            this.dayTitleLabel.AccessibleName = null;
            resources.ApplyResources(this.dayTitleLabel, "dayTitleLabel");
            this.dayTitleLabel.Font = null;
            this.dayTitleLabel.Name = "dayTitleLabel";
            // 
            // pwrOnRadioButton
            // 
            this.pwrOnRadioButton.AccessibleDescription = null;
            this.pwrOnRadioButton.AccessibleName = null;
            resources.ApplyResources(this.pwrOnRadioButton, "pwrOnRadioButton");
            this.pwrOnRadioButton.BackgroundImage = null;
            this.pwrOnRadioButton.Font = null;
            this.pwrOnRadioButton.Name = "pwrOnRadioButton";
            this.pwrOnRadioButton.TabStop = true;
            this.pwrOnRadioButton.UseVisualStyleBackColor = true;
            //
            // HourLabel
            //
            this.HourLabel.AccessibleDescription = null;
            this.HourLabel.AccessibleName = null;
            resources.ApplyResources(this.HourLabel, "HourLabel");
            this.HourLabel.Font = null;
            this.HourLabel.Name = "HourLabel";
            //
            // hourNumericUpDown
            //
            this.hourNumericUpDown.AccessibleDescription = null;
            this.hourNumericUpDown.AccessibleName = null;
            resources.ApplyResources(this.hourNumericUpDown, "hourNumericUpDown");
            this.hourNumericUpDown.Font = null;
            this.hourNumericUpDown.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.hourNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.hourNumericUpDown.Name = "hourNumericUpDown";
            this.hourNumericUpDown.ValueChanged += new System.EventHandler(this.hourNumericUpDown_ValueChanged);
            //
            // dayComboBox
            //
            this.dayComboBox.AccessibleDescription = null;
            this.dayComboBox.AccessibleName = null;
            resources.ApplyResources(this.dayComboBox, "dayComboBox");
            this.dayComboBox.BackgroundImage = null;
            this.dayComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dayComboBox.Font = null;
            this.dayComboBox.FormattingEnabled = true;
            this.dayComboBox.Name = "dayComboBox";
            this.dayComboBox.SelectedIndexChanged += new System.EventHandler(this.dayComboBox_SelectedIndexChanged);
            // 
            // minuteNumericUpDown
            // 
            this.minuteNumericUpDown.AccessibleDescription = null;
            this.minuteNumericUpDown.AccessibleName = null;
            resources.ApplyResources(this.minuteNumericUpDown, "minuteNumericUpDown");
            this.minuteNumericUpDown.Font = null;
            this.minuteNumericUpDown.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.minuteNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.minuteNumericUpDown.Name = "minuteNumericUpDown";
            this.minuteNumericUpDown.ValueChanged += new System.EventHandler(this.minuteNumericUpDown_ValueChanged);
            // 
            // NewScheForm
            // 
            this.AcceptButton = this.okButton;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.cclButton;
            this.Controls.Add(this.timeTitleLabel);
            this.Controls.Add(this.pwrTitleLabel);
            this.Controls.Add(this.pwrOffRadioButton);
            this.Controls.Add(this.dayTitleLabel);
            this.Controls.Add(this.pwrOnRadioButton);
            this.Controls.Add(this.HourLabel);
            this.Controls.Add(this.hourNumericUpDown);
            this.Controls.Add(this.dayComboBox);
            this.Controls.Add(this.minuteNumericUpDown);
            this.Controls.Add(this.cclButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.onceCheckBox);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewScheForm";
            this.Load += new System.EventHandler(this.NewScheForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.hourNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.minuteNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region member
        /// <summary>
        /// Dispose disposes this container when it is non-null.
        /// </summary>
        private IContainer components;
        private System.Windows.Forms.CheckBox onceCheckBox;
        private System.Windows.Forms.Button cclButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label timeTitleLabel;
        private System.Windows.Forms.Label pwrTitleLabel;
        private System.Windows.Forms.RadioButton pwrOffRadioButton;
        private System.Windows.Forms.Label dayTitleLabel;
        private System.Windows.Forms.RadioButton pwrOnRadioButton;
        private System.Windows.Forms.Label HourLabel;
        private System.Windows.Forms.NumericUpDown hourNumericUpDown;
        private System.Windows.Forms.ComboBox dayComboBox;
        private System.Windows.Forms.NumericUpDown minuteNumericUpDown;
        /// <summary>
        /// New appends a fresh entry on OK, while Mod overwrites the entries marked m_bSelected.
        /// </summary>
        public enum FormId
        {
            New,
            Mod
        }
        /// <summary>
        /// Stored by the constructor and read by Load and the OK handler.
        /// </summary>
        private FormId formId;

        #endregion

        #region property
        public NewScheForm.FormId m_formId
        {
            get { return formId; }
            set { formId = value; }
        }
        #endregion

        #region method
        /// <summary>
        /// Disposes the components container only on an explicit dispose, then lets the base form
        /// release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Stores the mode, then builds the controls. The mode is only read later, when Load and OK
        /// fire.
        /// </summary>
        public NewScheForm(FormId formId)
        {
            init(formId);
            InitializeComponent();
        }
        private void init(FormId formId)
        {
            m_formId = formId;
        }
        #endregion

        #region event
        /// <summary>
        /// Both modes add the same ten day labels in the same order. The label order has to stay in
        /// step with the day checks in okButton_Click and dayComboBox_SelectedIndexChanged. Any
        /// mode other than New or Mod closes the dialog at once.
        /// </summary>
        private void NewScheForm_Load(object sender, EventArgs e)
        {
            List<string> strListDay;
            switch (m_formId)
            {
                case FormId.New:
                    this.Text = Properties.Resources.strNewScheFormTxt;

                    strListDay = new List<string>();
                    strListDay.Add(Properties.Resources.strDayEveryday);
                    strListDay.Add(Properties.Resources.strDayMon_Sat);
                    strListDay.Add(Properties.Resources.strDayMon_Fri);
                    strListDay.Add(Properties.Resources.strDaySun);
                    strListDay.Add(Properties.Resources.strDayMon);
                    strListDay.Add(Properties.Resources.strDayTue);
                    strListDay.Add(Properties.Resources.strDayWed);
                    strListDay.Add(Properties.Resources.strDayThu);
                    strListDay.Add(Properties.Resources.strDayFri);
                    strListDay.Add(Properties.Resources.strDaySat);
                    dayComboBox.Items.AddRange(strListDay.ToArray());
                    // Selecting index 0 (every day) raises dayComboBox_SelectedIndexChanged, which
                    // unchecks and disables the once box.
                    dayComboBox.SelectedIndex = 0;

                    // Zero lies inside the -1..24 and -1..60 ranges, so these assignments do not
                    // wrap.
                    hourNumericUpDown.Value = 0;
                    minuteNumericUpDown.Value = 0;

                    pwrOnRadioButton.Checked = true;
                    pwrOffRadioButton.Checked = false;

                    // Leaves the once box unchecked, matching the every-day selection made above.
                    onceCheckBox.Checked = false;
                    break;

                case FormId.Mod:
                    this.Text = Properties.Resources.strModScheFormTxt;

                    strListDay = new List<string>();
                    strListDay.Add(Properties.Resources.strDayEveryday);
                    strListDay.Add(Properties.Resources.strDayMon_Sat);
                    strListDay.Add(Properties.Resources.strDayMon_Fri);
                    strListDay.Add(Properties.Resources.strDaySun);
                    strListDay.Add(Properties.Resources.strDayMon);
                    strListDay.Add(Properties.Resources.strDayTue);
                    strListDay.Add(Properties.Resources.strDayWed);
                    strListDay.Add(Properties.Resources.strDayThu);
                    strListDay.Add(Properties.Resources.strDayFri);
                    strListDay.Add(Properties.Resources.strDaySat);
                    dayComboBox.Items.AddRange(strListDay.ToArray());

                    // Only the first entry with m_bSelected set is copied into the controls,
                    // because the loop breaks after it. If no entry is selected, the day list has
                    // no selection and the controls keep their designer values.
                    foreach (ScheCtm scheCtm in Content.m_inst.m_scheCtmData.m_scheCtmList)
                    {
                        if (scheCtm.m_bSelected)
                        {
                            // With a DropDownList combo box, assigning the stored display text
                            // selects the matching item, which raises the selection handler and
                            // may disable the once box.
                            dayComboBox.Text = scheCtm.m_strDayCtm;

                            int hour = 0;
                            // A stored "07" parses to 7, and unparseable text falls back to 0. The
                            // parsed number must lie within the box's -1..24 range for the
                            // assignment to be accepted.
                            if (Int32.TryParse(scheCtm.m_strHour, out hour))
                            {
                                hourNumericUpDown.Value = hour;
                            }
                            else
                            {
                                hourNumericUpDown.Value = 0;
                            }

                            int minute = 0;
                            if (Int32.TryParse(scheCtm.m_strMinute, out minute))
                            {
                                minuteNumericUpDown.Value = minute;
                            }
                            else
                            {
                                minuteNumericUpDown.Value = 0;
                            }

                            // "1" means power on and "0" means off, the same encoding
                            // okButton_Click writes. Any other value leaves both radio buttons
                            // unchanged.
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

                            // The flag is stored as bool.ToString() text, "True" or "False", so it
                            // is compared against that text rather than parsed.
                            if (scheCtm.m_strOnceFlag == true.ToString())
                            {
                                onceCheckBox.Checked = true;
                            }
                            else
                            {
                                onceCheckBox.Checked = false;
                            }
                            break;
                        }
                    }
                    break;

                default:
                    Close();
                    break;
            }
        }

        /// <summary>
        /// Rejects a time that overlaps an existing entry, then writes the dialog's values into a
        /// new or selected entry. DialogResult is set only on success, so a clash leaves the dialog
        /// open.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            Boolean bExist = false;

            // 요일
            string strDayCtm = dayComboBox.Text;

            // 시각
            string strHour = hourNumericUpDown.Value.ToString().PadLeft(2, '0');
            // 분
            string strMinute = minuteNumericUpDown.Value.ToString().PadLeft(2, '0');

            // The hour and minute are padded to two digits, so 7 becomes "07", because the clash
            // test below compares them as strings against the stored text. After wrapping the
            // boxes hold 0..23 and 0..59, so the padded strings are always two characters.
            foreach (ScheCtm scheCtm in Content.m_inst.m_scheCtmData.m_scheCtmList)
            {
                bool bExcept = false;
                switch   (m_formId)
                {
                    case FormId.New:
                        break;

                    // In Mod mode the selected entry is skipped so that the entry being edited
                    // never clashes with itself.
                    case FormId.Mod:
                        if (!scheCtm.m_bSelected)
                        {
                            // 선택되지 않은 항목과 중복 검사
                        }
                        else
                        {
                            bExcept = true;
                        }
                        break;
                }
                if (bExcept)
                {
                    continue;
                }

                // A clash needs the same hour and minute strings plus overlapping days. The chosen
                // day is compared as display text, and the stored day as its m_strDay name. For
                // example, choosing Monday at 07:30 when a stored Mon_Fri entry is 07:30 sets
                // bExist.
                if (strHour == scheCtm.m_strHour && strMinute == scheCtm.m_strMinute)
                {
                    // Every day overlaps any stored entry at the same time, whatever its day.
                    if (strDayCtm == Properties.Resources.strDayEveryday)
                    {
                        bExist = true;
                        break;
                    }
                    else if (strDayCtm == Properties.Resources.strDayMon_Sat)
                    {
                        // Monday to Saturday overlaps every stored day value except Sun.
                        if (scheCtm.m_strDay == "Everyday"
                            || scheCtm.m_strDay == "Mon_Sat"
                            || scheCtm.m_strDay == "Mon_Fri"
                            || scheCtm.m_strDay == "Mon"
                            || scheCtm.m_strDay == "Tue"
                            || scheCtm.m_strDay == "Wed"
                            || scheCtm.m_strDay == "Thu"
                            || scheCtm.m_strDay == "Fri"
                            || scheCtm.m_strDay == "Sat")
                        {
                            bExist = true;
                            break;
                        }
                    }
                    else if (strDayCtm == Properties.Resources.strDayMon_Fri)
                    {
                        // Monday to Friday overlaps every stored day value except Sat and Sun.
                        if (scheCtm.m_strDay == "Everyday"
                            || scheCtm.m_strDay == "Mon_Sat"
                            || scheCtm.m_strDay == "Mon_Fri"
                            || scheCtm.m_strDay == "Mon"
                            || scheCtm.m_strDay == "Tue"
                            || scheCtm.m_strDay == "Wed"
                            || scheCtm.m_strDay == "Thu"
                            || scheCtm.m_strDay == "Fri")
                        {
                            bExist = true;
                            break;
                        }
                    }
                    else if (strDayCtm == Properties.Resources.strDaySun)
                    {
                        // Sunday overlaps only stored Everyday and Sun entries, because no weekday
                        // range includes it.
                        if (scheCtm.m_strDay == "Everyday"
                            || scheCtm.m_strDay == "Sun")
                        {
                            bExist = true;
                            break;
                        }
                    }
                    else if (strDayCtm == Properties.Resources.strDayMon)
                    {
                        // A single weekday overlaps Everyday, both weekday ranges, and its own
                        // day.
                        if (scheCtm.m_strDay == "Everyday"
                            || scheCtm.m_strDay == "Mon_Sat"
                            || scheCtm.m_strDay == "Mon_Fri"
                            || scheCtm.m_strDay == "Mon")
                        {
                            bExist = true;
                            break;
                        }
                    }
                    else if (strDayCtm == Properties.Resources.strDayTue)
                    {
                        if (scheCtm.m_strDay == "Everyday"
                            || scheCtm.m_strDay == "Mon_Sat"
                            || scheCtm.m_strDay == "Mon_Fri"
                            || scheCtm.m_strDay == "Tue")
                        {
                            bExist = true;
                            break;
                        }
                    }
                    else if (strDayCtm == Properties.Resources.strDayWed)
                    {
                        if (scheCtm.m_strDay == "Everyday"
                            || scheCtm.m_strDay == "Mon_Sat"
                            || scheCtm.m_strDay == "Mon_Fri"
                            || scheCtm.m_strDay == "Wed")
                        {
                            bExist = true;
                            break;
                        }
                    }
                    else if (strDayCtm == Properties.Resources.strDayThu)
                    {
                        if (scheCtm.m_strDay == "Everyday"
                            || scheCtm.m_strDay == "Mon_Sat"
                            || scheCtm.m_strDay == "Mon_Fri"
                            || scheCtm.m_strDay == "Thu")
                        {
                            bExist = true;
                            break;
                        }
                    }
                    else if (strDayCtm == Properties.Resources.strDayFri)
                    {
                        if (scheCtm.m_strDay == "Everyday"
                            || scheCtm.m_strDay == "Mon_Sat"
                            || scheCtm.m_strDay == "Mon_Fri"
                            || scheCtm.m_strDay == "Fri")
                        {
                            bExist = true;
                            break;
                        }
                    }
                    else if (strDayCtm == Properties.Resources.strDaySat)
                    {
                        // Saturday overlaps Everyday and Mon_Sat but not Mon_Fri.
                        if (scheCtm.m_strDay == "Everyday"
                            || scheCtm.m_strDay == "Mon_Sat"
                            || scheCtm.m_strDay == "Sat")
                        {
                            bExist = true;
                            break;
                        }
                    }
                }
            }
            // Returns before DialogResult is set, so the dialog stays open for the user to change
            // the time or day.
            if (bExist)
            {
                MessageBox.Show(Properties.Resources.strMsgDoubleSche, Properties.Resources.strMsgTitleErr, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            switch (m_formId)
            {
                case FormId.New:
                    {
                        // A new entry is always attributed to the administrator author.
                        ScheCtm scheCtm = new ScheCtm();
                        scheCtm.m_strAuthorId = LibSche.Auther.Admin.ToString();
                        scheCtm.m_strAuthorIdCtm = Properties.Resources.strAuthorAdmin;
                        
                        // If the display text cannot be converted to a day enum, m_strDay and
                        // m_strDayCtm keep the new object's defaults.
                        LibSche.Day day = LibSche.Day.Everyday;
                        if (LibSche.convDayStrCtm2Enum(strDayCtm, ref day))
                        {
                            scheCtm.m_strDay = day.ToString();
                            scheCtm.m_strDayCtm = strDayCtm;
                        }
                        scheCtm.m_strHour = strHour;
                        scheCtm.m_strMinute = strMinute;
                        // Each value is stored twice, as a raw code and as a display string, and
                        // Load reads the raw code back.
                        if (pwrOnRadioButton.Checked)
                        {
                            scheCtm.m_strPwrValue = "1";
                            scheCtm.m_strPwrValueCtm = Properties.Resources.strOn;
                        }
                        else
                        {
                            scheCtm.m_strPwrValue = "0";
                            scheCtm.m_strPwrValueCtm = Properties.Resources.strOff;
                        }
                        // The once flag is written as "True" or "False" text, the form Load
                        // compares against.
                        if (onceCheckBox.Checked)
                        {
                            scheCtm.m_strOnceFlag = true.ToString();
                            scheCtm.m_strOnceFlagCtm = Properties.Resources.strOn;
                        }
                        else
                        {
                            scheCtm.m_strOnceFlag = false.ToString();
                            scheCtm.m_strOnceFlagCtm = Properties.Resources.strOff;
                        }
                        // Appended to the shared list, where later OK clicks include it in the
                        // clash scan.
                        Content.m_inst.m_scheCtmData.m_scheCtmList.Add(scheCtm);
                    }
                    break;

                case FormId.Mod:
                    {
                        // Unlike Load, this loop does not stop at the first match, so every entry
                        // with m_bSelected set receives the same values.
                        foreach (ScheCtm scheCtm in Content.m_inst.m_scheCtmData.m_scheCtmList)
                        {
                            if (scheCtm.m_bSelected)
                            {
                                LibSche.Day day = LibSche.Day.Everyday;
                                // If the day text fails to convert, the entry keeps its previous
                                // day values while its time, power and once flag are still
                                // overwritten.
                                if (LibSche.convDayStrCtm2Enum(strDayCtm, ref day))
                                {
                                    scheCtm.m_strDay = day.ToString();
                                    scheCtm.m_strDayCtm = strDayCtm;
                                }
                                scheCtm.m_strHour = strHour;
                                scheCtm.m_strMinute = strMinute;
                                if (pwrOnRadioButton.Checked)
                                {
                                    scheCtm.m_strPwrValue = "1";
                                    scheCtm.m_strPwrValueCtm = Properties.Resources.strOn;
                                }
                                else
                                {
                                    scheCtm.m_strPwrValue = "0";
                                    scheCtm.m_strPwrValueCtm = Properties.Resources.strOff;
                                }
                                if (onceCheckBox.Checked)
                                {
                                    scheCtm.m_strOnceFlag = true.ToString();
                                    scheCtm.m_strOnceFlagCtm = Properties.Resources.strOn;
                                }
                                else
                                {
                                    scheCtm.m_strOnceFlag = false.ToString();
                                    scheCtm.m_strOnceFlagCtm = Properties.Resources.strOff;
                                }
                            }
                        }
                    }
                    break;
            }
            // Setting DialogResult closes the modal dialog and reports OK to the caller.
            this.DialogResult = DialogResult.OK;
        }

        private void cclButton_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The every day, Monday to Saturday and Monday to Friday choices force the once box off
        /// and disable it, so a one-time flag can only go with a single weekday.
        /// </summary>
        private void dayComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            string strDayCtm = dayComboBox.Text;
            if (strDayCtm == Properties.Resources.strDayEveryday
                || strDayCtm == Properties.Resources.strDayMon_Sat
                || strDayCtm == Properties.Resources.strDayMon_Fri)
            {
                onceCheckBox.Checked = false;
                onceCheckBox.Enabled = false;
            }
            else
            {
                onceCheckBox.Enabled = true;
            }
        }

        /// <summary>
        /// Wraps the hour: stepping up from 23 reaches 24 and becomes 0, and stepping down from 0
        /// reaches -1 and becomes 23. The assignment raises ValueChanged again, but the new value
        /// matches neither branch, so the recursion stops there.
        /// </summary>
        private void hourNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (hourNumericUpDown.Value == 24)
            {
                hourNumericUpDown.Value = 0;
            }
            else if (hourNumericUpDown.Value == -1)
            {
                hourNumericUpDown.Value = 23;
            }
        }

        /// <summary>
        /// Wraps the minute the same way: 59 steps up to 60 and becomes 0, and 0 steps down to -1
        /// and becomes 59.
        /// </summary>
        private void minuteNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (minuteNumericUpDown.Value == 60)
            {
                minuteNumericUpDown.Value = 0;
            }
            else if (minuteNumericUpDown.Value == -1)
            {
                minuteNumericUpDown.Value = 59;
            }
        }
        #endregion

    }
}
