/*
 * Sets LastReportDate on the accounts of three kinds of lists in the background, using the newest
 * note of the configured note type. Each FindReportDate overload starts its own BackgroundWorker
 * from a pool task. That worker walks a snapshot of the list and calls GetDateFromFunction for
 * each account. GetDateFromFunction builds SQL from the system settings and runs one query. The
 * settings decide which records are searched and in what priority, and they are read afresh on
 * every call. Completion of any worker is forwarded to RunWorkerCompleted.
 */
namespace BankAfstemningUI.BackgroundWorkers
{
    using System;
    using System.ComponentModel;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Threading.Tasks;
    using BankAfstemning;
    using BankAfstemning.Models;
    using BankAfstemningUI.DisplayClasses;

    using static BankAfstemning.BaSqlCommand;

    using ExternalAccounts = BankAfstemning.ExternalAccountList;

    public class ReportDateWorker
    {
        /// <summary>
        /// Each list kind has its own worker so the three can run at once; calling an overload
        /// again replaces its reference without stopping the earlier run.
        /// </summary>
        private BackgroundWorker _worker1;

        private BackgroundWorker _worker2;

        private BackgroundWorker _worker3;

        /// <summary>
        /// Defaults to an empty handler so forwarding never needs a null check.
        /// </summary>
        public EventHandler<RunWorkerCompletedEventArgs> RunWorkerCompleted { get; set; } =
            (s, e) => { };

        public void FindReportDate(BankAccountList bankAccountList)
        {
            if (bankAccountList == null)
            {
                return;
            }

            _worker1 = new BackgroundWorker { WorkerSupportsCancellation = true };
            _worker1.RunWorkerCompleted += DoRunWorkerCompleted;
            _worker1.DoWork += DoBankWork;

            // Started from a pool thread, so completion is not raised on the caller's UI thread.
            Task.Run(
                () =>
                {
                    _worker1.RunWorkerAsync(bankAccountList);
                });
        }

        public void FindReportDate(ExternalAccounts bankAccountList)
        {
            if (bankAccountList == null)
            {
                return;
            }

            _worker2 = new BackgroundWorker { WorkerSupportsCancellation = true };
            _worker2.RunWorkerCompleted += DoRunWorkerCompleted;
            _worker2.DoWork += DoLikvidWork;

            Task.Run(
                () =>
                {
                    _worker2.RunWorkerAsync(bankAccountList);
                });
        }

        public void FindReportDate(DisplayAccountoverviewList bankAccountList)
        {
            if (bankAccountList == null)
            {
                return;
            }

            _worker3 = new BackgroundWorker { WorkerSupportsCancellation = true };
            _worker3.RunWorkerCompleted += DoRunWorkerCompleted;
            _worker3.DoWork += DoDisplayWork;

            Task.Run(
                () =>
                {
                    _worker3.RunWorkerAsync(bankAccountList);
                });
        }

        private void DoRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RunWorkerCompleted(sender, e);
        }

        /// <summary>
        /// Nothing is cached here, so every account costs one query. A missing date writes null
        /// over any earlier value.
        /// </summary>
        private void DoDisplayWork(object sender, DoWorkEventArgs e)
        {
            // An exception stops the pass; accounts not yet reached keep their previous date.
            try
            {
                var bankAccounts = (DisplayAccountoverviewList)e.Argument;
                if (e.Cancel)
                {
                    return;
                }

                // A copy of the list is iterated so changes to the list elsewhere do not break the
                // loop.
                foreach (var bankAccount in bankAccounts.ToList())
                {
                    if (e.Cancel)
                    {
                        return;
                    }

                    bankAccount.LastReportDate = GetDateFromFunction(
                        SystemData.Instance.SystemSetting.NoteType,
                        bankAccount.FinSelskabNr.GetValueOrDefault(),
                        bankAccount.AccountId);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The bank list passes AccountId as the check-account id, unlike the address lookup, which
        /// uses LinkedAccountId.
        /// </summary>
        private void DoBankWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var bankAccounts = (BankAccountList)e.Argument;
                if (e.Cancel)
                {
                    return;
                }

                foreach (var bankAccount in bankAccounts.ToList())
                {
                    if (e.Cancel)
                    {
                        return;
                    }

                    bankAccount.LastReportDate = GetDateFromFunction(
                        SystemData.Instance.SystemSetting.NoteType,
                        bankAccount.FinSelskabNr.GetValueOrDefault(),
                        bankAccount.AccountId);
                }
            }
            catch (Exception)
            {
            }
        }

        private void DoLikvidWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var bankAccounts = (ExternalAccounts)e.Argument;
                if (e.Cancel)
                {
                    return;
                }

                foreach (var data in bankAccounts.ToList())
                {
                    if (e.Cancel)
                    {
                        return;
                    }

                    data.LastReportDate = GetDateFromFunction(
                        SystemData.Instance.SystemSetting.NoteType,
                        data.FinSelskabNr.GetValueOrDefault(),
                        data.AccountId);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Joins one subquery per enabled setting with union all. Each subquery takes the newest
        /// note (highest NoteID) of the note type: check account tagged 1, property 2, finance
        /// company 3. The outer query drops null dates and takes the lowest tag, so with all three
        /// enabled the check-account date wins. A newest note with a null date is dropped, not
        /// replaced by an older note of the same record.
        /// </summary>
        private static string GetLastReportSql()
        {
            // Becomes true once a subquery is written, so the next one is preceded by union all.
            // With only property and company enabled, the output is the property block, union all,
            // then the company block.
            var firstIteration = false;
            var sql = new System.Text.StringBuilder();
            sql.AppendLine("select top 1 Dato from (");
            if (SystemData.Instance.SystemSetting.GemPaaLikvidKonto)
            {
                sql.AppendLine("select * from (select top 1 1 as Sort, Dato from note (NOLOCK)");
                sql.AppendLine("where notetype =   @notetype");
                sql.AppendLine("and tabelnavn = 'CHECKKONTO'");
                sql.AppendLine("and Recordid = @CheckKontoId");
                sql.AppendLine("order by NoteID desc) tmp");
                sql.AppendLine(string.Empty);
                firstIteration = true;
            }

            if (SystemData.Instance.SystemSetting.GemPaaEjendom)
            {
                if (firstIteration)
                {
                    sql.AppendLine("union all");
                }

                sql.AppendLine("select * from (select top 1 2 as Sort, Dato from note (NOLOCK)");
                sql.AppendLine("where notetype =  @notetype");
                sql.AppendLine("and tabelnavn = 'EJENDOM'");
                sql.AppendLine(
                    "and Recordid = (select top 1 ejendomid from Ejendom (NOLOCK) where finselskabnr= @FinselskabNr)");
                sql.AppendLine("order by NoteID desc) tmp");
                sql.AppendLine(string.Empty);
                firstIteration = true;
            }

            if (SystemData.Instance.SystemSetting.GemPaaFinansenhed)
            {
                if (firstIteration)
                {
                    sql.AppendLine("union all");
                }

                sql.AppendLine("select * from (select top 1 3 as Sort, Dato from note (NOLOCK)");
                sql.AppendLine("where notetype =   @notetype");
                sql.AppendLine("and tabelnavn = 'FINSELSKAB'");
                sql.AppendLine(
                    "and Recordid = (select top 1 FinselskabId from Finselskab (NOLOCK) where finselskabnr = @FinselskabNr)");
                sql.AppendLine("order by NoteID desc) tmp");
            }

            sql.AppendLine(") mdl where Dato is not null");
            sql.AppendLine("order by sort");

            return sql.ToString();
        }

        private DateTime? GetDateFromFunction(int notetype, int finselskabNr, int likvidKontoId)
        {
            // At least one source must be enabled for GetLastReportSql to put a subquery inside
            // the outer select, so with none enabled the query is never run.
            if (
                !SystemData.Instance.SystemSetting.GemPaaLikvidKonto &&
                !SystemData.Instance.SystemSetting.GemPaaEjendom &&
                !SystemData.Instance.SystemSetting.GemPaaFinansenhed)
            {
                return null;
            }

            // The setting is tested rather than the notetype argument; all callers pass that same
            // setting.
            if (SystemData.Instance.SystemSetting.NoteType <= 0)
            {
                return null;
            }

            DateTime? result = null;
            using (var db = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
            {
                var queryCommand = new SqlCommand(GetLastReportSql(), db);
                db.Open();
                queryCommand.Parameters.Clear();
                queryCommand.Parameters.AddWithValue("@FinselskabNr", finselskabNr);
                queryCommand.Parameters.AddWithValue("@notetype", notetype);
                queryCommand.Parameters.AddWithValue("@CheckKontoId", likvidKontoId);
                using (var dr = queryCommand.ExecuteReader())
                {
                    // Dato is the only selected column, hence ordinal 0. No row leaves the result
                    // null.
                    if (dr.Read() && !Convert.IsDBNull(dr["Dato"]))
                    {
                        result = dr.GetFieldValue<DateTime>(0);
                    }
                }
            }

            return result;
        }
    }
}
