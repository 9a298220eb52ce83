/*
 * Shows a modal password dialog and returns what was typed, or an empty string when it is closed
 * any way other than OK.
 */
using System.Windows.Forms;

namespace BankAfstemningUI.UiHelper {
    public static class Prompt {
        public static string EnterPassword(string text, string caption) {
            var prompt = new Form {
                Width = 500,
                Height = 150,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                Text = caption,
                StartPosition = FormStartPosition.CenterScreen,
            };

            var textLabel = new Label {
                Left = 50, Top = 20, Text = text,
            };

            var textBox = new TextBox {
                Left = 50, Top = 40, Width = 400, UseSystemPasswordChar = true,
            };

            var confirmation = new Button {
                Text = Properties.Resources.Prompt_EnterPassword_Ok,
                Left = 250,
                Width = 100,
                Top = 70,
                DialogResult = DialogResult.OK,
            };

            var cancel = new Button {
                Text = Properties.Resources.Prompt_EnterPassword_Fortryd,
                Left = 350,
                Width = 100,
                Top = 70,
                DialogResult = DialogResult.Cancel,
            };

            // The button's DialogResult already closes the modal form, and this handler closes it
            // too; AcceptButton makes Enter act as OK.
            confirmation.Click += (sender, e) => prompt.Close();

            prompt.Controls.Add(textBox);
            prompt.Controls.Add(confirmation);
            prompt.Controls.Add(cancel);
            prompt.Controls.Add(textLabel);
            prompt.AcceptButton = confirmation;

            // An empty string comes back both on cancel and when OK is pressed with an empty box,
            // so callers cannot tell the two apart.
            return prompt.ShowDialog() == DialogResult.OK ? textBox.Text : string.Empty;
        }
    }
}
