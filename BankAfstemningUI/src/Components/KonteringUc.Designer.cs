namespace BankAfstemningUI.Components
{
    partial class KonteringUc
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KonteringUc));
            this.knappnl = new DevExpress.XtraEditors.PanelControl();
            this.nybtn = new DevExpress.XtraEditors.SimpleButton();
            this.gembtn = new DevExpress.XtraEditors.SimpleButton();
            this.kopibtn = new DevExpress.XtraEditors.SimpleButton();
            this.sletbtn = new DevExpress.XtraEditors.SimpleButton();
            this.importbtn = new DevExpress.XtraEditors.SimpleButton();
            this.exportbtn = new DevExpress.XtraEditors.SimpleButton();
            this.editpnl = new DevExpress.XtraEditors.PanelControl();
            this.navnlbl = new DevExpress.XtraEditors.LabelControl();
            this.navnedt = new DevExpress.XtraEditors.TextEdit();
            this.prioritetlbl = new DevExpress.XtraEditors.LabelControl();
            this.prioritetedt = new DevExpress.XtraEditors.TextEdit();
            this.regellbl = new DevExpress.XtraEditors.LabelControl();
            this.regeledt = new DevExpress.XtraEditors.ButtonEdit();
            this.finansenhedlbl = new DevExpress.XtraEditors.LabelControl();
            this.finansenhededt = new DevExpress.XtraEditors.TextEdit();
            this.kontolbl = new DevExpress.XtraEditors.LabelControl();
            this.kontoedt = new DevExpress.XtraEditors.TextEdit();
            this.bilagsaliaslbl = new DevExpress.XtraEditors.LabelControl();
            this.bilagsaliasedt = new DevExpress.XtraEditors.TextEdit();
            this.bogfortekstlbl = new DevExpress.XtraEditors.LabelControl();
            this.bogfortekstedt = new DevExpress.XtraEditors.TextEdit();
            this.regelgc = new DevExpress.XtraGrid.GridControl();
            this.regelgv = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.navnedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.prioritetedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.regeledt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.finansenhededt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kontoedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bilagsaliasedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bogfortekstedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.regelgc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.regelgv)).BeginInit();
            this.knappnl.SuspendLayout();
            this.editpnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // knappnl
            // 
            this.knappnl.Controls.Add(this.nybtn);
            this.knappnl.Controls.Add(this.gembtn);
            this.knappnl.Controls.Add(this.kopibtn);
            this.knappnl.Controls.Add(this.sletbtn);
            this.knappnl.Controls.Add(this.importbtn);
            this.knappnl.Controls.Add(this.exportbtn);
            resources.ApplyResources(this.knappnl, "knappnl");
            this.knappnl.Name = "knappnl";
            // 
            // nybtn
            // 
            resources.ApplyResources(this.nybtn, "nybtn");
            this.nybtn.Name = "nybtn";
            this.nybtn.Click += new System.EventHandler(this.nybtn_Click);
            // 
            // gembtn
            // 
            resources.ApplyResources(this.gembtn, "gembtn");
            this.gembtn.Name = "gembtn";
            this.gembtn.Click += new System.EventHandler(this.gembtn_Click);
            // 
            // kopibtn
            // 
            resources.ApplyResources(this.kopibtn, "kopibtn");
            this.kopibtn.Name = "kopibtn";
            this.kopibtn.Click += new System.EventHandler(this.kopibtn_Click);
            // 
            // sletbtn
            // 
            resources.ApplyResources(this.sletbtn, "sletbtn");
            this.sletbtn.Name = "sletbtn";
            this.sletbtn.Click += new System.EventHandler(this.sletbtn_Click);
            // 
            // importbtn
            // 
            resources.ApplyResources(this.importbtn, "importbtn");
            this.importbtn.Name = "importbtn";
            this.importbtn.Click += new System.EventHandler(this.importbtn_Click);
            // 
            // exportbtn
            // 
            resources.ApplyResources(this.exportbtn, "exportbtn");
            this.exportbtn.Name = "exportbtn";
            this.exportbtn.Click += new System.EventHandler(this.exportbtn_Click);
            // 
            // editpnl
            // 
            this.editpnl.Controls.Add(this.navnlbl);
            this.editpnl.Controls.Add(this.navnedt);
            this.editpnl.Controls.Add(this.prioritetlbl);
            this.editpnl.Controls.Add(this.prioritetedt);
            this.editpnl.Controls.Add(this.regellbl);
            this.editpnl.Controls.Add(this.regeledt);
            this.editpnl.Controls.Add(this.finansenhedlbl);
            this.editpnl.Controls.Add(this.finansenhededt);
            this.editpnl.Controls.Add(this.kontolbl);
            this.editpnl.Controls.Add(this.kontoedt);
            this.editpnl.Controls.Add(this.bilagsaliaslbl);
            this.editpnl.Controls.Add(this.bilagsaliasedt);
            this.editpnl.Controls.Add(this.bogfortekstlbl);
            this.editpnl.Controls.Add(this.bogfortekstedt);
            resources.ApplyResources(this.editpnl, "editpnl");
            this.editpnl.Name = "editpnl";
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
            // prioritetlbl
            // 
            resources.ApplyResources(this.prioritetlbl, "prioritetlbl");
            this.prioritetlbl.Name = "prioritetlbl";
            // 
            // prioritetedt
            // 
            resources.ApplyResources(this.prioritetedt, "prioritetedt");
            this.prioritetedt.Name = "prioritetedt";
            // 
            // regellbl
            // 
            resources.ApplyResources(this.regellbl, "regellbl");
            this.regellbl.Name = "regellbl";
            // 
            // regeledt
            // 
            resources.ApplyResources(this.regeledt, "regeledt");
            this.regeledt.Name = "regeledt";
            this.regeledt.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.regeledt.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.regeledt_ButtonClick);
            // 
            // finansenhedlbl
            // 
            resources.ApplyResources(this.finansenhedlbl, "finansenhedlbl");
            this.finansenhedlbl.Name = "finansenhedlbl";
            // 
            // finansenhededt
            // 
            resources.ApplyResources(this.finansenhededt, "finansenhededt");
            this.finansenhededt.Name = "finansenhededt";
            // 
            // kontolbl
            // 
            resources.ApplyResources(this.kontolbl, "kontolbl");
            this.kontolbl.Name = "kontolbl";
            // 
            // kontoedt
            // 
            resources.ApplyResources(this.kontoedt, "kontoedt");
            this.kontoedt.Name = "kontoedt";
            // 
            // bilagsaliaslbl
            // 
            resources.ApplyResources(this.bilagsaliaslbl, "bilagsaliaslbl");
            this.bilagsaliaslbl.Name = "bilagsaliaslbl";
            // 
            // bilagsaliasedt
            // 
            resources.ApplyResources(this.bilagsaliasedt, "bilagsaliasedt");
            this.bilagsaliasedt.Name = "bilagsaliasedt";
            // 
            // bogfortekstlbl
            // 
            resources.ApplyResources(this.bogfortekstlbl, "bogfortekstlbl");
            this.bogfortekstlbl.Name = "bogfortekstlbl";
            // 
            // bogfortekstedt
            // 
            resources.ApplyResources(this.bogfortekstedt, "bogfortekstedt");
            this.bogfortekstedt.Name = "bogfortekstedt";
            // 
            // regelgc
            // 
            resources.ApplyResources(this.regelgc, "regelgc");
            this.regelgc.MainView = this.regelgv;
            this.regelgc.Name = "regelgc";
            this.regelgc.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.regelgv});
            // 
            // regelgv
            // 
            this.regelgv.GridControl = this.regelgc;
            this.regelgv.Name = "regelgv";
            this.regelgv.OptionsBehavior.Editable = false;
            this.regelgv.OptionsView.ShowGroupPanel = false;
            this.regelgv.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.regelgv_FocusedRowChanged);
            // 
            // KonteringUc
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.regelgc);
            this.Controls.Add(this.editpnl);
            this.Controls.Add(this.knappnl);
            this.Name = "KonteringUc";
            ((System.ComponentModel.ISupportInitialize)(this.navnedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.prioritetedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.regeledt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.finansenhededt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kontoedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bilagsaliasedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bogfortekstedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.regelgc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.regelgv)).EndInit();
            this.knappnl.ResumeLayout(false);
            this.editpnl.ResumeLayout(false);
            this.editpnl.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.PanelControl knappnl;
        private DevExpress.XtraEditors.SimpleButton nybtn;
        private DevExpress.XtraEditors.SimpleButton gembtn;
        private DevExpress.XtraEditors.SimpleButton kopibtn;
        private DevExpress.XtraEditors.SimpleButton sletbtn;
        private DevExpress.XtraEditors.SimpleButton importbtn;
        private DevExpress.XtraEditors.SimpleButton exportbtn;
        private DevExpress.XtraEditors.PanelControl editpnl;
        private DevExpress.XtraEditors.LabelControl navnlbl;
        private DevExpress.XtraEditors.TextEdit navnedt;
        private DevExpress.XtraEditors.LabelControl prioritetlbl;
        private DevExpress.XtraEditors.TextEdit prioritetedt;
        private DevExpress.XtraEditors.LabelControl regellbl;
        private DevExpress.XtraEditors.ButtonEdit regeledt;
        private DevExpress.XtraEditors.LabelControl finansenhedlbl;
        private DevExpress.XtraEditors.TextEdit finansenhededt;
        private DevExpress.XtraEditors.LabelControl kontolbl;
        private DevExpress.XtraEditors.TextEdit kontoedt;
        private DevExpress.XtraEditors.LabelControl bilagsaliaslbl;
        private DevExpress.XtraEditors.TextEdit bilagsaliasedt;
        private DevExpress.XtraEditors.LabelControl bogfortekstlbl;
        private DevExpress.XtraEditors.TextEdit bogfortekstedt;
        private DevExpress.XtraGrid.GridControl regelgc;
        private DevExpress.XtraGrid.Views.Grid.GridView regelgv;
    }
}
