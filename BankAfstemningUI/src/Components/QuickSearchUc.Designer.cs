namespace BankAfstemningUI.Components
{
    partial class QuickSearchUc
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuickSearchUc));
            this.toppnl = new DevExpress.XtraEditors.PanelControl();
            this.beloblbl = new DevExpress.XtraEditors.LabelControl();
            this.belobtypecbe = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.frabelobedt = new DevExpress.XtraEditors.TextEdit();
            this.tilbelobedt = new DevExpress.XtraEditors.TextEdit();
            this.tekstlbl = new DevExpress.XtraEditors.LabelControl();
            this.tekstedt = new DevExpress.XtraEditors.TextEdit();
            this.datolbl = new DevExpress.XtraEditors.LabelControl();
            this.datotypecbe = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.fradatoedt = new DevExpress.XtraEditors.DateEdit();
            this.tildatoedt = new DevExpress.XtraEditors.DateEdit();
            this.bankchk = new DevExpress.XtraEditors.CheckEdit();
            this.bogholderichk = new DevExpress.XtraEditors.CheckEdit();
            this.dubletchk = new DevExpress.XtraEditors.CheckEdit();
            this.sogbtn = new DevExpress.XtraEditors.SimpleButton();
            this.statuslbl = new DevExpress.XtraEditors.LabelControl();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.belobtypecbe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.frabelobedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tilbelobedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tekstedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.datotypecbe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fradatoedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tildatoedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bankchk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bogholderichk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dubletchk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.toppnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // toppnl
            // 
            this.toppnl.Controls.Add(this.beloblbl);
            this.toppnl.Controls.Add(this.belobtypecbe);
            this.toppnl.Controls.Add(this.frabelobedt);
            this.toppnl.Controls.Add(this.tilbelobedt);
            this.toppnl.Controls.Add(this.tekstlbl);
            this.toppnl.Controls.Add(this.tekstedt);
            this.toppnl.Controls.Add(this.datolbl);
            this.toppnl.Controls.Add(this.datotypecbe);
            this.toppnl.Controls.Add(this.fradatoedt);
            this.toppnl.Controls.Add(this.tildatoedt);
            this.toppnl.Controls.Add(this.bankchk);
            this.toppnl.Controls.Add(this.bogholderichk);
            this.toppnl.Controls.Add(this.dubletchk);
            this.toppnl.Controls.Add(this.sogbtn);
            this.toppnl.Controls.Add(this.statuslbl);
            resources.ApplyResources(this.toppnl, "toppnl");
            this.toppnl.Name = "toppnl";
            // 
            // beloblbl
            // 
            resources.ApplyResources(this.beloblbl, "beloblbl");
            this.beloblbl.Name = "beloblbl";
            // 
            // belobtypecbe
            // 
            resources.ApplyResources(this.belobtypecbe, "belobtypecbe");
            this.belobtypecbe.Name = "belobtypecbe";
            this.belobtypecbe.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("belobtypecbe.Properties.Items"), 0),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("belobtypecbe.Properties.Items1"), 1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("belobtypecbe.Properties.Items2"), 2),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("belobtypecbe.Properties.Items3"), 3)});
            this.belobtypecbe.EditValueChanged += new System.EventHandler(this.belobtypecbe_EditValueChanged);
            // 
            // frabelobedt
            // 
            resources.ApplyResources(this.frabelobedt, "frabelobedt");
            this.frabelobedt.Name = "frabelobedt";
            this.frabelobedt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Editor_KeyDown);
            // 
            // tilbelobedt
            // 
            resources.ApplyResources(this.tilbelobedt, "tilbelobedt");
            this.tilbelobedt.Name = "tilbelobedt";
            this.tilbelobedt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Editor_KeyDown);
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
            this.tekstedt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Editor_KeyDown);
            // 
            // datolbl
            // 
            resources.ApplyResources(this.datolbl, "datolbl");
            this.datolbl.Name = "datolbl";
            // 
            // datotypecbe
            // 
            resources.ApplyResources(this.datotypecbe, "datotypecbe");
            this.datotypecbe.Name = "datotypecbe";
            this.datotypecbe.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("datotypecbe.Properties.Items"), 0),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("datotypecbe.Properties.Items1"), 1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("datotypecbe.Properties.Items2"), 2)});
            this.datotypecbe.EditValueChanged += new System.EventHandler(this.datotypecbe_EditValueChanged);
            // 
            // fradatoedt
            // 
            resources.ApplyResources(this.fradatoedt, "fradatoedt");
            this.fradatoedt.Name = "fradatoedt";
            // 
            // tildatoedt
            // 
            resources.ApplyResources(this.tildatoedt, "tildatoedt");
            this.tildatoedt.Name = "tildatoedt";
            // 
            // bankchk
            // 
            resources.ApplyResources(this.bankchk, "bankchk");
            this.bankchk.Checked = true;
            this.bankchk.Name = "bankchk";
            // 
            // bogholderichk
            // 
            resources.ApplyResources(this.bogholderichk, "bogholderichk");
            this.bogholderichk.Checked = true;
            this.bogholderichk.Name = "bogholderichk";
            // 
            // dubletchk
            // 
            resources.ApplyResources(this.dubletchk, "dubletchk");
            this.dubletchk.Name = "dubletchk";
            // 
            // sogbtn
            // 
            resources.ApplyResources(this.sogbtn, "sogbtn");
            this.sogbtn.Name = "sogbtn";
            this.sogbtn.Click += new System.EventHandler(this.sogbtn_Click);
            // 
            // statuslbl
            // 
            resources.ApplyResources(this.statuslbl, "statuslbl");
            this.statuslbl.Name = "statuslbl";
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gridView1_PopupMenuShowing);
            this.gridView1.DoubleClick += new System.EventHandler(this.gridView1_DoubleClick);
            this.gridView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridView1_KeyDown);
            // 
            // QuickSearchUc
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.toppnl);
            this.Name = "QuickSearchUc";
            ((System.ComponentModel.ISupportInitialize)(this.belobtypecbe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.frabelobedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tilbelobedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tekstedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.datotypecbe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fradatoedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tildatoedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bankchk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bogholderichk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dubletchk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.toppnl.ResumeLayout(false);
            this.toppnl.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.PanelControl toppnl;
        private DevExpress.XtraEditors.LabelControl beloblbl;
        private DevExpress.XtraEditors.ImageComboBoxEdit belobtypecbe;
        private DevExpress.XtraEditors.TextEdit frabelobedt;
        private DevExpress.XtraEditors.TextEdit tilbelobedt;
        private DevExpress.XtraEditors.LabelControl tekstlbl;
        private DevExpress.XtraEditors.TextEdit tekstedt;
        private DevExpress.XtraEditors.LabelControl datolbl;
        private DevExpress.XtraEditors.ImageComboBoxEdit datotypecbe;
        private DevExpress.XtraEditors.DateEdit fradatoedt;
        private DevExpress.XtraEditors.DateEdit tildatoedt;
        private DevExpress.XtraEditors.CheckEdit bankchk;
        private DevExpress.XtraEditors.CheckEdit bogholderichk;
        private DevExpress.XtraEditors.CheckEdit dubletchk;
        private DevExpress.XtraEditors.SimpleButton sogbtn;
        private DevExpress.XtraEditors.LabelControl statuslbl;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
    }
}
