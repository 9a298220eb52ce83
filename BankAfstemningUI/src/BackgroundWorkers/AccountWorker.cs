/*
 * Computes alarm names and transaction-frequency statistics for account lists on a
 * BackgroundWorker, then forwards the worker's completion to the caller's RunWorkerCompleted.
 * FindAlarms handles paired bank and external account lists, and FindDisplayAlarms handles display
 * rows. Each worker runs CalculateAlarms first. Then, only when the user setting VisKontoStatistik
 * is on, it runs CalculateStatistics, which executes the query from GetSql once per account.
 * GetRegel checks the alarm rules in ascending Prioritet and returns the first one whose pattern
 * is true. Results are written onto the account objects passed in, not into e.Result.
 */
using BankAfstemning;
using BankAfstemning.Formel;
using BankAfstemning.Models;
using BankAfstemningUI.DisplayClasses;
using DevExpress.Data.Filtering;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace BankAfstemningUI.BackgroundWorkers
{
    public class AccountWorker
    {
        /// <summary>
        /// Defaults to an empty lambda so Address_RunWorkerCompleted can invoke it without a null
        /// check; both Find methods report through it.
        /// </summary>
        public EventHandler<RunWorkerCompletedEventArgs> RunWorkerCompleted { get; set; } = (a, b) => { };

        private BackgroundWorker? _worker1 = null;
        private BackgroundWorker? _worker2 = null;

        /// <summary>
        /// Returns null for a null list or when no rule matches. Example: if rules with Prioritet 2
        /// and 1 both match, the rule with Prioritet 1 is returned, because the loop stops at the
        /// first true result in ascending order.
        /// </summary>
        public AlarmRegel? GetRegel(AccountFormulaFields formulaValues, List<AlarmRegel>? alarmRules)
        {
            if (alarmRules == null)
                return null;

            foreach (var rule in alarmRules.OrderBy(p => p.Prioritet))
            {
                // The pattern is rewritten by ColInfoHelper.ReplacePattern before parsing. A parse
                // exception propagates to the calling CalculateAlarms, whose catch then ends the
                // alarm pass for all remaining accounts.
                var criteria = CriteriaOperator.Parse(ColInfoHelper.ReplacePattern<AccountFormulaFields>(rule.Pattern!));

                var evaluator = new DevExpress.Data.Filtering.Helpers.ExpressionEvaluator(
                    TypeDescriptor.GetProperties(formulaValues),
                    criteria);
                // Convert.ToBoolean turns a null evaluation result into false, so a rule whose
                // expression yields null does not match.
                if (Convert.ToBoolean(evaluator.Evaluate(formulaValues)))
                    return rule;
            }

            return null;
        }

        public void FindAlarms(AccountAlarmWorkerData accountAlarmWorkerData)
        {
            if (accountAlarmWorkerData == null)
                return;

            _worker1 = new BackgroundWorker { WorkerSupportsCancellation = true };
            _worker1.RunWorkerCompleted += Address_RunWorkerCompleted;
            _worker1.DoWork += Worker_DoWork;
            // RunWorkerAsync is called from a thread-pool task, so the worker captures no UI
            // synchronization context and RunWorkerCompleted is raised on a pool thread;
            // subscribers that touch controls must marshal to the UI thread themselves.
            Task.Run(() => { _worker1.RunWorkerAsync(accountAlarmWorkerData); });
        }

        public void FindDisplayAlarms(DisplayAccountAlarmWorkerData data)
        {
            // Unlike FindAlarms, this path exits when the rule list is null or empty, so then
            // neither statistics are computed nor RunWorkerCompleted raised.
            if (data?.AlarmRules == null)
                return;

            if (!data.AlarmRules.Any())
                return;

            if (data.DisplayAccounts == null)
                return;

            _worker2 = new BackgroundWorker { WorkerSupportsCancellation = true };
            _worker2.RunWorkerCompleted += Address_RunWorkerCompleted;
            _worker2.DoWork += Worker_DoDisplayWork;
            Task.Run(() => { _worker2.RunWorkerAsync(data); });
        }

        private void Worker_DoDisplayWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var data = (DisplayAccountAlarmWorkerData)e.Argument;
                // Alarms are computed before statistics, and statistics only when
                // VisKontoStatistik is on. Any exception is caught here, so the completion event
                // reports no Error even when a step failed.
                CalculateAlarms(data);
                if (SystemData.Instance.UserSettings.VisKontoStatistik)
                    CalculateStatistics(data);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Fills WeekAvg and MonthAvg on each display row, keyed by its AccountId, using one open
        /// connection and one command; the parameter is cleared and re-added per row because that
        /// command is reused.
        /// </summary>
        private void CalculateStatistics(DisplayAccountAlarmWorkerData data)
        {
            using (var conn = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
            {
                var cmd = BaSqlCommand.GetSqlCommand(GetSql(), conn);
                conn.Open();

                var accounts = data.DisplayAccounts!.ToList();
                foreach (var account in accounts)
                {
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@DSBankAccountId", account.AccountId);

                    using var dataReader = cmd.ExecuteReader();
                    if (!dataReader.Read())
                        continue;
                    // Ordinals 0 and 1 match the WeekAvg and MonthAvg columns in GetSql's select.
                    // A NULL leaves the previous value untouched, though coalesce in the SQL
                    // yields 0 instead of NULL.
                    if (!Convert.IsDBNull(dataReader["WeekAvg"]))
                        account.WeekAvg = dataReader.GetFieldValue<decimal>(0);
                    if (!Convert.IsDBNull(dataReader["MonthAvg"]))
                        account.MonthAvg = dataReader.GetFieldValue<decimal>(1);
                }
            }
        }

        private void CalculateStatistics(AccountAlarmWorkerData data)
        {
            using (var conn = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
            {
                var cmd = BaSqlCommand.GetSqlCommand(GetSql(), conn);
                conn.Open();

                // Only external accounts with a positive LinkedAccountId are queried, keyed by
                // that link. The averages are then copied to the bank account whose AccountId
                // equals it, and stay on the external account when no such bank account exists.
                var accounts = data.ExternalAccounts!.Where(a => a.LinkedAccountId > 0).ToList();
                foreach (var account in accounts)
                {
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@DSBankAccountId", account.LinkedAccountId);

                    using var dataReader = cmd.ExecuteReader();
                    if (!dataReader.Read())
                        continue;
                    if (!Convert.IsDBNull(dataReader["WeekAvg"]))
                        account.WeekAvg = dataReader.GetFieldValue<decimal>(0);
                    if (!Convert.IsDBNull(dataReader["MonthAvg"]))
                        account.MonthAvg = dataReader.GetFieldValue<decimal>(1);

                    var bank = data.BankAccounts!.Find(b => b.AccountId == account.LinkedAccountId);
                    if (bank == null)
                        continue;

                    bank.WeekAvg = account.WeekAvg;
                    bank.MonthAvg = account.MonthAvg;
                }
            }
        }

        private void CalculateAlarms(DisplayAccountAlarmWorkerData data)
        {
            try
            {
                // Accounts with no matching rule keep whatever Alarm they already had, since Alarm
                // is written only on a match.
                if (data.AlarmRules == null || !data.AlarmRules.Any())
                    return;
                {
                    var accounts = data.DisplayAccounts!.ToList();
                    foreach (var bPlus in accounts)
                    {
                        // Display rows find their external account through the persistent cache by
                        // LinkedAccountId, not from a passed-in list; the pair is flattened into
                        // AccountFormulaFields for rule evaluation.
                        var ea = Cache.PersistentData.IdToExternalAccount(bPlus.LinkedAccountId);
                        var properties =
                            FormulaHelper.AccountsToAccountFormulaFields(bPlus, ea);
                        var rule = GetRegel(properties, data.AlarmRules);
                        if (rule != null)
                            bPlus.Alarm = rule.Navn;
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        private void CalculateAlarms(AccountAlarmWorkerData data)
        {
            try
            {
                if (data.AlarmRules == null || !data.AlarmRules.Any())
                    return;
                {
                    var bankAccounts = data.BankAccounts!.ToList();
                    foreach (var bank in bankAccounts)
                    {
                        // Here the link runs from bank.LinkedAccountId to the external account's
                        // AccountId, the opposite direction from CalculateStatistics; bank
                        // accounts without a match are skipped.
                        var account = data.ExternalAccounts!.Find(ea => ea.AccountId == bank.LinkedAccountId);
                        if (account == null)
                            continue;
                        var properties = FormulaHelper.AccountsToAccountFormulaFields(bank, account);
                        var rule = GetRegel(properties, data.AlarmRules);
                        if (rule != null)
                            bank.Alarm = rule.Navn;
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        private void Address_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RunWorkerCompleted(sender, e);
        }

        private static string GetSql()
        {
            var builder = new StringBuilder();
            builder.AppendLine("select coalesce((select sum(antal)/(count(*)*1.00) from");
            builder.AppendLine("(");
            builder.AppendLine("select DATEPART(WEEK, date) uge , count(*) antal  from DSBankTransaction ds (NOLOCK)");
            builder.AppendLine("where ds.Date between DateAdd(WEEK,-10, dbo.fn_dato())  and DateAdd(WEEK,-1, dbo.fn_dato())");
            builder.AppendLine("and ds.DSBankAccountId = @DSBankAccountId");
            builder.AppendLine("group by DATEPART(WEEK, date)) tmp),0) as WeekAvg");
            builder.AppendLine(",");
            builder.AppendLine("coalesce((");
            builder.AppendLine("select sum(antal)/(count(*)*1.00) from");
            builder.AppendLine("(");
            builder.AppendLine("select DATEPART(MONTH, date) uge , count(*) antal  from DSBankTransaction ds (NOLOCK)");
            builder.AppendLine("where ds.Date between DateAdd(MONTH,-6, dbo.fn_dato())  and DateAdd(MONTH,-1, dbo.fn_dato())");
            builder.AppendLine("and ds.DSBankAccountId = @DSBankAccountId");
            builder.AppendLine("group by DATEPART(MONTH, date)) tmp),0) as MonthAvg");
            return builder.ToString();
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var data = (AccountAlarmWorkerData)e.Argument;
                CalculateAlarms(data);
                if (SystemData.Instance.UserSettings.VisKontoStatistik)
                    CalculateStatistics(data);
            }
            catch
            {
                // ignored
            }
        }
    }

    public class AccountAlarmWorkerDataBase
    {
        public List<AlarmRegel>? AlarmRules { get; set; }
    }

    public class DisplayAccountAlarmWorkerData : AccountAlarmWorkerDataBase
    {
        public DisplayAccountoverviewList? DisplayAccounts { get; set; }
    }

    public class AccountAlarmWorkerData : AccountAlarmWorkerDataBase
    {
        public BankAccountList? BankAccounts { get; set; }

        public ExternalAccountList? ExternalAccounts { get; set; }
    }
}
