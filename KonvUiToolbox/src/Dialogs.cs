using System.Windows.Forms;

namespace KonvUiToolbox
{
    /// <summary>
    /// The program's message boxes: errors, information and questions, each with a caption.
    /// </summary>
    public static class Dialogs
    {
        public static DialogResult ShowBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(text, caption, buttons, icon, defaultButton);
        }

        public static void ErrorBox(string text, string caption)
        {
            ShowBox(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }

        public static void InformationBox(string text, string caption = "")
        {
            ShowBox(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// A question with Yes and No unless other buttons are given; the answer is the button chosen.
        /// </summary>
        public static DialogResult QuestionBox(string text, string caption, MessageBoxButtons buttons = MessageBoxButtons.YesNo,
            MessageBoxIcon icon = MessageBoxIcon.Question, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            return ShowBox(text, caption, buttons, icon, defaultButton);
        }
    }
}
