namespace BankAfstemningUI.Components {
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Drawing;
    using global::System.Windows.Forms;
    using global::BankAfstemning;
    using global::DevExpress.LookAndFeel;
    using global::DevExpress.Utils;
    using global::DevExpress.Utils.Svg;
    using global::DevExpress.XtraBars.Docking2010;
    using global::DevExpress.XtraEditors;
    using global::DevExpress.XtraEditors.ButtonsPanelControl;
    using global::DevExpress.XtraEditors.Controls;
    using global::KonvToolbox;
    using global::Microsoft.Web.WebView2.Core;
    using global::Microsoft.Web.WebView2.WinForms;
    using global::BankAfstemningUI.UiHelper;

    public partial class WebMessagesUc : UserControl {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent() {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(WebMessagesUc));
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions1 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            this.messagesgc = new DevExpress.XtraEditors.GroupControl();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.nyversionlbl = new DevExpress.XtraEditors.LabelControl();
            ((ISupportInitialize)(this.messagesgc)).BeginInit();
            this.messagesgc.SuspendLayout();
            ((ISupportInitialize)(this.panelControl2)).BeginInit();
            ((ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();

            // 
            // messagesgc
            // 
            this.messagesgc.CaptionImageOptions.Padding = new System.Windows.Forms.Padding(0, 2, 10, 2);
            this.messagesgc.CaptionImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("messagesgc.CaptionImageOptions.SvgImage")));
            this.messagesgc.Controls.Add(this.panelControl2);
            this.messagesgc.Controls.Add(this.panelControl1);
            resources.ApplyResources(buttonImageOptions1, "buttonImageOptions1");
            this.messagesgc.CustomHeaderButtons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(resources.GetString("messagesgc.CustomHeaderButtons"), ((bool)(resources.GetObject("messagesgc.CustomHeaderButtons1"))), buttonImageOptions1, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("messagesgc.CustomHeaderButtons2"))), resources.GetString("messagesgc.CustomHeaderButtons3"), ((int)(resources.GetObject("messagesgc.CustomHeaderButtons4"))), ((bool)(resources.GetObject("messagesgc.CustomHeaderButtons5"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("messagesgc.CustomHeaderButtons6"))), ((bool)(resources.GetObject("messagesgc.CustomHeaderButtons7"))), ((bool)(resources.GetObject("messagesgc.CustomHeaderButtons8"))), ((bool)(resources.GetObject("messagesgc.CustomHeaderButtons9"))), ((object)(resources.GetObject("messagesgc.CustomHeaderButtons10"))), ((int)(resources.GetObject("messagesgc.CustomHeaderButtons11"))))});
            this.messagesgc.CustomHeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            resources.ApplyResources(this.messagesgc, "messagesgc");
            this.messagesgc.GroupStyle = DevExpress.Utils.GroupStyle.Card;
            this.messagesgc.Name = "messagesgc";
            this.messagesgc.CustomButtonClick += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.messagesgc_CustomButtonClick);
            this.messagesgc.DoubleClick += new System.EventHandler(this.messagesgc_DoubleClick);
            // 
            // panelControl2
            // 
            this.panelControl2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.panelControl2, "panelControl2");
            this.panelControl2.Name = "panelControl2";
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.nyversionlbl);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // nyversionlbl
            // 
            this.nyversionlbl.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("nyversionlbl.Appearance.Font")));
            this.nyversionlbl.Appearance.Options.UseFont = true;
            this.nyversionlbl.Appearance.Options.UseTextOptions = true;
            this.nyversionlbl.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.nyversionlbl, "nyversionlbl");
            this.nyversionlbl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.nyversionlbl.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.RightCenter;
            this.nyversionlbl.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.nyversionlbl.Name = "nyversionlbl";
            this.nyversionlbl.Click += new System.EventHandler(this.nyversionlbl_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.messagesgc);
            this.Name = "WebMessagesUc";
            this.Load += new System.EventHandler(this.MessagesUc_Load);
            ((ISupportInitialize)(this.messagesgc)).EndInit();
            this.messagesgc.ResumeLayout(false);
            ((ISupportInitialize)(this.panelControl2)).EndInit();
            ((ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private GroupControl messagesgc;
        private PanelControl panelControl1;
        private LabelControl nyversionlbl;
        private PanelControl panelControl2;
    }
}
