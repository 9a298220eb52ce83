/*
 * Reconciles external (ledger) transactions against bank transactions. It links them, unlinks
 * them, and runs an automatic matcher over the two owned lists. Matching marks both sides IsMapped
 * and records each other's TransactionId in LinkedTransactionIds, then persists through the list
 * objects and rechecks the account with CheckAtunement. Unmerging walks the link graph back and
 * forth between the two sides to collect every transitively linked row, then clears them all. The
 * walk builds the _bankIterate and _externalIterate fields, and IntUpdate reads them afterwards,
 * so an unmerge entry point must reset both fields before walking.
 */
using BankAfstemning.Extensions;
using BankAfstemning.Models;
using BankAfstemning.Utility;
using System;
using System.Linq;

namespace BankAfstemning
{
    /// <summary>
    /// Holds the three lists passed to the constructor. It uses them as the source of candidates
    /// for automatic matching and as the target of every persistence call.
    /// </summary>
    public class TransactionMergeHelper
    {
        /// <summary>
        /// Supplies the leftover external rows for auto-matching and reloads linked external rows
        /// during an unmerge walk.
        /// </summary>
        private readonly ExternalTransactionList _externalTransactionList;
        private readonly BankTransactionList _bankTransactionList;
        private readonly ExternalAccountList _externalAccountList;
        /// <summary>
        /// Bank rows gathered by the current unmerge walk. This set doubles as the visited set that
        /// stops the recursion, and IntUpdate reads it afterwards.
        /// </summary>
        private System.Collections.Generic.List<BankTransaction> _bankIterate;
        /// <summary>
        /// External rows gathered by the current unmerge walk, with the same role as _bankIterate
        /// on the other side.
        /// </summary>
        private System.Collections.Generic.List<ExternalTransaction> _externalIterate;

        /// <summary>
        /// The lists are stored as given. The unmerge methods return early when either transaction
        /// list is null; MergeTransactions has no such check.
        /// </summary>
        public TransactionMergeHelper(ExternalTransactionList etl, BankTransactionList btl, ExternalAccountList eal)
        {
            _externalTransactionList = etl;
            _bankTransactionList = btl;
            _externalAccountList = eal;
        }

        /// <summary>
        /// Links a set of external rows to a set of bank rows. A 1:1 pair is always linked; larger
        /// sets are linked only when their amount sums agree. It then persists both lists and
        /// rechecks the account of the first external row. The auto-matchers call it with automatch
        /// true and fresh lists built from their groups.
        /// </summary>
        public void MergeTransactions(User user, System.Collections.Generic.List<ExternalTransaction> etrows, System.Collections.Generic.List<BankTransaction> btrows, bool automatch = false, UserSettingsClass settings = null, CalcMethodParams calcMethodParams = null)
        {
            // Returns before touching anything, so no persistence or account check happens for
            // null input.
            if (etrows == null || btrows == null) return;

            // Strips rows that are already mapped, in place, so the caller's list shrinks.
            // Stepping index back after a removal re-reads the slot the next row shifted into. For
            // [A mapped, B], A is removed at 0, index goes to -1 and then 0, and B is checked.
            // This also stops an auto-match pass from re-linking rows that an earlier merge in the
            // same pass already took.
            for (int index = 0; index < etrows.Count; index++)
            {
                if (etrows[index].IsMapped)
                {
                    etrows.Remove(etrows[index]);
                    index--;
                }
            }

            for (int index = 0; index < btrows.Count; index++)
            {
                if (btrows[index].IsMapped)
                {
                    btrows.Remove(btrows[index]);
                    index--;
                }
            }

            // If either side is empty after stripping, nothing is persisted and the account is not
            // rechecked.
            if (!etrows.Any() || !btrows.Any()) return;

            // After the emptiness check, exactly one of these two branches runs: either both
            // counts are 1, or at least one is above 1.
            if (etrows.Count == 1 && btrows.Count == 1)
            {
                MatchTransactions1On1(etrows.FirstOrDefault(), btrows.FirstOrDefault(), automatch);
            }

            if (etrows.Count > 1 || btrows.Count > 1)
            {
                MatchMultipleTransactions(etrows, btrows, automatch);
            }

            // Persistence runs whichever branch was taken, including when
            // MatchMultipleTransactions linked nothing because the sums differed.
            _externalTransactionList.UpdateExternalTransactionsMapped(
                    user,
                    calcMethodParams.SystemSetting,
                    calcMethodParams.ExternalTransactionTable,
                    calcMethodParams.ExternalTransactionLink,
                    true);
            _bankTransactionList.UpdateBankTransactions(user, true);
            // The account to recheck is taken from the first remaining external row. Every row in
            // the set is assumed to belong to the same external account.
            _externalAccountList.CheckAtunement(_externalAccountList.Find(ea => ea.AccountId == etrows[0].ExternAccountId), settings, calcMethodParams);
        }

        /// <summary>
        /// Makes the link symmetric: each side gets the other's id, with no duplicates, so calling
        /// it again on an already linked pair changes no lists.
        /// </summary>
        private void MatchTransactions1On1(ExternalTransaction externalTransaction, BankTransaction bankTransaction, bool automatch)
        {
            if (!externalTransaction.LinkedTransactionIds.Contains(bankTransaction.TransactionId))
            {
                externalTransaction.LinkedTransactionIds.Add(bankTransaction.TransactionId);
            }

            if (!bankTransaction.LinkedTransactionIds.Contains(externalTransaction.TransactionId))
            {
                bankTransaction.LinkedTransactionIds.Add(externalTransaction.TransactionId);
            }

            externalTransaction.IsMapped = true;
            bankTransaction.IsMapped = true;
            // IsMapped was just set to true, so this equals automatch. Manual merges therefore
            // clear IsAutoMapped on the bank row.
            bankTransaction.IsAutoMapped = automatch && bankTransaction.IsMapped;
        }

        /// <summary>
        /// A many-to-many merge happens only when the two amount sums are exactly equal. For
        /// example, external 100 + 50 against bank 150 links every external row to every bank row.
        /// External 100 + 40 against 150 leaves all rows untouched.
        /// </summary>
        private void MatchMultipleTransactions(System.Collections.Generic.List<ExternalTransaction> etrows, System.Collections.Generic.List<BankTransaction> btrows, bool automatch)
        {
            var etamount = etrows.Sum(et => et.Amount);
            var btamount = btrows.Sum(bt => bt.Amount);

            if (etamount == btamount)
            {
                etrows.ForEach(et => et.IsMapped = true);
                btrows.ForEach(bt => bt.IsMapped = true);
                // IsAutoMapped is set only on the bank side; the external rows carry only IsMapped
                // and links.
                btrows.ForEach(bt => bt.IsAutoMapped = automatch);
                foreach (var externalTransaction in etrows)
                {
                    foreach (var bankTransaction in btrows)
                    {
                        if (!externalTransaction.LinkedTransactionIds.Contains(bankTransaction.TransactionId))
                        {
                            externalTransaction.LinkedTransactionIds.Add(bankTransaction.TransactionId);
                        }

                        if (!bankTransaction.LinkedTransactionIds.Contains(externalTransaction.TransactionId))
                        {
                            bankTransaction.LinkedTransactionIds.Add(externalTransaction.TransactionId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One half of a mutual recursion with AddExternalTransAction. It loads the bank rows that
        /// LoadFromExternalId returns for the given external ids and keeps only those not yet in
        /// _bankIterate. It passes the ids of the new ones to the other half. The recursion ends
        /// once a step finds nothing new, which the visited check guarantees on a finite graph.
        /// </summary>
        private void AddBankTransAction(System.Collections.Generic.List<int> etid, string tableName, string linkTableName)
        {
            var btransactions = _bankTransactionList.LoadFromExternalId(etid, true);
            var elist = new System.Collections.Generic.List<int>();
            // TrueForAll on an empty _bankIterate is true, so on the first step every loaded row
            // counts as new.
            foreach (var transaction in btransactions.Where(transaction => _bankIterate.TrueForAll(i => i.TransactionId != transaction.TransactionId)))
            {
                _bankIterate.Add(transaction);
                elist.Add(transaction.TransactionId);
            }
            // Recursing only on newly found ids keeps each row from being processed twice. For
            // example, external 1 loads bank 10 and 11. Those load external 1 and 2, but 1 is
            // already visited, so only 2 continues.
            if (elist.Any())
            {
                AddExternalTransAction(elist, tableName, linkTableName);
            }
        }

        /// <summary>
        /// Mirror of AddBankTransAction. It loads external rows for bank ids using the table names
        /// from the calculation parameters, adds the unseen ones to _externalIterate, and recurses
        /// with their ids.
        /// </summary>
        private void AddExternalTransAction(System.Collections.Generic.List<int> btid, string tableName, string linkTableName)
        {
            var etransactions = _externalTransactionList.LoadFromBankTransactionId(btid, true, false, tableName, linkTableName);
            var blist = new System.Collections.Generic.List<int>();
            foreach (var transaction in etransactions.Where(transaction => _externalIterate.TrueForAll(i => i.TransactionId != transaction.TransactionId)))
            {
                _externalIterate.Add(transaction);
                blist.Add(transaction.TransactionId);
            }
            if (blist.Any())
            {
                AddBankTransAction(blist, tableName, linkTableName);
            }
        }

        /// <summary>
        /// Unlinks one external transaction together with everything reachable from it through
        /// links, then rechecks its account.
        /// </summary>
        public void UnmergeExternalTransaction(User user, ExternalTransaction transaction, UserSettingsClass settings, CalcMethodParams calcMethodParams)
        {
            if (transaction == null) return;
            if (_bankTransactionList == null) return;
            if (_externalTransactionList == null) return;
            _bankIterate = new System.Collections.Generic.List<BankTransaction>();
            // Seeding the external visited set with the starting row means the walk back from its
            // bank rows does not add it a second time.
            _externalIterate = new System.Collections.Generic.List<ExternalTransaction> { transaction };
            // The walk must finish before IntUpdate, because IntUpdate resets exactly what the
            // walk collected.
            AddBankTransAction(new System.Collections.Generic.List<int> { transaction.TransactionId }, calcMethodParams.ExternalTransactionTable, calcMethodParams.ExternalTransactionLink);
            IntUpdate(user, calcMethodParams.SystemSetting, calcMethodParams.ExternalTransactionTable, calcMethodParams.ExternalTransactionLink);

            _externalAccountList.CheckAtunement(_externalAccountList.Find(ea => ea.AccountId == transaction.ExternAccountId), settings, calcMethodParams);
        }

        /// <summary>
        /// Bulk version of UnmergeExternalTransaction. It seeds the walk with all selected rows at
        /// once, so they share one visited set and are persisted in one IntUpdate.
        /// </summary>
        public void UnmergeExternalTransactions(User user, System.Collections.Generic.List<ExternalTransaction> transrows, UserSettingsClass settings, CalcMethodParams calcMethodParams)
        {
            if (transrows == null) return;
            if (!transrows.Any()) return;
            if (_bankTransactionList == null) return;
            if (_externalTransactionList == null) return;
            // Only rows that are not null, not ignored, currently mapped and not IsTilbageFoert
            // are unmerged. If none qualify, the account check below still runs.
            var externalTransactions = transrows.Where(et => et != null && !et.Ignore && et.IsMapped && !et.IsTilbageFoert).ToList();
            if (externalTransactions.Any())
            {
                _bankIterate = new System.Collections.Generic.List<BankTransaction>();
                _externalIterate = new System.Collections.Generic.List<ExternalTransaction>();
                _externalIterate.AddRange(externalTransactions);
                AddBankTransAction(_externalIterate.Select(et => et.TransactionId).ToList(), calcMethodParams.ExternalTransactionTable, calcMethodParams.ExternalTransactionLink);
                IntUpdate(user, calcMethodParams.SystemSetting, calcMethodParams.ExternalTransactionTable, calcMethodParams.ExternalTransactionLink);
            }
            // The account to recheck comes from the first row of the owned external list, not from
            // the passed rows.
            var externalTrans = _externalTransactionList.FirstOrDefault();
            if (externalTrans != null)
                _externalAccountList.CheckAtunement(_externalAccountList.Find(ea => ea.AccountId == externalTrans.ExternAccountId), settings, calcMethodParams);

        }

        /// <summary>
        /// Bank-side entry point. It seeds _bankIterate with the row itself and starts the walk on
        /// the external side.
        /// </summary>
        public void UnmergeBankTransaction(User user, BankTransaction transaction, UserSettingsClass settings, CalcMethodParams calcMethodParams)
        {
            if (transaction == null) return;
            if (_bankTransactionList == null) return;
            if (_externalTransactionList == null) return;
            _bankIterate = new System.Collections.Generic.List<BankTransaction>();
            _externalIterate = new System.Collections.Generic.List<ExternalTransaction>();
            _bankIterate.Add(transaction);
            AddExternalTransAction(new System.Collections.Generic.List<int> { transaction.TransactionId }, calcMethodParams.ExternalTransactionTable, calcMethodParams.ExternalTransactionLink);
            IntUpdate(user, calcMethodParams.SystemSetting, calcMethodParams.ExternalTransactionTable, calcMethodParams.ExternalTransactionLink);
            // The account comes from the first external row the walk found.
            _externalAccountList.CheckAtunement(_externalAccountList.Find(ea => ea.AccountId == _externalIterate.FirstOrDefault()?.ExternAccountId), settings, calcMethodParams);

        }

        /// <summary>
        /// Bulk bank-side unmerge with the same filter as the external bulk version, except that it
        /// has no null check on rows.
        /// </summary>
        public void UnmergeBankTransactions(User user, System.Collections.Generic.List<BankTransaction> transrows, UserSettingsClass settings, CalcMethodParams calcMethodParams)
        {
            if (transrows == null) return;
            if (!transrows.Any()) return;
            if (_bankTransactionList == null) return;
            if (_externalTransactionList == null) return;
            var bankTransactions = transrows.Where(et => !et.Ignore && et.IsMapped && !et.IsTilbageFoert).ToList();
            if (bankTransactions.Any())
            {
                _bankIterate = new System.Collections.Generic.List<BankTransaction>();
                _externalIterate = new System.Collections.Generic.List<ExternalTransaction>();
                _bankIterate.AddRange(bankTransactions);
                AddExternalTransAction(_bankIterate.Select(b => b.TransactionId).ToList(), calcMethodParams.ExternalTransactionTable, calcMethodParams.ExternalTransactionLink);
                IntUpdate(user, calcMethodParams.SystemSetting, calcMethodParams.ExternalTransactionTable, calcMethodParams.ExternalTransactionLink);
            }
            var externalTrans = _externalTransactionList.FirstOrDefault();
            if (externalTrans != null)
                _externalAccountList.CheckAtunement(_externalAccountList.Find(ea => ea.AccountId == externalTrans.ExternAccountId), settings, calcMethodParams);
        }

        /// <summary>
        /// Clears links, IsMapped and IsAutoMapped on every row the walk collected, calls Taint on
        /// each, and then persists both lists once. It relies on the walk having filled
        /// _bankIterate and _externalIterate.
        /// </summary>
        private void IntUpdate(User user, SystemSettings systemSetting, string tableName, string linkTableName)
        {
            foreach (var btransaction in _bankIterate)
            {
                btransaction.LinkedTransactionIds.Clear();
                btransaction.IsMapped = false;
                btransaction.IsAutoMapped = false;
                btransaction.Taint();
                // The walked row and the entry with the same id in the owned list are both reset,
                // so the list that gets persisted reflects the unmerge whichever instance it
                // holds.
                var bt = _bankTransactionList.Find(e => e.TransactionId == btransaction.TransactionId);
                if (bt != null)
                {
                    bt.LinkedTransactionIds.Clear();
                    bt.IsMapped = false;
                    bt.IsAutoMapped = false;
                    bt.Taint();
                }
            }

            foreach (var etransaction in _externalIterate)
            {
                etransaction.LinkedTransactionIds.Clear();
                etransaction.IsMapped = false;
                // External rows have no IsAutoMapped flag to clear here.
                etransaction.Taint();
                var et = _externalTransactionList.Find(e => e.TransactionId == etransaction.TransactionId);
                if (et != null)
                {
                    et.LinkedTransactionIds.Clear();
                    et.IsMapped = false;
                    et.Taint();
                }
            }
            // Persisting after both loops means one save covers the whole linked cluster.
            _externalTransactionList.UpdateExternalTransactionsMapped(user, systemSetting, tableName, linkTableName, true);
            _bankTransactionList.UpdateBankTransactions(user, true);
        }
        /// <summary>
        /// Null is treated as empty, so two null texts count as a match. The comparison ignores
        /// case using the invariant culture.
        /// </summary>
        private static bool DoesTextMatch(string text1, string text2)
        {
            if (string.Equals(text1 ?? string.Empty, text2 ?? string.Empty, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// True when text1 contains text2, case-insensitively, and both texts are longer than five
        /// characters. For example, "Faktura 12345 betaling" contains "faktura 12345". A
        /// five-character text never matches, which keeps short fragments from linking unrelated
        /// rows.
        /// </summary>
        private static bool ContainsFullText(string text1, string text2)
        {
            if (string.IsNullOrWhiteSpace(text1)) return false;
            if (text1.Length <= 5) return false;
            if (string.IsNullOrWhiteSpace(text2)) return false;
            if (text2.Length <= 5) return false;

            if (text1.ToLower().Contains(text2.ToLower()) && text2.Length > 5)
                return true;
            return false;
        }

        /// <summary>
        /// MatchPosts passes (external text, bank text), so this asks whether the external text
        /// contains the bank text.
        /// </summary>
        private static bool HasFullEtText(string text1, string text2)
        {
            return ContainsFullText(text1, text2);
        }

        /// <summary>
        /// Swaps the arguments, so this asks whether the bank text contains the external text.
        /// </summary>
        private static bool HasFullBtText(string text1, string text2)
        {
            return ContainsFullText(text2, text1);
        }

        /// <summary>
        /// Requires GetNumbers(3) to yield a non-blank result for both texts, then compares the two
        /// results for equality.
        /// </summary>
        private static bool DoesTextNumbersMatch(string text1, string text2)
        {
            if (string.IsNullOrWhiteSpace((text1 ?? string.Empty).GetNumbers(3))) return false;
            if (string.IsNullOrWhiteSpace((text2 ?? string.Empty).GetNumbers(3))) return false;

            if ((text1 ?? string.Empty).GetNumbers(3).Equals((text2 ?? string.Empty).GetNumbers(3)))
                return true;
            return false;
        }

        /// <summary>
        /// Takes GetLastNumber(3, ' ') from the bank text and succeeds when the external text
        /// contains it. Both texts must first give a non-blank GetNumbers(3).
        /// </summary>
        private static bool DoesTextLastNumbersMatch(string extText, string bankText)
        {
            if (string.IsNullOrWhiteSpace((extText ?? string.Empty).GetNumbers(3))) return false;
            if (string.IsNullOrWhiteSpace((bankText ?? string.Empty).GetNumbers(3))) return false;
            var number = (bankText ?? string.Empty).GetLastNumber(3, ' ');
            if (extText != null && extText.Contains(number))
                return true;
            return false;
        }

        /// <summary>
        /// Reverse of the last-number rule: GetFirstNumber(3, ' ') from the external text must
        /// appear in the bank text.
        /// </summary>
        private static bool DoesTextFirstNumberMatch(string extText, string bankText)
        {
            if (string.IsNullOrWhiteSpace((extText ?? string.Empty).GetNumbers(3))) return false;
            if (string.IsNullOrWhiteSpace((bankText ?? string.Empty).GetNumbers(3))) return false;
            var number = (extText ?? string.Empty).GetFirstNumber(3, ' ');
            if (bankText != null && bankText.Contains(number))
                return true;
            return false;
        }

        /// <summary>
        /// Accepts every text pair. As the last MatchPosts predicate, it lets date and amount alone
        /// decide the match.
        /// </summary>
        private static bool IgnoreText(string extText, string bankText)
        {
            return true;
        }

        /// <summary>
        /// Decides date proximity by method. Days compares absolute calendar distance; for example,
        /// the 3rd and the 1st with daysBetween 2 give 2 &lt;= 2, so true. Month requires the same
        /// year and month and ignores daysBetween. BankDays compares dates adjusted through
        /// DateFunctionBuffer. Any other method returns false.
        /// </summary>
        private static bool DoesDateMatch(DateTime date1, DateTime date2, AutoafstemMetode metode, int daysBetween)
        {
            switch (metode)
            {
                case AutoafstemMetode.Days:
                    // TotalDays includes the time of day, so two dates 1.5 days apart fail with
                    // daysBetween 1.
                    if (Math.Abs((date1 - date2).TotalDays) <= daysBetween)
                        return true;
                    break;

                case AutoafstemMetode.Month:
                    if (date1.Year == date2.Year && date1.Month == date2.Month)
                        return true;
                    break;
                
                case AutoafstemMetode.BankDays:

                    // With zero tolerance the difference must be 0, which means the two DateTime
                    // values are equal.
                    if (daysBetween == 0)
                    {
                        return Math.Abs((date1 - date2).TotalDays) <= daysBetween;
                    }

                    // Each date is shifted forward and backward by daysBetween through the buffer.
                    // TryGet's return value is not checked, so whatever it writes to the out value
                    // is used.
                    DateFunctionBuffer.Instance.TryGet(date1, daysBetween, out var exttransdateResult);
                    DateFunctionBuffer.Instance.TryGet(date1, -daysBetween, out var exttransdateResult2);

                    DateFunctionBuffer.Instance.TryGet(date2, daysBetween, out var banktransDateResult);
                    DateFunctionBuffer.Instance.TryGet(date2, -daysBetween, out var banktransDateResult2);
                    
                    // The pair matches if any of the four shifted combinations lies within
                    // daysBetween days.
                    if (Math.Abs((exttransdateResult - banktransDateResult).TotalDays) <= daysBetween) return true;
                    if (Math.Abs((exttransdateResult - banktransDateResult2).TotalDays) <= daysBetween) return true;
                    if (Math.Abs((exttransdateResult2 - banktransDateResult).TotalDays) <= daysBetween) return true;
                    if (Math.Abs((exttransdateResult2 - banktransDateResult2).TotalDays) <= daysBetween) return true;
                    break;
            }
            
            return false;
        }

        /// <summary>
        /// Makes one 1:1 auto-match pass using a single text rule. Each leftover external row takes
        /// the first unmapped bank row, in list order, with a matching date, an exactly equal
        /// amount and matching text.
        /// </summary>
        private void MatchPosts(
            System.Collections.Generic.List<ExternalTransaction> externalTransactions,
            System.Collections.Generic.List<BankTransaction> bankTransActions,
            AutoafstemMetode metode,
            int daysBetween,
            Func<string, string, bool> doMatchText)
        {
            // The passed lists are filtered again, so rows mapped by an earlier MatchPosts call in
            // the same loop drop out.
            var externalTransAction = GetLeftOverExternalTransaction(externalTransactions);
            var bankTransAction = GetLeftOverBankTransaction(bankTransActions);

            if (!bankTransAction.Any()) return;

            foreach (var externalTransaction in externalTransAction)
            {
                // Re-checked per row because MatchTransactions1On1 sets IsMapped during this loop.
                if (externalTransaction.Ignore) continue;
                if (externalTransaction.IsMapped) continue;
                if (externalTransaction.IsTilbageFoert) continue;

                // The bank filter is evaluated per external row, so a bank row taken by an earlier
                // external row in this loop is excluded.
                var banktrans = bankTransAction.Where(bt => !bt.Ignore && 
                                                            !bt.IsMapped && 
                                                            !bt.IsTilbageFoert)
                                               .Where(bt => DoesDateMatch(bt.Date, externalTransaction.Date, metode, daysBetween))
                                               .Where(bt => externalTransaction.Amount == bt.Amount)
                                               .Where(bt => doMatchText(externalTransaction.Text, bt.Text)).ToList();

                if (banktrans.Any())
                {
                    MatchTransactions1On1(externalTransaction, banktrans.First(), true);
                }
            }
        }

        private System.Collections.Generic.List<ExternalTransaction>  GetLeftOverExternalTransaction(System.Collections.Generic.List<ExternalTransaction> externalTransactions)
        {
            return externalTransactions.Where(et => !et.Ignore && !et.IsMapped && !et.IsTilbageFoert).ToList();
        }

        /// <summary>
        /// Bank rows with BankAccountId of 0 or below are never candidates for automatic matching.
        /// </summary>
        private System.Collections.Generic.List<BankTransaction> GetLeftOverBankTransaction(System.Collections.Generic.List<BankTransaction> bankTransActions)
        {
            return bankTransActions.Where(bt => !bt.Ignore && !bt.IsMapped && !bt.IsTilbageFoert && bt.BankAccountId > 0).ToList();
        }

        /// <summary>
        /// Runs the whole auto-match. metodedata is parsed as the day tolerance, the matchers run
        /// only if both sides have leftovers, and reversal pairs are handled when
        /// TilbageforAutoAfstem is set. Then AcceptChanges is called on every row.
        /// </summary>
        private void AutoMergeTransactionsOnAccountDays(User user, string metodedata, bool reread, UserSettingsClass usersettings, CalcMethodParams calcParams, AutoafstemMetode metode)
        {
            int daysBetween;
            // A failed parse leaves daysBetween at 0, so only the exact-date pass runs.
            _ = int.TryParse(metodedata, out daysBetween);

            var externalTransAction = GetLeftOverExternalTransaction(_externalTransactionList);
            var bankTransAction = GetLeftOverBankTransaction(_bankTransactionList);

            if (externalTransAction.Any() && bankTransAction.Any())
            {
                MatchTransactions(user, reread, usersettings, calcParams, metode, daysBetween);
            }

            // Reversal handling runs even when no leftovers existed for normal matching.
            if (calcParams.TilbageforAutoAfstem)
            {
                MatchReversedTransactions(calcParams.ExternalTransactionLink);
            }

            // Runs after all persistence calls inside the matchers.
            _bankTransactionList.ForEach(bt => bt.AcceptChanges());
            _externalTransactionList.ForEach(bt => bt.AcceptChanges());

            // Without reread, the account is not rechecked here, although individual group merges
            // have already rechecked it through MergeTransactions.
            if (!reread) return;

            var externalTransaction = _externalTransactionList.FirstOrDefault();
            if (externalTransaction != null)
                _externalAccountList.CheckAtunement(_externalAccountList.Find(ea => ea.AccountId == externalTransaction.ExternAccountId), usersettings, calcParams);
        }

        /// <summary>
        /// Lets OppositeHelper mark both lists, then takes each side's rows with
        /// ComparedTransactionId &gt; 0. Each side's set is passed to UpdateTilbageforsel only if
        /// its amounts sum to zero. For example, +200 and -200 qualify, but adding an unpaired +50
        /// makes the sum 50 and nothing on that side is updated.
        /// </summary>
        private void MatchReversedTransactions(string linkTableName)
        {
            OppositeHelper.GetOpposites(_externalTransactionList.ToList<BaseTransAction>());
            OppositeHelper.GetOpposites(_bankTransactionList.ToList<BaseTransAction>());

            var externalIsNew2 = _externalTransactionList.Where(d => d.ComparedTransactionId > 0).ToList();
            if (externalIsNew2.Any())
            {
                if (externalIsNew2.Sum(b => b.Amount) == 0)
                {
                    _externalTransactionList.UpdateTilbageforsel(externalIsNew2, linkTableName);
                }
            }
            var bankIsNew2 = _bankTransactionList.Where(d => d.ComparedTransactionId > 0).ToList();
            if (bankIsNew2.Any())
            {
                if (bankIsNew2.Sum(b => b.Amount) == 0)
                {
                    _bankTransactionList.UpdateTilbageforsel(bankIsNew2);
                }
            }
        }

        /// <summary>
        /// Single 1:1 matches run before group matches, so a row that can pair one-to-one is taken
        /// before it can be absorbed into a group sum. Both lists are persisted at the end.
        /// </summary>
        private void MatchTransactions(User user, bool reread, UserSettingsClass usersettings, CalcMethodParams calcParams, AutoafstemMetode metode, int daysBetween)
        {
            MatchSingleTransactions(user, usersettings, calcParams, metode, daysBetween);

            MatchGroupTransactions(user, usersettings, calcParams, metode, daysBetween);

            _externalTransactionList.UpdateExternalTransactionsMapped(
                        user,
                        calcParams.SystemSetting,
                        calcParams.ExternalTransactionTable,
                        calcParams.ExternalTransactionLink,
                        reread);
            _bankTransactionList.UpdateBankTransactionsMapped(user, true);
        }

        /// <summary>
        /// The order narrows gradually: external groups against one bank row, then bank groups
        /// against one external row, then group against group. Each stage sees only rows left by
        /// the previous one.
        /// </summary>
        private void MatchGroupTransactions(User user, UserSettingsClass usersettings, CalcMethodParams calcParams, AutoafstemMetode metode, int daysBetween)
        {
            MatchGroupExternalDate(user, usersettings, calcParams, metode, daysBetween);
            MatchGroupBankDate(user, usersettings, calcParams, metode, daysBetween);
            MatchGroupOnGroup(user, usersettings, calcParams, metode, daysBetween);
        }

        /// <summary>
        /// Groups both sides by exact Date, including time of day. For each external group, it
        /// merges the first bank group whose sum is equal and whose date lies within the current
        /// tolerance.
        /// </summary>
        private void MatchGroupOnGroup(User user, UserSettingsClass usersettings, CalcMethodParams calcParams, AutoafstemMetode metode, int daysBetween)
        {
            // Tolerance widens from 0 to daysBetween, so with daysBetween 2 the passes allow 0,
            // then 1, then 2 days. Closer dates are claimed first.
            for (var i = 0; i <= daysBetween; i++)
            {
                var externalTransAction = GetLeftOverExternalTransaction(_externalTransactionList)
                                                .GroupBy(d => d.Date)
                                                .ToList();

                // An empty external side skips this tolerance but still lets the next one run.
                if (!externalTransAction.Any()) continue;

                var bankTransAction = GetLeftOverBankTransaction(_bankTransactionList)
                                            .GroupBy(d => d.Date);

                // The GroupBy result is never an array, so this always materializes the groups
                // once, and every external group scans the same snapshot.
                var bankTransActions = bankTransAction as IGrouping<DateTime, BankTransaction>[] ?? bankTransAction.ToArray();
                foreach (var extTrans in externalTransAction)
                {
                    var extvalue = extTrans.Sum(v => v.Amount);

                    foreach (var bankTrans in bankTransActions)
                    {
                        var banktransvalue = bankTrans.Sum(v => v.Amount);
                        if (!DoesDateMatch(extTrans.Key, bankTrans.Key, metode, i)) continue;
                        if (extvalue != banktransvalue) continue;
                        // The snapshot can still hold bank groups merged earlier in this pass.
                        // MergeTransactions strips their now-mapped rows and returns early if
                        // nothing is left.
                        MergeTransactions(user, extTrans.ToList(), bankTrans.ToList(), true, usersettings, calcParams);
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// For each bank date group, this merges the first single external row whose amount equals
        /// the group's sum and whose date is within tolerance.
        /// </summary>
        private void MatchGroupBankDate(User user, UserSettingsClass usersettings, CalcMethodParams calcParams, AutoafstemMetode metode, int daysBetween)
        {
            for (var i = 0; i <= daysBetween; i++)
            {
                var externalTransAction = GetLeftOverExternalTransaction(_externalTransactionList);

                var bankTransAction = GetLeftOverBankTransaction(_bankTransactionList)
                                        .GroupBy(d => d.Date);

                if (!externalTransAction.Any()) continue;

                foreach (var bankTrans in bankTransAction)
                {
                    var banktransvalue = bankTrans.Sum(v => v.Amount);
                    foreach (var extTrans in externalTransAction)
                    {
                        var extvalue = extTrans.Amount;
                        if (!DoesDateMatch(bankTrans.Key, extTrans.Date, metode, i)) continue;
                        if (banktransvalue != extvalue) continue;
                        // The external list is a snapshot taken before this loop. A row already
                        // taken by an earlier bank group is removed again inside
                        // MergeTransactions.
                        MergeTransactions(user, new System.Collections.Generic.List<ExternalTransaction> { extTrans }, bankTrans.ToList(), true, usersettings, calcParams);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// For each external date group, this merges the first single bank row whose amount equals
        /// the group's sum and whose date is within tolerance.
        /// </summary>
        private void MatchGroupExternalDate(User user, UserSettingsClass usersettings, CalcMethodParams calcParams, AutoafstemMetode metode, int daysBetween)
        {
            for (var i = 0; i <= daysBetween; i++)
            {
                var externalTransAction = GetLeftOverExternalTransaction(_externalTransactionList)
                                                .GroupBy(d => d.Date)
                                                .ToList();

                var bankTransAction = GetLeftOverBankTransaction(_bankTransactionList);

                if (!externalTransAction.Any()) continue;

                foreach (var extTrans in externalTransAction)
                {
                    var extvalue = extTrans.Sum(v => v.Amount);

                    foreach (var banktrans in bankTransAction)
                    {
                        var banktransvalue = banktrans.Amount;

                        if (!DoesDateMatch(extTrans.Key, banktrans.Date, metode, i)) continue;
                        if (extvalue != banktransvalue) continue;
                        MergeTransactions(user, extTrans.ToList(), new System.Collections.Generic.List<BankTransaction> { banktrans }, true, usersettings, calcParams);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// For each tolerance step, runs MatchPosts with text rules from strictest to loosest:
        /// exact text, containment either way, number rules, and finally date and amount alone.
        /// Then it runs the prefix pass on whatever is still unmatched.
        /// </summary>
        private void MatchSingleTransactions(User user, UserSettingsClass usersettings, CalcMethodParams calcParams, AutoafstemMetode metode, int daysBetween)
        {
            for (var i = 0; i <= daysBetween; i++)
            {
                var externalTransAction = GetLeftOverExternalTransaction(_externalTransactionList);

                var bankTransAction = GetLeftOverBankTransaction(_bankTransactionList);

                if (externalTransAction.Any() && bankTransAction.Any())
                {
                    // All seven calls share the lists fetched for this tolerance. Each call
                    // re-filters them, so earlier rules claim rows first.
                    MatchPosts(externalTransAction, bankTransAction, metode, i, DoesTextMatch);
                    MatchPosts(externalTransAction, bankTransAction, metode, i, HasFullEtText);
                    MatchPosts(externalTransAction, bankTransAction, metode, i, HasFullBtText);
                    MatchPosts(externalTransAction, bankTransAction, metode, i, DoesTextNumbersMatch);
                    MatchPosts(externalTransAction, bankTransAction, metode, i, DoesTextLastNumbersMatch);
                    MatchPosts(externalTransAction, bankTransAction, metode, i, DoesTextFirstNumberMatch);
                    MatchPosts(externalTransAction, bankTransAction, metode, i, IgnoreText);
                }
            }

            // Match tekst match in leftover
            for (var i = 0; i <= daysBetween; i++)
            {
                // Runs only after every 1:1 tolerance step has finished.
                MatchTextOnPosts(user, usersettings, calcParams, metode, i);
            }
        }

        /// <summary>
        /// For each leftover external row, groups the leftover bank rows whose text starts with the
        /// external text by date. It merges the first group whose sum equals the external amount
        /// and whose date is within tolerance. StartsWith here is case-sensitive.
        /// </summary>
        private void MatchTextOnPosts(User user, UserSettingsClass usersettings, CalcMethodParams calcParams, AutoafstemMetode metode, int daysBetween)
        {
            var externalTransAction = GetLeftOverExternalTransaction(_externalTransactionList);

            if (!externalTransAction.Any()) return;

            foreach (var transaction in externalTransAction)
            {
                // The bank rows are fetched again for each external row, so groups merged for an
                // earlier external row are excluded.
                foreach (var banktrans in GetLeftOverBankTransaction(_bankTransactionList)
                                            .Where(b => b.Text != null && transaction.Text != null && b.Text.StartsWith(transaction.Text))
                                            .GroupBy(d => d.Date))
                {
                    var value = banktrans.Sum(v => v.Amount);
                    if (!DoesDateMatch(banktrans.Key, transaction.Date, metode, daysBetween)) continue;
                    if (value != transaction.Amount) continue;
                    MergeTransactions(user, new System.Collections.Generic.List<ExternalTransaction> { transaction },  banktrans.ToList(), true, usersettings, calcParams);
                    break;
                }
            }
        }

        /// <summary>
        /// Public entry point for automatic reconciliation of the loaded lists. It passes its
        /// arguments straight through in a different order.
        /// </summary>
        public void AutoMergeTransactionsOnAccount(User user, AutoafstemMetode metode, string metodedata, bool reread, UserSettingsClass usersettings, CalcMethodParams calcParams)
        {
            AutoMergeTransactionsOnAccountDays(user, metodedata, reread, usersettings, calcParams, metode);
        }
    }
}
