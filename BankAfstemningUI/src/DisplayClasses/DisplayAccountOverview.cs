/*
 * Extends BankAccount with nullable ultimo and primo balances from bank and bookkeeping, their
 * differences, administration start and stop dates, a liquid-account status and a difference
 * credit limit. The DisplayName attributes supply the Danish captions shown for each property. A
 * null value means no figure is set. ArtNavn has no DisplayName, so its property name is shown as
 * its caption.
 */
using System;
using System.ComponentModel;
using BankAfstemning.Models;

namespace BankAfstemningUI.DisplayClasses
{
  public class DisplayAccountoverview : BankAccount
  {
    /// <summary> BankbalanceUltimo </summary>
    [DisplayName("Banksaldo ultimo")]
    public decimal? BankBalanceUltimo { get; set; }

    [DisplayName("Bogholderisaldo ultimo")]
    public decimal? AccountBalanceUltimo { get; set; }

    [DisplayName("Difference ultimo")]
    public decimal? DifferenceUltimo { get; set; }

    [DisplayName("Banksaldo primo")]
    public decimal? BankBalancePrimo { get; set; }

    [DisplayName("Bogholderisaldo primo")]
    public decimal? AccountBalancePrimo { get; set; }

    [DisplayName("Difference primo")]
    public decimal? DifferencePrimo { get; set; }

    [DisplayName("Adm. Startdato")]
    public DateTime? AdmStartDato { get; set; }

    [DisplayName("Adm. Stopdato")]
    public DateTime? AdmStopDAto { get; set; }

    [DisplayName("Likvidkonto status")]
    public string LikvidkontoStatus { get; set; }

    [DisplayName("Differencekreditramme")]
    public decimal? DifferenceKreditRamme { get; set; }

    public string ArtNavn { get; set; }

  }
}
