namespace BankAfstemningUI
{
    partial class AccountSettingsDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountSettingsDlg));
            this.kontolbl = new DevExpress.XtraEditors.LabelControl();
            this.likvidstatuslbl = new DevExpress.XtraEditors.LabelControl();
            this.likvidstatuscbe = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.okbtn = new DevExpress.XtraEditors.SimpleButton();
            this.cancelbtn = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.likvidstatuscbe.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // kontolbl
            // 
            resources.ApplyResources(this.kontolbl, "kontolbl");
            this.kontolbl.Name = "kontolbl";
            // 
            // likvidstatuslbl
            // 
            resources.ApplyResources(this.likvidstatuslbl, "likvidstatuslbl");
            this.likvidstatuslbl.Name = "likvidstatuslbl";
            // 
            // likvidstatuscbe
            // 
            resources.ApplyResources(this.likvidstatuscbe, "likvidstatuscbe");
            this.likvidstatuscbe.Name = "likvidstatuscbe";
            // 
            // okbtn
            // 
            resources.ApplyResources(this.okbtn, "okbtn");
            this.okbtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okbtn.Name = "okbtn";
            // 
            // cancelbtn
            // 
            resources.ApplyResources(this.cancelbtn, "cancelbtn");
            this.cancelbtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelbtn.Name = "cancelbtn";
            // 
            // AccountSettingsDlg
            // 
            this.AcceptButton = this.okbtn;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelbtn;
            this.Controls.Add(this.kontolbl);
            this.Controls.Add(this.likvidstatuslbl);
            this.Controls.Add(this.likvidstatuscbe);
            this.Controls.Add(this.okbtn);
            this.Controls.Add(this.cancelbtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("AccountSettingsDlg.IconOptions.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AccountSettingsDlg";
            ((System.ComponentModel.ISupportInitialize)(this.likvidstatuscbe.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.LabelControl kontolbl;
        private DevExpress.XtraEditors.LabelControl likvidstatuslbl;
        private DevExpress.XtraEditors.ImageComboBoxEdit likvidstatuscbe;
        private DevExpress.XtraEditors.SimpleButton okbtn;
        private DevExpress.XtraEditors.SimpleButton cancelbtn;
    }
}
