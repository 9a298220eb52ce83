// Stand-in for the DevExpress WinForms suite (not the real library): the items of a layout control.
// An item has a place (Location, Size) in its group; a LayoutControlItem shows its Control there,
// with its Text as a caption beside it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }

    public enum LayoutType { Vertical, Horizontal }

    /// <summary>Space inside a layout group, in pixels.</summary>
    public class Padding
    {
        public Padding() { }

        public Padding(int all) : this(all, all, all, all) { }

        public Padding(int left, int right, int top, int bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }

        public static implicit operator Padding(System.Windows.Forms.Padding p) => new Padding(p.Left, p.Right, p.Top, p.Bottom);
    }
}

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }

    public enum TextAlignModeItem { UseParentOptions, AutoSize, CustomSize }

    public class OptionsTableLayoutItem
    {
        public int ColumnIndex { get; set; }
        public int RowIndex { get; set; }
        public int ColumnSpan { get; set; } = 1;
        public int RowSpan { get; set; } = 1;
    }

    [ToolboxItem(false)]
    public abstract class BaseLayoutItem : Component, ISupportInitialize
    {
        private Point _location;
        private Size _size;
        private LayoutVisibility _visibility;
        private string _text = string.Empty;
        private bool _textVisible = true;
        internal LayoutControlGroup ParentGroup;
        internal LayoutControl OwnerControl;

        public event EventHandler TextChanged;

        public string Name { get; set; }
        public string CustomizationFormText { get; set; }
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool AllowHotTrack { get; set; }
        /// <summary>
        /// MinSize, MaxSize and SizeConstraintsType are only stored in this stub. In DevExpress, a
        /// Custom SizeConstraintsType keeps the item's size between MinSize and MaxSize.
        /// </summary>
        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public Size TextSize { get; set; }
        public Locations TextLocation { get; set; }
        public TextAlignModeItem TextAlignMode { get; set; }
        public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();
        public object Tag { get; set; }

        public LayoutControlGroup Parent => ParentGroup;
        public LayoutControl Owner => OwnerControl;

        public Point Location { get => _location; set { _location = value; Changed(); } }
        public Size Size { get => _size; set { _size = value; Changed(); } }
        public int Width { get => _size.Width; set => Size = new Size(value, _size.Height); }
        public int Height { get => _size.Height; set => Size = new Size(_size.Width, value); }
        public Rectangle Bounds => new Rectangle(_location, _size);

        public LayoutVisibility Visibility
        {
            get => _visibility;
            set { _visibility = value; Changed(); }
        }

        /// <summary>Whether the item is shown: its own and its groups' Visibility allow it and it is not a hidden item.</summary>
        public bool IsVisible
            => (_visibility == LayoutVisibility.Always || _visibility == LayoutVisibility.OnlyInRuntime)
               && (ParentGroup == null ? OwnerControl != null && OwnerControl.Root == this : ParentGroup.IsVisible);

        public virtual string Text
        {
            get => _text;
            set
            {
                if (_text == value) return;
                _text = value ?? string.Empty;
                TextChanged?.Invoke(this, EventArgs.Empty);
                Changed();
            }
        }

        public bool TextVisible { get => _textVisible; set { _textVisible = value; Changed(); } }

        internal virtual void Attach(LayoutControl owner) => OwnerControl = owner;

        public void BeginInit() { }

        public void EndInit() { }

        protected void Changed() => OwnerControl?.OnItemChanged();

        public void HideToCustomization() => OwnerControl?.HiddenItems.Add(this);

        /// <summary>
        /// This stub ignores baseItem and insertType and re-adds the item at the end of its former
        /// group. DevExpress places it next to baseItem, on the side that insertType gives.
        /// </summary>
        public void RestoreFromCustomization(BaseLayoutItem baseItem, object insertType) => ParentGroup?.Items.Add(this);
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        private Control _control;
        private bool _enabled = true;

        public LayoutControlItem() { }

        public LayoutControlItem(LayoutControl owner, Control control)
        {
            owner?.Root.Items.Add(this);
            Control = control;
        }

        public OptionsTableLayoutItem OptionsTableLayoutItem { get; } = new OptionsTableLayoutItem();

        /// <summary>The control the item shows; it joins the layout control's controls.</summary>
        public Control Control
        {
            get => _control;
            set
            {
                if (_control == value) return;
                _control = value;
                if (_control != null)
                {
                    _control.Enabled = _enabled;
                    if (OwnerControl != null && _control.Parent != OwnerControl) OwnerControl.Controls.Add(_control);
                }
                Changed();
            }
        }

        public bool Enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                if (_control != null) _control.Enabled = value;
            }
        }

        internal override void Attach(LayoutControl owner)
        {
            base.Attach(owner);
            if (owner != null && _control != null && _control.Parent != owner) owner.Controls.Add(_control);
        }
    }

    public class EmptySpaceItem : BaseLayoutItem
    {
        public EmptySpaceItem() { TextVisible = false; }
    }

    public class SimpleLabelItem : BaseLayoutItem { }

    public class SimpleSeparator : BaseLayoutItem
    {
        public SimpleSeparator() { TextVisible = false; }
    }

    /// <summary>The items of a group; each added item belongs to the group and to its layout control.</summary>
    public class LayoutGroupItemCollection : Collection<BaseLayoutItem>
    {
        private readonly LayoutControlGroup _group;

        internal LayoutGroupItemCollection(LayoutControlGroup group) { _group = group; }

        public void AddRange(BaseLayoutItem[] items)
        {
            foreach (var item in items) Add(item);
        }

        protected override void InsertItem(int index, BaseLayoutItem item)
        {
            item.ParentGroup?.Items.Remove(item);
            item.OwnerControl?.HiddenItems.Remove(item);
            base.InsertItem(index, item);
            item.ParentGroup = _group;
            item.Attach(_group.OwnerControl);
            _group.OwnerControl?.OnItemChanged();
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            item.ParentGroup = null;
            _group.OwnerControl?.OnItemChanged();
        }

        protected override void ClearItems()
        {
            foreach (var item in this) item.ParentGroup = null;
            base.ClearItems();
            _group.OwnerControl?.OnItemChanged();
        }
    }

    public class LayoutControlGroup : BaseLayoutItem
    {
        public LayoutControlGroup()
        {
            Items = new LayoutGroupItemCollection(this);
        }

        public LayoutGroupItemCollection Items { get; }
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public bool GroupBordersVisible { get; set; } = true;
        public GroupStyle GroupStyle { get; set; }
        public Utils.Padding Padding { get; set; } = new Utils.Padding(2);
        public Utils.Padding Spacing { get; set; } = new Utils.Padding(0);
        public LayoutType DefaultLayoutType { get; set; }

        /// <summary>Height of the caption strip of a group with borders and a visible text.</summary>
        internal int CaptionHeight => GroupBordersVisible && TextVisible && !string.IsNullOrEmpty(Text) && ParentGroup != null ? 22 : 0;

        internal override void Attach(LayoutControl owner)
        {
            base.Attach(owner);
            foreach (var item in Items) item.Attach(owner);
        }

        public LayoutControlItem AddItem(string text, Control control)
        {
            var item = new LayoutControlItem { Text = text };
            Items.Add(item);
            item.Control = control;
            return item;
        }

        /// <summary>This group and every item under it.</summary>
        public IEnumerable<BaseLayoutItem> Flatten()
        {
            yield return this;
            foreach (var item in Items)
            {
                if (item is LayoutControlGroup group)
                    foreach (var inner in group.Flatten()) yield return inner;
                else
                    yield return item;
            }
        }
    }
}
