using System.Drawing;
using System.Windows.Forms;

namespace KonvUiToolbox
{
    /// <summary>
    /// Asks the user for one value in a small dialog with a prompt, an input field and OK/Cancel.
    /// </summary>
    public static class InputQuery
    {
        public enum FieldDataType
        {
            String
        }

        /// <summary>
        /// Shows the dialog with value as the start text. OK gives true and the entered value in value;
        /// Cancel gives false and leaves value as it was.
        /// </summary>
        public static bool Execute(string title, string prompt, FieldDataType dataType, ref object value)
        {
            using (var form = new Form())
            {
                var label = new Label { Text = prompt, Location = new Point(12, 12), AutoSize = true };
                var input = new TextBox { Text = value?.ToString() ?? "", Location = new Point(12, 36), Width = 300 };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(156, 70) };
                var cancel = new Button { Text = "Annuller", DialogResult = DialogResult.Cancel, Location = new Point(237, 70) };
                form.Text = title;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MinimizeBox = form.MaximizeBox = false;
                form.ClientSize = new Size(324, 105);
                form.Controls.AddRange(new Control[] { label, input, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK)
                    return false;
                value = input.Text;
                return true;
            }
        }
    }
}
