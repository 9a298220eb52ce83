// Stand-in for the DevExpress WinForms suite (not the real library): forms, user controls, panels,
// group panels with header buttons, splitters and separators, on System.Windows.Forms containers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraEditors.ButtonPanel;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class FormIconOptions
    {
        private readonly Form _form;
        private Image _image;

        internal FormIconOptions(Form form) { _form = form; }

        public Icon Icon
        {
            get => _form.Icon;
            set { if (value != null) _form.Icon = value; }
        }

        /// <summary>The form's icon as an image; a bitmap image also becomes the form's icon.</summary>
        public Image Image
        {
            get => _image;
            set
            {
                _image = value;
                if (value is Bitmap bmp)
                {
                    try { _form.Icon = Icon.FromHandle(bmp.GetHicon()); }
                    catch (Exception ex) when (ex is ArgumentException || ex is ExternalException || ex is NotSupportedException || ex is NotImplementedException) { }
                }
            }
        }

        /// <summary>
        /// The SVG image is only stored in this stub and never becomes the form's icon. In the real
        /// options it sets the vector icon of the form.
        /// </summary>
        public Utils.Svg.SvgImage SvgImage { get; set; }
        public bool ShowIcon { get => _form.ShowIcon; set => _form.ShowIcon = value; }
    }

    /// <summary>
    /// In this stub the form is a plain Form, and nothing here reads LookAndFeel, FormBorderEffect,
    /// Appearance or AllowFormSkin. The window therefore keeps the system frame, whereas the real
    /// XtraForm draws its title bar and borders with the active skin.
    /// </summary>
    public class XtraForm : Form
    {
        public XtraForm()
        {
            IconOptions = new FormIconOptions(this);
        }

        public FormIconOptions IconOptions { get; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel(null);
        public FormBorderEffect FormBorderEffect { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool AllowFormSkin { get; set; } = true;

        public Image BackgroundImageStore
        {
            get => BackgroundImage;
            set => BackgroundImage = value;
        }

        public ImageLayout BackgroundImageLayoutStore
        {
            get => BackgroundImageLayout;
            set => BackgroundImageLayout = value;
        }
    }

    public class XtraUserControl : UserControl
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel(null);
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class XtraScrollableControl : Panel
    {
        public XtraScrollableControl()
        {
            AutoScroll = true;
        }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel(null);
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        private BorderStyles _borderStyle;

        public PanelControl()
        {
            Appearance.Changed += (s, e) => ControlLook.Apply(this, Appearance);
            base.BorderStyle = System.Windows.Forms.BorderStyle.None;
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel(null);
        public Image ContentImage { get; set; }

        /// <summary>NoBorder shows no frame; the other styles a thin one.</summary>
        public new BorderStyles BorderStyle
        {
            get => _borderStyle;
            set
            {
                _borderStyle = value;
                Invalidate();
            }
        }

        protected bool HasBorder => _borderStyle != BorderStyles.NoBorder;

        public override Rectangle DisplayRectangle
        {
            get
            {
                var r = base.DisplayRectangle;
                if (HasBorder) r.Inflate(-1, -1);
                return r;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!HasBorder) return;
            var color = Appearance.BorderColor.IsEmpty ? SystemColors.ControlDark : Appearance.BorderColor;
            using (var pen = new Pen(color))
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            Invalidate();
        }

        public virtual void BeginInit() { }

        public virtual void EndInit() { }
    }

    public class GroupCaptionImageOptions : ImageOptions
    {
        /// <summary>
        /// GroupControl in this stub ignores this setting and always draws the caption image to the
        /// left of the text. The real control uses it to place the image relative to the text.
        /// </summary>
        public GroupElementLocation Location { get; set; }
        public Padding Padding { get; set; }
    }

    /// <summary>
    /// A panel with a caption strip that shows Text and the CustomHeaderButtons. A click on a push
    /// button raises CustomButtonClick; a click on a check button toggles it, and each change of its
    /// Checked state, also from code, raises CustomButtonChecked or CustomButtonUnchecked.
    /// </summary>
    public class GroupControl : PanelControl
    {
        private const int ButtonGap = 2;
        private readonly ToolTip _toolTip = new ToolTip();
        private readonly Dictionary<IBaseButton, Rectangle> _buttonBounds = new Dictionary<IBaseButton, Rectangle>();
        private IBaseButton _hotButton;
        private bool _showCaption = true;

        public GroupControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            BorderStyle = BorderStyles.Default;
            CustomHeaderButtons.ButtonChanged = OnHeaderButtonChanged;
            CustomHeaderButtons.CollectionChanged = () => { LayoutButtons(); Invalidate(); };
            AppearanceCaption.Changed += (s, e) => { PerformLayout(); Invalidate(); };
        }

        public event BaseButtonEventHandler CustomButtonClick;
        public event BaseButtonEventHandler CustomButtonChecked;
        public event BaseButtonEventHandler CustomButtonUnchecked;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseButtonCollection CustomHeaderButtons { get; } = new BaseButtonCollection();

        /// <summary>
        /// This setting is only stored: LayoutButtons always lines the header buttons up from the
        /// caption's right edge. The real control uses it to move them relative to the caption
        /// text.
        /// </summary>
        public GroupElementLocation CustomHeaderButtonsLocation { get; set; }
        public GroupStyle GroupStyle { get; set; }
        public GroupCaptionImageOptions CaptionImageOptions { get; } = new GroupCaptionImageOptions();
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        /// <summary>
        /// This setting is only stored, and the caption strip is always at the top. The real
        /// control can place the caption along any of the four sides.
        /// </summary>
        public Locations CaptionLocation { get; set; }

        public bool ShowCaption
        {
            get => _showCaption;
            set { _showCaption = value; PerformLayout(); Invalidate(); }
        }

        public override string Text
        {
            get => base.Text;
            set { base.Text = value; LayoutButtons(); Invalidate(); }
        }

        private Font CaptionFont => AppearanceCaption.Options.UseFont ? AppearanceCaption.Font : Font;

        /// <summary>Height of the caption strip.</summary>
        public int CaptionHeight
        {
            get
            {
                if (!_showCaption) return 0;
                var pad = CaptionImageOptions.Padding;
                return Math.Max(CaptionFont.Height + 8, 20 + pad.Top + pad.Bottom);
            }
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                var r = base.DisplayRectangle;
                int caption = CaptionHeight;
                return new Rectangle(r.X, r.Y + caption, r.Width, Math.Max(0, r.Height - caption));
            }
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            LayoutButtons();
        }

        private void OnHeaderButtonChanged(IBaseButton button, string property)
        {
            if (property == nameof(BaseButtonProperties.Checked) && button.Properties.Style == ButtonStyle.CheckButton)
            {
                if (button.Properties.Checked)
                {
                    UncheckGroupOf(button);
                    CustomButtonChecked?.Invoke(this, new BaseButtonEventArgs(button));
                }
                else
                {
                    CustomButtonUnchecked?.Invoke(this, new BaseButtonEventArgs(button));
                }
            }
            LayoutButtons();
            Invalidate();
        }

        private void UncheckGroupOf(IBaseButton button)
        {
            int group = button.Properties.GroupIndex;
            if (group < 0) return;
            foreach (var other in CustomHeaderButtons.Where(b => b != button && b.Properties.GroupIndex == group && b.Properties.Checked).ToList())
                other.Properties.Checked = false;
        }

        private string ButtonText(IBaseButton b)
            => b.Properties.UseCaption || b.Properties.ImageOptions?.Image == null ? b.Properties.Caption ?? string.Empty : string.Empty;

        private void LayoutButtons()
        {
            _buttonBounds.Clear();
            if (!_showCaption) return;
            int height = CaptionHeight - 4;
            int x = Width - 4;
            foreach (var b in CustomHeaderButtons.Reverse())
            {
                if (!b.Properties.Visible) continue;
                var text = ButtonText(b);
                var image = b.Properties.ImageOptions?.Image;
                int width = b.Properties.Width > 0 ? b.Properties.Width
                    : Math.Max(height, TextRenderer.MeasureText(text, Font).Width + (image != null ? image.Width + 4 : 0) + 8);
                x -= width;
                _buttonBounds[b] = new Rectangle(x, 2, width, height);
                x -= ButtonGap;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!_showCaption) return;
            var g = e.Graphics;
            var captionRect = new Rectangle(0, 0, Width, CaptionHeight);
            var back = AppearanceCaption.BackColor.IsEmpty ? SystemColors.ControlLight : AppearanceCaption.BackColor;
            using (var brush = new SolidBrush(back))
                g.FillRectangle(brush, captionRect);
            int textLeft = 6 + CaptionImageOptions.Padding.Left;
            var captionImage = CaptionImageOptions.Image;
            if (captionImage != null)
            {
                g.DrawImage(captionImage, textLeft, (CaptionHeight - captionImage.Height) / 2);
                textLeft += captionImage.Width + 4;
            }
            int textRight = _buttonBounds.Count > 0 ? _buttonBounds.Values.Min(r => r.Left) - 4 : Width - 4;
            var fore = AppearanceCaption.ForeColor.IsEmpty ? ForeColor : AppearanceCaption.ForeColor;
            TextRenderer.DrawText(g, Text, CaptionFont, new Rectangle(textLeft, 0, Math.Max(0, textRight - textLeft), CaptionHeight), fore,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            foreach (var pair in _buttonBounds)
                PaintButton(g, pair.Key, pair.Value);
        }

        private void PaintButton(Graphics g, IBaseButton b, Rectangle r)
        {
            bool down = b.Properties.Style == ButtonStyle.CheckButton && b.Properties.Checked;
            var state = !b.Properties.Enabled ? System.Windows.Forms.VisualStyles.PushButtonState.Disabled
                : down ? System.Windows.Forms.VisualStyles.PushButtonState.Pressed
                : b == _hotButton ? System.Windows.Forms.VisualStyles.PushButtonState.Hot
                : System.Windows.Forms.VisualStyles.PushButtonState.Normal;
            ButtonRenderer.DrawButton(g, r, ButtonText(b), Font, false, state);
            var image = b.Properties.ImageOptions?.Image;
            if (image != null)
                g.DrawImage(image, r.Left + 4, r.Top + (r.Height - image.Height) / 2);
        }

        private IBaseButton ButtonAt(Point p) => _buttonBounds.FirstOrDefault(pair => pair.Value.Contains(p)).Key;

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var hot = ButtonAt(e.Location);
            if (hot == _hotButton) return;
            _hotButton = hot;
            _toolTip.SetToolTip(this, hot?.Properties.SuperTip?.ToString() ?? hot?.Properties.ToolTip ?? hot?.Properties.Caption);
            Invalidate(new Rectangle(0, 0, Width, CaptionHeight));
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _hotButton = null;
            Invalidate(new Rectangle(0, 0, Width, CaptionHeight));
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button != MouseButtons.Left) return;
            var b = ButtonAt(e.Location);
            if (b != null) PerformClick(b);
        }

        /// <summary>Acts as a click on the header button: a check button toggles, then CustomButtonClick is raised.</summary>
        public void PerformClick(IBaseButton button)
        {
            if (button == null || !button.Properties.Enabled || !button.Properties.Visible) return;
            if (button.Properties.Style == ButtonStyle.CheckButton)
            {
                if (button.Properties.GroupIndex >= 0 && button.Properties.Checked) return;
                button.Properties.Checked = !button.Properties.Checked;
            }
            CustomButtonClick?.Invoke(this, new BaseButtonEventArgs(button));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _toolTip.Dispose();
            base.Dispose(disposing);
        }
    }

    public class SplitterControl : Splitter
    {
        public SplitterControl()
        {
            MinSize = 10;
        }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel(null);
        public bool ShowSplitGlyph { get; set; }
    }

    /// <summary>A thin horizontal line between controls.</summary>
    public class SeparatorControl : Control, ISupportInitialize
    {
        public SeparatorControl()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
            Size = new Size(100, 20);
        }

        public Color LineColor { get; set; } = Color.Empty;
        public int LineThickness { get; set; } = 1;
        public Orientation LineOrientation { get; set; } = Orientation.Horizontal;
        public Padding LinePadding { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var pen = new Pen(LineColor.IsEmpty ? SystemColors.ControlDark : LineColor, LineThickness))
            {
                if (LineOrientation == Orientation.Horizontal)
                    e.Graphics.DrawLine(pen, LinePadding.Left, Height / 2, Width - LinePadding.Right, Height / 2);
                else
                    e.Graphics.DrawLine(pen, Width / 2, LinePadding.Top, Width / 2, Height - LinePadding.Bottom);
            }
        }

        public void BeginInit() { }

        public void EndInit() { }
    }
}
