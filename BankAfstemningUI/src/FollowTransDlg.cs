/*
 * Shows every posting linked to a given set of finpos ids, either by the same TransaktionId or by
 * the same KorselID. It lists them in gridControl1, the notes of the focused posting in
 * gridControl2 and its properties in detailInspector. ShowData builds one UNION ALL query from the
 * checked ribbon items (GetSql and its Get*Sql parts), reads it through FindTransaction and
 * ReadTransaction, and binds the list. Focus changes are debounced by timer1 into RefreshDetails,
 * which loads notes through LoadNoter and FindNoter. Check states, dock panel sizes and grid
 * layouts are restored on Shown and saved on FormClosing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemningUI.Database;
using BankAfstemningUI.UiHelper;
using BankAfstemningUI.Utility;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraPrinting;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using KonvToolbox;
using KonvUiToolbox;
using KonvBririZaToolbox;
using KonvBririZaToolbox.Db;

namespace BankAfstemningUI {
    public partial class FollowTransDlg:RibbonForm {
        /// <summary>
        /// Adds the fixed column sets to both grid views; the ShowData and LoadNoter code focuses
        /// Columns[1], so each view needs at least two columns.
        /// </summary>
        private readonly ColumnsCreator _columnsCreator;
        /// <summary>
        /// finpos ids the dialog follows; AddWhere joins them into the IN list of every query
        /// branch.
        /// </summary>
        private readonly List<int> _transactions;
        /// <summary>
        /// Restores the window position on Load and stores it on FormClosing.
        /// </summary>
        private readonly FormSettingsHandler _formSettingsHandler;
        /// <summary>
        /// Rows bound to gridControl1; replaced as a whole on each ShowData.
        /// </summary>
        private List<FollowTransResult> _searchResults;
        /// <summary>
        /// Notes bound to gridControl2; only replaced when the focused posting has a non-blank
        /// Noter value.
        /// </summary>
        private List<DisplayNote> _noteList;
        /// <summary>
        /// Selects the link used by every query branch: true matches on KorselID, false on
        /// TransaktionId.
        /// </summary>
        private bool _korsel;
        /// <summary>
        /// Lets RefreshDetails nudge dockPanel2's width only once per dialog instance.
        /// </summary>
        private bool _firstTime = true;

        /// <summary>
        /// The first load is not run here: startuptimer calls ShowData after 1000 ms, by which time
        /// Shown has usually restored the saved check states that GetSql reads. The columns are
        /// created before any data is bound.
        /// </summary>
        public FollowTransDlg(List<int> transactions, string title) {
            InitializeComponent();
            Text = title;
            _columnsCreator = new ColumnsCreator();
            _formSettingsHandler = new FormSettingsHandler(this, "followTrans");
            CreateColumns();

            _transactions = transactions;
            _korsel = false;
            startuptimer.Start();
        }

        /// <summary>
        /// Leaves the item unchanged when the key is absent, so the designer default (checked)
        /// stays in force.
        /// </summary>
        private void SetValue(string setting,BarCheckItem cb) {
            if(SystemData.Instance.UserSettings.HasDynamicSetting(setting)) {
                var storedbool=SystemData.Instance.UserSettings.GetDynamicSetting<bool>(setting);
                cb.Checked = storedbool;          
            }
        }

        /// <summary>
        /// Restores the state written by SaveSettings, using the same key names, so the two methods
        /// must be changed together.
        /// </summary>
        private void LoadSettings() {
            // SaveSettings always writes all seven check keys together, so the finchk key serves
            // as the test for the whole set; each SetValue still checks its own key.
            if(SystemData.Instance.UserSettings.HasDynamicSetting("followTransfinchk")) {
                SetValue("followTransfinchk", finchk);
                SetValue("followTransboligchk", boligchk);
                SetValue("followTransdebchk", debchk);
                SetValue("followTranskrechk", krechk);
                SetValue("followTransvarechk", varechk);
                SetValue("followTransaktivchk", aktivchk);
                SetValue("followTranslaanchk", laanchk);
            }

            // A stored true for the AutoHide key restores the panel in auto-hide mode, and false
            // makes it visible.
            if(SystemData.Instance.UserSettings.HasDynamicSetting("followTransdockPanel2")) {
                dockPanel2.Width = SystemData.Instance.UserSettings.GetDynamicSetting<int>("followTransdockPanel2");
            }

            if(SystemData.Instance.UserSettings.HasDynamicSetting("followTransdockPanel2AutoHide")) {
                dockPanel2.Visibility = SystemData.Instance.UserSettings.GetDynamicSetting<bool>("followTransdockPanel2AutoHide")?DockVisibility.AutoHide:DockVisibility.Visible;
            }

            // dockPanel1's width and visibility are changed inside BeginInit/EndInit on the dock
            // manager; the finally block makes sure EndInit runs even if reading a setting throws.
            dockManager1.BeginInit();
            try {
                if(SystemData.Instance.UserSettings.HasDynamicSetting("followTransdockPanel1")) {
                    dockPanel1.Width = SystemData.Instance.UserSettings.GetDynamicSetting<int>("followTransdockPanel1");
                }

                if(SystemData.Instance.UserSettings.HasDynamicSetting("followTransdockPanel1AutoHide")) {
                    dockPanel1.Visibility = SystemData.Instance.UserSettings.GetDynamicSetting<bool>("followTransdockPanel1AutoHide")?DockVisibility.AutoHide:DockVisibility.Visible;
                }
            } finally {
                dockManager1.EndInit();
            }

           // Grid layouts are loaded after the columns exist, keyed by application, dialog, view
           // name and the user's initials, the same keys SaveSettings uses.
           var layout= new Layouts(SystemData.Instance.ValdafenDb);
           layout.LoadLayout(gridView1, "Bankafstemning","FollowTrans", "gridView1","", SystemData.Instance.ActiveUser.UserInit);
           layout.LoadLayout(gridView2, "Bankafstemning", "FollowTrans", "gridView2", "", SystemData.Instance.ActiveUser.UserInit);
        }

        /// <summary>
        /// Called from FormClosing; each value is stored as its ToString text and the settings are
        /// saved to the database before the grid layouts are written.
        /// </summary>
        public  void SaveSettings() {
            SystemData.Instance.UserSettings.AddDynamicSetting("followTransfinchk",finchk.Checked.ToString());
            SystemData.Instance.UserSettings.AddDynamicSetting("followTransboligchk", boligchk.Checked.ToString());
            SystemData.Instance.UserSettings.AddDynamicSetting("followTransdebchk", debchk.Checked.ToString());
            SystemData.Instance.UserSettings.AddDynamicSetting("followTranskrechk", krechk.Checked.ToString());
            SystemData.Instance.UserSettings.AddDynamicSetting("followTransvarechk", varechk.Checked.ToString());
            SystemData.Instance.UserSettings.AddDynamicSetting("followTransaktivchk", aktivchk.Checked.ToString());
            SystemData.Instance.UserSettings.AddDynamicSetting("followTranslaanchk", laanchk.Checked.ToString());

            SystemData.Instance.UserSettings.AddDynamicSetting("followTransdockPanel2", dockPanel2.Width.ToString());
            // Only AutoHide is recorded as true; any other visibility is stored as false and comes
            // back as Visible.
            SystemData.Instance.UserSettings.AddDynamicSetting("followTransdockPanel2AutoHide", (dockPanel2.Visibility==DockVisibility.AutoHide).ToString());

            SystemData.Instance.UserSettings.AddDynamicSetting("followTransdockPanel1", dockPanel1.Width.ToString());
            SystemData.Instance.UserSettings.AddDynamicSetting("followTransdockPanel1AutoHide", (dockPanel1.Visibility == DockVisibility.AutoHide).ToString());
            SystemData.Instance.UserSettings.Save(SystemData.Instance.ValdafenDb, SystemData.Instance.ActiveUser);

            var layout = new Layouts(SystemData.Instance.ValdafenDb);
            layout.SaveLayout(gridView1, "Bankafstemning", "FollowTrans", "gridView1", "", SystemData.Instance.ActiveUser.UserInit,false);
            layout.SaveLayout(gridView2, "Bankafstemning", "FollowTrans", "gridView2", "", SystemData.Instance.ActiveUser.UserInit,false);
        }

        private void CreateColumns() {
            _columnsCreator.CreateFollowTransKolonner(gridView1);
            _columnsCreator.CreateNoteKolonner(gridView2);
        }

        private void barButtonItem3_ItemClick(object sender, ItemClickEventArgs e) {
            Close();
        }

        /// <summary>
        /// Reached from barButtonItem1 (F9): reloads the grid with postings that share a KorselID
        /// with the followed finpos rows.
        /// </summary>
        private void FollowKorsel() {
            _korsel = true;
            ShowData();
        }

        /// <summary>
        /// Reached from barButtonItem2 (F10): reloads the grid with postings that share a
        /// TransaktionId with the followed finpos rows.
        /// </summary>
        private void FollowTransaction() {
           _korsel = false;
           ShowData();
        }

        /// <summary>
        /// Application.DoEvents lets the status bar repaint before the blocking query that follows.
        /// With useTimeout, infotimer clears the label again after its 5000 ms interval.
        /// </summary>
        private void SetInfo(string text,bool useTimeout) {
            infoLbl.Caption = text;
            Application.DoEvents();
            if (useTimeout) {
                infotimer.Start();            
            }
        }

        /// <summary>
        /// Returns at once when no posting type is checked, so GetSql never has to produce an empty
        /// query.
        /// </summary>
        private void ShowData() {
            if(!finchk.Checked && !boligchk.Checked && !debchk.Checked && !krechk.Checked && !varechk.Checked && !aktivchk.Checked && !laanchk.Checked)
                return;

            SetInfo(Properties.Resources.FollowTransDlg_ShowData_Henter_data___,false);
            try {
                gridView1.BeginUpdate();
                try {
                    // The old data source is dropped inside BeginUpdate; the new list is bound
                    // only after FindTransaction has returned every row.
                    gridControl1.DataSource = null;
                    _searchResults = FindTransaction();
                    gridControl1.DataSource = _searchResults;
                } finally {
                    gridView1.EndUpdate();
                }
                gridView1.RefreshData();
                gridView1.ClearSelection();
                // Puts the focus on the second column; this throws if the view has fewer than two
                // columns.
                gridView1.FocusedColumn=gridView1.Columns[1];
            } finally {
                // Runs even when the query throws, so the "fetching" text is cleared and infotimer
                // is started in both cases.
                SetInfo("",true);
            }
        }

        /// <summary>
        /// Runs the whole query from GetSql synchronously and turns each row into a
        /// FollowTransResult. Any exception is written to the console and rethrown, so callers such
        /// as ShowData see it.
        /// </summary>
        public List<FollowTransResult> FindTransaction() {
            var list = new List<FollowTransResult>();           
            try {
                using (var ConnectionString = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring)) {
                    
                    var sqlCommand = GetSql().GetSqlCommand(ConnectionString);                        
                    ConnectionString.Open();
                    using (var dataReader = sqlCommand.ExecuteReader()) {
                        while (dataReader.Read()) {
                            list.Add(ReadTransaction(dataReader));
                        }
                        ConnectionString.Close();
                    }
                }

            } catch (Exception e) {
                Console.WriteLine(e);
                throw;
            }

            return list;
        }

        /// <summary>
        /// The aliases read here are the column names of the first UNION ALL branch; every branch
        /// in the Get*Sql methods selects the same fourteen columns in the same order, so a new
        /// branch must follow that order.
        /// </summary>
        public static FollowTransResult ReadTransaction(SqlDataReader reader) {              
            return new FollowTransResult {
                Placering=reader.SafeGet<string>("Tabel"),
                Id=reader.SafeGet<int>("ID"),
                Date=reader.SafeGet<DateTime>("BogforingsDato"),
                Text=reader.SafeGet<string>("Tekst"),
                BilagsNr=reader.SafeGet<string>("BilagsNr"),
                FinselskabNr=reader.SafeGet<int>("FinselskabNr"),
                Art=reader.SafeGet<string>("Art"),
                OprettetAf=reader.SafeGet<string>("OprettetAf"),
                Oprettet=reader.SafeGet<DateTime>("OprettetDato"),
                Amount=reader.SafeGet<decimal>("Belob"),
                Noter=reader.SafeGet<string>("Noter"),
                Korselsid=reader.SafeGet<int>("Korselid"),
                Transaktionsid=reader.SafeGet<int>("TransaktionId"),
                Info=reader.SafeGet<string>("Info")
                };          
        }

        /// <summary>
        /// Example: _transactions [5, 9] with korsel false gives a subquery that selects
        /// TransaktionId from finpos where finposid in (5,9). The outer branch then matches every
        /// posting carrying one of those TransaktionId values.
        /// </summary>
        private string AddWhere(bool korsel) {
            var ids = string.Join(",",_transactions);
            if (korsel)
                return $" (select KorselID from finpos (NOLOCK) where finposid in ({ids}))";
            else
                return $" (select TransaktionId from finpos (NOLOCK) where finposid in ({ids}))";
        }

        /// <summary>
        /// Builds the Noter column for one branch. FOR XML PATH('') joins the matching Note ids as
        /// ",12,15", and the notes are those whose Nr appears in the {prefix}dim rows of this
        /// record with a Dimension from kode group 21. With a null ScanId, SUBSTRING starts at 2
        /// and drops the leading comma, giving "12,15". With ScanId S it starts at 1, giving
        /// "S,12,15". The prefix must be both the dim table's name stem and the id column's stem.
        /// </summary>
        private string GetNoterSql(string prefix,string alias) {           
            var sb = new StringBuilder();
            sb.AppendLine($"(coalesce({alias}.ScanId,'') + SUBSTRING(");
            sb.AppendLine($"         coalesce( (");
            sb.AppendLine( "              SELECT ',' + CAST(DSM.Noteid AS VARCHAR(20))");
            sb.AppendLine( "              FROM Note DSM(NOLOCK)");
            sb.AppendLine($"              WHERE dsm.Noteid in (select Nr from {prefix}dim fpd (NOLOCK) ");
            sb.AppendLine($"\t\t\t                 where {prefix}id = {alias}.{prefix}Id");
            sb.AppendLine("\t\t\t\t\t\t\t and fpd.Dimension in (");
            sb.AppendLine("\t\t\t\t\t\t\t      select kodeid from kode k (NOLOCK) ");
            sb.AppendLine("\t\t\t\t\t\t\t\t  where k.Kodetabel ='DIMENSION' and k.KodeTabelGruppe = 21");
            sb.AppendLine("\t\t\t\t\t\t\t) ");
            sb.AppendLine("\t\t\t) FOR XML PATH('')");
            sb.AppendLine("          ),''), case when "+alias+".ScanId is null then 2 else 1 end, 1000000)) AS Noter");

            return sb.ToString();
        }

        /// <summary>
        /// Maps FORBEDRINGSLAAN to LEJEMAAL and ADMINHONORAR to EJENDOM before passing the table
        /// name and record id to dbo.fn_TranslateTabelNavnRecordId; other names pass through
        /// unchanged.
        /// </summary>
        private string GetTabelNavnRecordIdInfoSql(string idFieldName) {
            return $" dbo.fn_TranslateTabelNavnRecordId(case tabelnavn when 'FORBEDRINGSLAAN' then 'LEJEMAAL' when 'ADMINHONORAR' then 'EJENDOM' else tabelnavn end, {idFieldName}) ";
        }

        /// <summary>
        /// This and the following Get*InfoSql helpers return a correlated TOP 1 subquery that
        /// yields one name for the given id column, or NULL when no row matches.
        /// </summary>
        private string GetFinansenhedsNavnInfoSql(string idFieldName) {
            return $" (SELECT TOP 1  FSLSK.FinSelskabNavn FROM   FinSelskab FSLSK (NOLOCK)  WHERE  FSLSK.FinSelskabNr = {idFieldName} )";
        }

        private string GetKreditorNavnInfoSql(string idFieldName) {
            return $" (SELECT TOP 1  K1.KreditorSogeNogle FROM   KREDITOR K1 (NOLOCK)  WHERE  K1.Kreditorid =  {idFieldName} )";
        }

        private string GetDebitorNavnInfoSql(string idFieldName) {
            return $" (SELECT TOP 1  K2.DebitorSogeNogle FROM   Debitor K2 (NOLOCK)  WHERE  K2.DebitorId =  {idFieldName} )";
        }

        private string GetVareInfoSql(string idFieldName) {
            return $" (SELECT TOP 1  K3.Beskrivelse FROM   Vare K3 (NOLOCK)  WHERE  K3.VareId =  {idFieldName} )";
        }

        private string GetAktivInfoSql(string idFieldName) {
            return $" (SELECT TOP 1  K4.Navn FROM   Aktiv K4 (NOLOCK)  WHERE  K4.AktivId =  {idFieldName} )";
        }

        private string GetLaanInfoSql(string idFieldName) {
            return $" (SELECT TOP 1  K5.FinLaanNavn FROM   FinLaan K5 (NOLOCK)  WHERE  K5.FinLaanId =  {idFieldName} )";
        }

      

        /// <summary>
        /// Branch order sets the row order of the union and the source of column names. Finance
        /// comes first and so never needs a separator. Each later branch adds "union all" only when
        /// something is already in the builder.
        /// </summary>
        private string GetSql() {
            var sb = new StringBuilder();
                       
            GetFinanceSql(sb);
            GetBoligSql(sb);
            GetKreditorSql(sb);
            GetDebitorSql(sb);
            GetVareSql(sb);
            GetAktivSql(sb);
            GetLaanSql(sb);
            
            return sb.ToString();
        }

        /// <summary>
        /// Loan postings use BogfortKorselID as their KorselID and select null as Noter, so they
        /// never show a note icon or load notes.
        /// </summary>
        private void GetLaanSql(StringBuilder sb) {
            if(laanchk.Checked) {
                var tableName = Properties.Resources.FollowTransDlg_GetSql_Lånepostering;
                if(sb.Length > 0) {
                    sb.AppendLine("union all");
                }

                sb.AppendLine($"select null as Noter , {GetLaanInfoSql("D.FinLaanId")} as Info, BogfortKorselID as KorselID, TransaktionId, OprettetAf,   OprettetDato,{tableName.ConvertToSqlString()} as Tabel, FinLaanPosid as ID, Finselskabnr,  Art,Tekst, BogforingsDato, Belob, Bilagsnr from FinLaanPos D (NOLOCK)");
                if(_korsel)
                    sb.AppendLine("where BogfortKorselID in ");
                else sb.AppendLine("where TransaktionId in ");
                sb.AppendLine(AddWhere(_korsel));
            }
        }

        /// <summary>
        /// Aktiv postings select null as Noter, so focusing one shows an empty note grid without
        /// querying the database.
        /// </summary>
        private void GetAktivSql(StringBuilder sb) {
            if(aktivchk.Checked) {
                var tableName = Properties.Resources.FollowTransDlg_GetSql_Aktivpostering;
                if(sb.Length > 0) {
                    sb.AppendLine("union all");
                }
                sb.AppendLine($"select null as Noter , {GetAktivInfoSql("D.AktivId")} as Info, KorselID, TransaktionId, OprettetAf,   OprettetDato, {tableName.ConvertToSqlString()} as Tabel, AktivPOSid as ID, Finselskabnr, Art,Tekst, BogforingsDato, Belob, Bilagsnr from AktivPOS D (NOLOCK)");
                if(_korsel)
                    sb.AppendLine("where KorselID in ");
                else sb.AppendLine("where TransaktionId in ");
                sb.AppendLine(AddWhere(_korsel));
            }
        }

        /// <summary>
        /// FinSamleKonto is aliased as Art to keep the union's column list aligned.
        /// </summary>
        private void GetVareSql(StringBuilder sb) {
            if(varechk.Checked) {
                var tableName = Properties.Resources.FollowTransDlg_GetSql_Varepostering;
                if(sb.Length > 0) {
                    sb.AppendLine("union all");
                }
                sb.AppendLine($"select null as Noter , {GetVareInfoSql("V.VareId")} as Info, KorselID, TransaktionId, OprettetAf,   OprettetDato,{tableName.ConvertToSqlString()} as Tabel, VAREPOSId as ID, Finselskabnr, FinSamleKonto as Art,Tekst, BogforingsDato, Belob, Bilagsnr from VAREPOS V (NOLOCK)");
                if(_korsel)
                    sb.AppendLine("where KorselID in ");
                else sb.AppendLine("where TransaktionId in ");
                sb.AppendLine(AddWhere(_korsel));
            }
        }

        /// <summary>
        /// Debitor postings get real note ids through GetNoterSql with the Debpos prefix and alias
        /// d.
        /// </summary>
        private void GetDebitorSql(StringBuilder sb) {
            if(debchk.Checked) {
                var tableName = Properties.Resources.FollowTransDlg_GetSql_Debitorpostering;
                if(sb.Length > 0) {
                    sb.AppendLine("union all");
                }
                sb.AppendLine($"select {GetNoterSql("Debpos","d")} ,  {GetDebitorNavnInfoSql("D.DebitorId")} as Info, KorselID, TransaktionId, OprettetAf,   OprettetDato,{tableName.ConvertToSqlString()} as Tabel, D.Debposid as ID, Finselskabnr, FinSamleKonto as Art,Tekst, BogforingsDato, Belob, Bilagsnr from Debpos D (NOLOCK)");
                if(_korsel)
                    sb.AppendLine("where KorselID in ");
                else sb.AppendLine("where TransaktionId in ");
                sb.AppendLine(AddWhere(_korsel));
            }
        }

        /// <summary>
        /// Kreditor postings get note ids through GetNoterSql with the Krepos prefix and alias k.
        /// </summary>
        private void GetKreditorSql(StringBuilder sb) {
            if(krechk.Checked) {
                var tableName = Properties.Resources.FollowTransDlg_GetSql_Kreditorpostering;
                if(sb.Length > 0) {
                    sb.AppendLine("union all");
                }
                sb.AppendLine($"select {GetNoterSql("Krepos","k")} ,  {GetKreditorNavnInfoSql("K.KreditorId")} as Info, KorselID, TransaktionId, OprettetAf,   OprettetDato,{tableName.ConvertToSqlString()} as Tabel, K.Kreposid as ID, Finselskabnr, FinSamleKonto as Art,Tekst, BogforingsDato, Belob, BilagsNr from Krepos K (NOLOCK)");
                if(_korsel)
                    sb.AppendLine("where KorselID in ");
                else sb.AppendLine("where TransaktionId in ");
                sb.AppendLine(AddWhere(_korsel));
            }
        }

        /// <summary>
        /// The bolig branch differs from the others: it filters on BogfortKorselId or
        /// BogfortTransaktionId, takes Tabel from the row's TabelNavn instead of a resource string,
        /// and takes OprettetAf/OprettetDato from the Korsel row joined on BeregnKorselId. The LEFT
        /// JOIN keeps postings with no matching Korsel row, leaving those two columns NULL.
        /// </summary>
        private void GetBoligSql(StringBuilder sb) {
            if(boligchk.Checked) {
                if(sb.Length > 0) {
                    sb.AppendLine("union all");
                }
                sb.AppendLine($"select {GetNoterSql("Boligpos","b")} , {GetTabelNavnRecordIdInfoSql("B.RecordId")} as Info,  BogfortKorselId as KorselID, BogfortTransaktionId as TransaktionId, OK.OprettetAf    as OprettetAf,    OK.OprettetDato as  OprettetDato,TabelNavn as Tabel, B.BoligPosID as ID, ModFinselskabnr as Finselskabnr, Modkonto as Art,OpkrTekst as Tekst, BogforingsDato, Belob, BilagsNr from Boligpos B (NOLOCK)");
                sb.AppendLine("LEFT JOIN Korsel OK (NOLOCK) ON(OK.KorselId = B.BeregnKorselId) ");
                if(_korsel)
                    sb.AppendLine("where BogfortKorselId in ");
                else sb.AppendLine("where BogfortTransaktionId in ");
                sb.AppendLine(AddWhere(_korsel));
            }
        }

        /// <summary>
        /// The finance branch is always placed first when checked, which is why it adds no "union
        /// all".
        /// </summary>
        private void GetFinanceSql(StringBuilder sb) {
            if(finchk.Checked) {
                var tableName = Properties.Resources.FollowTransDlg_GetSql_Finanspostering;
                sb.AppendLine($"select {GetNoterSql("FinPos","f")} ,  {GetFinansenhedsNavnInfoSql("f.Finselskabnr")} as Info, KorselID, TransaktionId, OprettetAf, OprettetDato,{tableName.ConvertToSqlString()} as Tabel, finposid as ID, Finselskabnr, Art, Tekst, BogforingsDato, Belob, BilagsNr from finpos  F (NOLOCK)");
                if(_korsel)
                    sb.AppendLine("where KorselID in ");
                else sb.AppendLine("where TransaktionId in ");
                sb.AppendLine(AddWhere(_korsel));
            }
        }

        private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e) {
           FollowKorsel();
        }

        private void barButtonItem2_ItemClick(object sender, ItemClickEventArgs e) {
            FollowTransaction();
        }

        /// <summary>
        /// Makes sure the window is on screen (1200x600 is passed along), then restores the check
        /// states, dock panels and grid layouts.
        /// </summary>
        private void FollowTransDlg_Shown(object sender, EventArgs e) {
            this.EnsureFormIsVisible(1200, 600);
            LoadSettings();
        }

        /// <summary>
        /// Position and settings are saved on every close attempt, before the form knows whether
        /// the close goes ahead.
        /// </summary>
        private void FollowTransDlg_FormClosing(object sender, FormClosingEventArgs e) {
            _formSettingsHandler.SaveLastPosition();
            SaveSettings();
        }

        private void FollowTransDlg_Load(object sender, EventArgs e) {
            _formSettingsHandler.SetLastPosition();            
        }

        /// <summary>
        /// Refresh (F5) reruns the query with the current mode and checks.
        /// </summary>
        private void barButtonItem4_ItemClick(object sender, ItemClickEventArgs e) {
            ShowData();
        }

        /// <summary>
        /// One-shot: stops itself so the label is cleared once per SetInfo with timeout.
        /// </summary>
        private void infotimer_Tick(object sender, EventArgs e) {
            infotimer.Stop();
            SetInfo("",false);
        }

        /// <summary>
        /// One-shot debounce: fires 400 ms after the last focus change, so moving quickly through
        /// rows loads details only for the row where the user stops.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e) {
            timer1.Stop();
            RefreshDetails();
        }

        /// <summary>
        /// Does nothing when the focused handle is not a FollowTransResult row, such as when the
        /// grid is empty, leaving the previous details and notes in place.
        /// </summary>
        private void RefreshDetails() {
            var transrow = gridView1.GetRow(gridView1.FocusedRowHandle) as FollowTransResult;
            if(transrow!=null) {
                detailInspector.SelectedObject = transrow;
                // Every row of the property grid gets the same resource caption and is made read
                // only after SelectedObject has created the rows.
                var rowprops = from propRow in detailInspector.Rows select propRow.Properties;
                foreach (var properties in rowprops) {
                    properties.Caption = Properties.Resources.FollowTransDlg_RefreshDetails_Vaerdier;
                    properties.ReadOnly = true;
                }

                // Notes are loaded from the comma-separated ids in the row's Noter column.
                LoadNoter(transrow.Noter);
                // The first time details are shown, the panel is widened by one pixel and narrowed
                // again, so size-dependent layout inside the panel runs once with content present.
                if (_firstTime) {
                    dockPanel2.Width++;
                    dockPanel2.Width--;
                    _firstTime = false;
                }
                
            }        
        }

        /// <summary>
        /// Keeps only the comma-separated parts that parse as int. Example: "X1,12, 15" gives
        /// "12,15". When nothing parses, "NULL" is used so the IN clause stays valid and matches no
        /// rows.
        /// </summary>
        private string GetNoteSql(string noter) {
            var sb = new StringBuilder();
            var ids = string.Join(",", noter.Split(',').Select(s => s.Trim()).Where(s => int.TryParse(s, out _)));
            if (ids.Length == 0)
                ids = "NULL";

            sb.AppendLine($"select  Type, Noteid as Id, Dato, (select kodetekst from kode k (NOLOCK) where kodeid = n.NoteType) as NoteType, Bemaerkning");
            // Note Type 1, 2 and 7 map to rtf, ole and txt; every other type uses the stored
            // Filext, or an empty string when Filext is null.
            sb.AppendLine($", case N.Type when 1 then 'rtf' when 2 then 'ole' when 7 then 'txt' else coalesce(n.Filext,'') end as FileType");
            sb.AppendLine($", NoteFoersteLinie as Tekst");
            sb.AppendLine($" from note N (NOLOCK)");
            sb.AppendLine($"where noteid in ({ids})");
            
            return sb.ToString();
        }

        /// <summary>
        /// Same pattern as FindTransaction: the rows are read fully, and errors are logged to the
        /// console and rethrown.
        /// </summary>
        public List<DisplayNote> FindNoter(string noter) {
            var list = new List<DisplayNote>();
            try {
                using (var ConnectionString = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring)) {
                    
                    var sqlCommand = GetNoteSql(noter).GetSqlCommand(ConnectionString);                        
                    ConnectionString.Open();
                    using (var dataReader = sqlCommand.ExecuteReader()) {
                        while (dataReader.Read()) {
                            list.Add(ReadNoteTransaction(dataReader));
                        }
                        ConnectionString.Close();
                    }
                }

            } catch (Exception e) {
                Console.WriteLine(e);
                throw;
            }

            return list;
        }

        /// <summary>
        /// A blank Noter value binds an empty list without touching the database; only a non-blank
        /// value replaces _noteList.
        /// </summary>
        private void LoadNoter(string noter) {
            gridView2.BeginUpdate();
            gridControl2.BeginUpdate();
            try {               

                if (!string.IsNullOrWhiteSpace(noter)) {
                    _noteList = FindNoter(noter);
                    gridControl2.DataSource = _noteList;
                } else {
                    gridControl2.DataSource = new List<DisplayNote>();
                }
            }
            finally {
                gridView2.EndUpdate();
                gridControl2.EndUpdate();
                // Placed in the finally block so the focus moves to the second column whether or
                // not the query throws.
                gridView2.FocusedColumn=gridView2.Columns[1];                
            }
            gridView2.RefreshData();
            gridView2.ClearSelection();
        }

        /// <summary>
        /// Type is read into NoteDataType; the other fields map one to one to the aliases in
        /// GetNoteSql.
        /// </summary>
        public static DisplayNote ReadNoteTransaction(SqlDataReader reader) {
            return new DisplayNote {
                                             Id=reader.SafeGet<int>("Id"),
                                             Dato=reader.SafeGet<DateTime>("Dato"),
                                             Tekst=reader.SafeGet<string>("Tekst"),
                                             Bemaerkning=reader.SafeGet<string>("Bemaerkning"),
                                             NoteType=reader.SafeGet<string>("NoteType"),
                                             NoteDataType=reader.SafeGet<int>("Type"),
                                             FileType=reader.SafeGet<string>("FileType")
                                             
                                 };
        }

        /// <summary>
        /// Restarting timer1 on every change is what makes the 400 ms delay count from the last
        /// focus change.
        /// </summary>
        private void gridView1_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e) {
            timer1.Stop();
            timer1.Start();
        }

        /// <summary>
        /// One-shot: serves both the first load after the constructor and the reload after check
        /// items change.
        /// </summary>
        private void startuptimer_Tick(object sender, EventArgs e) {
            startuptimer.Stop();
            ShowData();
        }

        /// <summary>
        /// The designer wires finchk, krechk, boligchk and debchk to this handler. Restarting the
        /// 1000 ms startuptimer means several toggles in quick succession cause a single ShowData.
        /// </summary>
        private void finchk_CheckedChanged(object sender, ItemClickEventArgs e) {
            startuptimer.Stop();
            startuptimer.Start();
        }

        /// <summary>
        /// Opens the focused note by its Id. Any exception from NoteView is caught and shown as an
        /// error box instead of reaching the grid.
        /// </summary>
        private void gridView2_DoubleClick(object sender, EventArgs e) {
            try {
                var transrow = gridView2.GetRow(gridView2.FocusedRowHandle) as DisplayNote;
                if(transrow!=null) {
                    NoteView.ShowNote(transrow.Id);
                }
            } catch {
                Dialogs.ErrorBox(Properties.Resources.FollowTransDlg_gridView2_DoubleClick_Benyt_eventuelt_BririZa_til_at_vise_noten,
                                    Properties.Resources.FollowTransDlg_gridView2_DoubleClick_Noten_kunne_ikke_vises);
            }
        }

        /// <summary>
        /// Hides the raw id list in the Noter column; gridView1_CustomDrawCell draws an icon there
        /// instead.
        /// </summary>
        private void gridView1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e) {

            if(e.Column.FieldName == "Noter") {
                e.DisplayText = "";
            }
            
        }

        /// <summary>
        /// Draws the Attach1 SVG at half scale, with the current skin's palette, at the top-left of
        /// the cell, only for rows whose Noter is not blank.
        /// </summary>
        private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e) {
            if(e.Column.FieldName == "Noter" && !string.IsNullOrWhiteSpace(((FollowTransResult)gridView1.GetRow(e.RowHandle)).Noter)) {
                var sp = SvgPaletteHelper.GetSvgPalette(LookAndFeel, ObjectState.Normal);
                var pt = e.Bounds.Location;
                e.Cache.DrawImage(Properties.Resources.Attach1.Render(sp, 0.5), pt);                
            }
        }

        /// <summary>
        /// Keeps the value column at half the inspector's width; integer division makes a width of
        /// 301 give (301*2)/4 = 150. The check avoids setting RecordWidth when it is unchanged.
        /// </summary>
        private void detailInspector_Resize(object sender, EventArgs e) {
            int recordWidth = detailInspector.Width * 2 / 4;
            if(detailInspector.RecordWidth != recordWidth) {
                detailInspector.RecordWidth = recordWidth;
            }
        }

        /// <summary>
        /// Hides the FileType text; gridView2_CustomDrawCell shows the file's associated icon in
        /// its place, and the tooltip shows the text.
        /// </summary>
        private void gridView2_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e) {
            if(e.Column.FieldName=="FileType") {
                e.DisplayText = "";
            }
        }

        /// <summary>
        /// Draws a 20x20 icon for the file extension at the cell's top-left, and skips drawing when
        /// no icon is returned.
        /// </summary>
        private void gridView2_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e) {
            if (e.Column.FieldName == "FileType") {
                var note = (DisplayNote) gridView2.GetRow(e.RowHandle);
                if (!string.IsNullOrWhiteSpace(note.FileType)) {
                    var pt = e.Bounds.Location;
                    var bmp= NoteView.ExtractAssociatedIconEx(note.FileType, 20, 20);
                    if(bmp!=null)
                        e.Cache.DrawImage(bmp,pt);
                }
            }
        }

        /// <summary>
        /// Supplies a tooltip only for gridControl2 and only when no other handler has set Info
        /// yet. It must also be over a data cell of the FileType column, whose name is built by the
        /// same ColumnHelper naming, and the note's FileType must not be blank.
        /// </summary>
        private void toolTipController1_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e) {
            if (e.Info != null || e.SelectedControl != gridControl2) return;

            var info = ((GridView) gridControl2.FocusedView).CalcHitInfo(e.ControlMousePosition);

            if (!info.InRowCell || info.RowHandle == -1 ||
                info.Column == null || !info.Column.Name.Equals(ColumnHelper.MakeColName("FileType"))) return;
            if (!(gridView2.GetRow(info.RowHandle) is DisplayNote note) ||
                string.IsNullOrWhiteSpace(note.FileType)) return;
            // The key combines row handle and column, so the controller treats each cell as a
            // separate object and refreshes the tooltip when the mouse moves to another cell.
            var key = info.RowHandle + " - " + info.Column;
            e.Info = new ToolTipControlInfo(key, note.FileType);
        }

        /// <summary>
        /// Uses a RichTextBox only to turn plain text into RTF markup for the print header and
        /// footer options.
        /// </summary>
        private string MakeRtfText(string input) {
            var rtb = new RichTextBox() {Text=input};
            return rtb.Rtf;
        }

        /// <summary>
        /// Exports gridView1 as shown on screen to a new xlsx file with a random name, then opens
        /// it. The header carries the Windows user name and the footer the current date and time.
        /// selected limits the export to the selected rows.
        /// </summary>
        private void TransgvtoExcel(bool selected) {
            var fileName = PathHelper.GetRandomFileName("xlsx");
            var opt = new XlsxExportOptionsEx {ExportType = DevExpress.Export.ExportType.WYSIWYG};
            gridView1.OptionsPrint.RtfPageHeader = MakeRtfText(Environment.UserName);
            gridView1.OptionsPrint.RtfPageFooter = MakeRtfText(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString()); 
            gridView1.OptionsPrint.PrintSelectedRowsOnly = selected;            
            gridView1.ExportToXlsx(fileName, opt);
            ProcessStarter.Start(fileName, false);
        }

        private void Transgv_ExcelValgExport(object sender, EventArgs e) {
            TransgvtoExcel(true);
        }

        private void Transgv_ExcelExport(object sender,EventArgs e) {
            TransgvtoExcel(false);
        }

        /// <summary>
        /// Runs each time the menu opens, adding the two export items (Ctrl+Shift+E for all rows,
        /// Ctrl+Shift+R for the selected rows) to that menu instance.
        /// </summary>
        private void gridView1_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e) {
            var menuItem = new DXMenuItem(Properties.Resources.MainForm_ExternalTransgv_PopupMenuShowing_Exporter_til_Excel, Transgv_ExcelExport) {BeginGroup = true,Shortcut = Shortcut.CtrlShiftE,Tag=sender};
            e.Menu.Items.Add(menuItem);
            menuItem = new DXMenuItem(Properties.Resources.MainForm_ExternalTransgv_PopupMenuShowing_Exporter_til_Valg_Excel, Transgv_ExcelValgExport) { Shortcut = Shortcut.CtrlShiftR, Tag = sender };
            e.Menu.Items.Add(menuItem);
        }
       
        private void gridView1_EditFormPrepared(object sender, EditFormPreparedEventArgs e) {
           
        }
    }
}
