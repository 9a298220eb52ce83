/*
 * Labels each bank transaction with the display name of its duplicate level on a background
 * worker. ValidateDuplicates cancels any run in progress and starts a new one. For a manual
 * account every transaction is labelled as no duplicate. Otherwise ValidateDubletter computes
 * levels for the date range, and each level is then mapped to its resource text. Cancellation is
 * cooperative: CancellationPending is polled during validation and labelling, and setting e.Cancel
 * makes the completed event report Cancelled.
 */
namespace BankAfstemningUI.BackgroundWorkers
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using BankAfstemning;
    using BankAfstemning.Models;

    public class DuplicateWorker
    {
        private BackgroundWorker _duplicateWorker;

        public EventHandler<RunWorkerCompletedEventArgs> RunWorkerCompleted { get; set; } =
            (s, e) => { };

        public void Stop()
        {
            _duplicateWorker?.CancelAsync();
        }

        public void ValidateDuplicates(DuplicateWorkerData bankTransactionList)
        {
            // Cancelling first makes a superseded run stop at its next check. Its completion is
            // still forwarded, marked Cancelled if it noticed the request.
            Stop();
            if (bankTransactionList == null)
            {
                return;
            }

            _duplicateWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
            _duplicateWorker.RunWorkerCompleted += _duplicateWorker_RunWorkerCompleted;
            _duplicateWorker.DoWork += _duplicateWorker_DoWork;

            Task.Run(
                () =>
                {
                    _duplicateWorker.RunWorkerAsync(bankTransactionList);
                });
        }

        private void _duplicateWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RunWorkerCompleted(sender, e);
        }

        private void _duplicateWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var bw = sender as BackgroundWorker;
                if (bw == null)
                {
                    return;
                }

                var data = (DuplicateWorkerData)e.Argument;
                if (data == null)
                {
                    return;
                }

                var duplicateLevel = GetEnumList();
                var bankTransactions = data.BankTransactions;
                if (data.Account != null && data.Account.IsManual)
                {
                    // Manual accounts skip validation, so the date range is ignored for them.
                    var noDuplicate = duplicateLevel[DubletLevel.NoLevel];
                    foreach (var bankTransaction in bankTransactions)
                    {
                        bankTransaction.DuplicateLevelStr = noDuplicate;
                    }
                }
                else
                {
                    // The callbacks let the validation poll for cancellation and mark this run
                    // cancelled on its own.
                    bankTransactions.ValidateDubletter(
                        true,
                        data.FromDate,
                        data.ToDate,
                        () => bw.CancellationPending,
                        () => e.Cancel = true);

                    // Checked after validation so a cancelled run does not label transactions from
                    // partly computed levels.
                    if (bw.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    foreach (var trans in bankTransactions)
                    {
                        if (bw.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }

                        trans.DuplicateLevelStr = duplicateLevel[trans.DuplicateLevel];
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Built afresh each run. Each DubletLevel value is mapped to the resource string named
        /// "EnumDisplayNames_" plus the value's string value; a missing resource gives null text.
        /// </summary>
        private System.Collections.Generic.Dictionary<DubletLevel, string> GetEnumList()
        {
            var dubletLevel = Enum.GetValues(typeof(DubletLevel)).Cast<DubletLevel>().ToDictionary(
                i => i,
                i => Properties.Resources.ResourceManager.GetString(
                    @"EnumDisplayNames_" + KonvToolbox.StringEnum.GetStringValue(i)));
            return dubletLevel;
        }
    }
}
