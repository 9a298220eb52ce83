namespace BankAfstemningUI.Components {
    partial class TabButtonUc {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabButtonUc));
            this.button = new DevExpress.XtraEditors.CheckButton();
            this.SuspendLayout();
            // 
            // button
            // 
            this.button.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.button.Appearance.BorderColor = System.Drawing.Color.Transparent;
            this.button.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("button.Appearance.Font")));
            this.button.Appearance.Options.UseBackColor = true;
            this.button.Appearance.Options.UseBorderColor = true;
            this.button.Appearance.Options.UseFont = true;
            this.button.AppearancePressed.BackColor = System.Drawing.Color.White;
            this.button.AppearancePressed.BorderColor = System.Drawing.Color.Transparent;
            this.button.AppearancePressed.Options.UseBackColor = true;
            this.button.AppearancePressed.Options.UseBorderColor = true;
            resources.ApplyResources(this.button, "button");
            this.button.ImageOptions.ImageToTextAlignment = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.button.ImageOptions.ImageToTextIndent = 10;
            this.button.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            this.button.Name = "button";
            this.button.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this.button.TabStop = false;
            this.button.CheckedChanged += new System.EventHandler(this.button_CheckedChanged);
            this.button.Paint += new System.Windows.Forms.PaintEventHandler(this.customButton_Paint);
            // 
            // TabButtonUc
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.button);
            this.Name = "TabButtonUc";
            this.Click += new System.EventHandler(this.TabButtonUc_Click);
            this.Resize += new System.EventHandler(this.TabButtonUc_Resize);
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.CheckButton button;
    }
}
