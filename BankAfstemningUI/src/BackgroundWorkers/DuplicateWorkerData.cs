/*
 * Carries one external account, its bank transaction list and a from/to date range together as a
 * single data object.
 */
using System;
using BankAfstemning;
using BankAfstemning.Models;

namespace BankAfstemningUI.BackgroundWorkers
{
    public class DuplicateWorkerData
    {
        public ExternalAccount Account { get; set; }
        public BankTransactionList BankTransactions { get; set; }

        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }
    }
}
