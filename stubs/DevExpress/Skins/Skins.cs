// Stand-in for the DevExpress WinForms suite (not the real library): skins. Cosmetic: a skin is a set of
// named elements whose colours and images can be read and replaced, and nothing paints with them.
using System.Collections.Generic;
using System.Drawing;
using DevExpress.LookAndFeel;

namespace DevExpress.Skins
{
    public class SkinColor
    {
        public Color BackColor { get; set; } = Color.Empty;
        public Color ForeColor { get; set; } = SystemColors.ControlText;
        public Color BorderColor { get; set; } = Color.Empty;
    }

    public class SkinImage
    {
        public Image Image { get; private set; }
        public Color TransparentColor { get; private set; }

        public void SetImage(Image image, Color transparentColor)
        {
            Image = image;
            TransparentColor = transparentColor;
        }

        internal SkinImage(Image image) { Image = image; }
    }

    public class SkinElement
    {
        internal SkinElement(string name)
        {
            ElementName = name;
            Image = new SkinImage(new Bitmap(8, 8));
        }

        public string ElementName { get; }
        public SkinColor Color { get; } = new SkinColor();
        public SkinImage Image { get; }
    }

    public class Skin
    {
        private readonly Dictionary<string, SkinElement> _elements = new Dictionary<string, SkinElement>();

        internal Skin(string name) { Name = name; }

        public string Name { get; }

        public SkinElement this[string elementName]
        {
            get
            {
                // An unknown element name here creates and keeps a new element with a blank 8-by-8
                // bitmap, where DevExpress gives null.
                if (!_elements.TryGetValue(elementName, out var element))
                    _elements[elementName] = element = new SkinElement(elementName);
                return element;
            }
        }

        /// <summary>The colour as this skin shows it; the stand-in's skins keep colours as given.</summary>
        public Color TranslateColor(Color color) => color;

        private static readonly Dictionary<string, Skin> _skins = new Dictionary<string, Skin>();

        internal static Skin Get(string product, UserLookAndFeel lookAndFeel)
        {
            var key = product + "/" + (lookAndFeel ?? UserLookAndFeel.Default).ActiveSkinName;
            lock (_skins)
            {
                if (!_skins.TryGetValue(key, out var skin))
                    _skins[key] = skin = new Skin(key);
                return skin;
            }
        }
    }

    public static class CommonSkins
    {
        public const string SkinButton = "Button";
        public const string SkinGroupPanel = "GroupPanel";
        public const string SkinLabel = "Label";

        public static Skin GetSkin(UserLookAndFeel lookAndFeel) => Skin.Get("Common", lookAndFeel);
    }

    public static class FormSkins
    {
        public const string SkinFormCaption = "FormCaption";
        public const string SkinFormFrameLeft = "FormFrameLeft";
        public const string SkinFormFrameRight = "FormFrameRight";
        public const string SkinFormFrameBottom = "FormFrameBottom";

        public static Skin GetSkin(UserLookAndFeel lookAndFeel) => Skin.Get("Form", lookAndFeel);
    }
}

namespace DevExpress.UserSkins
{
    public static class BonusSkins
    {
        public static bool Registered { get; private set; }

        /// <summary>
        /// Register in this stub only sets Registered and adds no skins, unlike DevExpress, which
        /// registers the bonus skins with its skin manager.
        /// </summary>
        public static void Register() => Registered = true;
    }
}
