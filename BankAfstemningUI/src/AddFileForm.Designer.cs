namespace BankAfstemningUI
{
    partial class AddFileForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddFileForm));
            this.filelb = new DevExpress.XtraEditors.ListBoxControl();
            this.sidepnl = new DevExpress.XtraEditors.PanelControl();
            this.addbtn = new DevExpress.XtraEditors.SimpleButton();
            this.removebtn = new DevExpress.XtraEditors.SimpleButton();
            this.buttonpnl = new DevExpress.XtraEditors.PanelControl();
            this.okbtn = new DevExpress.XtraEditors.SimpleButton();
            this.cancelbtn = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.filelb)).BeginInit();
            this.sidepnl.SuspendLayout();
            this.buttonpnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // filelb
            // 
            resources.ApplyResources(this.filelb, "filelb");
            this.filelb.Name = "filelb";
            this.filelb.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            // 
            // sidepnl
            // 
            this.sidepnl.Controls.Add(this.addbtn);
            this.sidepnl.Controls.Add(this.removebtn);
            resources.ApplyResources(this.sidepnl, "sidepnl");
            this.sidepnl.Name = "sidepnl";
            // 
            // addbtn
            // 
            resources.ApplyResources(this.addbtn, "addbtn");
            this.addbtn.Name = "addbtn";
            this.addbtn.Click += new System.EventHandler(this.addbtn_Click);
            // 
            // removebtn
            // 
            resources.ApplyResources(this.removebtn, "removebtn");
            this.removebtn.Name = "removebtn";
            this.removebtn.Click += new System.EventHandler(this.removebtn_Click);
            // 
            // buttonpnl
            // 
            this.buttonpnl.Controls.Add(this.okbtn);
            this.buttonpnl.Controls.Add(this.cancelbtn);
            resources.ApplyResources(this.buttonpnl, "buttonpnl");
            this.buttonpnl.Name = "buttonpnl";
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
            // AddFileForm
            // 
            this.AcceptButton = this.okbtn;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelbtn;
            this.Controls.Add(this.filelb);
            this.Controls.Add(this.sidepnl);
            this.Controls.Add(this.buttonpnl);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("AddFileForm.IconOptions.Icon")));
            this.Name = "AddFileForm";
            ((System.ComponentModel.ISupportInitialize)(this.filelb)).EndInit();
            this.sidepnl.ResumeLayout(false);
            this.buttonpnl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.ListBoxControl filelb;
        private DevExpress.XtraEditors.PanelControl sidepnl;
        private DevExpress.XtraEditors.SimpleButton addbtn;
        private DevExpress.XtraEditors.SimpleButton removebtn;
        private DevExpress.XtraEditors.PanelControl buttonpnl;
        private DevExpress.XtraEditors.SimpleButton okbtn;
        private DevExpress.XtraEditors.SimpleButton cancelbtn;
    }
}
