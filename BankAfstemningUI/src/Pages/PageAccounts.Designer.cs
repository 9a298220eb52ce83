namespace BankAfstemningUI.Pages
{
    partial class PageAccounts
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageAccounts));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            this.kontigroupcontrol = new DevExpress.XtraEditors.GroupControl();
            this.Accountgc = new DevExpress.XtraGrid.GridControl();
            this.Accountgv = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.bankBand = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.boligBand = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.gridView4 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.ribbonControl1 = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.barButtonItem39 = new DevExpress.XtraBars.BarButtonItem();
            this.BtnKontiGemAendringer = new DevExpress.XtraBars.BarButtonItem();
            this.attachnewAccountBtn = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem53 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem55 = new DevExpress.XtraBars.BarButtonItem();
            this.visallchk = new DevExpress.XtraBars.BarCheckItem();
            this.barButtonItem56 = new DevExpress.XtraBars.BarButtonItem();
            this.admaccountbtn = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem64 = new DevExpress.XtraBars.BarButtonItem();
            this.activatesyncbtn = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem68 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem71 = new DevExpress.XtraBars.BarButtonItem();
            this.barStaticItem2 = new DevExpress.XtraBars.BarStaticItem();
            this.barButtonItem12 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem13 = new DevExpress.XtraBars.BarButtonItem();
            this.reattachaccountbtn = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem5 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem14 = new DevExpress.XtraBars.BarButtonItem();
            this.layoutcbe = new DevExpress.XtraBars.BarEditItem();
            this.layoutcb = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barButtonItem19 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem43 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem44 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem45 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem46 = new DevExpress.XtraBars.BarButtonItem();
            this.barStaticItem4 = new DevExpress.XtraBars.BarStaticItem();
            this.ribbonPage2 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup4 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup5 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup8 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.likvidrg = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup3 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup6 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup14 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.label2 = new System.Windows.Forms.Label();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.persistentRepository1 = new DevExpress.XtraEditors.Repository.PersistentRepository(this.components);
            this.externalconnectTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.kontigroupcontrol)).BeginInit();
            this.kontigroupcontrol.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Accountgc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Accountgv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutcb)).BeginInit();
            this.SuspendLayout();
            // 
            // kontigroupcontrol
            // 
            this.kontigroupcontrol.CaptionImageOptions.Padding = new System.Windows.Forms.Padding(0, 6, 0, 6);
            this.kontigroupcontrol.CaptionImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("kontigroupcontrol.CaptionImageOptions.SvgImage")));
            this.kontigroupcontrol.Controls.Add(this.Accountgc);
            this.kontigroupcontrol.Controls.Add(this.ribbonControl1);
            this.kontigroupcontrol.Controls.Add(this.label2);
            this.kontigroupcontrol.Controls.Add(this.barDockControlLeft);
            this.kontigroupcontrol.Controls.Add(this.barDockControlRight);
            this.kontigroupcontrol.Controls.Add(this.barDockControlBottom);
            this.kontigroupcontrol.Controls.Add(this.barDockControlTop);
            this.kontigroupcontrol.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kontigroupcontrol.Location = new System.Drawing.Point(0, 0);
            this.kontigroupcontrol.Name = "kontigroupcontrol";
            this.kontigroupcontrol.Padding = new System.Windows.Forms.Padding(5);
            this.kontigroupcontrol.Size = new System.Drawing.Size(1323, 687);
            this.kontigroupcontrol.TabIndex = 6;
            this.kontigroupcontrol.Text = "Konti";
            // 
            // Accountgc
            // 
            this.Accountgc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Accountgc.Location = new System.Drawing.Point(7, 168);
            this.Accountgc.MainView = this.Accountgv;
            this.Accountgc.Name = "Accountgc";
            this.Accountgc.ShowOnlyPredefinedDetails = true;
            this.Accountgc.Size = new System.Drawing.Size(1309, 512);
            this.Accountgc.TabIndex = 3;
            this.Accountgc.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.Accountgv,
            this.gridView4});
            // 
            // Accountgv
            // 
            this.Accountgv.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.bankBand,
            this.boligBand});
            this.Accountgv.DetailHeight = 341;
            this.Accountgv.GridControl = this.Accountgc;
            this.Accountgv.Name = "Accountgv";
            this.Accountgv.OptionsBehavior.EditingMode = DevExpress.XtraGrid.Views.Grid.GridEditingMode.Inplace;
            this.Accountgv.OptionsLayout.StoreFormatRules = true;
            this.Accountgv.OptionsMenu.ShowConditionalFormattingItem = true;
            this.Accountgv.OptionsSelection.MultiSelect = true;
            this.Accountgv.OptionsView.ShowFooter = true;
            this.Accountgv.OptionsView.ShowGroupPanel = false;
            this.Accountgv.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.Accountgv_PopupMenuShowing);
            this.Accountgv.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.Accountgv_FocusedRowChanged);
            this.Accountgv.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.Accountgv_CustomUnboundColumnData);
            this.Accountgv.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.Accountgv_CustomColumnDisplayText);
            this.Accountgv.DoubleClick += new System.EventHandler(this.Accountgv_DoubleClick);
            // 
            // bankBand
            // 
            this.bankBand.Caption = "Pengeinstitut";
            this.bankBand.Name = "bankBand";
            this.bankBand.VisibleIndex = 0;
            this.bankBand.Width = 300;
            // 
            // boligBand
            // 
            this.boligBand.Caption = "Valdafen Bolig";
            this.boligBand.Name = "boligBand";
            this.boligBand.VisibleIndex = 1;
            this.boligBand.Width = 338;
            // 
            // gridView4
            // 
            this.gridView4.DetailHeight = 341;
            this.gridView4.GridControl = this.Accountgc;
            this.gridView4.Name = "gridView4";
            // 
            // ribbonControl1
            // 
            this.ribbonControl1.AllowMdiChildButtons = false;
            this.ribbonControl1.AllowMinimizeRibbon = false;
            this.ribbonControl1.ExpandCollapseItem.Id = 0;
            this.ribbonControl1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.ribbonControl1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl1.ExpandCollapseItem,
            this.barButtonItem39,
            this.BtnKontiGemAendringer,
            this.attachnewAccountBtn,
            this.barButtonItem53,
            this.barButtonItem55,
            this.visallchk,
            this.barButtonItem56,
            this.admaccountbtn,
            this.barButtonItem64,
            this.activatesyncbtn,
            this.barButtonItem68,
            this.barButtonItem71,
            this.barStaticItem2,
            this.barButtonItem12,
            this.barButtonItem13,
            this.reattachaccountbtn,
            this.barButtonItem5,
            this.barButtonItem14,
            this.layoutcbe,
            this.barButtonItem19,
            this.barButtonItem43,
            this.barButtonItem44,
            this.barButtonItem45,
            this.barButtonItem46,
            this.barStaticItem4});
            this.ribbonControl1.Location = new System.Drawing.Point(7, 42);
            this.ribbonControl1.Margin = new System.Windows.Forms.Padding(2);
            this.ribbonControl1.MaxItemId = 142;
            this.ribbonControl1.Name = "ribbonControl1";
            this.ribbonControl1.OptionsPageCategories.ShowCaptions = false;
            this.ribbonControl1.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPage2});
            this.ribbonControl1.QuickToolbarItemLinks.Add(this.barStaticItem2);
            this.ribbonControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.layoutcb});
            this.ribbonControl1.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbonControl1.ShowDisplayOptionsMenuButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbonControl1.ShowExpandCollapseButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbonControl1.ShowMoreCommandsButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbonControl1.ShowPageHeadersInFormCaption = DevExpress.Utils.DefaultBoolean.False;
            this.ribbonControl1.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.Show;
            this.ribbonControl1.ShowQatLocationSelector = false;
            this.ribbonControl1.ShowToolbarCustomizeItem = false;
            this.ribbonControl1.Size = new System.Drawing.Size(1309, 126);
            this.ribbonControl1.Toolbar.ShowCustomizeItem = false;
            this.ribbonControl1.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
            // 
            // barButtonItem39
            // 
            this.barButtonItem39.Caption = "Auto match konti";
            this.barButtonItem39.Id = 10;
            this.barButtonItem39.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem39.ImageOptions.SvgImage")));
            this.barButtonItem39.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
            this.barButtonItem39.Name = "barButtonItem39";
            this.barButtonItem39.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem39_ItemClick);
            // 
            // BtnKontiGemAendringer
            // 
            this.BtnKontiGemAendringer.Caption = "Gem ændringer";
            this.BtnKontiGemAendringer.Id = 11;
            this.BtnKontiGemAendringer.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("BtnKontiGemAendringer.ImageOptions.SvgImage")));
            this.BtnKontiGemAendringer.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F9);
            this.BtnKontiGemAendringer.Name = "BtnKontiGemAendringer";
            this.BtnKontiGemAendringer.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnKontiGemChanges_ItemClick);
            // 
            // attachnewAccountBtn
            // 
            this.attachnewAccountBtn.Caption = "Forbind til nye konti";
            this.attachnewAccountBtn.Id = 33;
            this.attachnewAccountBtn.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("attachnewAccountBtn.ImageOptions.SvgImage")));
            this.attachnewAccountBtn.Name = "attachnewAccountBtn";
            this.attachnewAccountBtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.AttachNewAccountBtn_ItemClick);
            // 
            // barButtonItem53
            // 
            this.barButtonItem53.Caption = "Opret likvidkonto";
            this.barButtonItem53.Id = 52;
            this.barButtonItem53.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem53.ImageOptions.SvgImage")));
            this.barButtonItem53.Name = "barButtonItem53";
            this.barButtonItem53.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem53_ItemClick);
            // 
            // barButtonItem55
            // 
            this.barButtonItem55.Caption = "Rediger likvidkonto";
            this.barButtonItem55.Id = 56;
            this.barButtonItem55.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem55.ImageOptions.SvgImage")));
            this.barButtonItem55.Name = "barButtonItem55";
            this.barButtonItem55.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem55_ItemClick);
            // 
            // visallchk
            // 
            this.visallchk.Caption = "Vis alle konti";
            this.visallchk.Id = 57;
            this.visallchk.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("visallchk.ImageOptions.SvgImage")));
            this.visallchk.Name = "visallchk";
            this.visallchk.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.VisAllChk_CheckedChanged);
            // 
            // barButtonItem56
            // 
            this.barButtonItem56.Caption = "Genindlæs data";
            this.barButtonItem56.Id = 58;
            this.barButtonItem56.ImageOptions.SvgImage = global::BankAfstemningUI.Properties.Resources.refreshgreen;
            this.barButtonItem56.Name = "barButtonItem56";
            this.barButtonItem56.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem56_ItemClick);
            // 
            // admaccountbtn
            // 
            this.admaccountbtn.Caption = "Administrer konti";
            this.admaccountbtn.CausesValidation = true;
            this.admaccountbtn.Id = 59;
            this.admaccountbtn.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("admaccountbtn.ImageOptions.SvgImage")));
            this.admaccountbtn.ImageOptions.SvgImageColorizationMode = DevExpress.Utils.SvgImageColorizationMode.None;
            this.admaccountbtn.Name = "admaccountbtn";
            this.admaccountbtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.AdmAccountBtn_ItemClick);
            // 
            // barButtonItem64
            // 
            this.barButtonItem64.Caption = "Bankopdater konto";
            this.barButtonItem64.Id = 76;
            this.barButtonItem64.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem64.ImageOptions.SvgImage")));
            this.barButtonItem64.Name = "barButtonItem64";
            toolTipTitleItem1.Text = "Bankopdater";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Henter posteringer i banken fra 'fra dato' og frem, og opdaterer indholdet i bankoversigten";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.barButtonItem64.SuperTip = superToolTip1;
            // 
            // activatesyncbtn
            // 
            this.activatesyncbtn.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.activatesyncbtn.Caption = "Aktiver banksynkronisering";
            this.activatesyncbtn.Id = 87;
            this.activatesyncbtn.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("activatesyncbtn.ImageOptions.SvgImage")));
            this.activatesyncbtn.Name = "activatesyncbtn";
            this.activatesyncbtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ActivateSyncBtn_ItemClick);
            // 
            // barButtonItem68
            // 
            this.barButtonItem68.Caption = "Slet konto";
            this.barButtonItem68.Id = 94;
            this.barButtonItem68.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem68.ImageOptions.SvgImage")));
            this.barButtonItem68.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F9));
            this.barButtonItem68.Name = "barButtonItem68";
            this.barButtonItem68.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem68_ItemClick);
            // 
            // barButtonItem71
            // 
            this.barButtonItem71.Caption = "Opret manuel konto";
            this.barButtonItem71.Id = 97;
            this.barButtonItem71.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem71.ImageOptions.SvgImage")));
            this.barButtonItem71.Name = "barButtonItem71";
            this.barButtonItem71.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem71_ItemClick);
            // 
            // barStaticItem2
            // 
            this.barStaticItem2.Caption = "Konti";
            this.barStaticItem2.Id = 127;
            this.barStaticItem2.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barStaticItem2.ImageOptions.SvgImage")));
            this.barStaticItem2.Name = "barStaticItem2";
            this.barStaticItem2.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // barButtonItem12
            // 
            this.barButtonItem12.Caption = "Kontooversigt";
            this.barButtonItem12.Id = 128;
            this.barButtonItem12.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem12.ImageOptions.SvgImage")));
            this.barButtonItem12.Name = "barButtonItem12";
            this.barButtonItem12.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem12_ItemClick);
            // 
            // barButtonItem13
            // 
            this.barButtonItem13.Caption = "Rediger konto";
            this.barButtonItem13.Id = 129;
            this.barButtonItem13.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem13.ImageOptions.SvgImage")));
            this.barButtonItem13.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F2);
            this.barButtonItem13.Name = "barButtonItem13";
            this.barButtonItem13.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem13_ItemClick);
            // 
            // reattachaccountbtn
            // 
            this.reattachaccountbtn.Caption = "Genetablér kontoforbindelse";
            this.reattachaccountbtn.Id = 130;
            this.reattachaccountbtn.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("reattachaccountbtn.ImageOptions.SvgImage")));
            this.reattachaccountbtn.Name = "reattachaccountbtn";
            this.reattachaccountbtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ReattachAccountBtn_ItemClick);
            // 
            // barButtonItem5
            // 
            this.barButtonItem5.Caption = "Opdater bankkontostatus";
            this.barButtonItem5.Id = 131;
            this.barButtonItem5.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem5.ImageOptions.SvgImage")));
            this.barButtonItem5.Name = "barButtonItem5";
            this.barButtonItem5.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem5_ItemClick);
            // 
            // barButtonItem14
            // 
            this.barButtonItem14.Caption = "barButtonItem14";
            this.barButtonItem14.Id = 134;
            this.barButtonItem14.Name = "barButtonItem14";
            // 
            // layoutcbe
            // 
            this.layoutcbe.Edit = this.layoutcb;
            this.layoutcbe.EditWidth = 150;
            this.layoutcbe.Id = 135;
            this.layoutcbe.Name = "layoutcbe";
            // 
            // layoutcb
            // 
            this.layoutcb.AutoHeight = false;
            this.layoutcb.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.layoutcb.Name = "layoutcb";
            this.layoutcb.SelectedIndexChanged += new System.EventHandler(this.layoutcb_SelectedIndexChanged);
            // 
            // barButtonItem19
            // 
            this.barButtonItem19.Caption = "Benyt layout";
            this.barButtonItem19.Id = 136;
            this.barButtonItem19.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem19.ImageOptions.SvgImage")));
            this.barButtonItem19.Name = "barButtonItem19";
            this.barButtonItem19.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
            this.barButtonItem19.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem19_ItemClick);
            // 
            // barButtonItem43
            // 
            this.barButtonItem43.Caption = "Slet layout";
            this.barButtonItem43.Id = 137;
            this.barButtonItem43.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem43.ImageOptions.SvgImage")));
            this.barButtonItem43.Name = "barButtonItem43";
            this.barButtonItem43.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
            this.barButtonItem43.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem43_ItemClick);
            // 
            // barButtonItem44
            // 
            this.barButtonItem44.Caption = "Gem layout";
            this.barButtonItem44.Id = 138;
            this.barButtonItem44.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem44.ImageOptions.SvgImage")));
            this.barButtonItem44.Name = "barButtonItem44";
            this.barButtonItem44.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
            this.barButtonItem44.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem44_ItemClick);
            // 
            // barButtonItem45
            // 
            this.barButtonItem45.Caption = "Importer fra fil";
            this.barButtonItem45.Id = 139;
            this.barButtonItem45.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem45.ImageOptions.SvgImage")));
            this.barButtonItem45.Name = "barButtonItem45";
            this.barButtonItem45.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
            this.barButtonItem45.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem45_ItemClick);
            // 
            // barButtonItem46
            // 
            this.barButtonItem46.Caption = "Exporter til fil";
            this.barButtonItem46.Id = 140;
            this.barButtonItem46.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem46.ImageOptions.SvgImage")));
            this.barButtonItem46.Name = "barButtonItem46";
            this.barButtonItem46.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
            this.barButtonItem46.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem46_ItemClick);
            // 
            // barStaticItem4
            // 
            this.barStaticItem4.Caption = " ";
            this.barStaticItem4.Id = 141;
            this.barStaticItem4.Name = "barStaticItem4";
            // 
            // ribbonPage2
            // 
            this.ribbonPage2.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup4,
            this.ribbonPageGroup5,
            this.ribbonPageGroup8,
            this.likvidrg,
            this.ribbonPageGroup3,
            this.ribbonPageGroup6,
            this.ribbonPageGroup14});
            this.ribbonPage2.Name = "ribbonPage2";
            this.ribbonPage2.Text = "Generelt";
            // 
            // ribbonPageGroup4
            // 
            this.ribbonPageGroup4.ItemLinks.Add(this.attachnewAccountBtn);
            this.ribbonPageGroup4.ItemLinks.Add(this.reattachaccountbtn);
            this.ribbonPageGroup4.ItemLinks.Add(this.admaccountbtn, true);
            this.ribbonPageGroup4.ItemLinks.Add(this.activatesyncbtn);
            this.ribbonPageGroup4.ItemLinks.Add(this.barButtonItem5);
            this.ribbonPageGroup4.Name = "ribbonPageGroup4";
            this.ribbonPageGroup4.Text = "Bank";
            // 
            // ribbonPageGroup5
            // 
            this.ribbonPageGroup5.ItemLinks.Add(this.barButtonItem71);
            this.ribbonPageGroup5.Name = "ribbonPageGroup5";
            this.ribbonPageGroup5.Text = "Manuelle konti";
            // 
            // ribbonPageGroup8
            // 
            this.ribbonPageGroup8.ItemLinks.Add(this.barButtonItem39);
            this.ribbonPageGroup8.ItemLinks.Add(this.barButtonItem13);
            this.ribbonPageGroup8.ItemLinks.Add(this.BtnKontiGemAendringer);
            this.ribbonPageGroup8.ItemLinks.Add(this.barButtonItem68, true);
            this.ribbonPageGroup8.Name = "ribbonPageGroup8";
            this.ribbonPageGroup8.Text = "Bank konti";
            // 
            // likvidrg
            // 
            this.likvidrg.ItemLinks.Add(this.barButtonItem55, true);
            this.likvidrg.ItemLinks.Add(this.barButtonItem53);
            this.likvidrg.Name = "likvidrg";
            this.likvidrg.Text = "Likvidkonto";
            // 
            // ribbonPageGroup3
            // 
            this.ribbonPageGroup3.ItemLinks.Add(this.barButtonItem12);
            this.ribbonPageGroup3.Name = "ribbonPageGroup3";
            this.ribbonPageGroup3.Text = "Administrativ";
            // 
            // ribbonPageGroup6
            // 
            this.ribbonPageGroup6.ItemLinks.Add(this.visallchk);
            this.ribbonPageGroup6.ItemLinks.Add(this.barButtonItem56);
            this.ribbonPageGroup6.Name = "ribbonPageGroup6";
            this.ribbonPageGroup6.Text = "Funktioner";
            // 
            // ribbonPageGroup14
            // 
            this.ribbonPageGroup14.ItemLinks.Add(this.layoutcbe, false, "", "", true);
            this.ribbonPageGroup14.ItemLinks.Add(this.barButtonItem19, false, "", "", true);
            this.ribbonPageGroup14.ItemLinks.Add(this.barButtonItem44, false, "", "", true);
            this.ribbonPageGroup14.ItemLinks.Add(this.barButtonItem43, false, "", "", true);
            this.ribbonPageGroup14.ItemLinks.Add(this.barStaticItem4, false, "", "", true);
            this.ribbonPageGroup14.ItemLinks.Add(this.barButtonItem45, false, "", "", true);
            this.ribbonPageGroup14.ItemLinks.Add(this.barButtonItem46, false, "", "", true);
            this.ribbonPageGroup14.Name = "ribbonPageGroup14";
            this.ribbonPageGroup14.Text = "Layout profiler";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(488, 181);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(31, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Konti";
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(7, 42);
            this.barDockControlLeft.Manager = null;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 638);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1316, 42);
            this.barDockControlRight.Manager = null;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 638);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(7, 680);
            this.barDockControlBottom.Manager = null;
            this.barDockControlBottom.Size = new System.Drawing.Size(1309, 0);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(7, 42);
            this.barDockControlTop.Manager = null;
            this.barDockControlTop.Size = new System.Drawing.Size(1309, 0);
            // 
            // externalconnectTimer
            // 
            this.externalconnectTimer.Interval = 500;
            this.externalconnectTimer.Tick += new System.EventHandler(this.ExternalConnectTimer_Tick);
            // 
            // PageAccounts
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.kontigroupcontrol);
            this.Name = "PageAccounts";
            this.Size = new System.Drawing.Size(1323, 687);
            ((System.ComponentModel.ISupportInitialize)(this.kontigroupcontrol)).EndInit();
            this.kontigroupcontrol.ResumeLayout(false);
            this.kontigroupcontrol.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Accountgc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Accountgv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutcb)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraEditors.GroupControl kontigroupcontrol;
        private DevExpress.XtraGrid.GridControl Accountgc;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView Accountgv;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand bankBand;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand boligBand;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView4;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem39;
        private DevExpress.XtraBars.BarButtonItem BtnKontiGemAendringer;
        private DevExpress.XtraBars.BarButtonItem attachnewAccountBtn;
        private DevExpress.XtraBars.BarButtonItem barButtonItem53;
        private DevExpress.XtraBars.BarButtonItem barButtonItem55;
        private DevExpress.XtraBars.BarCheckItem visallchk;
        private DevExpress.XtraBars.BarButtonItem barButtonItem56;
        private DevExpress.XtraBars.BarButtonItem admaccountbtn;
        private DevExpress.XtraBars.BarButtonItem barButtonItem64;
        private DevExpress.XtraBars.BarButtonItem activatesyncbtn;
        private DevExpress.XtraBars.BarButtonItem barButtonItem68;
        private DevExpress.XtraBars.BarButtonItem barButtonItem71;
        private DevExpress.XtraBars.BarStaticItem barStaticItem2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem12;
        private DevExpress.XtraBars.BarButtonItem barButtonItem13;
        private DevExpress.XtraBars.BarButtonItem reattachaccountbtn;
        private DevExpress.XtraBars.BarButtonItem barButtonItem5;
        private DevExpress.XtraBars.BarButtonItem barButtonItem14;
        private DevExpress.XtraBars.BarEditItem layoutcbe;
        private DevExpress.XtraBars.BarButtonItem barButtonItem19;
        private DevExpress.XtraBars.BarButtonItem barButtonItem43;
        private DevExpress.XtraBars.BarButtonItem barButtonItem44;
        private DevExpress.XtraBars.BarButtonItem barButtonItem45;
        private DevExpress.XtraBars.BarButtonItem barButtonItem46;
        private DevExpress.XtraBars.BarStaticItem barStaticItem4;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage2;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup4;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup5;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup8;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup likvidrg;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup3;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup6;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup14;
        private System.Windows.Forms.Label label2;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox layoutcb;
        private DevExpress.XtraEditors.Repository.PersistentRepository persistentRepository1;
        private System.Windows.Forms.Timer externalconnectTimer;
    }
}
