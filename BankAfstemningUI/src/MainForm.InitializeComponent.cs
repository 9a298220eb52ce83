/*
 * Builds the main window's whole control tree in one pass, pulling text, sizes and images from the
 * form's resource file and wiring events to handlers defined elsewhere in the form. The bank and
 * ledger grids each show linked rows as a detail level through the "IsLinked" relation.
 */
using BankAfstemning;
using BankFileParser;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Animation;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraTab;
using DevExpress.XtraWaitForm;
using ModuleCallerToolbox;
using ModuleCallerToolbox.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using static DevExpress.XtraEditors.Mask.MaskSettings;

namespace BankAfstemningUI
{
    public partial class MainForm : RibbonForm
    {
        /// <summary>
        /// Every grid, ribbon and panel gets BeginInit or SuspendLayout before its properties are
        /// set. EndInit and ResumeLayout run only at the end, so no control lays itself out while
        /// half configured.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode2 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions afstemButtonImageOptions = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions1 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions2 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions3 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions4 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions5 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions6 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions7 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions8 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions9 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions10 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions11 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.Utils.Animation.PushTransition pushTransition1 = new DevExpress.Utils.Animation.PushTransition();
            this.Matchgv = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.ExternalTransgc = new DevExpress.XtraGrid.GridControl();
            this.ExternalTransgv = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.savelayoutbtn = new DevExpress.XtraBars.BarButtonItem();
            this.restorelayoutbtn = new DevExpress.XtraBars.BarButtonItem();
            this.barStaticItem3 = new DevExpress.XtraBars.BarStaticItem();
            this.reloadbtn = new DevExpress.XtraBars.BarButtonItem();
            this.usernamelbl = new DevExpress.XtraBars.BarStaticItem();
            this.versionlbl = new DevExpress.XtraBars.BarStaticItem();
            this.DatabaseIdlbl = new DevExpress.XtraBars.BarStaticItem();
            this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
            this.statuslbl = new DevExpress.XtraBars.BarStaticItem();
            this.synctext = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
            this.statusboghold = new DevExpress.XtraBars.BarStaticItem();
            this.sumbogholdantal = new DevExpress.XtraBars.BarStaticItem();
            this.sumboghold = new DevExpress.XtraBars.BarStaticItem();
            this.barButtonItem24 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem25 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem27 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem28 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem29 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem7 = new DevExpress.XtraBars.BarButtonItem();
            this.Kontifane = new DevExpress.XtraBars.BarButtonItem();
            this.Afstemfane = new DevExpress.XtraBars.BarButtonItem();
            this.rapportfane = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem8 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem9 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem10 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem11 = new DevExpress.XtraBars.BarButtonItem();
            this.commentbtn = new DevExpress.XtraBars.BarButtonItem();
            this.ultimoboghold = new DevExpress.XtraBars.BarStaticItem();
            this.barButtonItem17 = new DevExpress.XtraBars.BarButtonItem();
            this.kladdeposterfundetlbl = new DevExpress.XtraBars.BarStaticItem();
            this.barButtonItem21 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem22 = new DevExpress.XtraBars.BarButtonItem();
            this.allbankupdatepmi = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem26 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem30 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem31 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem32 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem34 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem35 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem36 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem37 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem38 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem40 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem41 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem42 = new DevExpress.XtraBars.BarButtonItem();
            this.supportbtnribbon = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem47 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem48 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem23 = new DevExpress.XtraBars.BarButtonItem();
            this.infobtn = new DevExpress.XtraBars.BarButtonItem();
            this.infocommentbtn = new DevExpress.XtraBars.BarButtonItem();
            this.godkendallmnotemnu = new DevExpress.XtraBars.BarButtonItem();
            this.godkendallunotemnu = new DevExpress.XtraBars.BarButtonItem();
            this.godkendallmnoteafstemmnu = new DevExpress.XtraBars.BarButtonItem();
            this.godkendallunoteafstemmnu = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem54 = new DevExpress.XtraBars.BarButtonItem();
            this.lastInfoMessagesLabel = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItem5 = new DevExpress.XtraBars.BarStaticItem();
            this.barButtonItem5 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem12 = new DevExpress.XtraBars.BarButtonItem();
            this.Sidstoklbl = new DevExpress.XtraBars.BarStaticItem();
            this.sumbankantallbl = new DevExpress.XtraBars.BarStaticItem();
            this.sumbanklbl = new DevExpress.XtraBars.BarStaticItem();
            this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup2 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.repositoryItemButtonEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.repositoryItemCheckedComboBoxEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            this.ribbonStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.BtnOpsaetning = new BankAfstemningUI.Components.TabButtonUc();
            this.brugername = new BankAfstemningUI.Components.TabButtonUc();
            this.tabButtonUc4 = new BankAfstemningUI.Components.TabButtonUc();
            this.tabButtonUc3 = new BankAfstemningUI.Components.TabButtonUc();
            this.BtnKonti = new BankAfstemningUI.Components.TabButtonUc();
            this.tabButtonUc1 = new BankAfstemningUI.Components.TabButtonUc();
            this.supportbtn = new BankAfstemningUI.Components.TabButtonUc();
            this.BtnFaq = new BankAfstemningUI.Components.TabButtonUc();
            this.finposgv = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.BankTransgc = new DevExpress.XtraGrid.GridControl();
            this.BankTransgv = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.ribbonStatusBar1 = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.ribbonStatusBar3 = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.Sidstok = new DevExpress.XtraBars.BarStaticItem();
            this.sumbankantal = new DevExpress.XtraBars.BarStaticItem();
            this.sumbank = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItem6 = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItem7 = new DevExpress.XtraBars.BarStaticItem();
            this.repositoryItemDateEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.repositoryItemDateEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.repositoryItemDateEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.repositoryItemDateEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.repositoryItemPictureEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.label1 = new System.Windows.Forms.Label();
            this.defaultBarAndDockingController1 = new DevExpress.XtraBars.DefaultBarAndDockingController(this.components);
            this.afstemtp = new DevExpress.XtraTab.XtraTabPage();
            this.afstemgroupcontrol = new DevExpress.XtraEditors.GroupControl();
            this.externalgc = new DevExpress.XtraEditors.GroupControl();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.workingpp = new DevExpress.XtraWaitForm.ProgressPanel();
            this.Ultimolbl = new DevExpress.XtraEditors.LabelControl();
            this.Ultimotxtlbl = new DevExpress.XtraEditors.LabelControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.checkButton1 = new DevExpress.XtraEditors.CheckButton();
            this.primolbl = new DevExpress.XtraEditors.LabelControl();
            this.primotextlbl = new DevExpress.XtraEditors.LabelControl();
            this.splitterControl2 = new DevExpress.XtraEditors.SplitterControl();
            this.banktranslistgc = new DevExpress.XtraEditors.GroupControl();
            this.panelControl5 = new DevExpress.XtraEditors.PanelControl();
            this.checkButton2 = new DevExpress.XtraEditors.CheckButton();
            this.primolblbank = new DevExpress.XtraEditors.LabelControl();
            this.primobankcontextmenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.opretPrimoposteringToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.opretPrimoDifferencePosteringToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.confirmbookkeppbalanceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bekraeftSaldoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.redigerSaldoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.primotextbanklbl = new DevExpress.XtraEditors.LabelControl();
            this.panelControl4 = new DevExpress.XtraEditors.PanelControl();
            this.Ultimobanklbl = new DevExpress.XtraEditors.LabelControl();
            this.Ultimotxtbanklbl = new DevExpress.XtraEditors.LabelControl();
            this.afstemaccountsc = new DevExpress.XtraEditors.SplitterControl();
            this.afstemaccountgc = new DevExpress.XtraEditors.GroupControl();
            this.EAgc = new DevExpress.XtraGrid.GridControl();
            this.EAgv = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.accountcontrolpnl = new DevExpress.XtraEditors.PanelControl();
            this.accounttitlelbl = new DevExpress.XtraEditors.LabelControl();
            this.checkRemaining = new DevExpress.XtraEditors.LabelControl();
            this.afstemningribboncontorl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.barButtonItem86 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem88 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem89 = new DevExpress.XtraBars.BarButtonItem();
            this.fortrydafstempm = new DevExpress.XtraBars.PopupMenu(this.components);
            this.autoafstembtn = new DevExpress.XtraBars.BarButtonItem();
            this.afstempm = new DevExpress.XtraBars.PopupMenu(this.components);
            this.BtnAfstemningOpretKladdelinje = new DevExpress.XtraBars.BarButtonItem();
            this.BtnAfstemningOpdater = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem105 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem106 = new DevExpress.XtraBars.BarButtonItem();
            this.BtnAfstemningAutoOpretKladdelinje = new DevExpress.XtraBars.BarButtonItem();
            this.autoreglerpm = new DevExpress.XtraBars.PopupMenu(this.components);
            this.bankopdaterbtn = new DevExpress.XtraBars.BarButtonItem();
            this.bankopdaterpm = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barButtonItem113 = new DevExpress.XtraBars.BarButtonItem();
            this.importbankfilbtn = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem124 = new DevExpress.XtraBars.BarButtonItem();
            this.fromDate = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemDateEdit5 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.toDate = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemDateEdit6 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.barButtonItem15 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem16 = new DevExpress.XtraBars.BarButtonItem();
            this.acceptrptbtn2 = new DevExpress.XtraBars.BarButtonItem();
            this.godkendafstemning = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barButtonItem6 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem18 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem20 = new DevExpress.XtraBars.BarButtonItem();
            this.SmartFetchChk = new DevExpress.XtraBars.BarToggleSwitchItem();
            this.showreportfromAfstemBtn = new DevExpress.XtraBars.BarButtonItem();
            this.afstembtn = new DevExpress.XtraBars.BarButtonItem();
            this.barStaticItem2 = new DevExpress.XtraBars.BarStaticItem();
            this.importbtn = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPage3 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup12 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup9 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.Afstemrpg = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup13 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.bogforrpg = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.repositoryItemPopupContainerEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.dockPanel2_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.leftpanel = new DevExpress.XtraEditors.PanelControl();
            this.leftpaneltop = new DevExpress.XtraEditors.PanelControl();
            this.separatorControl2 = new DevExpress.XtraEditors.SeparatorControl();
            this.panelControl14 = new DevExpress.XtraEditors.PanelControl();
            this.dockPanel1_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.mainpanel = new DevExpress.XtraEditors.PanelControl();
            this.kontitp = new DevExpress.XtraTab.XtraTabPage();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControl1 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl2 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl3 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl4 = new DevExpress.XtraBars.BarDockControl();
            this.dockManager1 = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.detailsdpnl = new DevExpress.XtraBars.Docking.DockPanel();
            this.controlContainer2 = new DevExpress.XtraBars.Docking.ControlContainer();
            this.detailpnl = new DevExpress.XtraEditors.PanelControl();
            this.kontaktinfopnl = new DevExpress.XtraBars.Docking.DockPanel();
            this.controlContainer1 = new DevExpress.XtraBars.Docking.ControlContainer();
            this.rightPanel = new DevExpress.XtraEditors.PanelControl();
            this.dockPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.velkomsttp = new DevExpress.XtraTab.XtraTabPage();
            this.pagestc = new DevExpress.XtraTab.XtraTabControl();
            this.afstemraptp = new DevExpress.XtraTab.XtraTabPage();
            this.usersettingstp = new DevExpress.XtraTab.XtraTabPage();
            this.systemsettingstp = new DevExpress.XtraTab.XtraTabPage();
            this.faqtp = new DevExpress.XtraTab.XtraTabPage();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.statustimer = new System.Windows.Forms.Timer(this.components);
            this.workspaceManager1 = new DevExpress.Utils.WorkspaceManager(this.components);
            this.startupTimer = new System.Windows.Forms.Timer(this.components);
            this.barHeaderItem1 = new DevExpress.XtraBars.BarHeaderItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.dockPanel1 = new DevExpress.XtraBars.Docking.DockPanel();
            this.transitionManager1 = new DevExpress.Utils.Animation.TransitionManager(this.components);
            this.transitionManager2 = new DevExpress.Utils.Animation.TransitionManager(this.components);
            this.supportuctimer = new System.Windows.Forms.Timer(this.components);
            this.accountselecttimer = new System.Windows.Forms.Timer(this.components);
            this.infotimer = new System.Windows.Forms.Timer(this.components);
            this.contactinfotimer = new System.Windows.Forms.Timer(this.components);
            this.persistentRepository1 = new DevExpress.XtraEditors.Repository.PersistentRepository(this.components);
            this.syncStatusTimer = new System.Windows.Forms.Timer(this.components);
            this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.dockpanelresizer = new System.Windows.Forms.Timer(this.components);
            this.detailtimer = new System.Windows.Forms.Timer(this.components);
            this.progresspanel = new DevExpress.XtraEditors.PanelControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.progressPanel1 = new DevExpress.XtraWaitForm.ProgressPanel();
            this.UpdateEaAccountListTimer = new System.Windows.Forms.Timer(this.components);
            this.BtnKontiGemAendringer = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControl5 = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.Matchgv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExternalTransgc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExternalTransgv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.finposgv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BankTransgc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BankTransgv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit3.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit4.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.defaultBarAndDockingController1.Controller)).BeginInit();
            this.afstemtp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.afstemgroupcontrol)).BeginInit();
            this.afstemgroupcontrol.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.externalgc)).BeginInit();
            this.externalgc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.banktranslistgc)).BeginInit();
            this.banktranslistgc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl5)).BeginInit();
            this.panelControl5.SuspendLayout();
            this.primobankcontextmenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).BeginInit();
            this.panelControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.afstemaccountgc)).BeginInit();
            this.afstemaccountgc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EAgc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EAgv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.accountcontrolpnl)).BeginInit();
            this.accountcontrolpnl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.afstemningribboncontorl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fortrydafstempm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.afstempm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.autoreglerpm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bankopdaterpm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit5.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit6.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.godkendafstemning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).BeginInit();
            this.dockPanel2_Container.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.leftpanel)).BeginInit();
            this.leftpanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.leftpaneltop)).BeginInit();
            this.leftpaneltop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.separatorControl2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl14)).BeginInit();
            this.panelControl14.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainpanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).BeginInit();
            this.detailsdpnl.SuspendLayout();
            this.controlContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.detailpnl)).BeginInit();
            this.kontaktinfopnl.SuspendLayout();
            this.controlContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rightPanel)).BeginInit();
            this.dockPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pagestc)).BeginInit();
            this.pagestc.SuspendLayout();
            this.dockPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progresspanel)).BeginInit();
            this.progresspanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Matchgv
            // 
            this.Matchgv.DetailHeight = 341;
            this.Matchgv.GridControl = this.ExternalTransgc;
            this.Matchgv.Name = "Matchgv";
            this.Matchgv.OptionsView.ShowGroupPanel = false;
            resources.ApplyResources(this.Matchgv, "Matchgv");
            this.Matchgv.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.Matchgv_PopupMenuShowing);
            this.Matchgv.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Matchgv_KeyDown);
            this.Matchgv.DoubleClick += new System.EventHandler(this.Matchgv_DoubleClick);
            // 
            // ExternalTransgc
            // 
            this.ExternalTransgc.AllowDrop = true;
            resources.ApplyResources(this.ExternalTransgc, "ExternalTransgc");
            gridLevelNode1.LevelTemplate = this.Matchgv;
            gridLevelNode1.RelationName = "IsLinked";
            this.ExternalTransgc.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.ExternalTransgc.MainView = this.ExternalTransgv;
            this.ExternalTransgc.MenuManager = this.ribbon;
            this.ExternalTransgc.Name = "ExternalTransgc";
            this.ExternalTransgc.ShowOnlyPredefinedDetails = true;
            this.ExternalTransgc.ToolTipController = this.toolTipController1;
            this.ExternalTransgc.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.ExternalTransgv,
            this.Matchgv});
            // 
            // ExternalTransgv
            // 
            this.ExternalTransgv.DetailHeight = 341;
            this.ExternalTransgv.GridControl = this.ExternalTransgc;
            this.ExternalTransgv.Name = "ExternalTransgv";
            this.ExternalTransgv.OptionsSelection.CheckBoxSelectorColumnWidth = 30;
            this.ExternalTransgv.OptionsSelection.MultiSelect = true;
            this.ExternalTransgv.OptionsView.ShowFooter = true;
            this.ExternalTransgv.OptionsView.ShowGroupPanel = false;
            resources.ApplyResources(this.ExternalTransgv, "ExternalTransgv");
            this.ExternalTransgv.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.ExternalTransgv_CustomDrawCell);
            this.ExternalTransgv.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.ExternalTransgv_RowCellStyle);
            this.ExternalTransgv.MasterRowGetChildList += new DevExpress.XtraGrid.Views.Grid.MasterRowGetChildListEventHandler(this.ExternalTransgv_MasterRowGetChildList);
            this.ExternalTransgv.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.ExternalTransgv_PopupMenuShowing);
            this.ExternalTransgv.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.ExternalTransgv_SelectionChanged);
            this.ExternalTransgv.CustomDrawEmptyForeground += new DevExpress.XtraGrid.Views.Base.CustomDrawEventHandler(this.ExternalTransgv_CustomDrawEmptyForeground);
            this.ExternalTransgv.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.ExternalTransgv_CustomUnboundColumnData);
            this.ExternalTransgv.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ExternalTransgv_KeyDown);
            // 
            // ribbon
            // 
            this.ribbon.ApplicationButtonImageOptions.SvgImage = global::BankAfstemningUI.Properties.Resources.Bankafstemning_N;
            this.ribbon.CaptionBarItemLinks.Add(this.savelayoutbtn);
            this.ribbon.CaptionBarItemLinks.Add(this.restorelayoutbtn);
            this.ribbon.CaptionBarItemLinks.Add(this.barStaticItem3);
            this.ribbon.CaptionBarItemLinks.Add(this.reloadbtn);
            this.ribbon.ExpandCollapseItem.Id = 0;
            resources.ApplyResources(this.ribbon, "ribbon");
            this.ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.savelayoutbtn,
            this.restorelayoutbtn,
            this.barStaticItem3,
            this.reloadbtn,
            this.ribbon.ExpandCollapseItem,
            this.usernamelbl,
            this.versionlbl,
            this.DatabaseIdlbl,
            this.barButtonItem4,
            this.statuslbl,
            this.synctext,
            this.barStaticItem1,
            this.statusboghold,
            this.sumbogholdantal,
            this.sumboghold,
            this.barButtonItem24,
            this.barButtonItem25,
            this.barButtonItem27,
            this.barButtonItem28,
            this.barButtonItem29,
            this.barButtonItem7,
            this.Kontifane,
            this.Afstemfane,
            this.rapportfane,
            this.barButtonItem8,
            this.barButtonItem9,
            this.barButtonItem10,
            this.barButtonItem11,
            this.commentbtn,
            this.ultimoboghold,
            this.barButtonItem17,
            this.kladdeposterfundetlbl,
            this.barButtonItem21,
            this.barButtonItem22,
            this.allbankupdatepmi,
            this.barButtonItem26,
            this.barButtonItem30,
            this.barButtonItem31,
            this.barButtonItem32,
            this.barButtonItem34,
            this.barButtonItem35,
            this.barButtonItem36,
            this.barButtonItem37,
            this.barButtonItem38,
            this.barButtonItem40,
            this.barButtonItem41,
            this.barButtonItem42,
            this.supportbtnribbon,
            this.barButtonItem47,
            this.barButtonItem48,
            this.barButtonItem23,
            this.infobtn,
            this.infocommentbtn,
            this.godkendallmnotemnu,
            this.godkendallunotemnu,
            this.godkendallmnoteafstemmnu,
            this.godkendallunoteafstemmnu,
            this.barButtonItem54,
            this.lastInfoMessagesLabel,
            this.barStaticItem5,
            this.barButtonItem5,
            this.barButtonItem12,
            this.Sidstoklbl,
            this.sumbankantallbl,
            this.sumbanklbl});
            this.ribbon.MaxItemId = 158;
            this.ribbon.Name = "ribbon";
            this.ribbon.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPage1});
            this.ribbon.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemButtonEdit2,
            this.repositoryItemCheckedComboBoxEdit1});
            this.ribbon.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbon.ShowDisplayOptionsMenuButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbon.ShowExpandCollapseButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbon.ShowMoreCommandsButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbon.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.ShowOnMultiplePages;
            this.ribbon.ShowQatLocationSelector = false;
            this.ribbon.ShowToolbarCustomizeItem = false;
            this.ribbon.StatusBar = this.ribbonStatusBar3;
            this.ribbon.Toolbar.ShowCustomizeItem = false;
            // 
            // savelayoutbtn
            // 
            resources.ApplyResources(this.savelayoutbtn, "savelayoutbtn");
            this.savelayoutbtn.Id = 42;
            this.savelayoutbtn.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("savelayoutbtn.ImageOptions.SvgImage")));
            this.savelayoutbtn.Name = "savelayoutbtn";
            this.savelayoutbtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem5_ItemClick);
            // 
            // restorelayoutbtn
            // 
            resources.ApplyResources(this.restorelayoutbtn, "restorelayoutbtn");
            this.restorelayoutbtn.Id = 43;
            this.restorelayoutbtn.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("restorelayoutbtn.ImageOptions.SvgImage")));
            this.restorelayoutbtn.Name = "restorelayoutbtn";
            this.restorelayoutbtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem6_ItemClick);
            // 
            // barStaticItem3
            // 
            resources.ApplyResources(this.barStaticItem3, "barStaticItem3");
            this.barStaticItem3.Id = 121;
            this.barStaticItem3.Name = "barStaticItem3";
            this.barStaticItem3.ShowImageInToolbar = false;
            // 
            // reloadbtn
            // 
            resources.ApplyResources(this.reloadbtn, "reloadbtn");
            this.reloadbtn.Id = 130;
            this.reloadbtn.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("reloadbtn.ImageOptions.SvgImage")));
            this.reloadbtn.Name = "reloadbtn";
            this.reloadbtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.reloadbtn_ItemClick);
            // 
            // usernamelbl
            // 
            this.usernamelbl.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.usernamelbl.Id = 30;
            this.usernamelbl.Name = "usernamelbl";
            // 
            // versionlbl
            // 
            this.versionlbl.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.versionlbl.Id = 31;
            this.versionlbl.Name = "versionlbl";
            // 
            // DatabaseIdlbl
            // 
            this.DatabaseIdlbl.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.DatabaseIdlbl.Id = 32;
            this.DatabaseIdlbl.Name = "DatabaseIdlbl";
            // 
            // barButtonItem4
            // 
            this.barButtonItem4.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barButtonItem4.Id = 40;
            this.barButtonItem4.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem4.ImageOptions.SvgImage")));
            this.barButtonItem4.Name = "barButtonItem4";
            this.barButtonItem4.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem4_ItemClick_1);
            // 
            // statuslbl
            // 
            this.statuslbl.Id = 54;
            this.statuslbl.Name = "statuslbl";
            // 
            // synctext
            // 
            this.synctext.Id = 65;
            this.synctext.Name = "synctext";
            // 
            // barStaticItem1
            // 
            resources.ApplyResources(this.barStaticItem1, "barStaticItem1");
            this.barStaticItem1.Id = 70;
            this.barStaticItem1.Name = "barStaticItem1";
            // 
            // statusboghold
            // 
            this.statusboghold.Id = 81;
            this.statusboghold.Name = "statusboghold";
            // 
            // sumbogholdantal
            // 
            this.sumbogholdantal.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.sumbogholdantal.Id = 82;
            this.sumbogholdantal.Name = "sumbogholdantal";
            // 
            // sumboghold
            // 
            this.sumboghold.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.sumboghold.Id = 84;
            this.sumboghold.Name = "sumboghold";
            // 
            // barButtonItem24
            // 
            resources.ApplyResources(this.barButtonItem24, "barButtonItem24");
            this.barButtonItem24.Id = 95;
            this.barButtonItem24.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.PageUp));
            this.barButtonItem24.Name = "barButtonItem24";
            this.barButtonItem24.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem24_ItemClick);
            // 
            // barButtonItem25
            // 
            resources.ApplyResources(this.barButtonItem25, "barButtonItem25");
            this.barButtonItem25.Id = 96;
            this.barButtonItem25.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.PageDown));
            this.barButtonItem25.Name = "barButtonItem25";
            this.barButtonItem25.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem25_ItemClick);
            // 
            // barButtonItem27
            // 
            resources.ApplyResources(this.barButtonItem27, "barButtonItem27");
            this.barButtonItem27.Id = 100;
            this.barButtonItem27.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F6);
            this.barButtonItem27.Name = "barButtonItem27";
            this.barButtonItem27.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem27_ItemClick);
            // 
            // barButtonItem28
            // 
            resources.ApplyResources(this.barButtonItem28, "barButtonItem28");
            this.barButtonItem28.Id = 101;
            this.barButtonItem28.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Up));
            this.barButtonItem28.Name = "barButtonItem28";
            this.barButtonItem28.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem28_ItemClick);
            // 
            // barButtonItem29
            // 
            resources.ApplyResources(this.barButtonItem29, "barButtonItem29");
            this.barButtonItem29.Id = 102;
            this.barButtonItem29.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Down));
            this.barButtonItem29.Name = "barButtonItem29";
            this.barButtonItem29.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem29_ItemClick);
            // 
            // barButtonItem7
            // 
            resources.ApplyResources(this.barButtonItem7, "barButtonItem7");
            this.barButtonItem7.Id = 108;
            this.barButtonItem7.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem7.ImageOptions.SvgImage")));
            this.barButtonItem7.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D0));
            this.barButtonItem7.Name = "barButtonItem7";
            this.barButtonItem7.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem7_ItemClick);
            // 
            // Kontifane
            // 
            resources.ApplyResources(this.Kontifane, "Kontifane");
            this.Kontifane.Id = 109;
            this.Kontifane.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D1));
            this.Kontifane.Name = "Kontifane";
            this.Kontifane.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.Kontifane_ItemClick);
            // 
            // Afstemfane
            // 
            resources.ApplyResources(this.Afstemfane, "Afstemfane");
            this.Afstemfane.Id = 110;
            this.Afstemfane.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D2));
            this.Afstemfane.Name = "Afstemfane";
            this.Afstemfane.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.Afstemfane_ItemClick);
            // 
            // rapportfane
            // 
            resources.ApplyResources(this.rapportfane, "rapportfane");
            this.rapportfane.Id = 111;
            this.rapportfane.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D3));
            this.rapportfane.Name = "rapportfane";
            this.rapportfane.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.rapportfane_ItemClick);
            // 
            // barButtonItem8
            // 
            resources.ApplyResources(this.barButtonItem8, "barButtonItem8");
            this.barButtonItem8.Id = 112;
            this.barButtonItem8.ImageOptions.SvgImage = global::BankAfstemningUI.Properties.Resources.WrongPeriod;
            this.barButtonItem8.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.B));
            this.barButtonItem8.Name = "barButtonItem8";
            this.barButtonItem8.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem8_ItemClick);
            // 
            // barButtonItem9
            // 
            resources.ApplyResources(this.barButtonItem9, "barButtonItem9");
            this.barButtonItem9.Id = 113;
            this.barButtonItem9.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I));
            this.barButtonItem9.Name = "barButtonItem9";
            this.barButtonItem9.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TabButtonUc5_Click);
            // 
            // barButtonItem10
            // 
            resources.ApplyResources(this.barButtonItem10, "barButtonItem10");
            this.barButtonItem10.Id = 114;
            this.barButtonItem10.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem10.ImageOptions.SvgImage")));
            this.barButtonItem10.Name = "barButtonItem10";
            // 
            // barButtonItem11
            // 
            resources.ApplyResources(this.barButtonItem11, "barButtonItem11");
            this.barButtonItem11.Id = 115;
            this.barButtonItem11.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem11.ImageOptions.SvgImage")));
            this.barButtonItem11.Name = "barButtonItem11";
            // 
            // commentbtn
            // 
            resources.ApplyResources(this.commentbtn, "commentbtn");
            this.commentbtn.Id = 116;
            this.commentbtn.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("commentbtn.ImageOptions.SvgImage")));
            this.commentbtn.Name = "commentbtn";
            // 
            // ultimoboghold
            // 
            this.ultimoboghold.Id = 117;
            this.ultimoboghold.Name = "ultimoboghold";
            // 
            // barButtonItem17
            // 
            resources.ApplyResources(this.barButtonItem17, "barButtonItem17");
            this.barButtonItem17.Id = 117;
            this.barButtonItem17.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem17.ImageOptions.SvgImage")));
            this.barButtonItem17.Name = "barButtonItem17";
            // 
            // kladdeposterfundetlbl
            // 
            this.kladdeposterfundetlbl.Id = 122;
            this.kladdeposterfundetlbl.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("kladdeposterfundetlbl.ImageOptions.SvgImage")));
            this.kladdeposterfundetlbl.ItemAppearance.Normal.Font = ((System.Drawing.Font)(resources.GetObject("kladdeposterfundetlbl.ItemAppearance.Normal.Font")));
            this.kladdeposterfundetlbl.ItemAppearance.Normal.Options.UseFont = true;
            this.kladdeposterfundetlbl.Name = "kladdeposterfundetlbl";
            this.kladdeposterfundetlbl.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.kladdeposterfundetlbl.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // barButtonItem21
            // 
            resources.ApplyResources(this.barButtonItem21, "barButtonItem21");
            this.barButtonItem21.Id = 123;
            this.barButtonItem21.Name = "barButtonItem21";
            // 
            // barButtonItem22
            // 
            resources.ApplyResources(this.barButtonItem22, "barButtonItem22");
            this.barButtonItem22.Id = 124;
            this.barButtonItem22.Name = "barButtonItem22";
            this.barButtonItem22.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem22_ItemClick);
            // 
            // allbankupdatepmi
            // 
            resources.ApplyResources(this.allbankupdatepmi, "allbankupdatepmi");
            this.allbankupdatepmi.Id = 125;
            this.allbankupdatepmi.Name = "allbankupdatepmi";
            this.allbankupdatepmi.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem23_ItemClick);
            // 
            // barButtonItem26
            // 
            resources.ApplyResources(this.barButtonItem26, "barButtonItem26");
            this.barButtonItem26.Id = 126;
            this.barButtonItem26.Name = "barButtonItem26";
            this.barButtonItem26.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem21_ItemClick);
            // 
            // barButtonItem30
            // 
            resources.ApplyResources(this.barButtonItem30, "barButtonItem30");
            this.barButtonItem30.Id = 127;
            this.barButtonItem30.Name = "barButtonItem30";
            // 
            // barButtonItem31
            // 
            resources.ApplyResources(this.barButtonItem31, "barButtonItem31");
            this.barButtonItem31.Id = 128;
            this.barButtonItem31.Name = "barButtonItem31";
            // 
            // barButtonItem32
            // 
            resources.ApplyResources(this.barButtonItem32, "barButtonItem32");
            this.barButtonItem32.Id = 129;
            this.barButtonItem32.Name = "barButtonItem32";
            // 
            // barButtonItem34
            // 
            resources.ApplyResources(this.barButtonItem34, "barButtonItem34");
            this.barButtonItem34.Id = 131;
            this.barButtonItem34.Name = "barButtonItem34";
            // 
            // barButtonItem35
            // 
            resources.ApplyResources(this.barButtonItem35, "barButtonItem35");
            this.barButtonItem35.Id = 132;
            this.barButtonItem35.Name = "barButtonItem35";
            this.barButtonItem35.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.GodkendRapportMedNote_ItemClick);
            // 
            // barButtonItem36
            // 
            resources.ApplyResources(this.barButtonItem36, "barButtonItem36");
            this.barButtonItem36.Id = 133;
            this.barButtonItem36.Name = "barButtonItem36";
            // 
            // barButtonItem37
            // 
            resources.ApplyResources(this.barButtonItem37, "barButtonItem37");
            this.barButtonItem37.Id = 134;
            this.barButtonItem37.Name = "barButtonItem37";
            this.barButtonItem37.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.GodkendRapportUdenNote_ItemClick);
            // 
            // barButtonItem38
            // 
            resources.ApplyResources(this.barButtonItem38, "barButtonItem38");
            this.barButtonItem38.Id = 135;
            this.barButtonItem38.Name = "barButtonItem38";
            this.barButtonItem38.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.GodkendAfstemningMedNote_ItemClick);
            // 
            // barButtonItem40
            // 
            resources.ApplyResources(this.barButtonItem40, "barButtonItem40");
            this.barButtonItem40.Id = 136;
            this.barButtonItem40.Name = "barButtonItem40";
            this.barButtonItem40.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.GodkendAfstemningUdenNote_ItemClick);
            // 
            // barButtonItem41
            // 
            resources.ApplyResources(this.barButtonItem41, "barButtonItem41");
            this.barButtonItem41.Id = 137;
            this.barButtonItem41.Name = "barButtonItem41";
            this.barButtonItem41.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem41_ItemClick);
            // 
            // barButtonItem42
            // 
            resources.ApplyResources(this.barButtonItem42, "barButtonItem42");
            this.barButtonItem42.Id = 138;
            this.barButtonItem42.Name = "barButtonItem42";
            this.barButtonItem42.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem41_ItemClick);
            // 
            // supportbtnribbon
            // 
            resources.ApplyResources(this.supportbtnribbon, "supportbtnribbon");
            this.supportbtnribbon.Id = 140;
            this.supportbtnribbon.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("supportbtnribbon.ImageOptions.SvgImage")));
            this.supportbtnribbon.Name = "supportbtnribbon";
            // 
            // barButtonItem47
            // 
            resources.ApplyResources(this.barButtonItem47, "barButtonItem47");
            this.barButtonItem47.Id = 141;
            this.barButtonItem47.Name = "barButtonItem47";
            this.barButtonItem47.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnAfstemningFortrydAfstem_ItemClick);
            // 
            // barButtonItem48
            // 
            resources.ApplyResources(this.barButtonItem48, "barButtonItem48");
            this.barButtonItem48.Id = 142;
            this.barButtonItem48.Name = "barButtonItem48";
            this.barButtonItem48.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CancelAllButton_ItemClick);
            // 
            // barButtonItem23
            // 
            resources.ApplyResources(this.barButtonItem23, "barButtonItem23");
            this.barButtonItem23.Id = 143;
            this.barButtonItem23.ImageOptions.SvgImage = global::BankAfstemningUI.Properties.Resources.Icon;
            this.barButtonItem23.Name = "barButtonItem23";
            // 
            // infobtn
            // 
            resources.ApplyResources(this.infobtn, "infobtn");
            this.infobtn.Id = 144;
            this.infobtn.ImageOptions.SvgImage = global::BankAfstemningUI.Properties.Resources.Tags;
            this.infobtn.Name = "infobtn";
            // 
            // infocommentbtn
            // 
            resources.ApplyResources(this.infocommentbtn, "infocommentbtn");
            this.infocommentbtn.Id = 145;
            this.infocommentbtn.ImageOptions.SvgImage = global::BankAfstemningUI.Properties.Resources.commentTags;
            this.infocommentbtn.Name = "infocommentbtn";
            // 
            // godkendallmnotemnu
            // 
            resources.ApplyResources(this.godkendallmnotemnu, "godkendallmnotemnu");
            this.godkendallmnotemnu.Id = 146;
            this.godkendallmnotemnu.Name = "godkendallmnotemnu";
            this.godkendallmnotemnu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem49_ItemClick);
            // 
            // godkendallunotemnu
            // 
            resources.ApplyResources(this.godkendallunotemnu, "godkendallunotemnu");
            this.godkendallunotemnu.Id = 147;
            this.godkendallunotemnu.Name = "godkendallunotemnu";
            this.godkendallunotemnu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem50_ItemClick);
            // 
            // godkendallmnoteafstemmnu
            // 
            resources.ApplyResources(this.godkendallmnoteafstemmnu, "godkendallmnoteafstemmnu");
            this.godkendallmnoteafstemmnu.Id = 148;
            this.godkendallmnoteafstemmnu.Name = "godkendallmnoteafstemmnu";
            this.godkendallmnoteafstemmnu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem51_ItemClick);
            // 
            // godkendallunoteafstemmnu
            // 
            resources.ApplyResources(this.godkendallunoteafstemmnu, "godkendallunoteafstemmnu");
            this.godkendallunoteafstemmnu.Id = 149;
            this.godkendallunoteafstemmnu.Name = "godkendallunoteafstemmnu";
            this.godkendallunoteafstemmnu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem52_ItemClick);
            // 
            // barButtonItem54
            // 
            resources.ApplyResources(this.barButtonItem54, "barButtonItem54");
            this.barButtonItem54.Id = 150;
            this.barButtonItem54.Name = "barButtonItem54";
            this.barButtonItem54.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem54_ItemClick);
            // 
            // lastInfoMessagesLabel
            // 
            this.lastInfoMessagesLabel.Id = 151;
            this.lastInfoMessagesLabel.ImageOptions.SvgImage = global::BankAfstemningUI.Properties.Resources.functionsinformation1;
            this.lastInfoMessagesLabel.Name = "lastInfoMessagesLabel";
            this.lastInfoMessagesLabel.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.lastInfoMessagesLabel.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.lastInfoMessagesLabel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.lastInfoMessagesLabel_ItemClick);
            this.lastInfoMessagesLabel.ItemDoubleClick += new DevExpress.XtraBars.ItemClickEventHandler(this.lastInfoMessagesLabel_ItemDoubleClick);
            // 
            // barStaticItem5
            // 
            resources.ApplyResources(this.barStaticItem5, "barStaticItem5");
            this.barStaticItem5.Id = 152;
            this.barStaticItem5.Name = "barStaticItem5";
            // 
            // barButtonItem5
            // 
            resources.ApplyResources(this.barButtonItem5, "barButtonItem5");
            this.barButtonItem5.Id = 153;
            this.barButtonItem5.ImageOptions.SvgImage = global::BankAfstemningUI.Properties.Resources.ic_fluent_save_24_filled;
            this.barButtonItem5.Name = "barButtonItem5";
            // 
            // barButtonItem12
            // 
            resources.ApplyResources(this.barButtonItem12, "barButtonItem12");
            this.barButtonItem12.Id = 154;
            this.barButtonItem12.ImageOptions.SvgImage = global::BankAfstemningUI.Properties.Resources.kontooversigtmoneywallet;
            this.barButtonItem12.Name = "barButtonItem12";
            // 
            // Sidstoklbl
            // 
            this.Sidstoklbl.Id = 155;
            this.Sidstoklbl.Name = "Sidstoklbl";
            // 
            // sumbankantallbl
            // 
            this.sumbankantallbl.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.sumbankantallbl.Id = 156;
            this.sumbankantallbl.Name = "sumbankantallbl";
            // 
            // sumbanklbl
            // 
            this.sumbanklbl.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.sumbanklbl.Id = 157;
            this.sumbanklbl.Name = "sumbanklbl";
            // 
            // ribbonPage1
            // 
            this.ribbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup2});
            this.ribbonPage1.Name = "ribbonPage1";
            resources.ApplyResources(this.ribbonPage1, "ribbonPage1");
            // 
            // ribbonPageGroup2
            // 
            this.ribbonPageGroup2.ItemLinks.Add(this.barButtonItem24);
            this.ribbonPageGroup2.ItemLinks.Add(this.barButtonItem25);
            this.ribbonPageGroup2.ItemLinks.Add(this.barButtonItem27);
            this.ribbonPageGroup2.ItemLinks.Add(this.barButtonItem28);
            this.ribbonPageGroup2.ItemLinks.Add(this.barButtonItem29);
            this.ribbonPageGroup2.ItemLinks.Add(this.barButtonItem7);
            this.ribbonPageGroup2.ItemLinks.Add(this.Kontifane);
            this.ribbonPageGroup2.ItemLinks.Add(this.Afstemfane);
            this.ribbonPageGroup2.ItemLinks.Add(this.rapportfane);
            this.ribbonPageGroup2.ItemLinks.Add(this.barButtonItem8);
            this.ribbonPageGroup2.ItemLinks.Add(this.barButtonItem9);
            this.ribbonPageGroup2.ItemLinks.Add(this.barButtonItem10);
            this.ribbonPageGroup2.ItemLinks.Add(this.barButtonItem11);
            this.ribbonPageGroup2.ItemLinks.Add(this.commentbtn);
            this.ribbonPageGroup2.ItemLinks.Add(this.barButtonItem17);
            this.ribbonPageGroup2.ItemLinks.Add(this.supportbtnribbon);
            this.ribbonPageGroup2.ItemLinks.Add(this.barButtonItem23);
            this.ribbonPageGroup2.ItemLinks.Add(this.infobtn);
            this.ribbonPageGroup2.ItemLinks.Add(this.infocommentbtn);
            this.ribbonPageGroup2.ItemLinks.Add(this.barButtonItem5);
            this.ribbonPageGroup2.ItemLinks.Add(this.barButtonItem12);
            this.ribbonPageGroup2.Name = "ribbonPageGroup2";
            resources.ApplyResources(this.ribbonPageGroup2, "ribbonPageGroup2");
            this.ribbonPageGroup2.Visible = false;
            // 
            // repositoryItemButtonEdit2
            // 
            resources.ApplyResources(this.repositoryItemButtonEdit2, "repositoryItemButtonEdit2");
            this.repositoryItemButtonEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemButtonEdit2.Name = "repositoryItemButtonEdit2";
            // 
            // repositoryItemCheckedComboBoxEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckedComboBoxEdit1, "repositoryItemCheckedComboBoxEdit1");
            this.repositoryItemCheckedComboBoxEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCheckedComboBoxEdit1.Buttons"))))});
            this.repositoryItemCheckedComboBoxEdit1.Name = "repositoryItemCheckedComboBoxEdit1";
            // 
            // ribbonStatusBar
            // 
            this.ribbonStatusBar.ItemLinks.Add(this.barButtonItem4);
            this.ribbonStatusBar.ItemLinks.Add(this.usernamelbl);
            this.ribbonStatusBar.ItemLinks.Add(this.versionlbl);
            this.ribbonStatusBar.ItemLinks.Add(this.DatabaseIdlbl);
            this.ribbonStatusBar.ItemLinks.Add(this.statuslbl);
            this.ribbonStatusBar.ItemLinks.Add(this.synctext);
            this.ribbonStatusBar.ItemLinks.Add(this.kladdeposterfundetlbl);
            this.ribbonStatusBar.ItemLinks.Add(this.lastInfoMessagesLabel);
            resources.ApplyResources(this.ribbonStatusBar, "ribbonStatusBar");
            this.ribbonStatusBar.Name = "ribbonStatusBar";
            this.ribbonStatusBar.Ribbon = this.ribbon;
            // 
            // toolTipController1
            // 
            this.toolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController1_GetActiveObjectInfo);
            // 
            // BtnOpsaetning
            // 
            this.BtnOpsaetning.BackColor = System.Drawing.Color.Transparent;
            this.BtnOpsaetning.Checked = false;
            resources.ApplyResources(this.BtnOpsaetning, "BtnOpsaetning");
            this.BtnOpsaetning.Name = "BtnOpsaetning";
            this.toolTipController1.SetToolTip(this.BtnOpsaetning, resources.GetString("BtnOpsaetning.ToolTip"));
            // 
            // brugername
            // 
            this.brugername.BackColor = System.Drawing.Color.Transparent;
            this.brugername.Checked = false;
            resources.ApplyResources(this.brugername, "brugername");
            this.brugername.Name = "brugername";
            this.toolTipController1.SetToolTip(this.brugername, resources.GetString("brugername.ToolTip"));
            // 
            // tabButtonUc4
            // 
            this.tabButtonUc4.BackColor = System.Drawing.Color.Transparent;
            this.tabButtonUc4.Checked = false;
            resources.ApplyResources(this.tabButtonUc4, "tabButtonUc4");
            this.tabButtonUc4.Name = "tabButtonUc4";
            this.toolTipController1.SetToolTip(this.tabButtonUc4, resources.GetString("tabButtonUc4.ToolTip"));
            // 
            // tabButtonUc3
            // 
            this.tabButtonUc3.BackColor = System.Drawing.Color.Transparent;
            this.tabButtonUc3.Checked = false;
            resources.ApplyResources(this.tabButtonUc3, "tabButtonUc3");
            this.tabButtonUc3.Name = "tabButtonUc3";
            this.toolTipController1.SetToolTip(this.tabButtonUc3, resources.GetString("tabButtonUc3.ToolTip"));
            // 
            // BtnKonti
            // 
            this.BtnKonti.BackColor = System.Drawing.Color.Transparent;
            this.BtnKonti.Checked = false;
            resources.ApplyResources(this.BtnKonti, "BtnKonti");
            this.BtnKonti.Name = "BtnKonti";
            this.toolTipController1.SetToolTip(this.BtnKonti, resources.GetString("BtnKonti.ToolTip"));
            // 
            // tabButtonUc1
            // 
            this.tabButtonUc1.BackColor = System.Drawing.Color.Transparent;
            this.tabButtonUc1.Checked = false;
            resources.ApplyResources(this.tabButtonUc1, "tabButtonUc1");
            this.tabButtonUc1.Name = "tabButtonUc1";
            this.toolTipController1.SetToolTip(this.tabButtonUc1, resources.GetString("tabButtonUc1.ToolTip"));
            // 
            // supportbtn
            // 
            this.supportbtn.BackColor = System.Drawing.Color.Transparent;
            this.supportbtn.Checked = false;
            resources.ApplyResources(this.supportbtn, "supportbtn");
            this.supportbtn.Name = "supportbtn";
            this.toolTipController1.SetToolTip(this.supportbtn, resources.GetString("supportbtn.ToolTip"));
            // 
            // BtnFaq
            // 
            this.BtnFaq.BackColor = System.Drawing.Color.Transparent;
            this.BtnFaq.Checked = false;
            resources.ApplyResources(this.BtnFaq, "BtnFaq");
            this.BtnFaq.Name = "BtnFaq";
            this.toolTipController1.SetToolTip(this.BtnFaq, resources.GetString("BtnFaq.ToolTip"));
            // 
            // finposgv
            // 
            this.finposgv.DetailHeight = 341;
            this.finposgv.GridControl = this.BankTransgc;
            this.finposgv.Name = "finposgv";
            this.finposgv.OptionsView.ShowGroupPanel = false;
            resources.ApplyResources(this.finposgv, "finposgv");
            this.finposgv.DoubleClick += new System.EventHandler(this.finposgv_DoubleClick);
            // 
            // BankTransgc
            // 
            resources.ApplyResources(this.BankTransgc, "BankTransgc");
            gridLevelNode2.LevelTemplate = this.finposgv;
            gridLevelNode2.RelationName = "IsLinked";
            this.BankTransgc.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode2});
            this.BankTransgc.MainView = this.BankTransgv;
            this.BankTransgc.MenuManager = this.ribbon;
            this.BankTransgc.Name = "BankTransgc";
            this.BankTransgc.ShowOnlyPredefinedDetails = true;
            this.BankTransgc.ToolTipController = this.toolTipController1;
            this.BankTransgc.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.BankTransgv,
            this.finposgv});
            // 
            // BankTransgv
            // 
            this.BankTransgv.DetailHeight = 341;
            this.BankTransgv.GridControl = this.BankTransgc;
            this.BankTransgv.Name = "BankTransgv";
            this.BankTransgv.OptionsSelection.MultiSelect = true;
            this.BankTransgv.OptionsView.ShowFooter = true;
            this.BankTransgv.OptionsView.ShowGroupPanel = false;
            this.BankTransgv.BeforePrintRow += new DevExpress.XtraGrid.Views.Base.BeforePrintRowEventHandler(this.BankTransgv_BeforePrintRow);
            this.BankTransgv.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.BankTransgv_CustomDrawCell);
            this.BankTransgv.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.BankTransgv_RowCellStyle);
            this.BankTransgv.MasterRowGetChildList += new DevExpress.XtraGrid.Views.Grid.MasterRowGetChildListEventHandler(this.BankTransgv_MasterRowGetChildList);
            this.BankTransgv.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.BankTransgv_PopupMenuShowing);
            this.BankTransgv.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.BankTransgv_SelectionChanged);
            this.BankTransgv.CustomDrawEmptyForeground += new DevExpress.XtraGrid.Views.Base.CustomDrawEventHandler(this.BankTransgv_CustomDrawEmptyForeground);
            this.BankTransgv.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.BankTransgv_CustomUnboundColumnData);
            this.BankTransgv.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BankTransgv_KeyDown);
            this.BankTransgv.DoubleClick += new System.EventHandler(this.BankTransgv_DoubleClick);
            // 
            // ribbonStatusBar1
            // 
            this.ribbonStatusBar1.ItemLinks.Add(this.statusboghold);
            this.ribbonStatusBar1.ItemLinks.Add(this.sumbogholdantal);
            this.ribbonStatusBar1.ItemLinks.Add(this.sumboghold);
            this.ribbonStatusBar1.ItemLinks.Add(this.ultimoboghold);
            resources.ApplyResources(this.ribbonStatusBar1, "ribbonStatusBar1");
            this.ribbonStatusBar1.Name = "ribbonStatusBar1";
            this.ribbonStatusBar1.Ribbon = this.ribbon;
            // 
            // ribbonStatusBar3
            // 
            this.ribbonStatusBar3.ItemLinks.Add(this.Sidstoklbl);
            this.ribbonStatusBar3.ItemLinks.Add(this.sumbankantallbl);
            this.ribbonStatusBar3.ItemLinks.Add(this.sumbanklbl);
            resources.ApplyResources(this.ribbonStatusBar3, "ribbonStatusBar3");
            this.ribbonStatusBar3.Name = "ribbonStatusBar3";
            this.ribbonStatusBar3.Ribbon = this.ribbon;
            // 
            // Sidstok
            // 
            this.Sidstok.Id = 80;
            this.Sidstok.Name = "Sidstok";
            // 
            // sumbankantal
            // 
            this.sumbankantal.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.sumbankantal.Id = 83;
            this.sumbankantal.Name = "sumbankantal";
            // 
            // sumbank
            // 
            this.sumbank.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.sumbank.Id = 85;
            this.sumbank.Name = "sumbank";
            // 
            // barStaticItem6
            // 
            this.barStaticItem6.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barStaticItem6.Id = 82;
            this.barStaticItem6.Name = "barStaticItem6";
            // 
            // barStaticItem7
            // 
            this.barStaticItem7.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barStaticItem7.Id = 84;
            this.barStaticItem7.Name = "barStaticItem7";
            // 
            // repositoryItemDateEdit1
            // 
            resources.ApplyResources(this.repositoryItemDateEdit1, "repositoryItemDateEdit1");
            this.repositoryItemDateEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemDateEdit1.Buttons"))))});
            this.repositoryItemDateEdit1.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemDateEdit1.CalendarTimeProperties.Buttons"))))});
            this.repositoryItemDateEdit1.MinValue = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.repositoryItemDateEdit1.Name = "repositoryItemDateEdit1";
            // 
            // repositoryItemDateEdit2
            // 
            resources.ApplyResources(this.repositoryItemDateEdit2, "repositoryItemDateEdit2");
            this.repositoryItemDateEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemDateEdit2.Buttons"))))});
            this.repositoryItemDateEdit2.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemDateEdit2.CalendarTimeProperties.Buttons"))))});
            this.repositoryItemDateEdit2.MinValue = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.repositoryItemDateEdit2.Name = "repositoryItemDateEdit2";
            // 
            // repositoryItemButtonEdit1
            // 
            resources.ApplyResources(this.repositoryItemButtonEdit1, "repositoryItemButtonEdit1");
            this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            // 
            // repositoryItemDateEdit3
            // 
            resources.ApplyResources(this.repositoryItemDateEdit3, "repositoryItemDateEdit3");
            this.repositoryItemDateEdit3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemDateEdit3.Buttons"))))});
            this.repositoryItemDateEdit3.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemDateEdit3.CalendarTimeProperties.Buttons"))))});
            this.repositoryItemDateEdit3.Name = "repositoryItemDateEdit3";
            // 
            // repositoryItemDateEdit4
            // 
            resources.ApplyResources(this.repositoryItemDateEdit4, "repositoryItemDateEdit4");
            this.repositoryItemDateEdit4.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemDateEdit4.Buttons"))))});
            this.repositoryItemDateEdit4.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemDateEdit4.CalendarTimeProperties.Buttons"))))});
            this.repositoryItemDateEdit4.Name = "repositoryItemDateEdit4";
            // 
            // repositoryItemPictureEdit1
            // 
            this.repositoryItemPictureEdit1.Name = "repositoryItemPictureEdit1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // defaultBarAndDockingController1
            // 
            this.defaultBarAndDockingController1.Controller.PropertiesBar.ScaleIcons = false;
            this.defaultBarAndDockingController1.Controller.PropertiesRibbon.DefaultSimplifiedRibbonGlyphSize = 32;
            this.defaultBarAndDockingController1.Controller.PropertiesRibbon.ScaleIcons = false;
            // 
            // afstemtp
            // 
            this.afstemtp.Controls.Add(this.afstemgroupcontrol);
            resources.ApplyResources(this.afstemtp, "afstemtp");
            this.afstemtp.Name = "afstemtp";
            // 
            // afstemgroupcontrol
            // 
            this.afstemgroupcontrol.CaptionImageOptions.Padding = new System.Windows.Forms.Padding(0, 6, 0, 6);
            this.afstemgroupcontrol.CaptionImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("afstemgroupcontrol.CaptionImageOptions.SvgImage")));
            this.afstemgroupcontrol.Controls.Add(this.externalgc);
            this.afstemgroupcontrol.Controls.Add(this.splitterControl2);
            this.afstemgroupcontrol.Controls.Add(this.banktranslistgc);
            this.afstemgroupcontrol.Controls.Add(this.afstemaccountsc);
            this.afstemgroupcontrol.Controls.Add(this.afstemaccountgc);
            this.afstemgroupcontrol.Controls.Add(this.accountcontrolpnl);
            this.afstemgroupcontrol.Controls.Add(this.afstemningribboncontorl);
            this.afstemgroupcontrol.Controls.Add(this.barDockControlLeft);
            this.afstemgroupcontrol.Controls.Add(this.barDockControlRight);
            this.afstemgroupcontrol.Controls.Add(this.barDockControlBottom);
            this.afstemgroupcontrol.Controls.Add(this.barDockControlTop);
            afstemButtonImageOptions.SvgImage = global::BankAfstemningUI.Properties.Resources.arrangeincolumns;
            afstemButtonImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.afstemgroupcontrol.CustomHeaderButtons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(resources.GetString("afstemgroupcontrol.CustomHeaderButtons"), ((bool)(resources.GetObject("afstemgroupcontrol.CustomHeaderButtons1"))), afstemButtonImageOptions, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("afstemgroupcontrol.CustomHeaderButtons2"))), resources.GetString("afstemgroupcontrol.CustomHeaderButtons3"), ((int)(resources.GetObject("afstemgroupcontrol.CustomHeaderButtons4"))), ((bool)(resources.GetObject("afstemgroupcontrol.CustomHeaderButtons5"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("afstemgroupcontrol.CustomHeaderButtons6"))), ((bool)(resources.GetObject("afstemgroupcontrol.CustomHeaderButtons7"))), ((bool)(resources.GetObject("afstemgroupcontrol.CustomHeaderButtons8"))), ((bool)(resources.GetObject("afstemgroupcontrol.CustomHeaderButtons9"))), resources.GetObject("afstemgroupcontrol.CustomHeaderButtons10"), ((int)(resources.GetObject("afstemgroupcontrol.CustomHeaderButtons11"))))});
            this.afstemgroupcontrol.CustomHeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            resources.ApplyResources(this.afstemgroupcontrol, "afstemgroupcontrol");
            this.afstemgroupcontrol.GroupStyle = DevExpress.Utils.GroupStyle.Light;
            this.afstemgroupcontrol.Name = "afstemgroupcontrol";
            this.afstemgroupcontrol.CustomButtonClick += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.afstemgroupcontrol_CustomButtonClick);
            this.afstemgroupcontrol.DoubleClick += new System.EventHandler(this.afstemgroupcontrol_DoubleClick);
            // 
            // externalgc
            // 
            this.externalgc.Controls.Add(this.ExternalTransgc);
            this.externalgc.Controls.Add(this.panelControl2);
            this.externalgc.Controls.Add(this.panelControl1);
            this.externalgc.Controls.Add(this.ribbonStatusBar1);
            buttonImageOptions1.SvgImage = global::BankAfstemningUI.Properties.Resources.differentoddevenpages;
            buttonImageOptions1.SvgImageSize = new System.Drawing.Size(16, 16);
            buttonImageOptions2.SvgImage = global::BankAfstemningUI.Properties.Resources.udv1;
            buttonImageOptions2.SvgImageSize = new System.Drawing.Size(16, 16);
            buttonImageOptions3.SvgImage = global::BankAfstemningUI.Properties.Resources.udv3;
            buttonImageOptions3.SvgImageSize = new System.Drawing.Size(16, 16);
            resources.ApplyResources(buttonImageOptions4, "buttonImageOptions4");
            buttonImageOptions4.SvgImageSize = new System.Drawing.Size(16, 16);
            this.externalgc.CustomHeaderButtons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(resources.GetString("externalgc.CustomHeaderButtons"), ((bool)(resources.GetObject("externalgc.CustomHeaderButtons1"))), buttonImageOptions1, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("externalgc.CustomHeaderButtons2"))), resources.GetString("externalgc.CustomHeaderButtons3"), ((int)(resources.GetObject("externalgc.CustomHeaderButtons4"))), ((bool)(resources.GetObject("externalgc.CustomHeaderButtons5"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("externalgc.CustomHeaderButtons6"))), ((bool)(resources.GetObject("externalgc.CustomHeaderButtons7"))), ((bool)(resources.GetObject("externalgc.CustomHeaderButtons8"))), ((bool)(resources.GetObject("externalgc.CustomHeaderButtons9"))), resources.GetObject("externalgc.CustomHeaderButtons10"), ((int)(resources.GetObject("externalgc.CustomHeaderButtons11")))),
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(resources.GetString("externalgc.CustomHeaderButtons12"), ((bool)(resources.GetObject("externalgc.CustomHeaderButtons13"))), buttonImageOptions2, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("externalgc.CustomHeaderButtons14"))), resources.GetString("externalgc.CustomHeaderButtons15"), ((int)(resources.GetObject("externalgc.CustomHeaderButtons16"))), ((bool)(resources.GetObject("externalgc.CustomHeaderButtons17"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("externalgc.CustomHeaderButtons18"))), ((bool)(resources.GetObject("externalgc.CustomHeaderButtons19"))), ((bool)(resources.GetObject("externalgc.CustomHeaderButtons20"))), ((bool)(resources.GetObject("externalgc.CustomHeaderButtons21"))), resources.GetObject("externalgc.CustomHeaderButtons22"), ((int)(resources.GetObject("externalgc.CustomHeaderButtons23")))),
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(resources.GetString("externalgc.CustomHeaderButtons24"), ((bool)(resources.GetObject("externalgc.CustomHeaderButtons25"))), buttonImageOptions3, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("externalgc.CustomHeaderButtons26"))), resources.GetString("externalgc.CustomHeaderButtons27"), ((int)(resources.GetObject("externalgc.CustomHeaderButtons28"))), ((bool)(resources.GetObject("externalgc.CustomHeaderButtons29"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("externalgc.CustomHeaderButtons30"))), ((bool)(resources.GetObject("externalgc.CustomHeaderButtons31"))), ((bool)(resources.GetObject("externalgc.CustomHeaderButtons32"))), ((bool)(resources.GetObject("externalgc.CustomHeaderButtons33"))), resources.GetObject("externalgc.CustomHeaderButtons34"), ((int)(resources.GetObject("externalgc.CustomHeaderButtons35")))),
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(resources.GetString("externalgc.CustomHeaderButtons36"), ((bool)(resources.GetObject("externalgc.CustomHeaderButtons37"))), buttonImageOptions4, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("externalgc.CustomHeaderButtons38"))), resources.GetString("externalgc.CustomHeaderButtons39"), ((int)(resources.GetObject("externalgc.CustomHeaderButtons40"))), ((bool)(resources.GetObject("externalgc.CustomHeaderButtons41"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("externalgc.CustomHeaderButtons42"))), ((bool)(resources.GetObject("externalgc.CustomHeaderButtons43"))), ((bool)(resources.GetObject("externalgc.CustomHeaderButtons44"))), ((bool)(resources.GetObject("externalgc.CustomHeaderButtons45"))), resources.GetObject("externalgc.CustomHeaderButtons46"), ((int)(resources.GetObject("externalgc.CustomHeaderButtons47"))))});
            this.externalgc.CustomHeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            resources.ApplyResources(this.externalgc, "externalgc");
            this.externalgc.GroupStyle = DevExpress.Utils.GroupStyle.Light;
            this.externalgc.Name = "externalgc";
            this.externalgc.CustomButtonUnchecked += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.externalgc_CustomButtonUnchecked);
            this.externalgc.CustomButtonChecked += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.externalgc_CustomButtonChecked);
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.workingpp);
            this.panelControl2.Controls.Add(this.Ultimolbl);
            this.panelControl2.Controls.Add(this.Ultimotxtlbl);
            resources.ApplyResources(this.panelControl2, "panelControl2");
            this.panelControl2.Name = "panelControl2";
            // 
            // workingpp
            // 
            this.workingpp.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.workingpp.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("workingpp.Appearance.Font")));
            this.workingpp.Appearance.Options.UseBackColor = true;
            this.workingpp.Appearance.Options.UseFont = true;
            this.workingpp.AppearanceCaption.Font = ((System.Drawing.Font)(resources.GetObject("resource.Font")));
            this.workingpp.AppearanceCaption.Options.UseFont = true;
            this.workingpp.ContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            resources.ApplyResources(this.workingpp, "workingpp");
            this.workingpp.Name = "workingpp";
            this.workingpp.ShowDescription = false;
            this.workingpp.Click += new System.EventHandler(this.workingpp_Click);
            // 
            // Ultimolbl
            // 
            this.Ultimolbl.Appearance.Options.UseTextOptions = true;
            this.Ultimolbl.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.Ultimolbl, "Ultimolbl");
            this.Ultimolbl.Name = "Ultimolbl";
            this.Ultimolbl.DoubleClick += new System.EventHandler(this.Ultimolbl_DoubleClick);
            // 
            // Ultimotxtlbl
            // 
            resources.ApplyResources(this.Ultimotxtlbl, "Ultimotxtlbl");
            this.Ultimotxtlbl.Name = "Ultimotxtlbl";
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.checkButton1);
            this.panelControl1.Controls.Add(this.primolbl);
            this.panelControl1.Controls.Add(this.primotextlbl);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // checkButton1
            // 
            resources.ApplyResources(this.checkButton1, "checkButton1");
            this.checkButton1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("checkButton1.ImageOptions.SvgImage")));
            this.checkButton1.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.checkButton1.Name = "checkButton1";
            this.checkButton1.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
            this.checkButton1.TabStop = false;
            this.checkButton1.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // primolbl
            // 
            resources.ApplyResources(this.primolbl, "primolbl");
            this.primolbl.Appearance.Options.UseTextOptions = true;
            this.primolbl.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.primolbl.Name = "primolbl";
            // 
            // primotextlbl
            // 
            resources.ApplyResources(this.primotextlbl, "primotextlbl");
            this.primotextlbl.Name = "primotextlbl";
            // 
            // splitterControl2
            // 
            this.splitterControl2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.splitterControl2, "splitterControl2");
            this.splitterControl2.Name = "splitterControl2";
            this.splitterControl2.TabStop = false;
            // 
            // banktranslistgc
            // 
            this.banktranslistgc.CaptionImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.banktranslistgc.Controls.Add(this.BankTransgc);
            this.banktranslistgc.Controls.Add(this.panelControl5);
            this.banktranslistgc.Controls.Add(this.panelControl4);
            this.banktranslistgc.Controls.Add(this.ribbonStatusBar3);
            resources.ApplyResources(buttonImageOptions5, "buttonImageOptions5");
            buttonImageOptions5.SvgImageSize = new System.Drawing.Size(16, 16);
            resources.ApplyResources(buttonImageOptions6, "buttonImageOptions6");
            buttonImageOptions6.SvgImageSize = new System.Drawing.Size(16, 16);
            buttonImageOptions7.SvgImage = global::BankAfstemningUI.Properties.Resources.refreshgreen;
            buttonImageOptions7.SvgImageSize = new System.Drawing.Size(16, 16);
            this.banktranslistgc.CustomHeaderButtons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(resources.GetString("banktranslistgc.CustomHeaderButtons"), ((bool)(resources.GetObject("banktranslistgc.CustomHeaderButtons1"))), buttonImageOptions5, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("banktranslistgc.CustomHeaderButtons2"))), resources.GetString("banktranslistgc.CustomHeaderButtons3"), ((int)(resources.GetObject("banktranslistgc.CustomHeaderButtons4"))), ((bool)(resources.GetObject("banktranslistgc.CustomHeaderButtons5"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("banktranslistgc.CustomHeaderButtons6"))), ((bool)(resources.GetObject("banktranslistgc.CustomHeaderButtons7"))), ((bool)(resources.GetObject("banktranslistgc.CustomHeaderButtons8"))), ((bool)(resources.GetObject("banktranslistgc.CustomHeaderButtons9"))), resources.GetObject("banktranslistgc.CustomHeaderButtons10"), ((int)(resources.GetObject("banktranslistgc.CustomHeaderButtons11")))),
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(resources.GetString("banktranslistgc.CustomHeaderButtons12"), ((bool)(resources.GetObject("banktranslistgc.CustomHeaderButtons13"))), buttonImageOptions6, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("banktranslistgc.CustomHeaderButtons14"))), resources.GetString("banktranslistgc.CustomHeaderButtons15"), ((int)(resources.GetObject("banktranslistgc.CustomHeaderButtons16"))), ((bool)(resources.GetObject("banktranslistgc.CustomHeaderButtons17"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("banktranslistgc.CustomHeaderButtons18"))), ((bool)(resources.GetObject("banktranslistgc.CustomHeaderButtons19"))), ((bool)(resources.GetObject("banktranslistgc.CustomHeaderButtons20"))), ((bool)(resources.GetObject("banktranslistgc.CustomHeaderButtons21"))), resources.GetObject("banktranslistgc.CustomHeaderButtons22"), ((int)(resources.GetObject("banktranslistgc.CustomHeaderButtons23")))),
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(resources.GetString("banktranslistgc.CustomHeaderButtons24"), ((bool)(resources.GetObject("banktranslistgc.CustomHeaderButtons25"))), buttonImageOptions7, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("banktranslistgc.CustomHeaderButtons26"))), resources.GetString("banktranslistgc.CustomHeaderButtons27"), ((int)(resources.GetObject("banktranslistgc.CustomHeaderButtons28"))), ((bool)(resources.GetObject("banktranslistgc.CustomHeaderButtons29"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("banktranslistgc.CustomHeaderButtons30"))), ((bool)(resources.GetObject("banktranslistgc.CustomHeaderButtons31"))), ((bool)(resources.GetObject("banktranslistgc.CustomHeaderButtons32"))), ((bool)(resources.GetObject("banktranslistgc.CustomHeaderButtons33"))), resources.GetObject("banktranslistgc.CustomHeaderButtons34"), ((int)(resources.GetObject("banktranslistgc.CustomHeaderButtons35"))))});
            this.banktranslistgc.CustomHeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            resources.ApplyResources(this.banktranslistgc, "banktranslistgc");
            this.banktranslistgc.GroupStyle = DevExpress.Utils.GroupStyle.Light;
            this.banktranslistgc.Name = "banktranslistgc";
            this.banktranslistgc.CustomButtonClick += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.groupControl2_CustomButtonClick);
            this.banktranslistgc.CustomButtonUnchecked += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.groupControl2_CustomButtonUnchecked);
            this.banktranslistgc.CustomButtonChecked += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.groupControl2_CustomButtonChecked);
            // 
            // panelControl5
            // 
            this.panelControl5.Controls.Add(this.checkButton2);
            this.panelControl5.Controls.Add(this.primolblbank);
            this.panelControl5.Controls.Add(this.primotextbanklbl);
            resources.ApplyResources(this.panelControl5, "panelControl5");
            this.panelControl5.Name = "panelControl5";
            // 
            // checkButton2
            // 
            resources.ApplyResources(this.checkButton2, "checkButton2");
            this.checkButton2.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("checkButton2.ImageOptions.SvgImage")));
            this.checkButton2.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.checkButton2.Name = "checkButton2";
            this.checkButton2.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
            this.checkButton2.TabStop = false;
            this.checkButton2.CheckedChanged += new System.EventHandler(this.checkButton2_CheckedChanged);
            // 
            // primolblbank
            // 
            resources.ApplyResources(this.primolblbank, "primolblbank");
            this.primolblbank.Appearance.Options.UseTextOptions = true;
            this.primolblbank.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.primolblbank.ContextMenuStrip = this.primobankcontextmenu;
            this.primolblbank.Name = "primolblbank";
            // 
            // primobankcontextmenu
            // 
            this.primobankcontextmenu.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.primobankcontextmenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.opretPrimoposteringToolStripMenuItem,
            this.opretPrimoDifferencePosteringToolStripMenuItem,
            this.toolStripSeparator1,
            this.confirmbookkeppbalanceMenuItem,
            this.bekraeftSaldoToolStripMenuItem,
            this.redigerSaldoToolStripMenuItem});
            this.primobankcontextmenu.Name = "primobankcontextmenu";
            resources.ApplyResources(this.primobankcontextmenu, "primobankcontextmenu");
            this.primobankcontextmenu.Opening += new System.ComponentModel.CancelEventHandler(this.primobankcontextmenu_Opening);
            // 
            // opretPrimoposteringToolStripMenuItem
            // 
            this.opretPrimoposteringToolStripMenuItem.Name = "opretPrimoposteringToolStripMenuItem";
            resources.ApplyResources(this.opretPrimoposteringToolStripMenuItem, "opretPrimoposteringToolStripMenuItem");
            this.opretPrimoposteringToolStripMenuItem.Click += new System.EventHandler(this.opretPrimoposteringToolStripMenuItem_Click);
            // 
            // opretPrimoDifferencePosteringToolStripMenuItem
            // 
            this.opretPrimoDifferencePosteringToolStripMenuItem.Name = "opretPrimoDifferencePosteringToolStripMenuItem";
            resources.ApplyResources(this.opretPrimoDifferencePosteringToolStripMenuItem, "opretPrimoDifferencePosteringToolStripMenuItem");
            this.opretPrimoDifferencePosteringToolStripMenuItem.Click += new System.EventHandler(this.opretPrimoDifferencePosteringToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // confirmbookkeppbalanceMenuItem
            // 
            this.confirmbookkeppbalanceMenuItem.Name = "confirmbookkeppbalanceMenuItem";
            resources.ApplyResources(this.confirmbookkeppbalanceMenuItem, "confirmbookkeppbalanceMenuItem");
            this.confirmbookkeppbalanceMenuItem.Click += new System.EventHandler(this.confirmbookkeppbalanceMenuItem_Click);
            // 
            // bekraeftSaldoToolStripMenuItem
            // 
            this.bekraeftSaldoToolStripMenuItem.Name = "bekraeftSaldoToolStripMenuItem";
            resources.ApplyResources(this.bekraeftSaldoToolStripMenuItem, "bekraeftSaldoToolStripMenuItem");
            this.bekraeftSaldoToolStripMenuItem.Click += new System.EventHandler(this.ConfirmSaldo_Click);
            // 
            // redigerSaldoToolStripMenuItem
            // 
            this.redigerSaldoToolStripMenuItem.Name = "redigerSaldoToolStripMenuItem";
            resources.ApplyResources(this.redigerSaldoToolStripMenuItem, "redigerSaldoToolStripMenuItem");
            this.redigerSaldoToolStripMenuItem.Click += new System.EventHandler(this.redigerSaldoToolStripMenuItem_Click);
            // 
            // primotextbanklbl
            // 
            resources.ApplyResources(this.primotextbanklbl, "primotextbanklbl");
            this.primotextbanklbl.Name = "primotextbanklbl";
            // 
            // panelControl4
            // 
            this.panelControl4.Controls.Add(this.Ultimobanklbl);
            this.panelControl4.Controls.Add(this.Ultimotxtbanklbl);
            resources.ApplyResources(this.panelControl4, "panelControl4");
            this.panelControl4.Name = "panelControl4";
            // 
            // Ultimobanklbl
            // 
            this.Ultimobanklbl.Appearance.Options.UseTextOptions = true;
            this.Ultimobanklbl.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.Ultimobanklbl, "Ultimobanklbl");
            this.Ultimobanklbl.Name = "Ultimobanklbl";
            this.Ultimobanklbl.DoubleClick += new System.EventHandler(this.UltimoBankLabel_DoubleClick);
            // 
            // Ultimotxtbanklbl
            // 
            resources.ApplyResources(this.Ultimotxtbanklbl, "Ultimotxtbanklbl");
            this.Ultimotxtbanklbl.Name = "Ultimotxtbanklbl";
            // 
            // afstemaccountsc
            // 
            this.afstemaccountsc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.afstemaccountsc, "afstemaccountsc");
            this.afstemaccountsc.Name = "afstemaccountsc";
            this.afstemaccountsc.TabStop = false;
            // 
            // afstemaccountgc
            // 
            this.afstemaccountgc.Controls.Add(this.EAgc);
            buttonImageOptions8.SvgImage = global::BankAfstemningUI.Properties.Resources.udv1;
            buttonImageOptions8.SvgImageSize = new System.Drawing.Size(16, 16);
            buttonImageOptions9.SvgImage = global::BankAfstemningUI.Properties.Resources.udv2;
            buttonImageOptions9.SvgImageSize = new System.Drawing.Size(16, 16);
            resources.ApplyResources(buttonImageOptions10, "buttonImageOptions10");
            buttonImageOptions10.SvgImageSize = new System.Drawing.Size(16, 16);
            buttonImageOptions11.SvgImage = global::BankAfstemningUI.Properties.Resources.refreshgreen;
            buttonImageOptions11.SvgImageSize = new System.Drawing.Size(16, 16);
            this.afstemaccountgc.CustomHeaderButtons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(resources.GetString("afstemaccountgc.CustomHeaderButtons"), ((bool)(resources.GetObject("afstemaccountgc.CustomHeaderButtons1"))), buttonImageOptions8, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("afstemaccountgc.CustomHeaderButtons2"))), resources.GetString("afstemaccountgc.CustomHeaderButtons3"), ((int)(resources.GetObject("afstemaccountgc.CustomHeaderButtons4"))), ((bool)(resources.GetObject("afstemaccountgc.CustomHeaderButtons5"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("afstemaccountgc.CustomHeaderButtons6"))), ((bool)(resources.GetObject("afstemaccountgc.CustomHeaderButtons7"))), ((bool)(resources.GetObject("afstemaccountgc.CustomHeaderButtons8"))), ((bool)(resources.GetObject("afstemaccountgc.CustomHeaderButtons9"))), resources.GetObject("afstemaccountgc.CustomHeaderButtons10"), ((int)(resources.GetObject("afstemaccountgc.CustomHeaderButtons11")))),
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(resources.GetString("afstemaccountgc.CustomHeaderButtons12"), ((bool)(resources.GetObject("afstemaccountgc.CustomHeaderButtons13"))), buttonImageOptions9, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("afstemaccountgc.CustomHeaderButtons14"))), resources.GetString("afstemaccountgc.CustomHeaderButtons15"), ((int)(resources.GetObject("afstemaccountgc.CustomHeaderButtons16"))), ((bool)(resources.GetObject("afstemaccountgc.CustomHeaderButtons17"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("afstemaccountgc.CustomHeaderButtons18"))), ((bool)(resources.GetObject("afstemaccountgc.CustomHeaderButtons19"))), ((bool)(resources.GetObject("afstemaccountgc.CustomHeaderButtons20"))), ((bool)(resources.GetObject("afstemaccountgc.CustomHeaderButtons21"))), resources.GetObject("afstemaccountgc.CustomHeaderButtons22"), ((int)(resources.GetObject("afstemaccountgc.CustomHeaderButtons23")))),
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(resources.GetString("afstemaccountgc.CustomHeaderButtons24"), ((bool)(resources.GetObject("afstemaccountgc.CustomHeaderButtons25"))), buttonImageOptions10, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("afstemaccountgc.CustomHeaderButtons26"))), resources.GetString("afstemaccountgc.CustomHeaderButtons27"), ((int)(resources.GetObject("afstemaccountgc.CustomHeaderButtons28"))), ((bool)(resources.GetObject("afstemaccountgc.CustomHeaderButtons29"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("afstemaccountgc.CustomHeaderButtons30"))), ((bool)(resources.GetObject("afstemaccountgc.CustomHeaderButtons31"))), ((bool)(resources.GetObject("afstemaccountgc.CustomHeaderButtons32"))), ((bool)(resources.GetObject("afstemaccountgc.CustomHeaderButtons33"))), resources.GetObject("afstemaccountgc.CustomHeaderButtons34"), ((int)(resources.GetObject("afstemaccountgc.CustomHeaderButtons35")))),
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(resources.GetString("afstemaccountgc.CustomHeaderButtons36"), ((bool)(resources.GetObject("afstemaccountgc.CustomHeaderButtons37"))), buttonImageOptions11, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("afstemaccountgc.CustomHeaderButtons38"))), resources.GetString("afstemaccountgc.CustomHeaderButtons39"), ((int)(resources.GetObject("afstemaccountgc.CustomHeaderButtons40"))), ((bool)(resources.GetObject("afstemaccountgc.CustomHeaderButtons41"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("afstemaccountgc.CustomHeaderButtons42"))), ((bool)(resources.GetObject("afstemaccountgc.CustomHeaderButtons43"))), ((bool)(resources.GetObject("afstemaccountgc.CustomHeaderButtons44"))), ((bool)(resources.GetObject("afstemaccountgc.CustomHeaderButtons45"))), resources.GetObject("afstemaccountgc.CustomHeaderButtons46"), ((int)(resources.GetObject("afstemaccountgc.CustomHeaderButtons47"))))});
            this.afstemaccountgc.CustomHeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            resources.ApplyResources(this.afstemaccountgc, "afstemaccountgc");
            this.afstemaccountgc.GroupStyle = DevExpress.Utils.GroupStyle.Light;
            this.afstemaccountgc.Name = "afstemaccountgc";
            this.afstemaccountgc.CustomButtonClick += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.groupControl1_CustomButtonClick);
            this.afstemaccountgc.CustomButtonUnchecked += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.groupControl1_CustomButtonUnchecked);
            this.afstemaccountgc.CustomButtonChecked += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.groupControl1_CustomButtonChecked);
            this.afstemaccountgc.Resize += new System.EventHandler(this.groupControl1_Resize);
            // 
            // EAgc
            // 
            resources.ApplyResources(this.EAgc, "EAgc");
            this.EAgc.MainView = this.EAgv;
            this.EAgc.MenuManager = this.ribbon;
            this.EAgc.Name = "EAgc";
            this.EAgc.ToolTipController = this.toolTipController1;
            this.EAgc.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.EAgv,
            this.gridView1});
            // 
            // EAgv
            // 
            this.EAgv.DetailHeight = 341;
            this.EAgv.GridControl = this.EAgc;
            this.EAgv.Name = "EAgv";
            this.EAgv.OptionsSelection.MultiSelect = true;
            this.EAgv.OptionsView.ShowFooter = true;
            this.EAgv.OptionsView.ShowGroupPanel = false;
            this.EAgv.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.EAgv_CustomDrawCell);
            this.EAgv.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.EAgv_PopupMenuShowing);
            this.EAgv.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.EAgv_SelectionChanged);
            this.EAgv.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.EAgv_FocusedRowChanged);
            this.EAgv.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.EAgv_CustomUnboundColumnData);
            this.EAgv.CustomRowFilter += new DevExpress.XtraGrid.Views.Base.RowFilterEventHandler(this.EAgv_CustomRowFilter);
            this.EAgv.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EAgv_KeyDown);
            this.EAgv.DoubleClick += new System.EventHandler(this.EAgv_DoubleClick);
            // 
            // gridView1
            // 
            this.gridView1.DetailHeight = 341;
            this.gridView1.GridControl = this.EAgc;
            this.gridView1.Name = "gridView1";
            // 
            // accountcontrolpnl
            // 
            this.accountcontrolpnl.Controls.Add(this.accounttitlelbl);
            this.accountcontrolpnl.Controls.Add(this.checkRemaining);
            resources.ApplyResources(this.accountcontrolpnl, "accountcontrolpnl");
            this.accountcontrolpnl.Name = "accountcontrolpnl";
            // 
            // accounttitlelbl
            // 
            this.accounttitlelbl.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("accounttitlelbl.Appearance.Font")));
            this.accounttitlelbl.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.accounttitlelbl, "accounttitlelbl");
            this.accounttitlelbl.ImageOptions.Alignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.accounttitlelbl.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.accounttitlelbl.Name = "accounttitlelbl";
            this.accounttitlelbl.Click += new System.EventHandler(this.label4_Click);
            // 
            // checkRemaining
            // 
            this.checkRemaining.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkRemaining.Appearance.Font")));
            this.checkRemaining.Appearance.Options.UseFont = true;
            this.checkRemaining.Appearance.Options.UseTextOptions = true;
            this.checkRemaining.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.checkRemaining, "checkRemaining");
            this.checkRemaining.Name = "checkRemaining";
            // 
            // afstemningribboncontorl
            // 
            this.afstemningribboncontorl.AllowMdiChildButtons = false;
            this.afstemningribboncontorl.AllowMinimizeRibbon = false;
            this.afstemningribboncontorl.ExpandCollapseItem.Id = 0;
            resources.ApplyResources(this.afstemningribboncontorl, "afstemningribboncontorl");
            this.afstemningribboncontorl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.afstemningribboncontorl.ExpandCollapseItem,
            this.barButtonItem86,
            this.barButtonItem88,
            this.barButtonItem89,
            this.autoafstembtn,
            this.BtnAfstemningOpretKladdelinje,
            this.BtnAfstemningOpdater,
            this.barButtonItem105,
            this.barButtonItem106,
            this.BtnAfstemningAutoOpretKladdelinje,
            this.bankopdaterbtn,
            this.barButtonItem113,
            this.importbankfilbtn,
            this.barButtonItem124,
            this.fromDate,
            this.toDate,
            this.barButtonItem15,
            this.barButtonItem16,
            this.acceptrptbtn2,
            this.barButtonItem6,
            this.barButtonItem18,
            this.barButtonItem20,
            this.SmartFetchChk,
            this.showreportfromAfstemBtn,
            this.afstembtn,
            this.barStaticItem2,
            this.importbtn});
            this.afstemningribboncontorl.MaxItemId = 141;
            this.afstemningribboncontorl.Name = "afstemningribboncontorl";
            this.afstemningribboncontorl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPage3});
            this.afstemningribboncontorl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemDateEdit5,
            this.repositoryItemDateEdit6,
            this.repositoryItemPopupContainerEdit1});
            this.afstemningribboncontorl.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.afstemningribboncontorl.ShowPageHeadersInFormCaption = DevExpress.Utils.DefaultBoolean.False;
            this.afstemningribboncontorl.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.Show;
            this.afstemningribboncontorl.ShowQatLocationSelector = false;
            this.afstemningribboncontorl.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
            // 
            // barButtonItem86
            // 
            resources.ApplyResources(this.barButtonItem86, "barButtonItem86");
            this.barButtonItem86.Id = 10;
            this.barButtonItem86.ImageOptions.SvgImage = global::BankAfstemningUI.Properties.Resources.Addcount11;
            this.barButtonItem86.Name = "barButtonItem86";
            // 
            // barButtonItem88
            // 
            resources.ApplyResources(this.barButtonItem88, "barButtonItem88");
            this.barButtonItem88.Id = 12;
            this.barButtonItem88.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem88.ImageOptions.SvgImage")));
            this.barButtonItem88.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F9);
            this.barButtonItem88.Name = "barButtonItem88";
            this.barButtonItem88.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnAfstemningAfstem_ItemClick);
            // 
            // barButtonItem89
            // 
            this.barButtonItem89.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.barButtonItem89, "barButtonItem89");
            this.barButtonItem89.DropDownControl = this.fortrydafstempm;
            this.barButtonItem89.Id = 13;
            this.barButtonItem89.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem89.ImageOptions.SvgImage")));
            this.barButtonItem89.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F10);
            this.barButtonItem89.Name = "barButtonItem89";
            this.barButtonItem89.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnAfstemningFortrydAfstem_ItemClick);
            // 
            // fortrydafstempm
            // 
            this.fortrydafstempm.ItemLinks.Add(this.barButtonItem47);
            this.fortrydafstempm.ItemLinks.Add(this.barButtonItem48);
            this.fortrydafstempm.ItemLinks.Add(this.barButtonItem54);
            this.fortrydafstempm.Name = "fortrydafstempm";
            this.fortrydafstempm.Ribbon = this.ribbon;
            // 
            // autoafstembtn
            // 
            this.autoafstembtn.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.autoafstembtn, "autoafstembtn");
            this.autoafstembtn.DropDownControl = this.afstempm;
            this.autoafstembtn.Id = 14;
            this.autoafstembtn.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("autoafstembtn.ImageOptions.SvgImage")));
            this.autoafstembtn.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F12);
            this.autoafstembtn.Name = "autoafstembtn";
            this.autoafstembtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnAfstemningAutoAfstem_ItemClick);
            // 
            // afstempm
            // 
            this.afstempm.ItemLinks.Add(this.barButtonItem26);
            this.afstempm.ItemLinks.Add(this.barButtonItem22);
            this.afstempm.ItemLinks.Add(this.barButtonItem41);
            this.afstempm.ItemLinks.Add(this.allbankupdatepmi, true);
            this.afstempm.Name = "afstempm";
            this.afstempm.Ribbon = this.ribbon;
            // 
            // BtnAfstemningOpretKladdelinje
            // 
            resources.ApplyResources(this.BtnAfstemningOpretKladdelinje, "BtnAfstemningOpretKladdelinje");
            this.BtnAfstemningOpretKladdelinje.Id = 15;
            this.BtnAfstemningOpretKladdelinje.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("BtnAfstemningOpretKladdelinje.ImageOptions.SvgImage")));
            this.BtnAfstemningOpretKladdelinje.Name = "BtnAfstemningOpretKladdelinje";
            this.BtnAfstemningOpretKladdelinje.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnAfstemningOpretKladdelinje_ItemClick);
            // 
            // BtnAfstemningOpdater
            // 
            resources.ApplyResources(this.BtnAfstemningOpdater, "BtnAfstemningOpdater");
            this.BtnAfstemningOpdater.Id = 24;
            this.BtnAfstemningOpdater.ImageOptions.SvgImage = global::BankAfstemningUI.Properties.Resources.refreshgreen;
            this.BtnAfstemningOpdater.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F5);
            this.BtnAfstemningOpdater.Name = "BtnAfstemningOpdater";
            this.BtnAfstemningOpdater.ShowItemShortcut = DevExpress.Utils.DefaultBoolean.True;
            this.BtnAfstemningOpdater.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnAfstemningOpdater_ItemClick_1);
            // 
            // barButtonItem105
            // 
            resources.ApplyResources(this.barButtonItem105, "barButtonItem105");
            this.barButtonItem105.Id = 60;
            this.barButtonItem105.Name = "barButtonItem105";
            // 
            // barButtonItem106
            // 
            resources.ApplyResources(this.barButtonItem106, "barButtonItem106");
            this.barButtonItem106.Id = 61;
            this.barButtonItem106.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem106.ImageOptions.SvgImage")));
            this.barButtonItem106.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F11);
            this.barButtonItem106.Name = "barButtonItem106";
            this.barButtonItem106.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CancelAllButton_ItemClick);
            // 
            // BtnAfstemningAutoOpretKladdelinje
            // 
            this.BtnAfstemningAutoOpretKladdelinje.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.BtnAfstemningAutoOpretKladdelinje, "BtnAfstemningAutoOpretKladdelinje");
            this.BtnAfstemningAutoOpretKladdelinje.DropDownControl = this.autoreglerpm;
            this.BtnAfstemningAutoOpretKladdelinje.Id = 68;
            this.BtnAfstemningAutoOpretKladdelinje.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("BtnAfstemningAutoOpretKladdelinje.ImageOptions.SvgImage")));
            this.BtnAfstemningAutoOpretKladdelinje.Name = "BtnAfstemningAutoOpretKladdelinje";
            this.BtnAfstemningAutoOpretKladdelinje.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem10_ItemClick_1);
            // 
            // autoreglerpm
            // 
            this.autoreglerpm.ItemLinks.Add(this.barButtonItem26);
            this.autoreglerpm.ItemLinks.Add(this.barButtonItem22);
            this.autoreglerpm.ItemLinks.Add(this.barButtonItem41);
            this.autoreglerpm.ItemLinks.Add(this.allbankupdatepmi, true);
            this.autoreglerpm.Name = "autoreglerpm";
            this.autoreglerpm.Ribbon = this.ribbon;
            // 
            // bankopdaterbtn
            // 
            this.bankopdaterbtn.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.bankopdaterbtn, "bankopdaterbtn");
            this.bankopdaterbtn.DropDownControl = this.bankopdaterpm;
            this.bankopdaterbtn.Id = 76;
            this.bankopdaterbtn.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bankopdaterbtn.ImageOptions.SvgImage")));
            this.bankopdaterbtn.Name = "bankopdaterbtn";
            this.bankopdaterbtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem19_ItemClick);
            // 
            // bankopdaterpm
            // 
            this.bankopdaterpm.ItemLinks.Add(this.barButtonItem26);
            this.bankopdaterpm.ItemLinks.Add(this.barButtonItem22);
            this.bankopdaterpm.ItemLinks.Add(this.barButtonItem41);
            this.bankopdaterpm.ItemLinks.Add(this.allbankupdatepmi, true);
            this.bankopdaterpm.Name = "bankopdaterpm";
            this.bankopdaterpm.Ribbon = this.ribbon;
            // 
            // barButtonItem113
            // 
            resources.ApplyResources(this.barButtonItem113, "barButtonItem113");
            this.barButtonItem113.Id = 88;
            this.barButtonItem113.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem113.ImageOptions.SvgImage")));
            this.barButtonItem113.Name = "barButtonItem113";
            this.barButtonItem113.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem113_ItemClick);
            // 
            // importbankfilbtn
            // 
            resources.ApplyResources(this.importbankfilbtn, "importbankfilbtn");
            this.importbankfilbtn.Id = 98;
            this.importbankfilbtn.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("importbankfilbtn.ImageOptions.SvgImage")));
            this.importbankfilbtn.Name = "importbankfilbtn";
            this.importbankfilbtn.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.importbankfilbtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.importbankfilbtn_ItemClick);
            // 
            // barButtonItem124
            // 
            resources.ApplyResources(this.barButtonItem124, "barButtonItem124");
            this.barButtonItem124.Id = 103;
            this.barButtonItem124.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem124.ImageOptions.SvgImage")));
            this.barButtonItem124.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F3);
            this.barButtonItem124.Name = "barButtonItem124";
            this.barButtonItem124.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem30_ItemClick);
            // 
            // fromDate
            // 
            resources.ApplyResources(this.fromDate, "fromDate");
            this.fromDate.Edit = this.repositoryItemDateEdit5;
            this.fromDate.Id = 124;
            this.fromDate.Name = "fromDate";
            this.fromDate.EditValueChanged += new System.EventHandler(this.fromDate_EditValueChanged);
            // 
            // repositoryItemDateEdit5
            // 
            resources.ApplyResources(this.repositoryItemDateEdit5, "repositoryItemDateEdit5");
            this.repositoryItemDateEdit5.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemDateEdit5.Buttons"))))});
            this.repositoryItemDateEdit5.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemDateEdit5.CalendarTimeProperties.Buttons"))))});
            this.repositoryItemDateEdit5.MaskSettings.Set("mask", "d");
            this.repositoryItemDateEdit5.Name = "repositoryItemDateEdit5";
            // 
            // toDate
            // 
            resources.ApplyResources(this.toDate, "toDate");
            this.toDate.Edit = this.repositoryItemDateEdit6;
            this.toDate.Id = 125;
            this.toDate.Name = "toDate";
            this.toDate.EditValueChanged += new System.EventHandler(this.fromDate_EditValueChanged);
            // 
            // repositoryItemDateEdit6
            // 
            resources.ApplyResources(this.repositoryItemDateEdit6, "repositoryItemDateEdit6");
            this.repositoryItemDateEdit6.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemDateEdit6.Buttons"))))});
            this.repositoryItemDateEdit6.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemDateEdit6.CalendarTimeProperties.Buttons"))))});
            this.repositoryItemDateEdit6.Name = "repositoryItemDateEdit6";
            // 
            // barButtonItem15
            // 
            resources.ApplyResources(this.barButtonItem15, "barButtonItem15");
            this.barButtonItem15.Id = 126;
            this.barButtonItem15.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem15.ImageOptions.SvgImage")));
            this.barButtonItem15.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F2);
            this.barButtonItem15.Name = "barButtonItem15";
            this.barButtonItem15.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem15_ItemClick_1);
            // 
            // barButtonItem16
            // 
            resources.ApplyResources(this.barButtonItem16, "barButtonItem16");
            this.barButtonItem16.Id = 127;
            this.barButtonItem16.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem16.ImageOptions.SvgImage")));
            this.barButtonItem16.Name = "barButtonItem16";
            this.barButtonItem16.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem16_ItemClick_2);
            // 
            // acceptrptbtn2
            // 
            this.acceptrptbtn2.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.acceptrptbtn2, "acceptrptbtn2");
            this.acceptrptbtn2.DropDownControl = this.godkendafstemning;
            this.acceptrptbtn2.Id = 128;
            this.acceptrptbtn2.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("acceptrptbtn2.ImageOptions.SvgImage")));
            this.acceptrptbtn2.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F4);
            this.acceptrptbtn2.Name = "acceptrptbtn2";
            this.acceptrptbtn2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem17_ItemClick);
            // 
            // godkendafstemning
            // 
            this.godkendafstemning.ItemLinks.Add(this.barButtonItem38);
            this.godkendafstemning.ItemLinks.Add(this.barButtonItem40);
            this.godkendafstemning.ItemLinks.Add(this.godkendallmnoteafstemmnu);
            this.godkendafstemning.ItemLinks.Add(this.godkendallunoteafstemmnu);
            this.godkendafstemning.Name = "godkendafstemning";
            this.godkendafstemning.Ribbon = this.ribbon;
            // 
            // barButtonItem6
            // 
            resources.ApplyResources(this.barButtonItem6, "barButtonItem6");
            this.barButtonItem6.Id = 131;
            this.barButtonItem6.Name = "barButtonItem6";
            // 
            // barButtonItem18
            // 
            resources.ApplyResources(this.barButtonItem18, "barButtonItem18");
            this.barButtonItem18.Id = 132;
            this.barButtonItem18.Name = "barButtonItem18";
            // 
            // barButtonItem20
            // 
            resources.ApplyResources(this.barButtonItem20, "barButtonItem20");
            this.barButtonItem20.Id = 133;
            this.barButtonItem20.Name = "barButtonItem20";
            // 
            // SmartFetchChk
            // 
            this.SmartFetchChk.BindableChecked = true;
            resources.ApplyResources(this.SmartFetchChk, "SmartFetchChk");
            this.SmartFetchChk.Checked = true;
            this.SmartFetchChk.Id = 135;
            this.SmartFetchChk.Name = "SmartFetchChk";
            // 
            // showreportfromAfstemBtn
            // 
            resources.ApplyResources(this.showreportfromAfstemBtn, "showreportfromAfstemBtn");
            this.showreportfromAfstemBtn.Id = 136;
            this.showreportfromAfstemBtn.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F8);
            this.showreportfromAfstemBtn.Name = "showreportfromAfstemBtn";
            this.showreportfromAfstemBtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.showreportfromAfstemBtn_ItemClick);
            // 
            // afstembtn
            // 
            resources.ApplyResources(this.afstembtn, "afstembtn");
            this.afstembtn.Id = 137;
            this.afstembtn.ImageOptions.SvgImage = global::BankAfstemningUI.Properties.Resources.udv3;
            this.afstembtn.Name = "afstembtn";
            this.afstembtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.afstembtn_ItemClick);
            // 
            // barStaticItem2
            // 
            this.barStaticItem2.Id = 139;
            this.barStaticItem2.Name = "barStaticItem2";
            // 
            // importbtn
            // 
            resources.ApplyResources(this.importbtn, "importbtn");
            this.importbtn.Id = 140;
            this.importbtn.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("importbtn.ImageOptions.LargeImage")));
            this.importbtn.Name = "importbtn";
            this.importbtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.importbtn_ItemClick);
            // 
            // ribbonPage3
            // 
            this.ribbonPage3.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup12,
            this.ribbonPageGroup9,
            this.Afstemrpg,
            this.ribbonPageGroup13,
            this.bogforrpg});
            this.ribbonPage3.Name = "ribbonPage3";
            resources.ApplyResources(this.ribbonPage3, "ribbonPage3");
            // 
            // ribbonPageGroup12
            // 
            this.ribbonPageGroup12.ItemLinks.Add(this.barButtonItem15);
            this.ribbonPageGroup12.ItemLinks.Add(this.barButtonItem16);
            this.ribbonPageGroup12.ItemLinks.Add(this.barButtonItem113);
            this.ribbonPageGroup12.Name = "ribbonPageGroup12";
            resources.ApplyResources(this.ribbonPageGroup12, "ribbonPageGroup12");
            this.ribbonPageGroup12.CaptionButtonClick += new DevExpress.XtraBars.Ribbon.RibbonPageGroupEventHandler(this.ribbonPageGroup12_CaptionButtonClick);
            // 
            // ribbonPageGroup9
            // 
            this.ribbonPageGroup9.ItemLinks.Add(this.fromDate);
            this.ribbonPageGroup9.ItemLinks.Add(this.toDate);
            this.ribbonPageGroup9.ItemLinks.Add(this.SmartFetchChk);
            this.ribbonPageGroup9.ItemLinks.Add(this.BtnAfstemningOpdater);
            this.ribbonPageGroup9.ItemLinks.Add(this.importbtn);
            this.ribbonPageGroup9.ItemLinks.Add(this.bankopdaterbtn);
            this.ribbonPageGroup9.ItemLinks.Add(this.importbankfilbtn);
            this.ribbonPageGroup9.Name = "ribbonPageGroup9";
            resources.ApplyResources(this.ribbonPageGroup9, "ribbonPageGroup9");
            this.ribbonPageGroup9.CaptionButtonClick += new DevExpress.XtraBars.Ribbon.RibbonPageGroupEventHandler(this.ribbonPageGroup9_CaptionButtonClick);
            // 
            // Afstemrpg
            // 
            this.Afstemrpg.ItemLinks.Add(this.barButtonItem88, true);
            this.Afstemrpg.ItemLinks.Add(this.barButtonItem89);
            this.Afstemrpg.ItemLinks.Add(this.autoafstembtn);
            this.Afstemrpg.ItemLinks.Add(this.barStaticItem2, true);
            this.Afstemrpg.ItemLinks.Add(this.acceptrptbtn2);
            this.Afstemrpg.ItemLinks.Add(this.afstembtn);
            this.Afstemrpg.ItemLinks.Add(this.showreportfromAfstemBtn);
            this.Afstemrpg.Name = "Afstemrpg";
            resources.ApplyResources(this.Afstemrpg, "Afstemrpg");
            // 
            // ribbonPageGroup13
            // 
            this.ribbonPageGroup13.ItemLinks.Add(this.barButtonItem124);
            this.ribbonPageGroup13.Name = "ribbonPageGroup13";
            resources.ApplyResources(this.ribbonPageGroup13, "ribbonPageGroup13");
            // 
            // bogforrpg
            // 
            this.bogforrpg.ItemLinks.Add(this.BtnAfstemningOpretKladdelinje);
            this.bogforrpg.ItemLinks.Add(this.BtnAfstemningAutoOpretKladdelinje);
            this.bogforrpg.Name = "bogforrpg";
            resources.ApplyResources(this.bogforrpg, "bogforrpg");
            // 
            // repositoryItemPopupContainerEdit1
            // 
            resources.ApplyResources(this.repositoryItemPopupContainerEdit1, "repositoryItemPopupContainerEdit1");
            this.repositoryItemPopupContainerEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemPopupContainerEdit1.Buttons"))))});
            this.repositoryItemPopupContainerEdit1.Name = "repositoryItemPopupContainerEdit1";
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Manager = null;
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Manager = null;
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Manager = null;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Manager = null;
            // 
            // dockPanel2_Container
            // 
            this.dockPanel2_Container.Controls.Add(this.leftpanel);
            resources.ApplyResources(this.dockPanel2_Container, "dockPanel2_Container");
            this.dockPanel2_Container.Name = "dockPanel2_Container";
            // 
            // leftpanel
            // 
            this.leftpanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.leftpanel.Controls.Add(this.leftpaneltop);
            this.leftpanel.Controls.Add(this.panelControl14);
            resources.ApplyResources(this.leftpanel, "leftpanel");
            this.leftpanel.Name = "leftpanel";
            // 
            // leftpaneltop
            // 
            this.leftpaneltop.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.leftpaneltop.Controls.Add(this.BtnFaq);
            this.leftpaneltop.Controls.Add(this.BtnOpsaetning);
            this.leftpaneltop.Controls.Add(this.brugername);
            this.leftpaneltop.Controls.Add(this.separatorControl2);
            this.leftpaneltop.Controls.Add(this.tabButtonUc4);
            this.leftpaneltop.Controls.Add(this.tabButtonUc3);
            this.leftpaneltop.Controls.Add(this.BtnKonti);
            this.leftpaneltop.Controls.Add(this.tabButtonUc1);
            resources.ApplyResources(this.leftpaneltop, "leftpaneltop");
            this.leftpaneltop.Name = "leftpaneltop";
            // 
            // separatorControl2
            // 
            resources.ApplyResources(this.separatorControl2, "separatorControl2");
            this.separatorControl2.Name = "separatorControl2";
            // 
            // panelControl14
            // 
            this.panelControl14.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl14.Controls.Add(this.supportbtn);
            resources.ApplyResources(this.panelControl14, "panelControl14");
            this.panelControl14.Name = "panelControl14";
            // 
            // dockPanel1_Container
            // 
            resources.ApplyResources(this.dockPanel1_Container, "dockPanel1_Container");
            this.dockPanel1_Container.Name = "dockPanel1_Container";
            // 
            // mainpanel
            // 
            resources.ApplyResources(this.mainpanel, "mainpanel");
            this.mainpanel.Name = "mainpanel";
            // 
            // kontitp
            // 
            resources.ApplyResources(this.kontitp, "kontitp");
            this.kontitp.Name = "kontitp";
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControl1);
            this.barManager1.DockControls.Add(this.barDockControl2);
            this.barManager1.DockControls.Add(this.barDockControl3);
            this.barManager1.DockControls.Add(this.barDockControl4);
            this.barManager1.DockManager = this.dockManager1;
            this.barManager1.Form = this;
            // 
            // barDockControl1
            // 
            this.barDockControl1.CausesValidation = false;
            resources.ApplyResources(this.barDockControl1, "barDockControl1");
            this.barDockControl1.Manager = this.barManager1;
            // 
            // barDockControl2
            // 
            this.barDockControl2.CausesValidation = false;
            resources.ApplyResources(this.barDockControl2, "barDockControl2");
            this.barDockControl2.Manager = this.barManager1;
            // 
            // barDockControl3
            // 
            this.barDockControl3.CausesValidation = false;
            resources.ApplyResources(this.barDockControl3, "barDockControl3");
            this.barDockControl3.Manager = this.barManager1;
            // 
            // barDockControl4
            // 
            this.barDockControl4.CausesValidation = false;
            resources.ApplyResources(this.barDockControl4, "barDockControl4");
            this.barDockControl4.Manager = this.barManager1;
            // 
            // dockManager1
            // 
            this.dockManager1.Form = this;
            this.dockManager1.HiddenPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.detailsdpnl,
            this.kontaktinfopnl});
            this.dockManager1.MenuManager = this.barManager1;
            this.dockManager1.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.dockPanel});
            this.dockManager1.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.StatusBar",
            "System.Windows.Forms.MenuStrip",
            "System.Windows.Forms.StatusStrip",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl",
            "DevExpress.XtraBars.Navigation.OfficeNavigationBar",
            "DevExpress.XtraBars.Navigation.TileNavPane",
            "DevExpress.XtraBars.TabFormControl",
            "DevExpress.XtraBars.FluentDesignSystem.FluentDesignFormControl",
            "DevExpress.XtraBars.ToolbarForm.ToolbarFormControl"});
            // 
            // detailsdpnl
            // 
            this.detailsdpnl.Controls.Add(this.controlContainer2);
            this.detailsdpnl.Dock = DevExpress.XtraBars.Docking.DockingStyle.Bottom;
            this.detailsdpnl.ID = new System.Guid("39631b9f-e515-4145-9e9e-4f541316d931");
            resources.ApplyResources(this.detailsdpnl, "detailsdpnl");
            this.detailsdpnl.Name = "detailsdpnl";
            this.detailsdpnl.Options.AllowDockAsTabbedDocument = false;
            this.detailsdpnl.Options.AllowDockFill = false;
            this.detailsdpnl.Options.AllowDockLeft = false;
            this.detailsdpnl.Options.AllowDockRight = false;
            this.detailsdpnl.Options.AllowDockTop = false;
            this.detailsdpnl.Options.AllowFloating = false;
            this.detailsdpnl.Options.FloatOnDblClick = false;
            this.detailsdpnl.Options.ShowCloseButton = false;
            this.detailsdpnl.Options.ShowMaximizeButton = false;
            this.detailsdpnl.Options.ShowMinimizeButton = false;
            this.detailsdpnl.OriginalSize = new System.Drawing.Size(200, 116);
            this.detailsdpnl.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Bottom;
            this.detailsdpnl.SavedIndex = 2;
            this.detailsdpnl.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            // 
            // controlContainer2
            // 
            this.controlContainer2.Controls.Add(this.detailpnl);
            resources.ApplyResources(this.controlContainer2, "controlContainer2");
            this.controlContainer2.Name = "controlContainer2";
            // 
            // detailpnl
            // 
            resources.ApplyResources(this.detailpnl, "detailpnl");
            this.detailpnl.Name = "detailpnl";
            // 
            // kontaktinfopnl
            // 
            this.kontaktinfopnl.Controls.Add(this.controlContainer1);
            this.kontaktinfopnl.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.kontaktinfopnl.ID = new System.Guid("1c17bb4d-c706-4605-85c0-3fa58f244667");
            resources.ApplyResources(this.kontaktinfopnl, "kontaktinfopnl");
            this.kontaktinfopnl.Name = "kontaktinfopnl";
            this.kontaktinfopnl.Options.AllowDockAsTabbedDocument = false;
            this.kontaktinfopnl.Options.AllowDockBottom = false;
            this.kontaktinfopnl.Options.AllowDockFill = false;
            this.kontaktinfopnl.Options.AllowDockLeft = false;
            this.kontaktinfopnl.Options.AllowDockTop = false;
            this.kontaktinfopnl.Options.FloatOnDblClick = false;
            this.kontaktinfopnl.Options.ShowCloseButton = false;
            this.kontaktinfopnl.Options.ShowMaximizeButton = false;
            this.kontaktinfopnl.OriginalSize = new System.Drawing.Size(270, 200);
            this.kontaktinfopnl.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.kontaktinfopnl.SavedIndex = 0;
            this.kontaktinfopnl.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            this.kontaktinfopnl.VisibilityChanged += new DevExpress.XtraBars.Docking.VisibilityChangedEventHandler(this.kontaktinfopnl_VisibilityChanged);
            // 
            // controlContainer1
            // 
            resources.ApplyResources(this.controlContainer1, "controlContainer1");
            this.controlContainer1.Controls.Add(this.rightPanel);
            this.controlContainer1.Name = "controlContainer1";
            // 
            // rightPanel
            // 
            this.rightPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.rightPanel, "rightPanel");
            this.rightPanel.Name = "rightPanel";
            // 
            // dockPanel
            // 
            this.dockPanel.Controls.Add(this.dockPanel2_Container);
            this.dockPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.dockPanel.ID = new System.Guid("908702bf-56f5-4daa-a185-55edc695c57f");
            resources.ApplyResources(this.dockPanel, "dockPanel");
            this.dockPanel.Name = "dockPanel";
            this.dockPanel.Options.AllowDockAsTabbedDocument = false;
            this.dockPanel.Options.AllowDockBottom = false;
            this.dockPanel.Options.AllowDockFill = false;
            this.dockPanel.Options.AllowDockRight = false;
            this.dockPanel.Options.AllowDockTop = false;
            this.dockPanel.Options.AllowFloating = false;
            this.dockPanel.Options.FloatOnDblClick = false;
            this.dockPanel.Options.ShowCloseButton = false;
            this.dockPanel.Options.ShowMaximizeButton = false;
            this.dockPanel.OriginalSize = new System.Drawing.Size(200, 200);
            // 
            // velkomsttp
            // 
            resources.ApplyResources(this.velkomsttp, "velkomsttp");
            this.velkomsttp.Name = "velkomsttp";
            // 
            // pagestc
            // 
            resources.ApplyResources(this.pagestc, "pagestc");
            this.pagestc.Name = "pagestc";
            this.pagestc.SelectedTabPage = this.velkomsttp;
            this.pagestc.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.velkomsttp,
            this.kontitp,
            this.afstemtp,
            this.afstemraptp,
            this.usersettingstp,
            this.systemsettingstp,
            this.faqtp});
            this.pagestc.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler(this.Pagestc_SelectedPageChanging);
            // 
            // afstemraptp
            // 
            resources.ApplyResources(this.afstemraptp, "afstemraptp");
            this.afstemraptp.Name = "afstemraptp";
            // 
            // usersettingstp
            // 
            resources.ApplyResources(this.usersettingstp, "usersettingstp");
            this.usersettingstp.Name = "usersettingstp";
            // 
            // systemsettingstp
            // 
            resources.ApplyResources(this.systemsettingstp, "systemsettingstp");
            this.systemsettingstp.Name = "systemsettingstp";
            // 
            // faqtp
            // 
            this.faqtp.Name = "faqtp";
            resources.ApplyResources(this.faqtp, "faqtp");
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // barButtonItem3
            // 
            this.barButtonItem3.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
            this.barButtonItem3.Id = 39;
            this.barButtonItem3.Name = "barButtonItem3";
            // 
            // statustimer
            // 
            this.statustimer.Interval = 4000;
            this.statustimer.Tick += new System.EventHandler(this.statustimer_Tick);
            // 
            // workspaceManager1
            // 
            this.workspaceManager1.TargetControl = this;
            this.workspaceManager1.TransitionType = pushTransition1;
            // 
            // startupTimer
            // 
            this.startupTimer.Interval = 1000;
            this.startupTimer.Tick += new System.EventHandler(this.startupTimer_Tick);
            // 
            // barHeaderItem1
            // 
            this.barHeaderItem1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("barHeaderItem1.Appearance.Font")));
            this.barHeaderItem1.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.barHeaderItem1, "barHeaderItem1");
            this.barHeaderItem1.Id = 86;
            this.barHeaderItem1.Name = "barHeaderItem1";
            // 
            // openFileDialog1
            // 
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            this.openFileDialog1.RestoreDirectory = true;
            // 
            // dockPanel1
            // 
            this.dockPanel1.Controls.Add(this.dockPanel1_Container);
            this.dockPanel1.Dock = DevExpress.XtraBars.Docking.DockingStyle.Float;
            this.dockPanel1.ID = new System.Guid("7e0b3eb9-568f-44dc-afe0-b98a298d0582");
            resources.ApplyResources(this.dockPanel1, "dockPanel1");
            this.dockPanel1.Name = "dockPanel1";
            this.dockPanel1.OriginalSize = new System.Drawing.Size(200, 200);
            // 
            // supportuctimer
            // 
            this.supportuctimer.Interval = 5000;
            this.supportuctimer.Tick += new System.EventHandler(this.supportuctimer_Tick);
            // 
            // accountselecttimer
            // 
            this.accountselecttimer.Interval = 600;
            this.accountselecttimer.Tick += new System.EventHandler(this.accountselecttimer_Tick);
            // 
            // infotimer
            // 
            this.infotimer.Interval = 60000;
            this.infotimer.Tick += new System.EventHandler(this.infotimer_Tick);
            // 
            // contactinfotimer
            // 
            this.contactinfotimer.Interval = 600;
            this.contactinfotimer.Tick += new System.EventHandler(this.contactinfotimer_Tick);
            // 
            // syncStatusTimer
            // 
            this.syncStatusTimer.Interval = 4000;
            this.syncStatusTimer.Tick += new System.EventHandler(this.syncStatusTimer_Tick);
            // 
            // dockpanelresizer
            // 
            this.dockpanelresizer.Interval = 1000;
            this.dockpanelresizer.Tick += new System.EventHandler(this.dockpanelresizer_Tick);
            // 
            // detailtimer
            // 
            this.detailtimer.Interval = 600;
            this.detailtimer.Tick += new System.EventHandler(this.detailtimer_Tick);
            // 
            // progresspanel
            // 
            this.progresspanel.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.progresspanel, "progresspanel");
            this.progresspanel.Name = "progresspanel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.Controls.Add(this.progressPanel1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // progressPanel1
            // 
            this.progressPanel1.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.progressPanel1.Appearance.Options.UseBackColor = true;
            this.progressPanel1.AppearanceCaption.Font = ((System.Drawing.Font)(resources.GetObject("resource.Font1")));
            this.progressPanel1.AppearanceCaption.Options.UseFont = true;
            this.progressPanel1.AppearanceDescription.Font = ((System.Drawing.Font)(resources.GetObject("resource.Font2")));
            this.progressPanel1.AppearanceDescription.Options.UseFont = true;
            resources.ApplyResources(this.progressPanel1, "progressPanel1");
            this.progressPanel1.ImageHorzOffset = 20;
            this.progressPanel1.Name = "progressPanel1";
            // 
            // UpdateEaAccountListTimer
            // 
            this.UpdateEaAccountListTimer.Interval = 600;
            this.UpdateEaAccountListTimer.Tick += new System.EventHandler(this.UpdateEaAccountListTimer_Tick);
            // 
            // BtnKontiGemAendringer
            // 
            resources.ApplyResources(this.BtnKontiGemAendringer, "BtnKontiGemAendringer");
            this.BtnKontiGemAendringer.Id = 11;
            this.BtnKontiGemAendringer.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("BtnKontiGemAendringer.ImageOptions.SvgImage")));
            this.BtnKontiGemAendringer.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F9);
            this.BtnKontiGemAendringer.Name = "BtnKontiGemAendringer";
            // 
            // barDockControl5
            // 
            this.barDockControl5.CausesValidation = false;
            resources.ApplyResources(this.barDockControl5, "barDockControl5");
            this.barDockControl5.Manager = null;
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.progresspanel);
            this.Controls.Add(this.pagestc);
            this.Controls.Add(this.mainpanel);
            this.Controls.Add(this.dockPanel);
            this.Controls.Add(this.ribbonStatusBar);
            this.Controls.Add(this.ribbon);
            this.Controls.Add(this.barDockControl5);
            this.Controls.Add(this.barDockControl3);
            this.Controls.Add(this.barDockControl4);
            this.Controls.Add(this.barDockControl2);
            this.Controls.Add(this.barDockControl1);
            this.HelpButton = true;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("MainForm.IconOptions.Icon")));
            this.Name = "MainForm";
            this.Ribbon = this.ribbon;
            this.StatusBar = this.ribbonStatusBar;
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.MainForm_HelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.MainForm_HelpRequested);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.Matchgv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExternalTransgc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExternalTransgv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.finposgv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BankTransgc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BankTransgv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit3.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit4.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.defaultBarAndDockingController1.Controller)).EndInit();
            this.afstemtp.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.afstemgroupcontrol)).EndInit();
            this.afstemgroupcontrol.ResumeLayout(false);
            this.afstemgroupcontrol.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.externalgc)).EndInit();
            this.externalgc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            this.panelControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.banktranslistgc)).EndInit();
            this.banktranslistgc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl5)).EndInit();
            this.panelControl5.ResumeLayout(false);
            this.panelControl5.PerformLayout();
            this.primobankcontextmenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).EndInit();
            this.panelControl4.ResumeLayout(false);
            this.panelControl4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.afstemaccountgc)).EndInit();
            this.afstemaccountgc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.EAgc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EAgv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.accountcontrolpnl)).EndInit();
            this.accountcontrolpnl.ResumeLayout(false);
            this.accountcontrolpnl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.afstemningribboncontorl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fortrydafstempm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.afstempm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.autoreglerpm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bankopdaterpm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit5.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit6.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.godkendafstemning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).EndInit();
            this.dockPanel2_Container.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.leftpanel)).EndInit();
            this.leftpanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.leftpaneltop)).EndInit();
            this.leftpaneltop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.separatorControl2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl14)).EndInit();
            this.panelControl14.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mainpanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).EndInit();
            this.detailsdpnl.ResumeLayout(false);
            this.controlContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.detailpnl)).EndInit();
            this.kontaktinfopnl.ResumeLayout(false);
            this.controlContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rightPanel)).EndInit();
            this.dockPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pagestc)).EndInit();
            this.pagestc.ResumeLayout(false);
            this.dockPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.progresspanel)).EndInit();
            this.progresspanel.ResumeLayout(false);
            this.progresspanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
