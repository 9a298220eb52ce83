// Stand-in for the DevExpress WinForms suite (not the real library): writes the pages of a printing
// system as a PDF with PDFsharp. Fonts come from the TrueType files of the machine (the Windows
// fonts folder, /usr/share/fonts and the like); a family that is not there is drawn in a sans-serif
// font that is.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace DevExpress.XtraPrinting
{
    internal static class PdfExport
    {
        private const double PointsPerPixel = 72.0 / 96.0;
        private static readonly object FontLock = new object();

        public static void Write(PrintingSystemBase ps, string filePath)
        {
            lock (FontLock)
                if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new SystemFontResolver();
            var document = new PdfDocument();
            document.Info.Subject = ps.PrintingDocument.InfoString ?? string.Empty;
            var pages = ps.Pages.Count > 0 ? ps.Pages : new List<PrintPage> { new PrintPage { Size = new SizeF(794, 1123) } };
            foreach (var printPage in pages)
            {
                var page = document.AddPage();
                page.Width = XUnit.FromPoint(printPage.Size.Width * PointsPerPixel);
                page.Height = XUnit.FromPoint(printPage.Size.Height * PointsPerPixel);
                using (var graphics = XGraphics.FromPdfPage(page))
                    foreach (var brick in printPage.Bricks)
                        Draw(graphics, brick);
            }
            document.Save(filePath);
        }

        private static XRect ToPoints(RectangleF r)
            => new XRect(r.X * PointsPerPixel, r.Y * PointsPerPixel, r.Width * PointsPerPixel, r.Height * PointsPerPixel);

        private static void Draw(XGraphics graphics, PrintBrick brick)
        {
            var rect = ToPoints(brick.Bounds);
            if (!brick.BackColor.IsEmpty && brick.BackColor.A > 0)
                graphics.DrawRectangle(new XSolidBrush(XColor.FromArgb(brick.BackColor.ToArgb())), rect);
            if (brick.Image != null) DrawImage(graphics, brick.Image, rect);
            if (!string.IsNullOrEmpty(brick.Text)) DrawText(graphics, brick, rect);
            if (brick.Borders != BorderSide.None)
            {
                var pen = new XPen(XColor.FromArgb(brick.BorderColor.ToArgb()), 0.5);
                if ((brick.Borders & BorderSide.Left) != 0) graphics.DrawLine(pen, rect.Left, rect.Top, rect.Left, rect.Bottom);
                if ((brick.Borders & BorderSide.Top) != 0) graphics.DrawLine(pen, rect.Left, rect.Top, rect.Right, rect.Top);
                if ((brick.Borders & BorderSide.Right) != 0) graphics.DrawLine(pen, rect.Right, rect.Top, rect.Right, rect.Bottom);
                if ((brick.Borders & BorderSide.Bottom) != 0) graphics.DrawLine(pen, rect.Left, rect.Bottom, rect.Right, rect.Bottom);
            }
        }

        private static void DrawImage(XGraphics graphics, Image image, XRect rect)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                using (var picture = XImage.FromStream(stream))
                    graphics.DrawImage(picture, rect);
            }
        }

        private static void DrawText(XGraphics graphics, PrintBrick brick, XRect rect)
        {
            var font = brick.Font ?? System.Windows.Forms.Control.DefaultFont;
            var style = (font.Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular) | (font.Italic ? XFontStyleEx.Italic : XFontStyleEx.Regular);
            var xfont = new XFont(font.FontFamily.Name, font.SizeInPoints, style);
            var brush = new XSolidBrush(XColor.FromArgb(brick.ForeColor.ToArgb()));
            var inner = new XRect(rect.X + 1.5, rect.Y, Math.Max(0, rect.Width - 3), rect.Height);
            var lines = brick.WordWrap ? Wrap(graphics, brick.Text, xfont, inner.Width) : brick.Text.Replace("\r\n", "\n").Split('\n');
            var lineHeight = xfont.GetHeight();
            var blockHeight = lineHeight * lines.Count;
            var top = brick.LineAlignment == StringAlignment.Center ? inner.Y + (inner.Height - blockHeight) / 2
                : brick.LineAlignment == StringAlignment.Far ? inner.Bottom - blockHeight : inner.Y;
            var format = new XStringFormat
            {
                Alignment = brick.Alignment == StringAlignment.Center ? XStringAlignment.Center : brick.Alignment == StringAlignment.Far ? XStringAlignment.Far : XStringAlignment.Near,
                LineAlignment = XLineAlignment.Near
            };
            var state = graphics.Save();
            graphics.IntersectClip(rect);
            foreach (var line in lines)
            {
                graphics.DrawString(line, xfont, brush, new XRect(inner.X, top, inner.Width, lineHeight), format);
                top += lineHeight;
            }
            graphics.Restore(state);
        }

        private static IList<string> Wrap(XGraphics graphics, string text, XFont font, double width)
        {
            var lines = new List<string>();
            foreach (var paragraph in text.Replace("\r\n", "\n").Split('\n'))
            {
                var line = string.Empty;
                foreach (var word in paragraph.Split(' '))
                {
                    var candidate = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && graphics.MeasureString(candidate, font).Width > width)
                    {
                        lines.Add(line);
                        line = word;
                    }
                    else line = candidate;
                }
                lines.Add(line);
            }
            return lines;
        }

        /// <summary>Finds the TrueType file of a font family on this machine, else a common sans-serif one.</summary>
        private sealed class SystemFontResolver : IFontResolver
        {
            private static readonly string[] Fallbacks = { "arial", "liberationsans", "dejavusans", "freesans", "notosans" };
            private readonly Dictionary<string, string> _files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            public SystemFontResolver()
            {
                var home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                var folders = new[]
                {
                    Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts", "/usr/local/share/fonts",
                    Path.Combine(home, ".fonts"), Path.Combine(home, ".local/share/fonts"), "/Library/Fonts", "/System/Library/Fonts"
                };
                foreach (var folder in folders.Where(f => !string.IsNullOrEmpty(f) && Directory.Exists(f)))
                    foreach (var file in Directory.EnumerateFiles(folder, "*.ttf", SearchOption.AllDirectories))
                    {
                        var key = Normalize(Path.GetFileNameWithoutExtension(file));
                        if (!_files.ContainsKey(key)) _files[key] = file;
                    }
            }

            private static string Normalize(string name) => new string(name.Where(char.IsLetterOrDigit).ToArray()).ToLowerInvariant();

            public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
            {
                foreach (var family in new[] { Normalize(familyName) }.Concat(Fallbacks))
                {
                    var file = Find(family, bold, italic);
                    if (file != null) return new FontResolverInfo(file);
                    file = Find(family, false, false);
                    if (file != null) return new FontResolverInfo(file, bold, italic);
                }
                var any = _files.Values.FirstOrDefault();
                if (any == null) throw new InvalidOperationException("No TrueType font was found on this machine for the PDF.");
                return new FontResolverInfo(any, bold, italic);
            }

            private string Find(string family, bool bold, bool italic)
            {
                var suffixes = bold && italic ? new[] { "bolditalic", "boldoblique", "bi", "z" }
                    : bold ? new[] { "bold", "bd", "b" }
                    : italic ? new[] { "italic", "oblique", "i" }
                    : new[] { "", "regular", "book", "roman" };
                foreach (var suffix in suffixes)
                    if (_files.TryGetValue(family + suffix, out var file)) return file;
                return null;
            }

            public byte[] GetFont(string faceName) => File.ReadAllBytes(faceName);
        }
    }
}
