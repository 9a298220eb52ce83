using System.Collections.Generic;
using System.Windows.Forms;
using BankAfstemning.Models;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using KonvBririZaToolbox.Kode;

namespace BankAfstemningUI
{
    /// <summary>
    /// Edits the liquidity status of a ledger account; the choices are the housing system's
    /// LikvidStatus codes. The account itself is not changed here: the caller reads LikvidStatus
    /// after OK.
    /// </summary>
    public partial class AccountSettingsDlg : XtraForm
    {
        public AccountSettingsDlg(ExternalAccount account)
        {
            InitializeComponent();
            foreach (var kode in BoligKoder.LikvidKoder ?? new List<Kode>())
            {
                likvidstatuscbe.Properties.Items.Add(new ImageComboBoxItem(kode.KodeTekst, kode.KodeId));
            }

            kontolbl.Text = $"{account.FinSelskabNr} / {account.Art} {account.Name}";
            likvidstatuscbe.EditValue = account.LikvidStatus;
        }

        public int? LikvidStatus => likvidstatuscbe.EditValue as int?;
    }
}
