/*
 * Finds likely duplicate bank transactions in a list and labels them through IntDuplicateLevel and
 * DuplicateLevel. CalculateDoubleLevel first applies Nordea-specific rules to transactions whose
 * NagId starts with H or P. It then visits every transaction by descending TransactionId and, for
 * each one not yet checked, calls GetDoubletLevel, which tries a ladder of match rules from
 * strictest to loosest and stops at the first hit. A hit makes one transaction of the pair
 * MarkedAsChild, gives the other the rule's internal level, flags both as DuplicateChecked and
 * links their ComparedTransactionId values. TranslateDubletLevel then maps the internal levels
 * onto DubletLevel.
 */
using System;
using System.Linq;
using BankAfstemning.Models;

namespace BankAfstemning.Utility
{
    public static class DoublesHandler
    {
        /// <exception cref="Exception">Exception can be thrown from this object</exception>
        public static void CalculateDoubleLevel(BankTransactionList transactionList, bool ignoreMarked = false)
        {
            // Runs the full detection with a cancellation check that never fires and a cancel
            // action that does nothing.
            CalculateDoubleLevel(transactionList, ignoreMarked, () => false, () => { });
        }

        /// <exception cref="Exception">Exception can be thrown from this object</exception>
        public static void CalculateDoubleLevel(BankTransactionList transactionList, bool ignoreMarked, Func<bool> isCancelled, Action cancel)
        {
            // OrderByDescending is deferred, so this ordering is only evaluated when the second
            // loop starts, after the Nordea pass has already set DuplicateChecked flags. Going
            // from the highest TransactionId down lets the lessId rules pair each transaction with
            // an earlier one first.
            var reverseTransactionList = transactionList.OrderByDescending(o => o.TransactionId);

            // special handling of child and parent in Nordea
            var nordeaChildAndParents = transactionList.Where(n => !string.IsNullOrWhiteSpace(n.NagId) && new[] { 'H', 'P' }.Contains(n.NagId[0])).ToList();
            // A transaction here only gets DuplicateChecked when a Nordea rule pairs it, so
            // unmatched H/P transactions are examined again by the general pass below.
            foreach (var bt in nordeaChildAndParents)
            {
                // Returning here skips TranslateDubletLevel, so the internal levels set so far are
                // not carried into DuplicateLevel.
                if (isCancelled())
                {
                    cancel();
                    return;
                }
                if (!bt.DuplicateChecked)
                {
                    GetDoubletLevel(transactionList, bt, true);
                }
            }

            foreach (var bt in reverseTransactionList)
            {
                if (isCancelled())
                {
                    cancel();
                    return;
                }
                // Transactions already paired on either side of a match are skipped, because
                // MarkSetter flags both of them.
                if (!bt.DuplicateChecked)
                {
                    GetDoubletLevel(transactionList, bt, false);
                    // Set even when no rule matched, so each transaction is tried once and,
                    // through IsAlreadyChild, stops being a candidate for later transactions.
                    bt.DuplicateChecked = true;
                }
            }

            TranslateDubletLevel(transactionList, ignoreMarked);
        }

        /// <summary>
        /// Folds each internal level into the coarser public DubletLevel.
        /// </summary>
        private static void TranslateDubletLevel(BankTransactionList transactionList, bool ignoreMarked)
        {
            foreach (var bt in transactionList)
            {
                // With ignoreMarked, mapped and auto-mapped transactions keep whatever
                // DuplicateLevel they already had.
                if (ignoreMarked && (bt.IsMapped || bt.IsAutoMapped)) continue;
                // Internal levels not listed below leave DuplicateLevel unchanged.
                switch (bt.IntDuplicateLevel)
                {
                    case InternalDubletLevel.MarkedAsChild:
                        // There is a DubletLevel=0, but we don't want it to hide
                        bt.DuplicateLevel = DubletLevel.DoubleMarkedButKept;
                        break;

                    // Across these three groups, every full-compare and Nordea level, with or
                    // without a state difference, ends up as FullStateDiff.
                    case InternalDubletLevel.NordeaCompareState:
                    case InternalDubletLevel.FullBalanceCompareState:
                    case InternalDubletLevel.FullBalanceCompareLessState:
                    case InternalDubletLevel.FullCompareMappedState:
                    case InternalDubletLevel.FullCompareMappedLessState:
                    case InternalDubletLevel.FullCompareState:
                    case InternalDubletLevel.FullCompareLessIdState:
                    case InternalDubletLevel.NordeaFullCompareNagIdState:
                    case InternalDubletLevel.NordeaFullCompareNagIdMappedState:
                        bt.DuplicateLevel = DubletLevel.FullStateDiff;
                        break;

                    case InternalDubletLevel.NordeaCompare:
                    case InternalDubletLevel.FullCompareMapped:
                    case InternalDubletLevel.FullCompareMappedLess:
                    case InternalDubletLevel.FullCompare:
                    case InternalDubletLevel.FullCompareLessId:
                    case InternalDubletLevel.NordeaFullCompareNagId:
                    case InternalDubletLevel.NordeaFullCompareNagIdMapped:
                        bt.DuplicateLevel = DubletLevel.FullStateDiff;
                        break;

                    case InternalDubletLevel.FullBalanceCompare:
                    case InternalDubletLevel.FullBalanceCompareLess:
                        bt.DuplicateLevel = DubletLevel.FullStateDiff;
                        break;

                    // For balance, text and amount matches, the state and non-state variants stay
                    // distinct, while the lessId and unrestricted variants merge.
                    case InternalDubletLevel.BalanceState:
                    case InternalDubletLevel.BalanceLessState:
                        bt.DuplicateLevel = DubletLevel.BalanceStateDiff;
                        break;

                    case InternalDubletLevel.Balance:
                    case InternalDubletLevel.BalanceLess:
                        bt.DuplicateLevel = DubletLevel.Balance;
                        break;

                    case InternalDubletLevel.TextState:
                    case InternalDubletLevel.TextLessState:
                        bt.DuplicateLevel = DubletLevel.TextStateDiff;
                        break;
                    case InternalDubletLevel.Text:
                    case InternalDubletLevel.TextLess:
                        bt.DuplicateLevel = DubletLevel.Text;
                        break;

                    case InternalDubletLevel.AmountState:
                    case InternalDubletLevel.AmountLessState:
                        bt.DuplicateLevel = DubletLevel.AmountStateDiff;
                        break;
                    case InternalDubletLevel.Amount:
                    case InternalDubletLevel.AmountLess:
                        bt.DuplicateLevel = DubletLevel.Amount;
                        break;
                }
            }
        }

        /// <summary>
        /// Compares one transaction bt against the whole list and records at most one match. The
        /// local functions below capture bt and transactionList. Each checker returns true once
        /// SetMarks has recorded a pair, and that ends the || ladder.
        /// </summary>
        private static void GetDoubletLevel(BankTransactionList transactionList, BankTransaction bt, bool nordeaCheck)
        {
            if (nordeaCheck)
            {
                // Nordea ladder, strictest first: full match with a shared Id or NagId against an
                // unmapped parent/child partner, then the same against any partner, then a text
                // match once bt has a partner. Each rule runs first with differing states
                // required, then without.
                if (NordeaNagIdMappedChecker(true, InternalDubletLevel.NordeaFullCompareNagIdMappedState)
                || NordeaNagIdMappedChecker(false, InternalDubletLevel.NordeaFullCompareNagIdMapped)
                || NordeaNagIdChecker(true, InternalDubletLevel.NordeaFullCompareNagIdState)
                || NordeaNagIdChecker(false, InternalDubletLevel.NordeaFullCompareNagId)
                || NordeaChecker(true, InternalDubletLevel.NordeaCompareState)
                || NordeaChecker(false, InternalDubletLevel.NordeaCompare)) { }
            }
            else
            {
                // General ladder from most to least evidence: full match with Id, the same limited
                // to a mapped bt, full match without Id, then date+amount+balance,
                // date+amount+text and date+amount. Each rule runs four times: earlier
                // TransactionId with differing state, earlier TransactionId, any other with
                // differing state, any other. List.Find takes the first match in list order.
                if (FullChecker(true, InternalDubletLevel.FullCompareLessIdState, true)
                || FullChecker(false, InternalDubletLevel.FullCompareLessId, true)
                || FullChecker(true, InternalDubletLevel.FullCompareState)
                || FullChecker(false, InternalDubletLevel.FullCompare)
                || FullMappedChecker(true, InternalDubletLevel.FullCompareMappedLessState, true)
                || FullMappedChecker(false, InternalDubletLevel.FullCompareMappedLess, true)
                || FullMappedChecker(true, InternalDubletLevel.FullCompareMappedState)
                || FullMappedChecker(false, InternalDubletLevel.FullCompareMapped)
                || FullBalanceChecker(true, InternalDubletLevel.FullBalanceCompareLessState, true)
                || FullBalanceChecker(false, InternalDubletLevel.FullBalanceCompareLess, true)
                || FullBalanceChecker(true, InternalDubletLevel.FullBalanceCompareState)
                || FullBalanceChecker(false, InternalDubletLevel.FullBalanceCompare)
                || BalanceChecker(true, InternalDubletLevel.BalanceLessState, true)
                || BalanceChecker(false, InternalDubletLevel.BalanceLess, true)
                || BalanceChecker(true, InternalDubletLevel.BalanceState)
                || BalanceChecker(false, InternalDubletLevel.Balance)
                || TextChecker(true, InternalDubletLevel.TextLessState, true)
                || TextChecker(false, InternalDubletLevel.TextLess, true)
                || TextChecker(true, InternalDubletLevel.TextState)
                || TextChecker(false, InternalDubletLevel.Text)
                || AmountChecker(true, InternalDubletLevel.AmountLessState, true)
                || AmountChecker(false, InternalDubletLevel.AmountLess, true)
                || AmountChecker(true, InternalDubletLevel.AmountState)
                || AmountChecker(false, InternalDubletLevel.Amount)) { }
            }

            // With check off, any candidate passes. With it on, both states must be non-blank and
            // unequal, so a blank state can only match in the non-state variants.
            bool StateDiffers(BankTransaction l, bool check)
            {
                if (!check) return true;
                if (string.IsNullOrWhiteSpace(l.State) || string.IsNullOrWhiteSpace(bt.State)) return false;
                return !l.State.Equals(bt.State);
            }

            bool FullCompare(BankTransaction l) => l.Date == bt.Date && l.Amount == bt.Amount && l.Text.Equals(bt.Text) && BalanceEquals(l);

            bool BalanceEquals(BankTransaction l) => l.Balance == bt.Balance;

            bool BalanceCompare(BankTransaction l) => l.Date == bt.Date && l.Amount == bt.Amount && BalanceEquals(l);

            bool TextCompare(BankTransaction l) => l.Date == bt.Date && l.Amount == bt.Amount && l.Text.Equals(bt.Text);

            bool AmountCompare(BankTransaction l) => l.Date == bt.Date && l.Amount == bt.Amount;

            // Both Ids must be non-blank. Then equal Ids count as the same reference, and so do
            // equal non-blank NagIds.
            bool IdCompare(BankTransaction l)
            {
                if (string.IsNullOrWhiteSpace(l.Id)) return false;
                if (string.IsNullOrWhiteSpace(bt.Id)) return false;
                return l.Id.Equals(bt.Id) || NagIdCompare(l);
            }

            bool NagIdCompare(BankTransaction l)
            {
                if (string.IsNullOrWhiteSpace(l.NagId)) return false;
                if (string.IsNullOrWhiteSpace(bt.NagId)) return false;
                return l.NagId.Equals(bt.NagId);
            }

            bool IsSameTransaction(BankTransaction l) => l.TransactionId == bt.TransactionId;

            bool IsLessTransactionId(BankTransaction l) => l.TransactionId < bt.TransactionId;

            // With lessId, only transactions with a smaller TransactionId qualify. Otherwise any
            // transaction except bt itself qualifies.
            bool IdFilter(BankTransaction l, bool lessId)
            {
                if (lessId) return IsLessTransactionId(l);
                return !IsSameTransaction(l);
            }

            // Picks the side that becomes the child: the mapped one when only one is mapped, else
            // the Booked one when the other is Reserved (a null State counts as Booked), else
            // found. Example: bt id 7 Booked and found id 5 Reserved, neither mapped, reach the
            // fourth branch, so id 7 becomes MarkedAsChild and id 5 gets the match level.
            bool SetMarks(BankTransaction found, InternalDubletLevel internalDubletLevel)
            {
                if (found == null) return false;

                if (bt.IsMapped && !found.IsMapped) MarkSetter(found, bt, internalDubletLevel);
                else if (!bt.IsMapped && found.IsMapped) MarkSetter(bt, found, internalDubletLevel);
                else if ((bt.State ?? "Booked").Equals("Reserved") && (found.State ?? "Booked").Equals("Booked")) MarkSetter(bt, found, internalDubletLevel);
                else if ((bt.State ?? "Booked").Equals("Booked") && (found.State ?? "Booked").Equals("Reserved")) MarkSetter(found, bt, internalDubletLevel);
                else MarkSetter(bt, found, internalDubletLevel);

                // Each side stores the other's TransactionId so the pair stays linked.
                bt.ComparedTransactionId = found.TransactionId;
                found.ComparedTransactionId = bt.TransactionId;
                return true;
            }

            // Both NagIds must start with H or P. They are then compared after CleanNordeaNagId,
            // so an H entry and a P entry with the same cleaned body pair up.
            bool NordeaParentChildCompare(BankTransaction found)
            {
                if (string.IsNullOrWhiteSpace(found.NagId) || string.IsNullOrWhiteSpace(bt.NagId)) return false;
                if (!(found.NagId.StartsWith("H") || found.NagId.StartsWith("P"))) return false;
                if (!(bt.NagId.StartsWith("H") || bt.NagId.StartsWith("P"))) return false;
                var foundNagId = CleanNordeaNagId(found.NagId);
                var btNagId = CleanNordeaNagId(bt.NagId);
                return foundNagId.Equals(btNagId);
            }

            // A candidate must pass the state rule. It must also not have been through detection
            // already, unless it is already marked as child.
            bool IsCandidate(BankTransaction l, bool checkState) => StateDiffers(l, checkState) && !IsAlreadyChild(l);

            // The first search only establishes that bt has some parent/child partner. The second
            // then takes the first other transaction with the same date, amount and text. That
            // transaction need not be the partner, and IsAlreadyChild is not consulted.
            bool NordeaChecker(bool checkState, InternalDubletLevel internalDubletLevel)
            {
                if (transactionList.Find(l => NordeaParentChildCompare(l) && !IsSameTransaction(l)) != null)
                {
                    var found = transactionList.Find(l => StateDiffers(l, checkState) && TextCompare(l) && IdFilter(l, false));
                    if (found != null) return SetMarks(found, internalDubletLevel);
                }
                return false;
            }

            // Same conditions as NordeaNagIdChecker, except that the partner must not be mapped.
            bool NordeaNagIdMappedChecker(bool checkState, InternalDubletLevel internalDubletLevel)
            {
                var found = transactionList.Find(l => IsCandidate(l, checkState) && FullCompare(l) && IdCompare(l) && !IsSameTransaction(l) && NordeaParentChildCompare(l) && !l.IsMapped);
                return SetMarks(found, internalDubletLevel);
            }

            bool NordeaNagIdChecker(bool checkState, InternalDubletLevel internalDubletLevel)
            {
                var found = transactionList.Find(l => IsCandidate(l, checkState) && FullCompare(l) && IdCompare(l) && !IsSameTransaction(l) && NordeaParentChildCompare(l));
                return SetMarks(found, internalDubletLevel);
            }

            // Applies only when bt is mapped and the candidate is not; otherwise it has the same
            // conditions as FullChecker.
            bool FullMappedChecker(bool checkState, InternalDubletLevel internalDubletLevel, bool lessId = false)
            {
                var found = transactionList.Find(l => IsCandidate(l, checkState) && FullCompare(l) && bt.IsMapped && l.IsMapped != bt.IsMapped && IdCompare(l) && IdFilter(l, lessId));
                return SetMarks(found, internalDubletLevel);
            }

            bool FullChecker(bool checkState, InternalDubletLevel internalDubletLevel, bool lessId = false)
            {
                var found = transactionList.Find(l => IsCandidate(l, checkState) && FullCompare(l) && IdCompare(l) && IdFilter(l, lessId));
                return SetMarks(found, internalDubletLevel);
            }

            // Same as FullChecker, but a shared Id or NagId is not required.
            bool FullBalanceChecker(bool checkState, InternalDubletLevel internalDubletLevel, bool lessId = false)
            {
                var found = transactionList.Find(l => IsCandidate(l, checkState) && FullCompare(l) && IdFilter(l, lessId));
                return SetMarks(found, internalDubletLevel);
            }

            bool BalanceChecker(bool checkState, InternalDubletLevel internalDubletLevel, bool lessId = false)
            {
                var found = transactionList.Find(l => IsCandidate(l, checkState) && BalanceCompare(l) && IdFilter(l, lessId));
                return SetMarks(found, internalDubletLevel);
            }

            bool TextChecker(bool checkState, InternalDubletLevel internalDubletLevel, bool lessId = false)
            {
                var found = transactionList.Find(l => IsCandidate(l, checkState) && TextCompare(l) && IdFilter(l, lessId));
                return SetMarks(found, internalDubletLevel);
            }

            bool AmountChecker(bool checkState, InternalDubletLevel internalDubletLevel, bool lessId = false)
            {
                var found = transactionList.Find(l => IsCandidate(l, checkState) && AmountCompare(l) && IdFilter(l, lessId));
                return SetMarks(found, internalDubletLevel);
            }
        }

        /// <summary>
        /// A transaction already marked as child stays a candidate for further matches. Any other
        /// transaction counts as taken once DuplicateChecked is set.
        /// </summary>
        private static bool IsAlreadyChild(BankTransaction l)
        {
            if (l.IntDuplicateLevel == InternalDubletLevel.MarkedAsChild) return false;
            return l.DuplicateChecked;
        }

        /// <summary>
        /// The winner is the side marked as child and the loser carries the match level. Both are
        /// flagged as checked.
        /// </summary>
        private static void MarkSetter(BankTransaction loser, BankTransaction winner, InternalDubletLevel internalDubletLevel)
        {
            winner.DuplicateChecked = true;
            loser.DuplicateChecked = true;

            // If the loser is already a child from an earlier match, it stays a child and the
            // winner gets the level instead.
            if (loser.IntDuplicateLevel == InternalDubletLevel.MarkedAsChild) winner.IntDuplicateLevel = internalDubletLevel;
            else
            {
                // The loser's level is only raised when the new level has a higher numeric enum
                // value, so a higher earlier level is kept.
                if ((int)loser.IntDuplicateLevel < (int)internalDubletLevel) loser.IntDuplicateLevel = internalDubletLevel;
                winner.IntDuplicateLevel = InternalDubletLevel.MarkedAsChild;
            }
        }

        /// <summary>
        /// Drops the leading letter and, for bodies of 20 or more characters, keeps only the first
        /// 10 and last 10. Example: a 26-character NagId leaves a 25-character body and returns
        /// body characters 0–9 plus 15–24. Shorter bodies return the original NagId with its
        /// letter, so H and P entries then never match each other.
        /// </summary>
        private static string CleanNordeaNagId(string nagId)
        {
            var newString = nagId.Substring(1);
            const int positionGuid = 10;
            if (newString.Length >= 20)
            {
                var firstPart = newString.Substring(0, positionGuid);
                var lastPart = newString.Substring(newString.Length - 10);
                return firstPart + lastPart;
            }
            else
            {
                return nagId;
            }
        }
    }
}
