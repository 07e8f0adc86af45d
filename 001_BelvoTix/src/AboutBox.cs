using System;
using System.Reflection;
using System.Windows.Forms;

namespace BelvoTix
{
   /// <summary>
   /// バージョン情報（アセンブリの属性から）
   /// </summary>
   public class AboutBox : Form
   {
      private Label productLabel;
      private Label versionLabel;
      private Label copyrightLabel;
      private Button okButton;

      public AboutBox()
      {
         InitializeComponent();
         Assembly assembly = Assembly.GetExecutingAssembly();
         AssemblyProductAttribute product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute));
         AssemblyCopyrightAttribute copyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute));
         string strProduct = (product != null) ? product.Product : assembly.GetName().Name;
         this.Text = "About " + strProduct;
         productLabel.Text = strProduct;
         versionLabel.Text = "Version " + assembly.GetName().Version.ToString();
         copyrightLabel.Text = (copyright != null) ? copyright.Copyright : string.Empty;
      }

      /// <summary>
      /// OK is both the accept and the cancel button, so Enter and Esc both close the dialog with
      /// DialogResult.OK.
      /// </summary>
      private void InitializeComponent()
      {
         this.productLabel = new Label();
         this.versionLabel = new Label();
         this.copyrightLabel = new Label();
         this.okButton = new Button();
         this.SuspendLayout();
         this.productLabel.Location = new System.Drawing.Point(12, 12);
         this.productLabel.Size = new System.Drawing.Size(296, 20);
         this.versionLabel.Location = new System.Drawing.Point(12, 36);
         this.versionLabel.Size = new System.Drawing.Size(296, 20);
         this.copyrightLabel.Location = new System.Drawing.Point(12, 60);
         this.copyrightLabel.Size = new System.Drawing.Size(296, 20);
         this.okButton.Location = new System.Drawing.Point(218, 90);
         this.okButton.Size = new System.Drawing.Size(90, 28);
         this.okButton.Text = "OK";
         this.okButton.DialogResult = DialogResult.OK;
         this.AcceptButton = this.okButton;
         this.CancelButton = this.okButton;
         this.ClientSize = new System.Drawing.Size(320, 130);
         this.Controls.Add(this.productLabel);
         this.Controls.Add(this.versionLabel);
         this.Controls.Add(this.copyrightLabel);
         this.Controls.Add(this.okButton);
         this.FormBorderStyle = FormBorderStyle.FixedDialog;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.StartPosition = FormStartPosition.CenterParent;
         this.Name = "AboutBox";
         this.ResumeLayout(false);
      }
   }
}
