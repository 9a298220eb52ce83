namespace BankAfstemningUI.Components
{
    partial class UserSetupUc
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserSetupUc));
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions6 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions7 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions8 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions9 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions1 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            this.panelControl5 = new DevExpress.XtraEditors.PanelControl();
            this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
            this.groupgc = new DevExpress.XtraEditors.GroupControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.gruppevalgcb = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.benytkungruppekontichk = new DevExpress.XtraEditors.CheckEdit();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.admrg = new System.Windows.Forms.RadioButton();
            this.brugerrg = new System.Windows.Forms.RadioButton();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.brugervalg = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.readonlyrb = new System.Windows.Forms.RadioButton();
            this.groupControl6 = new DevExpress.XtraEditors.GroupControl();
            this.autoafstemchk = new DevExpress.XtraEditors.CheckEdit();
            this.showallchk = new DevExpress.XtraEditors.CheckEdit();
            this.tilladautokontchk = new DevExpress.XtraEditors.CheckEdit();
            this.tilladallechk = new DevExpress.XtraEditors.CheckEdit();
            this.allowmultiacceptchk = new DevExpress.XtraEditors.CheckEdit();
            this.groupControl4 = new DevExpress.XtraEditors.GroupControl();
            this.hardDeleteChk = new DevExpress.XtraEditors.CheckEdit();
            this.kontoops = new DevExpress.XtraEditors.CheckEdit();
            this.kontoforb = new DevExpress.XtraEditors.CheckEdit();
            this.pokemonchk = new DevExpress.XtraEditors.CheckEdit();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.xtraScrollableControl1 = new DevExpress.XtraEditors.XtraScrollableControl();
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this.panelControl6 = new DevExpress.XtraEditors.PanelControl();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.groupControl5 = new DevExpress.XtraEditors.GroupControl();
            this.brugerpnl = new DevExpress.XtraEditors.PanelControl();
            this.adrfunkpnl = new DevExpress.XtraEditors.PanelControl();
            this.adrfunksubpnl = new DevExpress.XtraEditors.PanelControl();
            this.panelControl10 = new DevExpress.XtraEditors.PanelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.brugerkuniadrfunk = new DevExpress.XtraEditors.CheckEdit();
            this.brugeriadrfunk = new DevExpress.XtraEditors.CheckEdit();
            this.afstempnl = new DevExpress.XtraEditors.PanelControl();
            this.panelControl4 = new DevExpress.XtraEditors.PanelControl();
            this.panelControl7 = new DevExpress.XtraEditors.PanelControl();
            this.Nonechk = new System.Windows.Forms.RadioButton();
            this.egnechk = new System.Windows.Forms.RadioButton();
            this.valgtechk = new System.Windows.Forms.RadioButton();
            this.panelControl8 = new DevExpress.XtraEditors.PanelControl();
            this.adrfunkbtn = new TabControlButtonUc();
            this.panelControl9 = new DevExpress.XtraEditors.PanelControl();
            this.tabControlButtonUc2 = new TabControlButtonUc();
            this.tabControlButtonUc1 = new TabControlButtonUc();
            this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.godkendegnechk = new DevExpress.XtraEditors.CheckEdit();
            this.allowapprovechk = new DevExpress.XtraEditors.CheckEdit();
            this.allowafstemchk = new DevExpress.XtraEditors.CheckEdit();
            this.panelControl11 = new DevExpress.XtraEditors.PanelControl();
            this.setupbtn = new TabControlButtonUc();
            this.kontibtn = new TabControlButtonUc();
            this.panelControl12 = new DevExpress.XtraEditors.PanelControl();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.savebtn = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.browserrefreshtimer = new System.Windows.Forms.Timer(this.components);
            this.donotreconchk = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
            this.groupControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupgc)).BeginInit();
            this.groupgc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gruppevalgcb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.benytkungruppekontichk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.brugervalg.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl6)).BeginInit();
            this.groupControl6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.autoafstemchk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.showallchk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tilladautokontchk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tilladallechk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.allowmultiacceptchk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl4)).BeginInit();
            this.groupControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hardDeleteChk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kontoops.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kontoforb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pokemonchk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.xtraScrollableControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            this.panelControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl6)).BeginInit();
            this.panelControl6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl5)).BeginInit();
            this.groupControl5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.brugerpnl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.adrfunkpnl)).BeginInit();
            this.adrfunkpnl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.adrfunksubpnl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl10)).BeginInit();
            this.panelControl10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.brugerkuniadrfunk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.brugeriadrfunk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.afstempnl)).BeginInit();
            this.afstempnl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl7)).BeginInit();
            this.panelControl7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl8)).BeginInit();
            this.panelControl8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl9)).BeginInit();
            this.xtraTabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.godkendegnechk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.allowapprovechk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.allowafstemchk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl11)).BeginInit();
            this.panelControl11.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl12)).BeginInit();
            this.panelControl12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.donotreconchk.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl5
            // 
            resources.ApplyResources(this.panelControl5, "panelControl5");
            this.panelControl5.Name = "panelControl5";
            // 
            // groupControl3
            // 
            this.groupControl3.CaptionImageOptions.Padding = new System.Windows.Forms.Padding(0, 3, 10, 3);
            this.groupControl3.CaptionImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("groupControl3.CaptionImageOptions.SvgImage")));
            this.groupControl3.CaptionImageOptions.SvgImageSize = new System.Drawing.Size(20, 20);
            this.groupControl3.Controls.Add(this.groupgc);
            this.groupControl3.Controls.Add(this.groupControl1);
            resources.ApplyResources(buttonImageOptions6, "buttonImageOptions6");
            buttonImageOptions6.SvgImageSize = new System.Drawing.Size(24, 24);
            resources.ApplyResources(buttonImageOptions7, "buttonImageOptions7");
            buttonImageOptions7.SvgImageSize = new System.Drawing.Size(24, 24);
            resources.ApplyResources(buttonImageOptions8, "buttonImageOptions8");
            buttonImageOptions8.SvgImageSize = new System.Drawing.Size(24, 24);
            resources.ApplyResources(buttonImageOptions9, "buttonImageOptions9");
            buttonImageOptions9.SvgImageSize = new System.Drawing.Size(24, 24);
            this.groupControl3.CustomHeaderButtons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(resources.GetString("groupControl3.CustomHeaderButtons"), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons1"))), buttonImageOptions6, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("groupControl3.CustomHeaderButtons2"))), resources.GetString("groupControl3.CustomHeaderButtons3"), ((int)(resources.GetObject("groupControl3.CustomHeaderButtons4"))), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons5"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("groupControl3.CustomHeaderButtons6"))), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons7"))), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons8"))), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons9"))), resources.GetObject("groupControl3.CustomHeaderButtons10"), ((int)(resources.GetObject("groupControl3.CustomHeaderButtons11")))),
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(resources.GetString("groupControl3.CustomHeaderButtons12"), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons13"))), buttonImageOptions7, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("groupControl3.CustomHeaderButtons14"))), resources.GetString("groupControl3.CustomHeaderButtons15"), ((int)(resources.GetObject("groupControl3.CustomHeaderButtons16"))), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons17"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("groupControl3.CustomHeaderButtons18"))), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons19"))), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons20"))), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons21"))), resources.GetObject("groupControl3.CustomHeaderButtons22"), ((int)(resources.GetObject("groupControl3.CustomHeaderButtons23")))),
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(resources.GetString("groupControl3.CustomHeaderButtons24"), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons25"))), buttonImageOptions8, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("groupControl3.CustomHeaderButtons26"))), resources.GetString("groupControl3.CustomHeaderButtons27"), ((int)(resources.GetObject("groupControl3.CustomHeaderButtons28"))), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons29"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("groupControl3.CustomHeaderButtons30"))), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons31"))), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons32"))), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons33"))), resources.GetObject("groupControl3.CustomHeaderButtons34"), ((int)(resources.GetObject("groupControl3.CustomHeaderButtons35")))),
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(resources.GetString("groupControl3.CustomHeaderButtons36"), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons37"))), buttonImageOptions9, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("groupControl3.CustomHeaderButtons38"))), resources.GetString("groupControl3.CustomHeaderButtons39"), ((int)(resources.GetObject("groupControl3.CustomHeaderButtons40"))), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons41"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("groupControl3.CustomHeaderButtons42"))), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons43"))), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons44"))), ((bool)(resources.GetObject("groupControl3.CustomHeaderButtons45"))), resources.GetObject("groupControl3.CustomHeaderButtons46"), ((int)(resources.GetObject("groupControl3.CustomHeaderButtons47"))))});
            this.groupControl3.CustomHeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            resources.ApplyResources(this.groupControl3, "groupControl3");
            this.groupControl3.GroupStyle = DevExpress.Utils.GroupStyle.Card;
            this.groupControl3.Name = "groupControl3";
            this.groupControl3.CustomButtonClick += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.groupControl3_CustomButtonClick);
            // 
            // groupgc
            // 
            this.groupgc.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.groupgc.CaptionImageOptions.Padding = new System.Windows.Forms.Padding(0, 2, 10, 1);
            this.groupgc.Controls.Add(this.labelControl1);
            this.groupgc.Controls.Add(this.gruppevalgcb);
            this.groupgc.Controls.Add(this.benytkungruppekontichk);
            resources.ApplyResources(this.groupgc, "groupgc");
            this.groupgc.GroupStyle = DevExpress.Utils.GroupStyle.Card;
            this.groupgc.Name = "groupgc";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // gruppevalgcb
            // 
            resources.ApplyResources(this.gruppevalgcb, "gruppevalgcb");
            this.gruppevalgcb.Name = "gruppevalgcb";
            this.gruppevalgcb.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("gruppevalgcb.Properties.Buttons"))))});
            this.gruppevalgcb.Properties.ReadOnly = true;
            // 
            // benytkungruppekontichk
            // 
            resources.ApplyResources(this.benytkungruppekontichk, "benytkungruppekontichk");
            this.benytkungruppekontichk.Name = "benytkungruppekontichk";
            this.benytkungruppekontichk.Properties.Caption = resources.GetString("benytkungruppekontichk.Properties.Caption");
            this.benytkungruppekontichk.CheckedChanged += new System.EventHandler(this.benytkungruppekontichk_CheckedChanged);
            // 
            // groupControl1
            // 
            this.groupControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.groupControl1.CaptionImageOptions.Padding = new System.Windows.Forms.Padding(0, 2, 10, 1);
            this.groupControl1.Controls.Add(this.admrg);
            this.groupControl1.Controls.Add(this.brugerrg);
            this.groupControl1.Controls.Add(this.labelControl2);
            this.groupControl1.Controls.Add(this.brugervalg);
            this.groupControl1.Controls.Add(this.readonlyrb);
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.GroupStyle = DevExpress.Utils.GroupStyle.Card;
            this.groupControl1.Name = "groupControl1";
            // 
            // admrg
            // 
            resources.ApplyResources(this.admrg, "admrg");
            this.admrg.Name = "admrg";
            this.admrg.Tag = "1";
            this.admrg.UseVisualStyleBackColor = true;
            // 
            // brugerrg
            // 
            resources.ApplyResources(this.brugerrg, "brugerrg");
            this.brugerrg.Checked = true;
            this.brugerrg.Name = "brugerrg";
            this.brugerrg.TabStop = true;
            this.brugerrg.UseVisualStyleBackColor = true;
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // brugervalg
            // 
            resources.ApplyResources(this.brugervalg, "brugervalg");
            this.brugervalg.Name = "brugervalg";
            this.brugervalg.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("brugervalg.Properties.Buttons"))))});
            this.brugervalg.Properties.Sorted = true;
            this.brugervalg.SelectedIndexChanged += new System.EventHandler(this.brugervalg_SelectedIndexChanged);
            // 
            // readonlyrb
            // 
            resources.ApplyResources(this.readonlyrb, "readonlyrb");
            this.readonlyrb.Name = "readonlyrb";
            this.readonlyrb.Tag = "1";
            this.readonlyrb.UseVisualStyleBackColor = true;
            // 
            // groupControl6
            // 
            this.groupControl6.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.groupControl6.CaptionImageOptions.Padding = new System.Windows.Forms.Padding(0, 2, 10, 1);
            this.groupControl6.Controls.Add(this.donotreconchk);
            this.groupControl6.Controls.Add(this.autoafstemchk);
            this.groupControl6.Controls.Add(this.showallchk);
            this.groupControl6.Controls.Add(this.tilladautokontchk);
            this.groupControl6.Controls.Add(this.tilladallechk);
            resources.ApplyResources(this.groupControl6, "groupControl6");
            this.groupControl6.GroupStyle = DevExpress.Utils.GroupStyle.Card;
            this.groupControl6.Name = "groupControl6";
            // 
            // autoafstemchk
            // 
            resources.ApplyResources(this.autoafstemchk, "autoafstemchk");
            this.autoafstemchk.Name = "autoafstemchk";
            this.autoafstemchk.Properties.Caption = resources.GetString("autoafstemchk.Properties.Caption");
            // 
            // showallchk
            // 
            resources.ApplyResources(this.showallchk, "showallchk");
            this.showallchk.Name = "showallchk";
            this.showallchk.Properties.Caption = resources.GetString("showallchk.Properties.Caption");
            // 
            // tilladautokontchk
            // 
            resources.ApplyResources(this.tilladautokontchk, "tilladautokontchk");
            this.tilladautokontchk.Name = "tilladautokontchk";
            this.tilladautokontchk.Properties.Caption = resources.GetString("tilladautokontchk.Properties.Caption");
            // 
            // tilladallechk
            // 
            resources.ApplyResources(this.tilladallechk, "tilladallechk");
            this.tilladallechk.Name = "tilladallechk";
            this.tilladallechk.Properties.Caption = resources.GetString("tilladallechk.Properties.Caption");
            // 
            // allowmultiacceptchk
            // 
            resources.ApplyResources(this.allowmultiacceptchk, "allowmultiacceptchk");
            this.allowmultiacceptchk.Name = "allowmultiacceptchk";
            this.allowmultiacceptchk.Properties.Caption = resources.GetString("allowmultiacceptchk.Properties.Caption");
            // 
            // groupControl4
            // 
            this.groupControl4.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.groupControl4.CaptionImageOptions.Padding = new System.Windows.Forms.Padding(0, 2, 10, 1);
            this.groupControl4.Controls.Add(this.hardDeleteChk);
            this.groupControl4.Controls.Add(this.kontoops);
            this.groupControl4.Controls.Add(this.kontoforb);
            resources.ApplyResources(this.groupControl4, "groupControl4");
            this.groupControl4.GroupStyle = DevExpress.Utils.GroupStyle.Card;
            this.groupControl4.Name = "groupControl4";
            // 
            // hardDeleteChk
            // 
            resources.ApplyResources(this.hardDeleteChk, "hardDeleteChk");
            this.hardDeleteChk.Name = "hardDeleteChk";
            this.hardDeleteChk.Properties.Caption = resources.GetString("hardDeleteChk.Properties.Caption");
            // 
            // kontoops
            // 
            resources.ApplyResources(this.kontoops, "kontoops");
            this.kontoops.Name = "kontoops";
            this.kontoops.Properties.Caption = resources.GetString("kontoops.Properties.Caption");
            this.kontoops.CheckedChanged += new System.EventHandler(this.kontoops_CheckedChanged);
            // 
            // kontoforb
            // 
            resources.ApplyResources(this.kontoforb, "kontoforb");
            this.kontoforb.Name = "kontoforb";
            this.kontoforb.Properties.Caption = resources.GetString("kontoforb.Properties.Caption");
            // 
            // pokemonchk
            // 
            resources.ApplyResources(this.pokemonchk, "pokemonchk");
            this.pokemonchk.Name = "pokemonchk";
            this.pokemonchk.Properties.Caption = resources.GetString("pokemonchk.Properties.Caption");
            this.pokemonchk.CheckedChanged += new System.EventHandler(this.pokemonchk_CheckedChanged);
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.xtraScrollableControl1);
            this.panelControl1.Controls.Add(this.panelControl2);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // xtraScrollableControl1
            // 
            resources.ApplyResources(this.xtraScrollableControl1, "xtraScrollableControl1");
            this.xtraScrollableControl1.Controls.Add(this.panelControl3);
            this.xtraScrollableControl1.Name = "xtraScrollableControl1";
            // 
            // panelControl3
            // 
            resources.ApplyResources(this.panelControl3, "panelControl3");
            this.panelControl3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl3.Controls.Add(this.panelControl6);
            this.panelControl3.Controls.Add(this.panelControl5);
            this.panelControl3.Controls.Add(this.panelControl12);
            this.panelControl3.Name = "panelControl3";
            // 
            // panelControl6
            // 
            this.panelControl6.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl6.Controls.Add(this.xtraTabControl1);
            this.panelControl6.Controls.Add(this.panelControl11);
            resources.ApplyResources(this.panelControl6, "panelControl6");
            this.panelControl6.Name = "panelControl6";
            // 
            // xtraTabControl1
            // 
            resources.ApplyResources(this.xtraTabControl1, "xtraTabControl1");
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtraTabPage1;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1,
            this.xtraTabPage2});
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.groupControl5);
            this.xtraTabPage1.Name = "xtraTabPage1";
            resources.ApplyResources(this.xtraTabPage1, "xtraTabPage1");
            // 
            // groupControl5
            // 
            this.groupControl5.CaptionImageOptions.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.groupControl5.CaptionImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("groupControl5.CaptionImageOptions.SvgImage")));
            this.groupControl5.CaptionImageOptions.SvgImageSize = new System.Drawing.Size(20, 20);
            this.groupControl5.Controls.Add(this.brugerpnl);
            this.groupControl5.Controls.Add(this.adrfunkpnl);
            this.groupControl5.Controls.Add(this.afstempnl);
            this.groupControl5.Controls.Add(this.panelControl8);
            resources.ApplyResources(buttonImageOptions1, "buttonImageOptions1");
            this.groupControl5.CustomHeaderButtons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(resources.GetString("groupControl5.CustomHeaderButtons"), ((bool)(resources.GetObject("groupControl5.CustomHeaderButtons1"))), buttonImageOptions1, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("groupControl5.CustomHeaderButtons2"))), resources.GetString("groupControl5.CustomHeaderButtons3"), ((int)(resources.GetObject("groupControl5.CustomHeaderButtons4"))), ((bool)(resources.GetObject("groupControl5.CustomHeaderButtons5"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("groupControl5.CustomHeaderButtons6"))), ((bool)(resources.GetObject("groupControl5.CustomHeaderButtons7"))), ((bool)(resources.GetObject("groupControl5.CustomHeaderButtons8"))), ((bool)(resources.GetObject("groupControl5.CustomHeaderButtons9"))), resources.GetObject("groupControl5.CustomHeaderButtons10"), ((int)(resources.GetObject("groupControl5.CustomHeaderButtons11"))))});
            this.groupControl5.CustomHeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            resources.ApplyResources(this.groupControl5, "groupControl5");
            this.groupControl5.GroupStyle = DevExpress.Utils.GroupStyle.Card;
            this.groupControl5.Name = "groupControl5";
            this.groupControl5.CustomButtonClick += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.groupControl5_CustomButtonClick);
            // 
            // brugerpnl
            // 
            this.brugerpnl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.brugerpnl, "brugerpnl");
            this.brugerpnl.Name = "brugerpnl";
            // 
            // adrfunkpnl
            // 
            this.adrfunkpnl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.adrfunkpnl.Controls.Add(this.adrfunksubpnl);
            this.adrfunkpnl.Controls.Add(this.panelControl10);
            resources.ApplyResources(this.adrfunkpnl, "adrfunkpnl");
            this.adrfunkpnl.Name = "adrfunkpnl";
            // 
            // adrfunksubpnl
            // 
            this.adrfunksubpnl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.adrfunksubpnl, "adrfunksubpnl");
            this.adrfunksubpnl.Name = "adrfunksubpnl";
            // 
            // panelControl10
            // 
            this.panelControl10.Controls.Add(this.labelControl3);
            this.panelControl10.Controls.Add(this.brugerkuniadrfunk);
            this.panelControl10.Controls.Add(this.brugeriadrfunk);
            resources.ApplyResources(this.panelControl10, "panelControl10");
            this.panelControl10.Name = "panelControl10";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // brugerkuniadrfunk
            // 
            resources.ApplyResources(this.brugerkuniadrfunk, "brugerkuniadrfunk");
            this.brugerkuniadrfunk.Name = "brugerkuniadrfunk";
            this.brugerkuniadrfunk.Properties.Caption = resources.GetString("brugerkuniadrfunk.Properties.Caption");
            // 
            // brugeriadrfunk
            // 
            resources.ApplyResources(this.brugeriadrfunk, "brugeriadrfunk");
            this.brugeriadrfunk.Name = "brugeriadrfunk";
            this.brugeriadrfunk.Properties.Caption = resources.GetString("brugeriadrfunk.Properties.Caption");
            // 
            // afstempnl
            // 
            this.afstempnl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.afstempnl.Controls.Add(this.panelControl4);
            this.afstempnl.Controls.Add(this.panelControl7);
            resources.ApplyResources(this.afstempnl, "afstempnl");
            this.afstempnl.Name = "afstempnl";
            // 
            // panelControl4
            // 
            this.panelControl4.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.panelControl4, "panelControl4");
            this.panelControl4.Name = "panelControl4";
            // 
            // panelControl7
            // 
            this.panelControl7.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl7.Controls.Add(this.Nonechk);
            this.panelControl7.Controls.Add(this.egnechk);
            this.panelControl7.Controls.Add(this.valgtechk);
            resources.ApplyResources(this.panelControl7, "panelControl7");
            this.panelControl7.Name = "panelControl7";
            // 
            // Nonechk
            // 
            resources.ApplyResources(this.Nonechk, "Nonechk");
            this.Nonechk.Name = "Nonechk";
            this.Nonechk.Tag = "1";
            this.Nonechk.UseVisualStyleBackColor = true;
            this.Nonechk.CheckedChanged += new System.EventHandler(this.NoneChk_CheckedChanged);
            // 
            // egnechk
            // 
            resources.ApplyResources(this.egnechk, "egnechk");
            this.egnechk.Checked = true;
            this.egnechk.Name = "egnechk";
            this.egnechk.TabStop = true;
            this.egnechk.UseVisualStyleBackColor = true;
            this.egnechk.CheckedChanged += new System.EventHandler(this.EgneChk_CheckedChanged);
            // 
            // valgtechk
            // 
            resources.ApplyResources(this.valgtechk, "valgtechk");
            this.valgtechk.Name = "valgtechk";
            this.valgtechk.Tag = "1";
            this.valgtechk.UseVisualStyleBackColor = true;
            this.valgtechk.CheckedChanged += new System.EventHandler(this.ValgteChk_CheckedChanged);
            // 
            // panelControl8
            // 
            this.panelControl8.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl8.Controls.Add(this.adrfunkbtn);
            this.panelControl8.Controls.Add(this.pokemonchk);
            this.panelControl8.Controls.Add(this.panelControl9);
            this.panelControl8.Controls.Add(this.tabControlButtonUc2);
            this.panelControl8.Controls.Add(this.tabControlButtonUc1);
            resources.ApplyResources(this.panelControl8, "panelControl8");
            this.panelControl8.Name = "panelControl8";
            // 
            // adrfunkbtn
            // 
            this.adrfunkbtn.BackColor = System.Drawing.Color.Transparent;
            this.adrfunkbtn.BorderColor = System.Drawing.Color.Empty;
            this.adrfunkbtn.Checked = false;
            resources.ApplyResources(this.adrfunkbtn, "adrfunkbtn");
            this.adrfunkbtn.Name = "adrfunkbtn";
            // 
            // panelControl9
            // 
            resources.ApplyResources(this.panelControl9, "panelControl9");
            this.panelControl9.Name = "panelControl9";
            // 
            // tabControlButtonUc2
            // 
            this.tabControlButtonUc2.BackColor = System.Drawing.Color.Transparent;
            this.tabControlButtonUc2.BorderColor = System.Drawing.Color.Empty;
            this.tabControlButtonUc2.Checked = false;
            resources.ApplyResources(this.tabControlButtonUc2, "tabControlButtonUc2");
            this.tabControlButtonUc2.Name = "tabControlButtonUc2";
            // 
            // tabControlButtonUc1
            // 
            this.tabControlButtonUc1.BackColor = System.Drawing.Color.Transparent;
            this.tabControlButtonUc1.BorderColor = System.Drawing.Color.Empty;
            this.tabControlButtonUc1.Checked = false;
            resources.ApplyResources(this.tabControlButtonUc1, "tabControlButtonUc1");
            this.tabControlButtonUc1.Name = "tabControlButtonUc1";
            // 
            // xtraTabPage2
            // 
            this.xtraTabPage2.Controls.Add(this.groupControl2);
            this.xtraTabPage2.Controls.Add(this.groupControl6);
            this.xtraTabPage2.Controls.Add(this.groupControl4);
            this.xtraTabPage2.Name = "xtraTabPage2";
            resources.ApplyResources(this.xtraTabPage2, "xtraTabPage2");
            // 
            // groupControl2
            // 
            this.groupControl2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.groupControl2.CaptionImageOptions.Padding = new System.Windows.Forms.Padding(0, 2, 10, 1);
            this.groupControl2.Controls.Add(this.godkendegnechk);
            this.groupControl2.Controls.Add(this.allowapprovechk);
            this.groupControl2.Controls.Add(this.allowafstemchk);
            this.groupControl2.Controls.Add(this.allowmultiacceptchk);
            resources.ApplyResources(this.groupControl2, "groupControl2");
            this.groupControl2.GroupStyle = DevExpress.Utils.GroupStyle.Card;
            this.groupControl2.Name = "groupControl2";
            // 
            // godkendegnechk
            // 
            resources.ApplyResources(this.godkendegnechk, "godkendegnechk");
            this.godkendegnechk.Name = "godkendegnechk";
            this.godkendegnechk.Properties.Caption = resources.GetString("godkendegnechk.Properties.Caption");
            // 
            // allowapprovechk
            // 
            resources.ApplyResources(this.allowapprovechk, "allowapprovechk");
            this.allowapprovechk.Name = "allowapprovechk";
            this.allowapprovechk.Properties.Caption = resources.GetString("allowapprovechk.Properties.Caption");
            this.allowapprovechk.CheckedChanged += new System.EventHandler(this.allowapprovechk_CheckedChanged);
            // 
            // allowafstemchk
            // 
            resources.ApplyResources(this.allowafstemchk, "allowafstemchk");
            this.allowafstemchk.Name = "allowafstemchk";
            this.allowafstemchk.Properties.Caption = resources.GetString("allowafstemchk.Properties.Caption");
            // 
            // panelControl11
            // 
            this.panelControl11.Controls.Add(this.setupbtn);
            this.panelControl11.Controls.Add(this.kontibtn);
            resources.ApplyResources(this.panelControl11, "panelControl11");
            this.panelControl11.Name = "panelControl11";
            // 
            // setupbtn
            // 
            this.setupbtn.BackColor = System.Drawing.Color.Transparent;
            this.setupbtn.BorderColor = System.Drawing.Color.Empty;
            this.setupbtn.Checked = false;
            resources.ApplyResources(this.setupbtn, "setupbtn");
            this.setupbtn.Name = "setupbtn";
            // 
            // kontibtn
            // 
            this.kontibtn.BackColor = System.Drawing.Color.Transparent;
            this.kontibtn.BorderColor = System.Drawing.Color.Empty;
            this.kontibtn.Checked = false;
            resources.ApplyResources(this.kontibtn, "kontibtn");
            this.kontibtn.Name = "kontibtn";
            // 
            // panelControl12
            // 
            this.panelControl12.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl12.Controls.Add(this.groupControl3);
            resources.ApplyResources(this.panelControl12, "panelControl12");
            this.panelControl12.Name = "panelControl12";
            // 
            // panelControl2
            // 
            this.panelControl2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl2.Controls.Add(this.savebtn);
            this.panelControl2.Controls.Add(this.simpleButton1);
            resources.ApplyResources(this.panelControl2, "panelControl2");
            this.panelControl2.Name = "panelControl2";
            // 
            // savebtn
            // 
            resources.ApplyResources(this.savebtn, "savebtn");
            this.savebtn.Name = "savebtn";
            this.savebtn.Click += new System.EventHandler(this.simpleButton2_Click);
            // 
            // simpleButton1
            // 
            resources.ApplyResources(this.simpleButton1, "simpleButton1");
            this.simpleButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // browserrefreshtimer
            // 
            this.browserrefreshtimer.Interval = 1000;
            // 
            // donotreconchk
            // 
            resources.ApplyResources(this.donotreconchk, "donotreconchk");
            this.donotreconchk.Name = "donotreconchk";
            this.donotreconchk.Properties.Caption = resources.GetString("checkEdit1.Properties.Caption");
            // 
            // UserSetupUc
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl1);
            this.Name = "UserSetupUc";
            ((System.ComponentModel.ISupportInitialize)(this.panelControl5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
            this.groupControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupgc)).EndInit();
            this.groupgc.ResumeLayout(false);
            this.groupgc.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gruppevalgcb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.benytkungruppekontichk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.brugervalg.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl6)).EndInit();
            this.groupControl6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.autoafstemchk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.showallchk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tilladautokontchk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tilladallechk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.allowmultiacceptchk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl4)).EndInit();
            this.groupControl4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.hardDeleteChk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kontoops.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kontoforb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pokemonchk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.xtraScrollableControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            this.panelControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl6)).EndInit();
            this.panelControl6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl5)).EndInit();
            this.groupControl5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.brugerpnl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.adrfunkpnl)).EndInit();
            this.adrfunkpnl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.adrfunksubpnl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl10)).EndInit();
            this.panelControl10.ResumeLayout(false);
            this.panelControl10.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.brugerkuniadrfunk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.brugeriadrfunk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.afstempnl)).EndInit();
            this.afstempnl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl7)).EndInit();
            this.panelControl7.ResumeLayout(false);
            this.panelControl7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl8)).EndInit();
            this.panelControl8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl9)).EndInit();
            this.xtraTabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.godkendegnechk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.allowapprovechk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.allowafstemchk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl11)).EndInit();
            this.panelControl11.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl12)).EndInit();
            this.panelControl12.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.donotreconchk.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.PanelControl panelControl5;
        private DevExpress.XtraEditors.GroupControl groupControl3;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.XtraScrollableControl xtraScrollableControl1;
        private DevExpress.XtraEditors.PanelControl panelControl3;
        private DevExpress.XtraEditors.PanelControl panelControl6;
        private DevExpress.XtraEditors.GroupControl groupControl5;
        private DevExpress.XtraEditors.PanelControl panelControl12;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraEditors.SimpleButton savebtn;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Timer browserrefreshtimer;
        private DevExpress.XtraEditors.ImageComboBoxEdit brugervalg;
        private DevExpress.XtraEditors.CheckEdit kontoops;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private System.Windows.Forms.RadioButton brugerrg;
        private System.Windows.Forms.RadioButton admrg;
        private DevExpress.XtraEditors.PanelControl panelControl8;
        private DevExpress.XtraEditors.PanelControl panelControl9;
        private TabControlButtonUc tabControlButtonUc2;
        private TabControlButtonUc tabControlButtonUc1;
        private DevExpress.XtraEditors.PanelControl brugerpnl;
        private DevExpress.XtraEditors.PanelControl afstempnl;
        private DevExpress.XtraEditors.PanelControl panelControl4;
        private DevExpress.XtraEditors.PanelControl panelControl7;
        private System.Windows.Forms.RadioButton readonlyrb;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ImageComboBoxEdit gruppevalgcb;
        private DevExpress.XtraEditors.CheckEdit benytkungruppekontichk;
        private DevExpress.XtraEditors.CheckEdit kontoforb;
        private DevExpress.XtraEditors.CheckEdit pokemonchk;
        private DevExpress.XtraEditors.GroupControl groupControl6;
        private DevExpress.XtraEditors.CheckEdit tilladallechk;
        private TabControlButtonUc adrfunkbtn;
        private DevExpress.XtraEditors.PanelControl adrfunkpnl;
        private DevExpress.XtraEditors.CheckEdit tilladautokontchk;
        private DevExpress.XtraEditors.PanelControl panelControl10;
        private DevExpress.XtraEditors.PanelControl adrfunksubpnl;
        private System.Windows.Forms.RadioButton Nonechk;
        private System.Windows.Forms.RadioButton egnechk;
        private System.Windows.Forms.RadioButton valgtechk;
        private DevExpress.XtraEditors.CheckEdit brugeriadrfunk;
        private DevExpress.XtraEditors.CheckEdit brugerkuniadrfunk;
        private DevExpress.XtraEditors.CheckEdit showallchk;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.CheckEdit allowmultiacceptchk;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.GroupControl groupControl4;
        private DevExpress.XtraEditors.GroupControl groupgc;
        private DevExpress.XtraEditors.CheckEdit hardDeleteChk;
        private DevExpress.XtraEditors.CheckEdit autoafstemchk;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraEditors.CheckEdit allowapprovechk;
        private DevExpress.XtraEditors.CheckEdit allowafstemchk;
        private DevExpress.XtraEditors.PanelControl panelControl11;
        private TabControlButtonUc setupbtn;
        private TabControlButtonUc kontibtn;
        private DevExpress.XtraEditors.CheckEdit godkendegnechk;
        private DevExpress.XtraEditors.CheckEdit donotreconchk;
    }
}
