// Stand-in for the DevExpress WinForms suite (not the real library): bar items. An item is shown by
// each of its links (in a ribbon page group, a status bar, a popup menu) as a
// System.Windows.Forms tool strip entry; a click on it, or its shortcut key, raises ItemClick.
// Caption, Enabled, Visibility, Checked and the tool tip are kept up to date on every link.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }

    public enum BarButtonStyle { Default, Check, DropDown, CheckDropDown }

    public enum BarItemLinkAlignment { Default, Left, Right }

    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }

    /// <summary>A key combination that clicks an item.</summary>
    public class BarShortcut
    {
        public static readonly BarShortcut Empty = new BarShortcut(Keys.None);

        public BarShortcut(Keys key) { Key = key; }

        public Keys Key { get; }

        public bool IsExist => Key != Keys.None;

        public string DisplayString => IsExist ? new KeysConverter().ConvertToString(Key) : string.Empty;

        public override string ToString() => DisplayString;
    }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link)
        {
            Item = item;
            Link = link;
        }

        public BarItem Item { get; }
        public BarItemLink Link { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarItemImageOptions : ImageOptions
    {
        public Image LargeImage { get; set; }
    }

    public class BarItemAppearance
    {
        public AppearanceObject Normal { get; } = new AppearanceObject();
    }

    /// <summary>One place where an item is shown; LinkedObject is that place (a page group, a popup menu, a status bar).</summary>
    public class BarItemLink
    {
        internal BarItemLink(BarItem item, object linkedObject)
        {
            Item = item;
            LinkedObject = linkedObject;
        }

        public BarItem Item { get; }

        public object LinkedObject { get; }

        public bool BeginGroup { get; set; }

        /// <summary>Whether the link is on screen now.</summary>
        public bool Visible
        {
            get
            {
                if (Item.Visibility == BarItemVisibility.Never || !LinkVisible) return false;
                if (Item.ClickingLink == this) return true;
                var entry = ToolStripItem;
                return entry?.Owner != null && entry.Available && entry.Owner.Visible;
            }
        }

        /// <summary>The tool strip entry that shows the link, once its place is shown.</summary>
        internal ToolStripItem ToolStripItem { get; set; }

        internal bool InMenu { get; set; }

        internal bool LinkVisible { get; set; } = true;

        /// <summary>Creates the tool strip entry that shows the link in a bar or a menu.</summary>
        internal ToolStripItem CreateEntry(bool inMenu)
        {
            InMenu = inMenu;
            var entry = Item.CreateToolStripItem(this, inMenu);
            ToolStripItem = entry;
            Item.UpdateToolStripItem(entry, this);
            return entry;
        }

        internal void Update()
        {
            if (ToolStripItem != null) Item.UpdateToolStripItem(ToolStripItem, this);
        }
    }

    public class BarButtonItemLink : BarItemLink
    {
        internal BarButtonItemLink(BarButtonItem item, object linkedObject) : base(item, linkedObject) { }

        public new BarButtonItem Item => (BarButtonItem)base.Item;
    }

    /// <summary>The links of a place; adding an item links it there.</summary>
    public class BarItemLinkCollection : IEnumerable<BarItemLink>
    {
        private readonly List<BarItemLink> _links = new List<BarItemLink>();
        private readonly object _owner;
        private readonly Action _changed;

        internal BarItemLinkCollection(object owner, Action changed)
        {
            _owner = owner;
            _changed = changed;
        }

        internal BarItemLinkCollection(IEnumerable<BarItemLink> links) { _links.AddRange(links); }

        public int Count => _links.Count;

        public BarItemLink Add(BarItem item) => Add(item, false);

        public BarItemLink Add(BarItem item, bool beginGroup)
        {
            var link = item.CreateLink(_owner);
            link.BeginGroup = beginGroup;
            _links.Add(link);
            item.Links.Add(link);
            _changed?.Invoke();
            return link;
        }

        /// <summary>
        /// keyTip and dropDownKeyTip are ignored here, whereas DevExpress shows them as ribbon key
        /// tips for keyboard access. Only visible is applied, through LinkVisible.
        /// </summary>
        public BarItemLink Add(BarItem item, bool beginGroup, string keyTip, string dropDownKeyTip, bool visible)
        {
            var link = Add(item, beginGroup);
            link.LinkVisible = visible;
            return link;
        }

        public IEnumerator<BarItemLink> GetEnumerator() => _links.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _links.GetEnumerator();
    }

    /// <summary>A link written by the designer as persist info: the item and whether a group starts before it.</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public BarItem Item { get; }
        public bool BeginGroup { get; }
    }

    public class LinksInfo : List<LinkPersistInfo> { }

    [DesignTimeVisible(false), ToolboxItem(false)]
    public abstract class BarItem : Component
    {
        private string _caption = string.Empty;
        private bool _enabled = true;
        private BarItemVisibility _visibility;
        private SuperToolTip _superTip;

        protected BarItem()
        {
            ImageOptions.Changed += (s, e) => Changed();
        }

        public event ItemClickEventHandler ItemClick;
        public event ItemClickEventHandler ItemDoubleClick;

        public string Name { get; set; } = string.Empty;
        public int Id { get; set; } = -1;
        public bool CausesValidation { get; set; }
        public BarItemLinkAlignment Alignment { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public RibbonItemStyles RibbonStyle { get; set; } = RibbonItemStyles.All;
        public DefaultBoolean ShowItemShortcut { get; set; } = DefaultBoolean.Default;
        public BarShortcut ItemShortcut { get; set; } = BarShortcut.Empty;
        public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();
        public BarItemAppearance ItemAppearance { get; } = new BarItemAppearance();

        /// <summary>The manager (a bar manager or a ribbon's) whose form handles the item's shortcut.</summary>
        [Browsable(false)]
        public BarManager Manager { get; internal set; }

        public string Caption
        {
            get => _caption;
            set { _caption = value ?? string.Empty; Changed(); }
        }

        public bool Enabled
        {
            get => _enabled;
            set { _enabled = value; Changed(); }
        }

        public BarItemVisibility Visibility
        {
            get => _visibility;
            set { _visibility = value; Changed(); }
        }

        public SuperToolTip SuperTip
        {
            get => _superTip;
            set { _superTip = value; Changed(); }
        }

        internal List<BarItemLink> Links { get; } = new List<BarItemLink>();

        /// <summary>The link being clicked while ItemClick runs; it counts as shown.</summary>
        internal BarItemLink ClickingLink { get; private set; }

        public BarItemLinkCollection GetVisibleLinks() => new BarItemLinkCollection(Links.Where(l => l.Visible));

        internal virtual BarItemLink CreateLink(object linkedObject) => new BarItemLink(this, linkedObject);

        /// <summary>Raises ItemClick, as a click on the link does; nothing happens while the item is disabled.</summary>
        public void PerformClick() => PerformClick(Links.FirstOrDefault(l => l.Visible) ?? Links.FirstOrDefault());

        public void PerformClick(BarItemLink link)
        {
            if (!Enabled) return;
            var previous = ClickingLink;
            ClickingLink = link;
            try
            {
                OnClick(link);
            }
            finally
            {
                ClickingLink = previous;
            }
        }

        protected virtual void OnClick(BarItemLink link) => RaiseItemClick(link);

        protected void RaiseItemClick(BarItemLink link) => ItemClick?.Invoke((object)Manager ?? this, new ItemClickEventArgs(this, link));

        internal void PerformDoubleClick(BarItemLink link)
        {
            if (Enabled) ItemDoubleClick?.Invoke((object)Manager ?? this, new ItemClickEventArgs(this, link));
        }

        protected void Changed()
        {
            foreach (var link in Links.ToList()) link.Update();
        }

        /// <summary>The tool strip entry that shows a link in a bar (inMenu false) or a menu.</summary>
        internal virtual ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            ToolStripItem entry = inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
            entry.Click += (s, e) => PerformClick(link);
            entry.DoubleClickEnabled = true;
            entry.DoubleClick += (s, e) => PerformDoubleClick(link);
            return entry;
        }

        internal virtual void UpdateToolStripItem(ToolStripItem entry, BarItemLink link)
        {
            entry.Text = Caption;
            entry.Enabled = Enabled;
            // Only Never hides the entry, so an OnlyInCustomizing item shows at run time here.
            // DevExpress hides such an item except while bars are being customized.
            entry.Available = Visibility != BarItemVisibility.Never && link.LinkVisible;
            entry.Image = ImageOptions.Image ?? ImageOptions.LargeImage;
            entry.DisplayStyle = entry.Image == null || PaintStyle == BarItemPaintStyle.Caption ? ToolStripItemDisplayStyle.Text
                : RibbonStyle == RibbonItemStyles.SmallWithoutText || string.IsNullOrEmpty(Caption) ? ToolStripItemDisplayStyle.Image
                : ToolStripItemDisplayStyle.ImageAndText;
            if (!link.InMenu && entry.Image != null && RibbonStyle == RibbonItemStyles.All) entry.TextImageRelation = TextImageRelation.ImageAboveText;
            var tip = SuperTip?.ToString();
            if (ItemShortcut != null && ItemShortcut.IsExist && ShowItemShortcut != DefaultBoolean.False)
            {
                tip = string.IsNullOrEmpty(tip) ? Caption + " (" + ItemShortcut.DisplayString + ")" : tip + " (" + ItemShortcut.DisplayString + ")";
                if (entry is ToolStripMenuItem menuItem) menuItem.ShortcutKeyDisplayString = ItemShortcut.DisplayString;
            }
            entry.ToolTipText = tip;
            entry.Alignment = Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
            var appearance = ItemAppearance.Normal;
            if (!appearance.ForeColor.IsEmpty) entry.ForeColor = appearance.ForeColor;
            if (!appearance.BackColor.IsEmpty) entry.BackColor = appearance.BackColor;
            if (appearance.Options.UseFont) entry.Font = appearance.Font;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Manager?.Items.Remove(this);
            base.Dispose(disposing);
        }
    }

    public class BarButtonItem : BarItem
    {
        private BarButtonStyle _buttonStyle;
        private object _dropDownControl;

        public BarButtonStyle ButtonStyle
        {
            get => _buttonStyle;
            set { _buttonStyle = value; Changed(); }
        }

        /// <summary>The popup menu that the button's arrow opens.</summary>
        public object DropDownControl
        {
            get => _dropDownControl;
            set { _dropDownControl = value; Changed(); }
        }

        internal override BarItemLink CreateLink(object linkedObject) => new BarButtonItemLink(this, linkedObject);

        internal override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            if (inMenu && DropDownControl is PopupMenu menu)
            {
                var entry = new ToolStripMenuItem();
                menu.FillItems(entry.DropDownItems);
                entry.DropDownOpening += (s, e) => menu.FillItems(entry.DropDownItems);
                entry.Click += (s, e) => PerformClick(link);
                return entry;
            }
            if (!inMenu && DropDownControl is PopupMenu popup && ButtonStyle != BarButtonStyle.Default && ButtonStyle != BarButtonStyle.Check)
            {
                var split = new ToolStripSplitButton { DropDown = popup.CreateDropDown() };
                split.ButtonClick += (s, e) => PerformClick(link);
                return split;
            }
            return base.CreateToolStripItem(link, inMenu);
        }
    }

    /// <summary>An item with a checked state that a click toggles; CheckedChanged reports it.</summary>
    public class BarCheckItem : BarItem
    {
        private bool _checked;

        public event ItemClickEventHandler CheckedChanged;

        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value) return;
                _checked = value;
                Changed();
                CheckedChanged?.Invoke((object)Manager ?? this, new ItemClickEventArgs(this, ClickingLink));
            }
        }

        public bool BindableChecked
        {
            get => Checked;
            set => Checked = value;
        }

        protected override void OnClick(BarItemLink link)
        {
            Checked = !Checked;
            base.OnClick(link);
        }

        internal override void UpdateToolStripItem(ToolStripItem entry, BarItemLink link)
        {
            base.UpdateToolStripItem(entry, link);
            if (entry is ToolStripButton button) button.Checked = Checked;
            else if (entry is ToolStripMenuItem menuItem) menuItem.Checked = Checked;
        }
    }

    /// <summary>An on/off switch; a click toggles Checked.</summary>
    public class BarToggleSwitchItem : BarCheckItem
    {
        internal override void UpdateToolStripItem(ToolStripItem entry, BarItemLink link)
        {
            base.UpdateToolStripItem(entry, link);
            // The switch is not drawn as in DevExpress. It is shown as its caption prefixed with
            // one of two marker characters, picked by Checked.
            entry.Text = (Checked ? "\u25C9 " : "\u25CB ") + Caption;
        }
    }

    /// <summary>A text (with an optional image) in a bar or status bar.</summary>
    public class BarStaticItem : BarItem
    {
        public bool ShowImageInToolbar { get; set; } = true;

        internal override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            var label = link.LinkedObject is RibbonStatusBar ? new ToolStripStatusLabel() : new ToolStripLabel();
            label.Click += (s, e) => PerformClick(link);
            label.DoubleClickEnabled = true;
            label.DoubleClick += (s, e) => PerformDoubleClick(link);
            return label;
        }

        internal override void UpdateToolStripItem(ToolStripItem entry, BarItemLink link)
        {
            base.UpdateToolStripItem(entry, link);
            if (!ShowImageInToolbar && !link.InMenu) entry.DisplayStyle = ToolStripItemDisplayStyle.Text;
        }
    }

    /// <summary>A caption that heads a group of a menu.</summary>
    public class BarHeaderItem : BarItem
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        internal override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu) => new ToolStripLabel();

        internal override void UpdateToolStripItem(ToolStripItem entry, BarItemLink link)
        {
            base.UpdateToolStripItem(entry, link);
            entry.Font = Appearance.Options.UseFont ? Appearance.Font : new Font(entry.Font ?? Control.DefaultFont, FontStyle.Bold);
            if (!Appearance.ForeColor.IsEmpty) entry.ForeColor = Appearance.ForeColor;
        }
    }

    /// <summary>An editor (Edit creates it) in a bar; EditValue is the value of all its links' editors.</summary>
    public class BarEditItem : BarItem
    {
        private object _editValue;
        private RepositoryItem _edit;
        private bool _updating;

        public event EventHandler EditValueChanged;

        public RepositoryItem Edit
        {
            get => _edit;
            set { _edit = value; Changed(); }
        }

        public int EditWidth { get; set; } = 100;

        public object EditValue
        {
            get => _editValue;
            set
            {
                if (Equals(_editValue, value)) return;
                _editValue = value;
                _updating = true;
                try
                {
                    foreach (var link in Links)
                        if (FindEditor(link) is IEditValue editor) editor.EditValue = value;
                }
                finally
                {
                    _updating = false;
                }
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private static Control FindEditor(BarItemLink link)
            => (link.ToolStripItem as ToolStripControlHost)?.Control?.Controls.OfType<Control>().FirstOrDefault(c => c is IEditValue);

        internal override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            var panel = new FlowLayoutPanel { AutoSize = true, WrapContents = false, BackColor = Color.Transparent, Margin = Padding.Empty };
            var label = new Label { AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(2, 6, 2, 0) };
            panel.Controls.Add(label);
            var editor = (Edit ?? new RepositoryItemTextEdit()).CreateEditor();
            editor.Width = EditWidth;
            if (editor is IEditValue edit)
            {
                edit.EditValue = _editValue;
                edit.EditValueChanged += (s, e) =>
                {
                    if (!_updating) EditValue = edit.EditValue;
                };
            }
            panel.Controls.Add(editor);
            return new ToolStripControlHost(panel) { AutoSize = true };
        }

        internal override void UpdateToolStripItem(ToolStripItem entry, BarItemLink link)
        {
            entry.Enabled = Enabled;
            entry.Available = Visibility != BarItemVisibility.Never;
            entry.ToolTipText = SuperTip?.ToString();
            var panel = (entry as ToolStripControlHost)?.Control;
            if (panel == null) return;
            var label = panel.Controls.OfType<Label>().First();
            label.Text = Caption;
            label.Visible = !string.IsNullOrEmpty(Caption);
            var editor = FindEditor(link);
            if (editor != null) editor.Width = EditWidth;
        }
    }
}
