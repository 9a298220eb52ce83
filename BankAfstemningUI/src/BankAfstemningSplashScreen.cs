using System.Reflection;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemningUI.Properties;
using DevExpress.XtraEditors;

namespace BankAfstemningUI
{
    /// <summary>
    /// Splash screen shown while the program starts; Program and MainForm write each start-up step to StatusText.
    /// </summary>
    public partial class BankAfstemningSplashScreen : XtraForm
    {
        public BankAfstemningSplashScreen(string title, string status, BankafstemningEnum.LicensType programLicens)
        {
            InitializeComponent();
            // With no entry assembly the version is null and the label shows only "Ver.".
            versionlbl.Text = "Ver." + Assembly.GetEntryAssembly()?.GetName().Version;
            titlelbl.Text = title;
            statuslbl.Text = status;
            pictureBox1.Image = programLicens == BankafstemningEnum.LicensType.Plus ? Resources.NewPlusIcon1 : Resources.NewBasisIcon1;
        }

        /// <summary>
        /// DoEvents repaints the label at once, since start-up runs on the UI thread before any message loop.
        /// </summary>
        public string StatusText
        {
            get => statuslbl.Text;
            set
            {
                statuslbl.Text = value;
                Application.DoEvents();
            }
        }
    }
}
