/*
 * A panel with no background fill of its own that requests a transparent window style.
 */
using System.Windows.Forms;

namespace BankAfstemningUI.Components {
    public class TransparentPanel : Panel {
        protected override CreateParams CreateParams {
            get {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x00000020; // WS_EX_TRANSPARENT
                return cp;
            }
        }

        /// <summary>
        /// Left empty so nothing is painted over what lies behind.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) {
        }
    }
}
