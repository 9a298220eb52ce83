/*
 * Loads an AdresseList for a finance company number and Art on a BackgroundWorker and delivers it
 * as e.Result through RunWorkerCompleted; null input starts nothing.
 */
using BankAfstemning;
using BankAfstemning.Models;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace BankAfstemningUI.BackgroundWorkers
{
    /// <summary>
    /// Kører en baggrundstjek af adressen
    /// </summary>
    public class AddressDisplayWorker
    {
        private BackgroundWorker? _worker1 = null;

        /// <summary>
        /// Event som fyres, når arbejdet er udført
        /// </summary>
        public EventHandler<RunWorkerCompletedEventArgs> RunWorkerCompleted { get; set; } = (a, b) => { };

        public void FindAdresses(AdrDisplayData displayData)
        {
            if (displayData == null)
                return;

            _worker1 = new BackgroundWorker { WorkerSupportsCancellation = true };
            _worker1.RunWorkerCompleted += AddressRunWorkerCompleted;
            _worker1.DoWork += AddressDoLikvidWork;
            // Started from a thread-pool task, so the completion callback runs on a pool thread,
            // not the UI thread.
            Task.Run(() => { _worker1.RunWorkerAsync(displayData); });
        }

        private void AddressDoLikvidWork(object sender, DoWorkEventArgs e)
        {
            // Nothing is caught here: a failure building AdresseList reaches the handler as
            // e.Error, and reading e.Result then throws.
            var displayData = (AdrDisplayData)e.Argument;
            var list = new AdresseList(SystemData.Instance.ValdafenDb, displayData.FinselskabNr, displayData.Art,
                SystemData.Instance.SystemSetting.AdressFunctions);

            e.Result = list;
        }

        private void AddressRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RunWorkerCompleted(sender, e);
        }
    }
}
