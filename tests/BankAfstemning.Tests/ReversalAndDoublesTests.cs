/*
 * Tests reversal pairing and duplicate marking: automatic matching with TilbageforAutoAfstem,
 * OppositeHelper.GetOpposites on an in-memory list, and duplicate levels from MarkingDubletter and
 * DoublesHandler.CalculateDoubleLevel. Database tests insert rows directly, then read flags back
 * by SQL or through a freshly built BankList, which holds only the lines still open on the
 * account.
 */
using System.Collections.Generic;
using System.Linq;
using BankAfstemning.Models;
using BankAfstemning.Utility;
using Xunit;

namespace BankAfstemning.Tests
{
    /// <summary>
    /// Reversals (a row and its counterpart of the opposite amount) and duplicate bank lines, as the
    /// automatic matching and the imports mark them.
    /// </summary>
    public class ReversalAndDoublesTests : ReconciliationDatabase
    {
        /// <summary>
        /// Built anew on each call, so it reflects flags written since the last one.
        /// </summary>
        private BankTransactionList BankList() => new BankTransactionList(Db, BankAccountId, From, To, Translator.Instance, false);

        [Fact]
        public void AutoMatchingWithReversals_MarksARowAndItsCounterpart_OnBothSides()
        {
            // Bank 100 and -100, and postings 60 and -60, each form a reversal pair. The line of
            // 55 has neither counterpart nor posting.
            Bank("2024-03-04", 100, "Fejl");
            Bank("2024-03-05", -100, "Retur");
            Bank("2024-03-06", 55, "Andet");
            Posting(1, "2024-03-04", 60, "Fejl");
            Posting(2, "2024-03-05", -60, "Retur");
            var ledger = new ExternalTransactionList(Db, 1, From, To, false, true, "FinPos", "DSExternalTransaction");
            var calc = Params();
            calc.TilbageforAutoAfstem = true;

            new TransactionMergeHelper(ledger, BankList(), Accounts()).AutoMergeTransactionsOnAccount(User, AutoafstemMetode.Days, "0", false, new UserSettingsClass(), calc);

            Assert.Equal(new[] { "Fejl", "Retur" }, Column<string>("select [Text] from DSBankTransaction where IsTilbageFoert = 1 order by 1"));
            Assert.Equal(new[] { 1, 2 }, Column<int>("select FinPosId from DSExternalTransaction where IsTilbageFoert = 1 order by 1"));
            // Reversed lines drop out of the bank list, leaving only Andet.
            Assert.Equal(new[] { "Andet" }, BankList().Select(t => t.Text));
        }

        [Fact]
        public void ACounterpart_IsTheEarlierFreeRowOfTheOppositeAmount_EachRowUsedOnce()
        {
            // Row 1 is ignored and row 2 matched, so neither takes part; only rows 3 to 6 are
            // free.
            var rows = new List<BaseTransAction>
            {
                new BaseTransAction { TransactionId = 1, Amount = 50, Ignore = true },
                new BaseTransAction { TransactionId = 2, Amount = 50, IsMapped = true },
                new BaseTransAction { TransactionId = 3, Amount = 50 },
                new BaseTransAction { TransactionId = 4, Amount = -50 },
                new BaseTransAction { TransactionId = 5, Amount = -50 },
                new BaseTransAction { TransactionId = 6, Amount = 50 }
            };

            OppositeHelper.GetOpposites(rows);

            // Rows 1 and 2 keep 0. Row 3 pairs with 5 and row 4 with 6, with the id set on both
            // rows of each pair and no row used twice.
            Assert.Equal(new[] { 0, 0, 5, 6, 3, 4 }, rows.Select(r => r.ComparedTransactionId));
        }

        [Fact]
        public void MarkingDuplicates_MovesTheCopyOfTheChosenLevelsOutOfTheAccount()
        {
            // x1 and x2 agree in date, text, amount and balance. y1 and y2 share date and amount
            // but differ in text and balance.
            Execute($@"insert into DSBankTransaction (DSBankAccountId, Id, [Date], [Text], Amount, State, AccountBalance) values
                       ({BankAccountId}, 'x1', '2024-03-04', 'Husleje', 100, 'Booked', 1100), ({BankAccountId}, 'x2', '2024-03-04', 'Husleje', 100, 'Booked', 1100),
                       ({BankAccountId}, 'y1', '2024-03-05', 'Kiosk', 20, 'Booked', 1120), ({BankAccountId}, 'y2', '2024-03-05', 'Bager', 20, 'Booked', 1140)");
            var list = new BankTransactionList(Db, Translator.Instance, false);

            // Only FullStateDiff is chosen, so x2 is moved out while y2 is merely labelled Amount
            // and stays. SaveDuplesTransactions writes the result back.
            list.MarkingDubletter(BankAccountId, From, To, new List<DubletLevel> { DubletLevel.FullStateDiff }, true);
            list.SaveDuplesTransactions(list);

            Assert.Equal(DubletLevel.Amount, list.Single(t => t.Id == "y2").DuplicateLevel);
            Assert.Equal(new[] { "x1", "y1", "y2" }, BankList().Select(t => t.Id).OrderBy(i => i));
            var shown = BankList();
            // LoadDubletPoster brings the moved copy back into the list, with mapping type
            // Duplicate.
            shown.LoadDubletPoster(BankAccountId, From, To);
            Assert.Equal(MappedType.Duplicate, shown.Single(t => t.Id == "x2").MappingType);
        }

        [Fact]
        public void OfTwoDuplicates_TheMatchedOrBookedOneStays()
        {
            // m1 is matched and m2 not; r1 is Booked and r2 Reserved. Each pair has one line that
            // should stay.
            Execute($@"insert into DSBankTransaction (DSBankAccountId, Id, [Date], [Text], Amount, State, IsMapped) values
                       ({BankAccountId}, 'm1', '2024-03-04', 'A', 100, 'Booked', 1), ({BankAccountId}, 'm2', '2024-03-04', 'A2', 100, 'Booked', 0),
                       ({BankAccountId}, 'r1', '2024-03-05', 'B', 30, 'Booked', 0), ({BankAccountId}, 'r2', '2024-03-05', 'B2', 30, 'Reserved', 0)");
            var list = new BankTransactionList(Db, Translator.Instance, false);
            list.GetAllBankTransactions(BankAccountId, From, To);

            // Works on the loaded list in memory. Results are read from DuplicateLevel in Id
            // order: m1, m2, r1, r2.
            DoublesHandler.CalculateDoubleLevel(list);

            Assert.Equal(new[] { DubletLevel.DoubleMarkedButKept, DubletLevel.Balance, DubletLevel.DoubleMarkedButKept, DubletLevel.BalanceStateDiff },
                list.OrderBy(t => t.Id).Select(t => t.DuplicateLevel).ToArray());
        }
    }
}
