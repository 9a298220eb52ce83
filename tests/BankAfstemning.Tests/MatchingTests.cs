/*
 * Exercises TransactionMergeHelper against the seeded reconciliation data. Each test inserts bank
 * lines and ledger postings and builds the lists through Load. It then runs a manual merge, an
 * automatic merge or an unmerge, and reads the link table and the mapped flags back with SQL. The
 * lists are filled from the database when they are constructed, so Load must run after the rows
 * are inserted and again after any row changes. The fields keep the lists the latest helper was
 * built on, so assertions and later toggles work on those same instances.
 */
using System.Collections.Generic;
using System.Linq;
using BankAfstemning.Models;
using Xunit;

namespace BankAfstemning.Tests
{
    /// <summary>
    /// Matching bank lines to ledger postings by hand, automatically by the configured method, and
    /// undoing matches, through TransactionMergeHelper as the reconciliation page and the automatic
    /// run use it.
    /// </summary>
    public class MatchingTests : ReconciliationDatabase
    {
        /// <summary>
        /// Set by Load and reused afterwards by assertions and by ToggleTransactions in the undo
        /// test, so they always refer to the lists behind the most recent helper.
        /// </summary>
        private BankTransactionList _bank;
        private ExternalTransactionList _ledger;
        private ExternalAccountList _accounts;

        /// <summary>
        /// Builds fresh bank and ledger lists for March 2024 and a helper over them, so rows
        /// inserted or changed since the previous call are seen only after calling Load again.
        /// </summary>
        private TransactionMergeHelper Load()
        {
            _bank = new BankTransactionList(Db, BankAccountId, From, To, Translator.Instance, false);
            _ledger = new ExternalTransactionList(Db, 1, From, To, false, true, "FinPos", "DSExternalTransaction");
            _accounts = Accounts();
            return new TransactionMergeHelper(_ledger, _bank, _accounts);
        }

        /// <summary>
        /// Ids of bank lines flagged IsMapped, sorted so assertions can compare against a fixed
        /// array.
        /// </summary>
        private List<int> MappedBank() => Column<int>("select DSBankTransactionId from DSBankTransaction where IsMapped = 1 order by 1");

        /// <summary>
        /// Each link as ledger id, dash and bank text: posting 1 linked to the line with text
        /// Husleje gives 1-Husleje. Ordering by that string keeps comparisons stable.
        /// </summary>
        private List<string> Links() => Column<string>(
            "select cast(DSExternTransactionId as varchar(10)) + '-' + [Text] from DSTransactionMapping m join DSBankTransaction b on b.DSBankTransactionId = m.DSBankTransactionId order by 1");

        [Fact]
        public void MatchingABankLineToAPosting_LinksAndStampsBoth_AndTheAccountBecomesReconciled()
        {
            var bankId = Bank("2024-03-04", 100, "Husleje");
            Posting(1, "2024-03-04", 100, "Husleje marts");
            var helper = Load();

            // One line and one posting, both 100 on the same day: the totals agree, so the helper
            // links them.
            helper.MergeTransactions(User, _ledger.ToList(), _bank.ToList(), settings: new UserSettingsClass(), calcMethodParams: Params());

            Assert.Equal(new[] { "1-Husleje" }, Links());
            Assert.Equal(new[] { bankId }, MappedBank());
            Assert.Equal(1, Scalar<int>("select count(*) from DSExternalTransaction where FinPosId = 1 and IsMapped = 1"));
            // The posting's AfstemId is expected to hold the bank line id negated: for bank id 1
            // it becomes -1.
            Assert.Equal(-bankId, Scalar<int>("select AfstemId from FinPos where FinPosId = 1"));
            Assert.Equal("Afstemt|AB", Scalar<string>("select AfstemningsNote + '|' + AfstemtAf from FinPos where FinPosId = 1"));
            // With its only posting matched, the account list object already in memory is expected
            // to report the account as reconciled, without reloading.
            Assert.True(_accounts.Single().IsAttuned);
        }

        [Fact]
        public void AnAccountReconciledAgainstImportedPostings_IsMatchedInTheImportTables()
        {
            var bankId = Bank("2024-03-04", 100, "Husleje");
            // With ReconciliationType 2 the posting lives in DSFinancialTransaction, and the
            // assertions expect the link flags in DSExternalFinancialTransaction rather than in
            // FinPos and DSExternalTransaction.
            Execute(@"update DSBankAccount set ReconciliationType = 2
                      insert into DSFinancialTransaction (FinSelskabNr, Art, BogforingsDato, Tekst, Belob, BilagsNr) values (10, '5810', '2024-03-04', 'Husleje', 100, '1')");
            // The same two table names go to the merge params and to the ledger list, so reading
            // and writing both use the import tables.
            var calc = Params();
            calc.ExternalTransactionTable = "DSFinancialTransaction";
            calc.ExternalTransactionLink = "DSExternalFinancialTransaction";
            _bank = new BankTransactionList(Db, BankAccountId, From, To, Translator.Instance, false);
            _ledger = new ExternalTransactionList(Db, 1, From, To, false, true, calc.ExternalTransactionTable, calc.ExternalTransactionLink);

            new TransactionMergeHelper(_ledger, _bank, Accounts()).MergeTransactions(User, _ledger.ToList(), _bank.ToList(), settings: new UserSettingsClass(), calcMethodParams: calc);

            Assert.Equal(new[] { "1-Husleje" }, Links());
            Assert.Equal(1, Scalar<int>("select count(*) from DSExternalFinancialTransaction where FinPosId = 1 and IsMapped = 1"));
            Assert.Equal(-bankId, Scalar<int>("select AfstemId from DSFinancialTransaction where FinPosId = 1"));
            // A fresh ledger list over the import tables comes back empty, so matched imported
            // postings drop out of the open list.
            Assert.Empty(new ExternalTransactionList(Db, 1, From, To, false, true, calc.ExternalTransactionTable, calc.ExternalTransactionLink));
        }

        [Fact]
        public void SeveralRowsAreMatched_OnlyWhenTheirTotalsAgree()
        {
            // One line of 150 against postings of 100 and 40, which sum to 140. The totals differ,
            // so the first merge must leave everything unlinked.
            Bank("2024-03-04", 150, "Samlet");
            Posting(1, "2024-03-04", 100, "A");
            Posting(2, "2024-03-04", 40, "B");
            var helper = Load();

            helper.MergeTransactions(User, _ledger.ToList(), _bank.ToList(), settings: new UserSettingsClass(), calcMethodParams: Params());
            Assert.Empty(Links());

            // Raising posting 2 to 50 gives 100 + 50 = 150. Load is needed again so the lists see
            // the new amount, and then both postings link to the one line.
            Execute("update FinPos set Belob = 50 where FinPosId = 2");
            helper = Load();
            helper.MergeTransactions(User, _ledger.ToList(), _bank.ToList(), settings: new UserSettingsClass(), calcMethodParams: Params());
            Assert.Equal(new[] { "1-Samlet", "2-Samlet" }, Links());
        }

        [Fact]
        public void AutoMatching_ByDays_PairsRowsWithinTheWindow_AlsoAGroupOfADayAgainstOneLine()
        {
            // With a 2-day window, the invoice line of 4 March pairs with the posting of 6 March,
            // two days later. The line of 250 on 10 March pairs with the postings of 200 + 50 on
            // that day. The line of 20 March stays open, because its posting comes 8 days later.
            Bank("2024-03-04", 100, "Faktura 4711");
            Bank("2024-03-10", 250, "Samlet");
            Bank("2024-03-20", 75, "Langt fra");
            Posting(1, "2024-03-06", 100, "Faktura 4711");
            Posting(2, "2024-03-10", 200, "A");
            Posting(3, "2024-03-10", 50, "B");
            Posting(4, "2024-03-28", 75, "Langt fra");

            Load().AutoMergeTransactionsOnAccount(User, AutoafstemMetode.Days, "2", false, new UserSettingsClass(), Params());

            Assert.Equal(new[] { "1-Faktura 4711", "2-Samlet", "3-Samlet" }, Links());
            // Only two bank lines are auto-matched although three links exist, because the group
            // of two postings shares one line.
            Assert.Equal(2, Scalar<int>("select count(*) from DSBankTransaction where IsAutoMapped = 1"));

            // The Month method with 0 then pairs the remaining rows of 20 and 28 March, which fall
            // in the same month.
            Load().AutoMergeTransactionsOnAccount(User, AutoafstemMetode.Month, "0", false, new UserSettingsClass(), Params());
            Assert.Contains("4-Langt fra", Links());
        }

        [Fact]
        public void AutoMatching_MatchesByText_PastABankLineWithoutText()
        {
            // Bank always writes a text, so the text is cleared afterwards. This line has the
            // lowest id and an amount of 30.
            var noText = Bank("2024-03-05", 30, "x");
            Execute($"update DSBankTransaction set [Text] = null where DSBankTransactionId = {noText}");
            Bank("2024-03-04", 60, "Husleje 1");
            Bank("2024-03-04", 40, "Husleje 2");
            Posting(1, "2024-03-04", 100, "Husleje");

            // The posting of 100 is expected to link to the Husleje lines of 60 + 40, passing over
            // the line with null text instead of failing on it.
            Load().AutoMergeTransactionsOnAccount(User, AutoafstemMetode.Days, "0", false, new UserSettingsClass(), Params());

            Assert.Equal(new[] { "1-Husleje 1", "1-Husleje 2" }, Links());
        }

        [Fact]
        public void AutoMatching_ByBankDays_BridgesAWeekend_WhereTheSameNumberOfDaysDoesNot()
        {
            // Friday 8 March to Monday 11 March is 3 calendar days but 1 bank day. Days with 1
            // therefore finds nothing, while BankDays with 1 links the two.
            Bank("2024-03-08", 100, "Fredag");
            Posting(1, "2024-03-11", 100, "Mandag");

            Load().AutoMergeTransactionsOnAccount(User, AutoafstemMetode.Days, "1", false, new UserSettingsClass(), Params());
            Assert.Empty(Links());

            Load().AutoMergeTransactionsOnAccount(User, AutoafstemMetode.BankDays, "1", false, new UserSettingsClass(), Params());
            Assert.Equal(new[] { "1-Fredag" }, Links());
        }

        [Fact]
        public void UndoingAMatch_UndoesEveryRowLinkedToIt_FromEitherSide()
        {
            Bank("2024-03-10", 250, "Samlet");
            Bank("2024-03-12", 30, "Gebyr");
            Posting(1, "2024-03-10", 200, "A");
            Posting(2, "2024-03-10", 50, "B");
            Posting(3, "2024-03-12", 30, "Gebyr");
            // Runs the automatic match from scratch and checks that all three links exist. It then
            // toggles both lists so the matched rows, which the undo calls below select, are in
            // them, and returns a helper over those lists.
            TransactionMergeHelper MatchAll()
            {
                Load().AutoMergeTransactionsOnAccount(User, AutoafstemMetode.Days, "0", false, new UserSettingsClass(), Params());
                Assert.Equal(3, Links().Count);
                _bank.ToggleTransactions(BankAccountId, true, false, false, From, To);
                _ledger.ToggleTransactions(1, true, false, false, From, To, false, "FinPos", "DSExternalTransaction");
                return new TransactionMergeHelper(_ledger, _bank, _accounts);
            }

            // one ledger posting (the selected row of the ledger grid)
            MatchAll().UnmergeExternalTransaction(User, _ledger.Single(t => t.TransactionId == 2), new UserSettingsClass(), Params());
            // Undoing posting 2 also undoes posting 1, because both share the 250 line. Only the
            // Gebyr link survives.
            Assert.Equal(new[] { "3-Gebyr" }, Links());
            Assert.Equal(0, Scalar<int>("select count(*) from DSExternalTransaction where FinPosId in (1, 2) and IsMapped = 1"));
            Assert.Equal(0, Scalar<int>("select count(*) from FinPos where FinPosId in (1, 2) and AfstemId is not null"));

            // the selected or filtered bank lines
            MatchAll().UnmergeBankTransactions(User, _bank.Where(t => t.Text == "Gebyr").ToList(), new UserSettingsClass(), Params());
            // Undoing from the bank side through the Gebyr line removes only its link and leaves
            // the 250 group intact.
            Assert.Equal(new[] { "1-Samlet", "2-Samlet" }, Links());

            // all rows of both grids
            var helper = MatchAll();
            // Undoing every bank line and then every posting leaves no link, no mapped bank line
            // and no mapped posting.
            helper.UnmergeBankTransactions(User, _bank.ToList(), new UserSettingsClass(), Params());
            helper.UnmergeExternalTransactions(User, _ledger.ToList(), new UserSettingsClass(), Params());
            Assert.Empty(Links());
            Assert.Empty(MappedBank());
            Assert.Equal(0, Scalar<int>("select count(*) from DSExternalTransaction where IsMapped = 1"));
        }
    }
}
