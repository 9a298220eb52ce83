namespace BankAfstemningUI.Components
{
    partial class AccountOverviewUc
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountOverviewUc));
            this.toppnl = new DevExpress.XtraEditors.PanelControl();
            this.fradatolbl = new DevExpress.XtraEditors.LabelControl();
            this.fradatoedt = new DevExpress.XtraEditors.DateEdit();
            this.tildatolbl = new DevExpress.XtraEditors.LabelControl();
            this.tildatoedt = new DevExpress.XtraEditors.DateEdit();
            this.opdaterbtn = new DevExpress.XtraEditors.SimpleButton();
            this.pdfbtn = new DevExpress.XtraEditors.SimpleButton();
            this.excelbtn = new DevExpress.XtraEditors.SimpleButton();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.fradatoedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tildatoedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.toppnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // toppnl
            // 
            this.toppnl.Controls.Add(this.fradatolbl);
            this.toppnl.Controls.Add(this.fradatoedt);
            this.toppnl.Controls.Add(this.tildatolbl);
            this.toppnl.Controls.Add(this.tildatoedt);
            this.toppnl.Controls.Add(this.opdaterbtn);
            this.toppnl.Controls.Add(this.pdfbtn);
            this.toppnl.Controls.Add(this.excelbtn);
            resources.ApplyResources(this.toppnl, "toppnl");
            this.toppnl.Name = "toppnl";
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
            // 
            // opdaterbtn
            // 
            resources.ApplyResources(this.opdaterbtn, "opdaterbtn");
            this.opdaterbtn.Name = "opdaterbtn";
            this.opdaterbtn.Click += new System.EventHandler(this.opdaterbtn_Click);
            // 
            // pdfbtn
            // 
            resources.ApplyResources(this.pdfbtn, "pdfbtn");
            this.pdfbtn.Name = "pdfbtn";
            this.pdfbtn.Click += new System.EventHandler(this.pdfbtn_Click);
            // 
            // excelbtn
            // 
            resources.ApplyResources(this.excelbtn, "excelbtn");
            this.excelbtn.Name = "excelbtn";
            this.excelbtn.Click += new System.EventHandler(this.excelbtn_Click);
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
            this.gridView1.OptionsView.ShowFooter = true;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridView1_CustomUnboundColumnData);
            // 
            // AccountOverviewUc
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.toppnl);
            this.Name = "AccountOverviewUc";
            this.Load += new System.EventHandler(this.AccountOverviewUc_Load);
            ((System.ComponentModel.ISupportInitialize)(this.fradatoedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tildatoedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.toppnl.ResumeLayout(false);
            this.toppnl.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.PanelControl toppnl;
        private DevExpress.XtraEditors.LabelControl fradatolbl;
        private DevExpress.XtraEditors.DateEdit fradatoedt;
        private DevExpress.XtraEditors.LabelControl tildatolbl;
        private DevExpress.XtraEditors.DateEdit tildatoedt;
        private DevExpress.XtraEditors.SimpleButton opdaterbtn;
        private DevExpress.XtraEditors.SimpleButton pdfbtn;
        private DevExpress.XtraEditors.SimpleButton excelbtn;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
    }
}
