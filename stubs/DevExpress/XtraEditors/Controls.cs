// Stand-in for the DevExpress WinForms suite (not the real library): DevExpress.XtraEditors.Controls,
// the editors' buttons, items, item collections and event arguments.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, OK, Plus, Minus, Undo, Redo, Delete, Ellipsis, Combo, DropDown, SpinUp, SpinDown, SpinLeft, SpinRight, Search, Clear, Separator }

    public enum PaintStyles { Default, Light }

    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    /// <summary>A collection that reports its changes (CollectionChanged) and its items' changes (ItemChanged).</summary>
    public class EditorItemCollection<T> : ObservableCollection<T>
    {
        public event EventHandler<T> ItemChanged;

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items.ToList()) Add(item);
        }

        internal void OnItemChanged(T item) => ItemChanged?.Invoke(this, item);
    }

    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }

        public EditorButton(ButtonPredefines kind) { Kind = kind; }

        public EditorButton(ButtonPredefines kind, string caption) : this(kind) { Caption = caption; }

        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; } = string.Empty;
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
        public string ToolTip { get; set; }
        public int Width { get; set; } = -1;
        public bool IsDefaultButton { get; set; }
        public ImageOptions ImageOptions { get; } = new ImageOptions();

        /// <summary>The text the button shows for its kind.</summary>
        public string DisplayText
        {
            get
            {
                if (!string.IsNullOrEmpty(Caption)) return Caption;
                switch (Kind)
                {
                    case ButtonPredefines.Combo:
                    case ButtonPredefines.DropDown:
                    case ButtonPredefines.Down: return "▼";
                    case ButtonPredefines.Up: return "▲";
                    case ButtonPredefines.Close:
                    case ButtonPredefines.Delete:
                    case ButtonPredefines.Clear: return "×";
                    case ButtonPredefines.Plus: return "+";
                    case ButtonPredefines.Minus: return "-";
                    case ButtonPredefines.OK: return "OK";
                    case ButtonPredefines.Search: return "?";
                    default: return "…";
                }
            }
        }
    }

    public class EditorButtonCollection : EditorItemCollection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons) => base.AddRange(buttons);

        public EditorButton[] VisibleButtons => this.Where(b => b.Visible).ToArray();
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }

        public EditorButton Button { get; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ConvertEditValueEventArgs : EventArgs
    {
        public ConvertEditValueEventArgs(object value) { Value = value; }

        public object Value { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText)
        {
            Value = value;
            DisplayText = displayText;
        }

        public object Value { get; }
        public string DisplayText { get; set; }
    }

    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

    public class ChangingEventArgs : System.ComponentModel.CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }
        public object NewValue { get; set; }
    }

    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    public class ComboBoxItemCollection : EditorItemCollection<object>
    {
        public void AddRange(IEnumerable items) => base.AddRange(items.Cast<object>());

        public void AddRange(object[] items) => base.AddRange(items);
    }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem() : this(string.Empty) { }

        public ImageComboBoxItem(object description)
        {
            Description = Convert.ToString(description);
            Value = description;
        }

        public ImageComboBoxItem(string description, object value) : this(description, value, -1) { }

        /// <summary>An item for a number that is also its image index (the index tells the project's built-in types from named ones).</summary>
        public ImageComboBoxItem(string description, int imageIndex) : this(description, imageIndex, imageIndex) { }

        public ImageComboBoxItem(string description, object value, int imageIndex)
        {
            Description = description;
            Value = value;
            ImageIndex = imageIndex;
        }

        public string Description { get; set; }
        public object Value { get; set; }
        /// <summary>
        /// Stored but no image is drawn from it in this stub. The list shows only Description
        /// through ToString, while DevExpress draws the item's image from the editor's image list.
        /// </summary>
        public int ImageIndex { get; set; } = -1;

        public override string ToString() => Description ?? string.Empty;

        /// <summary>Whether this item stands for the value, also when the value comes as another type (an int for an enum, a string for a number).</summary>
        public bool HasValue(object value) => SameValue(Value, value);

        internal static bool SameValue(object a, object b)
        {
            if (a == DBNull.Value) a = null;
            if (b == DBNull.Value) b = null;
            if (a == null || b == null) return a == null && b == null;
            if (a.Equals(b)) return true;
            if (a is Enum || b is Enum || IsNumber(a) && IsNumber(b))
            {
                try { return Convert.ToDecimal(a) == Convert.ToDecimal(b); }
                catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException) { }
            }
            return string.Equals(Convert.ToString(a), Convert.ToString(b), StringComparison.Ordinal);
        }

        private static bool IsNumber(object o)
            => o is int || o is long || o is short || o is byte || o is decimal || o is double || o is float || o is uint || o is ulong || o is ushort || o is sbyte;
    }

    public class ImageComboBoxItemCollection : EditorItemCollection<ImageComboBoxItem>
    {
        public void AddRange(ImageComboBoxItem[] items) => base.AddRange(items);

        public ImageComboBoxItem GetItem(object value) => this.FirstOrDefault(i => i.HasValue(value));

        public void AddEnum(Type enumType)
        {
            foreach (var value in Enum.GetValues(enumType))
                Add(new ImageComboBoxItem(value.ToString(), value));
        }
    }

    public class CheckedListBoxItem
    {
        private CheckState _checkState;
        internal CheckedListBoxItemCollection Owner;

        public CheckedListBoxItem() { }

        public CheckedListBoxItem(object value) { Value = value; }

        public CheckedListBoxItem(object value, bool isChecked) : this(value) { _checkState = isChecked ? CheckState.Checked : CheckState.Unchecked; }

        public CheckedListBoxItem(object value, CheckState checkState) : this(value) { _checkState = checkState; }

        public CheckedListBoxItem(object value, string description) : this(value) { Description = description; }

        public CheckedListBoxItem(object value, string description, CheckState checkState) : this(value, description) { _checkState = checkState; }

        public object Value { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Never read by CheckedListBoxControl in this stub, so a disabled item still shows
        /// normally and can be checked. In DevExpress a disabled item cannot be toggled.
        /// </summary>
        public bool Enabled { get; set; } = true;

        public CheckState CheckState
        {
            get => _checkState;
            set
            {
                if (_checkState == value) return;
                _checkState = value;
                Owner?.OnItemChanged(this);
            }
        }

        public override string ToString() => Description ?? Convert.ToString(Value) ?? string.Empty;
    }

    public class CheckedListBoxItemCollection : EditorItemCollection<CheckedListBoxItem>
    {
        public void AddRange(CheckedListBoxItem[] items) => base.AddRange(items);

        public List<object> GetCheckedValues()
            => this.Where(i => i.CheckState == CheckState.Checked).Select(i => i.Value).ToList();

        protected override void InsertItem(int index, CheckedListBoxItem item)
        {
            item.Owner = this;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, CheckedListBoxItem item)
        {
            item.Owner = this;
            base.SetItem(index, item);
        }
    }

    public class ListBoxItemCollection : EditorItemCollection<object>
    {
        public void AddRange(object[] items) => base.AddRange(items);
    }

    public class RadioGroupItem
    {
        public RadioGroupItem() { }

        public RadioGroupItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }

        public override string ToString() => Description ?? string.Empty;
    }

    public class RadioGroupItemCollection : EditorItemCollection<RadioGroupItem>
    {
        public void AddRange(RadioGroupItem[] items) => base.AddRange(items);

        public int GetItemIndexByValue(object value)
        {
            for (int i = 0; i < Count; i++)
                if (ImageComboBoxItem.SameValue(this[i].Value, value)) return i;
            return -1;
        }
    }

    public class ItemCheckEventArgs : EventArgs
    {
        public ItemCheckEventArgs(int index, CheckState state)
        {
            Index = index;
            State = state;
        }

        public int Index { get; }
        public CheckState State { get; }
    }

    public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);

    /// <summary>Mirrors the changes of an item collection into a WinForms control's item list.</summary>
    internal static class CollectionMirror
    {
        public static void Apply<T>(IList target, IList<T> source, NotifyCollectionChangedEventArgs e, Func<T, object> map)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    for (int i = 0; i < e.NewItems.Count; i++)
                        target.Insert(e.NewStartingIndex + i, map((T)e.NewItems[i]));
                    return;
                case NotifyCollectionChangedAction.Remove:
                    for (int i = 0; i < e.OldItems.Count; i++)
                        target.RemoveAt(e.OldStartingIndex);
                    return;
                case NotifyCollectionChangedAction.Replace:
                    target[e.NewStartingIndex] = map((T)e.NewItems[0]);
                    return;
                default:
                    target.Clear();
                    foreach (var item in source) target.Add(map(item));
                    return;
            }
        }
    }
}
