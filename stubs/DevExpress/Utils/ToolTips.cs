// Stand-in for the DevExpress WinForms suite (not the real library): tool tips of DevExpress.Utils,
// shown through a System.Windows.Forms.ToolTip.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class ToolTipItem
    {
        public string Text { get; set; }
        public int LeftIndent { get; set; }
        public Image Image { get; set; }
    }

    public class ToolTipTitleItem : ToolTipItem { }

    public class ToolTipSeparatorItem : ToolTipItem { }

    public class ToolTipItemCollection : IEnumerable<ToolTipItem>
    {
        private readonly List<ToolTipItem> _items = new List<ToolTipItem>();

        public int Count => _items.Count;
        public ToolTipItem this[int index] => _items[index];
        public ToolTipItem Add(ToolTipItem item) { _items.Add(item); return item; }
        public ToolTipItem Add(string text) => Add(new ToolTipItem { Text = text });
        public void Clear() => _items.Clear();
        public IEnumerator<ToolTipItem> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
    }

    [Serializable]
    public class SuperToolTip
    {
        [NonSerialized] private ToolTipItemCollection _items;

        public ToolTipItemCollection Items => _items ?? (_items = new ToolTipItemCollection());

        /// <summary>The items' texts, one a line, as a plain tool tip shows them.</summary>
        public override string ToString()
            => string.Join(Environment.NewLine, Items.Where(i => !string.IsNullOrEmpty(i.Text)).Select(i => i.Text));
    }

    public class ToolTipControlInfo
    {
        public ToolTipControlInfo() { }

        public ToolTipControlInfo(object obj, string text)
        {
            Object = obj;
            Text = text;
        }

        public ToolTipControlInfo(object obj, string text, string title) : this(obj, text) { Title = title; }

        public object Object { get; set; }
        public string Text { get; set; }
        public string Title { get; set; }
        public SuperToolTip SuperTip { get; set; }
    }

    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control control, object selectedObject, ToolTipControlInfo info, Point controlMousePosition)
        {
            SelectedControl = control;
            SelectedObject = selectedObject;
            Info = info;
            ControlMousePosition = controlMousePosition;
        }

        public Control SelectedControl { get; }
        public object SelectedObject { get; }
        public ToolTipControlInfo Info { get; set; }
        public Point ControlMousePosition { get; }
    }

    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    /// <summary>
    /// Shows tool tips on the controls it is given: fixed texts through SetToolTip, and for a
    /// client control (a grid) the text that GetActiveObjectInfo hands back for the mouse position.
    /// </summary>
    public class ToolTipController : Component
    {
        private readonly ToolTip _toolTip = new ToolTip();
        private readonly HashSet<Control> _clients = new HashSet<Control>();
        private object _lastObject;

        public ToolTipController() { }

        public ToolTipController(IContainer container) : this() { container?.Add(this); }

        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

        public int InitialDelay { get => _toolTip.InitialDelay; set => _toolTip.InitialDelay = value; }
        public int AutoPopDelay { get => _toolTip.AutoPopDelay; set => _toolTip.AutoPopDelay = value; }
        public bool Active { get => _toolTip.Active; set => _toolTip.Active = value; }

        public void SetToolTip(Control control, string text) => _toolTip.SetToolTip(control, text);

        public string GetToolTip(Control control) => _toolTip.GetToolTip(control);

        /// <summary>
        /// The super tip is flattened into one plain string of its item texts, one per line. Titles
        /// are not set apart, and images and empty separator items are dropped. DevExpress shows a
        /// super tip as a formatted tip.
        /// </summary>
        public void SetSuperTip(Control control, SuperToolTip superTip) => _toolTip.SetToolTip(control, superTip?.ToString());

        /// <summary>
        /// Asks GetActiveObjectInfo for the tip of the client control (and its child controls) on
        /// each mouse move, with the position in the client control's coordinates.
        /// </summary>
        public void AddClientControl(Control control)
        {
            if (control == null || !_clients.Add(control)) return;
            Hook(control, control);
        }

        public void RemoveClientControl(Control control) => _clients.Remove(control);

        private void Hook(Control client, Control control)
        {
            control.MouseMove += (s, e) => OnClientMouseMove(client, control, e.Location);
            control.MouseLeave += (s, e) => { _toolTip.Hide(control); _lastObject = null; };
            control.ControlAdded += (s, e) => Hook(client, e.Control);
            foreach (Control child in control.Controls)
                Hook(client, child);
        }

        private void OnClientMouseMove(Control client, Control source, Point location)
        {
            if (!_clients.Contains(client) || GetActiveObjectInfo == null) return;
            var position = source == client ? location : client.PointToClient(source.PointToScreen(location));
            var args = new ToolTipControllerGetActiveObjectInfoEventArgs(client, null, null, position);
            GetActiveObjectInfo(this, args);
            var info = args.Info;
            if (info == null || string.IsNullOrEmpty(info.Text) && info.SuperTip == null)
            {
                if (_lastObject != null) _toolTip.Hide(source);
                _lastObject = null;
                return;
            }
            var key = info.Object ?? info.Text;
            if (Equals(key, _lastObject)) return;
            _lastObject = key;
            var text = info.SuperTip?.ToString() ?? info.Text;
            if (!string.IsNullOrEmpty(info.Title)) text = info.Title + Environment.NewLine + text;
            // ToolTip.Show displays the tip at once, so InitialDelay does not apply to client
            // controls here as it does in DevExpress. The tip shows again only when the hovered
            // object (or text) changes.
            _toolTip.Show(text, source, location.X + 12, location.Y + 18, _toolTip.AutoPopDelay);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
