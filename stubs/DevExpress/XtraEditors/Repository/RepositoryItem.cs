// Stand-in for the DevExpress WinForms suite (not the real library): repository items, the settings
// of an editor. An editor control keeps its settings in one (its Properties); a grid column or a bar
// item uses one to format its values (GetDisplayText) and to create its editor (CreateEditor).
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    [ToolboxItem(false)]
    public class RepositoryItem : Component, ISupportInitialize
    {
        private bool _readOnly;
        private int _initCount;

        /// <summary>Raised when a setting that the editor shows changes.</summary>
        public event EventHandler PropertiesChanged;
        public event EventHandler EditValueChanged;
        public event ConvertEditValueEventHandler ParseEditValue;
        public event ConvertEditValueEventHandler FormatEditValue;
        public event CustomDisplayTextEventHandler CustomDisplayText;

        public string Name { get; set; }
        public object Tag { get; set; }
        public bool AutoHeight { get; set; } = true;
        public string NullText { get; set; } = string.Empty;
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public BorderStyles BorderStyle { get; set; }
        public DefaultBoolean AllowFocused { get; set; }

        public bool ReadOnly
        {
            get => _readOnly;
            set { _readOnly = value; OnPropertiesChanged(); }
        }

        /// <summary>The editor's type name, as the editors register it.</summary>
        public virtual string EditorTypeName => "TextEdit";

        public bool IsLoading => _initCount > 0;

        public virtual void BeginInit() => _initCount++;

        public virtual void EndInit()
        {
            if (_initCount > 0 && --_initCount == 0) OnPropertiesChanged();
        }

        public virtual void BeginUpdate() => BeginInit();

        public virtual void EndUpdate() => EndInit();

        /// <summary>The text that shows the value, after DisplayFormat and CustomDisplayText.</summary>
        public virtual string GetDisplayText(object editValue) => RaiseCustomDisplayText(editValue, FormatValue(editValue));

        /// <summary>With no format the item's own text (an image combo's description, a lookup's display member).</summary>
        public string GetDisplayText(FormatInfo format, object editValue)
            => format == null ? GetDisplayText(editValue) : RaiseCustomDisplayText(editValue, format.GetDisplayText(editValue));

        protected virtual string FormatValue(object editValue)
        {
            if (editValue == null || editValue == DBNull.Value) return NullText ?? string.Empty;
            return DisplayFormat.GetDisplayText(editValue);
        }

        protected string RaiseCustomDisplayText(object value, string text)
        {
            if (CustomDisplayText == null) return text;
            var e = new CustomDisplayTextEventArgs(value, text);
            CustomDisplayText(this, e);
            return e.DisplayText;
        }

        /// <summary>Turns typed text into a value: ParseEditValue first, else the item's own parsing.</summary>
        public virtual object ParseText(string text, out bool valid)
        {
            var e = new ConvertEditValueEventArgs(text);
            ParseEditValue?.Invoke(this, e);
            if (e.Handled)
            {
                valid = true;
                return e.Value;
            }
            return ParseTextCore(text, out valid);
        }

        protected virtual object ParseTextCore(string text, out bool valid)
        {
            valid = true;
            return text;
        }

        /// <summary>The value as the editor shows it for editing, after FormatEditValue.</summary>
        public object RaiseFormatEditValue(object value)
        {
            if (FormatEditValue == null) return value;
            var e = new ConvertEditValueEventArgs(value);
            FormatEditValue(this, e);
            return e.Handled ? e.Value : value;
        }

        internal void RaiseEditValueChanged(object editor) => EditValueChanged?.Invoke(editor, EventArgs.Empty);

        /// <summary>A new editor control that uses this item as its Properties.</summary>
        public virtual Control CreateEditor() => new TextEdit(new RepositoryItemTextEdit());

        protected internal void OnPropertiesChanged()
        {
            if (!IsLoading) PropertiesChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items)
        {
            foreach (var item in items) Add(item);
        }
    }

    /// <summary>Repository items kept by a form, for grid columns and bar items.</summary>
    public class PersistentRepository : Component
    {
        public PersistentRepository() { }

        public PersistentRepository(IContainer container) : this() { container?.Add(this); }

        public RepositoryItemCollection Items { get; } = new RepositoryItemCollection();
    }
}
