/*
 * Holds a group id, a name and a list of account numbers parsed from a comma-separated string.
 */
using System;
using System.Collections.Generic;

namespace BankAfstemningUI.BackgroundWorkers
{
    using BankAfstemning;
    using BankAfstemning.Models;
    using System.Data.SqlClient;
    using BankAfstemningUI.Components;
    using BankAfstemningUI.DisplayClasses;

    public class FinktoPalnArt
    {
        public List<int> OwnedAccount { get; set; } = new List<int>();
        /// <summary>
        /// Splits ownedAccount on commas, skips blank parts and drops parts that do not parse as
        /// Int32, keeping order and duplicates. For example, "12, ,x, 34,12" gives [12, 34, 12]. A
        /// null or blank string leaves the list empty.
        /// </summary>
        public FinktoPalnArt(Int32 dsGruppeId, string name, string ownedAccount)
        {
            DsGruppeId = dsGruppeId;
            Name = name;
            if (string.IsNullOrWhiteSpace(ownedAccount))
                return;
            var finsels = ownedAccount.Split(',');
            foreach (var num in finsels)
            {
                if (string.IsNullOrWhiteSpace(num))
                    continue;
                if (Int32.TryParse(num, out var finnum))
                    OwnedAccount.Add(finnum);
            }
        }
        public int DsGruppeId { get; set; }
        public string Name { get; set; }
    }
}
