using System.Windows.Forms;
using BankAfstemning.Models;

namespace BankAfstemningUI.Components
{
    /// <summary>
    /// A card with one contact of the chosen account's address functions. Every card has the same size, so
    /// MainForm stacks them and sizes the contact panel from the last one.
    /// </summary>
    public partial class KontaktInfoUc : UserControl
    {
        public KontaktInfoUc(AdresseInfo adresse)
        {
            InitializeComponent();
            funktionlbl.Text = string.IsNullOrWhiteSpace(adresse.Type) ? adresse.Function : $"{adresse.Function} ({adresse.Type})";
            navnlbl.Text = adresse.FullName;
            titellbl.Text = adresse.Titel;
            telefonlbl.Text = adresse.Phone;
            mobillbl.Text = adresse.Mobile;
            emaillbl.Text = adresse.EMail;
        }
    }
}
