/*
 * Shows a fixed string in a read-only memo editor without scrollbars.
 */
using System.Windows.Forms;

namespace BankAfstemningUI.Components {
    public partial class TextUc : UserControl {
        public TextUc(string text) {
            InitializeComponent();
            textedt.Text = text;
        }
    }
}
