// Stand-in for the DevExpress WinForms suite (not the real library): DevExpress.Utils.Drawing, a
// thin wrapper of a Graphics for custom-draw events.
using System;
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
    public enum ObjectState { Normal = 0, Hot = 1, Pressed = 2, Disabled = 4, Selected = 8 }

    public class GraphicsCache : IDisposable
    {
        public GraphicsCache(Graphics graphics) { Graphics = graphics; }

        public GraphicsCache(System.Windows.Forms.PaintEventArgs e) : this(e.Graphics) { }

        public Graphics Graphics { get; }

        public void DrawImage(Image image, Point location)
        {
            if (image != null) Graphics.DrawImage(image, location.X, location.Y, image.Width, image.Height);
        }

        public void DrawImage(Image image, Rectangle bounds)
        {
            if (image != null) Graphics.DrawImage(image, bounds);
        }

        public void FillRectangle(Brush brush, Rectangle bounds) => Graphics.FillRectangle(brush, bounds);

        public void DrawString(string text, Font font, Brush brush, Rectangle bounds, StringFormat format)
            => Graphics.DrawString(text, font, brush, bounds, format);

        /// <summary>
        /// Dispose does nothing in this stub, whereas the real GraphicsCache releases the pens,
        /// brushes and other drawing objects it caches.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>Caption geometry of a group-style panel.</summary>
    public class GroupObjectInfoArgs
    {
        public Rectangle Bounds { get; set; }
        public Rectangle CaptionBounds { get; set; }
    }
}
