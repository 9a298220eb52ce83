// Stand-in for the DevExpress WinForms suite (not the real library): the tab control on
// System.Windows.Forms.TabControl. A page with PageVisible false is taken out of the tab strip and
// put back at its place when it is shown again; SelectedPageChanging can cancel a change.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    public class TabPageChangingEventArgs : CancelEventArgs
    {
        public TabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page)
        {
            PrevPage = prevPage;
            Page = page;
        }

        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }

    public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page)
        {
            PrevPage = prevPage;
            Page = page;
        }

        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class XtraTabPage : TabPage
    {
        private bool _pageVisible = true;
        private bool _pageEnabled = true;
        internal XtraTabControl Owner;

        public XtraTabPage() { }

        public XtraTabPage(string text) : base(text) { }

        public bool PageVisible
        {
            get => _pageVisible;
            set
            {
                if (_pageVisible == value) return;
                _pageVisible = value;
                Owner?.UpdatePageVisibility(this);
            }
        }

        public bool PageEnabled
        {
            get => _pageEnabled;
            set { _pageEnabled = value; Enabled = value; }
        }

        public string Tooltip { get => ToolTipText; set => ToolTipText = value; }
        /// <summary>
        /// Appearance and ImageOptions are only stored in this stub, so no colours or image from
        /// them reach the tab header, unlike DevExpress, which draws a page's header with them.
        /// </summary>
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public bool ShowCloseButton { get; set; }
    }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private readonly List<XtraTabPage> _allPages = new List<XtraTabPage>();
        private XtraTabPage _pendingSelection;
        private XtraTabPage _current;
        private DefaultBoolean _showTabHeader = DefaultBoolean.Default;
        private int _updating;
        private bool _changingVisibility;

        public event TabPageChangingEventHandler SelectedPageChanging;
        public event TabPageChangedEventHandler SelectedPageChanged;

        /// <summary>
        /// Appearance and LookAndFeel are only stored here; the tab control keeps the plain Windows
        /// Forms look, where DevExpress paints the control with its appearance and skin.
        /// </summary>
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel(null);

        /// <summary>Every page, also the ones whose PageVisible is false.</summary>
        public IReadOnlyList<XtraTabPage> AllPages => _allPages;

        public XtraTabPage SelectedTabPage
        {
            get => SelectedTab as XtraTabPage;
            set
            {
                if (value == null) return;
                if (!TabPages.Contains(value))
                {
                    _pendingSelection = value;
                    return;
                }
                SelectedTab = value;
                // TabControl raises no SelectedIndexChanged before its handle exists; the page change is raised all the same.
                if (_current != SelectedTab) OnSelectedIndexChanged(EventArgs.Empty);
            }
        }

        public int SelectedTabPageIndex
        {
            get => SelectedIndex;
            set => SelectedIndex = value;
        }

        public DefaultBoolean ShowTabHeader
        {
            get => _showTabHeader;
            set
            {
                _showTabHeader = value;
                // False only shrinks the strip to flat buttons one pixel high with fixed size, so
                // a thin strip remains, unlike DevExpress, which removes the headers; Default and
                // True both give normal tabs.
                if (value == DefaultBoolean.False)
                {
                    Appearance2 = TabAppearance.FlatButtons;
                    ItemSize = new Size(0, 1);
                    SizeMode = TabSizeMode.Fixed;
                }
                else
                {
                    Appearance2 = TabAppearance.Normal;
                    SizeMode = TabSizeMode.Normal;
                }
            }
        }

        private TabAppearance Appearance2
        {
            get => base.Appearance;
            set => base.Appearance = value;
        }

        public void BeginUpdate()
        {
            _updating++;
            SuspendLayout();
        }

        public void EndUpdate()
        {
            if (_updating > 0) _updating--;
            ResumeLayout();
        }

        public void BeginInit() { }

        public void EndInit() { }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is XtraTabPage page)
            {
                page.Owner = this;
                if (!_allPages.Contains(page)) _allPages.Add(page);
                if (_pendingSelection == page)
                {
                    _pendingSelection = null;
                    SelectedTab = page;
                }
                if (_current == null) _current = SelectedTab as XtraTabPage;
                if (!page.PageVisible && !_changingVisibility) BeginInvoke2(() => UpdatePageVisibility(page));
            }
        }

        private void BeginInvoke2(Action action)
        {
            if (IsHandleCreated) BeginInvoke(action);
            else action();
        }

        internal void UpdatePageVisibility(XtraTabPage page)
        {
            _changingVisibility = true;
            try
            {
                if (!page.PageVisible)
                {
                    if (TabPages.Contains(page)) TabPages.Remove(page);
                    return;
                }
                if (TabPages.Contains(page)) return;
                int position = 0;
                foreach (var p in _allPages)
                {
                    if (p == page) break;
                    if (TabPages.Contains(p)) position++;
                }
                TabPages.Insert(Math.Min(position, TabPages.Count), page);
            }
            finally
            {
                _changingVisibility = false;
            }
        }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);
            if (_changingVisibility || e.Cancel) return;
            var next = e.TabPage as XtraTabPage;
            if (next == _current) return;
            if (next != null && !next.PageEnabled)
            {
                e.Cancel = true;
                return;
            }
            var args = new TabPageChangingEventArgs(_current, next);
            SelectedPageChanging?.Invoke(this, args);
            e.Cancel = args.Cancel;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            var previous = _current;
            _current = SelectedTab as XtraTabPage;
            if (previous != _current) SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(previous, _current));
        }
    }
}
