using DevExpress.LookAndFeel;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BankAfstemningUI.Components
{
    /// <summary>
    /// A tab button of the settings panels: TabButtonUc without an image, with a border colour.
    /// </summary>
    public partial class TabControlButtonUc : UserControl
    {
        /// <summary>
        /// Starts as an empty handler so Invoke works when nobody has subscribed; hidden from the designer so it is
        /// never serialized.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EventHandler<TabControlButtonUc> OnButtonClick { get; set; } = (a, b) => { };

        /// <summary>
        /// True while the Checked setter runs, so CheckedChanged from code does not raise OnButtonClick; only user
        /// toggles do.
        /// </summary>
        private bool _codeSet;

        public TabControlButtonUc()
        {
            InitializeComponent();
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
        }

        public void SetText(string text)
        {
            button.Text = text;
            button.ToolTip = text;
        }

        /// <summary>
        /// The colour of the button's border; Color.Empty keeps the skin's border.
        /// </summary>
        public Color BorderColor
        {
            get => button.Appearance.BorderColor;
            set
            {
                button.Appearance.BorderColor = value;
                button.Appearance.Options.UseBorderColor = !value.IsEmpty;
            }
        }

        public bool Checked
        {
            get => button.Checked;
            set
            {
                _codeSet = true;
                try
                {
                    button.Checked = value;
                    // A checked button takes the current skin look; an unchecked one is flat so it blends with the
                    // background.
                    button.LookAndFeel.UseDefaultLookAndFeel = value;
                    if (!value)
                    {
                        button.LookAndFeel.Style = LookAndFeelStyle.UltraFlat;
                    }
                }
                finally
                {
                    _codeSet = false;
                }
            }
        }

        private void TabControlButtonUc_Click(object sender, EventArgs e)
        {
            OnButtonClick.Invoke(sender, this);
        }

        private void button_CheckedChanged(object sender, EventArgs e)
        {
            if (!_codeSet)
            {
                OnButtonClick.Invoke(sender, this);
            }
        }
    }
}
