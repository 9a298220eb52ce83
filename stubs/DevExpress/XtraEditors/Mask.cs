// Stand-in for the DevExpress WinForms suite (not the real library): input masks of the text editors.
// A RegEx mask limits what the editor accepts; a date or numeric mask is the format of the value.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Regular, Simple, Custom, TimeSpan }

    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; } = string.Empty;
        public bool ShowPlaceHolders { get; set; } = true;
        public bool UseMaskAsDisplayFormat { get; set; }
        public bool IgnoreMaskBlank { get; set; } = true;

        /// <summary>Whether the text may be typed: a RegEx mask must match the whole text.</summary>
        public bool IsMatch(string text)
        {
            if (MaskType != MaskType.RegEx || string.IsNullOrEmpty(EditMask) || string.IsNullOrEmpty(text)) return true;
            try
            {
                return Regex.IsMatch(text, "^(?:" + EditMask + ")$");
            }
            catch (System.ArgumentException)
            {
                return true;
            }
        }
    }

    /// <summary>Named mask settings, as a designer writes them ("mask" is the edit mask).</summary>
    public class MaskSettings
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private readonly MaskProperties _mask;

        public MaskSettings() : this(new MaskProperties()) { }

        internal MaskSettings(MaskProperties mask) { _mask = mask; }

        public string MaskExpression
        {
            get => _mask.EditMask;
            set => _mask.EditMask = value;
        }

        public void Set(string name, object value)
        {
            _values[name] = value;
            if (name == "mask") _mask.EditMask = value as string ?? string.Empty;
        }

        public object Get(string name) => _values.TryGetValue(name, out var value) ? value : null;
    }
}
