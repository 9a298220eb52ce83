// Stand-in for the DevExpress WinForms suite (not the real library): the ribbon. A RibbonControl
// shows a strip of page headers (with the caption bar items at its right) and the selected page's
// groups side by side, each group a tool strip of its item links above its caption (and the caption
// button, when CaptionButtonClick is handled). The status bar is a StatusStrip of its links.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars.Ribbon
{
    [Flags]
    public enum RibbonItemStyles { Default = 0, Large = 1, SmallWithText = 2, SmallWithoutText = 4, All = 7 }

    public enum ShowPageHeadersMode { Default, Show, Hide, ShowOnMultiplePages }

    public enum RibbonQuickAccessToolbarLocation { Default, Above, Below, Hidden }

    public class RibbonPageGroupEventArgs : EventArgs
    {
        public RibbonPageGroupEventArgs(RibbonPageGroup pageGroup) { PageGroup = pageGroup; }

        public RibbonPageGroup PageGroup { get; }
    }

    public delegate void RibbonPageGroupEventHandler(object sender, RibbonPageGroupEventArgs e);

    /// <summary>The bar manager of a ribbon: it owns the ribbon's items and clicks them on their shortcuts.</summary>
    public class RibbonBarManager : BarManager
    {
        internal RibbonBarManager(RibbonControl ribbon) { Ribbon = ribbon; }

        public RibbonControl Ribbon { get; }

        public bool UseF10KeyForMenu { get; set; } = true;
    }

    public class RibbonForm : XtraForm
    {
        private RibbonControl _ribbon;
        private RibbonStatusBar _statusBar;

        /// <summary>The ribbon at the top of the form.</summary>
        public RibbonControl Ribbon
        {
            get => _ribbon;
            set
            {
                _ribbon = value;
                if (value == null) return;
                value.Dock = DockStyle.Top;
                if (!Controls.Contains(value)) Controls.Add(value);
            }
        }

        /// <summary>The status bar at the bottom of the form.</summary>
        public RibbonStatusBar StatusBar
        {
            get => _statusBar;
            set
            {
                _statusBar = value;
                if (value == null) return;
                value.Dock = DockStyle.Bottom;
                if (!Controls.Contains(value)) Controls.Add(value);
            }
        }
    }

    public class RibbonPageGroupCollection : Collection<RibbonPageGroup>
    {
        private readonly RibbonPage _page;

        internal RibbonPageGroupCollection(RibbonPage page) { _page = page; }

        public void AddRange(RibbonPageGroup[] groups)
        {
            foreach (var group in groups) Add(group);
        }

        protected override void InsertItem(int index, RibbonPageGroup item)
        {
            base.InsertItem(index, item);
            item.Page = _page;
            _page.Changed();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Page = null;
            base.RemoveItem(index);
            _page.Changed();
        }
    }

    [DesignTimeVisible(false), ToolboxItem(false)]
    public class RibbonPageGroup : Component
    {
        private string _text = string.Empty;
        private bool _visible = true;
        private bool _enabled = true;

        public RibbonPageGroup() { ItemLinks = new BarItemLinkCollection(this, Changed); }

        /// <summary>Raised by the small button beside the group's caption.</summary>
        public event RibbonPageGroupEventHandler CaptionButtonClick;

        public string Name { get; set; } = string.Empty;

        public BarItemLinkCollection ItemLinks { get; }

        [Browsable(false)]
        public RibbonPage Page { get; internal set; }

        public string Text
        {
            get => _text;
            set { _text = value ?? string.Empty; Changed(); }
        }

        public bool Visible
        {
            get => _visible;
            set { _visible = value; Changed(); }
        }

        public bool Enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                if (Panel != null) Panel.Enabled = value;
            }
        }

        internal Control Panel { get; set; }

        internal bool HasCaptionButton => CaptionButtonClick != null;

        internal void RaiseCaptionButtonClick() => CaptionButtonClick?.Invoke(Page?.Ribbon ?? (object)this, new RibbonPageGroupEventArgs(this));

        internal void Changed() => Page?.Changed();
    }

    public class RibbonPageCollection : Collection<RibbonPage>
    {
        private readonly RibbonControl _ribbon;

        internal RibbonPageCollection(RibbonControl ribbon) { _ribbon = ribbon; }

        public void AddRange(RibbonPage[] pages)
        {
            foreach (var page in pages) Add(page);
        }

        protected override void InsertItem(int index, RibbonPage item)
        {
            base.InsertItem(index, item);
            item.Ribbon = _ribbon;
            _ribbon.Rebuild();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Ribbon = null;
            base.RemoveItem(index);
            _ribbon.Rebuild();
        }
    }

    [DesignTimeVisible(false), ToolboxItem(false)]
    public class RibbonPage : Component
    {
        private string _text = string.Empty;
        private bool _visible = true;

        public RibbonPage() { Groups = new RibbonPageGroupCollection(this); }

        public string Name { get; set; } = string.Empty;

        public RibbonPageGroupCollection Groups { get; }

        [Browsable(false)]
        public RibbonControl Ribbon { get; internal set; }

        public string Text
        {
            get => _text;
            set { _text = value ?? string.Empty; Ribbon?.Rebuild(); }
        }

        public bool Visible
        {
            get => _visible;
            set { _visible = value; Ribbon?.Rebuild(); }
        }

        internal void Changed()
        {
            if (Ribbon != null && Ribbon.SelectedPage == this) Ribbon.Rebuild();
        }
    }

    public class RibbonQuickToolbar
    {
        internal RibbonQuickToolbar(RibbonControl ribbon) { ItemLinks = new BarItemLinkCollection(ribbon, ribbon.Rebuild); }

        public BarItemLinkCollection ItemLinks { get; }

        public bool ShowCustomizeItem { get; set; } = true;
    }

    public class RibbonOptionsPageCategories
    {
        public bool ShowCaptions { get; set; } = true;
    }

    public class RibbonEmptyAreaImageOptions : ImageOptions
    {
        public Padding ImagePadding { get; set; }
    }

    public class RibbonControl : Control, ISupportInitialize, IDXMenuManager
    {
        private readonly ToolStrip _header;
        private readonly FlowLayoutPanel _groupsPanel;
        private RibbonPage _selectedPage;
        private bool _minimized;
        private int _initCount;
        private ShowPageHeadersMode _showPageHeadersMode;

        public RibbonControl()
        {
            Manager = new RibbonBarManager(this);
            Pages = new RibbonPageCollection(this);
            Toolbar = new RibbonQuickToolbar(this);
            CaptionBarItemLinks = new BarItemLinkCollection(this, Rebuild);
            ExpandCollapseItem = new BarButtonItem { Caption = "^" };
            ExpandCollapseItem.ItemClick += (s, e) => Minimized = !Minimized;
            SearchEditItem = new BarEditItem();
            Dock = DockStyle.Top;
            _header = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, RenderMode = ToolStripRenderMode.System, CanOverflow = true };
            _groupsPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true, Padding = new Padding(2) };
            Controls.Add(_groupsPanel);
            Controls.Add(_header);
            Rebuild();
        }

        public RibbonBarManager Manager { get; }

        /// <summary>The ribbon's items: every item that its pages, menus and status bar link.</summary>
        public BarManagerItemCollection Items => Manager.Items;

        public RibbonPageCollection Pages { get; }

        public BarItemLinkCollection CaptionBarItemLinks { get; }

        public BarItemLinkCollection QuickToolbarItemLinks => Toolbar.ItemLinks;

        public RibbonQuickToolbar Toolbar { get; }

        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();

        public BarButtonItem ExpandCollapseItem { get; }

        public BarEditItem SearchEditItem { get; }

        public RibbonStatusBar StatusBar { get; set; }

        public ImageOptions ApplicationButtonImageOptions { get; } = new ImageOptions();

        public RibbonEmptyAreaImageOptions EmptyAreaImageOptions { get; } = new RibbonEmptyAreaImageOptions();

        public RibbonOptionsPageCategories OptionsPageCategories { get; } = new RibbonOptionsPageCategories();

        public int OptionsMenuMinWidth { get; set; }

        public int MaxItemId { get; set; }

        public bool AllowCustomization { get; set; }
        public bool AllowMdiChildButtons { get; set; } = true;
        public bool AllowMinimizeRibbon { get; set; } = true;
        public bool ShowQatLocationSelector { get; set; } = true;
        public bool ShowToolbarCustomizeItem { get; set; } = true;
        /// <summary>
        /// This stub shows no application button, whatever ShowApplicationButton and
        /// ApplicationButtonImageOptions say, unlike DevExpress, where the ribbon shows an
        /// application button by default.
        /// </summary>
        public DefaultBoolean ShowApplicationButton { get; set; }
        public DefaultBoolean ShowDisplayOptionsMenuButton { get; set; }
        public DefaultBoolean ShowExpandCollapseButton { get; set; }
        public DefaultBoolean ShowMoreCommandsButton { get; set; }
        public DefaultBoolean ShowPageHeadersInFormCaption { get; set; }
        /// <summary>
        /// Only Hidden has an effect in this stub: otherwise the quick access toolbar links sit at
        /// the right end of the page header strip, unlike DevExpress, which shows the quick access
        /// toolbar in the form caption or below the ribbon, as this value says.
        /// </summary>
        public RibbonQuickAccessToolbarLocation ToolbarLocation { get; set; }

        public ShowPageHeadersMode ShowPageHeadersMode
        {
            get => _showPageHeadersMode;
            set { _showPageHeadersMode = value; Rebuild(); }
        }

        /// <summary>Whether only the page headers are shown.</summary>
        public bool Minimized
        {
            get => _minimized;
            set { _minimized = value; Rebuild(); }
        }

        /// <summary>The page whose groups are shown; the first shown page when none is chosen.</summary>
        internal RibbonPage SelectedPage
        {
            // SelectedPage is internal in this stub, unlike DevExpress, where it is public.
            get => _selectedPage != null && _selectedPage.Ribbon == this && _selectedPage.Visible ? _selectedPage : Pages.FirstOrDefault(p => p.Visible);
            set
            {
                if (_selectedPage == value) return;
                _selectedPage = value;
                Rebuild();
            }
        }

        public void BeginInit() => _initCount++;

        public void EndInit()
        {
            if (_initCount > 0 && --_initCount == 0) Rebuild();
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            AttachForm();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            AttachForm();
        }

        private void AttachForm()
        {
            var form = FindForm();
            if (form != null) Manager.Form = form;
        }

        /// <summary>Shows the page headers and the selected page's groups anew.</summary>
        internal void Rebuild()
        {
            if (_initCount > 0 || _header == null) return;
            SuspendLayout();
            try
            {
                BuildHeader();
                BuildGroups();
            }
            finally
            {
                ResumeLayout(true);
            }
        }

        private void BuildHeader()
        {
            _header.SuspendLayout();
            _header.Items.Clear();
            var pages = Pages.Where(p => p.Visible).ToList();
            var showHeaders = ShowPageHeadersMode != ShowPageHeadersMode.Hide
                              && (ShowPageHeadersMode != ShowPageHeadersMode.ShowOnMultiplePages || pages.Count > 1);
            var selected = SelectedPage;
            if (showHeaders)
                foreach (var page in pages)
                {
                    var tab = new ToolStripButton(page.Text) { Checked = page == selected, Tag = page };
                    tab.Click += (s, e) =>
                    {
                        // In this stub a single click on the selected page's header minimizes or
                        // restores the ribbon, unlike DevExpress, where a double click on a page
                        // header does that.
                        if (SelectedPage == page && AllowMinimizeRibbon) Minimized = !Minimized;
                        else SelectedPage = page;
                    };
                    _header.Items.Add(tab);
                }
            var right = CaptionBarItemLinks.Concat(ToolbarLocation == RibbonQuickAccessToolbarLocation.Hidden ? Enumerable.Empty<BarItemLink>() : Toolbar.ItemLinks).ToList();
            for (int i = right.Count - 1; i >= 0; i--)
            {
                var entry = right[i].CreateEntry(false);
                entry.Alignment = ToolStripItemAlignment.Right;
                _header.Items.Add(entry);
            }
            _header.Visible = _header.Items.Count > 0;
            _header.ResumeLayout(true);
        }

        private void BuildGroups()
        {
            _groupsPanel.SuspendLayout();
            foreach (Control c in _groupsPanel.Controls.Cast<Control>().ToList()) c.Dispose();
            _groupsPanel.Controls.Clear();
            var page = SelectedPage;
            if (page != null)
                foreach (var group in page.Groups.Where(g => g.Visible))
                    _groupsPanel.Controls.Add(CreateGroupPanel(group));
            _groupsPanel.ResumeLayout(true);
            FitHeight();
        }

        /// <summary>
        /// Sizes the ribbon to its header and its tallest group (and the scroll bar of groups wider than the ribbon);
        /// again when it is resized (by its form's scaling too) and when a group's tool strip lays out anew.
        /// </summary>
        private void FitHeight()
        {
            var groups = _groupsPanel.Controls.Cast<Control>().ToList();
            var groupsHeight = groups.Count == 0 ? 0
                : groups.Max(c => c.Height) + _groupsPanel.Padding.Vertical + 4
                  + (groups.Sum(c => c.Width + c.Margin.Horizontal) + _groupsPanel.Padding.Horizontal > Width ? SystemInformation.HorizontalScrollBarHeight : 0);
            var showGroups = !Minimized && groupsHeight > 0;
            _groupsPanel.Visible = showGroups;
            // Not _header.Visible, which reads false while the ribbon's page or form is hidden.
            Height = (_header.Items.Count > 0 ? _header.GetPreferredSize(Size.Empty).Height : 0) + (showGroups ? groupsHeight : 0);
        }

        /// <summary>The ribbon sizes its groups itself: the scaling of its form or page leaves them as they are.</summary>
        protected override bool ScaleChildren => false;

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (_header != null) FitHeight();
        }

        private static Control CreateGroupPanel(RibbonPageGroup group)
        {
            var panel = new Panel { Margin = new Padding(0, 0, 4, 0), Enabled = group.Enabled };
            var strip = new ToolStrip
            {
                GripStyle = ToolStripGripStyle.Hidden, RenderMode = ToolStripRenderMode.System, Dock = DockStyle.Top,
                CanOverflow = false, LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow
            };
            foreach (var link in group.ItemLinks)
            {
                if (link.BeginGroup && strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                strip.Items.Add(link.CreateEntry(false));
            }
            var caption = new Panel { Dock = DockStyle.Bottom, Height = 16 };
            var label = new Label { Text = group.Text, Dock = DockStyle.Fill, ForeColor = SystemColors.GrayText, TextAlign = ContentAlignment.MiddleCenter, AutoEllipsis = true };
            caption.Controls.Add(label);
            var captionWidth = TextRenderer.MeasureText(group.Text, label.Font).Width + 8;
            if (group.HasCaptionButton)
            {
                var button = new Button { Text = "...", Width = 20, Dock = DockStyle.Right, FlatStyle = FlatStyle.Popup, TabStop = false, Padding = Padding.Empty, Font = new Font(label.Font.FontFamily, 6f) };
                button.Click += (s, e) => group.RaiseCaptionButtonClick();
                caption.Controls.Add(button);
                captionWidth += button.Width;
            }
            panel.Controls.Add(strip);
            panel.Controls.Add(caption);
            void Fit()
            {
                var size = strip.GetPreferredSize(Size.Empty);
                var width = Math.Max(captionWidth, strip.Items.Cast<ToolStripItem>().Where(i => i.Available).Sum(i => i.Width + i.Margin.Horizontal) + strip.Padding.Horizontal + 4);
                panel.Size = new Size(width + 1, size.Height + caption.Height + 2);
            }
            Fit();
            strip.LayoutCompleted += (s, e) =>
            {
                var before = panel.Size;
                Fit();
                if (panel.Size == before) return;
                panel.Parent?.PerformLayout();
                group.Page?.Ribbon?.FitHeight();
            };
            panel.Paint += (s, e) => e.Graphics.DrawLine(SystemPens.ControlDark, panel.Width - 1, 2, panel.Width - 1, panel.Height - 2);
            group.Panel = panel;
            return panel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Manager.Form = null;
            base.Dispose(disposing);
        }
    }

    /// <summary>A status bar of item links; links aligned right sit at its right end.</summary>
    public class RibbonStatusBar : StatusStrip
    {
        public RibbonStatusBar()
        {
            ItemLinks = new BarItemLinkCollection(this, Rebuild);
            SizingGrip = false;
            LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
        }

        public BarItemLinkCollection ItemLinks { get; }

        /// <summary>The ribbon whose items the bar shows.</summary>
        public RibbonControl Ribbon { get; set; }

        private void Rebuild()
        {
            SuspendLayout();
            Items.Clear();
            foreach (var link in ItemLinks)
            {
                if (link.BeginGroup && Items.Count > 0) Items.Add(new ToolStripSeparator { Alignment = link.Item.Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left });
                Items.Add(link.CreateEntry(false));
            }
            ResumeLayout(true);
        }
    }
}
