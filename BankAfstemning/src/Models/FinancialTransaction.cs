/*
 * Holds one finance posting row with amounts, currency, dimension and reconciliation fields.
 */
using System;

namespace BankAfstemning.Models
{
	public class FinancialTransaction
	{
		public int FinPosId { get; set; }
		public string Type { get; set; }
		public string BilagsNr { get; set; }
		public int? FinSelskabNr { get; set; }
		public string Art { get; set; }
		public DateTime BogforingsDato { get; set; }
		public string Tekst { get; set; }
		public decimal? Belob { get; set; }
		public decimal? BelobVal { get; set; }
		public string ExternId { get; set; }
		public string Dimension1 { get; set; }
		public string ValutaEnhed { get; set; }
		/// <summary>
		/// AfstemtJN starts as "N" until it is assigned. The nullable amounts and dates stay null
		/// when unset.
		/// </summary>
		public string AfstemtJN { get; set; } = "N";
		public string AfstemtAf { get; set; }
		public DateTime? AfstemtDen { get; set; }
		public int? AfstemId { get; set; }
		public DateTime? OprettetDato { get; set; }
		public string AfstemningsNote { get; set; }
	}
}
