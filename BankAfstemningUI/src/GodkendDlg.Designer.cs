namespace BankAfstemningUI
{
    partial class GodkendDlg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GodkendDlg));
            this.infopnl = new DevExpress.XtraEditors.PanelControl();
            this.brugerlbl = new DevExpress.XtraEditors.LabelControl();
            this.initialerlbl = new DevExpress.XtraEditors.LabelControl();
            this.datolbl = new DevExpress.XtraEditors.LabelControl();
            this.tidspunktlbl = new DevExpress.XtraEditors.LabelControl();
            this.kommentarpnl = new DevExpress.XtraEditors.PanelControl();
            this.kommentarlbl = new DevExpress.XtraEditors.LabelControl();
            this.kommentaredt = new DevExpress.XtraEditors.MemoEdit();
            this.additionalpnl = new DevExpress.XtraEditors.PanelControl();
            this.additionallbl = new DevExpress.XtraEditors.LabelControl();
            this.additionaledt = new DevExpress.XtraEditors.MemoEdit();
            this.buttonpnl = new DevExpress.XtraEditors.PanelControl();
            this.togglechk = new DevExpress.XtraEditors.CheckEdit();
            this.okbtn = new DevExpress.XtraEditors.SimpleButton();
            this.cancelbtn = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.kommentaredt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.additionaledt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.togglechk.Properties)).BeginInit();
            this.infopnl.SuspendLayout();
            this.kommentarpnl.SuspendLayout();
            this.additionalpnl.SuspendLayout();
            this.buttonpnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // infopnl
            // 
            this.infopnl.Controls.Add(this.brugerlbl);
            this.infopnl.Controls.Add(this.initialerlbl);
            this.infopnl.Controls.Add(this.datolbl);
            this.infopnl.Controls.Add(this.tidspunktlbl);
            resources.ApplyResources(this.infopnl, "infopnl");
            this.infopnl.Name = "infopnl";
            // 
            // brugerlbl
            // 
            resources.ApplyResources(this.brugerlbl, "brugerlbl");
            this.brugerlbl.Name = "brugerlbl";
            // 
            // initialerlbl
            // 
            resources.ApplyResources(this.initialerlbl, "initialerlbl");
            this.initialerlbl.Name = "initialerlbl";
            // 
            // datolbl
            // 
            resources.ApplyResources(this.datolbl, "datolbl");
            this.datolbl.Name = "datolbl";
            // 
            // tidspunktlbl
            // 
            resources.ApplyResources(this.tidspunktlbl, "tidspunktlbl");
            this.tidspunktlbl.Name = "tidspunktlbl";
            // 
            // kommentarpnl
            // 
            this.kommentarpnl.Controls.Add(this.kommentarlbl);
            this.kommentarpnl.Controls.Add(this.kommentaredt);
            resources.ApplyResources(this.kommentarpnl, "kommentarpnl");
            this.kommentarpnl.Name = "kommentarpnl";
            // 
            // kommentarlbl
            // 
            resources.ApplyResources(this.kommentarlbl, "kommentarlbl");
            this.kommentarlbl.Name = "kommentarlbl";
            // 
            // kommentaredt
            // 
            resources.ApplyResources(this.kommentaredt, "kommentaredt");
            this.kommentaredt.Name = "kommentaredt";
            // 
            // additionalpnl
            // 
            this.additionalpnl.Controls.Add(this.additionallbl);
            this.additionalpnl.Controls.Add(this.additionaledt);
            resources.ApplyResources(this.additionalpnl, "additionalpnl");
            this.additionalpnl.Name = "additionalpnl";
            // 
            // additionallbl
            // 
            resources.ApplyResources(this.additionallbl, "additionallbl");
            this.additionallbl.Name = "additionallbl";
            // 
            // additionaledt
            // 
            resources.ApplyResources(this.additionaledt, "additionaledt");
            this.additionaledt.Name = "additionaledt";
            // 
            // buttonpnl
            // 
            this.buttonpnl.Controls.Add(this.togglechk);
            this.buttonpnl.Controls.Add(this.okbtn);
            this.buttonpnl.Controls.Add(this.cancelbtn);
            resources.ApplyResources(this.buttonpnl, "buttonpnl");
            this.buttonpnl.Name = "buttonpnl";
            // 
            // togglechk
            // 
            resources.ApplyResources(this.togglechk, "togglechk");
            this.togglechk.Name = "togglechk";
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
            // GodkendDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelbtn;
            this.Controls.Add(this.kommentarpnl);
            this.Controls.Add(this.additionalpnl);
            this.Controls.Add(this.infopnl);
            this.Controls.Add(this.buttonpnl);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("GodkendDlg.IconOptions.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GodkendDlg";
            this.Shown += new System.EventHandler(this.GodkendDlg_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.kommentaredt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.additionaledt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.togglechk.Properties)).EndInit();
            this.infopnl.ResumeLayout(false);
            this.infopnl.PerformLayout();
            this.kommentarpnl.ResumeLayout(false);
            this.kommentarpnl.PerformLayout();
            this.additionalpnl.ResumeLayout(false);
            this.additionalpnl.PerformLayout();
            this.buttonpnl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.PanelControl infopnl;
        private DevExpress.XtraEditors.LabelControl brugerlbl;
        private DevExpress.XtraEditors.LabelControl initialerlbl;
        private DevExpress.XtraEditors.LabelControl datolbl;
        private DevExpress.XtraEditors.LabelControl tidspunktlbl;
        private DevExpress.XtraEditors.PanelControl kommentarpnl;
        private DevExpress.XtraEditors.LabelControl kommentarlbl;
        private DevExpress.XtraEditors.MemoEdit kommentaredt;
        private DevExpress.XtraEditors.PanelControl additionalpnl;
        private DevExpress.XtraEditors.LabelControl additionallbl;
        private DevExpress.XtraEditors.MemoEdit additionaledt;
        private DevExpress.XtraEditors.PanelControl buttonpnl;
        private DevExpress.XtraEditors.CheckEdit togglechk;
        private DevExpress.XtraEditors.SimpleButton okbtn;
        private DevExpress.XtraEditors.SimpleButton cancelbtn;
    }
}
