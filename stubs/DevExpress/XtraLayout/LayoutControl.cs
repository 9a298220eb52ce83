// Stand-in for the DevExpress WinForms suite (not the real library): the layout control on a
// System.Windows.Forms.Panel. It places each visible item's control at the item's place (scaled
// from the root group's size to the control's size) and paints the items' captions; hidden items'
// controls are not shown.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout
{
    public class OptionsCustomizationForm
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
        public bool ShowPropertyGrid { get; set; }
    }

    public class HiddenItemsCollection : Collection<BaseLayoutItem>
    {
        private readonly LayoutControl _owner;

        internal HiddenItemsCollection(LayoutControl owner) { _owner = owner; }

        public void AddRange(BaseLayoutItem[] items)
        {
            foreach (var item in items) Add(item);
        }

        protected override void InsertItem(int index, BaseLayoutItem item)
        {
            if (Contains(item)) return;
            item.ParentGroup?.Items.Remove(item);
            base.InsertItem(index, item);
            item.Attach(_owner);
            _owner.OnItemChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _owner.OnItemChanged();
        }
    }

    public class ReadOnlyItemCollection : ReadOnlyCollection<BaseLayoutItem>
    {
        internal ReadOnlyItemCollection(IList<BaseLayoutItem> items) : base(items) { }

        public BaseLayoutItem FindByName(string name) => this.FirstOrDefault(i => i.Name == name);
    }

    public class LayoutControl : Panel, ISupportInitialize, IStyleController
    {
        private const int ItemPadding = 2;
        private const int CaptionGap = 4;
        private LayoutControlGroup _root;
        private int _lockCount;
        private bool _arranging;
        private readonly List<Tuple<Rectangle, string, ContentAlignment, Font>> _captions = new List<Tuple<Rectangle, string, ContentAlignment, Font>>();

        public LayoutControl()
        {
            HiddenItems = new HiddenItemsCollection(this);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            Root = new LayoutControlGroup { Name = "Root", GroupBordersVisible = false, TextVisible = false };
        }

        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
        public HiddenItemsCollection HiddenItems { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// Only stored in this stub and read nowhere, whereas the real control uses it to decide
        /// whether end users may customize the layout at runtime.
        /// </summary>
        public bool AllowCustomization { get; set; }

        public LayoutControlGroup Root
        {
            get => _root;
            set
            {
                _root = value ?? new LayoutControlGroup { Name = "Root", GroupBordersVisible = false, TextVisible = false };
                _root.ParentGroup = null;
                _root.Attach(this);
                OnItemChanged();
            }
        }

        /// <summary>Every item: the root group, the items under it and the hidden items.</summary>
        public ReadOnlyItemCollection Items => new ReadOnlyItemCollection(_root.Flatten().Concat(HiddenItems).ToList());

        public bool IsUpdateLocked => _lockCount > 0;

        public void BeginUpdate() => _lockCount++;

        public void EndUpdate()
        {
            if (_lockCount > 0 && --_lockCount == 0) OnItemChanged();
        }

        public void BeginInit() => _lockCount++;

        public void EndInit() => EndUpdate();

        internal void OnItemChanged()
        {
            if (_lockCount > 0) return;
            PerformLayout();
            Invalidate();
        }

        public LayoutControlItem GetItemByControl(Control control)
            => Items.OfType<LayoutControlItem>().FirstOrDefault(i => i.Control == control);

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (_lockCount > 0 || _root == null || _arranging) return;
            _arranging = true;
            try { ArrangeItems(); }
            finally { _arranging = false; }
        }

        private void ArrangeItems()
        {
            _captions.Clear();
            var client = DisplayRectangle;
            var rootSize = _root.Size;
            double fx = rootSize.Width > 0 && client.Width > 0 ? (double)client.Width / rootSize.Width : 1;
            double fy = rootSize.Height > 0 && client.Height > 0 ? Math.Max(1.0, (double)client.Height / rootSize.Height) : 1;
            var shown = new HashSet<Control>();
            Place(_root, new Point(client.Left - (int)(_root.Location.X * fx), client.Top - (int)(_root.Location.Y * fy)), fx, fy, shown);
            foreach (var item in Items.OfType<LayoutControlItem>())
                if (item.Control != null && !shown.Contains(item.Control) && item.Control.Parent == this)
                    item.Control.Visible = false;
        }

        private void Place(LayoutControlGroup group, Point origin, double fx, double fy, HashSet<Control> shown)
        {
            var groupRect = Scale(group.Bounds, origin, fx, fy);
            if (group.ParentGroup != null && group.IsVisible && group.CaptionHeight > 0)
                _captions.Add(Tuple.Create(new Rectangle(groupRect.X + ItemPadding, groupRect.Y, groupRect.Width, group.CaptionHeight), group.Text, ContentAlignment.MiddleLeft, Font));
            var inner = new Point(groupRect.X, groupRect.Y + group.CaptionHeight);
            if (group.ParentGroup == null) inner = groupRect.Location;
            foreach (var item in group.Items)
            {
                if (!item.IsVisible) continue;
                if (item is LayoutControlGroup child)
                {
                    Place(child, inner, fx, fy, shown);
                    continue;
                }
                var rect = Scale(item.Bounds, inner, fx, fy);
                rect.Inflate(-ItemPadding, -ItemPadding);
                if (item is LayoutControlItem lci)
                {
                    var controlRect = CaptionAndControl(lci, rect);
                    if (lci.Control != null && lci.Control.Parent == this)
                    {
                        lci.Control.Bounds = controlRect;
                        lci.Control.Visible = true;
                        shown.Add(lci.Control);
                    }
                }
                else if (item is SimpleLabelItem && !string.IsNullOrEmpty(item.Text))
                {
                    _captions.Add(Tuple.Create(rect, item.Text, ContentAlignment.MiddleLeft, CaptionFont(item)));
                }
            }
        }

        private Font CaptionFont(BaseLayoutItem item) => item.AppearanceItemCaption.Options.UseFont ? item.AppearanceItemCaption.Font : Font;

        private static Rectangle Scale(Rectangle r, Point origin, double fx, double fy)
            => new Rectangle(origin.X + (int)Math.Round(r.X * fx), origin.Y + (int)Math.Round(r.Y * fy),
                (int)Math.Round(r.Width * fx), (int)Math.Round(r.Height * fy));

        /// <summary>Splits the item's place into its caption (remembered for painting) and its control's bounds.</summary>
        private Rectangle CaptionAndControl(LayoutControlItem item, Rectangle rect)
        {
            if (!item.TextVisible || string.IsNullOrEmpty(item.Text)) return rect;
            var font = CaptionFont(item);
            var measured = TextRenderer.MeasureText(item.Text, font);
            int width = item.TextSize.Width > 0 ? item.TextSize.Width : measured.Width;
            int height = item.TextSize.Height > 0 ? item.TextSize.Height : measured.Height;
            switch (item.TextLocation)
            {
                case Locations.Top:
                    _captions.Add(Tuple.Create(new Rectangle(rect.X, rect.Y, rect.Width, height), item.Text, ContentAlignment.TopLeft, font));
                    return new Rectangle(rect.X, rect.Y + height + CaptionGap / 2, rect.Width, Math.Max(0, rect.Height - height - CaptionGap / 2));
                case Locations.Bottom:
                    _captions.Add(Tuple.Create(new Rectangle(rect.X, rect.Bottom - height, rect.Width, height), item.Text, ContentAlignment.BottomLeft, font));
                    return new Rectangle(rect.X, rect.Y, rect.Width, Math.Max(0, rect.Height - height - CaptionGap / 2));
                case Locations.Right:
                    _captions.Add(Tuple.Create(new Rectangle(rect.Right - width, rect.Y, width, rect.Height), item.Text, ContentAlignment.MiddleLeft, font));
                    return new Rectangle(rect.X, rect.Y, Math.Max(0, rect.Width - width - CaptionGap), rect.Height);
                default:
                    _captions.Add(Tuple.Create(new Rectangle(rect.X, rect.Y, width, rect.Height), item.Text, ContentAlignment.MiddleLeft, font));
                    return new Rectangle(rect.X + width + CaptionGap, rect.Y, Math.Max(0, rect.Width - width - CaptionGap), rect.Height);
            }
        }

        /// <summary>
        /// Only item and group caption text is painted here; the group borders that the real
        /// control draws for groups with GroupBordersVisible set are not drawn by this stub.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (var caption in _captions)
            {
                var flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix
                    | (caption.Item3 == ContentAlignment.TopLeft ? TextFormatFlags.Top : caption.Item3 == ContentAlignment.BottomLeft ? TextFormatFlags.Bottom : TextFormatFlags.VerticalCenter);
                TextRenderer.DrawText(e.Graphics, caption.Item2, caption.Item4, caption.Item1, ForeColor, flags);
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            OnItemChanged();
        }
    }
}
