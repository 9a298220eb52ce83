// Stand-in for the DevExpress WinForms suite (not the real library): DevExpress.Utils.Menu, menu items
// that become System.Windows.Forms menu entries when a menu is shown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    /// <summary>A component that shows the menus of the controls it is set on (bar manager, ribbon).</summary>
    public interface IDXMenuManager { }

    public class DXMenuItem
    {
        public DXMenuItem() : this(string.Empty) { }

        public DXMenuItem(string caption) { Caption = caption; }

        public DXMenuItem(string caption, EventHandler click) : this(caption)
        {
            if (click != null) Click += click;
        }

        public DXMenuItem(string caption, EventHandler click, Image image) : this(caption, click) { Image = image; }

        public string Caption { get; set; }
        public bool BeginGroup { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public Shortcut Shortcut { get; set; } = Shortcut.None;
        public object Tag { get; set; }
        public Image Image { get; set; }

        public event EventHandler Click;

        /// <summary>Raises Click with this item as sender, as a click on its menu entry does.</summary>
        public void PerformClick()
        {
            if (Enabled) Click?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The System.Windows.Forms entry that shows this item and raises its Click.</summary>
        public virtual ToolStripItem CreateToolStripItem()
        {
            var item = new ToolStripMenuItem(Caption, Image) { Enabled = Enabled, Visible = Visible, Tag = this };
            if (Shortcut != Shortcut.None)
            {
                item.ShortcutKeys = (Keys)Shortcut;
                item.ShowShortcutKeys = true;
            }
            item.Click += (s, e) => PerformClick();
            return item;
        }
    }

    public class DXMenuCheckItem : DXMenuItem
    {
        public DXMenuCheckItem() { }

        public DXMenuCheckItem(string caption, bool check) : base(caption) { Checked = check; }

        public bool Checked { get; set; }

        public event EventHandler CheckedChanged;

        public override ToolStripItem CreateToolStripItem()
        {
            var item = (ToolStripMenuItem)base.CreateToolStripItem();
            item.Checked = Checked;
            item.Click += (s, e) => { Checked = !Checked; CheckedChanged?.Invoke(this, EventArgs.Empty); };
            return item;
        }
    }

    public class DXMenuItemCollection : IEnumerable<DXMenuItem>
    {
        private readonly List<DXMenuItem> _items = new List<DXMenuItem>();

        public int Count => _items.Count;
        public DXMenuItem this[int index] => _items[index];
        public DXMenuItem this[string caption] => _items.Find(i => i.Caption == caption);

        public int Add(DXMenuItem item) { _items.Add(item); return _items.Count - 1; }
        public void Insert(int index, DXMenuItem item) => _items.Insert(index, item);
        public void Remove(DXMenuItem item) => _items.Remove(item);
        public void RemoveAt(int index) => _items.RemoveAt(index);
        public void Clear() => _items.Clear();
        public bool Contains(DXMenuItem item) => _items.Contains(item);
        public IEnumerator<DXMenuItem> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
    }

    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem() { }

        public DXSubMenuItem(string caption) : base(caption) { }

        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();

        public override ToolStripItem CreateToolStripItem()
        {
            var item = new ToolStripMenuItem(Caption, Image) { Enabled = Enabled, Visible = Visible, Tag = this };
            AddEntries(item.DropDownItems);
            return item;
        }

        protected void AddEntries(ToolStripItemCollection entries)
        {
            foreach (var child in Items)
            {
                if (!child.Visible) continue;
                if (child.BeginGroup && entries.Count > 0) entries.Add(new ToolStripSeparator());
                entries.Add(child.CreateToolStripItem());
            }
        }
    }

    /// <summary>A menu of items shown as a context menu at a point of a control.</summary>
    public class DXPopupMenu : DXSubMenuItem
    {
        public DXPopupMenu() { }

        public DXPopupMenu(string caption) : base(caption) { }

        public ContextMenuStrip CreateContextMenu()
        {
            var strip = new ContextMenuStrip();
            AddEntries(strip.Items);
            strip.Closed += (s, e) => strip.BeginInvoke(new Action(strip.Dispose));
            return strip;
        }

        public void ShowPopup(Control control, Point location)
        {
            if (Items.Count == 0 || control == null) return;
            CreateContextMenu().Show(control, location);
        }
    }
}
