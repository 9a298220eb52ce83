/*
 * Holds one posting's date, text and amount for display, with DisplayName attributes giving the
 * Danish captions a bound grid shows.
 */
using System;
using System.ComponentModel;

namespace BankAfstemningUI.DisplayClasses
{
    public class ExternalPostData
    {
        [DisplayName("Bogføringsdato")]
        public DateTime Date { get; set; }
        [DisplayName("Bogføringstekst")]
        public string Text { get; set; }
        [DisplayName("Beløb")]
        public decimal Amount { get; set; }
    }
}
