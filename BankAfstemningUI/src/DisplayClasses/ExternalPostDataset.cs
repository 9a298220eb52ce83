/*
 * Loads the postings whose ids are given, each with its date, text and amount, from a table named
 * by the caller. The constructor freezes the ids as a comma-separated list, GetSql builds the
 * query from that list and the currency flag, and RefreshData runs the query on a background task
 * and fills the list. GetExternalPostDatasetList wraps an unfilled dataset with its grid columns
 * and title.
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
using BankAfstemningUI.Properties;

namespace BankAfstemningUI.DisplayClasses
{
    public class ExternalPostDataset : List<ExternalPostData>, IRefreshable
    {
        private readonly string idliststr;
        private readonly bool _benytValuta;
        private readonly string _tableName;
        public ExternalPostDataset(LinkedTransactionsId idliste, bool benytValuta, string tableName)
        {
            // The ids are joined into SQL list text, so for example ids 12, 15 and 40 become
            // "12,15,40" for the IN clause.
            idliststr = string.Join(",", idliste.Select(n => n.ToString()).ToArray());
            _benytValuta = benytValuta;
            _tableName = tableName;
        }
        string GetSql()
        {
            var sb = new StringBuilder();
            // With benytValuta set, the column belobVal is read instead of belob. Both are aliased
            // Belob, so the row-reading code does not depend on the flag.
            sb.AppendLine("SELECT fp.bogforingsdato, fp.tekst, fp.belob" + (_benytValuta ? "Val" : "") + "  as Belob from " + _tableName + " FP (NOLOCK) where finposid in (" + idliststr + ")");
            return sb.ToString();
        }
        public async Task RefreshData()
        {
            Clear();
            await Task.Run(async () =>
            {
                var sql = GetSql();
                // The query runs against the shared database connection string. Rows are added
                // from the pool thread, so the list is complete only when the returned task
                // finishes.
                var dt = await DbFunctions.GetDataTableAsync(SystemData.Instance.ValdafenDb.Connectionstring, sql);
                foreach (DataRow dr in dt.Rows)
                {
                    var data = new ExternalPostData
                    {
                        Date = dr.Field<DateTime>("BogforingsDato"),
                        Text = dr.Field<string>("Tekst"),
                        Amount = Convert.ToDecimal(dr["Belob"])
                    };
                    this.Add(data);
                }
            });
        }

        public static GridData<ExternalPostDataset> GetExternalPostDatasetList(LinkedTransactionsId idliste, bool benytValuta, string tableName)
        {
            var gd = new GridData<ExternalPostDataset>
            {
                Data = new ExternalPostDataset(idliste, benytValuta, tableName),
                Columns = new List<GridColumn>(),
                DataTitle = Resources.ExternalPostDataset_modposter
            };
                gd.Columns.Add(ColumnsCreator.OpretFelt("Date", HelperReflectionExtensions.GetPropertyDisplayString<ExternalPostData>(i => i.Date), 50));
                gd.Columns.Add(ColumnsCreator.OpretFelt("Text", HelperReflectionExtensions.GetPropertyDisplayString<ExternalPostData>(i => i.Text), 50));
                gd.Columns.Add(ColumnsCreator.OpretFelt("Amount", HelperReflectionExtensions.GetPropertyDisplayString<ExternalPostData>(i => i.Amount), 50));
           
            return gd;
        }
    }
}
