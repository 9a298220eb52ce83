// Stand-in for the DevExpress WinForms suite (not the real library): the repository items of the
// text, button, combo, date, time, memo, check, radio, picture, popup and lookup editors.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemTextEdit : RepositoryItem
    {
        private MaskSettings _maskSettings;

        public MaskProperties Mask { get; } = new MaskProperties();
        public MaskSettings MaskSettings => _maskSettings ?? (_maskSettings = new MaskSettings(Mask));
        public int MaxLength { get; set; }
        public CharacterCasing CharacterCasing { get; set; }
        public char PasswordChar { get; set; }
        public bool UseSystemPasswordChar { get; set; }
        public HorzAlignment HAlignment { get; set; }

        public override Control CreateEditor() => new TextEdit(this);
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles _textEditStyle;

        public RepositoryItemButtonEdit()
        {
            Buttons.CollectionChanged += (s, e) => OnPropertiesChanged();
        }

        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;

        public override string EditorTypeName => "ButtonEdit";

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        public TextEditStyles TextEditStyle
        {
            get => _textEditStyle;
            set { _textEditStyle = value; OnPropertiesChanged(); }
        }

        /// <summary>Raises ButtonPressed and ButtonClick, as a click on one of the editor's buttons does.</summary>
        public void RaiseButtonClick(object editor, ButtonPressedEventArgs e)
        {
            // In this stub both events fire together, in this order. In the real editor,
            // ButtonPressed fires when the button goes down and ButtonClick only after it is
            // released over the button.
            ButtonPressed?.Invoke(editor ?? this, e);
            ButtonClick?.Invoke(editor ?? this, e);
        }

        public override Control CreateEditor() => new ButtonEdit(this);
    }

    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public event EventHandler Popup;
        public event EventHandler CloseUp;

        public int PopupFormMinSize { get; set; }
        public bool ShowDropDown { get; set; } = true;

        internal void RaisePopup(object editor) => Popup?.Invoke(editor, EventArgs.Empty);
        internal void RaiseCloseUp(object editor) => CloseUp?.Invoke(editor, EventArgs.Empty);
    }

    public class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase
    {
        public Control PopupControl { get; set; }

        public override string EditorTypeName => "PopupContainerEdit";
    }

    public class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        public RepositoryItemComboBox()
        {
            Items.CollectionChanged += (s, e) => OnPropertiesChanged();
        }

        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;

        public override string EditorTypeName => "ComboBoxEdit";

        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
        public int DropDownRows { get; set; } = 7;
        public bool Sorted { get; set; }
        public bool ImmediatePopup { get; set; }

        internal void RaiseSelectedIndexChanged(object editor)
        {
            SelectedIndexChanged?.Invoke(editor, EventArgs.Empty);
            SelectedValueChanged?.Invoke(editor, EventArgs.Empty);
        }

        public override Control CreateEditor() => new ComboBoxEdit(this);
    }

    public class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        public RepositoryItemImageComboBox()
        {
            Items.CollectionChanged += (s, e) => OnPropertiesChanged();
            TextEditStyle = TextEditStyles.DisableTextEditor;
        }

        public override string EditorTypeName => "ImageComboBoxEdit";

        public new ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();
        public DefaultBoolean AllowNullInput { get; set; }
        public object SmallImages { get; set; }
        public object LargeImages { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }

        /// <summary>The description of the item that holds the value.</summary>
        protected override string FormatValue(object editValue)
        {
            var item = Items.GetItem(editValue);
            if (item != null) return item.Description ?? string.Empty;
            return base.FormatValue(editValue);
        }

        public override Control CreateEditor() => new ImageComboBoxEdit(this);
    }

    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemPopupBase
    {
        public RepositoryItemCheckedComboBoxEdit()
        {
            Items.CollectionChanged += (s, e) => OnPropertiesChanged();
            Items.ItemChanged += (s, e) => OnPropertiesChanged();
            TextEditStyle = TextEditStyles.DisableTextEditor;
        }

        public override string EditorTypeName => "CheckedComboBoxEdit";

        public CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();
        public char SeparatorChar { get; set; } = ',';
        public bool SelectAllItemVisible { get; set; } = true;

        public CheckedListBoxItemCollection GetItems() => Items;

        /// <summary>The checked values, joined by SeparatorChar, as the editor's EditValue holds them.</summary>
        public string GetCheckedValuesText()
            => string.Join(SeparatorChar + " ", Items.Where(i => i.CheckState == CheckState.Checked).Select(i => Convert.ToString(i.Value, CultureInfo.CurrentCulture)));

        /// <summary>Checks the items whose values the text lists.</summary>
        public void SetCheckedValuesText(object editValue)
        {
            var values = (Convert.ToString(editValue, CultureInfo.CurrentCulture) ?? string.Empty)
                .Split(SeparatorChar).Select(v => v.Trim()).Where(v => v.Length > 0).ToList();
            foreach (var item in Items)
                item.CheckState = values.Contains(Convert.ToString(item.Value, CultureInfo.CurrentCulture)) ? CheckState.Checked : CheckState.Unchecked;
        }

        protected override string FormatValue(object editValue)
        {
            var values = (Convert.ToString(editValue, CultureInfo.CurrentCulture) ?? string.Empty)
                .Split(SeparatorChar).Select(v => v.Trim()).Where(v => v.Length > 0).ToList();
            var shown = Items.Where(i => values.Contains(Convert.ToString(i.Value, CultureInfo.CurrentCulture))).Select(i => i.ToString());
            return string.Join(SeparatorChar + " ", shown);
        }

        public override Control CreateEditor() => new CheckedComboBoxEdit(this);
    }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemTimeEdit()
        {
            DisplayFormat.FormatType = FormatType.DateTime;
            DisplayFormat.FormatString = "T";
            EditFormat.FormatType = FormatType.DateTime;
            EditFormat.FormatString = "T";
        }

        public override string EditorTypeName => "TimeEdit";

        public bool TimeEditStyle { get; set; }

        protected override object ParseTextCore(string text, out bool valid)
        {
            valid = true;
            if (string.IsNullOrWhiteSpace(text)) return null;
            if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out var time)) return time;
            valid = false;
            return null;
        }

        public override Control CreateEditor() => new TimeEdit(this);
    }

    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        public RepositoryItemDateEdit()
        {
            DisplayFormat.FormatType = FormatType.DateTime;
            DisplayFormat.FormatString = "d";
            EditFormat.FormatType = FormatType.DateTime;
            EditFormat.FormatString = "d";
        }

        public override string EditorTypeName => "DateEdit";

        public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();
        public DateTime MinValue { get; set; } = DateTime.MinValue;
        public DateTime MaxValue { get; set; } = DateTime.MaxValue;
        public DateTime NullDate { get; set; } = DateTime.MinValue;
        public VistaCalendarViewStyle VistaCalendarViewStyle { get; set; }
        public VistaCalendarInitialViewStyle VistaCalendarInitialViewStyle { get; set; }
        public DefaultBoolean ShowToday { get; set; }
        public DefaultBoolean ShowClear { get; set; }

        /// <summary>The format of the date: a date mask, else DisplayFormat's format string.</summary>
        public string DateFormat
            => Mask.MaskType == MaskType.DateTime || Mask.MaskType == MaskType.DateTimeAdvancingCaret || Mask.MaskType == MaskType.None
                ? (!string.IsNullOrEmpty(Mask.EditMask) ? Mask.EditMask : DisplayFormat.FormatString)
                : DisplayFormat.FormatString;

        protected override string FormatValue(object editValue)
        {
            if (editValue is DateTime date)
            {
                // In this stub a date shows NullText only while NullDate keeps its default of
                // DateTime.MinValue; a NullDate set to any other date is formatted like an
                // ordinary date. The real editor shows NullText for any value equal to NullDate.
                if (date == NullDate && NullDate == DateTime.MinValue) return NullText ?? string.Empty;
                return date.ToString(string.IsNullOrEmpty(DateFormat) ? "d" : DateFormat, CultureInfo.CurrentCulture);
            }
            return base.FormatValue(editValue);
        }

        protected override object ParseTextCore(string text, out bool valid)
        {
            valid = true;
            if (string.IsNullOrWhiteSpace(text)) return null;
            var format = DateFormat;
            if (!string.IsNullOrEmpty(format)
                && DateTime.TryParseExact(text.Trim(), format, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out var exact))
                return Clamp(exact);
            if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out var date))
                return Clamp(date);
            valid = false;
            return null;
        }

        private DateTime Clamp(DateTime date) => date < MinValue ? MinValue : date > MaxValue ? MaxValue : date;

        public override Control CreateEditor() => new DateEdit(this);
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public override string EditorTypeName => "MemoEdit";

        public ScrollBars ScrollBars { get; set; } = ScrollBars.Vertical;
        public bool WordWrap { get; set; } = true;
        public int LinesCount { get; set; }
        public bool AcceptsReturn { get; set; } = true;
        public bool AcceptsTab { get; set; }

        public override Control CreateEditor() => new MemoEdit(this);
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string _caption = string.Empty;

        public override string EditorTypeName => "CheckEdit";

        public string Caption
        {
            get => _caption;
            set { _caption = value; OnPropertiesChanged(); }
        }

        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
        public object ValueGrayed { get; set; }
        public bool AllowGrayed { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }

        protected override string FormatValue(object editValue) => IsChecked(editValue) ? "✓" : string.Empty;

        public bool IsChecked(object editValue)
        {
            if (editValue is bool b) return b;
            return editValue != null && ImageComboBoxItem.SameValue(editValue, ValueChecked);
        }

        public override Control CreateEditor() => new CheckEdit(this);
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public RepositoryItemRadioGroup()
        {
            Items.CollectionChanged += (s, e) => OnPropertiesChanged();
        }

        public event EventHandler SelectedIndexChanged;

        public override string EditorTypeName => "RadioGroup";

        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
        public int Columns { get; set; }
        public DefaultBoolean EnableFocusRect { get; set; }

        protected override string FormatValue(object editValue)
        {
            int index = Items.GetItemIndexByValue(editValue);
            return index >= 0 ? Items[index].Description : base.FormatValue(editValue);
        }

        internal void RaiseSelectedIndexChanged(object editor) => SelectedIndexChanged?.Invoke(editor, EventArgs.Empty);

        public override Control CreateEditor() => new RadioGroup(this);
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public override string EditorTypeName => "PictureEdit";

        public PictureBoxSizeMode SizeMode { get; set; } = PictureBoxSizeMode.Zoom;
        public bool ShowMenu { get; set; } = true;

        protected override string FormatValue(object editValue) => string.Empty;

        /// <summary>
        /// This stub returns a plain WinForms PictureBox that ignores ShowMenu and does not use
        /// this item as its Properties. The real item creates a PictureEdit bound to these
        /// settings.
        /// </summary>
        public override Control CreateEditor() => new PictureBox { SizeMode = SizeMode };
    }

    /// <summary>
    /// A lookup editor's settings: it holds a ValueMember value and shows the DisplayMember text of
    /// the DataSource row with that value.
    /// </summary>
    public class RepositoryItemLookUpEditBase : RepositoryItemPopupBase
    {
        public object DataSource { get; set; }
        public string DisplayMember { get; set; } = string.Empty;
        public string ValueMember { get; set; } = string.Empty;

        public IList GetRows()
        {
            switch (DataSource)
            {
                case null: return new object[0];
                case IListSource source: return source.GetList();
                case IList list: return list;
                case IEnumerable enumerable: return enumerable.Cast<object>().ToList();
                default: return new[] { DataSource };
            }
        }

        public object GetRowByKeyValue(object keyValue)
        {
            if (keyValue == null || keyValue == DBNull.Value) return null;
            foreach (var row in GetRows())
                if (ImageComboBoxItem.SameValue(GetMember(row, ValueMember), keyValue)) return row;
            return null;
        }

        public object GetDisplayValueByKeyValue(object keyValue)
        {
            var row = GetRowByKeyValue(keyValue);
            return row == null ? null : GetMember(row, DisplayMember);
        }

        protected override string FormatValue(object editValue)
        {
            if (editValue == null || editValue == DBNull.Value) return NullText ?? string.Empty;
            var row = GetRowByKeyValue(editValue);
            return row == null ? NullText ?? string.Empty : Convert.ToString(GetMember(row, DisplayMember), CultureInfo.CurrentCulture);
        }

        internal static object GetMember(object row, string member)
        {
            if (row == null || string.IsNullOrEmpty(member)) return row;
            var property = TypeDescriptor.GetProperties(row).Find(member, true);
            return property?.GetValue(row);
        }
    }
}
