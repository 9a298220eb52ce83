namespace BankAfstemningUI
{
    partial class BankAfstemningSplashScreen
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BankAfstemningSplashScreen));
            this.titlelbl = new System.Windows.Forms.Label();
            this.statuslbl = new System.Windows.Forms.Label();
            this.versionlbl = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // titlelbl
            // 
            resources.ApplyResources(this.titlelbl, "titlelbl");
            this.titlelbl.BackColor = System.Drawing.Color.Transparent;
            this.titlelbl.ForeColor = System.Drawing.Color.White;
            this.titlelbl.Name = "titlelbl";
            // 
            // statuslbl
            // 
            resources.ApplyResources(this.statuslbl, "statuslbl");
            this.statuslbl.BackColor = System.Drawing.Color.Transparent;
            this.statuslbl.ForeColor = System.Drawing.Color.White;
            this.statuslbl.Name = "statuslbl";
            // 
            // versionlbl
            // 
            resources.ApplyResources(this.versionlbl, "versionlbl");
            this.versionlbl.BackColor = System.Drawing.Color.Transparent;
            this.versionlbl.ForeColor = System.Drawing.Color.Gainsboro;
            this.versionlbl.Name = "versionlbl";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // BankAfstemningSplashScreen
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.versionlbl);
            this.Controls.Add(this.statuslbl);
            this.Controls.Add(this.titlelbl);
            this.DoubleBuffered = true;
            this.FormBorderEffect = DevExpress.XtraEditors.FormBorderEffect.Shadow;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.IconOptions.Image = global::BankAfstemningUI.Properties.Resources.NewPlusIcon1;
            this.Name = "BankAfstemningSplashScreen";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label titlelbl;
        private System.Windows.Forms.Label statuslbl;
        private System.Windows.Forms.Label versionlbl;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
