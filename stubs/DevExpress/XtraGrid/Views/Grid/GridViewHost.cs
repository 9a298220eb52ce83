// Stand-in for the DevExpress WinForms suite (not the real library): the control that shows a grid
// view. A DataGridView in virtual mode asks the view for each cell's text; clicks, keys, header
// clicks, selection and focus go back to the view, which raises its events. A find box (OptionsFind)
// sits above the rows, band captions above a banded view's headers.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    internal sealed class GridViewHost : Panel
    {
        private const string SelectorColumn = "\u0001selector";
        private const string DetailColumn = "\u0001detail";

        private readonly GridView _view;
        private readonly Panel _findPanel;
        private readonly TextBox _findBox;
        private readonly Control _bandHeader;
        private bool _sync;
        private Control _editor;
        private GridColumn _editorColumn;
        private int _editorRow = -1;
        private bool _selectorClick;
        private bool _inGridEvent;

        public GridViewHost(GridView view)
        {
            _view = view;
            Dock = DockStyle.Fill;
            Grid = new ViewGrid
            {
                Dock = DockStyle.Fill,
                VirtualMode = true,
                AutoGenerateColumns = false,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                AllowUserToOrderColumns = true,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2,
                BackgroundColor = SystemColors.Window,
                BorderStyle = BorderStyle.None,
                ShowCellToolTips = false,
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize,
            };
            _findBox = new TextBox { Dock = DockStyle.Fill };
            _findPanel = new Panel { Dock = DockStyle.Top, Height = _findBox.PreferredHeight + 4, Padding = new Padding(2), Visible = false };
            _findPanel.Controls.Add(_findBox);
            _bandHeader = new BandHeader(this) { Dock = DockStyle.Top, Height = 20, Visible = false };
            Controls.Add(Grid);
            Controls.Add(_bandHeader);
            Controls.Add(_findPanel);

            _findBox.TextChanged += (s, e) => { if (!_sync) _view.FindFilterText = _findBox.Text; };
            Grid.CellValueNeeded += OnCellValueNeeded;
            Grid.CellValuePushed += OnCellValuePushed;
            Grid.CellFormatting += OnCellFormatting;
            Grid.CellPainting += OnCellPainting;
            Grid.CurrentCellChanged += OnCurrentCellChanged;
            Grid.SelectionChanged += OnSelectionChanged;
            Grid.ColumnHeaderMouseClick += OnColumnHeaderMouseClick;
            Grid.CellMouseDown += OnCellMouseDown;
            Grid.CellMouseClick += OnCellMouseClick;
            Grid.MouseUp += OnMouseUp;
            Grid.DoubleClick += (s, e) => { _view.RaiseDoubleClick(e); _view.GridControl?.RaiseDoubleClick(e); };
            Grid.KeyDown += OnKeyDown;
            Grid.CellBeginEdit += OnCellBeginEdit;
            Grid.ColumnWidthChanged += OnColumnWidthChanged;
            Grid.ColumnDisplayIndexChanged += OnColumnDisplayIndexChanged;
            Grid.Scroll += (s, e) => { _bandHeader.Invalidate(); CancelEditor(); };
            Grid.Paint += OnGridPaint;
            Grid.Enter += (s, e) => _view.GridControl?.SetFocusedView(_view);
            Grid.DataError += (s, e) => e.ThrowException = false;
            RebuildColumns();
        }

        public DataGridView Grid { get; }

        // ---- columns and rows ----

        /// <summary>Whether a change must wait until the grid's own event is over (the grid refuses new rows inside it).</summary>
        private bool Defer(Action action)
        {
            if (!_inGridEvent || !IsHandleCreated) return false;
            BeginInvoke(action);
            return true;
        }

        public void RebuildColumns()
        {
            if (Defer(RebuildColumns)) return;
            CancelEditor();
            _sync = true;
            try
            {
                Grid.Rows.Clear();
                Grid.Columns.Clear();
                // With MultiSelectMode set to CellSelect the grid still selects whole rows,
                // because SelectionMode stays FullRowSelect, unlike DevExpress, where CellSelect
                // selects single cells.
                Grid.MultiSelect = _view.OptionsSelection.MultiSelect;
                // No row indicator is ever shown, unlike DevExpress, where an indicator column at
                // the left of the rows shows by default.
                Grid.RowHeadersVisible = false;
                Grid.AutoSizeRowsMode = _view.OptionsView.RowAutoHeight ? DataGridViewAutoSizeRowsMode.DisplayedCells : DataGridViewAutoSizeRowsMode.None;
                Grid.DefaultCellStyle.WrapMode = _view.OptionsView.RowAutoHeight ? DataGridViewTriState.True : DataGridViewTriState.False;
                Grid.ReadOnly = !_view.OptionsBehavior.Editable || _view.OptionsBehavior.ReadOnly;
                // The find box appears only with AlwaysVisible or a find text already set, and the
                // host gives Ctrl+F no meaning, unlike DevExpress, where Ctrl+F opens the find
                // panel.
                _findPanel.Visible = _view.OptionsFind.AlwaysVisible || !string.IsNullOrEmpty(_view.FindFilterText);
                _bandHeader.Visible = _view is BandedGridView banded && banded.Bands.Count > 0;
                // The check box selector is a separate read-only column that a left click toggles,
                // and its header is empty, unlike DevExpress, where a check box in the selector's
                // header selects or clears every row.
                if (_view.OptionsSelection.MultiSelect && _view.OptionsSelection.MultiSelectMode == GridMultiSelectMode.CheckBoxRowSelect)
                    Grid.Columns.Add(new DataGridViewCheckBoxColumn
                    {
                        Name = SelectorColumn, HeaderText = string.Empty, Width = Math.Max(20, _view.OptionsSelection.CheckBoxSelectorColumnWidth),
                        ReadOnly = true, Resizable = DataGridViewTriState.False, SortMode = DataGridViewColumnSortMode.NotSortable
                    });
                // Detail buttons are a narrow text column showing + or −, toggled by a left click,
                // unlike DevExpress, which draws the expand button inside the master row itself.
                if (_view.DetailView != null && _view.OptionsView.ShowDetailButtons)
                    Grid.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        Name = DetailColumn, HeaderText = string.Empty, Width = 22, ReadOnly = true,
                        Resizable = DataGridViewTriState.False, SortMode = DataGridViewColumnSortMode.NotSortable,
                        DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleCenter }
                    });
                foreach (var column in _view.ShownColumns())
                    Grid.Columns.Add(CreateGridColumn(column));
            }
            finally
            {
                _sync = false;
            }
            RefreshRows();
            _bandHeader.Invalidate();
        }

        private DataGridViewColumn CreateGridColumn(GridColumn column)
        {
            var type = _view.GetColumnType(column);
            var isBool = column.ColumnEdit is RepositoryItemCheckEdit || column.ColumnEdit == null && (type == typeof(bool) || type == typeof(bool?));
            DataGridViewColumn gridColumn = isBool ? new DataGridViewCheckBoxColumn { ThreeState = type == typeof(bool?) } : (DataGridViewColumn)new DataGridViewTextBoxColumn();
            gridColumn.Name = "c" + column.AbsoluteIndex;
            gridColumn.Tag = column;
            gridColumn.HeaderText = column.GetCaption();
            gridColumn.MinimumWidth = Math.Max(2, column.MinWidth);
            gridColumn.Width = Math.Max(gridColumn.MinimumWidth, column.Width);
            gridColumn.ReadOnly = !_view.IsColumnEditable(column);
            gridColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
            var alignment = column.AppearanceCell.TextOptions.HAlignment;
            if (alignment == HorzAlignment.Default && (column.DisplayFormat.FormatType == FormatType.Numeric || IsNumeric(type)))
                alignment = HorzAlignment.Far;
            if (alignment == HorzAlignment.Far) gridColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            else if (alignment == HorzAlignment.Center) gridColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            return gridColumn;
        }

        internal static bool IsNumeric(Type type)
        {
            type = type == null ? null : Nullable.GetUnderlyingType(type) ?? type;
            return type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(decimal) || type == typeof(double) || type == typeof(float);
        }

        /// <summary>Shows the view's current rows, focus and selection.</summary>
        public void RefreshRows()
        {
            if (Defer(RefreshRows)) return;
            CancelEditor();
            _sync = true;
            try
            {
                var count = Grid.Columns.Count == 0 ? 0 : _view.RowCount;
                if (Grid.RowCount != count)
                {
                    Grid.Rows.Clear();
                    Grid.RowCount = count;
                }
                foreach (DataGridViewColumn gridColumn in Grid.Columns)
                    if (gridColumn.Tag is GridColumn column)
                        gridColumn.HeaderCell.SortGlyphDirection = column.SortOrder == ColumnSortOrder.Ascending ? SortOrder.Ascending
                            : column.SortOrder == ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.None;
                Grid.Invalidate();
            }
            finally
            {
                _sync = false;
            }
            SyncFocus();
            SyncSelection();
            SyncFindText();
        }

        public void SyncFocus()
        {
            if (_sync) return;
            _sync = true;
            try
            {
                var handle = _view.FocusedRowHandle;
                if (handle < 0 || handle >= Grid.RowCount)
                {
                    Grid.CurrentCell = null;
                    return;
                }
                var columnIndex = Grid.CurrentCell?.ColumnIndex ?? -1;
                if (_view.FocusedColumn != null)
                {
                    var focused = Grid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Tag == _view.FocusedColumn);
                    if (focused != null) columnIndex = focused.Index;
                }
                if (columnIndex < 0 || !Grid.Columns[columnIndex].Visible)
                    columnIndex = Grid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Visible && c.Tag is GridColumn)?.Index
                                  ?? Grid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Visible)?.Index ?? -1;
                if (columnIndex < 0) return;
                if (Grid.CurrentCell == null || Grid.CurrentCell.RowIndex != handle || Grid.CurrentCell.ColumnIndex != columnIndex)
                    Grid.CurrentCell = Grid[columnIndex, handle];
            }
            catch (InvalidOperationException)
            {
            }
            finally
            {
                _sync = false;
            }
            SyncSelection();
        }

        public void SyncSelection()
        {
            if (_sync) return;
            _sync = true;
            try
            {
                Grid.ClearSelection();
                foreach (var handle in _view.GetSelectedRows())
                    if (handle < Grid.RowCount) Grid.Rows[handle].Selected = true;
                if (Grid.Columns.Contains(SelectorColumn)) Grid.InvalidateColumn(Grid.Columns[SelectorColumn].Index);
            }
            finally
            {
                _sync = false;
            }
        }

        public void SyncFindText()
        {
            _sync = true;
            try
            {
                if (_findBox.Text != _view.FindFilterText) _findBox.Text = _view.FindFilterText;
                _findPanel.Visible = _view.OptionsFind.AlwaysVisible || !string.IsNullOrEmpty(_view.FindFilterText);
            }
            finally
            {
                _sync = false;
            }
        }

        public void ScrollTo(int rowHandle, bool top = false)
        {
            if (rowHandle < 0 || rowHandle >= Grid.RowCount) return;
            try
            {
                if (top || (Grid.Rows.GetRowState(rowHandle) & DataGridViewElementStates.Displayed) == 0)
                    Grid.FirstDisplayedScrollingRowIndex = rowHandle;
            }
            catch (InvalidOperationException)
            {
            }
        }

        // ---- cells ----

        private void OnCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            var gridColumn = Grid.Columns[e.ColumnIndex];
            if (gridColumn.Name == SelectorColumn) e.Value = _view.IsRowSelected(e.RowIndex);
            else if (gridColumn.Name == DetailColumn) e.Value = _view.GetMasterRowExpanded(e.RowIndex) ? "\u2212" : "+";
            else if (gridColumn.Tag is GridColumn column)
            {
                var index = _view.GetDataSourceRowIndex(e.RowIndex);
                if (index < 0) return;
                var value = _view.GetListSourceRowCellValue(index, column);
                e.Value = gridColumn is DataGridViewCheckBoxColumn ? value : _view.GetDisplayText(index, column, value);
            }
        }

        private void OnCellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            if (Grid.Columns[e.ColumnIndex].Tag is GridColumn column)
                SetValue(e.RowIndex, column, e.Value);
        }

        private void SetValue(int rowHandle, GridColumn column, object value)
        {
            try
            {
                _view.SetRowCellValue(rowHandle, column, value);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException || ex is NotSupportedException)
            {
                MessageBox.Show(FindForm(), ex.Message, column.GetCaption(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || !(Grid.Columns[e.ColumnIndex].Tag is GridColumn column)) return;
            // Only back color, fore color and font from RowCellStyle take effect here; a text
            // alignment that a handler sets is ignored, because the cell keeps the alignment its
            // column got in CreateGridColumn, unlike DevExpress, which applies it.
            var appearance = _view.GetCellAppearance(e.RowIndex, column);
            if (!appearance.BackColor.IsEmpty) e.CellStyle.BackColor = appearance.BackColor;
            if (!appearance.ForeColor.IsEmpty) e.CellStyle.ForeColor = appearance.ForeColor;
            if (appearance.Options.UseFont) e.CellStyle.Font = appearance.Font;
        }

        /// <summary>
        /// CustomDrawCell: a handler that sets Handled draws the cell itself; otherwise the cell is
        /// drawn with the Appearance and DisplayText that the handler left.
        /// </summary>
        private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || !_view.HasCustomDrawCell || !(Grid.Columns[e.ColumnIndex].Tag is GridColumn column)) return;
            var selected = (e.State & DataGridViewElementStates.Selected) != 0;
            var appearance = _view.GetCellAppearance(e.RowIndex, column);
            if (selected) appearance.BackColor = e.CellStyle.SelectionBackColor;
            else if (appearance.BackColor.IsEmpty) appearance.BackColor = e.CellStyle.BackColor;
            if (selected) appearance.ForeColor = e.CellStyle.SelectionForeColor;
            else if (appearance.ForeColor.IsEmpty) appearance.ForeColor = e.CellStyle.ForeColor;
            if (!appearance.Options.UseFont) appearance.Font = e.CellStyle.Font ?? Grid.Font;
            var text = e.FormattedValue as string ?? Convert.ToString(e.FormattedValue);
            var args = new RowCellCustomDrawEventArgs(new GraphicsCache(e.Graphics), e.CellBounds, appearance, e.RowIndex, column, text);
            _view.RaiseCustomDrawCell(args);
            e.Handled = true;
            if (args.Handled) return;
            using (var back = new SolidBrush(appearance.BackColor)) e.Graphics.FillRectangle(back, e.CellBounds);
            e.Paint(e.CellBounds, DataGridViewPaintParts.Border);
            if (Grid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
            {
                e.Paint(e.CellBounds, DataGridViewPaintParts.ContentForeground);
                return;
            }
            var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix
                        | (Grid.DefaultCellStyle.WrapMode == DataGridViewTriState.True ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine);
            var alignment = e.CellStyle.Alignment;
            if (alignment == DataGridViewContentAlignment.MiddleRight) flags |= TextFormatFlags.Right;
            else if (alignment == DataGridViewContentAlignment.MiddleCenter) flags |= TextFormatFlags.HorizontalCenter;
            var bounds = Rectangle.Inflate(e.CellBounds, -2, 0);
            TextRenderer.DrawText(e.Graphics, args.DisplayText ?? string.Empty, appearance.Font, bounds, appearance.ForeColor, flags);
        }

        private void OnGridPaint(object sender, PaintEventArgs e)
        {
            if (_view.RowCount == 0) _view.RaiseCustomDrawEmptyForeground(e.Graphics, Grid.ClientRectangle);
        }

        // ---- focus, selection, sort ----

        /// <summary>Whether the user is clicking or typing in the grid (the grid also moves its current cell and selection by itself).</summary>
        private bool IsUserInput => Grid.ContainsFocus || MouseButtons != MouseButtons.None;

        /// <summary>Shows the view's focus and selection again after the grid changed them by itself.</summary>
        private void ResyncLater()
        {
            if (IsHandleCreated) BeginInvoke(new Action(() => { SyncFocus(); SyncSelection(); }));
        }

        private void OnCurrentCellChanged(object sender, EventArgs e)
        {
            if (_sync || Grid.CurrentCell == null) return;
            if (!IsUserInput)
            {
                ResyncLater();
                return;
            }
            _sync = _inGridEvent = true;
            try
            {
                if (Grid.Columns[Grid.CurrentCell.ColumnIndex].Tag is GridColumn column) _view.FocusedColumn = column;
                _view.FocusedRowHandle = Grid.CurrentCell.RowIndex;
            }
            finally
            {
                _sync = _inGridEvent = false;
            }
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            if (_sync || !_view.OptionsSelection.MultiSelect) return;
            var checkBoxes = _view.OptionsSelection.MultiSelectMode == GridMultiSelectMode.CheckBoxRowSelect;
            if (!IsUserInput || checkBoxes && (_selectorClick || !_view.OptionsSelection.ResetSelectionClickOutsideCheckboxSelector))
            {
                ResyncLater();
                return;
            }
            _sync = _inGridEvent = true;
            try
            {
                _view.SetSelection(Grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index));
                if (Grid.Columns.Contains(SelectorColumn)) Grid.InvalidateColumn(Grid.Columns[SelectorColumn].Index);
            }
            finally
            {
                _sync = _inGridEvent = false;
            }
        }

        private void OnColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || !(Grid.Columns[e.ColumnIndex].Tag is GridColumn column)) return;
            if (!_view.OptionsCustomization.AllowSort) return;
            // A click toggles between ascending and descending, and Shift keeps the other columns'
            // sorting, but Ctrl+click is not handled, unlike DevExpress, where Ctrl+click clears
            // the column's sort.
            var order = column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
            _view.BeginSort();
            try
            {
                if ((ModifierKeys & Keys.Shift) == 0)
                    foreach (var other in _view.Columns)
                        if (other != column) other.SortOrder = ColumnSortOrder.None;
                column.SortOrder = order;
            }
            finally
            {
                _view.EndSort();
            }
        }

        /// <summary>A right click on a row that is not selected focuses and selects it, before the menu shows.</summary>
        private void OnCellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            _selectorClick = e.ColumnIndex >= 0 && Grid.Columns[e.ColumnIndex].Name == SelectorColumn;
            if (e.Button != MouseButtons.Right || e.RowIndex < 0 || _view.IsRowSelected(e.RowIndex)) return;
            _view.FocusedRowHandle = e.RowIndex;
            if (_view.OptionsSelection.MultiSelect)
            {
                _view.SetSelection(new[] { e.RowIndex });
                SyncSelection();
            }
        }

        private void OnCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || e.RowIndex < 0 || e.ColumnIndex < 0) return;
            var name = Grid.Columns[e.ColumnIndex].Name;
            if (name == SelectorColumn)
            {
                if (_view.IsRowSelected(e.RowIndex)) _view.UnselectRow(e.RowIndex);
                else _view.SelectRow(e.RowIndex);
                SyncSelection();
            }
            else if (name == DetailColumn)
            {
                _view.FocusedRowHandle = e.RowIndex;
                _view.SetMasterRowExpanded(e.RowIndex, !_view.GetMasterRowExpanded(e.RowIndex));
            }
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right) return;
            _view.ShowPopupMenu(Grid, e.Location, CalcHitInfoAt(e.Location, ToGridControl(e.Location)));
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            _view.RaiseKeyDown(e);
            if (e.Handled) return;
            if (e.KeyCode == Keys.Apps || e.KeyCode == Keys.F10 && e.Shift)
            {
                var rect = Grid.CurrentCell == null ? Rectangle.Empty : Grid.GetCellDisplayRectangle(Grid.CurrentCell.ColumnIndex, Grid.CurrentCell.RowIndex, true);
                _view.ShowPopupMenu(Grid, rect.Location, CalcHitInfoAt(rect.Location, ToGridControl(rect.Location)));
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Add && e.Control && _view.DetailView != null)
                _view.SetMasterRowExpanded(_view.FocusedRowHandle, true);
            else if (e.KeyCode == Keys.Subtract && e.Control && _view.DetailView != null)
                _view.SetMasterRowExpanded(_view.FocusedRowHandle, false);
        }

        private void OnColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (_sync || !(e.Column.Tag is GridColumn column)) return;
            _sync = true;
            try
            {
                _view.BeginUpdate();
                column.Width = e.Column.Width;
                _view.CancelUpdate();
            }
            finally
            {
                _sync = false;
            }
            _bandHeader.Invalidate();
        }

        private void OnColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (_sync) return;
            BeginInvoke(new Action(() =>
            {
                if (IsDisposed) return;
                _view.BeginUpdate();
                var index = 0;
                foreach (var c in Grid.Columns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex))
                    if (c.Tag is GridColumn column) column.VisibleIndex = index++;
                _view.CancelUpdate();
                _bandHeader.Invalidate();
            }));
        }

        // ---- editing ----

        /// <summary>ShowingEditor may cancel; a column with an editor (ColumnEdit) edits in that editor over the cell.</summary>
        private void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // EditingMode, EditorShowMode and AutoSelectAllInEditor are not read here: a cell is
            // always edited in place and starts editing on a keystroke or F2, unlike DevExpress,
            // whose EditForm modes edit the row in a form.
            if (!(Grid.Columns[e.ColumnIndex].Tag is GridColumn column) || !_view.IsColumnEditable(column) || !_view.RaiseShowingEditor())
            {
                e.Cancel = true;
                return;
            }
            if (column.ColumnEdit == null || column.ColumnEdit is RepositoryItemCheckEdit) return;
            e.Cancel = true;
            BeginInvoke(new Action(() => OpenEditor(e.RowIndex, e.ColumnIndex, column)));
        }

        public void ShowEditor()
        {
            if (Grid.CurrentCell != null) Grid.BeginEdit(true);
        }

        private void OpenEditor(int rowHandle, int columnIndex, GridColumn column)
        {
            CancelEditor();
            if (rowHandle >= Grid.RowCount) return;
            var editor = column.ColumnEdit.CreateEditor();
            if (editor is IEditValue edit) edit.EditValue = _view.GetRowCellValue(rowHandle, column);
            else editor.Text = _view.GetRowCellDisplayText(rowHandle, column);
            editor.Bounds = Grid.GetCellDisplayRectangle(columnIndex, rowHandle, false);
            _editor = editor;
            _editorColumn = column;
            _editorRow = rowHandle;
            editor.KeyDown += (s, k) =>
            {
                if (k.KeyCode == Keys.Enter && !(editor is TextBox box && box.Multiline && !k.Control)) { PostEditor(); Grid.Focus(); k.Handled = true; }
                else if (k.KeyCode == Keys.Escape) { CancelEditor(); Grid.Focus(); k.Handled = true; }
            };
            editor.Leave += (s, a) => { if (_editor == editor) PostEditor(); };
            Grid.Controls.Add(editor);
            editor.Focus();
        }

        /// <summary>Writes the open editor's value to the row and closes it.</summary>
        public void PostEditor()
        {
            if (_editor == null)
            {
                if (Grid.IsCurrentCellInEditMode) Grid.EndEdit();
                return;
            }
            var editor = _editor;
            var column = _editorColumn;
            var row = _editorRow;
            _editor = null;
            if (editor is TextEdit textEdit) textEdit.PostEditor();
            if (!column.ColumnEdit.ReadOnly)
                SetValue(row, column, editor is IEditValue edit ? edit.EditValue : editor.Text);
            CloseEditor(editor);
        }

        public void CancelEditor()
        {
            if (Grid.IsCurrentCellInEditMode) Grid.CancelEdit();
            if (_editor == null) return;
            var editor = _editor;
            _editor = null;
            CloseEditor(editor);
        }

        private void CloseEditor(Control editor)
        {
            Grid.Controls.Remove(editor);
            editor.Dispose();
            Grid.InvalidateRow(_editorRow < Grid.RowCount ? Math.Max(0, _editorRow) : 0);
            _editorRow = -1;
        }

        // ---- hit test ----

        private Point ToGridControl(Point gridPoint)
        {
            var gridControl = _view.GridControl;
            if (gridControl == null) return gridPoint;
            if (Grid.IsHandleCreated && gridControl.IsHandleCreated) return gridControl.PointToClient(Grid.PointToScreen(gridPoint));
            var p = gridPoint;
            for (Control c = Grid; c != null && c != gridControl; c = c.Parent) p.Offset(c.Left, c.Top);
            return p;
        }

        private Point FromGridControl(Point controlPoint)
        {
            var gridControl = _view.GridControl;
            if (gridControl == null) return controlPoint;
            if (Grid.IsHandleCreated && gridControl.IsHandleCreated) return Grid.PointToClient(gridControl.PointToScreen(controlPoint));
            var p = controlPoint;
            for (Control c = Grid; c != null && c != gridControl; c = c.Parent) p.Offset(-c.Left, -c.Top);
            return p;
        }

        public GridHitInfo CalcHitInfo(Point controlPoint) => CalcHitInfoAt(FromGridControl(controlPoint), controlPoint);

        private GridHitInfo CalcHitInfoAt(Point gridPoint, Point controlPoint)
        {
            var info = new GridHitInfo { HitPoint = controlPoint, View = _view };
            if (!Grid.Visible || !Grid.ClientRectangle.Contains(gridPoint)) return info;
            var hit = Grid.HitTest(gridPoint.X, gridPoint.Y);
            var column = hit.ColumnIndex >= 0 ? Grid.Columns[hit.ColumnIndex].Tag as GridColumn : null;
            if (hit.Type == DataGridViewHitTestType.Cell && hit.RowIndex >= 0)
            {
                info.RowHandle = hit.RowIndex;
                info.InRow = true;
                info.Column = column;
                info.InRowCell = column != null;
            }
            else if (hit.Type == DataGridViewHitTestType.ColumnHeader)
            {
                info.Column = column;
                info.InColumn = column != null;
            }
            return info;
        }

        // ---- bands ----

        /// <summary>The captions of a banded view's bands, each over its columns.</summary>
        private sealed class BandHeader : Control
        {
            private readonly GridViewHost _host;

            public BandHeader(GridViewHost host)
            {
                _host = host;
                DoubleBuffered = true;
                BackColor = SystemColors.Control;
            }

            /// <summary>
            /// Band captions are only painted; they cannot be dragged, resized or clicked, unlike
            /// DevExpress bands.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                if (!(_host._view is BandedGridView view)) return;
                var grid = _host.Grid;
                foreach (var band in view.Bands.Cast<GridBand>().Where(b => b.Visible))
                {
                    var rects = grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Tag is BandedGridColumn bc && bc.OwnerBand == band)
                        .Select(c => grid.GetColumnDisplayRectangle(c.Index, false)).Where(r => r.Width > 0).ToList();
                    if (rects.Count == 0) continue;
                    var bounds = new Rectangle(rects.Min(r => r.Left), 0, rects.Max(r => r.Right) - rects.Min(r => r.Left), Height - 1);
                    ControlPaint.DrawBorder(e.Graphics, bounds, SystemColors.ControlDark, ButtonBorderStyle.Solid);
                    TextRenderer.DrawText(e.Graphics, band.Caption, Font, bounds, ForeColor,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                }
            }
        }

        private sealed class ViewGrid : DataGridView
        {
            public ViewGrid() { DoubleBuffered = true; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) CancelEditor();
            base.Dispose(disposing);
        }
    }
}
