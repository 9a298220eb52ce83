/*
 * Checks the start page that MainForm shows, against data where company 10's only account is
 * reconciled and company 20's account has an open line. The tests cover the per-company counts
 * with the chart's share, the double-click that opens the reconciliation tab on the company's
 * account, and an alarm rule listing the flagged account. ShowCompanies is the shared entry: it
 * starts MainForm and waits for both company rows. Every read of a control goes through _ui.Ui on
 * the UI thread, reaching private fields by name.
 */
using System.Linq;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemningUI.Cache;
using BankAfstemningUI.Components;
using BankAfstemningUI.DisplayClasses;
using DevExpress.XtraGrid.Views.Grid;
using KonvToolbox;
using Xunit;
using static BankAfstemningUI.Tests.ReconciliationTestData;

namespace BankAfstemningUI.Tests
{
    /// <summary>
    /// The start page as MainForm's start shows it: the statistics charts and the overview of
    /// reconciled accounts per company, which leads to the company's reconciliation.
    /// </summary>
    [Collection("UI")]
    public class StartPageTests
    {
        private readonly UiFixture _ui;

        public StartPageTests(UiFixture ui)
        {
            _ui = ui;
            // NewDatabase has to come first: it closes the forms, resets the server and
            // SystemData, and only then can this test's rows be inserted.
            ui.NewDatabase();
            // Company 10's Driftskonto is reconciled (its line matched); company 20's account has an open line.
            var bankId = _ui.Bank(100, "Husleje");
            _ui.Posting(1, 100, "Husleje marts");
            _ui.Matched(bankId, 1);
            _ui.SecondAccount();
        }

        /// <summary>MainForm started, once the start page's company overview has its rows.</summary>
        private GridView ShowCompanies()
        {
            _ui.ShowMainForm();
            var companies = _ui.Ui(() => UiFixture.Field<GridView>(UiFixture.Field<GridUc>(PersistentData.StartPage, "gridUc1"), "gridView1"));
            // The overview may fill only after the message loop has run, so this polls until there
            // is one row per company.
            _ui.WaitUntil(() => companies.RowCount == 2);
            return companies;
        }

        [Fact]
        public void StartPage_CountsTheReconciledAccountsPerCompany_AndChartsTheirShare()
        {
            var companies = ShowCompanies();

            var stats = _ui.Ui(() => UiFixture.Field<DevExpress.XtraEditors.GroupControl>(UiFixture.Field<StatsUc>(PersistentData.StartPage, "statsUc1"), "messagesgc"));
            _ui.WaitUntil(() => stats.Controls.OfType<AccountGraphUc>().Any(g => g.Title == "Afstemte konti"));
            _ui.Ui(() =>
            {
                // The rows are sorted by company number because the grid's order is not asserted;
                // each string reads reconciled/unreconciled/total.
                Assert.Equal(new[] { "Boligselskabet 1/0/1", "Andelsforeningen 0/1/1" }, Enumerable.Range(0, 2).Select(h => (FinansenhedsData)companies.GetRow(h))
                    .OrderBy(c => c.Finselskabnr).Select(c => $"{c.Finselskabnavn} {c.Afstemte}/{c.Uafstemte}/{c.Total}"));
                // One of the two accounts is reconciled, which gives 50 %; the trailing space is
                // part of the expected subtitle.
                Assert.Equal("50 % ", stats.Controls.OfType<AccountGraphUc>().Single(g => g.Title == "Afstemte konti").Subtitle);
                // No alarm rules: no alarm list.
                Assert.False(UiFixture.Field<GridUc>(PersistentData.StartPage, "gridUc2").Visible);
            });
        }

        [Fact]
        public void DoubleClickOnACompany_OpensTheReconciliationOnItsAccount()
        {
            var companies = ShowCompanies();

            _ui.Ui(() =>
            {
                // The row handle is found by company number rather than position, because the
                // grid's order is not fixed.
                var handle = Enumerable.Range(0, 2).Single(h => ((FinansenhedsData)companies.GetRow(h)).Finselskabnr == 20);
                companies.ClearSelection();
                companies.FocusedRowHandle = handle;
                companies.SelectRow(handle);
                // The handler is invoked directly after the row is focused and selected, as a
                // user's double-click would leave the grid.
                UiFixture.Call(UiFixture.Field<GridUc>(PersistentData.StartPage, "gridUc1"), "gridView1_DoubleClick", companies, System.EventArgs.Empty);
            });

            _ui.Ui(() =>
            {
                var form = (MainForm)PersistentData.StartPage.FindForm();
                Assert.Same(UiFixture.Field<DevExpress.XtraTab.XtraTabPage>(form, "afstemtp"), UiFixture.Field<DevExpress.XtraTab.XtraTabControl>(form, "pagestc").SelectedTabPage);
                var accounts = Grid(form, "EAgv");
                Assert.Equal("Anlæg", ((ExternalAccount)accounts.GetRow(accounts.FocusedRowHandle)).Name);
            });
        }
    
        [Fact]
        public void AlarmRules_ListTheAccountsTheyFlag()
        {
            // With a date on konto-drift, only the other account has no "Afstemt til dato", so the
            // rule below should match just that one.
            _ui.Execute($"update DSBankAccount set TilDato = '{Today}' where Id = 'konto-drift'");
            SystemData.Instance.SystemSetting.AlarmRegler = new System.Collections.Generic.List<AlarmRegel>
            {
                new AlarmRegel { Navn = new KonvToolbox.CData("Ikke afstemt"), Pattern = "IsNull([Afstemt til dato])" }
            }.SaveToXmlString();
            // The rule must be saved before ShowCompanies so that the start page sees it when it
            // is built.
            SystemData.Instance.SaveSettings(SystemData.Instance.SystemSetting);

            ShowCompanies();

            var alarms = _ui.Ui(() => UiFixture.Field<GridUc>(PersistentData.StartPage, "gridUc2"));
            var view = _ui.Ui(() => UiFixture.Field<GridView>(alarms, "gridView1"));
            _ui.WaitUntil(() => view.RowCount > 0);
            _ui.Ui(() =>
            {
                Assert.True(alarms.Visible);
                // Assert.Single requires exactly one alarm; the text joins the account name and
                // the rule name.
                var alarm = (AlarmData)Assert.Single(Enumerable.Range(0, view.RowCount).Select(view.GetRow));
                Assert.Equal("Anlæg: Ikke afstemt", alarm.Name + ": " + alarm.Navn);
            });
        }
    }
}
