namespace BankAfstemningUI.Components
{
    partial class KontaktInfoUc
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KontaktInfoUc));
            this.funktionlbl = new DevExpress.XtraEditors.LabelControl();
            this.navnlbl = new DevExpress.XtraEditors.LabelControl();
            this.titellbl = new DevExpress.XtraEditors.LabelControl();
            this.telefoncaplbl = new DevExpress.XtraEditors.LabelControl();
            this.telefonlbl = new DevExpress.XtraEditors.LabelControl();
            this.mobilcaplbl = new DevExpress.XtraEditors.LabelControl();
            this.mobillbl = new DevExpress.XtraEditors.LabelControl();
            this.emailcaplbl = new DevExpress.XtraEditors.LabelControl();
            this.emaillbl = new DevExpress.XtraEditors.LabelControl();
            this.SuspendLayout();
            // 
            // funktionlbl
            // 
            this.funktionlbl.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("funktionlbl.Appearance.Font")));
            this.funktionlbl.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.funktionlbl, "funktionlbl");
            this.funktionlbl.Name = "funktionlbl";
            // 
            // navnlbl
            // 
            resources.ApplyResources(this.navnlbl, "navnlbl");
            this.navnlbl.Name = "navnlbl";
            // 
            // titellbl
            // 
            resources.ApplyResources(this.titellbl, "titellbl");
            this.titellbl.Name = "titellbl";
            // 
            // telefoncaplbl
            // 
            resources.ApplyResources(this.telefoncaplbl, "telefoncaplbl");
            this.telefoncaplbl.Name = "telefoncaplbl";
            // 
            // telefonlbl
            // 
            resources.ApplyResources(this.telefonlbl, "telefonlbl");
            this.telefonlbl.Name = "telefonlbl";
            // 
            // mobilcaplbl
            // 
            resources.ApplyResources(this.mobilcaplbl, "mobilcaplbl");
            this.mobilcaplbl.Name = "mobilcaplbl";
            // 
            // mobillbl
            // 
            resources.ApplyResources(this.mobillbl, "mobillbl");
            this.mobillbl.Name = "mobillbl";
            // 
            // emailcaplbl
            // 
            resources.ApplyResources(this.emailcaplbl, "emailcaplbl");
            this.emailcaplbl.Name = "emailcaplbl";
            // 
            // emaillbl
            // 
            resources.ApplyResources(this.emaillbl, "emaillbl");
            this.emaillbl.Name = "emaillbl";
            // 
            // KontaktInfoUc
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.emaillbl);
            this.Controls.Add(this.emailcaplbl);
            this.Controls.Add(this.mobillbl);
            this.Controls.Add(this.mobilcaplbl);
            this.Controls.Add(this.telefonlbl);
            this.Controls.Add(this.telefoncaplbl);
            this.Controls.Add(this.titellbl);
            this.Controls.Add(this.navnlbl);
            this.Controls.Add(this.funktionlbl);
            this.Name = "KontaktInfoUc";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.LabelControl funktionlbl;
        private DevExpress.XtraEditors.LabelControl navnlbl;
        private DevExpress.XtraEditors.LabelControl titellbl;
        private DevExpress.XtraEditors.LabelControl telefoncaplbl;
        private DevExpress.XtraEditors.LabelControl telefonlbl;
        private DevExpress.XtraEditors.LabelControl mobilcaplbl;
        private DevExpress.XtraEditors.LabelControl mobillbl;
        private DevExpress.XtraEditors.LabelControl emailcaplbl;
        private DevExpress.XtraEditors.LabelControl emaillbl;
    }
}
