/*
 * Exercises BankTransactionList and ExternalTransactionList against the rows the constructor
 * stores for one bank account and cash account 1. The tests check which rows each list holds after
 * loading, after toggling, after ignoring and after fetching older rows. Each test builds its
 * lists from the database itself, so the expectations rest only on the rows written here and on
 * the period From to To. Row texts double as ids, and the assertions compare sorted texts so they
 * do not depend on the order of the lists.
 */
using System.Linq;
using BankAfstemning.Models;
using Xunit;

namespace BankAfstemning.Tests
{
    /// <summary>
    /// The bank lines and ledger postings of the account for a period, as the reconciliation page
    /// loads them: the unhandled ones, then the reconciled, ignored and reversed ones by toggle.
    /// </summary>
    public class TransactionJobsTests : ReconciliationDatabase
    {
        public TransactionJobsTests()
        {
            // Each state appears once on each side inside the period. There is also an April row,
            // which no list ever shows, not even with every toggle on.
            Bank("2024-03-04", 100, "Open");
            Bank("2024-03-05", 200, "Matched", "m");
            Bank("2024-03-06", 300, "Ignored", "i");
            Bank("2024-03-07", 400, "Reversed", "t");
            Bank("2024-04-07", 500, "April");
            Posting(1, "2024-03-04", 100, "Open");
            Posting(2, "2024-03-05", 200, "Matched", "m");
            Posting(3, "2024-03-06", 300, "Ignored", "i");
            Posting(4, "2024-03-07", 400, "Reversed", "t");
            Posting(5, "2024-04-07", 500, "April");
            // Links posting 2 to the bank line with Id 'Matched'. The LinkedTransactionIds checked
            // below, on both sides, come from this row.
            Execute("insert into DSTransactionMapping (DSExternTransactionId, DSBankTransactionId) select 2, DSBankTransactionId from DSBankTransaction where Id = 'Matched'");
        }

        [Fact]
        public void ThePeriodShowsTheUnhandledRows_AndEachToggleAddsOrRemovesItsRows()
        {
            var bank = new BankTransactionList(Db, BankAccountId, From, To, Translator.Instance, false);
            var ledger = new ExternalTransactionList(Db, 1, From, To, false, true, "FinPos", "DSExternalTransaction");
            Assert.Equal(new[] { "Open" }, bank.Select(t => t.Text));
            Assert.Equal(new[] { "Open" }, ledger.Select(t => t.Text));

            // Turning all three toggles on adds the matched, ignored and reversed rows to the
            // unhandled one, while the April rows still stay out.
            bank.ToggleTransactions(BankAccountId, true, true, true, From, To);
            ledger.ToggleTransactions(1, true, true, true, From, To, false, "FinPos", "DSExternalTransaction");
            Assert.Equal(new[] { "Ignored", "Matched", "Open", "Reversed" }, bank.Select(t => t.Text).OrderBy(t => t));
            Assert.Equal(new[] { "Ignored", "Matched", "Open", "Reversed" }, ledger.Select(t => t.Text).OrderBy(t => t));
            var matchedBank = bank.Single(t => t.Text == "Matched");
            Assert.Equal(new[] { 2 }, matchedBank.LinkedTransactionIds);
            Assert.Equal(new[] { matchedBank.TransactionId }, ledger.Single(t => t.Text == "Matched").LinkedTransactionIds);

            // Only the middle flag stays on, and Ignored remains beside Open, so that flag governs
            // the ignored rows. Switching the other two off removes Matched and Reversed again.
            bank.ToggleTransactions(BankAccountId, false, true, false, From, To);
            ledger.ToggleTransactions(1, false, true, false, From, To, false, "FinPos", "DSExternalTransaction");
            Assert.Equal(new[] { "Ignored", "Open" }, bank.Select(t => t.Text).OrderBy(t => t));
            Assert.Equal(new[] { "Ignored", "Open" }, ledger.Select(t => t.Text).OrderBy(t => t));
        }

        [Fact]
        public void IgnoringRows_LeavesThemOutOfTheUnhandled_AndStampsThePostingWithTheIgnoreText()
        {
            var bank = new BankTransactionList(Db, BankAccountId, From, To, Translator.Instance, false);
            var ledger = new ExternalTransactionList(Db, 1, From, To, false, true, "FinPos", "DSExternalTransaction");
            // Single() also asserts that exactly one unhandled row, Open, was loaded on each side.
            bank.Single().Ignore = true;
            ledger.Single().Ignore = true;

            bank.UpdateBankTransactions(User);
            ledger.UpdateExternalTransactions(User, new SystemSettings(), "FinPos", "DSExternalTransaction");

            // These lists are new and read from the database, which shows that the Ignore flag was
            // stored and not only set in memory.
            Assert.Empty(new BankTransactionList(Db, BankAccountId, From, To, Translator.Instance, false));
            Assert.Empty(new ExternalTransactionList(Db, 1, From, To, false, true, "FinPos", "DSExternalTransaction"));
            // The ignored posting is stamped in FinPos itself with AfstemId -1, the note 'Skal
            // ikke afstemmes' and AfstemtAf AB. The query joins the three values with '|' into one
            // string.
            Assert.Equal("-1|Skal ikke afstemmes|AB", Scalar<string>("select cast(AfstemId as varchar(5)) + '|' + AfstemningsNote + '|' + AfstemtAf from FinPos where FinPosId = 1"));
        }

        [Fact]
        public void EarlierUnhandledRows_AreAddedToThePeriod_FromTheBaseDateOn()
        {
            Bank("2024-02-10", 7, "February");
            Bank("2024-02-11", 8, "Handled", "m");
            Posting(6, "2024-02-10", 7, "February");
            Posting(7, "2023-12-31", 9, "Before base date");
            var bank = new BankTransactionList(Db, BankAccountId, From, To, Translator.Instance, false);
            var ledger = new ExternalTransactionList(Db, 1, From, To, false, true, "FinPos", "DSExternalTransaction");

            bank.GetOldBankTransactions(BankAccountId, From);
            // Fetching twice shows that a repeated call does not add the February posting again,
            // because the expected list holds it once. The base date of 1 January 2024 keeps out
            // the posting dated 31 December 2023.
            for (var fetch = 0; fetch < 2; fetch++)
                ledger.GetOldTransactions(1, From, new System.DateTime(2024, 1, 1), false, "FinPos", "DSExternalTransaction");

            // The unhandled February rows from before From join Open. The 'Handled' bank line,
            // which carries flag m, is not brought in.
            Assert.Equal(new[] { "February", "Open" }, bank.Select(t => t.Text).OrderBy(t => t));
            Assert.Equal(new[] { "February", "Open" }, ledger.Select(t => t.Text).OrderBy(t => t));
        }
    }
}
