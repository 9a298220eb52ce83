/*
 * Loads the account overview for the period in the two date editors and binds it to the grid. It
 * then starts four background workers on the same list, and each one's completion refreshes the
 * grid on the UI thread. The unbound address and tag columns read per-row dictionaries that those
 * workers fill. Two exports read the grid as it stands: a landscape PDF with a title, period and
 * footer on each page, and an Excel export. The grid layout is loaded and saved per user through
 * the database.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemningUI.BackgroundWorkers;
using BankAfstemningUI.Cache;
using BankAfstemningUI.Database;
using BankAfstemningUI.DisplayClasses;
using BankAfstemningUI.Properties;
using BankAfstemningUI.UiHelper;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraPrinting;
using KonvToolbox;

namespace BankAfstemningUI.Components
{
    /// <summary>
    /// The account overview: each linked bank account with its bank and ledger balances at the
    /// start and end of the period and their differences, exported to PDF or Excel. showAll lists
    /// every account of the customer, otherwise only the accounts the user may see. Addresses,
    /// tags, groups and report dates are filled in the background after the rows are shown.
    /// </summary>
    public partial class AccountOverviewUc : UserControl
    {
        /// <summary>
        /// Fixed at construction and passed to the list on every load, so a refresh never changes
        /// which accounts are listed.
        /// </summary>
        private readonly bool _showAll;
        /// <summary>
        /// Null until the first load and replaced by a new list on each refresh, which is why the
        /// unbound-column handler checks it and its row count.
        /// </summary>
        private DisplayAccountoverviewList _accounts;

        public AccountOverviewUc(bool showAll)
        {
            InitializeComponent();
            _showAll = showAll;
            // The designer constructs the control without runtime data, so it returns before
            // touching PersistentData.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return;
            // Columns are created once here; LoadData only swaps the data source, so a refresh
            // keeps the columns and any layout applied to them.
            PersistentData.ColumnsCreator.CreateAccountOverViewKolonner(gridView1);
        }

        /// <summary>
        /// Write-only: LoadData and GetPeriodText read the date back from the editor, so a new
        /// value takes effect on the next load or refresh.
        /// </summary>
        public DateTime FraDato
        {
            set => fradatoedt.DateTime = value;
        }

        public DateTime TilDato
        {
            set => tildatoedt.DateTime = value;
        }

        public Icon GetIcon()
        {
            return Resources.bankafstemning;
        }

        public void LoadLayout()
        {
            // Ctrl+Shift while the overview opens skips the saved layout, as in GridUc.
            if (ModifierKeys.HasFlag(Keys.Control) && ModifierKeys.HasFlag(Keys.Shift))
                return;
            // The layout is keyed by module, control, view, control name and user initials, so
            // each user gets their own saved layout.
            var layouts = new Layouts(SystemData.Instance.ValdafenDb);
            layouts.LoadLayout(gridView1, "Bankafstemning", "AccountOverviewUc", "gridView1", Name, SystemData.Instance.ActiveUser.UserInit);
        }

        public void SaveLayout()
        {
            var layouts = new Layouts(SystemData.Instance.ValdafenDb);
            // Uses the same key as LoadLayout so that the saved layout is the one loaded next
            // time.
            layouts.SaveLayout(gridView1, "Bankafstemning", "AccountOverviewUc", "gridView1", Name, SystemData.Instance.ActiveUser.UserInit, false);
        }

        private void LoadData()
        {
            // The finally block restores the cursor even if loading throws.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // A new list is built on each load rather than clearing the old one, so a worker
                // still running from an earlier load keeps working on the old list, and its
                // completion only causes a refresh.
                _accounts = new DisplayAccountoverviewList();
                _accounts.LoadData(SystemData.Instance.ActiveUser, SystemData.Instance.SystemSetting.AdressFunctions,
                    fradatoedt.DateTime, tildatoedt.DateTime, _showAll, false, false, PersistentData.GetCalcMethodParams());
                // Rows are shown at once with balances; the worker-filled columns stay empty until
                // the workers finish.
                gridControl1.DataSource = _accounts;
                gridView1.RefreshData();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // The workers start after the cursor is restored, so the user is not kept waiting.
            // Each worker fills its own part of the same rows, and each completion refreshes the
            // grid separately.
            new AddressFinderWorker { RunWorkerCompleted = WorkerCompleted }.FindAdresses(_accounts);
            new TagWorker { RunWorkerCompleted = WorkerCompleted }.HandleTags(_accounts);
            new GruppeWorker { RunWorkerCompleted = WorkerCompleted }.HandleGroups(_accounts);
            new ReportDateWorker { RunWorkerCompleted = WorkerCompleted }.FindReportDate(_accounts);
        }

        /// <summary>
        /// The workers finish on pool threads, so the grid is refreshed on its own thread; a closed
        /// overview is left alone.
        /// </summary>
        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // BeginInvoke needs a window handle, and a disposed control may have been closed while
            // a worker was still running.
            if (!IsHandleCreated || IsDisposed)
                return;
            // BeginInvoke queues the refresh on the UI thread and returns without waiting for it.
            BeginInvoke(new MethodInvoker(() => gridView1.RefreshData()));
        }

        private string GetPeriodText()
        {
            // A fixed day-month-year pattern; the same text goes into both the PDF header and the
            // Excel title.
            return fradatoedt.DateTime.ToString("dd-MM-yyyy") + " - " + tildatoedt.DateTime.ToString("dd-MM-yyyy");
        }

        private void CreatePdf()
        {
            // Each export writes a new file, which is opened afterwards.
            var filename = PathHelper.GetRandomFileName("pdf");
            var ps = new PrintingSystem();
            ps.PageSettings.Landscape = true;
            var link = new PrintableComponentLink(ps) { Component = gridControl1 };
            link.CreateMarginalHeaderArea += Link_CreateMarginalHeaderArea;
            // The footer is filled only when the link's header and footer is a PageHeaderFooter.
            if (link.PageHeaderFooter is PageHeaderFooter phf)
            {
                phf.Footer.Content.Clear();
                // The three entries fill the footer's left, centre and right sections: the time
                // and user initials, nothing, then the page text.
                phf.Footer.Content.Add(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + " " + SystemData.Instance.ActiveUser.UserInit);
                phf.Footer.Content.Add("");
                phf.Footer.Content.Add(Resources.PageReport_ExportToPdf_Side__Page);
                phf.Footer.LineAlignment = BrickAlignment.Center;
            }
            // The document must be created before export; the header event runs during this
            // creation.
            link.CreateDocument();
            link.ExportToPdf(filename);
            // The file is only opened if the export actually wrote it.
            if (File.Exists(filename))
                ProcessStarter.Start(filename);
        }

        /// <summary>
        /// The header of each page: the title and the period.
        /// </summary>
        private void Link_CreateMarginalHeaderArea(object sender, CreateAreaEventArgs e)
        {
            var pageWidth = e.Graph.ClientPageSize.Width;
            using var titleFont = new Font("Tahoma", 14, FontStyle.Bold);
            // The title is measured with the same font it is drawn with, so the period line can
            // start just below it.
            var titleHeight = TextRenderer.MeasureText(Resources.MainForm_barButtonItem12_ItemClick_1_Kontooversigt, titleFont).Height;
            e.Graph.StringFormat = new BrickStringFormat(StringAlignment.Near, StringAlignment.Center);
            e.Graph.Font = titleFont;
            e.Graph.DrawString(Resources.MainForm_barButtonItem12_ItemClick_1_Kontooversigt, Color.Black, new RectangleF(0, 0, pageWidth, titleHeight), BorderSide.None);
            // Switches back to the control's own font for the period line, which is given the font
            // height plus 4 pixels.
            e.Graph.Font = Font;
            e.Graph.DrawString(string.Format(Resources.AccountOverviewUc_CreatePdf_Dato__0_, GetPeriodText()), Color.Black,
                new RectangleF(0, titleHeight, pageWidth, Font.Height + 4), BorderSide.None);
        }

        private void AccountOverviewUc_Load(object sender, EventArgs e)
        {
            // The same design-time guard as the constructor, because loading needs runtime data.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return;
            LoadData();
        }

        private void opdaterbtn_Click(object sender, EventArgs e)
        {
            LoadData();
        }

        private void pdfbtn_Click(object sender, EventArgs e)
        {
            CreatePdf();
        }

        private void excelbtn_Click(object sender, EventArgs e)
        {
            // Passes the same title and period text as the PDF header.
            gridView1.ExportViewToExcel(false, Resources.MainForm_barButtonItem12_ItemClick_1_Kontooversigt + " " + GetPeriodText());
        }

        /// <summary>
        /// The address-function columns (Kodeid_n) and the tag columns (Tag_n) read the values the
        /// workers put on each row.
        /// </summary>
        private void gridView1_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            // Only requests for values are answered; values the grid tries to set are ignored.
            if (e?.Column?.FieldName == null || !e.IsGetData)
                return;
            // Guards against a request arriving before the first load or for an index outside the
            // current list.
            if (_accounts == null || e.ListSourceRowIndex < 0 || e.ListSourceRowIndex >= _accounts.Count)
                return;
            var row = _accounts[e.ListSourceRowIndex];

            var fieldName = e.Column.FieldName;
            // For example, the field "Kodeid_12" parses to 12 and shows AdrFunkNameValue[12], and
            // "Tag_3" shows TagValue[3]. A missing key or a number that does not parse leaves
            // e.Value as the grid passed it.
            if (fieldName.StartsWith("Kodeid_", StringComparison.InvariantCultureIgnoreCase)
                && int.TryParse(fieldName.Substring("Kodeid_".Length), out var kodeId)
                && row.AdrFunkNameValue != null && row.AdrFunkNameValue.TryGetValue(kodeId, out var adresse))
            {
                e.Value = adresse;
            }
            else if (fieldName.StartsWith("Tag_", StringComparison.InvariantCultureIgnoreCase)
                && int.TryParse(fieldName.Substring("Tag_".Length), out var tagId)
                && row.TagValue != null && row.TagValue.TryGetValue(tagId, out var tag))
            {
                e.Value = tag;
            }
        }
    }
}
