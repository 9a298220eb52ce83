/*
 * Treats two transactions as equal when their bank account, Id and NagId all match, comparing the
 * joined key "BankAccountId_Id_NagId".
 */
using System.Collections.Generic;
using BankAfstemning.Models;

namespace BankAfstemning.Utility
{
    public class BankTransactionComparer : IEqualityComparer<BankTransaction>
    {
        private string MakeKey(BankTransaction x)
        {
            return x != null ? $"{x.BankAccountId}_{x.Id ?? ""}_{x.NagId ?? ""}" : "";

        }

        public bool Equals(BankTransaction x, BankTransaction y)
        {
            if (x is null) return false;
            if (y is null) return false;
            // A transaction missing Id or NagId never equals anything, not even itself, so such
            // items are never merged.
            if (string.IsNullOrWhiteSpace(x.Id) || string.IsNullOrWhiteSpace(x.NagId))
            {
                return false;
            }

            var xKey = MakeKey(x);
            var yKey = MakeKey(y);
            return xKey.Equals(yKey);
        }

        public int GetHashCode(BankTransaction obj)
        {
            return MakeKey(obj).GetHashCode();
        }
    }


}
