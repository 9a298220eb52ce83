namespace BankAfstemningUI.Components
{
    partial class StartPageUc
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartPageUc));
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.gridUc1 = new BankAfstemningUI.Components.GridUc();
            this.splitterControl3 = new DevExpress.XtraEditors.SplitterControl();
            this.gridUc2 = new BankAfstemningUI.Components.GridUc();
            this.splitterControl1 = new DevExpress.XtraEditors.SplitterControl();
            this.messagesUc1 = new BankAfstemningUI.Components.WebMessagesUc();
            this.splitterControl2 = new DevExpress.XtraEditors.SplitterControl();
            this.statsUc1 = new BankAfstemningUI.Components.StatsUc();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            this.panelControl3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl3
            // 
            this.panelControl3.Controls.Add(this.simpleButton1);
            this.panelControl3.Controls.Add(this.gridUc1);
            this.panelControl3.Controls.Add(this.splitterControl3);
            this.panelControl3.Controls.Add(this.gridUc2);
            this.panelControl3.Controls.Add(this.splitterControl1);
            this.panelControl3.Controls.Add(this.messagesUc1);
            this.panelControl3.Controls.Add(this.splitterControl2);
            this.panelControl3.Controls.Add(this.statsUc1);
            resources.ApplyResources(this.panelControl3, "panelControl3");
            this.panelControl3.Name = "panelControl3";
            // 
            // simpleButton1
            // 
            this.simpleButton1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("simpleButton1.ImageOptions.SvgImage")));
            resources.ApplyResources(this.simpleButton1, "simpleButton1");
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.TabStop = false;
            // 
            // gridUc1
            // 
            resources.ApplyResources(this.gridUc1, "gridUc1");
            this.gridUc1.Name = "gridUc1";
            this.gridUc1.OnGridDoubleClick = null;
            this.gridUc1.Title = "Statistik";
            // 
            // splitterControl3
            // 
            resources.ApplyResources(this.splitterControl3, "splitterControl3");
            this.splitterControl3.Name = "splitterControl3";
            this.splitterControl3.TabStop = false;
            // 
            // gridUc2
            // 
            resources.ApplyResources(this.gridUc2, "gridUc2");
            this.gridUc2.Name = "gridUc2";
            this.gridUc2.OnGridDoubleClick = null;
            this.gridUc2.Title = "Alarmer";
            // 
            // splitterControl1
            // 
            resources.ApplyResources(this.splitterControl1, "splitterControl1");
            this.splitterControl1.Name = "splitterControl1";
            this.splitterControl1.TabStop = false;
            // 
            // messagesUc1
            // 
            resources.ApplyResources(this.messagesUc1, "messagesUc1");
            this.messagesUc1.Name = "messagesUc1";
            // 
            // splitterControl2
            // 
            resources.ApplyResources(this.splitterControl2, "splitterControl2");
            this.splitterControl2.Name = "splitterControl2";
            this.splitterControl2.TabStop = false;
            // 
            // statsUc1
            // 
            resources.ApplyResources(this.statsUc1, "statsUc1");
            this.statsUc1.Name = "statsUc1";
            // 
            // StartPageUc
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl3);
            this.Name = "StartPageUc";
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            this.panelControl3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.PanelControl panelControl3;
        private WebMessagesUc messagesUc1;
        private StatsUc statsUc1;
        private GridUc gridUc1;
        private DevExpress.XtraEditors.SplitterControl splitterControl1;
        private DevExpress.XtraEditors.SplitterControl splitterControl2;
        private DevExpress.XtraEditors.SplitterControl splitterControl3;
        private GridUc gridUc2;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
    }
}
