// Stand-in for the DevExpress WinForms suite (not the real library): the bar manager, which owns bar
// items and clicks them when their shortcut keys are pressed in its form, and the popup menu, whose
// links show as a System.Windows.Forms context menu or drop-down.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;

namespace DevExpress.XtraBars
{
    public class BarManagerItemCollection : Collection<BarItem>
    {
        private readonly BarManager _manager;

        internal BarManagerItemCollection(BarManager manager) { _manager = manager; }

        public void AddRange(BarItem[] items)
        {
            foreach (var item in items) Add(item);
        }

        protected override void InsertItem(int index, BarItem item)
        {
            if (item == null || Contains(item)) return;
            item.Manager?.Items.Remove(item);
            base.InsertItem(index, item);
            item.Manager = _manager;
        }

        protected override void RemoveItem(int index)
        {
            if (this[index].Manager == _manager) this[index].Manager = null;
            base.RemoveItem(index);
        }
    }

    public class BarManager : Component, ISupportInitialize, IDXMenuManager
    {
        private Control _form;

        public BarManager() { Items = new BarManagerItemCollection(this); }

        public BarManager(IContainer container) : this() { container?.Add(this); }

        public BarManagerItemCollection Items { get; }

        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();

        public DockManager DockManager { get; set; }

        public int MaxItemId { get; set; }

        /// <summary>The form whose key presses click the items that have them as shortcut.</summary>
        public Control Form
        {
            get => _form;
            set
            {
                if (_form == value) return;
                if (_form is Form old) ShortcutDispatcher.Detach(old, this);
                _form = value;
                if (value is Form form) ShortcutDispatcher.Attach(form, this);
            }
        }

        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, whereas the real BarManager holds off
        /// building its bars and item links until EndInit.
        /// </summary>
        public void BeginInit() { }

        public void EndInit() { }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Form = null;
            base.Dispose(disposing);
        }
    }

    /// <summary>Clicks the item whose shortcut was pressed in a form: an item with a shown link first.</summary>
    internal static class ShortcutDispatcher
    {
        private static readonly ConditionalWeakTable<Form, List<BarManager>> Managers = new ConditionalWeakTable<Form, List<BarManager>>();

        public static void Attach(Form form, BarManager manager)
        {
            if (!Managers.TryGetValue(form, out var list))
            {
                list = new List<BarManager>();
                Managers.Add(form, list);
                form.KeyPreview = true;
                form.KeyDown += (s, e) => OnKeyDown(list, e);
            }
            if (!list.Contains(manager)) list.Add(manager);
        }

        public static void Detach(Form form, BarManager manager)
        {
            if (Managers.TryGetValue(form, out var list)) list.Remove(manager);
        }

        private static void OnKeyDown(List<BarManager> managers, KeyEventArgs e)
        {
            if (e.KeyData == Keys.None) return;
            var items = managers.ToList().SelectMany(m => m.Items.ToList())
                .Where(i => i.ItemShortcut != null && i.ItemShortcut.Key == e.KeyData && i.Enabled && i.Visibility != BarItemVisibility.Never)
                .ToList();
            if (items.Count == 0) return;
            var item = items.FirstOrDefault(i => i.GetVisibleLinks().Count > 0) ?? items[0];
            e.Handled = true;
            e.SuppressKeyPress = true;
            item.PerformClick();
        }
    }

    /// <summary>The place a bar manager docks its bars; the stand-in shows no bars in it.</summary>
    public class BarDockControl : Control
    {
        public BarDockControl()
        {
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
        }

        public BarManager Manager { get; set; }
    }

    /// <summary>A menu of item links, shown as a button's drop-down.</summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        private int _initCount;

        public PopupMenu() { ItemLinks = new BarItemLinkCollection(this, null); }

        public PopupMenu(IContainer container) : this() { container?.Add(this); }

        public string Name { get; set; } = string.Empty;

        public BarItemLinkCollection ItemLinks { get; }

        /// <summary>The designer's list of links; EndInit links them.</summary>
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();

        public BarManager Manager { get; set; }

        public RibbonControl Ribbon { get; set; }

        public void BeginInit() => _initCount++;

        public void EndInit()
        {
            if (_initCount > 0 && --_initCount > 0) return;
            foreach (var info in LinksPersistInfo) ItemLinks.Add(info.Item, info.BeginGroup);
            LinksPersistInfo.Clear();
        }

        internal void FillItems(ToolStripItemCollection entries)
        {
            entries.Clear();
            AddEntries(entries, ItemLinks);
        }

        internal static void AddEntries(ToolStripItemCollection entries, IEnumerable<BarItemLink> links)
        {
            foreach (var link in links)
            {
                if (link.BeginGroup && entries.Count > 0) entries.Add(new ToolStripSeparator());
                entries.Add(link.CreateEntry(true));
            }
        }

        /// <summary>A drop-down that shows the links anew each time it opens.</summary>
        internal ToolStripDropDownMenu CreateDropDown()
        {
            var dropDown = new ToolStripDropDownMenu();
            dropDown.Opening += (s, e) =>
            {
                FillItems(dropDown.Items);
                e.Cancel = dropDown.Items.Count == 0;
            };
            dropDown.Items.Add(new ToolStripMenuItem());
            return dropDown;
        }
    }

    public class BarAndDockingControllerProperties
    {
        public bool ScaleIcons { get; set; }
        public int DefaultSimplifiedRibbonGlyphSize { get; set; }
    }

    public class BarAndDockingController : Component, ISupportInitialize
    {
        public BarAndDockingControllerProperties PropertiesBar { get; } = new BarAndDockingControllerProperties();
        public BarAndDockingControllerProperties PropertiesRibbon { get; } = new BarAndDockingControllerProperties();

        public void BeginInit() { }

        public void EndInit() { }
    }

    /// <summary>Look settings of all bars and dock panels; the stand-in keeps them as plain values.</summary>
    public class DefaultBarAndDockingController : Component
    {
        public DefaultBarAndDockingController() { }

        public DefaultBarAndDockingController(IContainer container) : this() { container?.Add(this); }

        public BarAndDockingController Controller { get; } = new BarAndDockingController();
    }
}
