// Stand-in for the DevExpress WinForms suite (not the real library): the check editor, the radio
// group and the list boxes, on their System.Windows.Forms counterparts.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DxItemCheckEventArgs = DevExpress.XtraEditors.Controls.ItemCheckEventArgs;
using DxItemCheckEventHandler = DevExpress.XtraEditors.Controls.ItemCheckEventHandler;

namespace DevExpress.XtraEditors
{
    public class CheckEdit : CheckBox, IEditValue
    {
        private readonly RepositoryItemCheckEdit _properties;

        public CheckEdit() : this(null) { }

        internal CheckEdit(RepositoryItemCheckEdit properties)
        {
            _properties = properties ?? new RepositoryItemCheckEdit();
            _properties.PropertiesChanged += (s, e) => ApplyProperties();
            ApplyProperties();
        }

        public event EventHandler EditValueChanged;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemCheckEdit Properties => _properties;

        public IStyleController StyleController { get; set; }

        /// <summary>ValueChecked when checked, else ValueUnchecked (ValueGrayed when indeterminate).</summary>
        [Bindable(true)]
        public object EditValue
        {
            get => CheckState == CheckState.Checked ? _properties.ValueChecked
                : CheckState == CheckState.Indeterminate ? _properties.ValueGrayed : _properties.ValueUnchecked;
            set => CheckState = _properties.IsChecked(value) ? CheckState.Checked
                : value == null && _properties.AllowGrayed ? CheckState.Indeterminate : CheckState.Unchecked;
        }

        private void ApplyProperties()
        {
            if (!string.IsNullOrEmpty(_properties.Caption)) Text = _properties.Caption;
            ThreeState = _properties.AllowGrayed;
            AutoCheck = !_properties.ReadOnly;
        }

        protected override void OnCheckStateChanged(EventArgs e)
        {
            base.OnCheckStateChanged(e);
            RaiseIfChanged();
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            RaiseIfChanged();
        }

        private CheckState _raisedState;

        private void RaiseIfChanged()
        {
            if (CheckState == _raisedState) return;
            _raisedState = CheckState;
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            _properties.RaiseEditValueChanged(this);
        }
    }

    /// <summary>Radio buttons for Properties.Items; EditValue is the chosen item's Value.</summary>
    public class RadioGroup : Panel, IEditValue
    {
        private readonly RepositoryItemRadioGroup _properties;
        private int _selectedIndex = -1;
        private bool _updating;

        public RadioGroup() : this(null) { }

        internal RadioGroup(RepositoryItemRadioGroup properties)
        {
            _properties = properties ?? new RepositoryItemRadioGroup();
            _properties.PropertiesChanged += (s, e) => BuildButtons();
            BuildButtons();
        }

        public event EventHandler EditValueChanged;
        public event EventHandler SelectedIndexChanged;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemRadioGroup Properties => _properties;

        public IStyleController StyleController { get; set; }

        [Bindable(true)]
        public object EditValue
        {
            get => _selectedIndex >= 0 && _selectedIndex < _properties.Items.Count ? _properties.Items[_selectedIndex].Value : null;
            set => SelectedIndex = _properties.Items.GetItemIndexByValue(value);
        }

        public int SelectedIndex
        {
            get => _selectedIndex;
            set
            {
                if (value < -1 || value >= _properties.Items.Count) value = -1;
                if (value == _selectedIndex) return;
                _selectedIndex = value;
                _updating = true;
                try
                {
                    for (int i = 0; i < Controls.Count; i++)
                        if (Controls[i] is RadioButton rb) rb.Checked = (int)rb.Tag == value;
                }
                finally
                {
                    _updating = false;
                }
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
                _properties.RaiseSelectedIndexChanged(this);
                EditValueChanged?.Invoke(this, EventArgs.Empty);
                _properties.RaiseEditValueChanged(this);
            }
        }

        private void BuildButtons()
        {
            SuspendLayout();
            foreach (Control c in Controls.Cast<Control>().ToList()) c.Dispose();
            Controls.Clear();
            for (int i = 0; i < _properties.Items.Count; i++)
            {
                var item = _properties.Items[i];
                var rb = new RadioButton { Text = item.Description, Tag = i, Enabled = item.Enabled && !_properties.ReadOnly, AutoSize = true, Checked = i == _selectedIndex };
                rb.CheckedChanged += (s, e) =>
                {
                    if (!_updating && ((RadioButton)s).Checked) SelectedIndex = (int)((RadioButton)s).Tag;
                };
                Controls.Add(rb);
            }
            if (_selectedIndex >= _properties.Items.Count) _selectedIndex = -1;
            ResumeLayout(false);
            LayoutButtons();
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            LayoutButtons();
        }

        /// <summary>Puts the buttons in Properties.Columns columns (all in one row when 0), spread over the width.</summary>
        private void LayoutButtons()
        {
            int count = Controls.Count;
            if (count == 0) return;
            int columns = _properties.Columns > 0 ? _properties.Columns : count;
            int rows = (count + columns - 1) / columns;
            int cellWidth = Math.Max(1, ClientSize.Width / columns);
            int cellHeight = Math.Max(20, ClientSize.Height / Math.Max(1, rows));
            for (int i = 0; i < count; i++)
            {
                var c = Controls[i];
                c.Location = new Point(i % columns * cellWidth + 2, i / columns * cellHeight + Math.Max(0, (cellHeight - c.Height) / 2));
            }
        }
    }

    /// <summary>A list box whose Items is a ListBoxItemCollection.</summary>
    public class ListBoxControl : ListBox, ISupportInitialize
    {
        public ListBoxControl()
        {
            IntegralHeight = false;
            Items = new ListBoxItemCollection();
            Items.CollectionChanged += (s, e) => CollectionMirror.Apply(base.Items, Items, e, o => o);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new ListBoxItemCollection Items { get; }

        /// <summary>
        /// Stored but never read in this stub; DevExpress uses it to switch incremental search by
        /// typed text on or off.
        /// </summary>
        public bool IncrementalSearch { get; set; }

        /// <summary>
        /// Descending has no counterpart here. WinForms' Sorted only sorts ascending, so setting
        /// Descending sorts ascending and reads back as Ascending. DevExpress sorts the list in
        /// descending order.
        /// </summary>
        public SortOrder SortOrder
        {
            get => Sorted ? SortOrder.Ascending : SortOrder.None;
            set => Sorted = value != SortOrder.None;
        }

        /// <summary>
        /// Held but never applied to the list in this stub, unlike DevExpress, where its font and
        /// colors paint the control. StyleController is likewise only stored.
        /// </summary>
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public IStyleController StyleController { get; set; }

        public void BeginInit() { }

        public void EndInit() { }
    }

    /// <summary>A checked list box whose Items is a CheckedListBoxItemCollection; the items' CheckState follows the boxes.</summary>
    public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        private bool _syncing;

        public CheckedListBoxControl()
        {
            IntegralHeight = false;
            CheckOnClick = true;
            Items = new CheckedListBoxItemCollection();
            Items.CollectionChanged += (s, e) =>
            {
                _syncing = true;
                try
                {
                    CollectionMirror.Apply(base.Items, Items, e, o => o);
                    for (int i = 0; i < Items.Count; i++) SetItemCheckState(i, Items[i].CheckState);
                }
                finally
                {
                    _syncing = false;
                }
            };
            Items.ItemChanged += (s, item) =>
            {
                if (_syncing) return;
                int index = Items.IndexOf(item);
                if (index < 0 || GetItemCheckState(index) == item.CheckState) return;
                _syncing = true;
                try { SetItemCheckState(index, item.CheckState); }
                finally { _syncing = false; }
            };
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new CheckedListBoxItemCollection Items { get; }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public IStyleController StyleController { get; set; }

        /// <summary>WinForms' CheckedListBox refuses multi-selection: one item is selected at most then.</summary>
        public new SelectionMode SelectionMode
        {
            get => base.SelectionMode;
            set => base.SelectionMode = value == SelectionMode.None ? value : SelectionMode.One;
        }

        /// <summary>Raised after an item's check state changed.</summary>
        public new event DxItemCheckEventHandler ItemCheck;

        protected override void OnItemCheck(System.Windows.Forms.ItemCheckEventArgs ice)
        {
            base.OnItemCheck(ice);
            if (_syncing || ice.Index < 0 || ice.Index >= Items.Count) return;
            var item = Items[ice.Index];
            _syncing = true;
            try { item.CheckState = ice.NewValue; }
            finally { _syncing = false; }
            if (IsHandleCreated)
                BeginInvoke(new Action(() => ItemCheck?.Invoke(this, new DxItemCheckEventArgs(ice.Index, ice.NewValue))));
            else
                ItemCheck?.Invoke(this, new DxItemCheckEventArgs(ice.Index, ice.NewValue));
        }

        public void CheckAll()
        {
            foreach (var item in Items) item.CheckState = CheckState.Checked;
        }

        public void UnCheckAll()
        {
            foreach (var item in Items) item.CheckState = CheckState.Unchecked;
        }

        public void BeginInit() { }

        public void EndInit() { }
    }
}
