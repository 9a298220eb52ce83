// Stand-in for the DevExpress WinForms suite (not the real library): the wait indicator, a caption and
// a description over a running (marquee) progress bar.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraWaitForm
{
    public class ProgressPanel : UserControl
    {
        private readonly Label _caption = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 18, Font = new Font(Control.DefaultFont, FontStyle.Bold) };
        private readonly Label _description = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 18 };
        private readonly ProgressBar _bar = new ProgressBar { Dock = DockStyle.Left, Style = ProgressBarStyle.Marquee, Width = 36, MarqueeAnimationSpeed = 40 };
        private readonly Panel _texts = new Panel { Dock = DockStyle.Fill };

        public ProgressPanel()
        {
            _texts.Controls.Add(_description);
            _texts.Controls.Add(_caption);
            Controls.Add(_texts);
            Controls.Add(_bar);
            Size = new Size(246, 66);
            Appearance.Changed += (s, e) => { if (!Appearance.BackColor.IsEmpty) BackColor = Appearance.BackColor; };
            AppearanceCaption.Changed += (s, e) => ApplyLook(_caption, AppearanceCaption);
            AppearanceDescription.Changed += (s, e) => ApplyLook(_description, AppearanceDescription);
            Caption = "Please Wait";
            Description = "Loading ...";
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDescription { get; } = new AppearanceObject();
        /// <summary>
        /// ContentAlignment and ImageHorzOffset are only stored: the bar stays docked left and the
        /// texts fill the rest, where DevExpress uses them to place the content and the image.
        /// </summary>
        public ContentAlignment ContentAlignment { get; set; } = ContentAlignment.MiddleLeft;
        public int ImageHorzOffset { get; set; }

        public string Caption
        {
            get => _caption.Text;
            set => _caption.Text = value;
        }

        public string Description
        {
            get => _description.Text;
            set => _description.Text = value;
        }

        public bool ShowCaption
        {
            get => _caption.Visible;
            set => _caption.Visible = value;
        }

        public bool ShowDescription
        {
            get => _description.Visible;
            set => _description.Visible = value;
        }

        private static void ApplyLook(Label label, AppearanceObject appearance)
        {
            if (appearance.Options.UseFont) label.Font = appearance.Font;
            if (!appearance.ForeColor.IsEmpty) label.ForeColor = appearance.ForeColor;
        }
    }
}
