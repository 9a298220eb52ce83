/*
 * Counts bank accounts per provider among the active user's allowed accounts, for the
 * bank-distribution chart. Its query has no date filter, so FromDate and ToDate have no effect,
 * and ShowDates defaults to false here, unlike the other lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using BankAfstemning.Models;
using BankAfstemningUI.Interface;
using System.Linq;
using System.Text;
using BankAfstemning;
using BankAfstemningUI.Database;
using KonvToolbox;
namespace BankAfstemningUI.DisplayClasses
{
    public class BankerDatapointList : List<IDataPoint>, IDatapointList
    {
        public bool ShowDates { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }

        public async Task RefreshData()
        {
            Clear();
          
            var sb = new StringBuilder();
            // The inner join requires each account to have a linked CheckKonto row, so accounts
            // without one are not counted.
            sb.AppendLine("select providerId, count(*) Antal from DSBankAccount bt (NOLOCK)");
            sb.AppendLine("     join CheckKonto ck (NOLOCK) on (bt.LinkedAccountId = ck.CheckKontoId)");
            sb.AppendLine("where 1=1");
            sb.AppendLine(SystemData.Instance.ActiveUser.GetAllowedAccountSql("bt"));
            sb.AppendLine(SystemData.Instance.ActiveUser.GetAllowedAccountByFunktionSql("bt"));
            // An account passes when its linked LikvidStatus is null or in the code list from
            // BoligKoder, and its own Status is null or not 2. Null is allowed explicitly because
            // in SQL a comparison with null is never true.
            sb.AppendLine("and ((Ck.LikvidStatus is null) or ( Ck.LikvidStatus IN (" + BoligKoder.GetInSqlByKodeGruppe(BoligKoder.LikvidKoder, 1) + ")))");
            sb.AppendLine($"and ((bt.Status is null) or ( Bt.Status <> {2}))");
            sb.AppendLine("group by providerId");
            var dt = await DbFunctions.GetDataTableAsync(SystemData.Instance.ValdafenDb.Connectionstring, sb.ToString());
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    
                    foreach (DataRow dr in dt.Rows)
                    {
                        string providerid = dr.Field<string>("providerId");
                        // A blank providerId skips the prefix check and becomes the label
                        // unchanged. An id starting with DK_ is cut with SafeSubstring from index
                        // 3 to remove that prefix.
                        if (!string.IsNullOrWhiteSpace(providerid))
                        {
                            if (providerid.StartsWith("DK_"))
                            {
                                providerid = providerid.SafeSubstring(3, providerid.Length);
                            }
                        }
                        // A null count is shown as 0.
                        var antal = dr.Field<int?>("Antal");
                        var dp = new DataPoint { Argument = providerid, Value = antal ?? 0 };

                        Add(dp);
                    }
                }
            }
        }
    }
}
