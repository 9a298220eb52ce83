// Stand-in for the DevExpress WinForms suite (not the real library): the data layout control, a layout
// control that makes an item with a bound editor for each field of its DataSource. Its layout is
// saved and restored as XML in the stand-in's own form:
// <Layout><property name="Items"><item><property name="TypeName">LayoutControlItem</property>
// <property name="Name">ItemForField</property>... </item></property></Layout>.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraDataLayout
{
    public class DataLayoutControl : LayoutControl
    {
        private const int RowHeight = 24;
        private object _dataSource;

        public event EventHandler HideCustomization;

        public object DataSource
        {
            get => _dataSource;
            set => _dataSource = value;
        }

        /// <summary>
        /// Only stored: RetrieveFields and the bindings it makes ignore DataMember, whereas the
        /// real control uses it to choose the list inside DataSource.
        /// </summary>
        public string DataMember { get; set; } = string.Empty;

        private BindingSource Source => _dataSource as BindingSource;

        public object CurrentRecord => Source != null ? Source.Current : (_dataSource is System.Collections.IList list && list.Count > 0 ? list[0] : _dataSource);

        public int CurrentRecordPosition
        {
            get => Source?.Position ?? (_dataSource == null ? -1 : 0);
            set
            {
                if (Source != null && value >= 0 && value < Source.Count) Source.Position = value;
            }
        }

        /// <summary>
        /// Replaces the generated items with one item per field of the data source: named
        /// "ItemFor" + field, captioned with the field's display name, holding an editor bound to the field.
        /// </summary>
        public void RetrieveFields()
        {
            BeginUpdate();
            try
            {
                foreach (var old in Items.OfType<LayoutControlItem>().Where(i => i.Name != null && i.Name.StartsWith("ItemFor", StringComparison.Ordinal)).ToList())
                {
                    old.Parent?.Items.Remove(old);
                    HiddenItems.Remove(old);
                    if (old.Control != null)
                    {
                        Controls.Remove(old.Control);
                        old.Control.Dispose();
                    }
                }
                var properties = Source != null ? Source.GetItemProperties(null) : ListBindingHelper.GetListItemProperties(_dataSource);
                int width = Math.Max(Root.Size.Width, 200);
                int y = 0;
                foreach (PropertyDescriptor property in properties)
                {
                    if (!property.IsBrowsable) continue;
                    var editor = CreateEditor(property);
                    editor.Name = property.Name;
                    editor.DataBindings.Add(editor is CheckEdit ? "Checked" : "EditValue", _dataSource, property.Name, true, DataSourceUpdateMode.OnValidation);
                    var item = new LayoutControlItem { Name = "ItemFor" + property.Name, Text = property.DisplayName, CustomizationFormText = property.DisplayName, Location = new Point(0, y), Size = new Size(width, RowHeight) };
                    Root.Items.Add(item);
                    item.Control = editor;
                    y += RowHeight;
                }
                if (Root.Size.Height < y) Root.Size = new Size(width, y);
            }
            finally
            {
                EndUpdate();
            }
        }

        private static Control CreateEditor(PropertyDescriptor property)
        {
            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            Control editor;
            if (type == typeof(bool)) editor = new CheckEdit();
            else if (type == typeof(DateTime)) editor = new DateEdit();
            else editor = new TextEdit();
            if (property.IsReadOnly)
            {
                if (editor is TextEdit text) text.Properties.ReadOnly = true;
                else editor.Enabled = false;
            }
            return editor;
        }

        public void SaveLayoutToStream(Stream stream)
        {
            var items = new XElement("property", new XAttribute("name", "Items"));
            foreach (var item in Items.Where(i => i != Root))
            {
                bool hidden = HiddenItems.Contains(item);
                items.Add(new XElement("item",
                    Property("TypeName", item.GetType().Name),
                    Property("Name", item.Name),
                    Property("Parent", item.Parent?.Name),
                    Property("Text", item.Text),
                    Property("TextVisible", item.TextVisible.ToString(CultureInfo.InvariantCulture)),
                    Property("Visibility", hidden ? "Hidden" : item.Visibility.ToString()),
                    Property("Location", string.Format(CultureInfo.InvariantCulture, "{0},{1}", item.Location.X, item.Location.Y)),
                    Property("Size", string.Format(CultureInfo.InvariantCulture, "{0},{1}", item.Size.Width, item.Size.Height))));
            }
            var doc = new XDocument(new XElement("Layout",
                new XAttribute("version", "1"),
                Property("RootSize", string.Format(CultureInfo.InvariantCulture, "{0},{1}", Root.Size.Width, Root.Size.Height)),
                items));
            doc.Save(stream);
            stream.Flush();
        }

        private static XElement Property(string name, string value) => new XElement("property", new XAttribute("name", name), value ?? string.Empty);

        /// <summary>
        /// Places the items that the layout names as it says; items it does not name are hidden when
        /// it names any LayoutControlItem, and names that match no item are left out.
        /// </summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            var doc = XDocument.Load(stream);
            var root = doc.Root;
            if (root == null) return;
            string Get(XElement e, string name) => e.Elements("property").FirstOrDefault(p => (string)p.Attribute("name") == name)?.Value;
            var itemsElement = root.Elements("property").FirstOrDefault(p => (string)p.Attribute("name") == "Items");
            if (itemsElement == null) return;
            var all = Items.ToList();
            BeginUpdate();
            try
            {
                var rootSize = ParseSize(Get(root, "RootSize"));
                if (rootSize.HasValue) Root.Size = rootSize.Value;
                var named = new System.Collections.Generic.HashSet<BaseLayoutItem>();
                foreach (var element in itemsElement.Elements())
                {
                    var item = all.FirstOrDefault(i => i.Name == Get(element, "Name"));
                    if (item == null || item == Root) continue;
                    named.Add(item);
                    var location = ParseSize(Get(element, "Location"));
                    var size = ParseSize(Get(element, "Size"));
                    if (location.HasValue) item.Location = new Point(location.Value.Width, location.Value.Height);
                    if (size.HasValue) item.Size = size.Value;
                    if (bool.TryParse(Get(element, "TextVisible"), out var textVisible)) item.TextVisible = textVisible;
                    var visibility = Get(element, "Visibility");
                    if (visibility == "Hidden")
                    {
                        HiddenItems.Add(item);
                        continue;
                    }
                    if (Enum.TryParse(visibility, out LayoutVisibility v)) item.Visibility = v;
                    var parent = all.OfType<LayoutControlGroup>().FirstOrDefault(g => g.Name == Get(element, "Parent")) ?? Root;
                    if (item.Parent != parent) parent.Items.Add(item);
                }
                if (named.OfType<LayoutControlItem>().Any())
                    foreach (var item in all.OfType<LayoutControlItem>().Where(i => !named.Contains(i) && i.Parent != null))
                        HiddenItems.Add(item);
            }
            finally
            {
                EndUpdate();
            }
        }

        private static Size? ParseSize(string text)
        {
            var parts = (text ?? string.Empty).Split(',');
            if (parts.Length == 2 && int.TryParse(parts[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var a)
                && int.TryParse(parts[1].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var b))
                return new Size(a, b);
            return null;
        }

        /// <summary>
        /// Does nothing in this stub, whereas the real control opens its customization form here.
        /// </summary>
        public void ShowCustomizationForm() { }

        /// <summary>
        /// This stub only raises HideCustomization, since it never shows a form; the real control
        /// also closes its customization form.
        /// </summary>
        public void HideCustomizationForm() => HideCustomization?.Invoke(this, EventArgs.Empty);
    }
}
