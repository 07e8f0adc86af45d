namespace IxvoDor {
	partial class ColumnListForm {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnListForm));
			this.cclButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.columnListView = new System.Windows.Forms.ListView();
			this.label2 = new System.Windows.Forms.Label();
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
			// columnListView
			// 
			this.columnListView.AccessibleDescription = null;
			this.columnListView.AccessibleName = null;
			resources.ApplyResources(this.columnListView, "columnListView");
			this.columnListView.BackgroundImage = null;
			this.columnListView.CheckBoxes = true;
			this.columnListView.Font = null;
			this.columnListView.Name = "columnListView";
			this.columnListView.UseCompatibleStateImageBehavior = false;
			this.columnListView.View = System.Windows.Forms.View.List;
			this.columnListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.columnListView_ItemCheck);
			// 
			// label2
			// 
			this.label2.AccessibleDescription = null;
			this.label2.AccessibleName = null;
			resources.ApplyResources(this.label2, "label2");
			this.label2.Font = null;
			this.label2.Name = "label2";
			// 
			// ColumnListForm
			// 
			this.AcceptButton = this.okButton;
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.CancelButton = this.cclButton;
			this.Controls.Add(this.label2);
			this.Controls.Add(this.columnListView);
			this.Controls.Add(this.cclButton);
			this.Controls.Add(this.okButton);
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = null;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ColumnListForm";
			this.Load += new System.EventHandler(this.ColumnListForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Button cclButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.ListView columnListView;
		private System.Windows.Forms.Label label2;
	}
}
