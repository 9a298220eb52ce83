/*
 * Links each unmapped transaction to an earlier transaction of exactly opposite amount, storing
 * each partner's TransactionId in the other's ComparedTransactionId. GetOpposites first clears
 * earlier links. It then walks the unmapped transactions from the highest TransactionId down and
 * pairs each one that is still free.
 */
using System.Collections.Generic;
using System.Linq;
using BankAfstemning.Models;

// ReSharper disable InvertIf

namespace BankAfstemning.Utility
{
    public static class OppositeHelper
    {

        private static bool Checkopposite(BaseTransAction l)
        {
            return (!l.IsTilbageForChecked && l.IsMapped == false && l.IsTilbageFoert == false && l.Ignore == false);
        }

        private static void Getopposite(List<BaseTransAction> transList, BaseTransAction bt)
        {
            // Find returns the first qualifying entry in list order, not the one with the nearest
            // id. For id 10 with amount 100, any unchecked entry below 10 with amount -100 can
            // match.
            var found = transList.Find(l => Checkopposite((l)) &&
                                            l.Amount == -(bt.Amount) && l.TransactionId < bt.TransactionId
            );

            if (found != null)
            {
                found.IsTilbageForChecked = true;
                bt.ComparedTransactionId = found.TransactionId;
                found.ComparedTransactionId = bt.TransactionId;
            }
        }

        public static void GetOpposites(List<BaseTransAction> transList)
        {
            var workList = transList.Where(c => c.IsMapped == false).OrderByDescending(o => o.TransactionId).ToList();

            // Clearning Collection
            foreach (var bt in workList)
            {
                bt.ComparedTransactionId = 0;
                bt.IsTilbageForChecked = false;
            }


            foreach (var bt in workList)
            {
                // An entry already claimed as a partner by a later transaction is skipped, so no
                // transaction joins two pairs.
                if (bt.IsTilbageForChecked || bt.ComparedTransactionId != 0 || bt.IsTilbageFoert || bt.Ignore)
                {
                    continue;
                }

                Getopposite(transList, bt);
                bt.IsTilbageForChecked = true;
            }
        }
    }
}
