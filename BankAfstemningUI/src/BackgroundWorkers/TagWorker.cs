/*
 * Fills tag values onto accounts in the background, for three account list types. Each HandleTags
 * overload starts its own BackgroundWorker. The work method returns early unless the user setting
 * ShowTags is on and SystemData.Instance.TagIdList has entries. Otherwise it calls
 * GetValueFunction for every account and every tag and hands each result to AddTagValue.
 * GetValueFunction runs TagFinderSql, which prefers a value stored for that tag on that
 * bank-account record over the tag's formula, and evaluates the formula through the account when
 * that is what comes back. Completion of any worker goes through the single RunWorkerCompleted
 * event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using BankAfstemningUI.DisplayClasses;
using BankAfstemning;
using BankAfstemning.Formel;
using BankAfstemning.Models;
using KonvBririZaToolbox.Db;

namespace BankAfstemningUI.BackgroundWorkers
{
    public class TagWorker
    {
        public EventHandler<RunWorkerCompletedEventArgs> RunWorkerCompleted { get; set; } = delegate { };

        private BackgroundWorker _worker1;

        private BackgroundWorker _worker2;

        private BackgroundWorker _worker3;

        /// <summary>
        /// The Sort 1 branch is the per-record value of a TagType 0 tag on the DSBankAccount row.
        /// The Sort 2 branch is the formula of a TagType 1 tag, prefixed with "Fml_" so
        /// GetValueFunction can tell them apart. TOP 1 ordered by Sort returns the record value
        /// when both exist.
        /// </summary>
        private const string TagFinderSql = @"select top 1 value from ((select 1 as Sort,  value from DsRecordTagReference R (NOLOCK)
        	join  DsRecordTag T (NOLOCK) on (T.DsRecordTagID = R.DsRecordTagID)
       	where R.DsRecordTagID = @tag
        	and tabelnavn = 'DSBankAccount'
        	and recordid =  @DSBankAccountId
        	and TagType = 0
        )
        union all
        (
        	select 2 as Sort, 'Fml_' + Formula as Value from DsRecordTag (NOLOCK)
        	where DsRecordTagID =  @tag
        	and TagType = 1
        )
        ) tmp
        order by sort";


        public void HandleTags(BankAccountList bankAccountList)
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
            System.Threading.Tasks.Task.Run(() => _worker1.RunWorkerAsync(bankAccountList));
        }

        public void HandleTags(ExternalAccountList accountList)
        {
            if (accountList == null)
            {
                return;
            }
            _worker2 = new BackgroundWorker { WorkerSupportsCancellation = true };
            _worker2.RunWorkerCompleted += WorkerCompleted;
            _worker2.DoWork += DoLikvidWork;
            System.Threading.Tasks.Task.Run(() => _worker2.RunWorkerAsync(accountList));
        }

        public void HandleTags(DisplayAccountoverviewList accountList)
        {
            if (accountList == null)
            {
                return;
            }
            _worker3 = new BackgroundWorker { WorkerSupportsCancellation = true };
            _worker3.RunWorkerCompleted += WorkerCompleted;
            _worker3.DoWork += DoDisplayWork;
            System.Threading.Tasks.Task.Run(() => _worker3.RunWorkerAsync(accountList));
        }

        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RunWorkerCompleted.Invoke(sender, e);
        }

        private void DoDisplayWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The copy keeps the same account objects, so AddTagValue below acts on the
                // caller's accounts.
                var accountList = ((DisplayAccountoverviewList)e.Argument).ToList();

                if (e.Cancel)
                {
                    return;
                }

                // Tag ids come from shared application state, not from the argument, so every
                // account gets the same set of tags.
                var list = SystemData.Instance.TagIdList;
                if (!list.Any() || !SystemData.Instance.UserSettings.ShowTags)
                {
                    return;
                }


                foreach (var bt in accountList)
                {
                    if (e.Cancel)
                    {
                        return;
                    }

                    // One connection and query per tag per account: 200 accounts and 3 tags mean
                    // 600 round trips.
                    foreach (var tag in list)
                    {
                        bt.AddTagValue(tag, GetValueFunction(tag, bt.AccountId, bt));
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        private void DoBankWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var accountList = ((BankAccountList) e.Argument).ToList();

                if (e.Cancel)
                {
                    return;
                }

                var list = SystemData.Instance.TagIdList;
                if (!list.Any() || !SystemData.Instance.UserSettings.ShowTags)
                {
                    return;
                }

                foreach (var bt in accountList)
                {
                    if (e.Cancel)
                    {
                        return;
                    }

                    foreach (var tag in list)
                    {
                        bt.AddTagValue(tag, GetValueFunction(tag, bt.AccountId, bt));
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        private static void DoLikvidWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var accountList = ((ExternalAccountList) e.Argument).ToList();
                if (e.Cancel)
                {
                    return;
                }

                var list = SystemData.Instance.TagIdList;
                if (!list.Any() || !SystemData.Instance.UserSettings.ShowTags)
                {
                    return;
                }

                foreach (var bt in accountList)
                {
                    if (e.Cancel)
                    {
                        return;
                    }

                    foreach (var tag in list)
                    {
                        // An unlinked account is looked up with id 0 through GetValueOrDefault.
                        bt.AddTagValue(tag, GetValueFunction(tag, bt.LinkedAccountId.GetValueOrDefault(), bt));
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Returns an empty string when no row is found or the value is blank. A value without the
        /// "Fml_" prefix (case-insensitive) is returned as stored. Otherwise the result is the
        /// account's DoFormula over the whole prefixed string, using a TagFormulaField built from
        /// the account. Exceptions are not caught here and end the caller's loop.
        /// </summary>
        private static string GetValueFunction(int tag, int id, CommonAccountFields bankAccount)
        {
            string result = "";

            using (var sqlcn = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
            {
                var sqlcmd = new SqlCommand(TagFinderSql, sqlcn);
                sqlcn.Open();
                sqlcmd.Parameters.Clear();

                sqlcmd.Parameters.AddWithValue("@tag", tag);
                sqlcmd.Parameters.AddWithValue("@DSBankAccountId", id);
                using (var dr = sqlcmd.ExecuteReader())
                {
                    if (!dr.Read())
                    {
                        return result;
                    }
                    string str = dr["value"].ToString();
                    if (string.IsNullOrWhiteSpace(str))
                    {
                        return string.Empty;
                    }
                    if (!str.StartsWith("Fml_", StringComparison.InvariantCultureIgnoreCase))
                    {
                        return str;
                    }

                    TagFormulaField tagField = FormulaHelper.AccountsToTagFormulaField(bankAccount);
                    result = bankAccount.DoFormula(str, tagField);
                }
            }

            return result;
        }
    }
}
