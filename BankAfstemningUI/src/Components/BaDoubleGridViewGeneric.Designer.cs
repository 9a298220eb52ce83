namespace BankAfstemningUI.Components
{
    partial class BaDoubleGridViewGeneric<T>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaDoubleGridViewGeneric));
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.leftgc = new DevExpress.XtraGrid.GridControl();
            this.leftgv = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.rightgc = new DevExpress.XtraGrid.GridControl();
            this.rightgv = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.addAllButton = new DevExpress.XtraEditors.SimpleButton();
            this.addButton = new DevExpress.XtraEditors.SimpleButton();
            this.removeButton = new DevExpress.XtraEditors.SimpleButton();
            this.removeAllButton = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.leftgc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.leftgv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rightgc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rightgv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupControl1
            // 
            this.groupControl1.CaptionImageOptions.Location = DevExpress.Utils.GroupElementLocation.BeforeText;
            this.groupControl1.CaptionImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.groupControl1.Controls.Add(this.leftgc);
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.GroupStyle = DevExpress.Utils.GroupStyle.Card;
            this.groupControl1.Name = "groupControl1";
            // 
            // leftgc
            // 
            resources.ApplyResources(this.leftgc, "leftgc");
            this.leftgc.MainView = this.leftgv;
            this.leftgc.Name = "leftgc";
            this.leftgc.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.leftgv});
            // 
            // leftgv
            // 
            this.leftgv.GridControl = this.leftgc;
            this.leftgv.Name = "leftgv";
            this.leftgv.OptionsBehavior.AllowIncrementalSearch = true;
            this.leftgv.OptionsBehavior.Editable = false;
            this.leftgv.OptionsView.ShowGroupPanel = false;
            // 
            // groupControl2
            // 
            this.groupControl2.CaptionImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.groupControl2.Controls.Add(this.rightgc);
            resources.ApplyResources(this.groupControl2, "groupControl2");
            this.groupControl2.GroupStyle = DevExpress.Utils.GroupStyle.Card;
            this.groupControl2.Name = "groupControl2";
            // 
            // rightgc
            // 
            resources.ApplyResources(this.rightgc, "rightgc");
            this.rightgc.MainView = this.rightgv;
            this.rightgc.Name = "rightgc";
            this.rightgc.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.rightgv});
            // 
            // rightgv
            // 
            this.rightgv.GridControl = this.rightgc;
            this.rightgv.Name = "rightgv";
            this.rightgv.OptionsBehavior.Editable = false;
            this.rightgv.OptionsView.ShowGroupPanel = false;
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.addAllButton);
            this.panelControl1.Controls.Add(this.addButton);
            this.panelControl1.Controls.Add(this.removeButton);
            this.panelControl1.Controls.Add(this.removeAllButton);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // addAllButton
            // 
            resources.ApplyResources(this.addAllButton, "addAllButton");
            this.addAllButton.Name = "addAllButton";
            this.addAllButton.Click += new System.EventHandler(this.AddAllButton_Click);
            // 
            // addButton
            // 
            resources.ApplyResources(this.addButton, "addButton");
            this.addButton.Name = "addButton";
            this.addButton.Click += new System.EventHandler(this.AddButton_Click);
            // 
            // removeButton
            // 
            resources.ApplyResources(this.removeButton, "removeButton");
            this.removeButton.Name = "removeButton";
            this.removeButton.Click += new System.EventHandler(this.RemoveButton_Click);
            // 
            // removeAllButton
            // 
            resources.ApplyResources(this.removeAllButton, "removeAllButton");
            this.removeAllButton.Name = "removeAllButton";
            this.removeAllButton.Click += new System.EventHandler(this.RemoveAllButton_Click);
            // 
            // BaDoubleGridViewGeneric
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControl2);
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.groupControl1);
            this.Name = "BaDoubleGridViewGeneric";
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.leftgc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.leftgv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rightgc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rightgv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private System.Windows.Forms.Splitter splitter1;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton addAllButton;
        private DevExpress.XtraEditors.SimpleButton addButton;
        private DevExpress.XtraEditors.SimpleButton removeButton;
        private DevExpress.XtraEditors.SimpleButton removeAllButton;
        private DevExpress.XtraGrid.GridControl leftgc;
        private DevExpress.XtraGrid.Views.Grid.GridView leftgv;
        private DevExpress.XtraGrid.GridControl rightgc;
        private DevExpress.XtraGrid.Views.Grid.GridView rightgv;
    }
}
