/*
 * A rich text box that starts with centred text alignment and adds one extended window style bit
 * when its native window is created.
 */
using System.Windows.Forms;

namespace BankAfstemningUI.Components
{
    public class CustomRtf : RichTextBox
    {
        public CustomRtf() : base()
        {
            SelectionAlignment = HorizontalAlignment.Center;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams p = base.CreateParams;
                // OR keeps every style bit the base set and adds this one.
                p.ExStyle |= 0x20;
                return p;
            }
        }
    }
}
