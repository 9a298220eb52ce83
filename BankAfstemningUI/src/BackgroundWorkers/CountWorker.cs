/*
 * Counts transaction types for one external account on a background worker. CountTransactionTypes
 * passes a CountWorkerData to a BackgroundWorker started from a pool task. The work handler hands
 * the data's account, bank account id and dates to the list's CountTypes, which keeps the results.
 * Completion is forwarded to RunWorkerCompleted.
 */
namespace BankAfstemningUI.BackgroundWorkers
{
    using System;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using BankAfstemning;
    using BankAfstemning.Models;

    public class CountWorker
    {
        private BackgroundWorker _worker;

        public EventHandler<RunWorkerCompletedEventArgs> RunWorkerCompleted { get; set; } =
            (s, e) => { };

        public void CountTransactionTypes(CountWorkerData bankTransactionList)
        {
            if (bankTransactionList == null)
            {
                return;
            }

            // Each call replaces the worker reference without cancelling an earlier run.
            _worker = new BackgroundWorker { WorkerSupportsCancellation = true };
            _worker.RunWorkerCompleted += _worker_RunWorkerCompleted;
            _worker.DoWork += _worker_DoWork;

            Task.Run(
                () =>
                {
                    _worker.RunWorkerAsync(bankTransactionList);
                });
        }

        private void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RunWorkerCompleted(sender, e);
        }

        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Exceptions, including a null list in the data, are swallowed and the worker
            // completes with no error.
            try
            {
                var account = (CountWorkerData)e.Argument;
                if (e.Cancel)
                {
                    return;
                }

                account.WorkExternalAccountList.CountTypes(
                    account.WorkExternalAccount,
                    account.WorkBankAccountId,
                    account.FromDate,
                    account.ToDate);
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Argument bundle for one count run; each value goes to CountTypes unchanged.
    /// </summary>
    public class CountWorkerData
    {
        public BankAfstemning.ExternalAccountList WorkExternalAccountList { get; set; }

        public ExternalAccount WorkExternalAccount { get; set; }

        public int? WorkBankAccountId { get; set; }

        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }
    }
}
