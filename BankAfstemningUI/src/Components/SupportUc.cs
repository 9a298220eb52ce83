using System;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemningUI.UiHelper;

namespace BankAfstemningUI.Components
{
    /// <summary>
    /// The support pop-up of the main window: remote support, a mail to support, the customer portal and the FAQ,
    /// each opened outside the program. DoHide asks the main window to hide the pop-up after a choice.
    /// </summary>
    public partial class SupportUc : UserControl
    {
        public event EventHandler DoHide;

        public SupportUc()
        {
            InitializeComponent();
        }

        private void Open(string target)
        {
            DoHide?.Invoke(this, EventArgs.Empty);
            ProcessStarter.Start(target);
        }

        private void teamviewerbtn_Click(object sender, EventArgs e)
        {
            Open(SystemData.Instance.TeamViewerLink);
        }

        private void mailbtn_Click(object sender, EventArgs e)
        {
            Open("mailto:" + SystemData.Instance.SupportMailadress + "?subject=Support Bankafstemning");
        }

        private void portalbtn_Click(object sender, EventArgs e)
        {
            Open(SystemData.Instance.ValdafenPortalUrl);
        }

        private void faqbtn_Click(object sender, EventArgs e)
        {
            Open(SystemData.Instance.FaqUrl);
        }
    }
}
