/*
 * Pairs a Windows Forms DialogResult with a caption string.
 */
using System.Windows.Forms;

namespace BankAfstemning.Utility
{
    public class DialogButtonText
    {
        public DialogResult DialogButtonResult { get; set; }
        public string Caption { get; set; }
    }
}
