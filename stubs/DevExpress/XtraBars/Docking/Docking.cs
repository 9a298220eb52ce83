// Stand-in for the DevExpress WinForms suite (not the real library): dock panels. A dock panel is a
// side panel of its manager's form, docked left, right, top or bottom with a splitter to resize it;
// Visibility Visible shows it, Hidden removes it, AutoHide shows it as a narrow strip with its
// caption that opens the panel while the mouse is over it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;

namespace DevExpress.XtraBars.Docking
{
    public enum DockVisibility { Visible, Hidden, AutoHide }

    public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }

    public class VisibilityChangedEventArgs : EventArgs
    {
        public VisibilityChangedEventArgs(DockVisibility visibility) { Visibility = visibility; }

        public DockVisibility Visibility { get; }
    }

    public delegate void VisibilityChangedEventHandler(object sender, VisibilityChangedEventArgs e);

    /// <summary>
    /// These options are only stored in this stub: the caption is a plain label with no close,
    /// maximize or minimize buttons, and no docking code reads the Allow flags, unlike DevExpress,
    /// which shows those caption buttons and limits where a panel may dock by these flags.
    /// </summary>
    public class DockPanelOptions
    {
        public bool AllowDockAsTabbedDocument { get; set; } = true;
        public bool AllowDockBottom { get; set; } = true;
        public bool AllowDockFill { get; set; } = true;
        public bool AllowDockLeft { get; set; } = true;
        public bool AllowDockRight { get; set; } = true;
        public bool AllowDockTop { get; set; } = true;
        public bool AllowFloating { get; set; } = true;
        public bool FloatOnDblClick { get; set; } = true;
        public bool ShowCloseButton { get; set; } = true;
        public bool ShowMaximizeButton { get; set; } = true;
        public bool ShowMinimizeButton { get; set; } = true;
    }

    /// <summary>The client area of a dock panel.</summary>
    public class ControlContainer : Panel
    {
        public ControlContainer() { Dock = DockStyle.Fill; }
    }

    public class DockPanel : Panel
    {
        private const int StripWidth = 22;
        private readonly Label _caption;
        private DockingStyle _dock = DockingStyle.Left;
        private DockVisibility _visibility = DockVisibility.Visible;
        private Splitter _splitter;
        private Size _openSize;
        private bool _collapsed;
        private readonly Timer _autoHideTimer = new Timer { Interval = 700 };

        public DockPanel()
        {
            _caption = new Label
            {
                Dock = DockStyle.Top, Height = 20, TextAlign = ContentAlignment.MiddleLeft, BackColor = SystemColors.ControlDark,
                ForeColor = SystemColors.ControlLightLight, Padding = new Padding(4, 0, 0, 0), AutoEllipsis = true
            };
            _caption.Click += (s, e) => { if (_visibility == DockVisibility.AutoHide) SetCollapsed(!_collapsed); };
            _caption.MouseEnter += (s, e) => OnMouseEnter(e);
            Controls.Add(_caption);
            _autoHideTimer.Tick += (s, e) => CollapseIfLeft();
            base.Dock = DockStyle.Left;
        }

        public event VisibilityChangedEventHandler VisibilityChanged;

        public Guid ID { get; set; }

        internal DockManager DockManager { get; set; }

        public DockPanelOptions Options { get; } = new DockPanelOptions();

        /// <summary>
        /// The appearance is only stored in this stub and never applied to the panel, unlike
        /// DevExpress, which paints the panel with it.
        /// </summary>
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public bool AllowBorderColorBlending { get; set; }

        public Size OriginalSize { get; set; }

        public DockingStyle SavedDock { get; set; }

        public int SavedIndex { get; set; }

        public override string Text
        {
            get => base.Text;
            set
            {
                base.Text = value;
                _caption.Text = value;
            }
        }

        /// <summary>The side of the form the panel sits at.</summary>
        public new DockingStyle Dock
        {
            get => _dock;
            set
            {
                _dock = value;
                base.Dock = ToDockStyle(value);
                if (_splitter != null) _splitter.Dock = base.Dock;
                UpdateCaption();
            }
        }

        public DockVisibility Visibility
        {
            get => _visibility;
            set
            {
                if (_visibility == value) return;
                _visibility = value;
                ApplyVisibility();
                VisibilityChanged?.Invoke(this, new VisibilityChangedEventArgs(value));
            }
        }

        /// <summary>Hides the panel (an auto-hidden panel collapses to its strip).</summary>
        public new void Hide()
        {
            if (_visibility == DockVisibility.AutoHide) SetCollapsed(true);
            else Visibility = DockVisibility.Hidden;
        }

        private static DockStyle ToDockStyle(DockingStyle style)
        {
            switch (style)
            {
                case DockingStyle.Top: return DockStyle.Top;
                case DockingStyle.Bottom: return DockStyle.Bottom;
                case DockingStyle.Right: return DockStyle.Right;
                case DockingStyle.Fill: return DockStyle.Fill;
                case DockingStyle.Float: return DockStyle.None;
                default: return DockStyle.Left;
            }
        }

        private bool IsVertical => _dock == DockingStyle.Left || _dock == DockingStyle.Right;

        /// <summary>Puts the panel in its manager's form (or takes it out) as its visibility says.</summary>
        internal void ApplyVisibility()
        {
            var form = DockManager?.Form;
            // A panel docked Float is taken out of the form and not shown in this stub, unlike
            // DevExpress, which shows a floating panel in its own floating window.
            var shown = _visibility != DockVisibility.Hidden && _dock != DockingStyle.Float;
            if (form != null)
            {
                if (shown && Parent == null)
                {
                    form.Controls.Add(this);
                    form.Controls.SetChildIndex(this, DockManager.InsertIndex(form));
                }
                else if (!shown && Parent == form) form.Controls.Remove(this);
            }
            base.Visible = shown;
            EnsureSplitter();
            SetCollapsed(_visibility == DockVisibility.AutoHide);
        }

        private void EnsureSplitter()
        {
            var parent = Parent;
            var wanted = parent != null && base.Visible && _dock != DockingStyle.Fill && _dock != DockingStyle.Float;
            if (!wanted)
            {
                if (_splitter != null) _splitter.Visible = false;
                return;
            }
            if (_splitter == null)
            {
                _splitter = new Splitter { Dock = base.Dock, MinSize = StripWidth };
                _splitter.SplitterMoved += (s, e) => _openSize = Size;
            }
            if (_splitter.Parent != parent)
            {
                _splitter.Parent?.Controls.Remove(_splitter);
                parent.Controls.Add(_splitter);
                parent.Controls.SetChildIndex(_splitter, parent.Controls.GetChildIndex(this));
            }
            _splitter.Visible = !_collapsed;
        }

        /// <summary>An auto-hidden panel shows only its caption strip until it is opened.</summary>
        private void SetCollapsed(bool collapsed)
        {
            if (_collapsed == collapsed) return;
            if (collapsed)
            {
                _openSize = Size;
                if (IsVertical) Width = StripWidth;
                else Height = _caption.Height;
            }
            else if (!_openSize.IsEmpty)
            {
                if (IsVertical) Width = _openSize.Width;
                else Height = _openSize.Height;
            }
            _collapsed = collapsed;
            _autoHideTimer.Enabled = !collapsed && _visibility == DockVisibility.AutoHide;
            foreach (Control c in Controls)
                if (c != _caption) c.Visible = !collapsed;
            if (_splitter != null) _splitter.Visible = !collapsed && base.Visible;
            UpdateCaption();
        }

        private void UpdateCaption()
        {
            _caption.Dock = _collapsed && IsVertical ? DockStyle.Fill : DockStyle.Top;
            _caption.Text = _collapsed && IsVertical ? string.Join("\n", (Text ?? string.Empty).ToCharArray()) : Text;
        }

        private void CollapseIfLeft()
        {
            if (_visibility != DockVisibility.AutoHide || _collapsed || !IsHandleCreated) return;
            if (!RectangleToScreen(ClientRectangle).Contains(MousePosition) && !ContainsFocus) SetCollapsed(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _autoHideTimer.Dispose();
            base.Dispose(disposing);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control != _caption) _caption.SendToBack();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            if (_visibility == DockVisibility.AutoHide && _collapsed) SetCollapsed(false);
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            EnsureSplitter();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (_splitter != null) _splitter.Visible = Visible && !_collapsed && _dock != DockingStyle.Fill && _dock != DockingStyle.Float;
        }
    }

    public class DockPanelCollection : List<DockPanel>
    {
        private readonly DockManager _manager;

        internal DockPanelCollection(DockManager manager) { _manager = manager; }

        public new void AddRange(IEnumerable<DockPanel> panels)
        {
            foreach (var panel in panels) Add(panel);
        }

        public new void Add(DockPanel panel)
        {
            if (Contains(panel)) return;
            base.Add(panel);
            panel.DockManager = _manager;
        }
    }

    /// <summary>Keeps a form's dock panels: the root panels are shown, the hidden panels are added when they are shown.</summary>
    public class DockManager : Component, ISupportInitialize
    {
        private Control _form;

        public DockManager()
        {
            RootPanels = new DockPanelCollection(this);
            HiddenPanels = new DockPanelCollection(this);
        }

        public DockManager(IContainer container) : this() { container?.Add(this); }

        public Control Form
        {
            get => _form;
            set
            {
                _form = value;
                foreach (var panel in Panels) panel.ApplyVisibility();
            }
        }

        public DockPanelCollection RootPanels { get; }

        public DockPanelCollection HiddenPanels { get; }

        private IEnumerable<DockPanel> Panels => RootPanels.Concat(HiddenPanels).Distinct();

        public IDXMenuManager MenuManager { get; set; }

        /// <summary>Names of control types that stay in front of the dock panels.</summary>
        public List<string> TopZIndexControls { get; } = new List<string>();

        public void BeginInit() { }

        public void EndInit()
        {
            foreach (var panel in Panels) panel.ApplyVisibility();
        }

        public void ForceInitialize() => EndInit();

        /// <summary>Where a shown panel goes among the form's controls: docked after the ribbon, status bar and bar dock controls.</summary>
        internal int InsertIndex(Control form)
        {
            var index = form.Controls.Count - 1;
            foreach (Control c in form.Controls)
                if (c is Ribbon.RibbonControl || c is Ribbon.RibbonStatusBar || c is BarDockControl
                    || TopZIndexControls.Contains(c.GetType().FullName))
                    index = Math.Min(index, form.Controls.GetChildIndex(c));
            return Math.Max(0, index);
        }
    }
}
