// Stand-in for the DevExpress WinForms suite (not the real library): look-and-feel and skin selection.
// Cosmetic: the settings are kept and StyleChanged is raised, but nothing is painted differently.
using System;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.Utils.Design;

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, WindowsXP, Skin }

    /// <summary>A skin with its named palette.</summary>
    public class SkinSvgPalette : ISvgPaletteProvider
    {
        public SkinSvgPalette(string skinName, string paletteName = null)
        {
            SkinName = skinName;
            Name = paletteName ?? skinName;
        }

        public string SkinName { get; }
        public string Name { get; }

        public static SkinSvgPalette WXICompact { get; } = new SkinSvgPalette("WXI", "WXI Compact");
    }

    public class UserLookAndFeel
    {
        private static readonly UserLookAndFeel _default = new UserLookAndFeel(null);
        private string _skinName = "Basic";
        private LookAndFeelStyle _style = LookAndFeelStyle.Skin;
        private bool _useDefault = true;

        public UserLookAndFeel(object owner) { Owner = owner; }

        public static UserLookAndFeel Default => _default;

        public object Owner { get; }

        public event EventHandler StyleChanged;

        public string SkinName
        {
            get => _skinName;
            set { if (_skinName == value) return; _skinName = value; OnStyleChanged(); }
        }

        public string ActiveSkinName => UseDefaultLookAndFeel && this != _default ? _default.SkinName : SkinName;

        public string ActiveSvgPaletteName { get; private set; }

        public LookAndFeelStyle Style
        {
            get => _style;
            set { if (_style == value) return; _style = value; OnStyleChanged(); }
        }

        public bool UseDefaultLookAndFeel
        {
            get => _useDefault;
            set { if (_useDefault == value) return; _useDefault = value; OnStyleChanged(); }
        }

        public bool UseWindowsXPTheme { get; set; }

        public DefaultBoolean CompactUIMode { get; set; }

        /// <summary>
        /// Only SkinName changes in this stub, while DevExpress's SetSkinStyle also sets Style to
        /// Skin and turns UseDefaultLookAndFeel off, so here a non-default look-and-feel still
        /// reports the default's skin through ActiveSkinName.
        /// </summary>
        public void SetSkinStyle(string skinName) => SkinName = skinName;

        public void SetSkinStyle(string skinName, string paletteName)
        {
            ActiveSvgPaletteName = paletteName;
            SkinName = skinName;
        }

        public void SetSkinStyle(SkinSvgPalette palette) => SetSkinStyle(palette.SkinName, palette.Name);

        public void SetDefaultStyle() => UseDefaultLookAndFeel = true;

        internal void OnStyleChanged() => StyleChanged?.Invoke(this, EventArgs.Empty);
    }

    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel() { }

        public DefaultLookAndFeel(IContainer container) : this() { container?.Add(this); }

        public UserLookAndFeel LookAndFeel => UserLookAndFeel.Default;
    }

    public static class LookAndFeelHelper
    {
        /// <summary>Raises StyleChanged of the default look-and-feel, as a skin change does.</summary>
        public static void ForceDefaultLookAndFeelChanged() => UserLookAndFeel.Default.OnStyleChanged();
    }
}
