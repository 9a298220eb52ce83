using System;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemningUI.Database;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using KonvToolbox;

namespace BankAfstemningUI
{
    /// <summary>
    /// Names a grid layout and chooses the level it is stored at (the user's own, common to all, or
    /// the user's group). OK closes only with a name; SelectedLayout keeps the id of the layout
    /// that was passed in, so saving under the same name writes over it.
    /// </summary>
    public partial class LayoutDlg : XtraForm
    {
        private readonly Layout _layout;

        public LayoutDlg(Layout layout)
        {
            InitializeComponent();
            _layout = layout ?? new Layout { Name = "" };

            foreach (LayoutLevel level in Enum.GetValues(typeof(LayoutLevel)))
            {
                // A group layout is offered only to a user who belongs to a group.
                if (level == LayoutLevel.Group && SystemData.Instance.ActiveUser?.DsGruppeid.GetValueOrDefault() == 0)
                    continue;
                levelcbe.Properties.Items.Add(new ImageComboBoxItem(StringEnum.GetStringValue(level), level));
            }

            navnedt.Text = _layout.Name;
            levelcbe.EditValue = _layout.Level;
        }

        /// <summary>
        /// The layout as named and levelled in the dialog.
        /// </summary>
        public Layout SelectedLayout => new Layout
        {
            LayoutId = _layout.LayoutId,
            Name = navnedt.Text.Trim(),
            Level = levelcbe.EditValue is LayoutLevel level ? level : LayoutLevel.User
        };

        private void okbtn_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(navnedt.Text))
            {
                navnedt.Focus();
                return;
            }

            DialogResult = DialogResult.OK;
        }
    }
}
