namespace BankAfstemningUI.Utility
{
    partial class ComponentDlg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComponentDlg));
            this.expressionpnl = new BankAfstemningUI.Utility.UnboundExpressionPanel();
            this.SuspendLayout();
            // 
            // expressionpnl
            // 
            resources.ApplyResources(this.expressionpnl, "expressionpnl");
            this.expressionpnl.Name = "expressionpnl";
            // 
            // ComponentDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.expressionpnl);
            this.IconOptions.Image = global::BankAfstemningUI.Properties.Resources.NewPlusIcon1;
            this.MinimizeBox = false;
            this.Name = "ComponentDlg";
            this.ResumeLayout(false);
        }

        #endregion

        private BankAfstemningUI.Utility.UnboundExpressionPanel expressionpnl;
    }
}
