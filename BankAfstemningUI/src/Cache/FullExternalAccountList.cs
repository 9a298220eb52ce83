/*
 * Extends the external account list with a way to move a mapping text from one loaded account to
 * another; the constructors only hand their arguments to the base list. Nothing is reloaded; only
 * items already in the list are changed.
 */
using BankAfstemning;
using BankAfstemning.Models;
using KonvBririZaToolbox.Db;
using System.Collections.Generic;
using System.Linq;

namespace BankAfstemningUI.Cache
{
    public class FullExternalAccountList : ExternalAccountList
    {
        public FullExternalAccountList(BririZaDatabase valdafenDb, List<int> addressFunctions, System.DateTime fromDate, System.DateTime toDate) : base(valdafenDb, addressFunctions, fromDate, toDate)
        {
        }

        public FullExternalAccountList(BririZaDatabase valdafenDb, List<int> addressFunctions, bool showAll) : base(valdafenDb, addressFunctions, showAll)
        {
        }

        public FullExternalAccountList(BririZaDatabase valdafenDb) : base(valdafenDb)
        {
        }

        /// <summary>
        /// Sætter egenskaber om mapning, og opdater listen
        /// </summary>
        public void SetMappedInfo(string mappingInfo, int? oldid, int? newid)
        {
            // The old account is cleared before the new one is set, so when oldid and newid are
            // equal the account still ends up with the new text.
            if (oldid.HasValue)
            {
                var accountzero = this.FirstOrDefault(c => c.AccountId == oldid.Value);

                if (accountzero != null)
                {
                    accountzero.MappingInfo = "";
                }
            }

            // A null newid becomes 0 here, so only an account whose AccountId is 0 would get the
            // text. Only the first match is changed.
            var accont = this.FirstOrDefault(c => c.AccountId == newid.GetValueOrDefault());
            if (accont != null)
            {
                accont.MappingInfo = mappingInfo;
            }

        }
    }
}
