using System;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemningUI.Properties;
using DevExpress.XtraEditors;
using KonvUiToolbox;

namespace BankAfstemningUI
{
    /// <summary>
    /// Second check for the SYSOP user: the supervisor password that the licence data sets. OK closes only when the
    /// password matches; Cancel leaves DialogResult at Cancel.
    /// </summary>
    public partial class SysopSecurityDlg : XtraForm
    {
        public SysopSecurityDlg()
        {
            InitializeComponent();
        }

        private void okbtn_Click(object sender, EventArgs e)
        {
            if (passwordedt.Text == SystemData.Instance.SuperVisorPassWord)
            {
                DialogResult = DialogResult.OK;
                return;
            }

            Dialogs.ErrorBox(Resources.GenerelSettingsUc_UnLockVersion_Forkert_adgangskode, Text);
            passwordedt.Text = string.Empty;
            passwordedt.Focus();
        }
    }
}
