namespace BankAfstemningUI.Pages
{
    partial class PageReport
    {
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageReport));
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions5 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions1 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions2 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions3 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions4 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions6 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            this.afstemrapgroupcontrol = new DevExpress.XtraEditors.GroupControl();
            this.groupControl4 = new DevExpress.XtraEditors.GroupControl();
            this.rapportgc = new DevExpress.XtraGrid.GridControl();
            this.rapportgv = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridView9 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.rapafstemaccountsc = new DevExpress.XtraEditors.SplitterControl();
            this.rapafstemaccountgc = new DevExpress.XtraEditors.GroupControl();
            this.EAgc1 = new DevExpress.XtraGrid.GridControl();
            this.EAgv1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridView7 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.rapaccountcontrolpnl = new DevExpress.XtraEditors.PanelControl();
            this.raptitlelbl = new DevExpress.XtraEditors.LabelControl();
            this.rapafstemningribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.opretpdfbtn = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem145 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem146 = new DevExpress.XtraBars.BarButtonItem();
            this.acceptrptbtn = new DevExpress.XtraBars.BarButtonItem();
            this.godkendrapport = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barButtonItem35 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem37 = new DevExpress.XtraBars.BarButtonItem();
            this.godkendallmnotemnu = new DevExpress.XtraBars.BarButtonItem();
            this.godkendallunotemnu = new DevExpress.XtraBars.BarButtonItem();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItem150 = new DevExpress.XtraBars.BarButtonItem();
            this.afstembogforrapbtn = new DevExpress.XtraBars.BarButtonItem();
            this.afstemlbl = new DevExpress.XtraBars.BarStaticItem();
            this.fromDateRpt = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemDateEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.toDateRpt = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemDateEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.viskontorpt = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem33 = new DevExpress.XtraBars.BarButtonItem();
            this.medtagudenforchk = new DevExpress.XtraBars.BarToggleSwitchItem();
            this.commentbtn = new DevExpress.XtraBars.BarButtonItem();
            this.afstembtn = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPage4 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup7 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup10 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup11 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.UpdateReportTimer = new System.Windows.Forms.Timer(this.components);
            this.rapaccountselecttimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.afstemrapgroupcontrol)).BeginInit();
            this.afstemrapgroupcontrol.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl4)).BeginInit();
            this.groupControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rapportgc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rapportgv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rapafstemaccountgc)).BeginInit();
            this.rapafstemaccountgc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EAgc1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EAgv1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rapaccountcontrolpnl)).BeginInit();
            this.rapaccountcontrolpnl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rapafstemningribbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.godkendrapport)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2.CalendarTimeProperties)).BeginInit();
            this.SuspendLayout();
            // 
            // afstemrapgroupcontrol
            // 
            this.afstemrapgroupcontrol.CaptionImageOptions.Padding = new System.Windows.Forms.Padding(0, 6, 0, 6);
            this.afstemrapgroupcontrol.CaptionImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("afstemrapgroupcontrol.CaptionImageOptions.SvgImage")));
            this.afstemrapgroupcontrol.Controls.Add(this.groupControl4);
            this.afstemrapgroupcontrol.Controls.Add(this.rapafstemaccountsc);
            this.afstemrapgroupcontrol.Controls.Add(this.rapafstemaccountgc);
            this.afstemrapgroupcontrol.Controls.Add(this.rapaccountcontrolpnl);
            this.afstemrapgroupcontrol.Controls.Add(this.rapafstemningribbon);
            buttonImageOptions5.SvgImage = global::BankAfstemningUI.Properties.Resources.arrangeincolumns;
            buttonImageOptions5.SvgImageSize = new System.Drawing.Size(16, 16);
            this.afstemrapgroupcontrol.CustomHeaderButtons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton("", true, buttonImageOptions5, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "Tilpas oversigt", -1, true, null, true, false, true, null, -1)});
            this.afstemrapgroupcontrol.CustomHeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            this.afstemrapgroupcontrol.Dock = System.Windows.Forms.DockStyle.Fill;
            this.afstemrapgroupcontrol.Location = new System.Drawing.Point(0, 0);
            this.afstemrapgroupcontrol.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.afstemrapgroupcontrol.Name = "afstemrapgroupcontrol";
            this.afstemrapgroupcontrol.Padding = new System.Windows.Forms.Padding(8, 8, 8, 8);
            this.afstemrapgroupcontrol.Size = new System.Drawing.Size(1623, 1058);
            this.afstemrapgroupcontrol.TabIndex = 19;
            this.afstemrapgroupcontrol.Text = "Afstemningsrapport";
            this.afstemrapgroupcontrol.CustomButtonClick += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.afstemrapgroupcontrol_CustomButtonClick);
            this.afstemrapgroupcontrol.DoubleClick += new System.EventHandler(this.afstemrapgroupcontrol_DoubleClick);
            // 
            // groupControl4
            // 
            this.groupControl4.Controls.Add(this.rapportgc);
            buttonImageOptions1.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("buttonImageOptions1.SvgImage")));
            buttonImageOptions1.SvgImageSize = new System.Drawing.Size(16, 16);
            buttonImageOptions2.SvgImage = global::BankAfstemningUI.Properties.Resources.udv1;
            buttonImageOptions2.SvgImageSize = new System.Drawing.Size(16, 16);
            buttonImageOptions3.SvgImage = global::BankAfstemningUI.Properties.Resources.udv3;
            buttonImageOptions3.SvgImageSize = new System.Drawing.Size(16, 16);
            buttonImageOptions4.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("buttonImageOptions4.SvgImage")));
            buttonImageOptions4.SvgImageSize = new System.Drawing.Size(16, 16);
            this.groupControl4.CustomHeaderButtons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton("Vis tidligere poster", false, buttonImageOptions1, DevExpress.XtraBars.Docking2010.ButtonStyle.CheckButton, "Vis tidligere poster", -1, true, null, true, false, true, 1, -1),
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton("Vis afstemte", false, buttonImageOptions2, DevExpress.XtraBars.Docking2010.ButtonStyle.CheckButton, "Vis afstemte", -1, true, null, true, false, true, 2, -1),
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton("Vis 'skal ikke afstemmes'", false, buttonImageOptions3, DevExpress.XtraBars.Docking2010.ButtonStyle.CheckButton, "Vis 'skal ikke afstemmes'", -1, true, null, true, false, true, 3, -1),
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton("Vis 'tilbageførte'", false, buttonImageOptions4, DevExpress.XtraBars.Docking2010.ButtonStyle.CheckButton, "Vis 'tilbageførte'", -1, true, null, true, false, true, 4, -1)});
            this.groupControl4.CustomHeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            this.groupControl4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl4.GroupStyle = DevExpress.Utils.GroupStyle.Card;
            this.groupControl4.Location = new System.Drawing.Point(275, 287);
            this.groupControl4.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupControl4.Name = "groupControl4";
            this.groupControl4.Size = new System.Drawing.Size(1338, 761);
            this.groupControl4.TabIndex = 16;
            this.groupControl4.Text = "Rapport";
            this.groupControl4.CustomButtonClick += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.groupControl4_CustomButtonChecked);
            this.groupControl4.CustomButtonUnchecked += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.groupControl4_CustomButtonUnchecked);
            this.groupControl4.CustomButtonChecked += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.groupControl4_CustomButtonChecked);
            this.groupControl4.Resize += new System.EventHandler(this.groupControl3_Resize);
            // 
            // rapportgc
            // 
            this.rapportgc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rapportgc.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rapportgc.Location = new System.Drawing.Point(0, 33);
            this.rapportgc.MainView = this.rapportgv;
            this.rapportgc.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rapportgc.Name = "rapportgc";
            this.rapportgc.ShowOnlyPredefinedDetails = true;
            this.rapportgc.Size = new System.Drawing.Size(1338, 728);
            this.rapportgc.TabIndex = 4;
            this.rapportgc.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.rapportgv,
            this.gridView9});
            // 
            // rapportgv
            // 
            this.rapportgv.DetailHeight = 525;
            this.rapportgv.GridControl = this.rapportgc;
            this.rapportgv.Name = "rapportgv";
            this.rapportgv.OptionsBehavior.Editable = false;
            this.rapportgv.OptionsCustomization.AllowSort = false;
            this.rapportgv.OptionsEditForm.PopupEditFormWidth = 1200;
            this.rapportgv.OptionsView.ShowFooter = true;
            this.rapportgv.OptionsView.ShowGroupPanel = false;
            this.rapportgv.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.rapportgv_RowCellStyle);
            this.rapportgv.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.rapportgv_PopupMenuShowing);
            this.rapportgv.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.rapportgv_CustomColumnSort);
            this.rapportgv.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.rapportgv_CustomUnboundColumnData);
            this.rapportgv.CustomRowFilter += new DevExpress.XtraGrid.Views.Base.RowFilterEventHandler(this.rapportgv_CustomRowFilter);
            this.rapportgv.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.rapportgv_CustomColumnDisplayText);
            this.rapportgv.PrintInitialize += new DevExpress.XtraGrid.Views.Base.PrintInitializeEventHandler(this.rapportgv_PrintInitialize);
            // 
            // gridView9
            // 
            this.gridView9.DetailHeight = 525;
            this.gridView9.GridControl = this.rapportgc;
            this.gridView9.Name = "gridView9";
            this.gridView9.OptionsEditForm.PopupEditFormWidth = 1200;
            // 
            // rapafstemaccountsc
            // 
            this.rapafstemaccountsc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rapafstemaccountsc.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rapafstemaccountsc.Location = new System.Drawing.Point(260, 287);
            this.rapafstemaccountsc.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rapafstemaccountsc.Name = "rapafstemaccountsc";
            this.rapafstemaccountsc.Size = new System.Drawing.Size(15, 761);
            this.rapafstemaccountsc.TabIndex = 15;
            this.rapafstemaccountsc.TabStop = false;
            // 
            // rapafstemaccountgc
            // 
            this.rapafstemaccountgc.Controls.Add(this.EAgc1);
            buttonImageOptions6.SvgImage = global::BankAfstemningUI.Properties.Resources.refreshgreen;
            buttonImageOptions6.SvgImageSize = new System.Drawing.Size(16, 16);
            this.rapafstemaccountgc.CustomHeaderButtons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton("Vis", false, buttonImageOptions6, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "Vis", -1, true, null, true, false, true, null, -1)});
            this.rapafstemaccountgc.CustomHeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            this.rapafstemaccountgc.Dock = System.Windows.Forms.DockStyle.Left;
            this.rapafstemaccountgc.GroupStyle = DevExpress.Utils.GroupStyle.Card;
            this.rapafstemaccountgc.Location = new System.Drawing.Point(10, 287);
            this.rapafstemaccountgc.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rapafstemaccountgc.Name = "rapafstemaccountgc";
            this.rapafstemaccountgc.Size = new System.Drawing.Size(250, 761);
            this.rapafstemaccountgc.TabIndex = 14;
            this.rapafstemaccountgc.Text = "Kontooversigt";
            this.rapafstemaccountgc.CustomButtonClick += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.rapafstemaccountgc_CustomButtonClick);
            // 
            // EAgc1
            // 
            this.EAgc1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EAgc1.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.EAgc1.Location = new System.Drawing.Point(0, 33);
            this.EAgc1.MainView = this.EAgv1;
            this.EAgc1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.EAgc1.Name = "EAgc1";
            this.EAgc1.Size = new System.Drawing.Size(250, 728);
            this.EAgc1.TabIndex = 4;
            this.EAgc1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.EAgv1,
            this.gridView7});
            // 
            // EAgv1
            // 
            this.EAgv1.DetailHeight = 525;
            this.EAgv1.GridControl = this.EAgc1;
            this.EAgv1.Name = "EAgv1";
            this.EAgv1.OptionsEditForm.PopupEditFormWidth = 1200;
            this.EAgv1.OptionsSelection.MultiSelect = true;
            this.EAgv1.OptionsView.ShowFooter = true;
            this.EAgv1.OptionsView.ShowGroupPanel = false;
            this.EAgv1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.EAgv1_CustomDrawCell);
            this.EAgv1.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.rapportgv_PopupMenuShowing);
            this.EAgv1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.EAgv1_FocusedRowChanged);
            this.EAgv1.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.EAgv1_CustomUnboundColumnData);
            this.EAgv1.DoubleClick += new System.EventHandler(this.EAgv1_DoubleClick);
            // 
            // gridView7
            // 
            this.gridView7.DetailHeight = 525;
            this.gridView7.GridControl = this.EAgc1;
            this.gridView7.Name = "gridView7";
            this.gridView7.OptionsEditForm.PopupEditFormWidth = 1200;
            // 
            // rapaccountcontrolpnl
            // 
            this.rapaccountcontrolpnl.Controls.Add(this.raptitlelbl);
            this.rapaccountcontrolpnl.Dock = System.Windows.Forms.DockStyle.Top;
            this.rapaccountcontrolpnl.Location = new System.Drawing.Point(10, 242);
            this.rapaccountcontrolpnl.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rapaccountcontrolpnl.Name = "rapaccountcontrolpnl";
            this.rapaccountcontrolpnl.Size = new System.Drawing.Size(1603, 45);
            this.rapaccountcontrolpnl.TabIndex = 13;
            // 
            // raptitlelbl
            // 
            this.raptitlelbl.Appearance.Font = new System.Drawing.Font("Tahoma", 12F);
            this.raptitlelbl.Appearance.Options.UseFont = true;
            this.raptitlelbl.ImageOptions.Alignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.raptitlelbl.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.raptitlelbl.Location = new System.Drawing.Point(308, 6);
            this.raptitlelbl.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.raptitlelbl.Name = "raptitlelbl";
            this.raptitlelbl.Size = new System.Drawing.Size(282, 29);
            this.raptitlelbl.TabIndex = 2;
            this.raptitlelbl.Text = "Du har ikke valgt en konto";
            this.raptitlelbl.Click += new System.EventHandler(this.raptitlelbl_Click);
            // 
            // rapafstemningribbon
            // 
            this.rapafstemningribbon.AllowMdiChildButtons = false;
            this.rapafstemningribbon.AllowMinimizeRibbon = false;
            this.rapafstemningribbon.EmptyAreaImageOptions.ImagePadding = new System.Windows.Forms.Padding(45, 46, 45, 46);
            this.rapafstemningribbon.ExpandCollapseItem.Id = 0;
            this.rapafstemningribbon.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rapafstemningribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.rapafstemningribbon.ExpandCollapseItem,
            this.opretpdfbtn,
            this.barButtonItem145,
            this.barButtonItem146,
            this.acceptrptbtn,
            this.barButtonItem150,
            this.afstembogforrapbtn,
            this.afstemlbl,
            this.fromDateRpt,
            this.toDateRpt,
            this.viskontorpt,
            this.barButtonItem33,
            this.medtagudenforchk,
            this.commentbtn,
            this.afstembtn});
            this.rapafstemningribbon.Location = new System.Drawing.Point(10, 57);
            this.rapafstemningribbon.MaxItemId = 132;
            this.rapafstemningribbon.Name = "rapafstemningribbon";
            this.rapafstemningribbon.OptionsMenuMinWidth = 495;
            this.rapafstemningribbon.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPage4});
            this.rapafstemningribbon.QuickToolbarItemLinks.Add(this.afstemlbl);
            this.rapafstemningribbon.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemDateEdit1,
            this.repositoryItemDateEdit2});
            this.rapafstemningribbon.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.rapafstemningribbon.ShowDisplayOptionsMenuButton = DevExpress.Utils.DefaultBoolean.False;
            this.rapafstemningribbon.ShowExpandCollapseButton = DevExpress.Utils.DefaultBoolean.False;
            this.rapafstemningribbon.ShowMoreCommandsButton = DevExpress.Utils.DefaultBoolean.False;
            this.rapafstemningribbon.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.Hide;
            this.rapafstemningribbon.ShowQatLocationSelector = false;
            this.rapafstemningribbon.ShowToolbarCustomizeItem = false;
            this.rapafstemningribbon.Size = new System.Drawing.Size(1603, 185);
            this.rapafstemningribbon.Toolbar.ShowCustomizeItem = false;
            this.rapafstemningribbon.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
            // 
            // opretpdfbtn
            // 
            this.opretpdfbtn.Caption = "Opret Pdf note";
            this.opretpdfbtn.Id = 45;
            this.opretpdfbtn.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("opretpdfbtn.ImageOptions.SvgImage")));
            this.opretpdfbtn.Name = "opretpdfbtn";
            this.opretpdfbtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem10_ItemClick);
            // 
            // barButtonItem145
            // 
            this.barButtonItem145.Caption = "Excel";
            this.barButtonItem145.Id = 48;
            this.barButtonItem145.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem145.ImageOptions.SvgImage")));
            this.barButtonItem145.Name = "barButtonItem145";
            this.barButtonItem145.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem11_ItemClick);
            // 
            // barButtonItem146
            // 
            this.barButtonItem146.Caption = "Pdf";
            this.barButtonItem146.Id = 49;
            this.barButtonItem146.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem146.ImageOptions.SvgImage")));
            this.barButtonItem146.Name = "barButtonItem146";
            this.barButtonItem146.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem12_ItemClick);
            // 
            // acceptrptbtn
            // 
            this.acceptrptbtn.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.acceptrptbtn.Caption = "Godkend";
            this.acceptrptbtn.DropDownControl = this.godkendrapport;
            this.acceptrptbtn.Id = 53;
            this.acceptrptbtn.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("acceptrptbtn.ImageOptions.SvgImage")));
            this.acceptrptbtn.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F4);
            this.acceptrptbtn.Name = "acceptrptbtn";
            this.acceptrptbtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.acceptrptbtn_ItemClick);
            // 
            // godkendrapport
            // 
            this.godkendrapport.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem35),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem37),
            new DevExpress.XtraBars.LinkPersistInfo(this.godkendallmnotemnu),
            new DevExpress.XtraBars.LinkPersistInfo(this.godkendallunotemnu)});
            this.godkendrapport.Manager = this.barManager1;
            this.godkendrapport.Name = "godkendrapport";
            // 
            // barButtonItem35
            // 
            this.barButtonItem35.Caption = "Godkend med note";
            this.barButtonItem35.Id = 0;
            this.barButtonItem35.Name = "barButtonItem35";
            this.barButtonItem35.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.GodkendRapportMedNote_ItemClick);
            // 
            // barButtonItem37
            // 
            this.barButtonItem37.Caption = "Godkend uden note";
            this.barButtonItem37.Id = 1;
            this.barButtonItem37.Name = "barButtonItem37";
            this.barButtonItem37.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.GodkendRapportUdenNote_ItemClick);
            // 
            // godkendallmnotemnu
            // 
            this.godkendallmnotemnu.Caption = "Godkend alle afstemte med note";
            this.godkendallmnotemnu.Id = 2;
            this.godkendallmnotemnu.Name = "godkendallmnotemnu";
            this.godkendallmnotemnu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem49_ItemClick);
            // 
            // godkendallunotemnu
            // 
            this.godkendallunotemnu.Caption = "Godkendt alle afstemte uden note";
            this.godkendallunotemnu.Id = 3;
            this.godkendallunotemnu.Name = "godkendallunotemnu";
            this.godkendallunotemnu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem50_ItemClick);
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem35,
            this.barButtonItem37,
            this.godkendallmnotemnu,
            this.godkendallunotemnu});
            this.barManager1.MaxItemId = 4;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.barDockControlTop.Size = new System.Drawing.Size(1623, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 1058);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.barDockControlBottom.Size = new System.Drawing.Size(1623, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 1058);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1623, 0);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 1058);
            // 
            // barButtonItem150
            // 
            this.barButtonItem150.Caption = "Genindlæs data";
            this.barButtonItem150.Id = 58;
            this.barButtonItem150.ImageOptions.SvgImage = global::BankAfstemningUI.Properties.Resources.update;
            this.barButtonItem150.Name = "barButtonItem150";
            // 
            // afstembogforrapbtn
            // 
            this.afstembogforrapbtn.Caption = "Dan afstemning i bogføringskladde";
            this.afstembogforrapbtn.Id = 60;
            this.afstembogforrapbtn.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("afstembogforrapbtn.ImageOptions.SvgImage")));
            this.afstembogforrapbtn.Name = "afstembogforrapbtn";
            this.afstembogforrapbtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem16_ItemClick_1);
            // 
            // afstemlbl
            // 
            this.afstemlbl.Caption = "Afstemningsrapport";
            this.afstemlbl.Id = 108;
            this.afstemlbl.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("afstemlbl.ImageOptions.SvgImage")));
            this.afstemlbl.Name = "afstemlbl";
            this.afstemlbl.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // fromDateRpt
            // 
            this.fromDateRpt.Caption = "Fra Dato";
            this.fromDateRpt.Edit = this.repositoryItemDateEdit1;
            this.fromDateRpt.EditWidth = 100;
            this.fromDateRpt.Id = 120;
            this.fromDateRpt.Name = "fromDateRpt";
            // 
            // repositoryItemDateEdit1
            // 
            this.repositoryItemDateEdit1.AutoHeight = false;
            this.repositoryItemDateEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit1.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit1.Name = "repositoryItemDateEdit1";
            // 
            // toDateRpt
            // 
            this.toDateRpt.Caption = "Til Dato  ";
            this.toDateRpt.Edit = this.repositoryItemDateEdit2;
            this.toDateRpt.EditWidth = 100;
            this.toDateRpt.Id = 121;
            this.toDateRpt.Name = "toDateRpt";
            // 
            // repositoryItemDateEdit2
            // 
            this.repositoryItemDateEdit2.AutoHeight = false;
            this.repositoryItemDateEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit2.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit2.Name = "repositoryItemDateEdit2";
            // 
            // viskontorpt
            // 
            this.viskontorpt.Caption = "Vis rapport";
            this.viskontorpt.Id = 122;
            this.viskontorpt.ImageOptions.SvgImage = global::BankAfstemningUI.Properties.Resources.refreshgreen;
            this.viskontorpt.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F5);
            this.viskontorpt.Name = "viskontorpt";
            this.viskontorpt.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnAfstemningOpdater_ItemClick_1);
            // 
            // barButtonItem33
            // 
            this.barButtonItem33.Caption = "Genindlæs konti";
            this.barButtonItem33.Id = 124;
            this.barButtonItem33.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem33.ImageOptions.SvgImage")));
            this.barButtonItem33.Name = "barButtonItem33";
            this.barButtonItem33.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem33_ItemClick);
            // 
            // medtagudenforchk
            // 
            this.medtagudenforchk.BindableChecked = true;
            this.medtagudenforchk.Caption = "Medtag fremtidige";
            this.medtagudenforchk.Checked = true;
            this.medtagudenforchk.Id = 125;
            this.medtagudenforchk.Name = "medtagudenforchk";
            // 
            // commentbtn
            // 
            this.commentbtn.Caption = "barButtonItem1";
            this.commentbtn.Id = 130;
            this.commentbtn.ImageOptions.SvgImage = global::BankAfstemningUI.Properties.Resources.actions_comment;
            this.commentbtn.Name = "commentbtn";
            // 
            // afstembtn
            // 
            this.afstembtn.Caption = "Afstemt";
            this.afstembtn.Id = 131;
            this.afstembtn.ImageOptions.SvgImage = global::BankAfstemningUI.Properties.Resources.udv3;
            this.afstembtn.Name = "afstembtn";
            this.afstembtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.afstembtn_ItemClick);
            // 
            // ribbonPage4
            // 
            this.ribbonPage4.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup7,
            this.ribbonPageGroup10,
            this.ribbonPageGroup11,
            this.ribbonPageGroup1});
            this.ribbonPage4.Name = "ribbonPage4";
            this.ribbonPage4.Text = "Generelt";
            // 
            // ribbonPageGroup7
            // 
            this.ribbonPageGroup7.ItemLinks.Add(this.barButtonItem33);
            this.ribbonPageGroup7.Name = "ribbonPageGroup7";
            this.ribbonPageGroup7.Text = "Konti";
            // 
            // ribbonPageGroup10
            // 
            this.ribbonPageGroup10.ItemLinks.Add(this.acceptrptbtn);
            this.ribbonPageGroup10.ItemLinks.Add(this.afstembtn);
            this.ribbonPageGroup10.ItemLinks.Add(this.opretpdfbtn);
            this.ribbonPageGroup10.ItemLinks.Add(this.afstembogforrapbtn);
            this.ribbonPageGroup10.ItemLinks.Add(this.barButtonItem145, true);
            this.ribbonPageGroup10.ItemLinks.Add(this.barButtonItem146);
            this.ribbonPageGroup10.Name = "ribbonPageGroup10";
            this.ribbonPageGroup10.Text = "Handling";
            // 
            // ribbonPageGroup11
            // 
            this.ribbonPageGroup11.ItemLinks.Add(this.fromDateRpt);
            this.ribbonPageGroup11.ItemLinks.Add(this.toDateRpt);
            this.ribbonPageGroup11.ItemLinks.Add(this.medtagudenforchk);
            this.ribbonPageGroup11.ItemLinks.Add(this.viskontorpt);
            this.ribbonPageGroup11.Name = "ribbonPageGroup11";
            this.ribbonPageGroup11.Text = "Periode";
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.ItemLinks.Add(this.commentbtn);
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            this.ribbonPageGroup1.Text = "ImageButtons";
            this.ribbonPageGroup1.Visible = false;
            // 
            // UpdateReportTimer
            // 
            this.UpdateReportTimer.Interval = 600;
            this.UpdateReportTimer.Tick += new System.EventHandler(this.UpdateReportTimer_Tick);
            // 
            // rapaccountselecttimer
            // 
            this.rapaccountselecttimer.Interval = 600;
            this.rapaccountselecttimer.Tick += new System.EventHandler(this.rapaccountselecttimer_Tick);
            // 
            // PageReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.afstemrapgroupcontrol);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "PageReport";
            this.Size = new System.Drawing.Size(1623, 1058);
            ((System.ComponentModel.ISupportInitialize)(this.afstemrapgroupcontrol)).EndInit();
            this.afstemrapgroupcontrol.ResumeLayout(false);
            this.afstemrapgroupcontrol.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl4)).EndInit();
            this.groupControl4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rapportgc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rapportgv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rapafstemaccountgc)).EndInit();
            this.rapafstemaccountgc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.EAgc1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EAgv1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rapaccountcontrolpnl)).EndInit();
            this.rapaccountcontrolpnl.ResumeLayout(false);
            this.rapaccountcontrolpnl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rapafstemningribbon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.godkendrapport)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.GroupControl afstemrapgroupcontrol;
        private DevExpress.XtraEditors.GroupControl groupControl4;
        private DevExpress.XtraGrid.GridControl rapportgc;
        private DevExpress.XtraGrid.Views.Grid.GridView rapportgv;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView9;
        private DevExpress.XtraEditors.SplitterControl rapafstemaccountsc;
        private DevExpress.XtraEditors.GroupControl rapafstemaccountgc;
        private DevExpress.XtraGrid.GridControl EAgc1;
        private DevExpress.XtraGrid.Views.Grid.GridView EAgv1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView7;
        private DevExpress.XtraEditors.PanelControl rapaccountcontrolpnl;
        private DevExpress.XtraEditors.LabelControl raptitlelbl;
        private DevExpress.XtraBars.Ribbon.RibbonControl rapafstemningribbon;
        private DevExpress.XtraBars.BarButtonItem opretpdfbtn;
        private DevExpress.XtraBars.BarButtonItem barButtonItem145;
        private DevExpress.XtraBars.BarButtonItem barButtonItem146;
        private DevExpress.XtraBars.BarButtonItem acceptrptbtn;
        private DevExpress.XtraBars.BarButtonItem barButtonItem150;
        private DevExpress.XtraBars.BarButtonItem afstembogforrapbtn;
        private DevExpress.XtraBars.BarStaticItem afstemlbl;
        private DevExpress.XtraBars.BarEditItem fromDateRpt;
        private DevExpress.XtraBars.BarEditItem toDateRpt;
        private DevExpress.XtraBars.BarButtonItem viskontorpt;
        private DevExpress.XtraBars.BarButtonItem barButtonItem33;
        private DevExpress.XtraBars.BarToggleSwitchItem medtagudenforchk;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage4;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup7;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup10;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup11;
        private System.Windows.Forms.Timer UpdateReportTimer;
        private System.Windows.Forms.Timer rapaccountselecttimer;
        private DevExpress.XtraBars.PopupMenu godkendrapport;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem barButtonItem35;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem37;
        private DevExpress.XtraBars.BarButtonItem godkendallmnotemnu;
        private DevExpress.XtraBars.BarButtonItem godkendallunotemnu;
        private DevExpress.XtraBars.BarButtonItem commentbtn;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraBars.BarButtonItem afstembtn;
    }
}
