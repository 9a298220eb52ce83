/*
 * Counts bank transaction mappings whose Mapped time falls in the date window, split into
 * automatic and user mappings. Only accounts the active user may see are counted. The SQL is built
 * as text and run through DbFunctions, and each result row becomes one labelled point.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading.Tasks;
using BankAfstemning;
using BankAfstemningUI.Database;
using BankAfstemningUI.Interface;
using BankAfstemningUI.Properties;
using KonvBririZaToolbox.Db;

namespace BankAfstemningUI.DisplayClasses
{
    public class AutoMappedeDatapointList : List<IDataPoint>, IDatapointList
    {
        public bool ShowDates { get; set; } = true;
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public async Task RefreshData()
        {
            Clear();

            // Both dates are turned into SQL literals by SqlHelper and concatenated into the query
            // text.
            var fromdateSql = SqlHelper.ConvertToSqlString(FromDate);
            var todateSql = SqlHelper.ConvertToSqlString(ToDate);

            var sbsql = new StringBuilder();

            // The CASE folds unmapped transactions (IsMapped = 0) and a null IsAutoMapped into 0.
            // Grouping on it therefore gives one row per resulting flag value, for example one row
            // for 0 and one row for 1.
            sbsql.AppendLine(
                "SELECT case bt.IsMapped when 0 then 0 else coalesce(bt.IsAutoMapped,0) end IsAutoMapped, coalesce(count(*),0) Antal FROM DSTransactionMapping dtm (NOLOCK) ");
            sbsql.AppendLine("  join DSBankTransaction bt (NOLOCK) on (dtm.DSBankTransactionId = bt.DSBankTransactionId)");
            // WHERE 1=1 lets the access filters and the AND date condition be appended
            // unconditionally.
            sbsql.AppendLine("WHERE 1=1");
            sbsql.AppendLine(SystemData.Instance.ActiveUser.GetAllowedAccountSql("bt"));
            sbsql.AppendLine(SystemData.Instance.ActiveUser.GetAllowedAccountByFunktionSql("bt"));

            // BETWEEN includes both ends, so mappings made exactly at ToDate are counted.
            sbsql.AppendLine("    AND Mapped BETWEEN " + fromdateSql + "  AND  " + todateSql);
            sbsql.AppendLine("group by case bt.IsMapped when 0 then 0 else coalesce(bt.IsAutoMapped,0) end ");
            var dt = await DbFunctions.GetDataTableAsync(SystemData.Instance.ValdafenDb.Connectionstring, sbsql.ToString());

            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        var isautomapped = dr.Field<int>("IsAutoMapped");
                        var antal = dr.Field<int>("Antal");
                        DataPoint dp;
                        // Only flag value 1 is labelled Autoafstemt, and every other value is
                        // labelled Brugerafstemt. Statistics finds these points by the same
                        // resource labels, so renaming either label changes what it finds.
                        if (isautomapped == 1)
                        {
                            dp = new DataPoint { Argument = Resources.Statistics_IntGetAutoMappede_Autoafstemt, Value = antal };
                        }
                        else
                        {
                            dp = new DataPoint { Argument = Resources.Statistics_IntGetAutoMappede_Brugerafstemt, Value = antal };
                        }
                        Add(dp);
                    }
                }
            }
        }
    }
}
