namespace BankAfstemningUI.Components
{
    partial class StatsUc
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatsUc));
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions1 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            this.messagesgc = new DevExpress.XtraEditors.GroupControl();
            this.progressHandler1 = new BankAfstemningUI.Components.ProgressHandler();
            ((System.ComponentModel.ISupportInitialize)(this.messagesgc)).BeginInit();
            this.SuspendLayout();
            // 
            // messagesgc
            // 
            this.messagesgc.CaptionImageOptions.Padding = new System.Windows.Forms.Padding(0, 6, 10, 6);
            this.messagesgc.CaptionImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("messagesgc.CaptionImageOptions.SvgImage")));
            resources.ApplyResources(buttonImageOptions1, "buttonImageOptions1");
            this.messagesgc.CustomHeaderButtons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(resources.GetString("messagesgc.CustomHeaderButtons"), ((bool)(resources.GetObject("messagesgc.CustomHeaderButtons1"))), buttonImageOptions1, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("messagesgc.CustomHeaderButtons2"))), resources.GetString("messagesgc.CustomHeaderButtons3"), ((int)(resources.GetObject("messagesgc.CustomHeaderButtons4"))), ((bool)(resources.GetObject("messagesgc.CustomHeaderButtons5"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("messagesgc.CustomHeaderButtons6"))), ((bool)(resources.GetObject("messagesgc.CustomHeaderButtons7"))), ((bool)(resources.GetObject("messagesgc.CustomHeaderButtons8"))), ((bool)(resources.GetObject("messagesgc.CustomHeaderButtons9"))), resources.GetObject("messagesgc.CustomHeaderButtons10"), ((int)(resources.GetObject("messagesgc.CustomHeaderButtons11"))))});
            this.messagesgc.CustomHeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            resources.ApplyResources(this.messagesgc, "messagesgc");
            this.messagesgc.GroupStyle = DevExpress.Utils.GroupStyle.Card;
            this.messagesgc.Name = "messagesgc";
            this.messagesgc.CustomButtonClick += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.messagesgc_CustomButtonClick);
            // 
            // progressHandler1
            // 
            resources.ApplyResources(this.progressHandler1, "progressHandler1");
            this.progressHandler1.Name = "progressHandler1";
            // 
            // StatsUc
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.progressHandler1);
            this.Controls.Add(this.messagesgc);
            this.Name = "StatsUc";
            this.Resize += new System.EventHandler(this.StatsUc_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.messagesgc)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.GroupControl messagesgc;
        private ProgressHandler progressHandler1;
    }
}
