/*
 * Counts, for each financial unit, how many bank accounts fall on each side of the database
 * function's IsAttuned result. GetSql wraps a per-account query in a grouping query. The inner
 * part calls a SQL function for every account with the statistics date range and flags from
 * GetCalcMethodParams, and applies liquidity-status, annulment and user-access filters.
 * RefreshData runs that SQL on a background task and maps each group to a FinansenhedsData row,
 * and GetFinselskabList supplies an unfilled dataset with columns and a title.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemningUI.Database;
using BankAfstemningUI.Interface;
using BankAfstemningUI.UiHelper;
using BankAfstemningUI.Utility;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using KonvBririZaToolbox.Db;
using BankAfstemningUI.Properties;

namespace BankAfstemningUI.DisplayClasses
{
    public class FinansenhedsDataset : List<FinansenhedsData>, IRefreshable
    {
        /// <summary>
        /// Builds the select-list expression that calls dbo.Dsfn_AccountIsAttund once per account
        /// row. The boolean settings are written as SQL literals 1 or 0, the dates go through
        /// SqlHelper.ConvertToSqlString, and the account's own UseValuta column is passed as is.
        /// </summary>
        string GetIsAttunedSql(DateTime fromDate, DateTime toDate, CalcMethodParams calcParams)
        {
            var sb = new StringBuilder();

            var benytKontoSaldo = calcParams.BenytKontoSaldo ? 1 : 0;
            var valPrimo = calcParams.ValiderPrimo ? 1 : 0;
            var valUltimo = calcParams.ValiderUltimo ? 1 : 0;
            var valPrior = calcParams.ValiderPrior ? 1 : 0;
            var korReserved = calcParams.KorrigerForReserved ? 1 : 0;
            sb.AppendLine($" dbo.Dsfn_AccountIsAttund(ba.DSBankAccountId,  {SqlHelper.ConvertToSqlString(fromDate)},  {SqlHelper.ConvertToSqlString(toDate)}, ck.Finselskabnr,  ck.Art, {benytKontoSaldo}, {valPrimo}, {valUltimo}, {valPrior}, ba.UseValuta, {korReserved}) AS IsAttuned");
            return sb.ToString();
        }
        string GetSql()
        {
            var sb = new StringBuilder();
            // An IsAttuned above 0 adds 1 to Uafstemte, while 0, negative or null values add 1 to
            // Afstemte, because a null comparison falls to the else branch. For example, values 0,
            // 2 and null give Afstemte 2, Uafstemte 1 and Total 3.
            sb.AppendLine("select FinSelskabNr, FinSelskabNavn, sum(case when IsAttuned > 0 then 0 else 1 end) as Afstemte, sum(case when IsAttuned > 0 then 1 else 0 end) as Uafstemte, count(*) as Total  from (");
            sb.AppendLine("select fs.FinSelskabNr, fs.FinSelskabNavn, ");
            sb.AppendLine(GetIsAttunedSql(DataHelper.GetStatFromDate(),
                DataHelper.GetStatToDate(), GetCalcMethodParams()));
            sb.AppendLine(" from DSBankAccount BA (NOLOCK)");
            sb.AppendLine("  join CheckKonto CK (NOLOCK) on (ba.LinkedAccountId = ck.CheckKontoId)");
            sb.AppendLine("  join Finselskab fs (NOLOCK) on (ck.FinSelskabNr = fs.FinSelskabNr) ");
            // The always-true "1=1" lets each following filter line begin with "and" without
            // tracking whether it is the first condition.
            sb.AppendLine(" where 1=1");
            // Accounts without a liquidity status are kept, and otherwise the status must be among
            // the codes from BoligKoder's LikvidKoder group.
            sb.AppendLine("and ((Ck.LikvidStatus is null) or ( Ck.LikvidStatus IN (" +
                          BoligKoder.GetInSqlByKodeGruppe(BoligKoder.LikvidKoder, 1) + ")))");
            // A null status is kept; only annulled accounts (status 2) are left out.
            sb.AppendLine($"and ((BA.Status is null) or ( BA.Status <> {(int) KonvToolbox.KontoStatusType.Annal}))");
            // Filters for the active user's permitted accounts are appended to the inner where
            // clause and refer to the bank account alias BA.
            sb.AppendLine(SystemData.Instance.ActiveUser.GetAllowedAccountSql("BA"));
            sb.AppendLine(SystemData.Instance.ActiveUser.GetAllowedAccountByFunktionSql("BA"));
            // The per-account subquery is named tmp so the outer query can group its rows by
            // financial unit number and name.
            sb.AppendLine(") tmp");
            sb.AppendLine("  group by tmp.FinSelskabNr,  tmp.FinSelskabNavn");
            return sb.ToString();
        }

        /// <summary>
        /// Mixes system-wide settings, such as balance use and reserved-entry correction, with
        /// per-user validation choices. As a result, two users may see different counts for the
        /// same data.
        /// </summary>
        CalcMethodParams GetCalcMethodParams()
        {
            var calcParams = new CalcMethodParams
            {
                BenytKontoSaldo = SystemData.Instance.SystemSetting.BenytKontoSaldo,
                ValiderPrimo = SystemData.Instance.UserSettings.ValidatePrimo,
                ValiderPrior = SystemData.Instance.UserSettings.ValidatePrior,
                ValiderUltimo = SystemData.Instance.UserSettings.ValidateUltimo,
                KorrigerForReserved = SystemData.Instance.SystemSetting.KorrigerForReserveredePoster,
                ShowAccountStat = SystemData.Instance.UserSettings.VisKontoStatistik
            };
            return calcParams;
        }

        public async Task RefreshData()
        {
            Clear();
            await Task.Run(async () =>
            {
                // GetSql is called again for the query below, so the logged SQL and the executed
                // SQL are built separately.
                SystemData.Instance.LogHandler.LogDebug("FinansenhedsDataset RefreshData : " + GetSql());
                var dt = await DbFunctions.GetDataTableAsync(SystemData.Instance.ValdafenDb.Connectionstring, GetSql());
                SystemData.Instance.LogHandler.LogDebug("FinansenhedsDataset RefreshData 1 ");
                foreach (DataRow dr in dt.Rows)
                {
                    var data = new FinansenhedsData
                    {
                        Finselskabnr = dr.Field<int>("FinSelskabNr"),
                        Finselskabnavn = dr.Field<string>("FinSelskabNavn"),
                        Afstemte = dr.Field<int>("Afstemte"),
                        Uafstemte = dr.Field<int>("Uafstemte"),
                        Total = dr.Field<int>("Total")
                    };
                    this.Add(data);
                }
                SystemData.Instance.LogHandler.LogDebug("FinansenhedsDataset RefreshData end");
            });
        }

        public static GridData<FinansenhedsDataset> GetFinselskabList()
        {
            var gd = new GridData<FinansenhedsDataset>
            {
                Data = new FinansenhedsDataset(),
                Columns = new List<GridColumn>(),
                DataTitle = Resources.FinansenhedsDataset_GetFinselskabList_Finansenhedsoversigt
            };
            gd.Columns.Add(ColumnsCreator.OpretFelt("Finselskabnr", HelperReflectionExtensions.GetPropertyDisplayString<FinansenhedsData>(i => i.Finselskabnr), 50));
            gd.Columns.Add(ColumnsCreator.OpretFelt("Finselskabnavn", HelperReflectionExtensions.GetPropertyDisplayString<FinansenhedsData>(i => i.Finselskabnavn), 50));
            gd.Columns.Add(ColumnsCreator.OpretFelt("Afstemte", HelperReflectionExtensions.GetPropertyDisplayString<FinansenhedsData>(i => i.Afstemte), 50));
            gd.Columns.Add(ColumnsCreator.OpretFelt("Uafstemte", HelperReflectionExtensions.GetPropertyDisplayString<FinansenhedsData>(i => i.Uafstemte), 50));
            gd.Columns.Add(ColumnsCreator.OpretFelt("Total", HelperReflectionExtensions.GetPropertyDisplayString<FinansenhedsData>(i => i.Total), 50));
            return gd;
        }
    }
}
