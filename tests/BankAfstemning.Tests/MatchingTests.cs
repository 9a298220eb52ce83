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
        private BankTransactionList _bank;
        private ExternalTransactionList _ledger;
        private ExternalAccountList _accounts;

        private TransactionMergeHelper Load()
        {
            _bank = new BankTransactionList(Db, BankAccountId, From, To, Translator.Instance, false);
            _ledger = new ExternalTransactionList(Db, 1, From, To, false, true, "FinPos", "DSExternalTransaction");
            _accounts = Accounts();
            return new TransactionMergeHelper(_ledger, _bank, _accounts);
        }

        private List<int> MappedBank() => Column<int>("select DSBankTransactionId from DSBankTransaction where IsMapped = 1 order by 1");

        private List<string> Links() => Column<string>(
            "select cast(DSExternTransactionId as varchar(10)) + '-' + [Text] from DSTransactionMapping m join DSBankTransaction b on b.DSBankTransactionId = m.DSBankTransactionId order by 1");

        [Fact]
        public void MatchingABankLineToAPosting_LinksAndStampsBoth_AndTheAccountBecomesReconciled()
        {
            var bankId = Bank("2024-03-04", 100, "Husleje");
            Posting(1, "2024-03-04", 100, "Husleje marts");
            var helper = Load();

            helper.MergeTransactions(User, _ledger.ToList(), _bank.ToList(), settings: new UserSettingsClass(), calcMethodParams: Params());

            Assert.Equal(new[] { "1-Husleje" }, Links());
            Assert.Equal(new[] { bankId }, MappedBank());
            Assert.Equal(1, Scalar<int>("select count(*) from DSExternalTransaction where FinPosId = 1 and IsMapped = 1"));
            Assert.Equal(-bankId, Scalar<int>("select AfstemId from FinPos where FinPosId = 1"));
            Assert.Equal("Afstemt|AB", Scalar<string>("select AfstemningsNote + '|' + AfstemtAf from FinPos where FinPosId = 1"));
            Assert.True(_accounts.Single().IsAttuned);
        }

        [Fact]
        public void SeveralRowsAreMatched_OnlyWhenTheirTotalsAgree()
        {
            Bank("2024-03-04", 150, "Samlet");
            Posting(1, "2024-03-04", 100, "A");
            Posting(2, "2024-03-04", 40, "B");
            var helper = Load();

            helper.MergeTransactions(User, _ledger.ToList(), _bank.ToList(), settings: new UserSettingsClass(), calcMethodParams: Params());
            Assert.Empty(Links());

            Execute("update FinPos set Belob = 50 where FinPosId = 2");
            helper = Load();
            helper.MergeTransactions(User, _ledger.ToList(), _bank.ToList(), settings: new UserSettingsClass(), calcMethodParams: Params());
            Assert.Equal(new[] { "1-Samlet", "2-Samlet" }, Links());
        }
    }
}
