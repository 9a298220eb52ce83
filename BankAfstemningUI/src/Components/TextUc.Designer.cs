namespace BankAfstemningUI.Components {
    partial class TextUc {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextUc));
            this.textedt = new DevExpress.XtraEditors.MemoEdit();
            ((System.ComponentModel.ISupportInitialize)(this.textedt.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // textedt
            // 
            resources.ApplyResources(this.textedt, "textedt");
            this.textedt.Name = "textedt";
            this.textedt.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("textedt.Properties.Appearance.Font")));
            this.textedt.Properties.Appearance.Options.UseFont = true;
            this.textedt.Properties.ReadOnly = true;
            this.textedt.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
            // 
            // TextUc
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textedt);
            this.Name = "TextUc";
            ((System.ComponentModel.ISupportInitialize)(this.textedt.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.MemoEdit textedt;
    }
}
