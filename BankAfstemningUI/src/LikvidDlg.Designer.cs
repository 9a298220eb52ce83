namespace BankAfstemningUI
{
    partial class LikvidDlg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LikvidDlg));
            this.financeAccountUc1 = new BankAfstemningUI.Components.FinanceAccountUc();
            this.regnrlbl = new DevExpress.XtraEditors.LabelControl();
            this.regnredt = new DevExpress.XtraEditors.TextEdit();
            this.kontonrlbl = new DevExpress.XtraEditors.LabelControl();
            this.kontonredt = new DevExpress.XtraEditors.TextEdit();
            this.tekstlbl = new DevExpress.XtraEditors.LabelControl();
            this.tekstedt = new DevExpress.XtraEditors.TextEdit();
            this.okbtn = new DevExpress.XtraEditors.SimpleButton();
            this.cancelbtn = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.regnredt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kontonredt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tekstedt.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // financeAccountUc1
            // 
            resources.ApplyResources(this.financeAccountUc1, "financeAccountUc1");
            this.financeAccountUc1.Name = "financeAccountUc1";
            // 
            // regnrlbl
            // 
            resources.ApplyResources(this.regnrlbl, "regnrlbl");
            this.regnrlbl.Name = "regnrlbl";
            // 
            // regnredt
            // 
            resources.ApplyResources(this.regnredt, "regnredt");
            this.regnredt.Name = "regnredt";
            this.regnredt.Properties.MaxLength = 10;
            // 
            // kontonrlbl
            // 
            resources.ApplyResources(this.kontonrlbl, "kontonrlbl");
            this.kontonrlbl.Name = "kontonrlbl";
            // 
            // kontonredt
            // 
            resources.ApplyResources(this.kontonredt, "kontonredt");
            this.kontonredt.Name = "kontonredt";
            this.kontonredt.Properties.MaxLength = 20;
            // 
            // tekstlbl
            // 
            resources.ApplyResources(this.tekstlbl, "tekstlbl");
            this.tekstlbl.Name = "tekstlbl";
            // 
            // tekstedt
            // 
            resources.ApplyResources(this.tekstedt, "tekstedt");
            this.tekstedt.Name = "tekstedt";
            this.tekstedt.Properties.MaxLength = 40;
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
            // LikvidDlg
            // 
            this.AcceptButton = this.okbtn;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelbtn;
            this.Controls.Add(this.financeAccountUc1);
            this.Controls.Add(this.regnrlbl);
            this.Controls.Add(this.regnredt);
            this.Controls.Add(this.kontonrlbl);
            this.Controls.Add(this.kontonredt);
            this.Controls.Add(this.tekstlbl);
            this.Controls.Add(this.tekstedt);
            this.Controls.Add(this.okbtn);
            this.Controls.Add(this.cancelbtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("LikvidDlg.IconOptions.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LikvidDlg";
            ((System.ComponentModel.ISupportInitialize)(this.regnredt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kontonredt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tekstedt.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private BankAfstemningUI.Components.FinanceAccountUc financeAccountUc1;
        private DevExpress.XtraEditors.LabelControl regnrlbl;
        private DevExpress.XtraEditors.TextEdit regnredt;
        private DevExpress.XtraEditors.LabelControl kontonrlbl;
        private DevExpress.XtraEditors.TextEdit kontonredt;
        private DevExpress.XtraEditors.LabelControl tekstlbl;
        private DevExpress.XtraEditors.TextEdit tekstedt;
        private DevExpress.XtraEditors.SimpleButton okbtn;
        private DevExpress.XtraEditors.SimpleButton cancelbtn;
    }
}
