// Stand-in for the DevExpress WinForms suite (not the real library): the banded grid view. Bands
// group columns under a caption; the view shows a column only when it sits in a shown band, in the
// order of the bands and then of the columns.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public class BandedGridColumn : GridColumn
    {
        /// <summary>The band that shows the column.</summary>
        [Browsable(false)]
        public GridBand OwnerBand { get; internal set; }

        /// <summary>
        /// ColVIndex and RowIndex are only stored here. This stub shows a band's columns in one
        /// row, ordered by VisibleIndex. The real banded view uses these two values to place a
        /// column within its band.
        /// </summary>
        public int ColVIndex { get; set; }

        public int RowIndex { get; set; }
    }

    public class GridBandColumnCollection : Collection<BandedGridColumn>
    {
        private readonly GridBand _band;

        internal GridBandColumnCollection(GridBand band) { _band = band; }

        protected override void InsertItem(int index, BandedGridColumn item)
        {
            item.OwnerBand?.Columns.Remove(item);
            base.InsertItem(index, item);
            item.OwnerBand = _band;
            _band.View?.LayoutChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].OwnerBand = null;
            base.RemoveItem(index);
            _band.View?.LayoutChanged();
        }

        protected override void ClearItems()
        {
            foreach (var column in this) column.OwnerBand = null;
            base.ClearItems();
        }
    }

    [DesignTimeVisible(false), ToolboxItem(false)]
    public class GridBand : Component
    {
        private bool _visible = true;

        public GridBand() { Columns = new GridBandColumnCollection(this); }

        public string Name { get; set; } = string.Empty;
        public string Caption { get; set; } = string.Empty;
        public int Width { get; set; } = 75;
        public int VisibleIndex { get; set; }
        public object Tag { get; set; }
        public Utils.AppearanceObject AppearanceHeader { get; } = new Utils.AppearanceObject();

        public bool Visible
        {
            get => _visible;
            set { _visible = value; View?.LayoutChanged(); }
        }

        public GridBandColumnCollection Columns { get; }

        [Browsable(false)]
        public BandedGridView View { get; internal set; }
    }

    public class GridBandCollection : Collection<GridBand>
    {
        private readonly BandedGridView _view;

        internal GridBandCollection(BandedGridView view) { _view = view; }

        public GridBand this[string name] => this.FirstOrDefault(b => b.Name == name);

        public GridBand AddBand(string caption)
        {
            var band = new GridBand { Caption = caption, VisibleIndex = Count };
            Add(band);
            return band;
        }

        public void AddRange(GridBand[] bands)
        {
            foreach (var band in bands) Add(band);
        }

        protected override void InsertItem(int index, GridBand item)
        {
            base.InsertItem(index, item);
            item.View = _view;
            _view.LayoutChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].View = null;
            base.RemoveItem(index);
            _view.LayoutChanged();
        }
    }

    public class BandedGridView : GridView
    {
        public BandedGridView() { Bands = new GridBandCollection(this); }

        public BandedGridView(GridControl gridControl) : this() { GridControl = gridControl; }

        public GridBandCollection Bands { get; }

        public override GridColumn CreateColumn() => new BandedGridColumn();

        public override void LayoutChanged()
        {
            if (!IsUpdateLocked) Host?.RebuildColumns();
        }

        /// <summary>The shown columns: those of the shown bands, band by band; all shown columns when there are no bands.</summary>
        internal override IEnumerable<GridColumn> ShownColumns()
        {
            if (Bands.Count == 0) return base.ShownColumns();
            var shown = new HashSet<GridColumn>(base.ShownColumns());
            return Bands.Where(b => b.Visible).Select((b, i) => new { b, i }).OrderBy(x => x.b.VisibleIndex).ThenBy(x => x.i)
                .SelectMany(x => x.b.Columns.Where(shown.Contains).OrderBy(c => c.VisibleIndex))
                .Cast<GridColumn>();
        }
    }
}
