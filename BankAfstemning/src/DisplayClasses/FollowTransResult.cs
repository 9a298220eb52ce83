/*
 * Holds one row of data for a grid or other component-model consumer. Each DisplayName supplies
 * the column caption, which often differs from the property name. Noter is marked not browsable,
 * so such consumers leave it out of the visible columns, though it can still be set and read in
 * code.
 */
using System.ComponentModel;

namespace BankAfstemning.DisplayClasses
{
    public class FollowTransResult
    {
        [DisplayName("Placering")]
        public string Placering { get; set; }
        /// <summary>
        /// The caption here is "Postid" while the property is Id, so a grid column and the code
        /// name the same value differently.
        /// </summary>
        [DisplayName("Postid")]
        public int Id { get; set; }
        [DisplayName("Kørselsid")]
        public int Korselsid { get; set; }
        [DisplayName("Transaktionsid")]
        public int Transaktionsid { get; set; }
        [DisplayName("Dato")]
        public System.DateTime Date { get; set; }
        [DisplayName("Tekst")]
        public string Text { get; set; }
        [DisplayName("Beløb")]
        public decimal Amount { get; set; }
        [DisplayName("Konto")]
        public string Art { get; set; }
        /// <summary>
        /// Nullable, so the cell stays empty when no number is set, unlike the int and decimal
        /// fields, which default to 0.
        /// </summary>
        [DisplayName("Finansenhed")]
        public int? FinselskabNr { get; set; } 
        [DisplayName("Bilagsnummer")]
        public string BilagsNr { get; set; }
        [DisplayName("Oprettet af")] public string OprettetAf { get; set; }
        [DisplayName("Oprettet")]
        public System.DateTime Oprettet { get; set; }
        [DisplayName("Info")]
        public string Info { get; set; }
        [Browsable(false)]
        public string Noter { get; set; }
    }
}
