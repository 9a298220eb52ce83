/*
 * Moves focus and selection in a DevExpress grid view to one row handle and scrolls that row into
 * view, after forcing the grid to initialize.
 */
using DevExpress.XtraGrid.Views.Grid;

namespace BankAfstemningUI.UiHelper
{
    static class GridHelper
    {
        public static void ActualShowGridRow(GridView grid, int selid)
        {
            grid.GridControl.ForceInitialize();
            grid.UnselectRow(grid.FocusedRowHandle);
            grid.FocusedRowHandle = selid;
            grid.SelectRow(selid);
            grid.MakeRowVisible(selid, true);
        }
    }
}
