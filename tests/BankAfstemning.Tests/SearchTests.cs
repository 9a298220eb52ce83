/*
 * Checks the quick search over bank lines and ledger postings, and the lookup between matched
 * rows. The constructor adds three bank lines and two postings, marks posting 1 as reconciled and
 * maps it to the first bank line. Search runs both lists with the same arguments and merges the
 * hits into sorted place:text:company-art strings, so the order of rows does not matter.
 */
using System.Collections.Generic;
using System.Linq;
using BankAfstemning.Args;
using BankAfstemning.Models;
using Xunit;

namespace BankAfstemning.Tests
{
    /// <summary>
    /// The quick search over bank lines and ledger postings, and following a matched line to the
    /// rows it is matched with.
    /// </summary>
    public class SearchTests : ReconciliationDatabase
    {
        private readonly int _matched;

        public SearchTests()
        {
            // The matched pair has amount 100; Kiosk fails the text pattern and posting 2 falls
            // after the period.
            _matched = Bank("2024-03-04", 100, "Husleje 1", "m");
            Bank("2024-03-10", 250, "Husleje 2");
            Bank("2024-03-11", 50, "Kiosk");
            Posting(1, "2024-03-04", 100, "Husleje marts", "m");
            Posting(2, "2024-04-01", 300, "Husleje april");
            // Links external transaction 1 to the matched bank line; the follow test reads this
            // row from both sides.
            Execute($@"update FinPos set AfstemtAf = 'AB', AfstemtDen = '2024-03-05' where FinPosId = 1
                       insert into DSTransactionMapping (DSExternTransactionId, DSBankTransactionId) values (1, {_matched})");
        }

        /// <summary>
        /// Art 5810 of company 10, amounts 0 to 1000 and the period's dates; the text pattern is
        /// lower-case yet finds the Husleje rows.
        /// </summary>
        private static FindTransationsArgs Args() => new FindTransationsArgs
        {
            AccountSearchType = 0, Konto = "5810", FinansEnhedsSearchType = 0, FromFinansEnhed = 10, AmountSearchType = 2, FraBelob = 0, TilBelob = 1000,
            DateSearchType = 2, From = From, To = To, AfstemDateSearchType = -1, Text = "husleje%"
        };

        private List<string> Search(FindTransationsArgs args) =>
            new BankTransactionList(Db, Translator.Instance, false).FindTransaction(args)
                .Concat(new ExternalTransactionList(Db).FindTransaction(args, "FinPos", "DSExternalTransaction"))
                .Select(r => $"{r.Placering}:{r.Text}:{r.FinselskabNr}-{r.Art}").OrderBy(r => r).ToList();

        [Fact]
        public void QuickSearch_FindsTheBankLinesAndPostingsOfTheAccount_ByTextAmountAndDate()
        {
            Assert.Equal(new[] { "Bank:Husleje 1:10-5810", "Bank:Husleje 2:10-5810", "Bogholderi:Husleje marts:10-5810" }, Search(Args()));
        }

        [Fact]
        public void QuickSearch_ByWhoReconciled_FindsOnlyTheMatchedRowsOnBothSides()
        {
            var args = Args();
            // Searches by bank account id instead of art and company; the bank hit then comes back
            // with company and art empty.
            args.AccountSearchType = args.FinansEnhedsSearchType = -1;
            args.AccountId = BankAccountId;
            args.AfstemtAfText = "ab";
            args.AfstemDateSearchType = 2;
            args.AfstemFrom = From;
            args.AfstemTo = To;

            Assert.Equal(new[] { "Bank:Husleje 1:-", "Bogholderi:Husleje marts:10-5810" }, Search(args));
            // Raising the lower amount to 100 keeps the pair, as both rows are 100.
            args.AmountSearchType = 1;
            args.FraBelob = 100;
            Assert.Equal(new[] { "Bank:Husleje 1:-", "Bogholderi:Husleje marts:10-5810" }, Search(args));
        }

        [Fact]
        public void FollowingAMatchedBankLine_LeadsToItsPosting_AndBack()
        {
            // Both lookups take a list of ids and give each found row the ids it is linked to.
            var ledger = new ExternalTransactionList(Db).LoadFromBankTransactionId(new List<int> { _matched }, false, false, "FinPos", "DSExternalTransaction");
            var bank = new BankTransactionList(Db, Translator.Instance, false).LoadFromExternalId(new List<int> { 1 }, false);

            Assert.Equal(new[] { 1 }, ledger.Select(t => t.TransactionId));
            Assert.Equal(new[] { _matched }, ledger.Single().LinkedTransactionIds);
            Assert.Equal(new[] { "Husleje 1" }, bank.Select(t => t.Text));
            Assert.Equal(new[] { 1 }, bank.Single().LinkedTransactionIds);
        }
    }
}
