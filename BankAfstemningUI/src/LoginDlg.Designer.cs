namespace BankAfstemningUI
{
    partial class LoginDlg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginDlg));
            this.usernamelbl = new DevExpress.XtraEditors.LabelControl();
            this.usernameedt = new DevExpress.XtraEditors.TextEdit();
            this.passwordlbl = new DevExpress.XtraEditors.LabelControl();
            this.passwordedt = new DevExpress.XtraEditors.TextEdit();
            this.okbtn = new DevExpress.XtraEditors.SimpleButton();
            this.cancelbtn = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.usernameedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.passwordedt.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // usernamelbl
            // 
            resources.ApplyResources(this.usernamelbl, "usernamelbl");
            this.usernamelbl.Name = "usernamelbl";
            // 
            // usernameedt
            // 
            resources.ApplyResources(this.usernameedt, "usernameedt");
            this.usernameedt.Name = "usernameedt";
            // 
            // passwordlbl
            // 
            resources.ApplyResources(this.passwordlbl, "passwordlbl");
            this.passwordlbl.Name = "passwordlbl";
            // 
            // passwordedt
            // 
            resources.ApplyResources(this.passwordedt, "passwordedt");
            this.passwordedt.Name = "passwordedt";
            this.passwordedt.Properties.UseSystemPasswordChar = true;
            // 
            // okbtn
            // 
            resources.ApplyResources(this.okbtn, "okbtn");
            this.okbtn.Name = "okbtn";
            this.okbtn.Click += new System.EventHandler(this.okbtn_Click);
            // 
            // cancelbtn
            // 
            resources.ApplyResources(this.cancelbtn, "cancelbtn");
            this.cancelbtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelbtn.Name = "cancelbtn";
            // 
            // LoginDlg
            // 
            this.AcceptButton = this.okbtn;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelbtn;
            this.Controls.Add(this.cancelbtn);
            this.Controls.Add(this.okbtn);
            this.Controls.Add(this.passwordedt);
            this.Controls.Add(this.passwordlbl);
            this.Controls.Add(this.usernameedt);
            this.Controls.Add(this.usernamelbl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.Image = global::BankAfstemningUI.Properties.Resources.NewPlusIcon1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginDlg";
            this.Shown += new System.EventHandler(this.LoginDlg_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.usernameedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.passwordedt.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.LabelControl usernamelbl;
        private DevExpress.XtraEditors.TextEdit usernameedt;
        private DevExpress.XtraEditors.LabelControl passwordlbl;
        private DevExpress.XtraEditors.TextEdit passwordedt;
        private DevExpress.XtraEditors.SimpleButton okbtn;
        private DevExpress.XtraEditors.SimpleButton cancelbtn;
    }
}
