// Stand-in for the DevExpress WinForms suite (not the real library): the property inspector on a
// System.Windows.Forms.PropertyGrid. Rows are the categories of the selected object.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;

namespace DevExpress.XtraVerticalGrid
{
    public enum PropertyGridView { Classic, Office }

    public class RowProperties
    {
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public bool ReadOnly { get; set; }
    }

    public class BaseRow
    {
        public RowProperties Properties { get; } = new RowProperties();
    }

    public class PropertyGridOptionsBehavior
    {
        private readonly PropertyGrid _grid;

        internal PropertyGridOptionsBehavior(PropertyGrid grid) { _grid = grid; }

        public bool Editable
        {
            // Editable maps to Enabled in this stub, so false greys out and locks the whole grid,
            // scrolling included; in DevExpress it only stops values from being edited.
            get => _grid.Enabled;
            set => _grid.Enabled = value;
        }
    }

    public class PropertyGridOptionsView
    {
        public DefaultBoolean AllowReadOnlyRowAppearance { get; set; }
        public bool ShowRootCategories { get; set; } = true;
    }

    public class PropertyGridControl : PropertyGrid, ISupportInitialize
    {
        private readonly Dictionary<string, BaseRow> _rows = new Dictionary<string, BaseRow>();

        public PropertyGridControl()
        {
            OptionsBehavior = new PropertyGridOptionsBehavior(this);
            ToolbarVisible = false;
        }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>
        /// ActiveViewType and OptionsView are only stored; the grid never shows the Office view of
        /// DevExpress.
        /// </summary>
        public PropertyGridView ActiveViewType { get; set; }
        public IDXMenuManager MenuManager { get; set; }
        public PropertyGridOptionsBehavior OptionsBehavior { get; }
        public PropertyGridOptionsView OptionsView { get; } = new PropertyGridOptionsView();

        /// <summary>Width of the value column, as a share of the control's width.</summary>
        public int RecordWidth { get; set; } = 100;

        /// <summary>A row per category of the selected object's properties.</summary>
        public IEnumerable<BaseRow> Rows
        {
            get
            {
                var categories = SelectedObject == null ? Enumerable.Empty<string>()
                    : TypeDescriptor.GetProperties(SelectedObject).Cast<PropertyDescriptor>().Where(p => p.IsBrowsable).Select(p => p.Category).Distinct();
                return categories.Select(c =>
                {
                    if (!_rows.TryGetValue(c, out var row))
                    {
                        _rows[c] = row = new BaseRow();
                        row.Properties.Caption = c;
                        row.Properties.FieldName = c;
                    }
                    return row;
                }).ToList();
            }
        }
    }
}
