using System;
using System.Windows.Forms;
using BankAfstemning.Models;
using DevExpress.XtraEditors;

namespace BankAfstemningUI
{
    /// <summary>
    /// The data of a new liquidity account (CheckKonto) in the housing system for a bank account:
    /// finance unit and account, reg. and account number, and the account's text. The text starts
    /// as the bank account's name, the unit and account as the ones it is linked to. OK closes
    /// only with a unit and an account chosen.
    /// </summary>
    public partial class LikvidDlg : XtraForm
    {
        public LikvidDlg(BankAccount bankAccount)
        {
            InitializeComponent();
            financeAccountUc1.ShowInvertAmount = false;
            if (bankAccount == null)
                return;

            tekstedt.Text = bankAccount.Name ?? string.Empty;
            if (bankAccount.FinSelskabNr.GetValueOrDefault() > 0)
            {
                financeAccountUc1.FinselskabNr = bankAccount.FinSelskabNr;
                financeAccountUc1.Art = bankAccount.Art;
            }
        }

        public int FinselskabNr => financeAccountUc1.FinselskabNr.GetValueOrDefault();

        public string Art => financeAccountUc1.Art;

        public string RegNr
        {
            get => regnredt.Text;
            set => regnredt.Text = value;
        }

        public string KontoNr
        {
            get => kontonredt.Text;
            set => kontonredt.Text = value;
        }

        public string LikvidTekst => tekstedt.Text;

        private void okbtn_Click(object sender, EventArgs e)
        {
            if (!financeAccountUc1.FinselskabNr.HasValue || string.IsNullOrEmpty(financeAccountUc1.Art))
            {
                financeAccountUc1.Focus();
                return;
            }

            DialogResult = DialogResult.OK;
        }
    }
}
