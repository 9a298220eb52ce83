/*
 * Extension helpers for DevExpress grid views that read rows back as typed objects, move and
 * restore the focused row, sort by a single column and export to Excel. The typed readers share
 * one pattern: fetch the row object for a handle and return it only when it is a T, so group rows
 * and foreign objects come back as default or are skipped. The Ext variants pair the data with its
 * row handle in RowDataExt, and the plain variants unwrap them. GetBookMark and GotoBookMark save
 * and restore a position through ActualShowGridRow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BankFileParser;
using DevExpress.Data;
using DevExpress.Export;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using KonvToolbox;

namespace BankAfstemningUI.UiHelper
{
    public static class DevExpressHelper
    {
        public static List<T> GetSelectedRowsData<T>(this DevExpress.XtraGrid.Views.Grid.GridView view)
        {
            var selection = view.GetSelectedRowsDataExt<T>();
            if (selection == null) return null;

            return selection.Select(x => x.RowData).ToList();
        }

        /// <summary>
        /// Builds the list in selection order and includes only selected handles whose row object
        /// is a T; with no selection the result is an empty list.
        /// </summary>
        public static List<RowDataExt<T>> GetSelectedRowsDataExt<T>(this DevExpress.XtraGrid.Views.Grid.GridView view)
        {
            if (view == null) throw new ArgumentNullException("view");
            var list = new List<RowDataExt<T>>();
            int[] rows = view.GetSelectedRows();
            foreach (int t in rows)
            {
                // Negative (group row) handles carry no data and are skipped; the scan goes on
                // to collect the remaining data rows.
                if (t < 0) continue;
                T data;
                var row = view.GetRow(t);
                if (row is T)
                {
                    data = (T)row;
                    var r = new RowDataExt<T> { RowHandle = t, RowData = data };
                    list.Add(r);
                }
            }
            return list;
        }

        /// <summary>
        /// Has a side effect: when nothing is focused, or a group row is focused (negative handle),
        /// focus is first moved to handle 0, and that row is then returned if it is a T.
        /// </summary>
        public static T GetCurrentRow<T>(this DevExpress.XtraGrid.Views.Grid.GridView view)
        {
            if (view.FocusedRowHandle < 0)
                view.FocusedRowHandle = 0;
            var row = view.GetRow(view.FocusedRowHandle);
            if (row is T)
            {
                var data = (T)row;
                return data;
            }

            return default(T);
        }

        /// <summary>
        /// Advances focus by one data row and returns the new row. At the last row (handle RowCount
        /// - 1) focus stays put and default is returned; for example, with 3 rows and handle 2
        /// nothing moves. A negative handle jumps to row 0 instead of adding one.
        /// </summary>
        public static T GotoNextRow<T>(this DevExpress.XtraGrid.Views.Grid.GridView view)
        {
            if (view.FocusedRowHandle >= view.RowCount - 1) return default(T);

            if (view.FocusedRowHandle < 0)
                view.FocusedRowHandle = 0;
            else
                ++view.FocusedRowHandle;

            var row = view.GetRow(view.FocusedRowHandle);
            if (row is T)
            {
                var data = (T)row;
                return data;
            }

            return default(T);
        }

        /// <summary>
        /// Reads the row being drawn in a custom-draw event, so it does not depend on or change the
        /// focused row; a sender that is not a GridView gives default.
        /// </summary>
        public static T GetCurrentRow<T>(object sender, RowCellCustomDrawEventArgs e)
        {
            var view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view == null) return default(T);
            var row = view.GetRow(e.RowHandle);
            if (row is T)
            {
                var data = (T)row;
                return data;
            }

            return default(T);
        }

        /// <summary>
        /// Same as the custom-draw overload but for master-detail child list requests, using the
        /// event's row handle.
        /// </summary>
        public static T GetCurrentRow<T>(object sender, MasterRowGetChildListEventArgs e)
        {
            var view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view == null) return default(T);
            var row = view.GetRow(e.RowHandle);
            if (row is T)
            {
                var data = (T)row;
                return data;
            }

            return default(T);
        }

        /// <summary>
        /// Walks handles 0 to RowCount - 1 and keeps only rows the view reports as fully visible,
        /// so rows scrolled out of view are left out.
        /// </summary>
        public static List<T> GetVisibleRows<T>(this DevExpress.XtraGrid.Views.Grid.GridView view)
        {
            if (view == null) throw new ArgumentNullException("view");
            var list = new List<T>();
            for (int i = 0; i < view.RowCount; i++)
            {
                if (view.IsRowVisible(i) != RowVisibleState.Visible) continue;

                T data;
                var row = view.GetRow(i);
                if (row is T)
                {
                    data = (T)row;
                    list.Add(data);
                }
            }
            return list;
        }

        public static bool GetFocusedRowData<T>(this DevExpress.XtraGrid.Views.Grid.GridView view, out T result)
        {
            RowDataExt<T> external;
            if (view.GetFocusedRowDataExt(out external))
            {
                result = external.RowData;
                return true;
            }
            result = default(T);
            return false;
        }

        /// <summary>
        /// Succeeds only for a non-negative focused handle whose row is a T; otherwise result is
        /// null and false is returned.
        /// </summary>
        public static bool GetFocusedRowDataExt<T>(this DevExpress.XtraGrid.Views.Grid.GridView view, out RowDataExt<T> result)
        {
            if (view == null) throw new ArgumentNullException("view");
            int num = view.FocusedRowHandle;
            if (num >= 0)
            {
                var row = view.GetRow(num);
                if (row is T)
                {
                    var data = (T)row;
                    result = new RowDataExt<T> { RowHandle = num, RowData = data };
                    return true;
                }
            }
            result = null;
            return false;
        }

        /// <summary>
        /// Takes the data rows in the view's current filtered and sorted order. Unlike the other
        /// readers it casts directly instead of testing the type, so every data row must be a T or
        /// the cast throws.
        /// </summary>
        public static List<T> GetFilteredData<T>(ColumnView view)
        {
            var list = new List<T>();
            for (int i = 0; i < view.DataRowCount; i++) list.Add((T)view.GetRow(i));
            return list;
        }

        public static bool GetRowData<T>(this DevExpress.XtraGrid.Views.Grid.GridView view, int rowHandle, out T result)
        {
            RowDataExt<T> external;
            if (view.GetRowDataExt(rowHandle, out external))
            {
                result = external.RowData;
                return true;
            }
            result = default(T);
            return false;
        }

        /// <summary>
        /// Same checks as GetFocusedRowDataExt but for an explicit handle.
        /// </summary>
        public static bool GetRowDataExt<T>(this DevExpress.XtraGrid.Views.Grid.GridView view, int rowHandle, out RowDataExt<T> result)
        {
            if (view == null) throw new ArgumentNullException("view");
            int num = rowHandle;
            if (num >= 0)
            {
                var row = view.GetRow(num);
                if (row is T)
                {
                    var data = (T)row;
                    result = new RowDataExt<T> { RowHandle = num, RowData = data };
                    return true;
                }
            }
            result = null;
            return false;
        }

        /// <summary>
        /// ClearSorting drops any sort on other columns so the view ends up sorted by fieldName
        /// alone; the Begin/End pair makes the grid re-sort once rather than after each change.
        /// </summary>
        public static void SortGridView(this DevExpress.XtraGrid.Views.Grid.GridView view, string fieldName, ColumnSortOrder sortOrder)
        {
            if (view == null) throw new ArgumentNullException("view");
            view.BeginSort();
            view.ClearSorting();
            view.Columns[fieldName].SortOrder = sortOrder;
            view.EndSort();
        }

        /// <summary>
        /// Writes a WYSIWYG single-file xlsx to a random file name and opens it with the program
        /// the system associates with xlsx files if it was created. The header, footer and
        /// selected-only settings are left on the view's print options after the export. The path
        /// is returned even when no file was written.
        /// </summary>
        public static string ExportViewToExcel(this DevExpress.XtraGrid.Views.Grid.GridView view, bool selected = false, string header = "", string footer = "", CustomizeCellEventHandler optCustomizeCell = null)
        {
            string fileName = PathHelper.GetRandomFileName("xlsx");
            var options = new XlsxExportOptionsEx { ExportType = ExportType.WYSIWYG, ExportMode = XlsxExportMode.SingleFile };
            if (optCustomizeCell != null) options.CustomizeCell += optCustomizeCell;
            view.OptionsPrint.RtfPageHeader = header;
            view.OptionsPrint.RtfPageFooter = footer;
            view.OptionsPrint.PrintSelectedRowsOnly = selected;
            view.GridControl.ExportToXlsx(fileName, options);
            if (File.Exists(fileName)) System.Diagnostics.Process.Start(fileName);
            return fileName;
        }

        public static int GetBookMark(this DevExpress.XtraGrid.Views.Grid.GridView view)
        {
            return view.FocusedRowHandle;
        }

        public static void GotoBookMark(this DevExpress.XtraGrid.Views.Grid.GridView view, int rowHandle)
        {
            view.ActualShowGridRow(rowHandle);
        }

        /// <summary>
        /// A negative handle is ignored. A handle past the end is clamped to the last row, e.g.
        /// RowCount 5 and handle 9 gives 4. ForceInitialize runs first so the grid is built before
        /// focus changes; the old focused row is unselected, the target is focused, selected and
        /// scrolled into view. Any exception is swallowed, leaving the grid as far as it got.
        /// </summary>
        public static void ActualShowGridRow(this DevExpress.XtraGrid.Views.Grid.GridView view, int rowHandle)
        {
            if (rowHandle < 0)
                return;
            try
            {
                int num = view.RowCount;
                if (rowHandle >= num)
                    rowHandle = num - 1;
                view.GridControl.ForceInitialize();
                view.UnselectRow(view.FocusedRowHandle);
                view.FocusedRowHandle = rowHandle;
                view.SelectRow(rowHandle);
                view.MakeRowVisible(rowHandle, true);
            }
            catch
            {
                // ignored
            }
        }
    }

    /// <summary>
    /// Pairs a typed row object with the grid row handle it was read from.
    /// </summary>
    public class RowDataExt<T>
    {
        public int RowHandle { get; set; }

        public T RowData { get; set; }
    }
}
