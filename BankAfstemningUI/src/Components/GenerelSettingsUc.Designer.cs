namespace BankAfstemningUI.Components
{
    partial class GenerelSettingsUc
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenerelSettingsUc));
            this.scrollpnl = new DevExpress.XtraEditors.XtraScrollableControl();
            this.notergc = new DevExpress.XtraEditors.GroupControl();
            this.notetypelbl = new DevExpress.XtraEditors.LabelControl();
            this.notetypecbe = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.likvidnotetypelbl = new DevExpress.XtraEditors.LabelControl();
            this.likvidnotetypecbe = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.afstemtekstlbl = new DevExpress.XtraEditors.LabelControl();
            this.afstemtekstedt = new DevExpress.XtraEditors.TextEdit();
            this.tilbagefortekstlbl = new DevExpress.XtraEditors.LabelControl();
            this.tilbagefortekstedt = new DevExpress.XtraEditors.TextEdit();
            this.ikkeafstemtekstlbl = new DevExpress.XtraEditors.LabelControl();
            this.ikkeafstemtekstedt = new DevExpress.XtraEditors.TextEdit();
            this.accepttekstlbl = new DevExpress.XtraEditors.LabelControl();
            this.accepttekstedt = new DevExpress.XtraEditors.TextEdit();
            this.bilagsaliaslbl = new DevExpress.XtraEditors.LabelControl();
            this.bilagsaliasedt = new DevExpress.XtraEditors.TextEdit();
            this.bilagsautoaliaslbl = new DevExpress.XtraEditors.LabelControl();
            this.bilagsautoaliasedt = new DevExpress.XtraEditors.TextEdit();
            this.standardmaillbl = new DevExpress.XtraEditors.LabelControl();
            this.standardmailedt = new DevExpress.XtraEditors.TextEdit();
            this.afstemmetodelbl = new DevExpress.XtraEditors.LabelControl();
            this.afstemmetodecbe = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.afstemmetodedataedt = new DevExpress.XtraEditors.TextEdit();
            this.datogc = new DevExpress.XtraEditors.GroupControl();
            this.fradatolbl = new DevExpress.XtraEditors.LabelControl();
            this.fradatoedt = new DevExpress.XtraEditors.TextEdit();
            this.fradatoinfolbl = new DevExpress.XtraEditors.LabelControl();
            this.basedatolbl = new DevExpress.XtraEditors.LabelControl();
            this.basedatoedt = new DevExpress.XtraEditors.TextEdit();
            this.basedatoinfolbl = new DevExpress.XtraEditors.LabelControl();
            this.tildatolbl = new DevExpress.XtraEditors.LabelControl();
            this.tildatoedt = new DevExpress.XtraEditors.TextEdit();
            this.tildatoinfolbl = new DevExpress.XtraEditors.LabelControl();
            this.filergc = new DevExpress.XtraEditors.GroupControl();
            this.manualpathlbl = new DevExpress.XtraEditors.LabelControl();
            this.manualpathedt = new DevExpress.XtraEditors.TextEdit();
            this.backuptypelbl = new DevExpress.XtraEditors.LabelControl();
            this.backuptypecbe = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.backuppathlbl = new DevExpress.XtraEditors.LabelControl();
            this.backuppathedt = new DevExpress.XtraEditors.TextEdit();
            this.renamelbl = new DevExpress.XtraEditors.LabelControl();
            this.renamecbe = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.rapportgc = new DevExpress.XtraEditors.GroupControl();
            this.printorientationlbl = new DevExpress.XtraEditors.LabelControl();
            this.printorientationcbe = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.printmarginlbl = new DevExpress.XtraEditors.LabelControl();
            this.printmarginedt = new DevExpress.XtraEditors.TextEdit();
            this.reportlogolbl = new DevExpress.XtraEditors.LabelControl();
            this.reportlogoedt = new DevExpress.XtraEditors.ButtonEdit();
            this.synccontrollbl = new DevExpress.XtraEditors.LabelControl();
            this.synccontrolcbe = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.saldocontrollbl = new DevExpress.XtraEditors.LabelControl();
            this.saldocontrolcbe = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.versiongc = new DevExpress.XtraEditors.GroupControl();
            this.versionbtn = new DevExpress.XtraEditors.SimpleButton();
            this.browserlbl = new DevExpress.XtraEditors.LabelControl();
            this.browserbtn = new DevExpress.XtraEditors.SimpleButton();
            this.indstillingergc = new DevExpress.XtraEditors.GroupControl();
            this.indstillingerlst = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.dubletgc = new DevExpress.XtraEditors.GroupControl();
            this.autodubletlbl = new DevExpress.XtraEditors.LabelControl();
            this.autodubletlst = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.manueldubletlbl = new DevExpress.XtraEditors.LabelControl();
            this.manueldubletlst = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.adrfunkgc = new DevExpress.XtraEditors.GroupControl();
            this.adrfunkinfolbl = new DevExpress.XtraEditors.LabelControl();
            this.adrfunklst = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.eksperimentgc = new DevExpress.XtraEditors.GroupControl();
            this.eksperimentlst = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.logodlg = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.notergc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.notetypecbe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.likvidnotetypecbe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.afstemtekstedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tilbagefortekstedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ikkeafstemtekstedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.accepttekstedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bilagsaliasedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bilagsautoaliasedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.standardmailedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.afstemmetodecbe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.afstemmetodedataedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.datogc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fradatoedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.basedatoedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tildatoedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.filergc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.manualpathedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.backuptypecbe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.backuppathedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.renamecbe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rapportgc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printorientationcbe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printmarginedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportlogoedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.synccontrolcbe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.saldocontrolcbe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.versiongc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.indstillingergc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.indstillingerlst)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dubletgc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.autodubletlst)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.manueldubletlst)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.adrfunkgc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.adrfunklst)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eksperimentgc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eksperimentlst)).BeginInit();
            this.scrollpnl.SuspendLayout();
            this.notergc.SuspendLayout();
            this.datogc.SuspendLayout();
            this.filergc.SuspendLayout();
            this.rapportgc.SuspendLayout();
            this.versiongc.SuspendLayout();
            this.indstillingergc.SuspendLayout();
            this.dubletgc.SuspendLayout();
            this.adrfunkgc.SuspendLayout();
            this.eksperimentgc.SuspendLayout();
            this.SuspendLayout();
            // 
            // scrollpnl
            // 
            this.scrollpnl.Controls.Add(this.notergc);
            this.scrollpnl.Controls.Add(this.datogc);
            this.scrollpnl.Controls.Add(this.filergc);
            this.scrollpnl.Controls.Add(this.rapportgc);
            this.scrollpnl.Controls.Add(this.versiongc);
            this.scrollpnl.Controls.Add(this.indstillingergc);
            this.scrollpnl.Controls.Add(this.dubletgc);
            this.scrollpnl.Controls.Add(this.adrfunkgc);
            this.scrollpnl.Controls.Add(this.eksperimentgc);
            resources.ApplyResources(this.scrollpnl, "scrollpnl");
            this.scrollpnl.Name = "scrollpnl";
            // 
            // notergc
            // 
            this.notergc.Controls.Add(this.notetypelbl);
            this.notergc.Controls.Add(this.notetypecbe);
            this.notergc.Controls.Add(this.likvidnotetypelbl);
            this.notergc.Controls.Add(this.likvidnotetypecbe);
            this.notergc.Controls.Add(this.afstemtekstlbl);
            this.notergc.Controls.Add(this.afstemtekstedt);
            this.notergc.Controls.Add(this.tilbagefortekstlbl);
            this.notergc.Controls.Add(this.tilbagefortekstedt);
            this.notergc.Controls.Add(this.ikkeafstemtekstlbl);
            this.notergc.Controls.Add(this.ikkeafstemtekstedt);
            this.notergc.Controls.Add(this.accepttekstlbl);
            this.notergc.Controls.Add(this.accepttekstedt);
            this.notergc.Controls.Add(this.bilagsaliaslbl);
            this.notergc.Controls.Add(this.bilagsaliasedt);
            this.notergc.Controls.Add(this.bilagsautoaliaslbl);
            this.notergc.Controls.Add(this.bilagsautoaliasedt);
            this.notergc.Controls.Add(this.standardmaillbl);
            this.notergc.Controls.Add(this.standardmailedt);
            this.notergc.Controls.Add(this.afstemmetodelbl);
            this.notergc.Controls.Add(this.afstemmetodecbe);
            this.notergc.Controls.Add(this.afstemmetodedataedt);
            resources.ApplyResources(this.notergc, "notergc");
            this.notergc.Name = "notergc";
            // 
            // notetypelbl
            // 
            resources.ApplyResources(this.notetypelbl, "notetypelbl");
            this.notetypelbl.Name = "notetypelbl";
            // 
            // notetypecbe
            // 
            resources.ApplyResources(this.notetypecbe, "notetypecbe");
            this.notetypecbe.Name = "notetypecbe";
            // 
            // likvidnotetypelbl
            // 
            resources.ApplyResources(this.likvidnotetypelbl, "likvidnotetypelbl");
            this.likvidnotetypelbl.Name = "likvidnotetypelbl";
            // 
            // likvidnotetypecbe
            // 
            resources.ApplyResources(this.likvidnotetypecbe, "likvidnotetypecbe");
            this.likvidnotetypecbe.Name = "likvidnotetypecbe";
            // 
            // afstemtekstlbl
            // 
            resources.ApplyResources(this.afstemtekstlbl, "afstemtekstlbl");
            this.afstemtekstlbl.Name = "afstemtekstlbl";
            // 
            // afstemtekstedt
            // 
            resources.ApplyResources(this.afstemtekstedt, "afstemtekstedt");
            this.afstemtekstedt.Name = "afstemtekstedt";
            // 
            // tilbagefortekstlbl
            // 
            resources.ApplyResources(this.tilbagefortekstlbl, "tilbagefortekstlbl");
            this.tilbagefortekstlbl.Name = "tilbagefortekstlbl";
            // 
            // tilbagefortekstedt
            // 
            resources.ApplyResources(this.tilbagefortekstedt, "tilbagefortekstedt");
            this.tilbagefortekstedt.Name = "tilbagefortekstedt";
            // 
            // ikkeafstemtekstlbl
            // 
            resources.ApplyResources(this.ikkeafstemtekstlbl, "ikkeafstemtekstlbl");
            this.ikkeafstemtekstlbl.Name = "ikkeafstemtekstlbl";
            // 
            // ikkeafstemtekstedt
            // 
            resources.ApplyResources(this.ikkeafstemtekstedt, "ikkeafstemtekstedt");
            this.ikkeafstemtekstedt.Name = "ikkeafstemtekstedt";
            // 
            // accepttekstlbl
            // 
            resources.ApplyResources(this.accepttekstlbl, "accepttekstlbl");
            this.accepttekstlbl.Name = "accepttekstlbl";
            // 
            // accepttekstedt
            // 
            resources.ApplyResources(this.accepttekstedt, "accepttekstedt");
            this.accepttekstedt.Name = "accepttekstedt";
            // 
            // bilagsaliaslbl
            // 
            resources.ApplyResources(this.bilagsaliaslbl, "bilagsaliaslbl");
            this.bilagsaliaslbl.Name = "bilagsaliaslbl";
            // 
            // bilagsaliasedt
            // 
            resources.ApplyResources(this.bilagsaliasedt, "bilagsaliasedt");
            this.bilagsaliasedt.Name = "bilagsaliasedt";
            // 
            // bilagsautoaliaslbl
            // 
            resources.ApplyResources(this.bilagsautoaliaslbl, "bilagsautoaliaslbl");
            this.bilagsautoaliaslbl.Name = "bilagsautoaliaslbl";
            // 
            // bilagsautoaliasedt
            // 
            resources.ApplyResources(this.bilagsautoaliasedt, "bilagsautoaliasedt");
            this.bilagsautoaliasedt.Name = "bilagsautoaliasedt";
            // 
            // standardmaillbl
            // 
            resources.ApplyResources(this.standardmaillbl, "standardmaillbl");
            this.standardmaillbl.Name = "standardmaillbl";
            // 
            // standardmailedt
            // 
            resources.ApplyResources(this.standardmailedt, "standardmailedt");
            this.standardmailedt.Name = "standardmailedt";
            // 
            // afstemmetodelbl
            // 
            resources.ApplyResources(this.afstemmetodelbl, "afstemmetodelbl");
            this.afstemmetodelbl.Name = "afstemmetodelbl";
            // 
            // afstemmetodecbe
            // 
            resources.ApplyResources(this.afstemmetodecbe, "afstemmetodecbe");
            this.afstemmetodecbe.Name = "afstemmetodecbe";
            // 
            // afstemmetodedataedt
            // 
            resources.ApplyResources(this.afstemmetodedataedt, "afstemmetodedataedt");
            this.afstemmetodedataedt.Name = "afstemmetodedataedt";
            // 
            // datogc
            // 
            this.datogc.Controls.Add(this.fradatolbl);
            this.datogc.Controls.Add(this.fradatoedt);
            this.datogc.Controls.Add(this.fradatoinfolbl);
            this.datogc.Controls.Add(this.basedatolbl);
            this.datogc.Controls.Add(this.basedatoedt);
            this.datogc.Controls.Add(this.basedatoinfolbl);
            this.datogc.Controls.Add(this.tildatolbl);
            this.datogc.Controls.Add(this.tildatoedt);
            this.datogc.Controls.Add(this.tildatoinfolbl);
            resources.ApplyResources(this.datogc, "datogc");
            this.datogc.Name = "datogc";
            // 
            // fradatolbl
            // 
            resources.ApplyResources(this.fradatolbl, "fradatolbl");
            this.fradatolbl.Name = "fradatolbl";
            // 
            // fradatoedt
            // 
            resources.ApplyResources(this.fradatoedt, "fradatoedt");
            this.fradatoedt.Name = "fradatoedt";
            this.fradatoedt.EditValueChanged += new System.EventHandler(this.fradatoedt_EditValueChanged);
            // 
            // fradatoinfolbl
            // 
            resources.ApplyResources(this.fradatoinfolbl, "fradatoinfolbl");
            this.fradatoinfolbl.Name = "fradatoinfolbl";
            // 
            // basedatolbl
            // 
            resources.ApplyResources(this.basedatolbl, "basedatolbl");
            this.basedatolbl.Name = "basedatolbl";
            // 
            // basedatoedt
            // 
            resources.ApplyResources(this.basedatoedt, "basedatoedt");
            this.basedatoedt.Name = "basedatoedt";
            this.basedatoedt.EditValueChanged += new System.EventHandler(this.basedatoedt_EditValueChanged);
            // 
            // basedatoinfolbl
            // 
            resources.ApplyResources(this.basedatoinfolbl, "basedatoinfolbl");
            this.basedatoinfolbl.Name = "basedatoinfolbl";
            // 
            // tildatolbl
            // 
            resources.ApplyResources(this.tildatolbl, "tildatolbl");
            this.tildatolbl.Name = "tildatolbl";
            // 
            // tildatoedt
            // 
            resources.ApplyResources(this.tildatoedt, "tildatoedt");
            this.tildatoedt.Name = "tildatoedt";
            this.tildatoedt.EditValueChanged += new System.EventHandler(this.tildatoedt_EditValueChanged);
            // 
            // tildatoinfolbl
            // 
            resources.ApplyResources(this.tildatoinfolbl, "tildatoinfolbl");
            this.tildatoinfolbl.Name = "tildatoinfolbl";
            // 
            // filergc
            // 
            this.filergc.Controls.Add(this.manualpathlbl);
            this.filergc.Controls.Add(this.manualpathedt);
            this.filergc.Controls.Add(this.backuptypelbl);
            this.filergc.Controls.Add(this.backuptypecbe);
            this.filergc.Controls.Add(this.backuppathlbl);
            this.filergc.Controls.Add(this.backuppathedt);
            this.filergc.Controls.Add(this.renamelbl);
            this.filergc.Controls.Add(this.renamecbe);
            resources.ApplyResources(this.filergc, "filergc");
            this.filergc.Name = "filergc";
            // 
            // manualpathlbl
            // 
            resources.ApplyResources(this.manualpathlbl, "manualpathlbl");
            this.manualpathlbl.Name = "manualpathlbl";
            // 
            // manualpathedt
            // 
            resources.ApplyResources(this.manualpathedt, "manualpathedt");
            this.manualpathedt.Name = "manualpathedt";
            // 
            // backuptypelbl
            // 
            resources.ApplyResources(this.backuptypelbl, "backuptypelbl");
            this.backuptypelbl.Name = "backuptypelbl";
            // 
            // backuptypecbe
            // 
            resources.ApplyResources(this.backuptypecbe, "backuptypecbe");
            this.backuptypecbe.Name = "backuptypecbe";
            // 
            // backuppathlbl
            // 
            resources.ApplyResources(this.backuppathlbl, "backuppathlbl");
            this.backuppathlbl.Name = "backuppathlbl";
            // 
            // backuppathedt
            // 
            resources.ApplyResources(this.backuppathedt, "backuppathedt");
            this.backuppathedt.Name = "backuppathedt";
            // 
            // renamelbl
            // 
            resources.ApplyResources(this.renamelbl, "renamelbl");
            this.renamelbl.Name = "renamelbl";
            // 
            // renamecbe
            // 
            resources.ApplyResources(this.renamecbe, "renamecbe");
            this.renamecbe.Name = "renamecbe";
            // 
            // rapportgc
            // 
            this.rapportgc.Controls.Add(this.printorientationlbl);
            this.rapportgc.Controls.Add(this.printorientationcbe);
            this.rapportgc.Controls.Add(this.printmarginlbl);
            this.rapportgc.Controls.Add(this.printmarginedt);
            this.rapportgc.Controls.Add(this.reportlogolbl);
            this.rapportgc.Controls.Add(this.reportlogoedt);
            this.rapportgc.Controls.Add(this.synccontrollbl);
            this.rapportgc.Controls.Add(this.synccontrolcbe);
            this.rapportgc.Controls.Add(this.saldocontrollbl);
            this.rapportgc.Controls.Add(this.saldocontrolcbe);
            resources.ApplyResources(this.rapportgc, "rapportgc");
            this.rapportgc.Name = "rapportgc";
            // 
            // printorientationlbl
            // 
            resources.ApplyResources(this.printorientationlbl, "printorientationlbl");
            this.printorientationlbl.Name = "printorientationlbl";
            // 
            // printorientationcbe
            // 
            resources.ApplyResources(this.printorientationcbe, "printorientationcbe");
            this.printorientationcbe.Name = "printorientationcbe";
            // 
            // printmarginlbl
            // 
            resources.ApplyResources(this.printmarginlbl, "printmarginlbl");
            this.printmarginlbl.Name = "printmarginlbl";
            // 
            // printmarginedt
            // 
            resources.ApplyResources(this.printmarginedt, "printmarginedt");
            this.printmarginedt.Name = "printmarginedt";
            // 
            // reportlogolbl
            // 
            resources.ApplyResources(this.reportlogolbl, "reportlogolbl");
            this.reportlogolbl.Name = "reportlogolbl";
            // 
            // reportlogoedt
            // 
            resources.ApplyResources(this.reportlogoedt, "reportlogoedt");
            this.reportlogoedt.Name = "reportlogoedt";
            this.reportlogoedt.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.reportlogoedt_ButtonClick);
            // 
            // synccontrollbl
            // 
            resources.ApplyResources(this.synccontrollbl, "synccontrollbl");
            this.synccontrollbl.Name = "synccontrollbl";
            // 
            // synccontrolcbe
            // 
            resources.ApplyResources(this.synccontrolcbe, "synccontrolcbe");
            this.synccontrolcbe.Name = "synccontrolcbe";
            // 
            // saldocontrollbl
            // 
            resources.ApplyResources(this.saldocontrollbl, "saldocontrollbl");
            this.saldocontrollbl.Name = "saldocontrollbl";
            // 
            // saldocontrolcbe
            // 
            resources.ApplyResources(this.saldocontrolcbe, "saldocontrolcbe");
            this.saldocontrolcbe.Name = "saldocontrolcbe";
            // 
            // versiongc
            // 
            this.versiongc.Controls.Add(this.versionbtn);
            this.versiongc.Controls.Add(this.browserlbl);
            this.versiongc.Controls.Add(this.browserbtn);
            resources.ApplyResources(this.versiongc, "versiongc");
            this.versiongc.Name = "versiongc";
            // 
            // versionbtn
            // 
            resources.ApplyResources(this.versionbtn, "versionbtn");
            this.versionbtn.Name = "versionbtn";
            this.versionbtn.Click += new System.EventHandler(this.versionbtn_Click);
            // 
            // browserlbl
            // 
            resources.ApplyResources(this.browserlbl, "browserlbl");
            this.browserlbl.Name = "browserlbl";
            // 
            // browserbtn
            // 
            resources.ApplyResources(this.browserbtn, "browserbtn");
            this.browserbtn.Name = "browserbtn";
            this.browserbtn.Click += new System.EventHandler(this.browserbtn_Click);
            // 
            // indstillingergc
            // 
            this.indstillingergc.Controls.Add(this.indstillingerlst);
            resources.ApplyResources(this.indstillingergc, "indstillingergc");
            this.indstillingergc.Name = "indstillingergc";
            // 
            // indstillingerlst
            // 
            resources.ApplyResources(this.indstillingerlst, "indstillingerlst");
            this.indstillingerlst.Name = "indstillingerlst";
            this.indstillingerlst.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.indstillingerlst_ItemCheck);
            // 
            // dubletgc
            // 
            this.dubletgc.Controls.Add(this.autodubletlbl);
            this.dubletgc.Controls.Add(this.autodubletlst);
            this.dubletgc.Controls.Add(this.manueldubletlbl);
            this.dubletgc.Controls.Add(this.manueldubletlst);
            resources.ApplyResources(this.dubletgc, "dubletgc");
            this.dubletgc.Name = "dubletgc";
            // 
            // autodubletlbl
            // 
            resources.ApplyResources(this.autodubletlbl, "autodubletlbl");
            this.autodubletlbl.Name = "autodubletlbl";
            // 
            // autodubletlst
            // 
            resources.ApplyResources(this.autodubletlst, "autodubletlst");
            this.autodubletlst.Name = "autodubletlst";
            // 
            // manueldubletlbl
            // 
            resources.ApplyResources(this.manueldubletlbl, "manueldubletlbl");
            this.manueldubletlbl.Name = "manueldubletlbl";
            // 
            // manueldubletlst
            // 
            resources.ApplyResources(this.manueldubletlst, "manueldubletlst");
            this.manueldubletlst.Name = "manueldubletlst";
            // 
            // adrfunkgc
            // 
            this.adrfunkgc.Controls.Add(this.adrfunkinfolbl);
            this.adrfunkgc.Controls.Add(this.adrfunklst);
            resources.ApplyResources(this.adrfunkgc, "adrfunkgc");
            this.adrfunkgc.Name = "adrfunkgc";
            // 
            // adrfunkinfolbl
            // 
            resources.ApplyResources(this.adrfunkinfolbl, "adrfunkinfolbl");
            this.adrfunkinfolbl.Name = "adrfunkinfolbl";
            // 
            // adrfunklst
            // 
            resources.ApplyResources(this.adrfunklst, "adrfunklst");
            this.adrfunklst.Name = "adrfunklst";
            this.adrfunklst.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.adrfunklst_ItemCheck);
            // 
            // eksperimentgc
            // 
            this.eksperimentgc.Controls.Add(this.eksperimentlst);
            resources.ApplyResources(this.eksperimentgc, "eksperimentgc");
            this.eksperimentgc.Name = "eksperimentgc";
            // 
            // eksperimentlst
            // 
            resources.ApplyResources(this.eksperimentlst, "eksperimentlst");
            this.eksperimentlst.Name = "eksperimentlst";
            // 
            // logodlg
            // 
            this.logodlg.RestoreDirectory = true;
            // 
            // GenerelSettingsUc
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.scrollpnl);
            this.Name = "GenerelSettingsUc";
            ((System.ComponentModel.ISupportInitialize)(this.notergc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.notetypecbe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.likvidnotetypecbe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.afstemtekstedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tilbagefortekstedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ikkeafstemtekstedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.accepttekstedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bilagsaliasedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bilagsautoaliasedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.standardmailedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.afstemmetodecbe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.afstemmetodedataedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.datogc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fradatoedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.basedatoedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tildatoedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.filergc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.manualpathedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.backuptypecbe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.backuppathedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.renamecbe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rapportgc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printorientationcbe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printmarginedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportlogoedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.synccontrolcbe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.saldocontrolcbe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.versiongc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.indstillingergc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.indstillingerlst)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dubletgc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.autodubletlst)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.manueldubletlst)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.adrfunkgc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.adrfunklst)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eksperimentgc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eksperimentlst)).EndInit();
            this.scrollpnl.ResumeLayout(false);
            this.notergc.ResumeLayout(false);
            this.datogc.ResumeLayout(false);
            this.filergc.ResumeLayout(false);
            this.rapportgc.ResumeLayout(false);
            this.versiongc.ResumeLayout(false);
            this.indstillingergc.ResumeLayout(false);
            this.dubletgc.ResumeLayout(false);
            this.adrfunkgc.ResumeLayout(false);
            this.eksperimentgc.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.XtraScrollableControl scrollpnl;
        private DevExpress.XtraEditors.GroupControl notergc;
        private DevExpress.XtraEditors.LabelControl notetypelbl;
        private DevExpress.XtraEditors.ImageComboBoxEdit notetypecbe;
        private DevExpress.XtraEditors.LabelControl likvidnotetypelbl;
        private DevExpress.XtraEditors.ImageComboBoxEdit likvidnotetypecbe;
        private DevExpress.XtraEditors.LabelControl afstemtekstlbl;
        private DevExpress.XtraEditors.TextEdit afstemtekstedt;
        private DevExpress.XtraEditors.LabelControl tilbagefortekstlbl;
        private DevExpress.XtraEditors.TextEdit tilbagefortekstedt;
        private DevExpress.XtraEditors.LabelControl ikkeafstemtekstlbl;
        private DevExpress.XtraEditors.TextEdit ikkeafstemtekstedt;
        private DevExpress.XtraEditors.LabelControl accepttekstlbl;
        private DevExpress.XtraEditors.TextEdit accepttekstedt;
        private DevExpress.XtraEditors.LabelControl bilagsaliaslbl;
        private DevExpress.XtraEditors.TextEdit bilagsaliasedt;
        private DevExpress.XtraEditors.LabelControl bilagsautoaliaslbl;
        private DevExpress.XtraEditors.TextEdit bilagsautoaliasedt;
        private DevExpress.XtraEditors.LabelControl standardmaillbl;
        private DevExpress.XtraEditors.TextEdit standardmailedt;
        private DevExpress.XtraEditors.LabelControl afstemmetodelbl;
        private DevExpress.XtraEditors.ImageComboBoxEdit afstemmetodecbe;
        private DevExpress.XtraEditors.TextEdit afstemmetodedataedt;
        private DevExpress.XtraEditors.GroupControl datogc;
        private DevExpress.XtraEditors.LabelControl fradatolbl;
        private DevExpress.XtraEditors.TextEdit fradatoedt;
        private DevExpress.XtraEditors.LabelControl fradatoinfolbl;
        private DevExpress.XtraEditors.LabelControl basedatolbl;
        private DevExpress.XtraEditors.TextEdit basedatoedt;
        private DevExpress.XtraEditors.LabelControl basedatoinfolbl;
        private DevExpress.XtraEditors.LabelControl tildatolbl;
        private DevExpress.XtraEditors.TextEdit tildatoedt;
        private DevExpress.XtraEditors.LabelControl tildatoinfolbl;
        private DevExpress.XtraEditors.GroupControl filergc;
        private DevExpress.XtraEditors.LabelControl manualpathlbl;
        private DevExpress.XtraEditors.TextEdit manualpathedt;
        private DevExpress.XtraEditors.LabelControl backuptypelbl;
        private DevExpress.XtraEditors.ImageComboBoxEdit backuptypecbe;
        private DevExpress.XtraEditors.LabelControl backuppathlbl;
        private DevExpress.XtraEditors.TextEdit backuppathedt;
        private DevExpress.XtraEditors.LabelControl renamelbl;
        private DevExpress.XtraEditors.ImageComboBoxEdit renamecbe;
        private DevExpress.XtraEditors.GroupControl rapportgc;
        private DevExpress.XtraEditors.LabelControl printorientationlbl;
        private DevExpress.XtraEditors.ImageComboBoxEdit printorientationcbe;
        private DevExpress.XtraEditors.LabelControl printmarginlbl;
        private DevExpress.XtraEditors.TextEdit printmarginedt;
        private DevExpress.XtraEditors.LabelControl reportlogolbl;
        private DevExpress.XtraEditors.ButtonEdit reportlogoedt;
        private DevExpress.XtraEditors.LabelControl synccontrollbl;
        private DevExpress.XtraEditors.ImageComboBoxEdit synccontrolcbe;
        private DevExpress.XtraEditors.LabelControl saldocontrollbl;
        private DevExpress.XtraEditors.ImageComboBoxEdit saldocontrolcbe;
        private DevExpress.XtraEditors.GroupControl versiongc;
        private DevExpress.XtraEditors.SimpleButton versionbtn;
        private DevExpress.XtraEditors.LabelControl browserlbl;
        private DevExpress.XtraEditors.SimpleButton browserbtn;
        private DevExpress.XtraEditors.GroupControl indstillingergc;
        private DevExpress.XtraEditors.CheckedListBoxControl indstillingerlst;
        private DevExpress.XtraEditors.GroupControl dubletgc;
        private DevExpress.XtraEditors.LabelControl autodubletlbl;
        private DevExpress.XtraEditors.CheckedListBoxControl autodubletlst;
        private DevExpress.XtraEditors.LabelControl manueldubletlbl;
        private DevExpress.XtraEditors.CheckedListBoxControl manueldubletlst;
        private DevExpress.XtraEditors.GroupControl adrfunkgc;
        private DevExpress.XtraEditors.LabelControl adrfunkinfolbl;
        private DevExpress.XtraEditors.CheckedListBoxControl adrfunklst;
        private DevExpress.XtraEditors.GroupControl eksperimentgc;
        private DevExpress.XtraEditors.CheckedListBoxControl eksperimentlst;
        private System.Windows.Forms.OpenFileDialog logodlg;
    }
}
