// Stand-in for the DevExpress WinForms suite (not the real library): the grid view. It shows the
// rows of its ColumnView on a System.Windows.Forms.DataGridView (GridViewHost), raises the style,
// draw, menu and master/detail events, and exports its shown rows and columns to xlsx.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Printing;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView : ColumnView
    {
        private readonly HashSet<int> _expanded = new HashSet<int>();
        private GridViewHost _host;

        public GridView()
        {
            OptionsView.Changed += OnOptionsChanged;
            OptionsSelection.Changed += OnOptionsChanged;
            OptionsBehavior.Changed += OnOptionsChanged;
            OptionsFind.Changed += OnOptionsChanged;
        }

        public GridView(GridControl gridControl) : this() { GridControl = gridControl; }

        public event RowCellStyleEventHandler RowCellStyle;
        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event CustomDrawEventHandler CustomDrawEmptyForeground;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event MasterRowGetChildListEventHandler MasterRowGetChildList;
        public event EditFormPreparedEventHandler EditFormPrepared;
        public event PrintInitializeEventHandler PrintInitialize;
        public event BeforePrintRowEventHandler BeforePrintRow;

        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsFind OptionsFind { get; } = new GridOptionsFind();
        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();
        public GridOptionsEditForm OptionsEditForm { get; } = new GridOptionsEditForm();
        public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsLayout OptionsLayout { get; } = new GridOptionsLayout();

        public int FixedLineWidth { get; set; } = 2;

        protected override bool MultiSelectEnabled => OptionsSelection.MultiSelect;

        protected override bool AutoPopulateColumns => OptionsBehavior.AutoPopulateColumns;

        /// <summary>The control that shows the view; created when the grid shows it.</summary>
        internal GridViewHost Host => _host;

        internal GridViewHost EnsureHost()
        {
            if (_host == null || _host.IsDisposed) _host = new GridViewHost(this);
            return _host;
        }

        /// <summary>Whether a cell of the column can be edited in place.</summary>
        internal bool IsColumnEditable(GridColumn column)
        {
            if (!OptionsBehavior.Editable || OptionsBehavior.ReadOnly || column == null) return false;
            if (!column.OptionsColumn.AllowEdit) return false;
            if (column.IsUnbound) return true;
            var property = FindProperty(column.FieldName);
            return property != null && !property.IsReadOnly;
        }

        internal Type GetColumnType(GridColumn column) => FindProperty(column.FieldName)?.PropertyType;

        /// <summary>The view shows no group rows: grouping shows as sorting.</summary>
        public bool IsGroupRow(int rowHandle) => false;

        // ---- showing ----

        private void OnOptionsChanged()
        {
            if (!IsUpdateLocked) _host?.RebuildColumns();
        }

        protected override void OnColumnLayoutChanged() => _host?.RebuildColumns();

        protected override void OnDataChanged()
        {
            _host?.RefreshRows();
            if (!IsDetailView) GridControl?.UpdateDetail();
        }

        protected override void OnFocusedRowHandleChanged(int previous, int current)
        {
            base.OnFocusedRowHandleChanged(previous, current);
            _host?.SyncFocus();
            if (!IsDetailView) GridControl?.UpdateDetail();
        }

        protected override void OnFocusedColumnChanged() => _host?.SyncFocus();

        protected override void OnSelectionChangedCore() => _host?.SyncSelection();

        protected override void OnFindFilterTextChanged() => _host?.SyncFindText();

        public override void Invalidate() => _host?.Grid.Invalidate();

        public override void RefreshRow(int rowHandle)
        {
            if (_host != null && rowHandle >= 0 && rowHandle < _host.Grid.RowCount) _host.Grid.InvalidateRow(rowHandle);
        }

        public override void InvalidateRow(int rowHandle) => RefreshRow(rowHandle);

        public override void Focus() => _host?.Grid.Focus();

        /// <summary>Whether the row is on screen.</summary>
        public RowVisibleState IsRowVisible(int rowHandle)
        {
            var grid = _host?.Grid;
            if (grid == null || !grid.Visible || rowHandle < 0 || rowHandle >= grid.RowCount) return RowVisibleState.Hidden;
            return (grid.Rows.GetRowState(rowHandle) & DataGridViewElementStates.Displayed) != 0 ? RowVisibleState.Visible : RowVisibleState.Hidden;
        }

        public void MakeRowVisible(int rowHandle, bool invalidate) => _host?.ScrollTo(rowHandle);

        /// <summary>The first row on screen.</summary>
        public int TopRowIndex
        {
            get => _host == null ? 0 : Math.Max(0, _host.Grid.FirstDisplayedScrollingRowIndex);
            set => _host?.ScrollTo(value, true);
        }

        /// <summary>Commits the value in the open cell editor to the row.</summary>
        public void PostEditor() => _host?.PostEditor();

        /// <summary>What lies at the point, given in the grid control's coordinates.</summary>
        public GridHitInfo CalcHitInfo(Point pt) => _host != null ? _host.CalcHitInfo(pt) : new GridHitInfo { HitPoint = pt, View = this };

        // ---- appearance and drawing ----

        /// <summary>The cell's appearance: the column's, then what RowCellStyle handlers set.</summary>
        internal AppearanceObject GetCellAppearance(int rowHandle, GridColumn column)
        {
            var appearance = new AppearanceObject();
            if (column.AppearanceCell.Options.UseBackColor) appearance.BackColor = column.AppearanceCell.BackColor;
            if (column.AppearanceCell.Options.UseForeColor) appearance.ForeColor = column.AppearanceCell.ForeColor;
            if (column.AppearanceCell.Options.UseFont) appearance.Font = column.AppearanceCell.Font;
            appearance.TextOptions.HAlignment = column.AppearanceCell.TextOptions.HAlignment;
            RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(rowHandle, column, appearance));
            return appearance;
        }

        internal bool HasCustomDrawCell => CustomDrawCell != null;

        internal void RaiseCustomDrawCell(RowCellCustomDrawEventArgs e) => CustomDrawCell?.Invoke(this, e);

        internal void RaiseCustomDrawEmptyForeground(Graphics graphics, Rectangle bounds)
            => CustomDrawEmptyForeground?.Invoke(this, new CustomDrawEventArgs(new GraphicsCache(graphics), bounds, new AppearanceObject()));

        /// <summary>Raises PopupMenuShowing for the point and shows the menu that the handlers filled.</summary>
        internal void ShowPopupMenu(Control control, Point location, GridHitInfo hitInfo)
        {
            var e = new PopupMenuShowingEventArgs(new GridViewMenu(this), hitInfo);
            PopupMenuShowing?.Invoke(this, e);
            e.Menu?.ShowPopup(control, location);
        }

        internal void RaiseEditFormPrepared(Control panel) => EditFormPrepared?.Invoke(this, new EditFormPreparedEventArgs(panel));

        // ---- master/detail ----

        /// <summary>The detail view that shows the children of an expanded row; null without a level.</summary>
        internal GridView DetailView
            => IsDetailView || GridControl == null ? null : GridControl.LevelTree.Nodes.Cast<GridLevelNode>().Select(n => n.LevelTemplate).OfType<GridView>().FirstOrDefault();

        public bool GetMasterRowExpanded(int rowHandle) => _expanded.Contains(GetDataSourceRowIndex(rowHandle));

        /// <summary>Opens or closes the master row's detail; the detail grid shows the focused open row's children.</summary>
        public void SetMasterRowExpanded(int rowHandle, bool expand)
        {
            var index = GetDataSourceRowIndex(rowHandle);
            if (index < 0 || DetailView == null) return;
            var changed = expand ? _expanded.Add(index) : _expanded.Remove(index);
            if (!changed) return;
            if (expand && FocusedRowHandle != rowHandle && rowHandle == GetRowHandle(index) && _expanded.Count == 1) FocusedRowHandle = rowHandle;
            RefreshRow(rowHandle);
            GridControl?.UpdateDetail();
        }

        public void CollapseAllDetails()
        {
            if (_expanded.Count == 0) return;
            _expanded.Clear();
            Invalidate();
            GridControl?.UpdateDetail();
        }

        /// <summary>The rows under a master row: MasterRowGetChildList, else the row's list of that relation name.</summary>
        internal IList GetChildList(int rowHandle, string relationName)
        {
            var e = new MasterRowGetChildListEventArgs(rowHandle);
            MasterRowGetChildList?.Invoke(this, e);
            if (e.ChildList != null || string.IsNullOrEmpty(relationName)) return e.ChildList;
            return GetListSourceRowCellValue(GetDataSourceRowIndex(rowHandle), relationName) as IList;
        }

        internal override void SetDataSource(object dataSource)
        {
            _expanded.Clear();
            base.SetDataSource(dataSource);
        }

        // ---- printing and export ----

        internal void RaisePrintInitialize(PrintingSystemBase ps) => PrintInitialize?.Invoke(this, new PrintInitializeEventArgs(ps));

        internal bool RaiseBeforePrintRow(int rowHandle, PrintingSystemBase ps, float y)
        {
            if (BeforePrintRow == null) return true;
            var e = new CancelPrintRowEventArgs(rowHandle, ps, y);
            BeforePrintRow(this, e);
            return !e.Cancel;
        }

        /// <summary>The rows a print or export shows: the selected ones with PrintSelectedRowsOnly, else all.</summary>
        internal int[] GetPrintRows()
            => OptionsPrint.PrintSelectedRowsOnly ? GetSelectedRows() : Enumerable.Range(0, RowCount).ToArray();

        internal List<GridColumn> GetPrintColumns() => ShownColumns().ToList();

        /// <summary>Writes the shown columns of the rows (or the selected rows) to an xlsx file.</summary>
        public void ExportToXlsx(string filePath, XlsxExportOptionsEx options) => Export.GridXlsxExporter.Export(this, filePath, options);

        protected override void Dispose(bool disposing)
        {
            if (disposing) _host?.Dispose();
            base.Dispose(disposing);
        }
    }
}
