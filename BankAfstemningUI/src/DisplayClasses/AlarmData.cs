using System.ComponentModel;
using System.Windows.Forms;

namespace BankAfstemningUI.DisplayClasses
{
  /// <summary>
  /// Class <c>AlarmData</c> Indeholder data til display af aktuelle alarmer 
  /// </summary>


  public class AlarmData
  {
    /// <summary> Finansenhed </summary>
    [DisplayName("Finansenhed")]
    public int  Finselskabnr  { get; set; }

    /// <summary> Konto </summary>
    [DisplayName("Konto")]
    public string  Konto { get; set; }

    /// <summary> Navn </summary>
    [DisplayName("Navn")]
    public string  Navn { get; set; }

    /// <summary> Kommentar </summary>
    [DisplayName("Kommentar")]
    public string  Kommentar { get; set; }

    /// <summary>
    /// These bank fields sit beside the ledger fields in one grid row; both Navn and Name exist,
    /// and Name is shown with the caption "Konto", the same as Konto.
    /// </summary>
    [DisplayName("Bank")]
    public string  ProviderId { get; set; }

    [DisplayName("Banknavn")]
    public string  ProviderName { get; set; }

    [DisplayName("Konto")]
    public string  Name { get; set; }

    [DisplayName("Reg.Nr.")]
    public string  BankCode { get; set; }

    [DisplayName("Bank Kontonr")]
    public string  AccountNumber { get; set; }
  }
}
