/*
 * Fills in the UltimoDiff value of external accounts on a background thread. Handle packs the
 * account list, the cut-off date and the calculation flags into a DiffClass and starts a
 * BackgroundWorker. DoWork collects the accounts' LinkedAccountId values, and GetValueFunction
 * runs one query built by FinderSql that calls dbo.Dsfn_BankBogholdDiff for each id. The returned
 * rows are written back onto the matching account objects in place. Stop's cancellation is checked
 * before and during that write-back, and completion, cancelled or not, is forwarded through
 * RunWorkerCompleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemningUI.DisplayClasses;
using KonvBririZaToolbox.Db;
// ReSharper disable CommentTypo

namespace BankAfstemningUI.BackgroundWorkers
{
    public class DiffWorker
    {
        /// <summary>
        /// Defaults to an empty delegate so WorkerCompleted can invoke it without a null check even
        /// when nobody subscribed.
        /// </summary>
        public EventHandler<RunWorkerCompletedEventArgs> RunWorkerCompleted { get; set; } = delegate { };

        /// <summary>
        /// Holds only the most recently started worker, so Stop reaches that run and not an earlier
        /// one still in progress.
        /// </summary>
        private BackgroundWorker _worker;

        public void Stop()
        {
            _worker?.CancelAsync();
        }

        public void Handle(ExternalAccountList accountList, DateTime toDate, CalcMethodParams calcParams)
        {
            if (accountList == null)
            {
                return;
            }
            _worker = new BackgroundWorker { WorkerSupportsCancellation = true };
            _worker.RunWorkerCompleted += WorkerCompleted;
            _worker.DoWork += DoWork;
            var args = new DiffClass
            {
                ToDate = toDate,
                ExternalAccountList = accountList,
                CalcParams = calcParams
            };
            // RunWorkerAsync is called from a thread-pool thread, so no UI synchronization context
            // is captured and RunWorkerCompleted is raised on a pool thread.
            Task.Run(() => _worker.RunWorkerAsync(args));
        }

        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RunWorkerCompleted.Invoke(sender, e);
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (!(sender is BackgroundWorker worker))
                {
                    return;
                }
                var arg = (DiffClass) e.Argument;

                if (!arg.ExternalAccountList.Any())
                {
                    return;
                }
                // Only linked accounts take part: LinkedAccountId values 5, null and 9 give "5,9".
                // If every id is null the string is empty, and GetValueFunction returns an empty
                // list without querying.
                var ids = string.Join(",", arg.ExternalAccountList.Where(l => l.LinkedAccountId != null).Select(b => b.LinkedAccountId));
                var results = GetValueFunction(ids, arg.ToDate, arg.CalcParams);
                // The copy holds the same account objects, so setting UltimoDiff below changes the
                // caller's accounts.
                var list = arg.ExternalAccountList.ToList();
                
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                foreach (var bt in list)
                {
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }
                    // The first row whose Id equals the account's LinkedAccountId wins. Accounts
                    // with no row, including unlinked ones, keep their previous UltimoDiff.
                    var result = results.Find(i => i.Id == bt.LinkedAccountId);
                    if (result != null)
                    {
                        bt.UltimoDiff = result.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the completed event carries no error and
                // accounts updated before the failure keep their new values.
                SystemData.Instance.LogHandler.Log(EventLogEntryType.Error, "DoWork: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds one SELECT for all ids. The two boolean flags become literal 1 or 0, and
        /// listOfIds goes into the IN list as-is, so it must be a comma-separated list of integers.
        /// </summary>
        private string FinderSql(string listOfIds, DateTime toDate, CalcMethodParams calcParams)
        {
            var sb = new StringBuilder();

            sb.AppendLine("SELECT   D.DSBankAccountId");
            sb.AppendLine(",  dbo.Dsfn_BankBogholdDiff(D.DSBankAccountId, " + SqlHelper.ConvertToSqlString(toDate) +
                          ", c.FinSelskabnr, c.Art, " + (calcParams.BenytKontoSaldo ? "1" : "0") + ", D.UseValuta,  " + (calcParams.KorrigerForReserved ? "1" : "0") +") UltimoDiff");

            sb.AppendLine("FROM CheckKonto C (NOLOCK)");
            sb.AppendLine("     LEFT JOIN DSBankAccount D (NOLOCK) ON (D.LinkedAccountId = C.CheckKontoId)");
            sb.AppendLine("WHERE  D.DSBankAccountId in (" + listOfIds + ")");

            return sb.ToString();
        }

        /// <summary>
        /// Returns one DiffResult per row, read by the DSBankAccountId and UltimoDiff column names
        /// that FinderSql produces. An error is logged and yields the rows read before it, or an
        /// empty list.
        /// </summary>
        private List<DiffResult> GetValueFunction(string listOfIds, DateTime toDate, CalcMethodParams calcParams)
        {
            List<DiffResult> diffResults = new List<DiffResult>();

            try
            {
                if (string.IsNullOrWhiteSpace(listOfIds))
                {
                    return diffResults;
                }

                using (var sqlcn = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
                {
                    var sqlcmd = new SqlCommand(FinderSql(listOfIds, toDate, calcParams), sqlcn);
                    sqlcn.Open();
                    sqlcmd.Parameters.Clear();

                    using (var dr = sqlcmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            var id = dr.SafeGet<int>("DSBankAccountId");
                            var result = dr.SafeGet<decimal>("UltimoDiff");
                            var diffResult = new DiffResult {Id = id, Value = result};
                            diffResults.Add(diffResult);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SystemData.Instance.LogHandler.Log(EventLogEntryType.Error, "GetValueFunction: " + ex.Message);
            }

            return diffResults;
        }
    }

    /// <summary>
    /// Id holds the DSBankAccountId from the query and Value its UltimoDiff; DoWork matches Id
    /// against each account's LinkedAccountId.
    /// </summary>
    internal class DiffResult
    {
        public int Id { get; set; }
        public decimal Value { get; set;}
    }

    /// <summary>
    /// Argument object passed through RunWorkerAsync, which DoWork casts back from e.Argument.
    /// </summary>
    internal class DiffClass
    {
        public ExternalAccountList ExternalAccountList { get; set; }
        public DateTime ToDate { get; set; }
        public CalcMethodParams CalcParams { get; set; }
    }

}
