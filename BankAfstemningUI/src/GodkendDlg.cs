using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using KonvBririZaToolbox.Bolig4Integration;

namespace BankAfstemningUI
{
    /// <summary>
    /// Comment dialog for approvals, notes, duplicate marks and posting texts: who and when (shown
    /// with showUser), the comment with its caption, an optional second text and an optional check
    /// box (the reconciled flag). The texts are read after OK; Cancel leaves the caller's data as it
    /// was.
    /// </summary>
    public partial class GodkendDlg : XtraForm
    {
        private bool _showAdditional;

        public GodkendDlg(string userInit, DateTime? date, string text, string label, bool showUser, int type,
            bool showToggle = false, bool toggleValue = false)
            : this(userInit, date, text, label, showUser, (GodkendtTyper)type, showToggle, toggleValue)
        {
        }

        /// <summary>
        /// The kind of text (type) does not change the dialog. An empty label keeps the caption
        /// from the designer.
        /// </summary>
        public GodkendDlg(string userInit, DateTime? date, string text, string label, bool showUser, GodkendtTyper type,
            bool showToggle = false, bool toggleValue = false)
        {
            InitializeComponent();
            initialerlbl.Text = userInit ?? string.Empty;
            tidspunktlbl.Text = date?.ToString("dd-MM-yyyy HH:mm") ?? string.Empty;
            infopnl.Visible = showUser;
            kommentaredt.Text = text ?? string.Empty;
            if (!string.IsNullOrEmpty(label))
                kommentarlbl.Text = label;
            togglechk.Visible = showToggle;
            togglechk.Checked = toggleValue;
        }

        public string Kommentar => kommentaredt.Text;

        /// <summary>
        /// Null when the second text is not shown or left empty, so the caller falls back to its own
        /// text.
        /// </summary>
        public string AdditionalComment => _showAdditional && !string.IsNullOrEmpty(additionaledt.Text) ? additionaledt.Text : null;

        public bool ToggleValue => togglechk.Checked;

        /// <summary>
        /// Shows the second text field under the comment, with its caption; the form grows by the
        /// field's height the first time.
        /// </summary>
        public void ShowAdditionalComment(bool show, string caption, int type)
        {
            if (show && !_showAdditional)
                Height += additionalpnl.Height;
            _showAdditional = show;
            additionalpnl.Visible = show;
            additionallbl.Text = caption ?? string.Empty;
        }

        private void GodkendDlg_Shown(object sender, EventArgs e)
        {
            kommentaredt.Focus();
        }
    }
}
