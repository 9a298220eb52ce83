using DevExpress.XtraEditors;

namespace BankAfstemningUI.Components
{
    /// <summary>
    /// A button editor whose text wraps over several lines, for values longer than the editor is wide (the
    /// follow-up date formula of EditAccountDlg).
    /// </summary>
    public class MultilineButtonEdit : ButtonEdit
    {
        public MultilineButtonEdit()
        {
            Multiline = true;
            WordWrap = true;
        }
    }
}
