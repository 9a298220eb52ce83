namespace BankAfstemningUI.Components
{
    partial class TabControlButtonUc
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabControlButtonUc));
            this.button = new DevExpress.XtraEditors.CheckButton();
            this.SuspendLayout();
            // 
            // button
            // 
            this.button.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("button.Appearance.Font")));
            this.button.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.button, "button");
            this.button.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            this.button.Name = "button";
            this.button.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this.button.TabStop = false;
            this.button.CheckedChanged += new System.EventHandler(this.button_CheckedChanged);
            // 
            // TabControlButtonUc
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button);
            this.Name = "TabControlButtonUc";
            this.Click += new System.EventHandler(this.TabControlButtonUc_Click);
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.CheckButton button;
    }
}
