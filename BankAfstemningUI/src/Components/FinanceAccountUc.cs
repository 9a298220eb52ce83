/*
 * Fills a unit combo from FinSelskab when the control is built and, for the chosen unit, fills an
 * account combo from FinKtoPlanArter, while the three public properties read and write the editors
 * directly. Each load opens its own connection, and each list item shows "number name" or "art
 * text" but stores only the key as its value.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;
using BankAfstemning;
using DevExpress.XtraEditors.Controls;
using KonvBririZaToolbox.Db;

namespace BankAfstemningUI.Components
{
    /// <summary>
    /// Picks a finance unit and one of its accounts (FinSelskab and FinKtoPlanArter of the housing
    /// system), and whether amounts are read with the opposite sign. Choosing another unit reloads
    /// its accounts and clears the chosen account.
    /// </summary>
    public partial class FinanceAccountUc : UserControl
    {
        public FinanceAccountUc()
        {
            InitializeComponent();
            // In the designer the database is neither reachable nor wanted, so the constructor
            // stops once the layout is built.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return;
            LoadFinanceUnits();
        }

        public int? FinselskabNr
        {
            // The "as" cast yields null when nothing is chosen or the value is not a boxed int, so
            // callers must handle null.
            get => finansenhedcbe.EditValue as int?;
            set => finansenhedcbe.EditValue = value;
        }

        public string Art
        {
            get => kontocbe.EditValue as string;
            // A unit change clears the account, so restore FinselskabNr before Art.
            set => kontocbe.EditValue = value;
        }

        public bool InvertAmount
        {
            get => invertchk.Checked;
            set => invertchk.Checked = value;
        }

        /// <summary>
        /// LikvidDlg uses the unit and account without the sign choice.
        /// </summary>
        internal bool ShowInvertAmount
        {
            set => invertchk.Visible = value;
        }

        private void LoadFinanceUnits()
        {
            using var conn = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring);
            using var cmd = BaSqlCommand.GetSqlCommand("select FinSelskabNr, FinSelskabNavn from FinSelskab (NOLOCK) order by FinSelskabNr", conn);
            conn.Open();
            using var reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                var nr = reader.SafeGet<int>("FinSelskabNr");
                finansenhedcbe.Properties.Items.Add(new ImageComboBoxItem($"{nr} {reader.SafeGet<string>("FinSelskabNavn")}", nr));
            }
        }

        private void LoadAccounts(int? finselskabNr)
        {
            // Clearing first means a null unit leaves an empty, unselected account list instead of
            // the previous unit's accounts.
            kontocbe.EditValue = null;
            kontocbe.Properties.Items.Clear();
            if (!finselskabNr.HasValue)
                return;

            using var conn = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring);
            using var cmd = BaSqlCommand.GetSqlCommand("select Art, KontoTekst from FinKtoPlanArter (NOLOCK) where FinSelskabNr = @FinSelskabNr order by Art", conn);
            // The unit number goes in as a parameter, so it is never spliced into the SQL text.
            cmd.Parameters.AddWithValue("@FinSelskabNr", finselskabNr.Value);
            conn.Open();
            using var reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                var art = reader.SafeGet<string>("Art");
                kontocbe.Properties.Items.Add(new ImageComboBoxItem($"{art} {reader.SafeGet<string>("KontoTekst")}", art));
            }
        }

        private void finansenhedcbe_EditValueChanged(object sender, EventArgs e)
        {
            LoadAccounts(FinselskabNr);
        }
    }
}
