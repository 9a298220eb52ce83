// Stand-in for the DevExpress WinForms suite (not the real library): the combo-box editors on a
// System.Windows.Forms.ComboBox. The list shows Properties.Items; EditValue is the chosen item (an
// image combo's: the chosen item's Value).
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ComboBoxEdit : ComboBox, IEditValue
    {
        private readonly RepositoryItemComboBox _properties;
        private object _editValue;
        private bool _updating;
        private bool _itemsChanging;

        public ComboBoxEdit() : this(null) { }

        internal ComboBoxEdit(RepositoryItemComboBox properties)
        {
            _properties = properties ?? CreateProperties();
            HookItems();
            _properties.PropertiesChanged += (s, e) => ApplyProperties();
            ApplyProperties();
            ReloadItems();
        }

        protected virtual RepositoryItemComboBox CreateProperties() => new RepositoryItemComboBox();

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemComboBox Properties => _properties;

        public IStyleController StyleController { get; set; }

        public bool IsModified { get; set; }

        /// <summary>The items the list shows.</summary>
        protected virtual IList SourceItems => _properties.Items;

        protected virtual void HookItems()
            => _properties.Items.CollectionChanged += (s, e) => ItemsChanged(() => CollectionMirror.Apply(Items, _properties.Items, e, o => o));

        /// <summary>The value that a list item stands for.</summary>
        protected virtual object ItemValue(object item) => item;

        protected void ReloadItems()
        {
            ItemsChanged(() =>
            {
                Items.Clear();
                foreach (var item in SourceItems) Items.Add(item);
            });
        }

        /// <summary>
        /// Changes the list items and selects EditValue's item. EditValue stays the same, so no
        /// SelectedIndexChanged is raised.
        /// </summary>
        protected void ItemsChanged(Action change)
        {
            _itemsChanging = true;
            try
            {
                change();
                SelectEditValue();
            }
            finally
            {
                _itemsChanging = false;
            }
        }

        [Bindable(true)]
        public virtual object EditValue
        {
            get => _editValue;
            set
            {
                SetEditValue(value);
                SelectEditValue();
            }
        }

        private void SetEditValue(object value)
        {
            if (Equals(value, _editValue)) return;
            if (EditValueChanging != null)
            {
                var e = new ChangingEventArgs(_editValue, value);
                EditValueChanging(this, e);
                if (e.Cancel) { SelectEditValue(); return; }
                value = e.NewValue;
            }
            _editValue = value;
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            _properties.RaiseEditValueChanged(this);
        }

        /// <summary>Selects the list item that stands for EditValue, else shows its text.</summary>
        protected void SelectEditValue()
        {
            _updating = true;
            try
            {
                int index = -1;
                for (int i = 0; i < Items.Count; i++)
                    if (ImageComboBoxItem.SameValue(ItemValue(Items[i]), _editValue)) { index = i; break; }
                if (SelectedIndex != index) SelectedIndex = index;
                if (index < 0 && DropDownStyle != ComboBoxStyle.DropDownList)
                    Text = _editValue == null || _editValue == DBNull.Value ? string.Empty : _properties.GetDisplayText(_editValue);
            }
            finally
            {
                _updating = false;
            }
        }

        protected virtual void ApplyProperties()
        {
            DropDownStyle = _properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            MaxDropDownItems = Math.Max(1, Math.Min(100, _properties.DropDownRows));
            // ReadOnly here only shrinks the drop-down to one pixel, and OnKeyPress drops typed
            // characters. Arrow keys or a click in the tiny list can still change SelectedIndex
            // and so EditValue. A read-only DevExpress editor keeps its value.
            if (_properties.ReadOnly) DropDownHeight = 1;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (_itemsChanging) return;
            if (!_updating)
            {
                IsModified = true;
                SetEditValue(SelectedIndex >= 0 ? ItemValue(Items[SelectedIndex]) : null);
                _properties.RaiseSelectedIndexChanged(this);
            }
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!_updating && !_itemsChanging && DropDownStyle != ComboBoxStyle.DropDownList && SelectedIndex < 0)
            {
                IsModified = true;
                SetEditValue(Text);
            }
            base.OnTextChanged(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (_properties.ReadOnly) e.Handled = true;
            base.OnKeyPress(e);
        }

        public void ShowPopup() => DroppedDown = true;

        public void ClosePopup() => DroppedDown = false;
    }

    /// <summary>A combo box of ImageComboBoxItems: it shows their descriptions and holds the chosen item's Value.</summary>
    public class ImageComboBoxEdit : ComboBoxEdit
    {
        public ImageComboBoxEdit() : this(null) { }

        internal ImageComboBoxEdit(RepositoryItemImageComboBox properties) : base(properties ?? new RepositoryItemImageComboBox()) { }

        protected override RepositoryItemComboBox CreateProperties() => new RepositoryItemImageComboBox();

        public new RepositoryItemImageComboBox Properties => (RepositoryItemImageComboBox)base.Properties;

        protected override IList SourceItems => Properties.Items;

        protected override void HookItems()
            => Properties.Items.CollectionChanged += (s, e) => ItemsChanged(() => CollectionMirror.Apply(Items, Properties.Items, e, o => o));

        protected override object ItemValue(object item) => (item as ImageComboBoxItem)?.Value;

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            DropDownStyle = ComboBoxStyle.DropDownList;
        }
    }

    /// <summary>
    /// A plain combo box in this stub, unlike DevExpress, where this editor drops down an image
    /// gallery.
    /// </summary>
    public class PopupGalleryEdit : ComboBoxEdit { }
}
