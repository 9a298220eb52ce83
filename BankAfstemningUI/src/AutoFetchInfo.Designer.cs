namespace BankAfstemningUI
{
    partial class AutoFetchInfo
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoFetchInfo));
            this.infolbl = new System.Windows.Forms.Label();
            this.loglb = new DevExpress.XtraEditors.ListBoxControl();
            ((System.ComponentModel.ISupportInitialize)(this.loglb)).BeginInit();
            this.SuspendLayout();
            // 
            // infolbl
            // 
            resources.ApplyResources(this.infolbl, "infolbl");
            this.infolbl.Name = "infolbl";
            // 
            // loglb
            // 
            resources.ApplyResources(this.loglb, "loglb");
            this.loglb.Name = "loglb";
            // 
            // AutoFetchInfo
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.loglb);
            this.Controls.Add(this.infolbl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.IconOptions.Image = global::BankAfstemningUI.Properties.Resources.NewPlusIcon1;
            this.Name = "AutoFetchInfo";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AutoFetchInfo_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.loglb)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label infolbl;
        private DevExpress.XtraEditors.ListBoxControl loglb;
    }
}
