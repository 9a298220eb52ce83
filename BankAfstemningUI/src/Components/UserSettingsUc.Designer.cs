namespace BankAfstemningUI.Components
{
    partial class UserSettingsUc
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserSettingsUc));
            this.scrollpnl = new DevExpress.XtraEditors.XtraScrollableControl();
            this.buttonpnl = new DevExpress.XtraEditors.PanelControl();
            this.savebtn = new DevExpress.XtraEditors.SimpleButton();
            this.cancelbtn = new DevExpress.XtraEditors.SimpleButton();
            this.generelgc = new DevExpress.XtraEditors.GroupControl();
            this.layoutlbl = new DevExpress.XtraEditors.LabelControl();
            this.layoutcbe = new DevExpress.XtraEditors.ComboBoxEdit();
            this.sproglbl = new DevExpress.XtraEditors.LabelControl();
            this.sprogcbe = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.kladdelbl = new DevExpress.XtraEditors.LabelControl();
            this.kladdecbe = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.maxsoglbl = new DevExpress.XtraEditors.LabelControl();
            this.maxsogedt = new DevExpress.XtraEditors.TextEdit();
            this.datogc = new DevExpress.XtraEditors.GroupControl();
            this.fradatolbl = new DevExpress.XtraEditors.LabelControl();
            this.fradatoedt = new DevExpress.XtraEditors.TextEdit();
            this.fradatoinfolbl = new DevExpress.XtraEditors.LabelControl();
            this.tildatolbl = new DevExpress.XtraEditors.LabelControl();
            this.tildatoedt = new DevExpress.XtraEditors.TextEdit();
            this.tildatoinfolbl = new DevExpress.XtraEditors.LabelControl();
            this.fradatostatlbl = new DevExpress.XtraEditors.LabelControl();
            this.fradatostatedt = new DevExpress.XtraEditors.TextEdit();
            this.fradatostatinfolbl = new DevExpress.XtraEditors.LabelControl();
            this.tildatostatlbl = new DevExpress.XtraEditors.LabelControl();
            this.tildatostatedt = new DevExpress.XtraEditors.TextEdit();
            this.tildatostatinfolbl = new DevExpress.XtraEditors.LabelControl();
            this.dokgc = new DevExpress.XtraEditors.GroupControl();
            this.dokbackuplbl = new DevExpress.XtraEditors.LabelControl();
            this.dokbackupcbe = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.dokbackuppathlbl = new DevExpress.XtraEditors.LabelControl();
            this.dokbackuppathedt = new DevExpress.XtraEditors.TextEdit();
            this.renamelbl = new DevExpress.XtraEditors.LabelControl();
            this.renamecbe = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.dokpathlbl = new DevExpress.XtraEditors.LabelControl();
            this.dokpathedt = new DevExpress.XtraEditors.TextEdit();
            this.optionsgc = new DevExpress.XtraEditors.GroupControl();
            this.optionslst = new DevExpress.XtraEditors.CheckedListBoxControl();
            ((System.ComponentModel.ISupportInitialize)(this.buttonpnl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.generelgc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutcbe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sprogcbe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kladdecbe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxsogedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.datogc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fradatoedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tildatoedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fradatostatedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tildatostatedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dokgc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dokbackupcbe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dokbackuppathedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.renamecbe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dokpathedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.optionsgc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.optionslst)).BeginInit();
            this.scrollpnl.SuspendLayout();
            this.buttonpnl.SuspendLayout();
            this.generelgc.SuspendLayout();
            this.datogc.SuspendLayout();
            this.dokgc.SuspendLayout();
            this.optionsgc.SuspendLayout();
            this.SuspendLayout();
            // 
            // scrollpnl
            // 
            this.scrollpnl.Controls.Add(this.generelgc);
            this.scrollpnl.Controls.Add(this.datogc);
            this.scrollpnl.Controls.Add(this.dokgc);
            this.scrollpnl.Controls.Add(this.optionsgc);
            resources.ApplyResources(this.scrollpnl, "scrollpnl");
            this.scrollpnl.Name = "scrollpnl";
            // 
            // buttonpnl
            // 
            this.buttonpnl.Controls.Add(this.savebtn);
            this.buttonpnl.Controls.Add(this.cancelbtn);
            resources.ApplyResources(this.buttonpnl, "buttonpnl");
            this.buttonpnl.Name = "buttonpnl";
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
            // generelgc
            // 
            this.generelgc.Controls.Add(this.layoutlbl);
            this.generelgc.Controls.Add(this.layoutcbe);
            this.generelgc.Controls.Add(this.sproglbl);
            this.generelgc.Controls.Add(this.sprogcbe);
            this.generelgc.Controls.Add(this.kladdelbl);
            this.generelgc.Controls.Add(this.kladdecbe);
            this.generelgc.Controls.Add(this.maxsoglbl);
            this.generelgc.Controls.Add(this.maxsogedt);
            resources.ApplyResources(this.generelgc, "generelgc");
            this.generelgc.Name = "generelgc";
            // 
            // layoutlbl
            // 
            resources.ApplyResources(this.layoutlbl, "layoutlbl");
            this.layoutlbl.Name = "layoutlbl";
            // 
            // layoutcbe
            // 
            resources.ApplyResources(this.layoutcbe, "layoutcbe");
            this.layoutcbe.Name = "layoutcbe";
            this.layoutcbe.EditValueChanged += new System.EventHandler(this.layoutcbe_EditValueChanged);
            // 
            // sproglbl
            // 
            resources.ApplyResources(this.sproglbl, "sproglbl");
            this.sproglbl.Name = "sproglbl";
            // 
            // sprogcbe
            // 
            resources.ApplyResources(this.sprogcbe, "sprogcbe");
            this.sprogcbe.Name = "sprogcbe";
            this.sprogcbe.EditValueChanged += new System.EventHandler(this.sprogcbe_EditValueChanged);
            // 
            // kladdelbl
            // 
            resources.ApplyResources(this.kladdelbl, "kladdelbl");
            this.kladdelbl.Name = "kladdelbl";
            // 
            // kladdecbe
            // 
            resources.ApplyResources(this.kladdecbe, "kladdecbe");
            this.kladdecbe.Name = "kladdecbe";
            // 
            // maxsoglbl
            // 
            resources.ApplyResources(this.maxsoglbl, "maxsoglbl");
            this.maxsoglbl.Name = "maxsoglbl";
            // 
            // maxsogedt
            // 
            resources.ApplyResources(this.maxsogedt, "maxsogedt");
            this.maxsogedt.Name = "maxsogedt";
            // 
            // datogc
            // 
            this.datogc.Controls.Add(this.fradatolbl);
            this.datogc.Controls.Add(this.fradatoedt);
            this.datogc.Controls.Add(this.fradatoinfolbl);
            this.datogc.Controls.Add(this.tildatolbl);
            this.datogc.Controls.Add(this.tildatoedt);
            this.datogc.Controls.Add(this.tildatoinfolbl);
            this.datogc.Controls.Add(this.fradatostatlbl);
            this.datogc.Controls.Add(this.fradatostatedt);
            this.datogc.Controls.Add(this.fradatostatinfolbl);
            this.datogc.Controls.Add(this.tildatostatlbl);
            this.datogc.Controls.Add(this.tildatostatedt);
            this.datogc.Controls.Add(this.tildatostatinfolbl);
            resources.ApplyResources(this.datogc, "datogc");
            this.datogc.Name = "datogc";
            // 
            // fradatolbl
            // 
            resources.ApplyResources(this.fradatolbl, "fradatolbl");
            this.fradatolbl.Name = "fradatolbl";
            // 
            // fradatoedt
            // 
            resources.ApplyResources(this.fradatoedt, "fradatoedt");
            this.fradatoedt.Name = "fradatoedt";
            this.fradatoedt.EditValueChanged += new System.EventHandler(this.fradatoedt_EditValueChanged);
            // 
            // fradatoinfolbl
            // 
            resources.ApplyResources(this.fradatoinfolbl, "fradatoinfolbl");
            this.fradatoinfolbl.Name = "fradatoinfolbl";
            // 
            // tildatolbl
            // 
            resources.ApplyResources(this.tildatolbl, "tildatolbl");
            this.tildatolbl.Name = "tildatolbl";
            // 
            // tildatoedt
            // 
            resources.ApplyResources(this.tildatoedt, "tildatoedt");
            this.tildatoedt.Name = "tildatoedt";
            this.tildatoedt.EditValueChanged += new System.EventHandler(this.tildatoedt_EditValueChanged);
            // 
            // tildatoinfolbl
            // 
            resources.ApplyResources(this.tildatoinfolbl, "tildatoinfolbl");
            this.tildatoinfolbl.Name = "tildatoinfolbl";
            // 
            // fradatostatlbl
            // 
            resources.ApplyResources(this.fradatostatlbl, "fradatostatlbl");
            this.fradatostatlbl.Name = "fradatostatlbl";
            // 
            // fradatostatedt
            // 
            resources.ApplyResources(this.fradatostatedt, "fradatostatedt");
            this.fradatostatedt.Name = "fradatostatedt";
            this.fradatostatedt.EditValueChanged += new System.EventHandler(this.fradatostatedt_EditValueChanged);
            // 
            // fradatostatinfolbl
            // 
            resources.ApplyResources(this.fradatostatinfolbl, "fradatostatinfolbl");
            this.fradatostatinfolbl.Name = "fradatostatinfolbl";
            // 
            // tildatostatlbl
            // 
            resources.ApplyResources(this.tildatostatlbl, "tildatostatlbl");
            this.tildatostatlbl.Name = "tildatostatlbl";
            // 
            // tildatostatedt
            // 
            resources.ApplyResources(this.tildatostatedt, "tildatostatedt");
            this.tildatostatedt.Name = "tildatostatedt";
            this.tildatostatedt.EditValueChanged += new System.EventHandler(this.tildatostatedt_EditValueChanged);
            // 
            // tildatostatinfolbl
            // 
            resources.ApplyResources(this.tildatostatinfolbl, "tildatostatinfolbl");
            this.tildatostatinfolbl.Name = "tildatostatinfolbl";
            // 
            // dokgc
            // 
            this.dokgc.Controls.Add(this.dokbackuplbl);
            this.dokgc.Controls.Add(this.dokbackupcbe);
            this.dokgc.Controls.Add(this.dokbackuppathlbl);
            this.dokgc.Controls.Add(this.dokbackuppathedt);
            this.dokgc.Controls.Add(this.renamelbl);
            this.dokgc.Controls.Add(this.renamecbe);
            this.dokgc.Controls.Add(this.dokpathlbl);
            this.dokgc.Controls.Add(this.dokpathedt);
            resources.ApplyResources(this.dokgc, "dokgc");
            this.dokgc.Name = "dokgc";
            // 
            // dokbackuplbl
            // 
            resources.ApplyResources(this.dokbackuplbl, "dokbackuplbl");
            this.dokbackuplbl.Name = "dokbackuplbl";
            // 
            // dokbackupcbe
            // 
            resources.ApplyResources(this.dokbackupcbe, "dokbackupcbe");
            this.dokbackupcbe.Name = "dokbackupcbe";
            // 
            // dokbackuppathlbl
            // 
            resources.ApplyResources(this.dokbackuppathlbl, "dokbackuppathlbl");
            this.dokbackuppathlbl.Name = "dokbackuppathlbl";
            // 
            // dokbackuppathedt
            // 
            resources.ApplyResources(this.dokbackuppathedt, "dokbackuppathedt");
            this.dokbackuppathedt.Name = "dokbackuppathedt";
            // 
            // renamelbl
            // 
            resources.ApplyResources(this.renamelbl, "renamelbl");
            this.renamelbl.Name = "renamelbl";
            // 
            // renamecbe
            // 
            resources.ApplyResources(this.renamecbe, "renamecbe");
            this.renamecbe.Name = "renamecbe";
            // 
            // dokpathlbl
            // 
            resources.ApplyResources(this.dokpathlbl, "dokpathlbl");
            this.dokpathlbl.Name = "dokpathlbl";
            // 
            // dokpathedt
            // 
            resources.ApplyResources(this.dokpathedt, "dokpathedt");
            this.dokpathedt.Name = "dokpathedt";
            // 
            // optionsgc
            // 
            this.optionsgc.Controls.Add(this.optionslst);
            resources.ApplyResources(this.optionsgc, "optionsgc");
            this.optionsgc.Name = "optionsgc";
            // 
            // optionslst
            // 
            resources.ApplyResources(this.optionslst, "optionslst");
            this.optionslst.Name = "optionslst";
            // 
            // UserSettingsUc
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.scrollpnl);
            this.Controls.Add(this.buttonpnl);
            this.Name = "UserSettingsUc";
            ((System.ComponentModel.ISupportInitialize)(this.buttonpnl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.generelgc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutcbe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sprogcbe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kladdecbe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxsogedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.datogc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fradatoedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tildatoedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fradatostatedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tildatostatedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dokgc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dokbackupcbe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dokbackuppathedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.renamecbe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dokpathedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.optionsgc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.optionslst)).EndInit();
            this.scrollpnl.ResumeLayout(false);
            this.buttonpnl.ResumeLayout(false);
            this.generelgc.ResumeLayout(false);
            this.datogc.ResumeLayout(false);
            this.dokgc.ResumeLayout(false);
            this.optionsgc.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.XtraScrollableControl scrollpnl;
        private DevExpress.XtraEditors.PanelControl buttonpnl;
        private DevExpress.XtraEditors.SimpleButton savebtn;
        private DevExpress.XtraEditors.SimpleButton cancelbtn;
        private DevExpress.XtraEditors.GroupControl generelgc;
        private DevExpress.XtraEditors.LabelControl layoutlbl;
        private DevExpress.XtraEditors.ComboBoxEdit layoutcbe;
        private DevExpress.XtraEditors.LabelControl sproglbl;
        private DevExpress.XtraEditors.ImageComboBoxEdit sprogcbe;
        private DevExpress.XtraEditors.LabelControl kladdelbl;
        private DevExpress.XtraEditors.ImageComboBoxEdit kladdecbe;
        private DevExpress.XtraEditors.LabelControl maxsoglbl;
        private DevExpress.XtraEditors.TextEdit maxsogedt;
        private DevExpress.XtraEditors.GroupControl datogc;
        private DevExpress.XtraEditors.LabelControl fradatolbl;
        private DevExpress.XtraEditors.TextEdit fradatoedt;
        private DevExpress.XtraEditors.LabelControl fradatoinfolbl;
        private DevExpress.XtraEditors.LabelControl tildatolbl;
        private DevExpress.XtraEditors.TextEdit tildatoedt;
        private DevExpress.XtraEditors.LabelControl tildatoinfolbl;
        private DevExpress.XtraEditors.LabelControl fradatostatlbl;
        private DevExpress.XtraEditors.TextEdit fradatostatedt;
        private DevExpress.XtraEditors.LabelControl fradatostatinfolbl;
        private DevExpress.XtraEditors.LabelControl tildatostatlbl;
        private DevExpress.XtraEditors.TextEdit tildatostatedt;
        private DevExpress.XtraEditors.LabelControl tildatostatinfolbl;
        private DevExpress.XtraEditors.GroupControl dokgc;
        private DevExpress.XtraEditors.LabelControl dokbackuplbl;
        private DevExpress.XtraEditors.ImageComboBoxEdit dokbackupcbe;
        private DevExpress.XtraEditors.LabelControl dokbackuppathlbl;
        private DevExpress.XtraEditors.TextEdit dokbackuppathedt;
        private DevExpress.XtraEditors.LabelControl renamelbl;
        private DevExpress.XtraEditors.ImageComboBoxEdit renamecbe;
        private DevExpress.XtraEditors.LabelControl dokpathlbl;
        private DevExpress.XtraEditors.TextEdit dokpathedt;
        private DevExpress.XtraEditors.GroupControl optionsgc;
        private DevExpress.XtraEditors.CheckedListBoxControl optionslst;
    }
}
