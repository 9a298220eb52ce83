// Stand-in for the DevExpress WinForms suite (not the real library): image settings of controls and
// items. The image a control shows is Image, else the (blank placeholder) rendering of SvgImage.
using System;
using System.Drawing;
using DevExpress.Utils.Svg;

namespace DevExpress.Utils
{
    public class ImageOptions
    {
        private Image _image;
        private SvgImage _svgImage;
        private Size _svgImageSize;

        public event EventHandler Changed;

        public Image Image { get => _image; set { _image = value; OnChanged(); } }
        public SvgImage SvgImage { get => _svgImage; set { _svgImage = value; OnChanged(); } }
        public Size SvgImageSize { get => _svgImageSize; set { _svgImageSize = value; OnChanged(); } }
        public SvgImageColorizationMode SvgImageColorizationMode { get; set; }
        public int ImageIndex { get; set; } = -1;
        public object Images { get; set; }

        public bool HasImage => _image != null || _svgImage != null;

        /// <summary>Image, or SvgImage rendered at SvgImageSize (or its own size); null without either.</summary>
        public Image GetImage()
        {
            if (_image != null) return _image;
            if (_svgImage == null) return null;
            double scale = _svgImageSize.IsEmpty || _svgImage.Width <= 0 ? 1.0 : _svgImageSize.Width / _svgImage.Width;
            return _svgImage.Render(null, scale);
        }

        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }
}
