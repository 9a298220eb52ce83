/*
 * Produces one chart point per calendar month, holding the number of transaction mappings made in
 * that month. It covers only the active user's allowed accounts and the FromDate–ToDate window.
 * The SQL ORDER BY returns the points in chronological order, and months with no mappings produce
 * no point.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using BankAfstemning;
using BankAfstemningUI.Database;
using BankAfstemningUI.Interface;
using KonvToolbox;
using KonvBririZaToolbox.Db;

namespace BankAfstemningUI.DisplayClasses
{
    public class MappedeMaanedDatapointList : List<IDataPoint>, IDatapointList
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
            // The grouped query is wrapped in an outer select so the result can be ordered by Aar
            // and Maaned.
            sbsql.AppendLine("select Aar, Maaned, Antal from (");

            sbsql.AppendLine("SELECT DATEPART(year,dtm.Mapped) Aar, DATEPART(month,dtm.Mapped) Maaned, count(*) Antal FROM DSTransactionMapping dtm (NOLOCK) ");
            sbsql.AppendLine("  join DSBankTransaction bt (NOLOCK) on (dtm.DSBankTransactionId = bt.DSBankTransactionId)");
            sbsql.AppendLine("WHERE 1=1");
            sbsql.AppendLine(SystemData.Instance.ActiveUser.GetAllowedAccountSql("bt"));
            sbsql.AppendLine(SystemData.Instance.ActiveUser.GetAllowedAccountByFunktionSql("bt"));
            // BETWEEN includes both ends of the window.
            sbsql.AppendLine("    AND Mapped BETWEEN " + fromdateSql + "  AND  " + todateSql);

            sbsql.AppendLine("group by DATEPART(year,dtm.Mapped), DATEPART(month,dtm.Mapped)");
            sbsql.AppendLine(") tmp");
            sbsql.AppendLine("order by Aar, Maaned");
            var dt = await DbFunctions.GetDataTableAsync(SystemData.Instance.ValdafenDb.Connectionstring, sbsql.ToString());

            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        var year = dr.Field<int>("Aar");
                        
                        var month = dr.Field<int>("Maaned");
                        // The first day of the month is built only to format the month name.
                        // DATEPART(month) returns 1–12, so the date is always valid.
                        var date = new DateTime(year, month, 1, 0, 0, 0, DateTimeKind.Local);
                        // The label is the month name in the current UI culture with its first
                        // letter upper-cased, followed by the year. For example, month 3 under an
                        // English UI culture gives "March" and then the year.
                        var argument = $"{date.ToString("MMMM", CultureInfo.CurrentUICulture).FirstCharToUpper()} {year}";
                        // A null count becomes 0.
                        var antal = dr.Field<int?>("Antal");
                        var dp = new DataPoint {Argument = argument, Value = antal ?? 0};

                        Add(dp);
                    }
                }
            }
        }
    }
}
