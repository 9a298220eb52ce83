using System.Windows.Forms;

namespace KonvToolboxWin
{
    /// <summary>
    /// A text box whose copy, cut, paste and select-all keys work wherever it is hosted, also
    /// inside containers that take the shortcut keys for themselves.
    /// </summary>
    public class ClipboardTextBox : TextBox
    {
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Control | Keys.C:
                case Keys.Control | Keys.Insert:
                    Copy();
                    return true;
                case Keys.Control | Keys.X:
                case Keys.Shift | Keys.Delete:
                    Cut();
                    return true;
                case Keys.Control | Keys.V:
                case Keys.Shift | Keys.Insert:
                    Paste();
                    return true;
                case Keys.Control | Keys.A:
                    SelectAll();
                    return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
