namespace IxvoDor {
    partial class PwrRdctForm {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label workingHoursLabel;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PwrRdctForm));
            System.Windows.Forms.Label periodLabel2;
            System.Windows.Forms.Label periodLabel;
            this.closeButton = new System.Windows.Forms.Button();
            this.initTimer = new System.Windows.Forms.Timer(this.components);
            this.workingHoursGroupBox = new System.Windows.Forms.GroupBox();
            this.workingHoursNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.applyButton = new System.Windows.Forms.Button();
            this.pwrRdctGroupBox = new System.Windows.Forms.GroupBox();
            this.periodMaxComboBox = new System.Windows.Forms.ComboBox();
            this.periodMinComboBox = new System.Windows.Forms.ComboBox();
            this.pwrRdctListView = new System.Windows.Forms.ListView();
            this.columnHeaderSeq = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderMonName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderSerialNo = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderPwrRdct = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderMonListIndex = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.saveFileButton = new System.Windows.Forms.Button();
            this.showButton = new System.Windows.Forms.Button();
            this.csvSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            workingHoursLabel = new System.Windows.Forms.Label();
            periodLabel2 = new System.Windows.Forms.Label();
            periodLabel = new System.Windows.Forms.Label();
            this.workingHoursGroupBox.SuspendLayout();
            this.workingHoursNumericUpDown.BeginInit();
            this.pwrRdctGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // workingHoursLabel
            // 
            resources.ApplyResources(workingHoursLabel, "workingHoursLabel");
            workingHoursLabel.Name = "workingHoursLabel";
            // 
            // periodLabel2
            // 
            resources.ApplyResources(periodLabel2, "periodLabel2");
            periodLabel2.Name = "periodLabel2";
            // 
            // periodLabel
            // 
            resources.ApplyResources(periodLabel, "periodLabel");
            periodLabel.Name = "periodLabel";
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Name = "closeButton";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // initTimer
            // 
            this.initTimer.Tick += new System.EventHandler(this.initTimer_Tick);
            // 
            // workingHoursGroupBox
            // 
            resources.ApplyResources(this.workingHoursGroupBox, "workingHoursGroupBox");
            this.workingHoursGroupBox.Controls.Add(this.workingHoursNumericUpDown);
            this.workingHoursGroupBox.Controls.Add(workingHoursLabel);
            this.workingHoursGroupBox.Controls.Add(this.applyButton);
            this.workingHoursGroupBox.Name = "workingHoursGroupBox";
            this.workingHoursGroupBox.TabStop = false;
            // 
            // workingHoursNumericUpDown
            // 
            resources.ApplyResources(this.workingHoursNumericUpDown, "workingHoursNumericUpDown");
            this.workingHoursNumericUpDown.Maximum = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.workingHoursNumericUpDown.Name = "workingHoursNumericUpDown";
            this.workingHoursNumericUpDown.ValueChanged += new System.EventHandler(this.workingHoursNumericUpDown_ValueChanged);
            this.workingHoursNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.workingHoursNumericUpDown_KeyUp);
            // 
            // applyButton
            // 
            resources.ApplyResources(this.applyButton, "applyButton");
            this.applyButton.Name = "applyButton";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // pwrRdctGroupBox
            // 
            resources.ApplyResources(this.pwrRdctGroupBox, "pwrRdctGroupBox");
            this.pwrRdctGroupBox.Controls.Add(this.periodMaxComboBox);
            this.pwrRdctGroupBox.Controls.Add(this.periodMinComboBox);
            this.pwrRdctGroupBox.Controls.Add(this.pwrRdctListView);
            this.pwrRdctGroupBox.Controls.Add(this.saveFileButton);
            this.pwrRdctGroupBox.Controls.Add(periodLabel2);
            this.pwrRdctGroupBox.Controls.Add(this.showButton);
            this.pwrRdctGroupBox.Controls.Add(periodLabel);
            this.pwrRdctGroupBox.Name = "pwrRdctGroupBox";
            this.pwrRdctGroupBox.TabStop = false;
            // 
            // periodMaxComboBox
            // 
            resources.ApplyResources(this.periodMaxComboBox, "periodMaxComboBox");
            this.periodMaxComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.periodMaxComboBox.FormattingEnabled = true;
            this.periodMaxComboBox.Items.AddRange(new object[] {
            resources.GetString("periodMaxComboBox.Items")});
            this.periodMaxComboBox.Name = "periodMaxComboBox";
            this.periodMaxComboBox.SelectedIndexChanged += new System.EventHandler(this.periodMaxComboBox_SelectedIndexChanged);
            // 
            // periodMinComboBox
            // 
            resources.ApplyResources(this.periodMinComboBox, "periodMinComboBox");
            this.periodMinComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.periodMinComboBox.FormattingEnabled = true;
            this.periodMinComboBox.Name = "periodMinComboBox";
            this.periodMinComboBox.SelectedValueChanged += new System.EventHandler(this.periodMinComboBox_SelectedValueChanged);
            // 
            // pwrRdctListView
            // 
            resources.ApplyResources(this.pwrRdctListView, "pwrRdctListView");
            this.pwrRdctListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderSeq,
            this.columnHeaderMonName,
            this.columnHeaderSerialNo,
            this.columnHeaderPwrRdct,
            this.columnHeaderMonListIndex});
            this.pwrRdctListView.FullRowSelect = true;
            this.pwrRdctListView.GridLines = true;
            this.pwrRdctListView.HideSelection = false;
            this.pwrRdctListView.Name = "pwrRdctListView";
            this.pwrRdctListView.UseCompatibleStateImageBehavior = false;
            this.pwrRdctListView.View = System.Windows.Forms.View.Details;
            this.pwrRdctListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.pwrRdctListView_ColumnClick);
            // 
            // columnHeaderSeq
            // 
            this.columnHeaderSeq.Text = global::IxvoDor.Properties.Resources.strPc;
            resources.ApplyResources(this.columnHeaderSeq, "columnHeaderSeq");
            // 
            // columnHeaderMonName
            // 
            resources.ApplyResources(this.columnHeaderMonName, "columnHeaderMonName");
            // 
            // columnHeaderSerialNo
            // 
            resources.ApplyResources(this.columnHeaderSerialNo, "columnHeaderSerialNo");
            // 
            // columnHeaderPwrRdct
            // 
            resources.ApplyResources(this.columnHeaderPwrRdct, "columnHeaderPwrRdct");
            // 
            // columnHeaderMonListIndex
            // 
            resources.ApplyResources(this.columnHeaderMonListIndex, "columnHeaderMonListIndex");
            // 
            // saveFileButton
            // 
            resources.ApplyResources(this.saveFileButton, "saveFileButton");
            this.saveFileButton.Name = "saveFileButton";
            this.saveFileButton.UseVisualStyleBackColor = true;
            this.saveFileButton.Click += new System.EventHandler(this.saveFileButton_Click);
            // 
            // showButton
            // 
            resources.ApplyResources(this.showButton, "showButton");
            this.showButton.Name = "showButton";
            this.showButton.UseVisualStyleBackColor = true;
            this.showButton.Click += new System.EventHandler(this.showButton_Click);
            // 
            // csvSaveFileDialog
            // 
            resources.ApplyResources(this.csvSaveFileDialog, "csvSaveFileDialog");
            // 
            // PwrRdctForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.closeButton;
            this.Controls.Add(this.pwrRdctGroupBox);
            this.Controls.Add(this.workingHoursGroupBox);
            this.Controls.Add(this.closeButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PwrRdctForm";
            this.Load += new System.EventHandler(this.PwrRdctForm_Load);
            this.workingHoursGroupBox.ResumeLayout(false);
            this.workingHoursGroupBox.PerformLayout();
            this.workingHoursNumericUpDown.EndInit();
            this.pwrRdctGroupBox.ResumeLayout(false);
            this.pwrRdctGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Timer initTimer;
        private System.Windows.Forms.GroupBox workingHoursGroupBox;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.GroupBox pwrRdctGroupBox;
        private System.Windows.Forms.Button showButton;
        private System.Windows.Forms.ListView pwrRdctListView;
        private System.Windows.Forms.ColumnHeader columnHeaderMonName;
        private System.Windows.Forms.ColumnHeader columnHeaderSerialNo;
        private System.Windows.Forms.ColumnHeader columnHeaderPwrRdct;
        private System.Windows.Forms.Button saveFileButton;
        private System.Windows.Forms.ComboBox periodMaxComboBox;
        private System.Windows.Forms.ComboBox periodMinComboBox;
        private System.Windows.Forms.ColumnHeader columnHeaderSeq;
        private System.Windows.Forms.ColumnHeader columnHeaderMonListIndex;
        private System.Windows.Forms.SaveFileDialog csvSaveFileDialog;
        private System.Windows.Forms.NumericUpDown workingHoursNumericUpDown;
    }
}
