namespace BankAfstemningUI.Components
{
    partial class SupportUc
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SupportUc));
            this.titlelbl = new DevExpress.XtraEditors.LabelControl();
            this.teamviewerbtn = new DevExpress.XtraEditors.SimpleButton();
            this.mailbtn = new DevExpress.XtraEditors.SimpleButton();
            this.portalbtn = new DevExpress.XtraEditors.SimpleButton();
            this.faqbtn = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // titlelbl
            // 
            this.titlelbl.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("titlelbl.Appearance.Font")));
            this.titlelbl.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.titlelbl, "titlelbl");
            this.titlelbl.Name = "titlelbl";
            // 
            // teamviewerbtn
            // 
            resources.ApplyResources(this.teamviewerbtn, "teamviewerbtn");
            this.teamviewerbtn.Name = "teamviewerbtn";
            this.teamviewerbtn.Click += new System.EventHandler(this.teamviewerbtn_Click);
            // 
            // mailbtn
            // 
            resources.ApplyResources(this.mailbtn, "mailbtn");
            this.mailbtn.Name = "mailbtn";
            this.mailbtn.Click += new System.EventHandler(this.mailbtn_Click);
            // 
            // portalbtn
            // 
            resources.ApplyResources(this.portalbtn, "portalbtn");
            this.portalbtn.Name = "portalbtn";
            this.portalbtn.Click += new System.EventHandler(this.portalbtn_Click);
            // 
            // faqbtn
            // 
            resources.ApplyResources(this.faqbtn, "faqbtn");
            this.faqbtn.Name = "faqbtn";
            this.faqbtn.Click += new System.EventHandler(this.faqbtn_Click);
            // 
            // SupportUc
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.faqbtn);
            this.Controls.Add(this.portalbtn);
            this.Controls.Add(this.mailbtn);
            this.Controls.Add(this.teamviewerbtn);
            this.Controls.Add(this.titlelbl);
            this.Name = "SupportUc";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.LabelControl titlelbl;
        private DevExpress.XtraEditors.SimpleButton teamviewerbtn;
        private DevExpress.XtraEditors.SimpleButton mailbtn;
        private DevExpress.XtraEditors.SimpleButton portalbtn;
        private DevExpress.XtraEditors.SimpleButton faqbtn;
    }
}
