/*
 * Holds one row of a transaction trace result for display. Each property carries a Danish column
 * caption except Noter.
 */
using System;
using System.ComponentModel;

namespace BankAfstemning.Models
{
	public class FollowTransResult
	{
		[DisplayName("Placering")]
		public string Placering { get; set; }

		[DisplayName("Postid")]
		public int Id { get; set; }

		[DisplayName("Kørselsid")]
		public int Korselsid { get; set; }

		[DisplayName("Transaktionsid")]
		public int Transaktionsid { get; set; }

		[DisplayName("Dato")]
		public DateTime Date { get; set; }

		[DisplayName("Tekst")]
		public string Text { get; set; }

		[DisplayName("Beløb")]
		public decimal Amount { get; set; }

		[DisplayName("Konto")]
		public string Art { get; set; }

		[DisplayName("Finansenhed")]
		public int? FinselskabNr { get; set; }

		[DisplayName("Bilagsnummer")]
		public string BilagsNr { get; set; }

		[DisplayName("Oprettet af")]
		public string OprettetAf { get; set; }

		[DisplayName("Oprettet")]
		public DateTime Oprettet { get; set; }

		[DisplayName("Info")]
		public string Info { get; set; }
		
		/// <summary>
		/// Browsable(false) hides Noter from property grids and from automatically generated grid
		/// columns. The value is still available in code.
		/// </summary>
		[Browsable(false)]
		public string Noter { get; set; }
	}
}
