/*
 * Supplies values for unbound grid columns from ExternalAccount rows. The column's FieldName
 * carries a numeric key: "Kodeid_<n>" returns entry n of the row's AdrFunkNameValue, and "Tag_<n>"
 * returns entry n of its TagValue. Any other column, a missing row or a missing key leaves e.Value
 * unchanged.
 */
using System;
using BankAfstemning.Models;
using DevExpress.Data;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;


namespace BankAfstemningUI.DisplayClasses
{
    //nødvendigt hvis man vil bruge adressefelterne i griden

    public static class AddressDisplay
    {
        //koden skal ligge i UnboundColumnData på griden
        public static void DisplayAddress(CustomColumnDataEventArgs e, GridView gridView)
        {
            if (e == null || e.Column?.FieldName == null)
            {
                return;
            }
            if (e.Column.FieldName.StartsWith("Kodeid_"))
            {
                // "Kodeid_12" gives 12. A suffix that is not a number makes Convert.ToInt32 throw,
                // and nothing here catches it.
                var kodeId = Convert.ToInt32(e.Column.FieldName.Replace("Kodeid_", ""));
                var handle = gridView.GetRowHandle(e.ListSourceRowIndex);
                // A direct cast, so the grid must be bound to ExternalAccount rows.
                var acc = (ExternalAccount)gridView.GetRow(handle);
                if (acc == null)
                {
                    return;
                }
                if (acc.AdrFunkNameValue.ContainsKey(kodeId))
                {
                    acc.AdrFunkNameValue.TryGetValue(kodeId, out var value);
                    e.Value = value;
                }
            }

            // Kodeid_ columns also reach this check and return here.
            if (!e.Column.FieldName.StartsWith("Tag_"))
            {
                return;
            }
            
            {
                var tagId = Convert.ToInt32(e.Column.FieldName.Replace("Tag_", ""));
                var handle = gridView.GetRowHandle(e.ListSourceRowIndex);
                var acc = (ExternalAccount)gridView.GetRow(handle);
                if (acc == null)
                {
                    return;
                }

                if (!acc.TagValue.ContainsKey(tagId))
                {
                    return;
                }

                acc.TagValue.TryGetValue(tagId, out var value);
                e.Value = value;
            }
        }
    }
}
