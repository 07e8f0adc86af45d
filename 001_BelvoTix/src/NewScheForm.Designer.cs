namespace BelvoTix
{
    partial class NewScheForm
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewScheForm));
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
            this.cclButton.Click += new System.EventHandler(this.cclButton_Click);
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

        #endregion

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
    }
}
