namespace BankAfstemningUI.Components
{
    partial class UserOverviewUc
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserOverviewUc));
            this.usergc = new DevExpress.XtraGrid.GridControl();
            this.usergv = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.usergc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.usergv)).BeginInit();
            this.SuspendLayout();
            // 
            // usergc
            // 
            resources.ApplyResources(this.usergc, "usergc");
            this.usergc.MainView = this.usergv;
            this.usergc.Name = "usergc";
            this.usergc.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.usergv});
            // 
            // usergv
            // 
            this.usergv.GridControl = this.usergc;
            this.usergv.Name = "usergv";
            this.usergv.OptionsBehavior.Editable = false;
            this.usergv.OptionsView.ShowGroupPanel = false;
            // 
            // UserOverviewUc
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.usergc);
            this.Name = "UserOverviewUc";
            ((System.ComponentModel.ISupportInitialize)(this.usergc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.usergv)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraGrid.GridControl usergc;
        private DevExpress.XtraGrid.Views.Grid.GridView usergv;
    }
}
