// Stand-in for the DevExpress WinForms suite (not the real library): SVG images. Vector art is not
// drawn here: Render gives a blank, transparent placeholder bitmap of the image's size.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml.Linq;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Design;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils.Design
{
    public interface ISvgPaletteProvider
    {
        string Name { get; }
    }
}

namespace DevExpress.Utils.Svg
{
    [Serializable]
    [TypeConverter(typeof(SvgImageConverter))]
    public class SvgImage
    {
        public SvgImage() : this(24, 24) { }

        public SvgImage(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public SvgImage(Stream stream) : this()
        {
            using (var reader = new StreamReader(stream, Encoding.UTF8))
                ReadSize(reader.ReadToEnd());
        }

        public double Width { get; private set; }
        public double Height { get; private set; }

        public static SvgImage FromStream(Stream stream) => new SvgImage(stream);

        /// <summary>The image of an .svg file's bytes (as Resources hands out a byte[] resource).</summary>
        public static implicit operator SvgImage(byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
                return new SvgImage(stream);
        }

        public static SvgImage FromFile(string path)
        {
            using (var stream = File.OpenRead(path))
                return new SvgImage(stream);
        }

        internal static SvgImage FromText(string svg)
        {
            var image = new SvgImage();
            image.ReadSize(svg);
            return image;
        }

        private void ReadSize(string svg)
        {
            if (string.IsNullOrWhiteSpace(svg)) return;
            try
            {
                var root = XDocument.Parse(svg).Root;
                var viewBox = ((string)root?.Attribute("viewBox"))?.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (viewBox != null && viewBox.Length == 4)
                {
                    Width = ParseLength(viewBox[2], Width);
                    Height = ParseLength(viewBox[3], Height);
                }
                Width = ParseLength((string)root?.Attribute("width"), Width);
                Height = ParseLength((string)root?.Attribute("height"), Height);
            }
            catch (System.Xml.XmlException)
            {
            }
        }

        private static double ParseLength(string text, double fallback)
        {
            if (string.IsNullOrEmpty(text)) return fallback;
            text = text.Trim().Replace("px", "");
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) && v > 0 ? v : fallback;
        }

        /// <summary>A transparent bitmap of the image's size times scaleFactor.</summary>
        public Image Render(ISvgPaletteProvider paletteProvider, double scaleFactor = 1.0,
            DefaultBoolean disableAntialiasing = DefaultBoolean.Default, DefaultBoolean disableTextAntialiasing = DefaultBoolean.Default)
        {
            int w = Math.Max(1, (int)Math.Round(Width * scaleFactor));
            int h = Math.Max(1, (int)Math.Round(Height * scaleFactor));
            var bmp = new Bitmap(w, h);
            using (var g = Graphics.FromImage(bmp))
                g.Clear(Color.Transparent);
            return bmp;
        }
    }

    /// <summary>Reads an SvgImage from the SVG file's bytes or text, as a resource file stores it.</summary>
    public class SvgImageConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            => sourceType == typeof(byte[]) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is byte[] bytes)
                using (var stream = new MemoryStream(bytes))
                    return new SvgImage(stream);
            if (value is string text)
                return SvgImage.FromText(text);
            return base.ConvertFrom(context, culture, value);
        }
    }

    public static class SvgPaletteHelper
    {
        /// <summary>
        /// The state argument is ignored, so the palette depends only on the active skin name.
        /// DevExpress returns the palette for the given object state.
        /// </summary>
        public static ISvgPaletteProvider GetSvgPalette(UserLookAndFeel lookAndFeel, ObjectState state)
            => new SkinSvgPalette((lookAndFeel ?? UserLookAndFeel.Default).ActiveSkinName);
    }
}
