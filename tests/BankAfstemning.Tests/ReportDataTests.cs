/*
 * Builds RapportData for the seeded account over March 2024. It checks the saldo of each section
 * row, found by HiddenSort, and which bank lines and postings each section lists. Report reads the
 * account and loads the report anew on each call, so rows or settings a test changes first are
 * seen. The expected sums follow from the seed: opening 1000, matched 100, bank-only -40 and
 * ledger-only -30.
 */
using System;
using System.Linq;
using BankAfstemning.Models;
using BankAfstemning.Report;
using Xunit;

namespace BankAfstemning.Tests
{
    /// <summary>
    /// The reconciliation report of March 2024 for the cash account Drift (5810 of company 10) and
    /// its bank account, opened with 1000 on 1 March: a deposit of 100 matched in bank and ledger, a
    /// payment of 40 only in the bank and one of 30 only in the ledger.
    /// </summary>
    public class ReportDataTests : StandInDatabase
    {
        private static readonly DateTime From = new DateTime(2024, 3, 1), To = new DateTime(2024, 3, 31);

        public ReportDataTests()
        {
            Execute(@"insert into Finselskab (FinSelskabId, FinSelskabNr, FinSelskabNavn) values (1, 10, 'Boligselskabet')
                      insert into FinKtoPlanArter (FinKtoPlanArterId, FinSelskabNr, Art, KontoTekst) values (1, 10, '5810', 'Bank')
                      insert into CheckKonto (CheckKontoId, FinSelskabNr, CheckKontoNavn, Art) values (1, 10, 'Drift', '5810')
                      insert into DSBankAccount (DSUserId, Id, Name, LinkedAccountId, PrimoSaldo, PrimoSaldoDate) values (0, 'k1', 'Drift', 1, 1000, '2024-03-01')
                      insert into DSBankTransaction (DSBankAccountId, Id, [Date], [Text], Amount, IsMapped) values
                      (1, 'b1', '2024-03-04', 'Indbetaling', 100, 1), (1, 'b2', '2024-03-10', 'Gebyr', -40, 0)
                      insert into FinPos (FinPosId, FinSelskabNr, Art, BogforingsDato, Tekst, Belob) values
                      (1, 10, '5810', '2024-02-28', 'Primo', 1000), (2, 10, '5810', '2024-03-04', 'Husleje', 100), (3, 10, '5810', '2024-03-20', 'Vand', -30)
                      insert into DSExternalTransaction (FinPosId, IsMapped) values (2, 1)
                      insert into DSTransactionMapping (DSExternTransactionId, DSBankTransactionId, Mapped) values (2, 1, '2024-04-02')");
        }

        /// <summary>
        /// The account list is read for the same period as the report; loadAll and loadOld are
        /// passed through.
        /// </summary>
        private RapportData Report(bool loadAll, DateTime to, bool loadOld = false)
        {
            var account = new ExternalAccountList(Db, null, From, to).Single();
            var report = new RapportData(Db, account) { AddColumnsHeaders = true };
            report.LoadDataNew(From, to, loadOld, false, loadAll, false, "da");
            return report;
        }

        /// <summary>
        /// Each section has exactly one row with that HiddenSort, otherwise Single throws.
        /// </summary>
        private static decimal? Sum(RapportData report, int section) => report.Single(r => r.HiddenSort == section).Saldo;

        [Fact]
        public void TheReport_ListsWhatIsOnlyInTheBankOrTheLedger_AndTheBalancesAgree()
        {
            var report = Report(false, To);

            // Section 2 holds the bank balance of 1060 and section 10 the ledger balance of 1070.
            // Section 6 adds the ledger-only -30 to the bank side and section 13 the bank-only -40
            // to the ledger side, both giving 1030, so section 14 shows 0.
            Assert.Equal(1060m, Sum(report, 2));
            Assert.Equal(1030m, Sum(report, 6));
            Assert.Equal(1070m, Sum(report, 10));
            Assert.Equal(1030m, Sum(report, 13));
            Assert.Equal(0m, Sum(report, 14));
            Assert.Equal(0m, report[0].Saldo);
            // Section 4 lists the March postings with their mapping state, and section 12 the bank
            // line with no counterpart.
            Assert.Equal(new[] { "Husleje 100 True", "Vand -30 False" }, report.Where(r => r.HiddenSort == 4)
                .Select(r => $"{r.ExtText} {r.Saldo:0} {r.HasMapping()}"));
            Assert.Equal(new[] { "Gebyr" }, report.Where(r => r.HiddenSort == 12).Select(r => r.ExtText));
        }

        [Fact]
        public void AMatchToABankLineAfterTheEndDate_CountsAsOpen_UnlessAllMatchesAreLoaded()
        {
            // Moving the matched bank line to 2 April puts its match after the report's end date.
            Execute(@"update DSBankTransaction set [Date] = '2024-04-02' where Id = 'b1'");

            var report = Report(false, To);

            // The bank balance becomes 1000 - 40 = 960. Counting posting 2 as open adds 100 - 30
            // to give 1030. With loadAll it counts as matched, leaving 960 - 30 = 930.
            Assert.Equal(new[] { false, false }, report.Where(r => r.HiddenSort == 4).Select(r => r.IsMapped));
            Assert.Equal(new DateTime(2024, 4, 2), report.Single(r => r.ExtText == "Husleje").BankTransDate);
            Assert.Equal(1030m, Sum(report, 6));

            report = Report(true, To);

            Assert.Equal("Indbetaling", report.Single(r => r.ExtText == "Husleje").BankText);
            Assert.Equal(930m, Sum(report, 6));
        }

        [Fact]
        public void EarlierOpenBankLines_AreAdded_AndAReversalWithoutItsCounterpart_IsSetApartAndCounted()
        {
            SystemData.Instance.SystemSetting = new SystemSettings();
            // Adds an open February bank line of -15 and three postings marked reversed. The 25
            // and -25 cancel as a pair, while 12 has no counterpart.
            Execute(@"insert into DSBankTransaction (DSBankAccountId, Id, [Date], [Text], Amount) values (1, 'b0', '2024-02-20', 'Gammel', -15)
                      insert into FinPos (FinPosId, FinSelskabNr, Art, BogforingsDato, Tekst, Belob) values
                      (4, 10, '5810', '2024-03-15', 'Retur', 25), (5, 10, '5810', '2024-03-16', 'Retur', -25), (6, 10, '5810', '2024-03-18', 'Fejl', 12)
                      insert into DSExternalTransaction (FinPosId, IsTilbageFoert) values (4, 1), (5, 1), (6, 1)");

            // loadOld pulls the February line in, so section 12 lists it after Gebyr.
            var report = Report(false, To, true);

            Assert.Equal(new[] { "Gebyr", "Gammel" }, report.Where(r => r.HiddenSort == 12).Select(r => r.ExtText));
            Assert.Equal(new[] { "Fejl" }, report.Where(r => r.HiddenSort == 5).Select(r => r.ExtText));
            // The lone reversal of 12 goes into section 5 and is counted. Section 6 becomes 1030 +
            // 12, and the ledger side becomes 1070 + 12 = 1082, less the bank-only 40 and 15,
            // giving 1027.
            Assert.Equal(1030m + 12m, Sum(report, 6));
            Assert.Equal(1082m - 55m, Sum(report, 13));
        }

        [Fact]
        public void TheLazyReport_ReadsTheBankLinesMatchesAsTheFullOneDoes()
        {
            // Bank line b2 is matched to a posting of 5 April, after the period, so it should
            // appear unmatched and carry that date.
            Execute(@"insert into FinPos (FinPosId, FinSelskabNr, Art, BogforingsDato, Tekst, Belob) values (7, 10, '5810', '2024-04-05', 'Gebyr', -40)
                      insert into DSTransactionMapping (DSExternTransactionId, DSBankTransactionId, Mapped) values (7, 2, '2024-04-05')
                      update DSBankTransaction set IsMapped = 1 where Id = 'b2'");
            // Sets the experimental flag before the report is built and renders section 12 as
            // text, mapped state and date, so the lazy and full loads compare as plain strings.
            string BankLines(bool lazy)
            {
                SystemData.Instance.SystemSetting = new SystemSettings { ExperimentalFeatureString = $"UseLazyLoadOnReport={lazy}|" };
                return string.Join(",", Report(false, To).Where(r => r.HiddenSort == 12).Select(r => $"{r.ExtText} {r.IsMapped} {r.BankTransDate:yyyy-MM-dd}"));
            }

            Assert.Equal("Gebyr False 2024-04-05", BankLines(false));
            Assert.Equal(BankLines(false), BankLines(true));
            // Leaves the shared setting at UseLazyLoadOnReport=False after the lazy run.
            BankLines(false);
        }
    }
}
