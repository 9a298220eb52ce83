// Stand-in for the DevExpress WinForms suite (not the real library): buttons and labels on
// System.Windows.Forms.Button, CheckBox and Label.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class SimpleButtonImageOptions : ImageOptions
    {
        public ImageLocation Location { get; set; }
        public ImageAlignToText ImageToTextAlignment { get; set; }
        public int ImageToTextIndent { get; set; } = -1;
        public ContentAlignment Alignment { get; set; } = ContentAlignment.MiddleCenter;
    }

    /// <summary>Shared helper: a tool tip per control, and an appearance applied to a control.</summary>
    internal static class ControlLook
    {
        private static readonly ToolTip _toolTip = new ToolTip();

        public static void SetToolTip(Control control, string text) => _toolTip.SetToolTip(control, text);

        public static void Apply(Control control, AppearanceObject appearance)
        {
            if (!appearance.BackColor.IsEmpty) control.BackColor = appearance.BackColor;
            if (!appearance.ForeColor.IsEmpty) control.ForeColor = appearance.ForeColor;
            if (appearance.Options.UseFont) control.Font = appearance.Font;
        }

        public static ContentAlignment ToContentAlignment(HorzAlignment alignment, ContentAlignment fallback)
        {
            switch (alignment)
            {
                case HorzAlignment.Near: return ContentAlignment.MiddleLeft;
                case HorzAlignment.Center: return ContentAlignment.MiddleCenter;
                case HorzAlignment.Far: return ContentAlignment.MiddleRight;
                default: return fallback;
            }
        }

        public static ContentAlignment ImageAlign(ImageLocation location)
        {
            switch (location)
            {
                case ImageLocation.TopLeft: return ContentAlignment.TopLeft;
                case ImageLocation.TopCenter: return ContentAlignment.TopCenter;
                case ImageLocation.TopRight: return ContentAlignment.TopRight;
                case ImageLocation.MiddleLeft: return ContentAlignment.MiddleLeft;
                case ImageLocation.MiddleRight: return ContentAlignment.MiddleRight;
                case ImageLocation.BottomLeft: return ContentAlignment.BottomLeft;
                case ImageLocation.BottomCenter: return ContentAlignment.BottomCenter;
                case ImageLocation.BottomRight: return ContentAlignment.BottomRight;
                default: return ContentAlignment.MiddleCenter;
            }
        }
    }

    public class SimpleButton : Button
    {
        private string _toolTip;
        private bool _lowPaint;

        public SimpleButton()
        {
            ImageOptions.Changed += (s, e) => ApplyImage();
            Appearance.Changed += (s, e) => ControlLook.Apply(this, Appearance);
        }

        public SimpleButtonImageOptions ImageOptions { get; } = new SimpleButtonImageOptions();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearancePressed { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel(null);
        public PaintStyles PaintStyle { get; set; }
        public DefaultBoolean ShowFocusRectangle { get; set; }
        public bool AllowFocus { get => TabStop; set => TabStop = value; }
        /// <summary>
        /// This is only stored and never read. In DevExpress, an assigned style controller supplies
        /// the button's appearance.
        /// </summary>
        public IStyleController StyleController { get; set; }

        public string ToolTip
        {
            get => _toolTip;
            set { _toolTip = value; ControlLook.SetToolTip(this, value); }
        }

        /// <summary>Empty while Mono paints a button too low for its caption (see OnPaint).</summary>
        public override string Text
        {
            get => _lowPaint ? string.Empty : base.Text;
            set => base.Text = value;
        }

        /// <summary>
        /// Mono leaves out (or, by font, clips) the caption of a button less than 9 pixels higher than its font,
        /// such as one 20 pixels high: the caption is drawn here then, in the middle of the button.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            var low = ClientSize.Height - 8 <= Font.Height;
            _lowPaint = low;
            try { base.OnPaint(pevent); }
            finally { _lowPaint = false; }
            if (low)
                TextRenderer.DrawText(pevent.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        private void ApplyImage()
        {
            Image = ImageOptions.GetImage();
            ImageAlign = ControlLook.ImageAlign(ImageOptions.Location);
            if (Image != null && !string.IsNullOrEmpty(Text))
                TextImageRelation = ImageOptions.ImageToTextAlignment == ImageAlignToText.RightCenter
                    ? TextImageRelation.TextBeforeImage : TextImageRelation.ImageBeforeText;
        }
    }

    /// <summary>A button that stays down when clicked: a click toggles Checked, which raises CheckedChanged.</summary>
    public class CheckButton : SimpleButton
    {
        private bool _checked;

        public event EventHandler CheckedChanged;

        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value) return;
                _checked = value;
                OnCheckedChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// This is only stored. In DevExpress, check buttons with the same group index act as a
        /// radio group, so only one can be down. This stub lets any number of them stay checked.
        /// </summary>
        public int GroupIndex { get; set; } = -1;

        protected override void OnClick(EventArgs e)
        {
            Checked = !Checked;
            base.OnClick(e);
        }

        protected virtual void OnCheckedChanged(EventArgs e)
        {
            var pressed = AppearancePressed.BackColor.IsEmpty ? SystemColors.ControlLight : AppearancePressed.BackColor;
            BackColor = Checked ? pressed : Appearance.BackColor.IsEmpty ? SystemColors.Control : Appearance.BackColor;
            CheckedChanged?.Invoke(this, e);
        }
    }

    public class LabelImageOptions : ImageOptions
    {
        public ContentAlignment Alignment { get; set; } = ContentAlignment.MiddleCenter;
    }

    public class LabelControl : Label
    {
        private string _toolTip;
        private BorderStyles _borderStyle;

        public LabelControl()
        {
            AutoSize = true;
            Appearance.Changed += (s, e) => ApplyAppearance();
            ImageOptions.Changed += (s, e) => ApplyImage();
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public LabelImageOptions ImageOptions { get; } = new LabelImageOptions();
        public ImageAlignToText ImageAlignToText { get; set; }
        /// <summary>
        /// This is only stored. The label keeps WinForms AutoSize on, so the DevExpress modes
        /// Vertical and None have no effect here.
        /// </summary>
        public LabelAutoSizeMode AutoSizeMode { get; set; }
        /// <summary>
        /// This is only stored and never read. In DevExpress, the label would take its appearance
        /// from the assigned controller.
        /// </summary>
        public IStyleController StyleController { get; set; }
        /// <summary>
        /// This is only stored. DevExpress formats HTML-like tags in Text when this is true, but
        /// this stub shows the text as it is, tags included.
        /// </summary>
        public bool AllowHtmlString { get; set; }

        public new BorderStyles BorderStyle
        {
            get => _borderStyle;
            set
            {
                _borderStyle = value;
                base.BorderStyle = value == BorderStyles.NoBorder || value == BorderStyles.Default
                    ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        public string ToolTip
        {
            get => _toolTip;
            set { _toolTip = value; ControlLook.SetToolTip(this, value); }
        }

        private void ApplyAppearance()
        {
            ControlLook.Apply(this, Appearance);
            TextAlign = ControlLook.ToContentAlignment(Appearance.TextOptions.HAlignment, TextAlign);
        }

        private void ApplyImage()
        {
            Image = ImageOptions.GetImage();
            ImageAlign = ImageOptions.Alignment;
        }
    }
}
