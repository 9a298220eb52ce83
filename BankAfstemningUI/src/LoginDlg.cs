using System;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemningUI.Properties;
using DevExpress.XtraEditors;
using KonvUiToolbox;

namespace BankAfstemningUI
{
    /// <summary>
    /// Login with user name and password. OK checks them at the user server itself and closes only when they are
    /// accepted, so a caller that gets DialogResult.OK may take UserName as logged in.
    /// </summary>
    public partial class LoginDlg : XtraForm
    {
        public LoginDlg(string userName)
        {
            InitializeComponent();
            usernameedt.Text = userName;
        }

        public string UserName => usernameedt.Text.Trim();

        private void LoginDlg_Shown(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(usernameedt.Text))
            {
                usernameedt.Focus();
            }
            else
            {
                passwordedt.Focus();
            }
        }

        private void okbtn_Click(object sender, EventArgs e)
        {
            LoginOk();
        }

        private void LoginOk()
        {
            if (SystemData.Instance.UsdServerHandler.Login(SystemData.Instance.ServiceDetaljer.ServiceNr, UserName, passwordedt.Text, false, ""))
            {
                DialogResult = DialogResult.OK;
                return;
            }

            Dialogs.ErrorBox(Resources.LoginDlg_LoginOk_Forkert_navn_og_eller_kodeord, Resources.LoginDlg_LoginOk_Login_fejl);
            passwordedt.Text = string.Empty;
            passwordedt.Focus();
        }
    }
}
