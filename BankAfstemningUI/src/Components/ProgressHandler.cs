using System.Windows.Forms;
using BankAfstemningUI.Properties;

namespace BankAfstemningUI.Components
{
    /// <summary>
    /// The "please wait" overlay that GridUc and StatsUc show centred over themselves while they load.
    /// </summary>
    public partial class ProgressHandler : UserControl
    {
        public ProgressHandler()
        {
            InitializeComponent();
            progressPanel1.Caption = Resources.ProgressHandler_ProgressHandler_Opdaterer;
            progressPanel1.Description = Resources.ProgressHandler_ProgressHandler_Vent_venligst___;
        }
    }
}
