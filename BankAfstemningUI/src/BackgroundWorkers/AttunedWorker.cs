/*
 * Marks each external account in AttunedWorkerData as attuned or not, on a BackgroundWorker, by
 * calling the database function Dsfn_AccountIsAttund for the given period and calculation
 * parameters. CheckAtunement picks a strategy by an experimental flag. DoListWork sends one query
 * for all linked accounts, while DoWork queries per account through GetIsAttuned, each with its
 * own connection. Both treat a function result of 0 as attuned and write IsAttuned onto the
 * account objects in place. Exceptions are swallowed, so the forwarded completion carries no
 * Error.
 */
using KonvBririZaToolbox.Db;
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BankAfstemning;
using BankAfstemning.Models;

namespace BankAfstemningUI.BackgroundWorkers
{
    /// <summary>
    /// Klasse til tjek om en eksternt konto er afstemt eller ej
    /// </summary>
    public class AttunedWorker
    {
        /// <summary>
        /// Arbejder til det egentlige arbejde
        /// </summary>
        private BackgroundWorker? _worker = null;

        /// <summary>
        /// Eventhandler som kaldes når arbejdet i baggrunden er udført
        /// </summary>
        public EventHandler<RunWorkerCompletedEventArgs> RunWorkerCompleted { get; set; } = (a, b) => { };

        /// <summary>
        /// Begynder at checke hvorvidt konti er afstemt eller ej
        /// </summary>
        /// <param name="accountList"></param>
        public void CheckAtunement(AttunedWorkerData accountList)
        {
            if (accountList == null)
                return;

            _worker = new BackgroundWorker { WorkerSupportsCancellation = true };
            _worker.RunWorkerCompleted += DoRunWorkerCompleted;

            // The flag is read once per call, when the handler is attached; the two handlers write
            // the same property but differ in which accounts they reset and cover.
            if (ExperimentalFeatures.Instance.IsExperimentalTypeActive(BankafstemningEnum.Experimental.IsAttunedExperiment1))
                _worker.DoWork += DoListWork;
            else
                _worker.DoWork += DoWork;

            // Started from a thread-pool task, so RunWorkerCompleted is raised on a pool thread.
            Task.Run(() =>
            {
                _worker.RunWorkerAsync(accountList);
            });
        }

        private void DoRunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
        {
            RunWorkerCompleted(sender, e);
        }

        private void DoListWork(object? sender, DoWorkEventArgs e)
        {
            try
            {
                var data = (AttunedWorkerData)e.Argument!;
                if (e.Cancel)
                    return;

                if (data.AccountList == null)
                    return;

                // Every account is reset to false first, so accounts without a link, without a
                // returned row or with a NULL result end up not attuned.
                var accounts = data.AccountList.ToList();
                foreach (var account in accounts)
                    account.IsAttuned = false;

                var temp = accounts.Where(c => c.LinkedAccountId.HasValue);
                // Builds the IN list from linked ids, e.g. links 12 and 34 give "12,34"; only
                // accounts with a value reach this point, so the ?? 0 fallback is never taken.
                var idList = string.Join(",", temp.Select(c => c.LinkedAccountId ?? 0));

                using var conn = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring);
                var cmd = BaSqlCommand.GetSqlCommand(GetIsAttunedListSql(idList, data.FromDate, data.ToDate, data.CalcParams!), conn);
                conn.Open();
                using var dataReader = cmd.ExecuteReader();
                while (dataReader.Read())
                {
                    if (e.Cancel)
                        return;

                    if (Convert.IsDBNull(dataReader["IsAttuned"]))
                        continue;

                    // Rows are matched back to accounts by LinkedAccountId, the dsbankaccount key
                    // used in the IN list.
                    var accountId = dataReader.SafeGet<int>("dsbankaccountId");
                    var acc = accounts.Find(b => b.LinkedAccountId == accountId);

                    if (acc == null)
                        continue;

                    acc.IsAttuned = dataReader.SafeGet<int>("IsAttuned") == 0;
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Each boolean in calcParams becomes a literal 1 or 0. FinSelskabNr and Art for each row
        /// come from the join to CheckKonto on LinkedAccountId, and UseValuta from dsbankaccount.
        /// The argument order must match GetIsAttunedSql.
        /// </summary>
        private string GetIsAttunedListSql(string idList, DateTime fromDate, DateTime toDate, CalcMethodParams calcParams)
        {
            var sb = new StringBuilder();

            var benytKontoSaldo = calcParams.BenytKontoSaldo ? 1 : 0;
            var validerPrimo = calcParams.ValiderPrimo ? 1 : 0;
            var validerUltimo = calcParams.ValiderUltimo ? 1 : 0;
            var validerPrior = calcParams.ValiderPrior ? 1 : 0;
            var korrigerForReserved = calcParams.KorrigerForReserved ? 1 : 0;

            sb.AppendLine("select   b.dsbankaccountId ,");
            sb.AppendLine("dbo.Dsfn_AccountIsAttund(b.dsbankaccountId ,  " + SqlHelper.ConvertToSqlString(fromDate) + ",  " + SqlHelper.ConvertToSqlString(toDate) + " ");
            sb.AppendLine($"  , c.FinSelskabNr,c.Art, {benytKontoSaldo}, {validerPrimo}, {validerUltimo}, {validerPrior}     " +
                          $", b.UseValuta, {korrigerForReserved}) AS IsAttuned");
            sb.AppendLine("from dsbankaccount b (NOLOCK)");
            sb.AppendLine("join CheckKonto c (NOLOCK) on (c.CheckKontoId = b.LinkedAccountId)");
            sb.AppendLine("where b.dsbankaccountId in (" + idList + ")");
            return sb.ToString();
        }

        private void DoWork(object? sender, DoWorkEventArgs e)
        {
            try
            {
                var data = (AttunedWorkerData)e.Argument!;
                if (e.Cancel)
                    return;

                if (data.AccountList == null)
                    return;

                // Only accounts with a positive LinkedAccountId are queried; the others keep their
                // previous IsAttuned, unlike DoListWork, which resets every account.
                var accounts = data.AccountList.Where(l => (l.LinkedAccountId ?? 0) > 0).ToList();
                foreach (var account in accounts)
                {
                    if (e.Cancel)
                        return;

                    account.IsAttuned = GetIsAttuned(account, data.CalcParams!, data.FromDate, data.ToDate);
                }
            }
            catch
            {
                // ignored
            }
        }

        private string GetIsAttunedSql(int? finselskabNr, bool useValuta, int accountId, DateTime fromDate,
            DateTime toDate, CalcMethodParams calcParams)
        {
            var sb = new StringBuilder();

            var benytKontoSaldo = calcParams.BenytKontoSaldo ? 1 : 0;
            var validerPrimo = calcParams.ValiderPrimo ? 1 : 0;
            var validerUltimo = calcParams.ValiderUltimo ? 1 : 0;
            var validerPrior = calcParams.ValiderPrior ? 1 : 0;
            var korrigerForReserved = calcParams.KorrigerForReserved ? 1 : 0;

            sb.Append("select   dbo.Dsfn_AccountIsAttund(" + SqlHelper.ConvertToSqlString(accountId) + " ");
            sb.Append(",  " + SqlHelper.ConvertToSqlString(fromDate) + ",  " + SqlHelper.ConvertToSqlString(toDate) +
                      " ");
            sb.Append($", {SqlHelper.ConvertToSqlString(finselskabNr)}, @Art, {benytKontoSaldo}, {validerPrimo}, {validerUltimo}, {validerPrior}     ");
            sb.Append(
                $", {SqlHelper.ConvertToSqlString(useValuta ? 1 : 0)}, {korrigerForReserved}) AS IsAttuned");
            return sb.ToString();
        }

        private bool GetIsAttuned(ExternalAccount account, CalcMethodParams calcParams, DateTime fromDate,
            DateTime toDate)
        {
            using var conn = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring);
            var cmd = BaSqlCommand.GetSqlCommand(GetIsAttunedSql(account.FinSelskabNr, account.BenytValuta,
                account.LinkedAccountId ?? 0, fromDate, toDate, calcParams), conn);
            // A null Art is sent as DBNull.Value, because a parameter whose value is null is not
            // sent at all.
            cmd.Parameters.AddWithValue("@Art", (object?)account.Art ?? DBNull.Value);
            conn.Open();
            using var dataReader = cmd.ExecuteReader();
            // True only when a row comes back with a non-NULL result equal to 0; no row or NULL
            // counts as not attuned.
            if (dataReader.Read() && !Convert.IsDBNull(dataReader["IsAttuned"]))
                return dataReader.GetFieldValue<int>(0) == 0;
            return false;
        }
    }
}
