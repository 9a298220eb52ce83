/*
 * Links bank accounts to external accounts by writing each side's AccountId into the other's
 * LinkedAccountId. AutoMergeAccounts runs two matching passes and then calls UpdateAccountsMerge
 * on the bank list. The first pass requires both BankCode and AccountNumber to match. The second
 * matches on AccountNumber alone and only sees accounts the first pass left unlinked. Both passes
 * compare with FillStringCompare using fill "0", ignoring case under the invariant culture. An
 * account that is already linked is never relinked.
 */
using System;
using System.Linq;
using BankAfstemning.Models;
using BankAfstemning.Utility;

namespace BankAfstemning
{
    public class AccountMergeHelper
    {
        private readonly BankAccountList _bankAccountList;
        private readonly ExternalAccountList _externalAccountList;

        public AccountMergeHelper(BankAccountList bankAccountList, ExternalAccountList externalAccountList)
        {
            _bankAccountList = bankAccountList;
            _externalAccountList = externalAccountList;
        }

        /// <summary>
        /// The strict pass must run first so that the looser account-number pass only pairs
        /// leftovers; UpdateAccountsMerge is called only after both passes have set their links.
        /// </summary>
        public void AutoMergeAccounts()
        {
            AutoMergeAccountOneToOne();
            AutoMergeAccountOneToOneDanskeBankFix();
            _bankAccountList.UpdateAccountsMerge();
        }

        private void AutoMergeAccountOneToOneDanskeBankFix()
        {
            // The loops iterate these lists and set LinkedAccountId on their elements.
            var singleBankAccounts = _bankAccountList.ToList();
            var singleExternalAccounts = _externalAccountList.ToList();
            foreach (var bankAccount in singleBankAccounts)
            {
                if (!bankAccount.LinkedAccountId.HasValue)
                {
                    foreach (var singleExternalAccount in singleExternalAccounts)
                    {
                        if (FillStringCompare.IsFillStringEqual(bankAccount.AccountNumber, singleExternalAccount.AccountNumber, "0", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (!singleExternalAccount.LinkedAccountId.HasValue)
                            {
                                // The bank account may have been linked earlier in this same inner
                                // loop, so this check stops a second link. For example, if
                                // external accounts E1 and E2 are both unlinked and both match, E1
                                // comes first in list order, so it gets the link and E2 stays free
                                // for another bank account.
                                if (!bankAccount.LinkedAccountId.HasValue)
                                {
                                    bankAccount.LinkedAccountId = singleExternalAccount.AccountId;
                                    singleExternalAccount.LinkedAccountId = bankAccount.AccountId;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void AutoMergeAccountOneToOne()
        {
            var singleBankAccounts = _bankAccountList.ToList();
            var singleExternalAccounts = _externalAccountList.ToList();
            foreach (var bankAccount in singleBankAccounts)
            {
                if (!bankAccount.LinkedAccountId.HasValue)
                {
                    foreach (var singleExternalAccount in singleExternalAccounts)
                    {
                        if (FillStringCompare.IsFillStringEqual(bankAccount.BankCode, singleExternalAccount.BankCode, "0", StringComparison.InvariantCultureIgnoreCase) &&
                            FillStringCompare.IsFillStringEqual(bankAccount.AccountNumber, singleExternalAccount.AccountNumber, "0", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Skipping on either side being linked keeps links one-to-one: after
                            // the first matching external account is taken, the bank account is
                            // linked and every later match is skipped.
                            if (singleExternalAccount.LinkedAccountId.HasValue || bankAccount.LinkedAccountId.HasValue)
                            {
                                continue;
                            }

                            bankAccount.LinkedAccountId = singleExternalAccount.AccountId;
                            singleExternalAccount.LinkedAccountId = bankAccount.AccountId;
                        }
                    }
                }
            }
        }
    }
}
