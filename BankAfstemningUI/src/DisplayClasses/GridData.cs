/*
 * Bundles a grid's column definitions, a data object of any type and a display title as one unit.
 */
using DevExpress.XtraGrid.Columns;
using System.Collections.Generic;

namespace BankAfstemningUI.DisplayClasses
{
    public class GridData<T>
    {
        public List<GridColumn> Columns { get; set; }
        public T Data { get; set; }
        public string DataTitle { get; set; }
    }
}
