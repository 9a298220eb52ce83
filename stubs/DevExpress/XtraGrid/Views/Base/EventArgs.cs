// Stand-in for the DevExpress WinForms suite (not the real library): event arguments and delegates
// of the grid views (DevExpress.XtraGrid.Views.Base).
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Printing;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraGrid.Views.Base
{
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            PrevFocusedRowHandle = prevFocusedRowHandle;
            FocusedRowHandle = focusedRowHandle;
        }

        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    /// <summary>Asks for (IsGetData) or hands over (IsSetData) the value of an unbound column.</summary>
    public class CustomColumnDataEventArgs : EventArgs
    {
        public CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object value, bool isGetAction)
        {
            Column = column;
            ListSourceRowIndex = listSourceRowIndex;
            Value = value;
            IsGetData = isGetAction;
        }

        public GridColumn Column { get; }
        public int ListSourceRowIndex { get; }
        public object Value { get; set; }
        /// <summary>
        /// This stub has only IsGetData; the DevExpress class also exposes IsSetData, which is true
        /// when the grid hands a value over, and a Row property, so code that reads either will not
        /// compile against this stub.
        /// </summary>
        public bool IsGetData { get; }
    }

    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(GridColumn column, int listSourceRowIndex, string displayText)
        {
            Column = column;
            ListSourceRowIndex = listSourceRowIndex;
            DisplayText = displayText;
        }

        public GridColumn Column { get; }
        public int ListSourceRowIndex { get; }
        public string DisplayText { get; set; }
    }

    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(GridColumn column, int listSourceRowIndex1, int listSourceRowIndex2, object rowObject1, object rowObject2)
        {
            Column = column;
            ListSourceRowIndex1 = listSourceRowIndex1;
            ListSourceRowIndex2 = listSourceRowIndex2;
            RowObject1 = rowObject1;
            RowObject2 = rowObject2;
        }

        public GridColumn Column { get; }
        public int ListSourceRowIndex1 { get; }
        public int ListSourceRowIndex2 { get; }
        public object RowObject1 { get; }
        /// <summary>
        /// This stub carries no cell values; the DevExpress class also exposes Value1, Value2 and
        /// SortOrder, so a handler that compares those needs them added here first.
        /// </summary>
        public object RowObject2 { get; }
        /// <summary>Less than 0 puts row 1 first, more than 0 row 2 (in ascending order).</summary>
        public int Result { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    /// <summary>Lets a handler decide whether a row is shown; Handled makes Visible the answer.</summary>
    public class RowFilterEventArgs : EventArgs
    {
        public RowFilterEventArgs(int listSourceRow, bool visible)
        {
            ListSourceRow = listSourceRow;
            Visible = visible;
        }

        public int ListSourceRow { get; }
        public bool Visible { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void RowFilterEventHandler(object sender, RowFilterEventArgs e);

    public class CustomDrawEventArgs : EventArgs
    {
        public CustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance)
        {
            Cache = cache;
            Bounds = bounds;
            Appearance = appearance;
        }

        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache?.Graphics;
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; }
        public bool Handled { get; set; }
    }

    public delegate void CustomDrawEventHandler(object sender, CustomDrawEventArgs e);

    /// <summary>Drawing of one cell: Handled means the handler drew it; else the cell is drawn with Appearance and DisplayText.</summary>
    public class RowCellCustomDrawEventArgs : CustomDrawEventArgs
    {
        public RowCellCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, int rowHandle, GridColumn column, string displayText)
            : base(cache, bounds, appearance)
        {
            RowHandle = rowHandle;
            Column = column;
            DisplayText = displayText;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
        public string DisplayText { get; set; }
    }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    public class PrintInitializeEventArgs : EventArgs
    {
        public PrintInitializeEventArgs(PrintingSystemBase printingSystem) { PrintingSystem = printingSystem; }

        public PrintingSystemBase PrintingSystem { get; }
    }

    public delegate void PrintInitializeEventHandler(object sender, PrintInitializeEventArgs e);

    public delegate void BeforePrintRowEventHandler(object sender, CancelPrintRowEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Printing
{
    /// <summary>Raised before a row is printed: Cancel leaves the row out; Y is its top in the document.</summary>
    public class CancelPrintRowEventArgs : CancelEventArgs
    {
        public CancelPrintRowEventArgs(int rowHandle, PrintingSystemBase ps, float y)
        {
            RowHandle = rowHandle;
            PS = ps;
            Y = y;
        }

        public int RowHandle { get; }
        public PrintingSystemBase PS { get; }
        public float Y { get; }
    }
}
