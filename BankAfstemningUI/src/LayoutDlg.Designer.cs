namespace BankAfstemningUI
{
    partial class LayoutDlg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayoutDlg));
            this.navnlbl = new DevExpress.XtraEditors.LabelControl();
            this.navnedt = new DevExpress.XtraEditors.TextEdit();
            this.levellbl = new DevExpress.XtraEditors.LabelControl();
            this.levelcbe = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.okbtn = new DevExpress.XtraEditors.SimpleButton();
            this.cancelbtn = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.navnedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.levelcbe.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // navnlbl
            // 
            resources.ApplyResources(this.navnlbl, "navnlbl");
            this.navnlbl.Name = "navnlbl";
            // 
            // navnedt
            // 
            resources.ApplyResources(this.navnedt, "navnedt");
            this.navnedt.Name = "navnedt";
            // 
            // levellbl
            // 
            resources.ApplyResources(this.levellbl, "levellbl");
            this.levellbl.Name = "levellbl";
            // 
            // levelcbe
            // 
            resources.ApplyResources(this.levelcbe, "levelcbe");
            this.levelcbe.Name = "levelcbe";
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
            // LayoutDlg
            // 
            this.AcceptButton = this.okbtn;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelbtn;
            this.Controls.Add(this.cancelbtn);
            this.Controls.Add(this.okbtn);
            this.Controls.Add(this.levelcbe);
            this.Controls.Add(this.levellbl);
            this.Controls.Add(this.navnedt);
            this.Controls.Add(this.navnlbl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.Image = global::BankAfstemningUI.Properties.Resources.NewPlusIcon1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LayoutDlg";
            ((System.ComponentModel.ISupportInitialize)(this.navnedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.levelcbe.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.LabelControl navnlbl;
        private DevExpress.XtraEditors.TextEdit navnedt;
        private DevExpress.XtraEditors.LabelControl levellbl;
        private DevExpress.XtraEditors.ImageComboBoxEdit levelcbe;
        private DevExpress.XtraEditors.SimpleButton okbtn;
        private DevExpress.XtraEditors.SimpleButton cancelbtn;
    }
}
