namespace BankAfstemningUI.Components
{
    partial class AlarmReglerUc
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmReglerUc));
            this.knappnl = new DevExpress.XtraEditors.PanelControl();
            this.nybtn = new DevExpress.XtraEditors.SimpleButton();
            this.kopibtn = new DevExpress.XtraEditors.SimpleButton();
            this.sletbtn = new DevExpress.XtraEditors.SimpleButton();
            this.exportbtn = new DevExpress.XtraEditors.SimpleButton();
            this.reglergc = new DevExpress.XtraGrid.GridControl();
            this.reglergv = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.regelpnl = new DevExpress.XtraEditors.PanelControl();
            this.navnlbl = new DevExpress.XtraEditors.LabelControl();
            this.navnedt = new DevExpress.XtraEditors.TextEdit();
            this.prioritetlbl = new DevExpress.XtraEditors.LabelControl();
            this.prioritetedt = new DevExpress.XtraEditors.TextEdit();
            this.kommentarlbl = new DevExpress.XtraEditors.LabelControl();
            this.kommentaredt = new DevExpress.XtraEditors.TextEdit();
            this.regellbl = new DevExpress.XtraEditors.LabelControl();
            this.regeledt = new DevExpress.XtraEditors.ButtonEdit();
            this.exportdlg = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.knappnl)).BeginInit();
            this.knappnl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.reglergc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reglergv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.regelpnl)).BeginInit();
            this.regelpnl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.navnedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.prioritetedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kommentaredt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.regeledt.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // knappnl
            // 
            this.knappnl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.knappnl.Controls.Add(this.nybtn);
            this.knappnl.Controls.Add(this.kopibtn);
            this.knappnl.Controls.Add(this.sletbtn);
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
            // exportbtn
            // 
            resources.ApplyResources(this.exportbtn, "exportbtn");
            this.exportbtn.Name = "exportbtn";
            this.exportbtn.Click += new System.EventHandler(this.exportbtn_Click);
            // 
            // reglergc
            // 
            resources.ApplyResources(this.reglergc, "reglergc");
            this.reglergc.MainView = this.reglergv;
            this.reglergc.Name = "reglergc";
            this.reglergc.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.reglergv});
            // 
            // reglergv
            // 
            this.reglergv.GridControl = this.reglergc;
            this.reglergv.Name = "reglergv";
            this.reglergv.OptionsBehavior.Editable = false;
            this.reglergv.OptionsView.ShowGroupPanel = false;
            this.reglergv.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.reglergv_FocusedRowChanged);
            // 
            // regelpnl
            // 
            this.regelpnl.Controls.Add(this.navnlbl);
            this.regelpnl.Controls.Add(this.navnedt);
            this.regelpnl.Controls.Add(this.prioritetlbl);
            this.regelpnl.Controls.Add(this.prioritetedt);
            this.regelpnl.Controls.Add(this.kommentarlbl);
            this.regelpnl.Controls.Add(this.kommentaredt);
            this.regelpnl.Controls.Add(this.regellbl);
            this.regelpnl.Controls.Add(this.regeledt);
            resources.ApplyResources(this.regelpnl, "regelpnl");
            this.regelpnl.Name = "regelpnl";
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
            this.navnedt.EditValueChanged += new System.EventHandler(this.field_EditValueChanged);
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
            this.prioritetedt.EditValueChanged += new System.EventHandler(this.field_EditValueChanged);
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
            this.kommentaredt.EditValueChanged += new System.EventHandler(this.field_EditValueChanged);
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
            this.regeledt.EditValueChanged += new System.EventHandler(this.field_EditValueChanged);
            // 
            // exportdlg
            // 
            this.exportdlg.DefaultExt = "csv";
            this.exportdlg.Filter = "csv|*.csv";
            this.exportdlg.RestoreDirectory = true;
            // 
            // AlarmReglerUc
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.reglergc);
            this.Controls.Add(this.regelpnl);
            this.Controls.Add(this.knappnl);
            this.Name = "AlarmReglerUc";
            ((System.ComponentModel.ISupportInitialize)(this.knappnl)).EndInit();
            this.knappnl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.reglergc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reglergv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.regelpnl)).EndInit();
            this.regelpnl.ResumeLayout(false);
            this.regelpnl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.navnedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.prioritetedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kommentaredt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.regeledt.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.PanelControl knappnl;
        private DevExpress.XtraEditors.SimpleButton nybtn;
        private DevExpress.XtraEditors.SimpleButton kopibtn;
        private DevExpress.XtraEditors.SimpleButton sletbtn;
        private DevExpress.XtraEditors.SimpleButton exportbtn;
        private DevExpress.XtraGrid.GridControl reglergc;
        private DevExpress.XtraGrid.Views.Grid.GridView reglergv;
        private DevExpress.XtraEditors.PanelControl regelpnl;
        private DevExpress.XtraEditors.LabelControl navnlbl;
        private DevExpress.XtraEditors.TextEdit navnedt;
        private DevExpress.XtraEditors.LabelControl prioritetlbl;
        private DevExpress.XtraEditors.TextEdit prioritetedt;
        private DevExpress.XtraEditors.LabelControl kommentarlbl;
        private DevExpress.XtraEditors.TextEdit kommentaredt;
        private DevExpress.XtraEditors.LabelControl regellbl;
        private DevExpress.XtraEditors.ButtonEdit regeledt;
        private System.Windows.Forms.SaveFileDialog exportdlg;
    }
}
