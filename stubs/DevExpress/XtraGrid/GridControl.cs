// Stand-in for the DevExpress WinForms suite (not the real library): the grid control. It shows its
// MainView (a GridView) filled with DataSource. With a level (LevelTree) a detail grid under the
// main view shows the children of the focused master row while that row is expanded.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraGrid
{
    public class ControlNavigator
    {
        public Padding Margin { get; set; }
    }

    public class GridLevelNodeCollection : Collection<GridLevelNode>
    {
        public void AddRange(GridLevelNode[] nodes)
        {
            foreach (var node in nodes) Add(node);
        }
    }

    /// <summary>A detail level: the view (LevelTemplate) that shows the rows of the relation RelationName.</summary>
    public class GridLevelNode
    {
        public BaseView LevelTemplate { get; set; }
        public string RelationName { get; set; } = string.Empty;
        public GridLevelNodeCollection Nodes { get; } = new GridLevelNodeCollection();
    }

    public class ViewRepositoryCollection : Collection<BaseView>
    {
        private readonly GridControl _grid;

        internal ViewRepositoryCollection(GridControl grid) { _grid = grid; }

        public void AddRange(BaseView[] views)
        {
            foreach (var view in views)
                if (!Contains(view)) Add(view);
        }

        protected override void InsertItem(int index, BaseView item)
        {
            base.InsertItem(index, item);
            item.GridControl = _grid;
        }

        protected override void RemoveItem(int index)
        {
            var view = this[index];
            base.RemoveItem(index);
            if (view.GridControl == _grid) view.GridControl = null;
        }
    }

    public class GridControl : UserControl, ISupportInitialize
    {
        public const int InvalidRowHandle = int.MinValue;

        private readonly Panel _detailPanel;
        private readonly Splitter _detailSplitter;
        private object _dataSource;
        private BaseView _mainView;
        private BaseView _focusedView;
        private ToolTipController _toolTipController;
        private GridView _shownDetail;

        public GridControl()
        {
            ViewCollection = new ViewRepositoryCollection(this);
            _detailPanel = new Panel { Dock = DockStyle.Bottom, Height = 150, Visible = false };
            _detailSplitter = new Splitter { Dock = DockStyle.Bottom, Height = 4, Visible = false };
            Controls.Add(_detailSplitter);
            Controls.Add(_detailPanel);
        }

        public object DataSource
        {
            get => _dataSource;
            set
            {
                _dataSource = value;
                MainView?.SetDataSource(value);
            }
        }

        /// <summary>The view that shows the rows; the grid creates a GridView when none is set.</summary>
        public BaseView MainView
        {
            get
            {
                if (_mainView == null && !DesignMode) MainView = new GridView();
                return _mainView;
            }
            set
            {
                if (_mainView == value) return;
                if (_mainView is GridView old && old.Host != null) Controls.Remove(old.Host);
                _mainView = value;
                if (value == null) return;
                if (!ViewCollection.Contains(value)) ViewCollection.Add(value);
                value.GridControl = this;
                if (value is GridView grid)
                {
                    var host = grid.EnsureHost();
                    Controls.Add(host);
                    host.BringToFront();
                }
                value.SetDataSource(_dataSource);
            }
        }

        internal BaseView MainViewCore => _mainView;

        /// <summary>The view whose rows have the input focus: the main view, or the detail view.</summary>
        public BaseView FocusedView
        {
            get => _focusedView ?? MainView;
            set => _focusedView = value;
        }

        internal void SetFocusedView(BaseView view) => _focusedView = view;

        public ViewRepositoryCollection ViewCollection { get; }

        public GridLevelNode LevelTree { get; } = new GridLevelNode();

        public IDXMenuManager MenuManager { get; set; }

        public bool ShowOnlyPredefinedDetails { get; set; }

        public ControlNavigator EmbeddedNavigator { get; } = new ControlNavigator();

        /// <summary>Shows the tips that the controller's GetActiveObjectInfo hands back for the grid.</summary>
        public ToolTipController ToolTipController
        {
            get => _toolTipController;
            set
            {
                _toolTipController?.RemoveClientControl(this);
                _toolTipController = value;
                value?.AddClientControl(this);
            }
        }

        public void BeginInit() => _mainView?.BeginInit();

        public void EndInit() => _mainView?.EndInit();

        public void BeginUpdate() => MainView?.BeginUpdate();

        public void EndUpdate() => MainView?.EndUpdate();

        /// <summary>Makes the views ready, so that row handles can be used before the grid is shown.</summary>
        public void ForceInitialize()
        {
            if (_mainView is GridView grid) grid.EnsureHost();
        }

        /// <summary>Reads the data source again (its rows may have been added or removed).</summary>
        public void RefreshDataSource() => MainView?.RefreshData();

        /// <summary>The real grid reads its data source when it is initialized, as its handle is created: rows that a list got after it was bound show then.</summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            _mainView?.RefreshData();
        }

        internal void RaiseDoubleClick(EventArgs e) => OnDoubleClick(e);

        // ---- master/detail ----

        /// <summary>Shows the children of the focused master row under the main view while that row is expanded.</summary>
        internal void UpdateDetail()
        {
            var master = _mainView as GridView;
            var detail = master?.DetailView;
            var node = LevelTree.Nodes.FirstOrDefault(n => n.LevelTemplate == detail);
            var handle = master?.FocusedRowHandle ?? InvalidRowHandle;
            System.Collections.IList children = null;
            if (detail != null && handle >= 0 && master.GetMasterRowExpanded(handle))
                children = master.GetChildList(handle, node?.RelationName);
            if (children == null)
            {
                if (_shownDetail != null)
                {
                    _detailPanel.Visible = _detailSplitter.Visible = false;
                    if (_focusedView == _shownDetail) _focusedView = null;
                    _shownDetail.SetDataSource(null);
                }
                return;
            }
            if (_shownDetail != detail)
            {
                _detailPanel.Controls.Clear();
                _detailPanel.Controls.Add(detail.EnsureHost());
                _shownDetail = detail;
            }
            detail.SetDataSource(children);
            _detailPanel.Height = Math.Max(60, Math.Min(detail.DetailHeight, Height / 2));
            _detailPanel.Visible = _detailSplitter.Visible = true;
        }

        // ---- export ----

        public void ExportToXlsx(string filePath, XlsxExportOptionsEx options) => (MainView as GridView)?.ExportToXlsx(filePath, options);

        protected override void Dispose(bool disposing)
        {
            if (disposing) ToolTipController = null;
            base.Dispose(disposing);
        }
    }
}
