namespace BankAfstemningUI.Components
{
    partial class GruppeSetupUc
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GruppeSetupUc));
            this.gruppepnl = new DevExpress.XtraEditors.PanelControl();
            this.toppnl = new DevExpress.XtraEditors.PanelControl();
            this.buttonpnl = new DevExpress.XtraEditors.PanelControl();
            this.kontigc = new DevExpress.XtraEditors.GroupControl();
            this.brugergc = new DevExpress.XtraEditors.GroupControl();
            this.detaljerpnl = new DevExpress.XtraEditors.PanelControl();
            this.gruppelbl = new DevExpress.XtraEditors.LabelControl();
            this.gruppecbe = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.opretbtn = new DevExpress.XtraEditors.SimpleButton();
            this.omdobbtn = new DevExpress.XtraEditors.SimpleButton();
            this.sletbtn = new DevExpress.XtraEditors.SimpleButton();
            this.beskrivelselbl = new DevExpress.XtraEditors.LabelControl();
            this.beskrivelseedt = new DevExpress.XtraEditors.TextEdit();
            this.setuplbl = new DevExpress.XtraEditors.LabelControl();
            this.setupbtn = new DevExpress.XtraEditors.SimpleButton();
            this.sletsetupbtn = new DevExpress.XtraEditors.SimpleButton();
            this.savebtn = new DevExpress.XtraEditors.SimpleButton();
            this.cancelbtn = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.gruppepnl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toppnl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonpnl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kontigc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.brugergc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.detaljerpnl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gruppecbe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beskrivelseedt.Properties)).BeginInit();
            this.gruppepnl.SuspendLayout();
            this.toppnl.SuspendLayout();
            this.buttonpnl.SuspendLayout();
            this.kontigc.SuspendLayout();
            this.brugergc.SuspendLayout();
            this.detaljerpnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // gruppepnl
            // 
            this.gruppepnl.Controls.Add(this.kontigc);
            this.gruppepnl.Controls.Add(this.brugergc);
            this.gruppepnl.Controls.Add(this.detaljerpnl);
            resources.ApplyResources(this.gruppepnl, "gruppepnl");
            this.gruppepnl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gruppepnl.Name = "gruppepnl";
            // 
            // toppnl
            // 
            this.toppnl.Controls.Add(this.gruppelbl);
            this.toppnl.Controls.Add(this.gruppecbe);
            this.toppnl.Controls.Add(this.opretbtn);
            this.toppnl.Controls.Add(this.omdobbtn);
            this.toppnl.Controls.Add(this.sletbtn);
            resources.ApplyResources(this.toppnl, "toppnl");
            this.toppnl.Name = "toppnl";
            // 
            // buttonpnl
            // 
            this.buttonpnl.Controls.Add(this.savebtn);
            this.buttonpnl.Controls.Add(this.cancelbtn);
            resources.ApplyResources(this.buttonpnl, "buttonpnl");
            this.buttonpnl.Name = "buttonpnl";
            // 
            // kontigc
            // 
            resources.ApplyResources(this.kontigc, "kontigc");
            this.kontigc.Name = "kontigc";
            // 
            // brugergc
            // 
            resources.ApplyResources(this.brugergc, "brugergc");
            this.brugergc.Name = "brugergc";
            // 
            // detaljerpnl
            // 
            this.detaljerpnl.Controls.Add(this.beskrivelselbl);
            this.detaljerpnl.Controls.Add(this.beskrivelseedt);
            this.detaljerpnl.Controls.Add(this.setuplbl);
            this.detaljerpnl.Controls.Add(this.setupbtn);
            this.detaljerpnl.Controls.Add(this.sletsetupbtn);
            resources.ApplyResources(this.detaljerpnl, "detaljerpnl");
            this.detaljerpnl.Name = "detaljerpnl";
            // 
            // gruppelbl
            // 
            resources.ApplyResources(this.gruppelbl, "gruppelbl");
            this.gruppelbl.Name = "gruppelbl";
            // 
            // gruppecbe
            // 
            resources.ApplyResources(this.gruppecbe, "gruppecbe");
            this.gruppecbe.Name = "gruppecbe";
            this.gruppecbe.EditValueChanged += new System.EventHandler(this.gruppecbe_EditValueChanged);
            // 
            // opretbtn
            // 
            resources.ApplyResources(this.opretbtn, "opretbtn");
            this.opretbtn.Name = "opretbtn";
            this.opretbtn.Click += new System.EventHandler(this.opretbtn_Click);
            // 
            // omdobbtn
            // 
            resources.ApplyResources(this.omdobbtn, "omdobbtn");
            this.omdobbtn.Name = "omdobbtn";
            this.omdobbtn.Click += new System.EventHandler(this.omdobbtn_Click);
            // 
            // sletbtn
            // 
            resources.ApplyResources(this.sletbtn, "sletbtn");
            this.sletbtn.Name = "sletbtn";
            this.sletbtn.Click += new System.EventHandler(this.sletbtn_Click);
            // 
            // beskrivelselbl
            // 
            resources.ApplyResources(this.beskrivelselbl, "beskrivelselbl");
            this.beskrivelselbl.Name = "beskrivelselbl";
            // 
            // beskrivelseedt
            // 
            resources.ApplyResources(this.beskrivelseedt, "beskrivelseedt");
            this.beskrivelseedt.Name = "beskrivelseedt";
            // 
            // setuplbl
            // 
            resources.ApplyResources(this.setuplbl, "setuplbl");
            this.setuplbl.Name = "setuplbl";
            // 
            // setupbtn
            // 
            resources.ApplyResources(this.setupbtn, "setupbtn");
            this.setupbtn.Name = "setupbtn";
            this.setupbtn.Click += new System.EventHandler(this.setupbtn_Click);
            // 
            // sletsetupbtn
            // 
            resources.ApplyResources(this.sletsetupbtn, "sletsetupbtn");
            this.sletsetupbtn.Name = "sletsetupbtn";
            this.sletsetupbtn.Click += new System.EventHandler(this.sletsetupbtn_Click);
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
            // GruppeSetupUc
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gruppepnl);
            this.Controls.Add(this.toppnl);
            this.Controls.Add(this.buttonpnl);
            this.Name = "GruppeSetupUc";
            ((System.ComponentModel.ISupportInitialize)(this.gruppepnl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toppnl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonpnl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kontigc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.brugergc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.detaljerpnl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gruppecbe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beskrivelseedt.Properties)).EndInit();
            this.gruppepnl.ResumeLayout(false);
            this.toppnl.ResumeLayout(false);
            this.buttonpnl.ResumeLayout(false);
            this.kontigc.ResumeLayout(false);
            this.brugergc.ResumeLayout(false);
            this.detaljerpnl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.PanelControl gruppepnl;
        private DevExpress.XtraEditors.PanelControl toppnl;
        private DevExpress.XtraEditors.PanelControl buttonpnl;
        private DevExpress.XtraEditors.GroupControl kontigc;
        private DevExpress.XtraEditors.GroupControl brugergc;
        private DevExpress.XtraEditors.PanelControl detaljerpnl;
        private DevExpress.XtraEditors.LabelControl gruppelbl;
        private DevExpress.XtraEditors.ImageComboBoxEdit gruppecbe;
        private DevExpress.XtraEditors.SimpleButton opretbtn;
        private DevExpress.XtraEditors.SimpleButton omdobbtn;
        private DevExpress.XtraEditors.SimpleButton sletbtn;
        private DevExpress.XtraEditors.LabelControl beskrivelselbl;
        private DevExpress.XtraEditors.TextEdit beskrivelseedt;
        private DevExpress.XtraEditors.LabelControl setuplbl;
        private DevExpress.XtraEditors.SimpleButton setupbtn;
        private DevExpress.XtraEditors.SimpleButton sletsetupbtn;
        private DevExpress.XtraEditors.SimpleButton savebtn;
        private DevExpress.XtraEditors.SimpleButton cancelbtn;
    }
}
