using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using BankAfstemning.Models;
using BankAfstemningUI.Cache;
using Xunit;
using static BankAfstemningUI.Tests.ReconciliationTestData;

namespace BankAfstemningUI.Tests
{
    /// <summary>
    /// The report page ("Afstemningsrapport"): the report of the chosen account shown, and written
    /// to xlsx and pdf by its "Excel" and "Pdf" buttons.
    /// </summary>
    [Collection("UI")]
    public class ReportPageTests
    {
        private readonly UiFixture _ui;

        public ReportPageTests(UiFixture ui)
        {
            _ui = ui;
            ui.NewDatabase();
            // Husleje is matched; Vand is only in the bank and Gebyr only in the ledger.
            var bankId = _ui.Bank(100, "Husleje");
            _ui.Bank(75, "Vand");
            _ui.Posting(1, 100, "Husleje marts");
            _ui.Posting(2, -30, "Gebyr");
            _ui.Matched(bankId, 1);
        }

        /// <summary>MainForm on the report page, the account chosen and "Vis rapport" clicked.</summary>
        private MainForm ShowReport()
        {
            var form = _ui.ShowMainForm();
            _ui.Click(form, "rapportfane");
            _ui.Ui(() =>
            {
                var accounts = Grid(PersistentData.ReportPage, "EAgv1");
                accounts.FocusedRowHandle = 0;
                accounts.SelectRow(0);
            });
            _ui.Click(PersistentData.ReportPage, "viskontorpt");
            return form;
        }

        private RapportTransaction[] ReportRows() => _ui.Ui(() =>
        {
            var view = Grid(PersistentData.ReportPage, "rapportgv");
            return Enumerable.Range(0, view.RowCount).Select(h => (RapportTransaction)view.GetRow(h)).ToArray();
        });

        [Fact]
        public void ShowReport_ListsTheOpenLinesOfBothSides_WithTheBalancesAndNoDifference()
        {
            ShowReport();

            var rows = ReportRows();
            Assert.Equal(new[] { "Gebyr" }, rows.Where(r => r.HiddenSort == 4).Select(r => r.ExtText));
            Assert.Equal(new[] { "Vand" }, rows.Where(r => r.HiddenSort == 12).Select(r => r.ExtText));
            Assert.Equal(175m, rows.Single(r => r.HiddenSort == 2).Saldo);
            Assert.Equal(70m, rows.Single(r => r.HiddenSort == 10).Saldo);
            Assert.Equal(0m, rows.Single(r => r.HiddenSort == 14).Saldo);
            Assert.DoesNotContain(rows, r => r.ExtText != null && r.ExtText.Contains("{0}"));
        }

        /// <summary>
        /// Clicks the export button; the file is then opened in the machine's viewer, and with none
        /// (as here) Process.Start fails after writing it. Returns the file written.
        /// </summary>
        private string Export(string button, string extension)
        {
            var start = DateTime.Now.AddSeconds(-1);
            var error = Record.Exception(() => _ui.Click(PersistentData.ReportPage, button));
            Assert.True(error == null || error is Win32Exception, error?.ToString());
            return new DirectoryInfo(Path.GetTempPath()).GetFiles("*." + extension).Where(f => f.LastWriteTime >= start).OrderBy(f => f.LastWriteTime).Last().FullName;
        }

        [Fact]
        public void Excel_WritesTheReportsRowsToAnXlsxFile()
        {
            ShowReport();

            var file = Export("barButtonItem145", "xlsx");

            using (var book = new ClosedXML.Excel.XLWorkbook(file))
            {
                var texts = book.Worksheets.First().CellsUsed().Select(c => c.GetString()).ToList();
                Assert.Contains("Vand", texts);
                Assert.Contains("Gebyr", texts);
            }
            File.Delete(file);
        }

        [Fact]
        public void Pdf_WritesTheReportToAPdfFile()
        {
            ShowReport();

            var file = Export("barButtonItem146", "pdf");

            Assert.StartsWith("%PDF", File.ReadAllText(file));
            File.Delete(file);
        }
    }
}
