/*
 * Wraps one check button as a tab-like control whose look follows its checked state and width. The
 * host calls SetText and SetImage and listens on OnButtonClick, which fires on a click or a user
 * toggle but not when Checked is set from code. Resizing switches between icon-only and
 * icon-plus-text, painting clips the button to a left-rounded shape, and the text colour follows
 * the global skin.
 */
using DevExpress.LookAndFeel;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BankAfstemningUI.Components {
    public partial class TabButtonUc : UserControl {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EventHandler<TabButtonUc> OnButtonClick { get; set; } = (a, b) => { };
        
        /// <summary>
        /// Full label kept apart from button.Text, which SetButtonStyle blanks in narrow layouts
        /// and restores from here.
        /// </summary>
        private string _text;

        /// <summary>
        /// True only while the Checked setter runs, so button_CheckedChanged can tell code changes
        /// from user toggles.
        /// </summary>
        private bool CodeSet;

        public TabButtonUc() {
            InitializeComponent();
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
            UpdateForeColor();
            DevExpress.LookAndFeel.UserLookAndFeel.Default.StyleChanged += Default_StyleChanged;
        }

        void Default_StyleChanged(object sender, EventArgs e) {
            UpdateForeColor();
        }

        public void SetImage(Image image) {
            button.ImageOptions.Image = image;
        }

        public void SetText(string text) {
            _text = text;
            button.Text = _text;
            button.ToolTip = _text;
        }

        public bool Checked {
            get { return button.Checked; }
            set {
                // The finally block clears the flag even if the change throws, so later user
                // toggles still raise OnButtonClick.
                CodeSet = true;
                try {
                    button.Checked = value;
                    if (Checked) {
                        button.LookAndFeel.UseDefaultLookAndFeel = true;
                    } else {
                        button.LookAndFeel.UseDefaultLookAndFeel = false;
                        button.LookAndFeel.Style = LookAndFeelStyle.UltraFlat;
                        button.Appearance.BackColor = Color.Transparent;
                    }
                } finally {
                    CodeSet = false;
                }
            }
        }

        private void TabButtonUc_Click(object sender, EventArgs e) {
            OnButtonClick.Invoke(sender,this);
        }

        private void button_CheckedChanged(object sender, EventArgs e) {
            if (CodeSet == false) {
                OnButtonClick.Invoke(sender,this);
            }
        }

        private void SetButtonStyle() {
            // The button stays 20 px narrower than the control; at 150 px or less the text is
            // cleared and the icon centred, at 151 px the text returns with the icon on the left.
            button.Width = Width - 20;
            if (Width <= 150) {
                button.Text = "";
                button.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            } else {
                button.Text = _text;
                button.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            }
        }

        private void TabButtonUc_Resize(object sender, EventArgs e) {
            SetButtonStyle();
        }

        private GraphicsPath GetRoundPath(Rectangle rect) {
            var path = new GraphicsPath();

            // For a 200×40 client rectangle: shrunk to (3,3,194,34), a 34 px half circle forms the
            // left end, x = 3 + 17 = 20, toX = 194 + 10 = 204, y = 3, toY = 36.
            rect.Inflate(-3, -3);
            int height = rect.Height;
            int indent = 0;

            float curveSize = height / 2f;
            path.AddArc(rect.X, rect.Y - 1, height, height, 90, 180);

            float x = rect.X + curveSize + indent;
            float toX = rect.Width + 10;
            float y = rect.Y + indent;
            float toY = (rect.Height - indent+2);
            path.AddLine(x, y, toX, y);
            path.AddLine(toX, y, toX, toY);
            path.AddLine(x, toY, toX, toY);
            path.AddLine(x, toY, x, y);
            path.CloseFigure();

            return path;
        }

        private void customButton_Paint(object sender, PaintEventArgs e) {
            // Rebuilds the clip region on every paint so it tracks the button's current size.
            Rectangle rec = ((DevExpress.XtraEditors.SimpleButton)sender).ClientRectangle;
            ((DevExpress.XtraEditors.SimpleButton)sender).Region = new Region(GetRoundPath(rec));
        }
        
        public void UpdateForeColor() {
            // Takes the button fore colour from the default skin, so it is re-read on each style
            // change.
            var skin = DevExpress.Skins.CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default);
            Color skinColor = skin[DevExpress.Skins.CommonSkins.SkinButton].Color.ForeColor;
            button.ForeColor = skin.TranslateColor(skinColor);
        }
    }
}
