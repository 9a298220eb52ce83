namespace BankAfstemningUI.Components
{
    partial class GridUc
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridUc));
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions1 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            this.messagesgc = new DevExpress.XtraEditors.GroupControl();
            this.progressHandler1 = new BankAfstemningUI.Components.ProgressHandler();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.messagesgc)).BeginInit();
            this.messagesgc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // messagesgc
            // 
            this.messagesgc.CaptionImageOptions.Padding = new System.Windows.Forms.Padding(0, 7, 10, 7);
            this.messagesgc.CaptionImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("messagesgc.CaptionImageOptions.SvgImage")));
            this.messagesgc.Controls.Add(this.progressHandler1);
            this.messagesgc.Controls.Add(this.gridControl1);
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
            this.gridView1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AutoSelectAllInEditor = false;
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsView.BestFitMode = DevExpress.XtraGrid.Views.Grid.GridBestFitMode.Full;
            this.gridView1.OptionsView.ShowGroupExpandCollapseButtons = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gridView1_PopupMenuShowing);
            this.gridView1.DoubleClick += new System.EventHandler(this.gridView1_DoubleClick);
            // 
            // GridUc
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.messagesgc);
            this.Name = "GridUc";
            this.Resize += new System.EventHandler(this.GridUc_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.messagesgc)).EndInit();
            this.messagesgc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.GroupControl messagesgc;
        private ProgressHandler progressHandler1;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
    }
}
