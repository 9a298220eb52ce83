// Stand-in for the DevExpress WinForms suite (not the real library): appearance and display-format
// objects of DevExpress.Utils. Appearance settings are plain properties; a control that shows
// them reads BackColor, ForeColor and Font.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils
{
    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseTextOptions { get; set; }
        public bool UseImage { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class AppearanceObject
    {
        private Color _backColor = Color.Empty;
        private Color _foreColor = Color.Empty;
        private Color _borderColor = Color.Empty;
        private Font _font;

        public event EventHandler Changed;

        public Color BackColor
        {
            get => _backColor;
            set { _backColor = value; Options.UseBackColor = !value.IsEmpty; OnChanged(); }
        }

        public Color BackColor2 { get; set; }

        public Color ForeColor
        {
            get => _foreColor;
            set { _foreColor = value; Options.UseForeColor = !value.IsEmpty; OnChanged(); }
        }

        public Color BorderColor
        {
            get => _borderColor;
            set { _borderColor = value; Options.UseBorderColor = !value.IsEmpty; OnChanged(); }
        }

        public Font Font
        {
            get => _font ?? System.Windows.Forms.Control.DefaultFont;
            set { _font = value; Options.UseFont = value != null; OnChanged(); }
        }

        public AppearanceOptions Options { get; } = new AppearanceOptions();

        public TextOptions TextOptions { get; } = new TextOptions();

        public Brush GetBackBrush(GraphicsCache cache)
        {
            return new SolidBrush(BackColor.IsEmpty ? SystemColors.Window : BackColor);
        }

        /// <summary>
        /// Only the three color fields and the font are copied here. Options, TextOptions and
        /// BackColor2 are not, and the setters that update the Use flags are bypassed, so the
        /// target keeps its own flags. DevExpress's Assign copies the options along with the
        /// settings.
        /// </summary>
        public void Assign(AppearanceObject source)
        {
            if (source == null) return;
            _backColor = source._backColor;
            _foreColor = source._foreColor;
            _borderColor = source._borderColor;
            _font = source._font;
            OnChanged();
        }

        /// <summary>
        /// Options are not reset here, so UseFont can stay true while Font falls back to
        /// Control.DefaultFont. DevExpress's Reset clears the options as well.
        /// </summary>
        public void Reset()
        {
            _backColor = _foreColor = _borderColor = Color.Empty;
            _font = null;
            OnChanged();
        }

        protected virtual void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Format of a shown value: FormatType with a .NET format string.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = string.Empty;
        public IFormatProvider Format { get; set; }

        public string GetDisplayText(object value)
        {
            if (value == null || value == DBNull.Value) return string.Empty;
            if (FormatType == FormatType.None || string.IsNullOrEmpty(FormatString))
                return Convert.ToString(value, CultureInfo.CurrentCulture);
            var provider = Format ?? CultureInfo.CurrentCulture;
            try
            {
                if (FormatType == FormatType.Numeric && !(value is IFormattable) && value is string s
                    && decimal.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out var d))
                    value = d;
                if (FormatType == FormatType.DateTime && value is string ds
                    && DateTime.TryParse(ds, CultureInfo.CurrentCulture, DateTimeStyles.None, out var dt))
                    value = dt;
                return FormatString.Contains("{")
                    ? string.Format(provider, FormatString, value)
                    : value is IFormattable f ? f.ToString(FormatString, provider) : value.ToString();
            }
            catch (FormatException)
            {
                return Convert.ToString(value, CultureInfo.CurrentCulture);
            }
        }
    }
}
