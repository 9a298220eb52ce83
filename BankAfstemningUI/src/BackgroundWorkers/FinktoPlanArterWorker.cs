/*
 * Fills in group membership on account rows that are already loaded, as background work. Each
 * HandleGroups overload starts a new BackgroundWorker for its own list type. Both workers follow
 * the same pattern: load every dsgruppe row once through LoadGrupper, then, for each account, join
 * the ids and names of the groups whose OwnedAccount contains that account's id. Results are
 * written directly onto the list items. Completion of either worker is passed on to the
 * RunWorkerCompleted handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemningUI.DisplayClasses;
using KonvBririZaToolbox.Db;

namespace BankAfstemningUI.BackgroundWorkers
{
    public class FinktoPlanArterWorker
    {
        /// <summary>
        /// There is one worker per list type, so a bank-account pass and an overview pass can run
        /// side by side; a new call cancels only the worker of its own type.
        /// </summary>
        private BackgroundWorker _worker1;
        private BackgroundWorker _worker2;
        private const string FinderSql = "select DsGruppeId, Navn, OwnedAccounts from dsgruppe (NOLOCK)";

        /// <summary>
        /// Starts as an empty delegate so WorkerCompleted can call it without a null check; setting
        /// the property replaces the handler rather than adding another.
        /// </summary>
        public EventHandler<RunWorkerCompletedEventArgs> RunWorkerCompleted { get; set; } = (a, c) => { };

        public void HandleGroups(BankAccountList bankAccountList)
        {
            if (bankAccountList == null) return;
            // The cancelled worker keeps its WorkerCompleted subscription, so the caller can still
            // receive a completion from the previous run after the new run has started.
            if (_worker1 != null && _worker1.IsBusy) _worker1.CancelAsync();
            _worker1 = new BackgroundWorker() { WorkerSupportsCancellation = true };
            _worker1.RunWorkerCompleted += WorkerCompleted;
            _worker1.DoWork += DoBankWork;
            Task.Run(() =>
            {
                _worker1.RunWorkerAsync(bankAccountList);
            });
        }

        public void HandleGroups(DisplayAccountoverviewList accountList)
        {
            if (accountList == null) return;
            if (_worker2 != null && _worker2.IsBusy) _worker2.CancelAsync();
            _worker2 = new BackgroundWorker() { WorkerSupportsCancellation = true };
            _worker2.RunWorkerCompleted += WorkerCompleted;
            _worker2.DoWork += DoLikvidWork;
            Task.Run(() =>
            {
                _worker2.RunWorkerAsync(accountList);
            });
        }

        void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RunWorkerCompleted(sender, e);
        }

        void DoBankWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var worker = sender as BackgroundWorker;
                var bankAccountList = (BankAccountList)e.Argument;
                var accounts = bankAccountList.ToList();
                // Checked again before the database query, so a cancel that arrives while the list
                // is being copied skips the load.
                if (e.Cancel || (worker != null && worker.CancellationPending)) return;
                var grupper = LoadGrupper();
                foreach (var bt in accounts)
                {
                    if (e.Cancel || (worker != null && worker.CancellationPending)) return;
                    // Example: if account 42 is owned by groups 3 (A) and 9 (B), it ends with
                    // Groups "3,9" and Grupper "A,B"; an account with no matching group keeps its
                    // previous values.
                    var allowedgruper = grupper.Where(g => g.OwnedAccount.Contains(bt.AccountId)).ToList();
                    if (allowedgruper.Any())
                    {
                        bt.Groups = string.Join(",", allowedgruper.Select(c => c.DsGruppeId));
                        bt.Grupper = string.Join(",", allowedgruper.Select(c => c.Name));
                    }
                }
            }
            catch
            {
            }
        }

        private void DoLikvidWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var worker = sender as BackgroundWorker;
                var accountList = (DisplayAccountoverviewList)e.Argument;
                var accounts = accountList.ToList();
                if (e.Cancel || (worker != null && worker.CancellationPending)) return;
                var grupper = LoadGrupper();
                foreach (var bt in accounts)
                {
                    if (e.Cancel || (worker != null && worker.CancellationPending)) return;
                    // An account without a linked id is tested against 0; only the group names are
                    // set on this list type.
                    var allowedgruper = grupper.Where(g => g.OwnedAccount.Contains(bt.LinkedAccountId ?? 0)).ToList();
                    if (allowedgruper.Any())
                    {
                        bt.Grupper = string.Join(",", allowedgruper.Select(c => c.Name));
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads all groups with one query per worker run; the reader and the connection are
        /// disposed when the loop ends, including when it ends by an exception.
        /// </summary>
        private List<FinktoPalnArt> LoadGrupper()
        {
            var list = new List<FinktoPalnArt>();
            using (SqlConnection con = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
            {
                SqlCommand cmd = new SqlCommand(FinderSql, con);
                con.Open();
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var dsGruppeId = reader.SafeGet<int>("DsGruppeId");
                        var name = reader.SafeGet<string>("Navn");
                        var ownedAccounts = reader.SafeGet<string>("OwnedAccounts");
                        var gruppe = new FinktoPalnArt(dsGruppeId, name, ownedAccounts);
                        list.Add(gruppe);
                    }
                }
            }

            return list;
        }
    }
}
