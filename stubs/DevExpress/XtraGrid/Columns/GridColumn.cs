// Stand-in for the DevExpress WinForms suite (not the real library): grid columns. A column shows
// the field FieldName of the view's rows, or, when UnboundType is set, the value that the view's
// CustomUnboundColumnData handler gives; Visible/VisibleIndex, Width, Caption, DisplayFormat,
// ColumnEdit and the sort settings decide how the view shows and orders it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public enum ColumnSortMode { Default, Value, DisplayText, Custom }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
    }

    [DesignTimeVisible(false), ToolboxItem(false)]
    public class GridColumn : Component
    {
        private bool _visible;
        private int _visibleIndex = -1;
        private int _width = 75;
        private string _caption = string.Empty;
        private string _fieldName = string.Empty;
        private ColumnSortOrder _sortOrder;
        private int _sortIndex = -1;
        private RepositoryItem _columnEdit;
        private UnboundColumnType _unboundType;

        public GridColumn()
        {
            AppearanceCell.Changed += (s, e) => Changed(false);
        }

        /// <summary>The view that holds the column; null until it is added to a view's Columns.</summary>
        [Browsable(false)]
        public ColumnView View { get; internal set; }

        public string Name { get; set; } = string.Empty;

        public string FieldName
        {
            get => _fieldName;
            set { _fieldName = value ?? string.Empty; Changed(true); }
        }

        public string Caption
        {
            get => _caption;
            set { _caption = value ?? string.Empty; Changed(false); }
        }

        /// <summary>The header text: Caption, else the field's display name, else FieldName.</summary>
        public string GetCaption()
        {
            if (!string.IsNullOrEmpty(_caption)) return _caption;
            var property = View?.FindProperty(_fieldName);
            return property != null && !string.IsNullOrEmpty(property.DisplayName) ? property.DisplayName : _fieldName;
        }

        public bool Visible
        {
            get => _visible;
            set
            {
                if (_visible == value) return;
                _visible = value;
                _visibleIndex = value ? (View?.Columns.NextVisibleIndex(this) ?? 0) : -1;
                Changed(false);
            }
        }

        /// <summary>Position among the shown columns; -1 hides the column.</summary>
        public int VisibleIndex
        {
            get => _visible ? _visibleIndex : -1;
            // The value is stored as given and the other columns keep their indexes, so gaps can
            // stay and two shown columns can share an index, in which case ShownColumns keeps
            // their order in Columns. The real grid renumbers its shown columns so that they run
            // from 0 without gaps.
            set
            {
                _visible = value >= 0;
                _visibleIndex = value < 0 ? -1 : value;
                Changed(false);
            }
        }

        public int Width
        {
            get => _width;
            set { _width = Math.Max(value, MinWidth); Changed(false); }
        }

        public int MinWidth { get; set; } = 20;

        internal int AbsoluteIndex => View?.Columns.IndexOf(this) ?? -1;

        public FormatInfo DisplayFormat { get; } = new FormatInfo();

        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();

        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();

        /// <summary>The editor settings that format and edit the column's cells.</summary>
        public RepositoryItem ColumnEdit
        {
            get => _columnEdit;
            set { _columnEdit = value; Changed(false); }
        }

        public UnboundColumnType UnboundType
        {
            get => _unboundType;
            set { _unboundType = value; Changed(true); }
        }

        public bool IsUnbound => _unboundType != UnboundColumnType.Bound;

        public ColumnSortMode SortMode { get; set; }

        public ColumnSortOrder SortOrder
        {
            get => _sortOrder;
            set
            {
                if (_sortOrder == value) return;
                _sortOrder = value;
                if (value == ColumnSortOrder.None) _sortIndex = -1;
                else if (_sortIndex < 0) _sortIndex = View?.Columns.NextSortIndex(this) ?? 0;
                Changed(true);
            }
        }

        /// <summary>Order of the column among the sorted columns; -1 when it does not sort.</summary>
        public int SortIndex
        {
            get => _sortOrder == ColumnSortOrder.None ? -1 : _sortIndex;
            set
            {
                _sortIndex = value;
                if (value < 0) _sortOrder = ColumnSortOrder.None;
                else if (_sortOrder == ColumnSortOrder.None) _sortOrder = ColumnSortOrder.Ascending;
                Changed(true);
            }
        }

        private void Changed(bool dataChanged) => View?.OnColumnChanged(this, dataChanged);

        public override string ToString() => GetCaption();
    }

    [ListBindable(false)]
    public class GridColumnCollection : CollectionBase, IEnumerable<GridColumn>
    {
        public GridColumnCollection(ColumnView view) { View = view; }

        public ColumnView View { get; }

        public GridColumn this[int index] => (GridColumn)List[index];

        /// <summary>The column of the field, else the column of that name; null when there is none.</summary>
        public GridColumn this[string fieldName] => ColumnByFieldName(fieldName) ?? ColumnByName(fieldName);

        public GridColumn ColumnByFieldName(string fieldName)
            => this.FirstOrDefault(c => string.Equals(c.FieldName, fieldName, StringComparison.Ordinal))
               ?? this.FirstOrDefault(c => string.Equals(c.FieldName, fieldName, StringComparison.OrdinalIgnoreCase));

        public GridColumn ColumnByName(string name) => this.FirstOrDefault(c => c.Name == name);

        public virtual GridColumn Add(GridColumn column)
        {
            if (column.View != null && column.View != View) column.View.Columns.Remove(column);
            if (!List.Contains(column)) List.Add(column);
            return column;
        }

        public void AddRange(GridColumn[] columns)
        {
            View.BeginUpdate();
            try
            {
                foreach (var column in columns) Add(column);
            }
            finally
            {
                View.EndUpdate();
            }
        }

        /// <summary>A new hidden column of the field.</summary>
        public GridColumn AddField(string fieldName)
        {
            var column = View.CreateColumn();
            column.FieldName = fieldName;
            column.Name = "col" + fieldName;
            return Add(column);
        }

        /// <summary>A new shown column of the field, after the shown columns.</summary>
        public GridColumn AddVisible(string fieldName)
        {
            var column = AddField(fieldName);
            column.Visible = true;
            return column;
        }

        public GridColumn AddVisible(string fieldName, string caption)
        {
            var column = AddVisible(fieldName);
            column.Caption = caption;
            return column;
        }

        public void Remove(GridColumn column) => List.Remove(column);

        public int IndexOf(GridColumn column) => List.IndexOf(column);

        internal int NextVisibleIndex(GridColumn except)
            => this.Where(c => c != except && c.Visible).Select(c => c.VisibleIndex + 1).DefaultIfEmpty(0).Max();

        internal int NextSortIndex(GridColumn except)
            => this.Where(c => c != except && c.SortIndex >= 0).Select(c => c.SortIndex + 1).DefaultIfEmpty(0).Max();

        protected override void OnInsertComplete(int index, object value)
        {
            var column = (GridColumn)value;
            column.View = View;
            if (column.Visible && column.VisibleIndex < 0) column.VisibleIndex = NextVisibleIndex(column);
            View.OnColumnsChanged();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            ((GridColumn)value).View = null;
            View.OnColumnsChanged();
        }

        protected override void OnClearComplete() => View.OnColumnsChanged();

        protected override void OnClear()
        {
            foreach (GridColumn column in List) column.View = null;
        }

        public new IEnumerator<GridColumn> GetEnumerator() => InnerList.Cast<GridColumn>().GetEnumerator();
    }
}
