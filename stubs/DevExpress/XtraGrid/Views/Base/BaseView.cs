// Stand-in for the DevExpress WinForms suite (not the real library): the views of a grid. A view
// holds the rows of its data source (a list, a DataTable or DataView, a BindingSource) as row
// handles: handle n is the n-th row after the filter (ActiveFilterString, FindFilterText,
// CustomRowFilter) and the sort (the columns' SortOrder, CustomColumnSort). It keeps the focused
// row and the selected rows, computes unbound columns through CustomUnboundColumnData and saves its
// layout in the stand-in's own XML format. GridView (DevExpress.XtraGrid.Views.Grid) shows it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.Data
{
    /// <summary>The data side of a view: which list row the focused row is.</summary>
    public class CurrencyDataController
    {
        private readonly XtraGrid.Views.Base.ColumnView _view;

        internal CurrencyDataController(XtraGrid.Views.Base.ColumnView view) { _view = view; }

        public int CurrentListSourceIndex => _view.GetDataSourceRowIndex(_view.FocusedRowHandle);

        public int ListSourceRowCount => _view.ListSourceRowCount;

        public object DataSource => _view.DataSource;

        public object GetListSourceRow(int listSourceRow) => _view.GetListSourceRow(listSourceRow);
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    [DesignTimeVisible(false), ToolboxItem(false)]
    public abstract class BaseView : Component, ISupportInitialize
    {
        private GridControl _gridControl;
        private int _initCount;
        private int _updateCount;
        private bool _refreshPending;

        public string Name { get; set; } = string.Empty;

        public int DetailHeight { get; set; } = 350;

        public BorderStyles BorderStyle { get; set; }

        /// <summary>The grid that shows the view; setting it adds the view to the grid's views.</summary>
        public GridControl GridControl
        {
            get => _gridControl;
            set
            {
                if (_gridControl == value) return;
                var old = _gridControl;
                _gridControl = value;
                if (old != null && old.ViewCollection.Contains(this)) old.ViewCollection.Remove(this);
                if (value != null && !value.ViewCollection.Contains(this)) value.ViewCollection.Add(this);
            }
        }

        /// <summary>Whether the view is the grid's main view (a detail view shows the rows of a master row).</summary>
        public bool IsDetailView => _gridControl != null && _gridControl.MainViewCore != this;

        protected bool IsUpdateLocked => _updateCount > 0 || _initCount > 0;

        public void BeginInit() => _initCount++;

        public void EndInit()
        {
            if (_initCount > 0 && --_initCount == 0 && !IsUpdateLocked) RefreshData();
        }

        /// <summary>Holds back refreshing until EndUpdate, which refreshes once.</summary>
        public virtual void BeginUpdate() => _updateCount++;

        public virtual void EndUpdate()
        {
            if (_updateCount > 0 && --_updateCount == 0 && !IsUpdateLocked && _refreshPending) RefreshData();
        }

        public void CancelUpdate()
        {
            if (_updateCount > 0) _updateCount--;
        }

        /// <summary>Marks a refresh as due; true when it may run now.</summary>
        protected bool RequestRefresh()
        {
            if (IsUpdateLocked)
            {
                _refreshPending = true;
                return false;
            }
            _refreshPending = false;
            return true;
        }

        /// <summary>Reads the data source again and applies filter and sort.</summary>
        public abstract void RefreshData();

        /// <summary>Repaints the view.</summary>
        public virtual void Invalidate() { }

        public virtual void LayoutChanged() => Invalidate();

        /// <summary>Gives the view the input focus.</summary>
        public virtual void Focus() { }

        /// <summary>The data the view shows changed (the grid's DataSource, or a master row's children).</summary>
        internal abstract void SetDataSource(object dataSource);

        protected override void Dispose(bool disposing)
        {
            if (disposing) GridControl = null;
            base.Dispose(disposing);
        }
    }

    /// <summary>A view that shows its rows as columns of values.</summary>
    public abstract class ColumnView : BaseView
    {
        private object _dataSource;
        private IBindingList _boundList;
        private IList _list = new object[0];
        private PropertyDescriptorCollection _properties = PropertyDescriptorCollection.Empty;
        private readonly Dictionary<string, PropertyDescriptor> _propertyCache = new Dictionary<string, PropertyDescriptor>();
        private List<int> _rows = new List<int>();
        private Dictionary<int, int> _handleOf = new Dictionary<int, int>();
        private readonly HashSet<int> _selected = new HashSet<int>();
        private int _focusedRowHandle = GridControl.InvalidRowHandle;
        private GridColumn _focusedColumn;
        private string _filterString = string.Empty;
        private CriteriaOperator _filter;
        private string _findFilterText = string.Empty;
        private bool _identityHandles;
        private int _sortLock;

        protected ColumnView()
        {
            Columns = new GridColumnCollection(this);
            DataController = new CurrencyDataController(this);
        }

        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event CustomColumnSortEventHandler CustomColumnSort;
        public event RowFilterEventHandler CustomRowFilter;
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event SelectionChangedEventHandler SelectionChanged;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler DoubleClick;
        public event KeyEventHandler KeyDown;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridColumnCollection Columns { get; }

        public CurrencyDataController DataController { get; }

        /// <summary>What the view shows: the grid's DataSource, or a master row's children in a detail view.</summary>
        public object DataSource => _dataSource;

        internal int ListSourceRowCount => _list.Count;

        internal object GetListSourceRow(int listSourceRowIndex) => listSourceRowIndex >= 0 && listSourceRowIndex < _list.Count ? _list[listSourceRowIndex] : null;

        /// <summary>The number of rows that pass the filter.</summary>
        public int RowCount => _rows.Count;

        /// <summary>
        /// This always equals RowCount, because this stub has no grouping. In the real grid,
        /// RowCount also counts group rows, which have negative handles. IsValidRowHandle here
        /// never accepts a negative handle.
        /// </summary>
        public int DataRowCount => _rows.Count;

        public virtual GridColumn CreateColumn() => new GridColumn();

        // ---- data source ----

        internal override void SetDataSource(object dataSource)
        {
            if (_boundList != null) _boundList.ListChanged -= OnListChanged;
            _dataSource = dataSource;
            _list = ResolveList(dataSource);
            _boundList = _list as IBindingList;
            if (_boundList != null) _boundList.ListChanged += OnListChanged;
            _properties = (_list as ITypedList ?? _dataSource as ITypedList)?.GetItemProperties(null) ?? ListBindingHelper.GetListItemProperties(_list);
            if ((_properties == null || _properties.Count == 0) && _list.Count > 0 && _list[0] != null)
                _properties = TypeDescriptor.GetProperties(_list[0]);
            _propertyCache.Clear();
            _selected.Clear();
            PopulateColumnsIfEmpty();
            if (!IsUpdateLocked) OnColumnLayoutChanged();
            var previous = _focusedRowHandle;
            _focusedRowHandle = GridControl.InvalidRowHandle;
            RebuildRows(false);
            if (_rows.Count > 0) _focusedRowHandle = 0;
            OnDataChanged();
            if (previous != _focusedRowHandle) RaiseFocusedRowChanged(previous, _focusedRowHandle);
        }

        private static IList ResolveList(object source)
        {
            if (source is DataSet set) source = set.Tables.Count > 0 ? set.Tables[0] : null;
            switch (source)
            {
                case null: return new object[0];
                case IListSource listSource: return listSource.GetList() ?? new object[0];
                case IList list: return list;
                case IEnumerable enumerable: return enumerable.Cast<object>().ToList();
                default: return new[] { source };
            }
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted
                || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
                _propertyCache.Clear();
            if (e.ListChangedType == ListChangedType.ItemChanged) Invalidate();
            else RefreshData();
        }

        /// <summary>Creates a shown column for each field when the view has none and may populate them.</summary>
        private void PopulateColumnsIfEmpty()
        {
            if (Columns.Count > 0 || !AutoPopulateColumns || _properties == null) return;
            BeginUpdate();
            try
            {
                foreach (PropertyDescriptor property in _properties)
                {
                    if (!property.IsBrowsable) continue;
                    Columns.AddVisible(property.Name);
                }
            }
            finally
            {
                CancelUpdate();
            }
        }

        protected virtual bool AutoPopulateColumns => true;

        internal PropertyDescriptor FindProperty(string fieldName)
        {
            if (string.IsNullOrEmpty(fieldName)) return null;
            if (_propertyCache.TryGetValue(fieldName, out var cached)) return cached;
            var property = _properties?.Find(fieldName, false) ?? _properties?.Find(fieldName, true);
            _propertyCache[fieldName] = property;
            return property;
        }

        // ---- rows and values ----

        public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < (_identityHandles ? _list.Count : _rows.Count);

        /// <summary>The list row of the handle; -1 for no row.</summary>
        public int GetDataSourceRowIndex(int rowHandle)
        {
            if (!IsValidRowHandle(rowHandle)) return -1;
            return _identityHandles ? rowHandle : _rows[rowHandle];
        }

        /// <summary>The handle of the list row; InvalidRowHandle when the row is filtered out.</summary>
        public int GetRowHandle(int dataSourceRowIndex)
        {
            if (_identityHandles) return dataSourceRowIndex >= 0 && dataSourceRowIndex < _list.Count ? dataSourceRowIndex : GridControl.InvalidRowHandle;
            return _handleOf.TryGetValue(dataSourceRowIndex, out var handle) ? handle : GridControl.InvalidRowHandle;
        }

        public virtual object GetRow(int rowHandle)
        {
            var index = GetDataSourceRowIndex(rowHandle);
            return index < 0 ? null : _list[index];
        }

        public DataRow GetDataRow(int rowHandle)
        {
            var row = GetRow(rowHandle);
            return row is DataRowView view ? view.Row : row as DataRow;
        }

        public object GetFocusedRow() => GetRow(FocusedRowHandle);

        public object GetListSourceRowCellValue(int listSourceRowIndex, string fieldName)
        {
            var column = Columns.ColumnByFieldName(fieldName);
            return column != null ? GetListSourceRowCellValue(listSourceRowIndex, column) : ReadField(listSourceRowIndex, fieldName);
        }

        public object GetListSourceRowCellValue(int listSourceRowIndex, GridColumn column)
        {
            if (listSourceRowIndex < 0 || listSourceRowIndex >= _list.Count || column == null) return null;
            if (!column.IsUnbound) return ReadField(listSourceRowIndex, column.FieldName);
            if (CustomUnboundColumnData == null) return null;
            var e = new CustomColumnDataEventArgs(column, listSourceRowIndex, null, true);
            CustomUnboundColumnData(this, e);
            return e.Value;
        }

        private object ReadField(int listSourceRowIndex, string fieldName)
        {
            var row = _list[listSourceRowIndex];
            if (row == null || string.IsNullOrEmpty(fieldName)) return null;
            var property = FindProperty(fieldName);
            if (property == null || !property.ComponentType.IsInstanceOfType(row) && !(row is ICustomTypeDescriptor))
                property = TypeDescriptor.GetProperties(row).Find(fieldName, true);
            var value = property?.GetValue(row);
            return value == DBNull.Value ? null : value;
        }

        public object GetRowCellValue(int rowHandle, GridColumn column) => GetListSourceRowCellValue(GetDataSourceRowIndex(rowHandle), column);

        /// <summary>The cell's text: the column editor's or display format, then CustomColumnDisplayText.</summary>
        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
            => GetListSourceDisplayText(GetDataSourceRowIndex(rowHandle), column);

        internal string GetListSourceDisplayText(int listSourceRowIndex, GridColumn column)
        {
            if (column == null || listSourceRowIndex < 0) return string.Empty;
            var value = GetListSourceRowCellValue(listSourceRowIndex, column);
            return GetDisplayText(listSourceRowIndex, column, value);
        }

        /// <summary>The value as the column shows it: through its editor or display format (dates as short dates).</summary>
        internal static string FormatCellValue(GridColumn column, object value)
        {
            if (column.ColumnEdit != null) return column.ColumnEdit.GetDisplayText(column.DisplayFormat.FormatType != Utils.FormatType.None ? column.DisplayFormat : null, value);
            if (value is DateTime date && column.DisplayFormat.FormatType == Utils.FormatType.None) return date.ToString("d", CultureInfo.CurrentCulture);
            return column.DisplayFormat.GetDisplayText(value);
        }

        internal string GetDisplayText(int listSourceRowIndex, GridColumn column, object value)
        {
            var text = FormatCellValue(column, value);
            if (CustomColumnDisplayText == null) return text;
            var e = new CustomColumnDisplayTextEventArgs(column, listSourceRowIndex, text);
            CustomColumnDisplayText(this, e);
            return e.DisplayText ?? string.Empty;
        }

        /// <summary>Writes a value to the row's field, or hands it to CustomUnboundColumnData for an unbound column.</summary>
        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            var index = GetDataSourceRowIndex(rowHandle);
            if (index < 0 || column == null) return;
            var row = _list[index];
            if (column.IsUnbound)
            {
                CustomUnboundColumnData?.Invoke(this, new CustomColumnDataEventArgs(column, index, value, false));
            }
            else
            {
                var property = FindProperty(column.FieldName) ?? (row == null ? null : TypeDescriptor.GetProperties(row).Find(column.FieldName, true));
                if (property == null || property.IsReadOnly) return;
                property.SetValue(row, ConvertValue(value, property.PropertyType));
                if (row is DataRowView rowView) rowView.EndEdit();
            }
            // The real view raises CellValueChanged after SetRowCellValue. This stub has no such
            // event and only refreshes the row.
            RefreshRow(rowHandle);
        }

        internal static object ConvertValue(object value, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value == DBNull.Value || value is string s && s.Length == 0 && target != typeof(string))
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            if (target.IsInstanceOfType(value)) return value;
            if (target.IsEnum) return value is string es ? Enum.Parse(target, es, true) : Enum.ToObject(target, value);
            if (value is string text)
            {
                var converter = TypeDescriptor.GetConverter(target);
                if (converter.CanConvertFrom(typeof(string))) return converter.ConvertFromString(null, CultureInfo.CurrentCulture, text);
            }
            return Convert.ChangeType(value, target, CultureInfo.CurrentCulture);
        }

        /// <summary>The handle of the first row from startRowHandle on whose column value equals the value.</summary>
        public int LocateByValue(int startRowHandle, GridColumn column, object value)
        {
            if (column == null) return GridControl.InvalidRowHandle;
            for (int handle = Math.Max(0, startRowHandle); handle < _rows.Count; handle++)
                if (ValuesEqual(GetRowCellValue(handle, column), value)) return handle;
            return GridControl.InvalidRowHandle;
        }

        internal static bool ValuesEqual(object a, object b)
        {
            if (a == null || a == DBNull.Value) return b == null || b == DBNull.Value;
            if (b == null || b == DBNull.Value) return false;
            if (Equals(a, b)) return true;
            if (IsNumber(a) && IsNumber(b)) return Convert.ToDecimal(a, CultureInfo.InvariantCulture) == Convert.ToDecimal(b, CultureInfo.InvariantCulture);
            return string.Equals(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture), StringComparison.Ordinal)
                   && (a is string || b is string);
        }

        private static bool IsNumber(object value)
            => value is int || value is long || value is short || value is byte || value is decimal || value is double || value is float
               || value is uint || value is ulong || value is ushort || value is sbyte || value is Enum;

        // ---- focus ----

        public virtual int FocusedRowHandle
        {
            get => _focusedRowHandle;
            set
            {
                var handle = value;
                if (handle >= _rows.Count) handle = _rows.Count - 1;
                if (handle < 0) handle = GridControl.InvalidRowHandle;
                if (handle == _focusedRowHandle) return;
                var previous = _focusedRowHandle;
                _focusedRowHandle = handle;
                OnFocusedRowHandleChanged(previous, handle);
                RaiseFocusedRowChanged(previous, handle);
            }
        }

        public GridColumn FocusedColumn
        {
            get => _focusedColumn;
            set
            {
                if (_focusedColumn == value) return;
                _focusedColumn = value;
                OnFocusedColumnChanged();
            }
        }

        public bool IsLastVisibleRow => _rows.Count > 0 && _focusedRowHandle == _rows.Count - 1;

        public void MoveNext()
        {
            if (_focusedRowHandle < _rows.Count - 1) FocusedRowHandle = _focusedRowHandle + 1;
        }

        public void MovePrev()
        {
            if (_focusedRowHandle > 0) FocusedRowHandle = _focusedRowHandle - 1;
        }

        protected virtual void OnFocusedRowHandleChanged(int previous, int current)
        {
            if (!MultiSelectEnabled) RaiseSelectionChanged(CollectionChangeAction.Refresh, current);
        }

        protected virtual void OnFocusedColumnChanged() { }

        private void RaiseFocusedRowChanged(int previous, int current)
            => FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, current));

        // ---- selection ----

        /// <summary>Whether several rows can be selected; else the focused row is the selection.</summary>
        protected abstract bool MultiSelectEnabled { get; }

        /// <summary>The selected rows' handles in ascending order.</summary>
        public int[] GetSelectedRows()
        {
            if (!MultiSelectEnabled) return IsValidRowHandle(_focusedRowHandle) ? new[] { _focusedRowHandle } : new int[0];
            return _selected.Select(GetRowHandle).Where(h => h >= 0).OrderBy(h => h).ToArray();
        }

        public bool IsRowSelected(int rowHandle)
            => MultiSelectEnabled ? _selected.Contains(GetDataSourceRowIndex(rowHandle)) : rowHandle == _focusedRowHandle && rowHandle >= 0;

        public void SelectRow(int rowHandle)
        {
            var index = GetDataSourceRowIndex(rowHandle);
            if (!MultiSelectEnabled || index < 0 || !_selected.Add(index)) return;
            OnSelectionChangedCore();
            RaiseSelectionChanged(CollectionChangeAction.Add, rowHandle);
        }

        public void UnselectRow(int rowHandle)
        {
            var index = GetDataSourceRowIndex(rowHandle);
            if (!MultiSelectEnabled || index < 0 || !_selected.Remove(index)) return;
            OnSelectionChangedCore();
            RaiseSelectionChanged(CollectionChangeAction.Remove, rowHandle);
        }

        public void ClearSelection()
        {
            if (_selected.Count == 0) return;
            _selected.Clear();
            OnSelectionChangedCore();
            RaiseSelectionChanged(CollectionChangeAction.Refresh, int.MinValue);
        }

        /// <summary>Sets the selection to the given handles, as a user's click does.</summary>
        internal void SetSelection(IEnumerable<int> rowHandles)
        {
            var indices = new HashSet<int>(rowHandles.Select(GetDataSourceRowIndex).Where(i => i >= 0));
            if (indices.SetEquals(_selected)) return;
            _selected.Clear();
            _selected.UnionWith(indices);
            RaiseSelectionChanged(CollectionChangeAction.Refresh, int.MinValue);
        }

        protected virtual void OnSelectionChangedCore() { }

        private void RaiseSelectionChanged(CollectionChangeAction action, int rowHandle)
            => SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(action, rowHandle));

        // ---- filter ----

        /// <summary>The filter in the criteria language; rows for which it is false are hidden.</summary>
        public string ActiveFilterString
        {
            get => _filterString;
            set
            {
                value = value ?? string.Empty;
                if (value == _filterString) return;
                _filter = CriteriaOperator.Parse(value);
                _filterString = value;
                RefreshData();
            }
        }

        /// <summary>Text that a shown row must contain in one of its shown columns.</summary>
        public string FindFilterText
        {
            get => _findFilterText;
            set
            {
                value = value ?? string.Empty;
                if (value == _findFilterText) return;
                _findFilterText = value;
                OnFindFilterTextChanged();
                RefreshData();
            }
        }

        protected virtual void OnFindFilterTextChanged() { }

        // ---- sort ----

        public void BeginSort() => _sortLock++;

        public void EndSort()
        {
            if (_sortLock > 0 && --_sortLock == 0) RefreshData();
        }

        public void ClearSorting()
        {
            BeginSort();
            try
            {
                foreach (var column in Columns) column.SortOrder = ColumnSortOrder.None;
            }
            finally
            {
                EndSort();
            }
        }

        private GridColumn[] SortedColumns => Columns.Where(c => c.SortIndex >= 0).OrderBy(c => c.SortIndex).ToArray();

        // ---- rebuilding the rows ----

        public override void RefreshData()
        {
            if (_sortLock > 0 || !RequestRefresh()) return;
            var focusedIndex = GetDataSourceRowIndex(_focusedRowHandle);
            var previous = _focusedRowHandle;
            RebuildRows(true);
            var handle = focusedIndex >= 0 ? GetRowHandle(focusedIndex) : GridControl.InvalidRowHandle;
            if (handle < 0 && _rows.Count > 0) handle = Math.Min(Math.Max(previous, 0), _rows.Count - 1);
            _focusedRowHandle = handle < 0 ? GridControl.InvalidRowHandle : handle;
            OnDataChanged();
            if (previous != _focusedRowHandle) RaiseFocusedRowChanged(previous, _focusedRowHandle);
        }

        /// <summary>Repaints one row after its values changed.</summary>
        public virtual void RefreshRow(int rowHandle) => Invalidate();

        public virtual void InvalidateRow(int rowHandle) => Invalidate();

        private void RebuildRows(bool keepSelection)
        {
            var rows = new List<int>(_list.Count);
            _identityHandles = true;
            try
            {
                ExpressionEvaluator evaluator = null;
                if (!ReferenceEquals(_filter, null))
                    evaluator = new ExpressionEvaluator(RowDescriptors(), _filter, false);
                var findColumns = string.IsNullOrWhiteSpace(_findFilterText) ? null : ShownColumns().ToList();
                for (int i = 0; i < _list.Count; i++)
                    if (IsRowShown(i, evaluator, findColumns)) rows.Add(i);
                var sorted = SortedColumns;
                if (sorted.Length > 0 && rows.Count > 1)
                {
                    var values = sorted.Select(c => c.SortMode == ColumnSortMode.DisplayText
                        ? rows.ToDictionary(i => i, i => (object)GetListSourceDisplayText(i, c))
                        : rows.ToDictionary(i => i, i => GetListSourceRowCellValue(i, c))).ToArray();
                    rows.Sort((a, b) => CompareRows(a, b, sorted, values));
                }
            }
            finally
            {
                _identityHandles = false;
            }
            _rows = rows;
            _handleOf = new Dictionary<int, int>(rows.Count);
            for (int h = 0; h < rows.Count; h++) _handleOf[rows[h]] = h;
            if (keepSelection) _selected.RemoveWhere(i => !_handleOf.ContainsKey(i));
            else _selected.Clear();
        }

        private bool IsRowShown(int index, ExpressionEvaluator evaluator, List<GridColumn> findColumns)
        {
            var visible = true;
            if (evaluator != null) visible = Fits(evaluator, index);
            if (visible && findColumns != null)
            {
                var words = _findFilterText.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                var texts = findColumns.Select(c => GetListSourceDisplayText(index, c)).ToList();
                visible = words.All(w => texts.Any(t => t.IndexOf(w, StringComparison.CurrentCultureIgnoreCase) >= 0));
            }
            if (CustomRowFilter == null) return visible;
            var e = new RowFilterEventArgs(index, visible);
            CustomRowFilter(this, e);
            return e.Handled ? e.Visible : visible;
        }

        /// <summary>Whether the row meets the filter; a filter that cannot be computed for the row hides it.</summary>
        private static bool Fits(ExpressionEvaluator evaluator, int index)
        {
            try
            {
                return evaluator.Fit(new RowReference(index));
            }
            catch (Exception ex) when (ex is InvalidPropertyPathException || ex is InvalidCastException || ex is FormatException
                                       || ex is ArgumentException || ex is NotSupportedException || ex is OverflowException)
            {
                return false;
            }
        }

        private int CompareRows(int a, int b, GridColumn[] sorted, Dictionary<int, object>[] values)
        {
            for (int c = 0; c < sorted.Length; c++)
            {
                var column = sorted[c];
                var order = column.SortOrder == ColumnSortOrder.None ? ColumnSortOrder.Ascending : column.SortOrder;
                int result;
                var e = CustomColumnSort != null && column.SortMode == ColumnSortMode.Custom
                    ? new CustomColumnSortEventArgs(column, a, b, _list[a], _list[b])
                    : null;
                if (e != null) CustomColumnSort(this, e);
                result = e != null && e.Handled ? e.Result : CompareValues(values[c][a], values[c][b]);
                if (order == ColumnSortOrder.Descending) result = -result;
                if (result != 0) return result;
            }
            return a.CompareTo(b);
        }

        internal static int CompareValues(object a, object b)
        {
            if (a == null || a == DBNull.Value) return b == null || b == DBNull.Value ? 0 : -1;
            if (b == null || b == DBNull.Value) return 1;
            if (a is string sa && b is string sb) return string.Compare(sa, sb, StringComparison.CurrentCultureIgnoreCase);
            if (IsNumber(a) && IsNumber(b) && a.GetType() != b.GetType())
                return Convert.ToDecimal(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(b, CultureInfo.InvariantCulture));
            try
            {
                return Comparer.Default.Compare(a, b);
            }
            catch (ArgumentException)
            {
                return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
            }
        }

        /// <summary>The shown columns in their order.</summary>
        internal virtual IEnumerable<GridColumn> ShownColumns()
            => Columns.Where(c => c.Visible).Select((c, i) => new { c, i }).OrderBy(x => x.c.VisibleIndex).ThenBy(x => x.i).Select(x => x.c);

        /// <summary>The fields and columns of a row, for the criteria evaluator.</summary>
        private PropertyDescriptorCollection RowDescriptors()
        {
            var descriptors = new List<PropertyDescriptor>();
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var column in Columns)
                if (!string.IsNullOrEmpty(column.FieldName) && names.Add(column.FieldName))
                    descriptors.Add(new CellDescriptor(this, column.FieldName, column));
            if (_properties != null)
                foreach (PropertyDescriptor property in _properties)
                    if (names.Add(property.Name))
                        descriptors.Add(new CellDescriptor(this, property.Name, null));
            return new PropertyDescriptorCollection(descriptors.ToArray());
        }

        /// <summary>A list row, as the filter's evaluator sees it.</summary>
        private sealed class RowReference
        {
            public RowReference(int index) { Index = index; }
            public int Index { get; }
        }

        private sealed class CellDescriptor : PropertyDescriptor
        {
            private readonly ColumnView _view;
            private readonly GridColumn _column;

            public CellDescriptor(ColumnView view, string name, GridColumn column) : base(name, null)
            {
                _view = view;
                _column = column;
            }

            public override object GetValue(object component)
            {
                var index = ((RowReference)component).Index;
                return _column != null ? _view.GetListSourceRowCellValue(index, _column) : _view.ReadField(index, Name);
            }

            public override Type ComponentType => typeof(RowReference);
            public override bool IsReadOnly => true;
            public override Type PropertyType => typeof(object);
            public override bool CanResetValue(object component) => false;
            public override void ResetValue(object component) { }
            public override void SetValue(object component, object value) { }
            public override bool ShouldSerializeValue(object component) => false;
        }

        // ---- changes ----

        internal void OnColumnsChanged()
        {
            _propertyCache.Clear();
            if (IsUpdateLocked) return;
            OnColumnLayoutChanged();
        }

        internal void OnColumnChanged(GridColumn column, bool dataChanged)
        {
            if (dataChanged) RefreshData();
            else if (!IsUpdateLocked) OnColumnLayoutChanged();
        }

        /// <summary>The columns or their settings changed: the view shows them anew.</summary>
        protected virtual void OnColumnLayoutChanged() { }

        /// <summary>The rows changed (new data, filter or sort): the view shows them anew.</summary>
        protected virtual void OnDataChanged() { }

        public override void EndUpdate()
        {
            base.EndUpdate();
            if (!IsUpdateLocked) OnColumnLayoutChanged();
        }

        protected internal bool RaiseShowingEditor()
        {
            var e = new CancelEventArgs();
            ShowingEditor?.Invoke(this, e);
            return !e.Cancel;
        }

        protected internal void RaiseDoubleClick(EventArgs e) => DoubleClick?.Invoke(this, e);

        protected internal void RaiseKeyDown(KeyEventArgs e) => KeyDown?.Invoke(this, e);

        // ---- layout ----

        /// <summary>Writes the columns' visibility, order, width and sort and the filter as XML.</summary>
        public void SaveLayoutToStream(Stream stream)
        {
            var settings = new XmlWriterSettings { Indent = true, CloseOutput = false };
            using (var writer = XmlWriter.Create(stream, settings))
                CreateLayout().Save(writer);
        }

        public void SaveLayoutToXml(string xmlFile)
        {
            using (var stream = File.Create(xmlFile))
                SaveLayoutToStream(stream);
        }

        public void RestoreLayoutFromStream(Stream stream)
        {
            XDocument layout;
            try
            {
                layout = XDocument.Load(stream);
            }
            catch (XmlException)
            {
                return;
            }
            ApplyLayout(layout);
        }

        public void RestoreLayoutFromXml(string xmlFile)
        {
            using (var stream = File.OpenRead(xmlFile))
                RestoreLayoutFromStream(stream);
        }

        private XDocument CreateLayout()
        {
            var root = new XElement("GridViewLayout", new XAttribute("View", Name ?? string.Empty),
                new XElement("Filter", _filterString), new XElement("FindFilter", _findFilterText));
            foreach (var column in Columns)
                root.Add(new XElement("Column",
                    new XAttribute("Name", column.Name ?? string.Empty),
                    new XAttribute("FieldName", column.FieldName),
                    new XAttribute("VisibleIndex", column.VisibleIndex),
                    new XAttribute("Width", column.Width),
                    new XAttribute("SortOrder", column.SortOrder),
                    new XAttribute("SortIndex", column.SortIndex)));
            SaveLayoutCore(root);
            return new XDocument(root);
        }

        protected virtual void SaveLayoutCore(XElement root) { }

        protected virtual void RestoreLayoutCore(XElement root) { }

        private void ApplyLayout(XDocument layout)
        {
            var root = layout.Root;
            // A layout that the real grid saved has a different root element. For such a file,
            // this stub returns here and leaves the view as it is instead of restoring the layout.
            if (root == null || root.Name != "GridViewLayout") return;
            BeginUpdate();
            BeginSort();
            try
            {
                foreach (var element in root.Elements("Column"))
                {
                    var name = (string)element.Attribute("Name");
                    var fieldName = (string)element.Attribute("FieldName");
                    var column = Columns.FirstOrDefault(c => !string.IsNullOrEmpty(name) && c.Name == name && c.FieldName == fieldName)
                                 ?? Columns.FirstOrDefault(c => !string.IsNullOrEmpty(name) && c.Name == name)
                                 ?? (string.IsNullOrEmpty(fieldName) ? null : Columns.ColumnByFieldName(fieldName));
                    if (column == null) continue;
                    column.VisibleIndex = (int?)element.Attribute("VisibleIndex") ?? column.VisibleIndex;
                    column.Width = (int?)element.Attribute("Width") ?? column.Width;
                    if (Enum.TryParse((string)element.Attribute("SortOrder"), out ColumnSortOrder order)) column.SortOrder = order;
                    var sortIndex = (int?)element.Attribute("SortIndex") ?? -1;
                    if (sortIndex >= 0) column.SortIndex = sortIndex;
                }
                RestoreLayoutCore(root);
                _findFilterText = (string)root.Element("FindFilter") ?? string.Empty;
                OnFindFilterTextChanged();
                var filter = (string)root.Element("Filter") ?? string.Empty;
                _filter = CriteriaOperator.Parse(filter);
                _filterString = filter;
            }
            finally
            {
                CancelSortLock();
                EndUpdate();
            }
            RefreshData();
        }

        private void CancelSortLock()
        {
            if (_sortLock > 0) _sortLock--;
        }
    }
}
