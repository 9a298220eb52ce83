using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemningUI.Database;
using BankAfstemningUI.UiHelper;

namespace BankAfstemningUI.Components
{
    /// <summary>
    /// Read-only overview of every user of the program: initials, name, group, account rights and
    /// user type. The grid's layout is kept per user.
    /// </summary>
    public partial class UserOverviewUc : UserControl
    {
        public UserOverviewUc()
        {
            InitializeComponent();

            if (DesignMode)
            {
                return;
            }

            new ColumnsCreator().CreateUserOverViewKolonner(usergv);
            var users = new DisplayUserOverviewList();
            users.LoadData();
            usergc.DataSource = users;
            LoadLayout();
        }

        public void LoadLayout()
        {
            new Layouts(SystemData.Instance.ValdafenDb).LoadLayout(usergv, "Bankafstemning", nameof(UserOverviewUc), nameof(usergv), "userview", SystemData.Instance.ActiveUser.UserInit);
        }

        public void SaveLayout()
        {
            new Layouts(SystemData.Instance.ValdafenDb).SaveLayout(usergv, "Bankafstemning", nameof(UserOverviewUc), nameof(usergv), "userview", SystemData.Instance.ActiveUser.UserInit, false);
        }
    }
}
