/*
 * Produces one chart point per week, holding the number of transaction mappings made that week. It
 * covers only the active user's allowed accounts and the date window, and the points are ordered
 * by year, then week.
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
    public class MappedeUgeDatapointList : List<IDataPoint>, IDatapointList
    {
        public bool ShowDates { get; set; } = true;
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public async Task RefreshData()
        {
            Clear();

            var fromdateSql = SqlHelper.ConvertToSqlString(FromDate);
            var todateSql = SqlHelper.ConvertToSqlString(ToDate);

            var sbsql = new StringBuilder();
            sbsql.AppendLine("select Aar, Uge, Antal from (");

            // SQL Server's DATEPART(week) starts week 1 on 1 January and depends on the DATEFIRST
            // setting, so it is not an ISO week. A week that spans the new year is split into two
            // groups with different Aar values.
            sbsql.AppendLine("SELECT DATEPART(year,dtm.Mapped) Aar, DATEPART(week,dtm.Mapped) Uge, count(*) Antal FROM DSTransactionMapping dtm (NOLOCK) ");
            sbsql.AppendLine("  join DSBankTransaction bt (NOLOCK) on (dtm.DSBankTransactionId = bt.DSBankTransactionId)");
            sbsql.AppendLine("WHERE 1=1");
            sbsql.AppendLine(SystemData.Instance.ActiveUser.GetAllowedAccountSql("bt"));
            sbsql.AppendLine(SystemData.Instance.ActiveUser.GetAllowedAccountByFunktionSql("bt"));

            // BETWEEN includes both ends of the window.
            sbsql.AppendLine("    AND Mapped BETWEEN " + fromdateSql + "  AND  " + todateSql);
            sbsql.AppendLine("group by DATEPART(year,dtm.Mapped), DATEPART(week,dtm.Mapped)");
            sbsql.AppendLine(") tmp");
            sbsql.AppendLine("order by Aar, uge");
            var dt = await DbFunctions.GetDataTableAsync(SystemData.Instance.ValdafenDb.Connectionstring, sbsql.ToString());

            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        var year = dr.Field<int>("Aar");
                        var week = dr.Field<int>("Uge");
                        // The resource format string receives the week as argument 0 and the year
                        // as argument 1.
                        var argument = string.Format(Resources.MappedeUgeDatapointList_RefreshData_Uge__0___1_, week, year);
                        var antal = dr.Field<int?>("Antal");
                        var dp = new DataPoint {Argument = argument, Value = antal ?? 0};

                        Add(dp);
                    }
                }
            }
        }
    }
}
