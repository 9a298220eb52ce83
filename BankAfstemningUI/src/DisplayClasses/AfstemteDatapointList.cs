/*
 * Builds the two-point chart of reconciled versus unreconciled accounts. ExternalAccountList
 * produces the SQL for the active user, the date window and the current settings, and the rows it
 * returns are counted. Statistics sets FromDate and ToDate before calling RefreshData, then reads
 * the two results by position.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BankAfstemning;
using System.Threading.Tasks;
using BankAfstemning.Models;
using BankAfstemningUI.Interface;
using BankAfstemningUI.Utility;

namespace BankAfstemningUI.DisplayClasses
{
    public class AfstemteDatapointList : List<IDataPoint>, IDatapointList
    {
        /// <summary>
        /// Created when the list is constructed, from the shared database in SystemData, so
        /// SystemData.Instance must be ready before this list is instantiated.
        /// </summary>
        private readonly ExternalAccountList _accountList = new ExternalAccountList(SystemData.Instance.ValdafenDb);
        public bool ShowDates { get; set; } = true;
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }

        public async Task RefreshData()
        {
            Clear();

            // System and user settings are copied into the calculation parameters on every
            // refresh, so a settings change takes effect on the next call.
            var calcParams = new CalcMethodParams
            {
                BenytKontoSaldo = SystemData.Instance.SystemSetting.BenytKontoSaldo,
                ValiderPrimo = SystemData.Instance.UserSettings.ValidatePrimo,
                ValiderUltimo = SystemData.Instance.UserSettings.ValidateUltimo,
                ValiderPrior = SystemData.Instance.UserSettings.ValidatePrior,
                KorrigerForReserved = SystemData.Instance.SystemSetting.KorrigerForReserveredePoster
            };


           var result =  await Database.DbFunctions.GetDataTableAsync(SystemData.Instance.ValdafenDb.Connectionstring, _accountList.GetStatisticsMatchedExternalAccountsSql(SystemData.Instance.ActiveUser, FromDate, ToDate, calcParams));

            int totalAccounts = 0;
            int matchedAccounts = 0;
            if (result != null)
            {
                if (result.Rows.Count > 0)
                {
                    totalAccounts = result.Rows.Count;
                    // Each returned row is one account, and a row counts as matched when its
                    // IsAttuned column is above zero. A null or empty table leaves both counts at
                    // 0.
                    foreach (DataRow row in result.Rows)
                    {
                        if (row.Field<int>("IsAttuned") > 0)
                            matchedAccounts++;
                    }
                }
            }

             

            var totalmatched = totalAccounts;
            var unmatchedAccounts = totalAccounts - matchedAccounts;
            var totalunmatched = totalmatched - unmatchedAccounts;
            // Both points are added on every refresh, in this fixed order, because Statistics
            // reads Data[0] and Data[1] directly.
            Add(new DataPoint {Argument = Properties.Resources.AfstemteDatapointList_RefreshData_Afstemte, Value = unmatchedAccounts});
            Add(new DataPoint {Argument = Properties.Resources.AfstemteDatapointList_RefreshData_Uafstemte, Value = totalunmatched});
        }
    }
}
