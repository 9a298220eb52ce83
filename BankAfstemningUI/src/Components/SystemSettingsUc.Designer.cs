namespace BankAfstemningUI.Components
{
    partial class SystemSettingsUc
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemSettingsUc));
            this.contentpnl = new DevExpress.XtraEditors.PanelControl();
            this.buttonpnl = new DevExpress.XtraEditors.PanelControl();
            this.leftpnl = new DevExpress.XtraEditors.PanelControl();
            this.savebtn = new DevExpress.XtraEditors.SimpleButton();
            this.cancelbtn = new DevExpress.XtraEditors.SimpleButton();
            this.generelbtn = new BankAfstemningUI.Components.TabButtonUc();
            this.brugerbtn = new BankAfstemningUI.Components.TabButtonUc();
            this.gruppebtn = new BankAfstemningUI.Components.TabButtonUc();
            this.konteringbtn = new BankAfstemningUI.Components.TabButtonUc();
            this.autokonteringbtn = new BankAfstemningUI.Components.TabButtonUc();
            this.alarmbtn = new BankAfstemningUI.Components.TabButtonUc();
            this.postalarmbtn = new BankAfstemningUI.Components.TabButtonUc();
            this.tagsbtn = new BankAfstemningUI.Components.TabButtonUc();
            this.ordbogbtn = new BankAfstemningUI.Components.TabButtonUc();
            ((System.ComponentModel.ISupportInitialize)(this.contentpnl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonpnl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.leftpnl)).BeginInit();
            this.contentpnl.SuspendLayout();
            this.buttonpnl.SuspendLayout();
            this.leftpnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentpnl
            // 
            resources.ApplyResources(this.contentpnl, "contentpnl");
            this.contentpnl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.contentpnl.Name = "contentpnl";
            // 
            // buttonpnl
            // 
            this.buttonpnl.Controls.Add(this.savebtn);
            this.buttonpnl.Controls.Add(this.cancelbtn);
            resources.ApplyResources(this.buttonpnl, "buttonpnl");
            this.buttonpnl.Name = "buttonpnl";
            // 
            // leftpnl
            // 
            this.leftpnl.Controls.Add(this.generelbtn);
            this.leftpnl.Controls.Add(this.brugerbtn);
            this.leftpnl.Controls.Add(this.gruppebtn);
            this.leftpnl.Controls.Add(this.konteringbtn);
            this.leftpnl.Controls.Add(this.autokonteringbtn);
            this.leftpnl.Controls.Add(this.alarmbtn);
            this.leftpnl.Controls.Add(this.postalarmbtn);
            this.leftpnl.Controls.Add(this.tagsbtn);
            this.leftpnl.Controls.Add(this.ordbogbtn);
            resources.ApplyResources(this.leftpnl, "leftpnl");
            this.leftpnl.Name = "leftpnl";
            // 
            // savebtn
            // 
            resources.ApplyResources(this.savebtn, "savebtn");
            this.savebtn.Name = "savebtn";
            this.savebtn.Click += new System.EventHandler(this.savebtn_Click);
            // 
            // cancelbtn
            // 
            resources.ApplyResources(this.cancelbtn, "cancelbtn");
            this.cancelbtn.Name = "cancelbtn";
            this.cancelbtn.Click += new System.EventHandler(this.cancelbtn_Click);
            // 
            // generelbtn
            // 
            resources.ApplyResources(this.generelbtn, "generelbtn");
            this.generelbtn.Name = "generelbtn";
            // 
            // brugerbtn
            // 
            resources.ApplyResources(this.brugerbtn, "brugerbtn");
            this.brugerbtn.Name = "brugerbtn";
            // 
            // gruppebtn
            // 
            resources.ApplyResources(this.gruppebtn, "gruppebtn");
            this.gruppebtn.Name = "gruppebtn";
            // 
            // konteringbtn
            // 
            resources.ApplyResources(this.konteringbtn, "konteringbtn");
            this.konteringbtn.Name = "konteringbtn";
            // 
            // autokonteringbtn
            // 
            resources.ApplyResources(this.autokonteringbtn, "autokonteringbtn");
            this.autokonteringbtn.Name = "autokonteringbtn";
            // 
            // alarmbtn
            // 
            resources.ApplyResources(this.alarmbtn, "alarmbtn");
            this.alarmbtn.Name = "alarmbtn";
            // 
            // postalarmbtn
            // 
            resources.ApplyResources(this.postalarmbtn, "postalarmbtn");
            this.postalarmbtn.Name = "postalarmbtn";
            // 
            // tagsbtn
            // 
            resources.ApplyResources(this.tagsbtn, "tagsbtn");
            this.tagsbtn.Name = "tagsbtn";
            // 
            // ordbogbtn
            // 
            resources.ApplyResources(this.ordbogbtn, "ordbogbtn");
            this.ordbogbtn.Name = "ordbogbtn";
            // 
            // SystemSettingsUc
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.contentpnl);
            this.Controls.Add(this.buttonpnl);
            this.Controls.Add(this.leftpnl);
            this.Name = "SystemSettingsUc";
            ((System.ComponentModel.ISupportInitialize)(this.contentpnl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonpnl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.leftpnl)).EndInit();
            this.contentpnl.ResumeLayout(false);
            this.buttonpnl.ResumeLayout(false);
            this.leftpnl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.PanelControl contentpnl;
        private DevExpress.XtraEditors.PanelControl buttonpnl;
        private DevExpress.XtraEditors.PanelControl leftpnl;
        private DevExpress.XtraEditors.SimpleButton savebtn;
        private DevExpress.XtraEditors.SimpleButton cancelbtn;
        private BankAfstemningUI.Components.TabButtonUc generelbtn;
        private BankAfstemningUI.Components.TabButtonUc brugerbtn;
        private BankAfstemningUI.Components.TabButtonUc gruppebtn;
        private BankAfstemningUI.Components.TabButtonUc konteringbtn;
        private BankAfstemningUI.Components.TabButtonUc autokonteringbtn;
        private BankAfstemningUI.Components.TabButtonUc alarmbtn;
        private BankAfstemningUI.Components.TabButtonUc postalarmbtn;
        private BankAfstemningUI.Components.TabButtonUc tagsbtn;
        private BankAfstemningUI.Components.TabButtonUc ordbogbtn;
    }
}
