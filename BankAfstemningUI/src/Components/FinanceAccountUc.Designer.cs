namespace BankAfstemningUI.Components
{
    partial class FinanceAccountUc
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FinanceAccountUc));
            this.finansenhedlbl = new DevExpress.XtraEditors.LabelControl();
            this.finansenhedcbe = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.kontolbl = new DevExpress.XtraEditors.LabelControl();
            this.kontocbe = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.invertchk = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.finansenhedcbe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kontocbe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.invertchk.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // finansenhedlbl
            // 
            resources.ApplyResources(this.finansenhedlbl, "finansenhedlbl");
            this.finansenhedlbl.Name = "finansenhedlbl";
            // 
            // finansenhedcbe
            // 
            resources.ApplyResources(this.finansenhedcbe, "finansenhedcbe");
            this.finansenhedcbe.Name = "finansenhedcbe";
            this.finansenhedcbe.EditValueChanged += new System.EventHandler(this.finansenhedcbe_EditValueChanged);
            // 
            // kontolbl
            // 
            resources.ApplyResources(this.kontolbl, "kontolbl");
            this.kontolbl.Name = "kontolbl";
            // 
            // kontocbe
            // 
            resources.ApplyResources(this.kontocbe, "kontocbe");
            this.kontocbe.Name = "kontocbe";
            // 
            // invertchk
            // 
            resources.ApplyResources(this.invertchk, "invertchk");
            this.invertchk.Name = "invertchk";
            // 
            // FinanceAccountUc
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.finansenhedlbl);
            this.Controls.Add(this.finansenhedcbe);
            this.Controls.Add(this.kontolbl);
            this.Controls.Add(this.kontocbe);
            this.Controls.Add(this.invertchk);
            this.Name = "FinanceAccountUc";
            ((System.ComponentModel.ISupportInitialize)(this.finansenhedcbe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kontocbe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.invertchk.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.LabelControl finansenhedlbl;
        private DevExpress.XtraEditors.ImageComboBoxEdit finansenhedcbe;
        private DevExpress.XtraEditors.LabelControl kontolbl;
        private DevExpress.XtraEditors.ImageComboBoxEdit kontocbe;
        private DevExpress.XtraEditors.CheckEdit invertchk;
    }
}
