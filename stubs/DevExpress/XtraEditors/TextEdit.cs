// Stand-in for the DevExpress WinForms suite (not the real library): the text-based editors on a
// System.Windows.Forms.TextBox. They hold their value in EditValue, show it through their
// Properties' format, and raise EditValueChanged when it changes.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// TextEdit here derives from the WinForms TextBox, so every TextBox member is reachable on it
    /// and on every editor below; DevExpress's TextEdit derives from BaseEdit, not from TextBox.
    /// </summary>
    public class TextEdit : TextBox, IEditValue
    {
        private readonly RepositoryItemTextEdit _properties;
        private object _editValue;
        private bool _updatingText;
        private string _lastAcceptedText = string.Empty;

        public TextEdit() : this(null) { }

        internal TextEdit(RepositoryItemTextEdit properties)
        {
            _properties = properties ?? CreateProperties();
            _properties.PropertiesChanged += (s, e) => OnPropertiesChanged();
            OnPropertiesChanged();
        }

        protected virtual RepositoryItemTextEdit CreateProperties() => new RepositoryItemTextEdit();

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event CustomDisplayTextEventHandler CustomDisplayText;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemTextEdit Properties => _properties;

        public IStyleController StyleController { get; set; }

        /// <summary>Properties.ReadOnly: the text cannot be changed by typing.</summary>
        public new bool ReadOnly
        {
            get => _properties.ReadOnly;
            set => _properties.ReadOnly = value;
        }

        public virtual string EditorTypeName => _properties.EditorTypeName;

        public bool IsModified { get; set; }

        /// <summary>Whether typed text becomes EditValue only when it is committed (Enter, leaving the editor).</summary>
        protected virtual bool ParsesOnCommit => false;

        [Bindable(true)]
        public virtual object EditValue
        {
            get => _editValue;
            set => SetEditValue(value, true);
        }

        protected void SetEditValue(object value, bool updateText)
        {
            if (!Equals(value, _editValue))
            {
                if (EditValueChanging != null)
                {
                    var e = new ChangingEventArgs(_editValue, value);
                    EditValueChanging(this, e);
                    if (e.Cancel)
                    {
                        UpdateText();
                        return;
                    }
                    value = e.NewValue;
                }
                _editValue = value;
                if (updateText) UpdateText();
                OnEditValueChanged();
            }
            else if (updateText) UpdateText();
        }

        protected virtual void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            _properties.RaiseEditValueChanged(this);
        }

        /// <summary>The text that shows EditValue.</summary>
        public virtual string GetDisplayText()
        {
            var text = _properties.GetDisplayText(_editValue);
            if (CustomDisplayText == null) return text;
            var e = new CustomDisplayTextEventArgs(_editValue, text);
            CustomDisplayText(this, e);
            return e.DisplayText;
        }

        protected void UpdateText()
        {
            _updatingText = true;
            try
            {
                _showingCustomText = false;
                base.Text = GetDisplayText();
                _lastAcceptedText = base.Text;
            }
            finally
            {
                _updatingText = false;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!_updatingText)
            {
                if (!_properties.Mask.IsMatch(base.Text))
                {
                    int caret = Math.Max(0, SelectionStart - 1);
                    _updatingText = true;
                    base.Text = _lastAcceptedText;
                    _updatingText = false;
                    SelectionStart = Math.Min(caret, base.Text.Length);
                    return;
                }
                _lastAcceptedText = base.Text;
                _showingCustomText = false;
                IsModified = true;
                if (!ParsesOnCommit) SetEditValue(base.Text, false);
                else if (!Focused) DoValidate();
                if (!Focused && CustomDisplayText != null && !ParsesOnCommit) ShowCustomText();
            }
            base.OnTextChanged(e);
        }

        private bool _showingCustomText;
        private string _rawText;

        /// <summary>
        /// Text set from code or a binding is shown through CustomDisplayText, while Text still gives
        /// the text that was set.
        /// </summary>
        private void ShowCustomText()
        {
            var raw = base.Text;
            var shown = GetDisplayText();
            if (shown == raw) return;
            _updatingText = true;
            try { base.Text = shown; }
            finally { _updatingText = false; }
            _rawText = raw;
            _showingCustomText = true;
        }

        public override string Text
        {
            get => _showingCustomText ? _rawText : base.Text;
            set => base.Text = value;
        }

        /// <summary>Turns the typed text into EditValue (ParseEditValue first); text that does not parse is put back.</summary>
        public virtual bool DoValidate()
        {
            if (!ParsesOnCommit || !IsModified) return true;
            IsModified = false;
            var value = _properties.ParseText(base.Text, out bool valid);
            if (valid) SetEditValue(value, true);
            else UpdateText();
            return valid;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && ParsesOnCommit && !Multiline) DoValidate();
            base.OnKeyDown(e);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            DoValidate();
            base.OnValidating(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            DoValidate();
            base.OnLeave(e);
        }

        protected virtual void OnPropertiesChanged()
        {
            base.ReadOnly = _properties.ReadOnly;
            if (_properties.MaxLength > 0) MaxLength = _properties.MaxLength;
            CharacterCasing = _properties.CharacterCasing;
            if (_properties.PasswordChar != '\0') PasswordChar = _properties.PasswordChar;
            UseSystemPasswordChar = _properties.UseSystemPasswordChar;
            var appearance = _properties.Appearance;
            if (!appearance.BackColor.IsEmpty) BackColor = appearance.BackColor;
            if (!appearance.ForeColor.IsEmpty) ForeColor = appearance.ForeColor;
            if (appearance.Options.UseFont) Font = appearance.Font;
            if (!IsModified) UpdateText();
        }

        /// <summary>Commits typed text, as DevExpress editors do before their value is read.</summary>
        public void PostEditor() => DoValidate();

        public void SelectAll(bool focus)
        {
            if (focus) Focus();
            SelectAll();
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit() : this(null) { }

        internal MemoEdit(RepositoryItemMemoEdit properties) : base(properties ?? new RepositoryItemMemoEdit())
        {
            Multiline = true;
            OnPropertiesChanged();
        }

        protected override RepositoryItemTextEdit CreateProperties() => new RepositoryItemMemoEdit();

        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            if (!(base.Properties is RepositoryItemMemoEdit p)) return;
            Multiline = true;
            ScrollBars = p.ScrollBars;
            WordWrap = p.WordWrap;
            AcceptsReturn = p.AcceptsReturn;
            AcceptsTab = p.AcceptsTab;
        }
    }

    /// <summary>A text editor with buttons at its right side; a click raises ButtonClick.</summary>
    public class ButtonEdit : TextEdit
    {
        private readonly FlowLayoutPanel _buttonPanel;
        private EditorButton _defaultButton;

        public ButtonEdit() : this(null) { }

        internal ButtonEdit(RepositoryItemButtonEdit properties) : base(properties)
        {
            _buttonPanel = new FlowLayoutPanel
            {
                Dock = DockStyle.Right,
                FlowDirection = FlowDirection.LeftToRight,
                WrapContents = false,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Margin = Padding.Empty,
                Padding = Padding.Empty,
                Cursor = Cursors.Default
            };
            Controls.Add(_buttonPanel);
            BuildButtons();
        }

        protected override RepositoryItemTextEdit CreateProperties() => new RepositoryItemButtonEdit();

        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;

        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;

        /// <summary>The button shown when Properties.Buttons is empty.</summary>
        protected virtual ButtonPredefines DefaultButtonKind => ButtonPredefines.Ellipsis;

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            if (_buttonPanel == null) return;
            var style = Properties.TextEditStyle;
            // The text box's own ReadOnly: TextEdit.ReadOnly sets Properties.ReadOnly, which would come back here.
            ((TextBox)this).ReadOnly = Properties.ReadOnly || style != TextEditStyles.Standard;
            BuildButtons();
        }

        private void BuildButtons()
        {
            _buttonPanel.SuspendLayout();
            foreach (Control c in _buttonPanel.Controls) c.Dispose();
            _buttonPanel.Controls.Clear();
            var buttons = Properties.Buttons.VisibleButtons;
            if (Properties.Buttons.Count == 0)
                buttons = new[] { _defaultButton ?? (_defaultButton = new EditorButton(DefaultButtonKind)) };
            foreach (var editorButton in buttons)
            {
                // A SimpleButton, which draws its caption at the editor's height under Mono.
                var b = new SimpleButton
                {
                    Text = editorButton.DisplayText,
                    Enabled = editorButton.Enabled,
                    Width = editorButton.Width > 0 ? editorButton.Width : 20,
                    Height = Math.Max(16, ClientSize.Height),
                    Margin = Padding.Empty,
                    FlatStyle = FlatStyle.Flat,
                    TabStop = false,
                    Tag = editorButton
                };
                b.FlatAppearance.BorderSize = 0;
                b.Click += (s, e) => PerformClick(editorButton);
                _buttonPanel.Controls.Add(b);
            }
            _buttonPanel.ResumeLayout();
        }

        /// <summary>Raises ButtonPressed and ButtonClick for the button, on the editor and on its Properties.</summary>
        public virtual void PerformClick(EditorButton button)
        {
            if (!Enabled) return;
            var e = new ButtonPressedEventArgs(button);
            ButtonPressed?.Invoke(this, e);
            ButtonClick?.Invoke(this, e);
            Properties.RaiseButtonClick(this, e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && e.Control || e.KeyCode == Keys.F4 || e.KeyCode == Keys.Down && e.Alt)
            {
                var buttons = Properties.Buttons.VisibleButtons;
                PerformClick(buttons.Length > 0 ? buttons[0] : _defaultButton ?? new EditorButton(DefaultButtonKind));
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }
    }

    /// <summary>A button editor whose drop-down button opens a popup under the text.</summary>
    public abstract class PopupBaseEdit : ButtonEdit
    {
        private ToolStripDropDown _popup;

        protected PopupBaseEdit(RepositoryItemPopupBase properties) : base(properties) { }

        public new RepositoryItemPopupBase Properties => (RepositoryItemPopupBase)base.Properties;

        /// <summary>
        /// QueryPopUp here is a plain EventHandler raised with EventArgs.Empty, so a handler cannot
        /// stop the popup from opening. In DevExpress it passes CancelEventArgs, and setting Cancel
        /// keeps the popup closed.
        /// </summary>
        public event EventHandler QueryPopUp;
        public event EventHandler Popup;
        public event EventHandler CloseUp;

        protected override ButtonPredefines DefaultButtonKind => ButtonPredefines.Combo;

        public bool IsPopupOpen => _popup != null && _popup.Visible;

        /// <summary>The control shown in the popup.</summary>
        protected abstract Control CreatePopupControl();

        protected virtual void OnPopupClosed(Control popupControl) { }

        public override void PerformClick(EditorButton button)
        {
            if (button.Kind == ButtonPredefines.Combo || button.Kind == ButtonPredefines.DropDown)
                ShowPopup();
            base.PerformClick(button);
        }

        public void ShowPopup()
        {
            if (Properties.ReadOnly || !Enabled) return;
            QueryPopUp?.Invoke(this, EventArgs.Empty);
            var content = CreatePopupControl();
            if (content == null) return;
            ClosePopup();
            var host = new ToolStripControlHost(content) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = content.Size };
            _popup = new ToolStripDropDown { Padding = Padding.Empty };
            _popup.Items.Add(host);
            _popup.Closed += (s, e) =>
            {
                OnPopupClosed(content);
                CloseUp?.Invoke(this, EventArgs.Empty);
                Properties.RaiseCloseUp(this);
            };
            Popup?.Invoke(this, EventArgs.Empty);
            Properties.RaisePopup(this);
            _popup.Show(this, new Point(0, Height));
        }

        public void ClosePopup()
        {
            if (_popup == null) return;
            var popup = _popup;
            _popup = null;
            popup.Close();
            popup.Dispose();
        }
    }

    public class DateEdit : PopupBaseEdit
    {
        public DateEdit() : this(null) { }

        internal DateEdit(RepositoryItemDateEdit properties) : base(properties ?? new RepositoryItemDateEdit()) { }

        protected override RepositoryItemTextEdit CreateProperties() => new RepositoryItemDateEdit();

        public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;

        protected override bool ParsesOnCommit => true;

        /// <summary>The date of EditValue; DateTime.MinValue when it holds none.</summary>
        public DateTime DateTime
        {
            get
            {
                var value = EditValue;
                if (value is DateTime d) return d;
                if (value == null || value == DBNull.Value) return DateTime.MinValue;
                return DateTime.TryParse(Convert.ToString(value), out var parsed) ? parsed : DateTime.MinValue;
            }
            set => EditValue = value;
        }

        protected override Control CreatePopupControl()
        {
            var calendar = new MonthCalendar { MaxSelectionCount = 1 };
            if (Properties.MinValue > calendar.MinDate) calendar.MinDate = Properties.MinValue;
            if (Properties.MaxValue < calendar.MaxDate) calendar.MaxDate = Properties.MaxValue;
            var current = DateTime;
            if (current >= calendar.MinDate && current <= calendar.MaxDate) calendar.SetDate(current);
            calendar.DateSelected += (s, e) =>
            {
                var time = DateTime;
                EditValue = e.Start.Date + (time == DateTime.MinValue ? TimeSpan.Zero : time.TimeOfDay);
                IsModified = false;
                ClosePopup();
            };
            return calendar;
        }
    }

    public class TimeEdit : ButtonEdit
    {
        public TimeEdit() : this(null) { }

        internal TimeEdit(RepositoryItemTimeEdit properties) : base(properties ?? new RepositoryItemTimeEdit()) { }

        protected override RepositoryItemTextEdit CreateProperties() => new RepositoryItemTimeEdit();

        public new RepositoryItemTimeEdit Properties => (RepositoryItemTimeEdit)base.Properties;

        protected override bool ParsesOnCommit => true;

        protected override ButtonPredefines DefaultButtonKind => ButtonPredefines.SpinUp;

        public DateTime Time
        {
            get => EditValue is DateTime d ? d : DateTime.MinValue;
            set => EditValue = value;
        }

        /// <summary>
        /// Spin and arrow buttons here always move the time by one minute, whatever part of the
        /// text the caret is in. DevExpress's TimeEdit steps the part of the time at the caret,
        /// such as the hours or the seconds.
        /// </summary>
        public override void PerformClick(EditorButton button)
        {
            if (button.Kind == ButtonPredefines.SpinUp || button.Kind == ButtonPredefines.Up)
                Time = Time.AddMinutes(1);
            else if (button.Kind == ButtonPredefines.SpinDown || button.Kind == ButtonPredefines.Down)
                Time = Time.AddMinutes(-1);
            base.PerformClick(button);
        }
    }

    /// <summary>A drop-down of check boxes; EditValue lists the checked values, joined by SeparatorChar.</summary>
    public class CheckedComboBoxEdit : PopupBaseEdit
    {
        private bool _syncing;

        public CheckedComboBoxEdit() : this(null) { }

        internal CheckedComboBoxEdit(RepositoryItemCheckedComboBoxEdit properties) : base(properties ?? new RepositoryItemCheckedComboBoxEdit())
        {
            Properties.Items.ItemChanged += (s, e) => SyncFromItems();
            Properties.Items.CollectionChanged += (s, e) => SyncFromItems();
        }

        protected override RepositoryItemTextEdit CreateProperties() => new RepositoryItemCheckedComboBoxEdit();

        public new RepositoryItemCheckedComboBoxEdit Properties => (RepositoryItemCheckedComboBoxEdit)base.Properties;

        public override object EditValue
        {
            get => base.EditValue;
            set
            {
                _syncing = true;
                try { Properties.SetCheckedValuesText(value); }
                finally { _syncing = false; }
                base.EditValue = value;
            }
        }

        public void SetEditValue(object value) => EditValue = value;

        public void CheckAll()
        {
            foreach (var item in Properties.Items) item.CheckState = CheckState.Checked;
        }

        private void SyncFromItems()
        {
            if (_syncing) return;
            SetEditValue(Properties.GetCheckedValuesText(), true);
        }

        protected override Control CreatePopupControl()
        {
            var list = new CheckedListBox { CheckOnClick = true, IntegralHeight = false, Width = Math.Max(Width, 150) };
            foreach (var item in Properties.Items)
                list.Items.Add(item, item.CheckState);
            list.Height = Math.Min(300, Math.Max(40, Properties.Items.Count * list.ItemHeight + 8));
            list.ItemCheck += (s, e) => ((CheckedListBoxItem)list.Items[e.Index]).CheckState = e.NewValue;
            return list;
        }
    }

    public class PopupContainerEdit : PopupBaseEdit
    {
        public PopupContainerEdit() : this(null) { }

        internal PopupContainerEdit(RepositoryItemPopupContainerEdit properties) : base(properties ?? new RepositoryItemPopupContainerEdit()) { }

        protected override RepositoryItemTextEdit CreateProperties() => new RepositoryItemPopupContainerEdit();

        public new RepositoryItemPopupContainerEdit Properties => (RepositoryItemPopupContainerEdit)base.Properties;

        protected override Control CreatePopupControl() => Properties.PopupControl;
    }
}
