/*
 * Selects grid rows for transactions that are linked to others or that settle a set of chosen
 * amounts. DoOpposites lets OppositeHelper process the list and selects every transaction with a
 * positive ComparedTransactionId. DoCalculateOpposites pairs each input with an open transaction
 * of the same amount, then searches random subsets of the rest for a combination summing to the
 * leftover inputs, optionally narrowed to dates near their average. Both clear the selection
 * first, select found rows by TransactionId and swallow exceptions, so a failure shows as no
 * selection.
 */
using System.Collections.Generic;
using System.Linq;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemning.Utility;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace BankAfstemningUI.UiHelper {
    public static class OppositeFinder {
        /// <summary>
        /// Focus moves with each selection, so the last found row ends up focused; ForceInitialize
        /// makes the grid build its rows before LocateByValue searches them.
        /// </summary>
        public static void DoOpposites(GridView view, List<BaseTransAction> transList) {
            view.GridControl.ForceInitialize();
            view.UnselectRow(view.FocusedRowHandle);
            try {
                OppositeHelper.GetOpposites(transList);
                var matched = transList.Where(d => d.ComparedTransactionId > 0).ToList();
                if (!matched.Any()) {
                    return;
                }
                view.GridControl.ForceInitialize();
                view.UnselectRow(view.FocusedRowHandle);
                foreach (var amount in matched) {
                    // LocateByValue scans from row handle 0 and returns a negative handle when no
                    // row holds the id, in which case the transaction is skipped.
                    var i = view.LocateByValue(0, view.Columns["TransactionId"], amount.TransactionId);
                    if (i >= 0) {
                        view.FocusedRowHandle = i;
                        view.SelectRow(i);
                    }
                }
            } catch {
            }
        }

        /// <summary>
        /// Averages the ticks as a double and truncates back to a DateTime: midnight of day 1 and
        /// midnight of day 3 average to midnight of day 2. Throws on an empty sequence, so the
        /// caller passes it only non-empty lists.
        /// </summary>
        static System.DateTime AverageDateTime(IEnumerable<System.DateTime> dateTimes) {
            return new System.DateTime((long)dateTimes.Average(dt => dt.Ticks));
        }

        /// <summary>
        /// Returns true when at least one matching transaction was found, even if its row is not in
        /// the grid. Candidates are only transactions with Ignore, IsMapped and IsTilbageFoert all
        /// false.
        /// </summary>
        public static bool DoCalculateOpposites(GridView view, List<BaseTransAction> inputAmounts, List<BaseTransAction> transList, bool useDateNarrowing) {
            view.GridControl.ForceInitialize();
            view.ClearSelection();
            try {
                List<BaseTransAction> entries = new List<BaseTransAction>();
                entries.AddRange(inputAmounts);
                var transList2 = transList.Where(d => !d.Ignore && !d.IsMapped && !d.IsTilbageFoert).ToList();
                var items = new List<BaseTransAction>();
                var exactList = new List<BaseTransAction>();

                // Each input claims the nearest-dated open transaction with exactly its amount,
                // and removing it from transList2 stops a second input claiming the same one.
                // Example: inputs 250, 100 and -40 with a 250 candidate leave 100 and -40 for the
                // subset search.
                foreach (var amount in entries) {
                    var exactMatch = FindExactMatch(transList2, amount);
                    if (exactMatch != null) {
                        exactList.Add(amount);
                        items.Add(exactMatch);
                        transList2.Remove(exactMatch);
                    }
                }

                if (exactList.Any()) {
                    foreach(var amount in exactList) {
                        // Paired inputs are removed by TransactionId so only unpaired amounts feed
                        // the target sum below.
                        var found = entries.Find(c => c.TransactionId == amount.TransactionId);
                        if(found != null) {
                            entries.Remove(found);
                        }
                    }
                }

                if (items.Any()) {
                    foreach(var amount in items) {
                        var found = transList2.Find(c => c.TransactionId == amount.TransactionId);
                        if(found != null) {
                            transList2.Remove(found);
                        }
                    }
                }

                if (entries.Any()) {
                    // Continuing the example, the leftover inputs 100 and -40 give a target of 60,
                    // so FindMatch looks for candidates whose amounts add up to exactly 60.
                    var target = entries.Sum(c => c.Amount);
                    System.DateTime? targetDate = null;
                    if (useDateNarrowing) {
                        targetDate = AverageDateTime(entries.Select(c => c.Date));
                    }

                    var result = FindMatch(transList2, target, targetDate, SystemData.Instance.MaxTries); // Random-subset algorithm
                    if (result != null) {
                        items.AddRange(result);
                    }
                }

                if (!items.Any()) {
                    return false;
                }

                view.GridControl.ForceInitialize();
                view.UnselectRow(view.FocusedRowHandle);
                foreach (var i in items) {
                    var row = view.LocateByValue(0, view.Columns["TransactionId"], i.TransactionId);
                    if (row >= 0) {
                        view.FocusedRowHandle = row;
                        view.SelectRow(row);
                    }
                }

                return true;
            } catch {
            }

            return false;
        }

        /// <summary>
        /// Compares decimal amounts exactly and prefers the smallest absolute day difference;
        /// OrderBy is stable, so equal distances keep list order. Returns null when no amount
        /// matches.
        /// </summary>
        static BaseTransAction FindExactMatch(List<BaseTransAction> items, BaseTransAction item) {
            // Find en post med præcis samme beløb, nærmest i dato
            var candidates = items.Where(c => c.Amount == item.Amount).ToList();
            return candidates.OrderBy(d => System.Math.Abs((d.Date - item.Date).TotalDays)).FirstOrDefault();
        }

        /// <summary>
        /// Randomised subset-sum search that never enumerates all subsets, so a valid combination
        /// can be missed and repeated calls may give different answers. With a target date it tries
        /// windows of 1, 2, 5 and 10 days around it and then the whole list (dateDiff 0), spending
        /// up to maxTries attempts on each; without one it searches the whole list once. Returns
        /// the first subset whose sum equals target exactly, or null.
        /// </summary>
        static List<BaseTransAction> FindMatch(List<BaseTransAction> inputEntries, decimal target, System.DateTime? targetDate, int maxTries) {
            var rnd = new System.Random();

            // Brug afgrænsning i dato ved søgning (fx ±x dage)
            var dateDiffs = targetDate.HasValue ? new List<int> { 1, 2, 5, 10, 0 } : new List<int> { 0 };

            foreach (var dateDiff in dateDiffs) {
                // 2. Læg kun ind de transaktioner som passer datomæssigt
                var entries = (dateDiff == 0) ? inputEntries : inputEntries.Where(c => System.Math.Abs((c.Date - (targetDate ?? System.DateTime.Today)).TotalDays) <= dateDiff).ToList();
                var anz = entries.Count;
                // A window containing no transactions is skipped without spending any attempts.
                if (anz <= 0) {
                    continue;
                }

                for (var attempt = 0; attempt < maxTries; attempt++) {
                    // Random.Next's upper bound is exclusive, hence the + 1: with 3 entries and
                    // MaxSubsetSize 5 the size is 1, 2 or 3. The HashSet keeps drawing until that
                    // many distinct indices are picked.
                    var subsetSize = rnd.Next(1, System.Math.Min(SystemData.Instance.MaxSubsetSize, anz) + 1); // tilfældigt delsæt, kun et fåtal poster
                    var chosen = new HashSet<int>();
                    while (chosen.Count < subsetSize) {
                        chosen.Add(rnd.Next(anz));
                    }

                    var subset = chosen.Select(i => entries[i]).ToList();
                    if (subset.Sum(s => s.Amount) == target) {
                        return subset; // Har fundet match
                    }
                }
            }

            return null;
        }
    }
}
