/*
 * Assigns group membership to accounts in the background. Each HandleGroups overload starts its
 * own BackgroundWorker on the given list. The work method loads every dsgruppe row through
 * LoadGrupper, where DsGruppe turns the OwnedAccounts text into account ids. It then writes onto
 * each account the names of the groups that own it, and for bank accounts also their ids. The two
 * overloads keep separate worker fields, and both forward completion through the one
 * RunWorkerCompleted event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using BankAfstemningUI.DisplayClasses;
using BankAfstemning;
using BankAfstemning.Models;
using KonvBririZaToolbox.Db;

namespace BankAfstemningUI.BackgroundWorkers
{
    public class GruppeWorker
    {
        public EventHandler<RunWorkerCompletedEventArgs> RunWorkerCompleted { get; set; } = delegate { };

        private BackgroundWorker _worker1;

        private BackgroundWorker _worker2;

        /// <summary>
        /// Reads all groups with no filter; membership is decided in memory by matching AccountId
        /// against each group's OwnedAccount list.
        /// </summary>
        private const string FinderSql = "select DsGruppeId, Navn, OwnedAccounts from dsgruppe (NOLOCK)";

        public void HandleGroups(BankAccountList bankAccountList)
        {
            if (bankAccountList == null)
            {
                return;
            }

            _worker1 = new BackgroundWorker { WorkerSupportsCancellation = true };
            _worker1.RunWorkerCompleted += WorkerCompleted;
            _worker1.DoWork += DoBankWork;
            // Started from a pool thread, so completion is raised without the caller's
            // synchronization context.
            Task.Run(() => _worker1.RunWorkerAsync(bankAccountList));
        }

        public void HandleGroups(DisplayAccountoverviewList accountList)
        {
            if (accountList == null)
            {
                return;
            }

            _worker2 = new BackgroundWorker { WorkerSupportsCancellation = true };
            _worker2.RunWorkerCompleted += WorkerCompleted;
            _worker2.DoWork += DoLikvidWork;
            Task.Run(() => _worker2.RunWorkerAsync(accountList));
        }

        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RunWorkerCompleted.Invoke(sender, e);
        }

        private void DoBankWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The copy keeps the same account objects, so the Groups and Grupper values set
                // below land on the caller's accounts.
                var accountList = ((BankAccountList)e.Argument).ToList();
                if (e.Cancel)
                {
                    return;
                }

                // LoadGrupper does not catch, so a database error ends in the silent catch below
                // and no account changes.
                var grupper = LoadGrupper();
                if (!grupper.Any())
                {
                    return;
                }

                foreach (var bt in accountList)
                {
                    if (e.Cancel)
                    {
                        return;
                    }
                    // Every account is checked against every group. An account owned by groups 3
                    // "A" and 5 "B" gets Groups "3,5" and Grupper "A,B", in the order the rows
                    // were read.
                    var groups = grupper.Where(g => g.OwnedAccount.Contains(bt.AccountId)).ToList();
                    if (!groups.Any())
                    {
                        // Accounts in no group keep whatever Groups and Grupper values they
                        // already had.
                        continue;
                    }
                    bt.Groups = string.Join(",", groups.Select(c => c.DsGruppeId));
                    bt.Grupper = string.Join(",", groups.Select(c => c.Name));
                }
            }
            catch
            {
                // ignored
            }
        }

        private void DoLikvidWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var accountList = ((DisplayAccountoverviewList)e.Argument).ToList();
                if (e.Cancel)
                {
                    return;
                }
                var grupper = LoadGrupper();
                if (!grupper.Any())
                {
                    return;
                }

                foreach (var bt in accountList)
                {
                    if (e.Cancel)
                    {
                        return;
                    }
                    var groups = grupper.Where(g => g.OwnedAccount.Contains(bt.AccountId)).ToList();
                    if (!groups.Any())
                    {
                        continue;
                    }
                    // Only the names are set for this list type; there is no ids field here.
                    bt.Grupper = string.Join(",", groups.Select(c => c.Name));
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Opens its own connection on each call, so each work run reads the groups afresh.
        /// </summary>
        private static List<DsGruppe> LoadGrupper()
        {
            var list = new List<DsGruppe>();
            using (var sqlcn = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
            {
                var sqlcmd = new SqlCommand(FinderSql, sqlcn);
                sqlcn.Open();
                using (var dr = sqlcmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        var id = dr.SafeGet<int>("DsGruppeId");
                        var name = dr.SafeGet<string>("Navn");
                        var accounts = dr.SafeGet<string>("OwnedAccounts");
                        var add = new DsGruppe(id, name, accounts);
                        list.Add(add);
                    }
                }
            }
            return list;
        }
    }
    /// <summary>
    /// In-memory form of one dsgruppe row, with OwnedAccounts parsed from comma-separated text.
    /// </summary>
    public class DsGruppe
    {
        public List<int> OwnedAccount { get; set; } = new List<int>();

        public int DsGruppeId { get; set; }
        public string Name { get; set; }

        public DsGruppe(int dsGruppeId, string name, string ownedAccount)
        {
            DsGruppeId = dsGruppeId;
            Name = name;
            // A null or blank OwnedAccounts leaves OwnedAccount empty, so the group matches no
            // account.
            if (string.IsNullOrWhiteSpace(ownedAccount))
            {
                return;
            }
            foreach (var id in ownedAccount.Split(','))
            {
                if (string.IsNullOrWhiteSpace(id))
                {
                    continue;
                }
                // Entries that are not whole numbers are dropped, and surrounding spaces are
                // allowed: "12, 7,,abc" gives 12 and 7. Duplicates are kept.
                if (int.TryParse(id, out var intVal))
                {
                    OwnedAccount.Add(intVal);
                }
            }
        }
    }
}
