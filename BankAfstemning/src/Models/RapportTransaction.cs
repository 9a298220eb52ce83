/*
 * Holds one report line that pairs a bookkeeping amount with a bank amount. It exposes their
 * difference and whether the line is mapped. It also has a static list of row types that are
 * always visible.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BankAfstemning.Models
{
	public class RapportTransaction
	{
		[DisplayName("Valuta")]
		public string Valuta { get; set; } = "DKK";
	    [DisplayName("Bank tekst")]
		public string BankText { get; set; } = "";

		public int HiddenSort { get; set; } = 4;

		/// <summary>
		/// The constructor starts with an empty id list so that HasMapping can call Any safely. A
		/// null assigned later through the setter would make HasMapping throw.
		/// </summary>
		public RapportTransaction(int masterSort)
		{
			LinkedTransactionIds = new List<int>();
			HiddenMasterSort = masterSort;
		}
		public string Bank { get; set; }
		[DisplayName("Finansenhed")]
		public int? FinselskabNr { get; set; }
		[DisplayName("Konto")]
		public string Art { get; set; }
		[DisplayName("BankpostNote")]
		public string BankNote { get; set; }
		[DisplayName("Dato")]
		public DateTime? Date { get; set; }
		[DisplayName("Modpost Dato")]
		public DateTime? BankTransDate { get; set; }
		[DisplayName("Bilagsnr.")]
		public string BilagsNr { get; set; }
		[DisplayName("Bogholderi tekst")]
		public string ExtText { get; set; }
		[DisplayName("Bogholderi")]
		public decimal? ExtAmount { get; set; }
        [DisplayName("Bank")]
		public decimal? BankAmount { get; set; }
        [DisplayName("Difference")]
        public decimal? Diff => (ExtAmount ?? 0) - (BankAmount ?? 0);
        public int Id { get; set; }
        public List<int> LinkedTransactionIds { get; set; }

		public int HiddenMasterSort { get; set; }
		public bool Ignored { get; set; }

		public bool IsMapped { get; set; }
        
        public bool IsTilbageFoert { get; set; }

		/// <summary>
		/// The line counts as mapped if it has any linked ids or IsMapped is set.
		/// </summary>
		public bool HasMapping()
		{
			if (LinkedTransactionIds.Any())
			{
				return true;
			}

			if (IsMapped)
			{
				return true;
			}

			return false;
		}

		[DisplayName("Saldo")]
		public decimal? Saldo { get; set; }

		public static readonly List<int> AlwaysVisibleNew = new List<int> { 1, 16, 6, 11, 3, 13, 5, 7, 8, 2, 17, 14, 10, 9 };

		/// <summary>
		/// Checks only whether rowType is in AlwaysVisibleNew. That list is readonly as a field,
		/// but its contents can still be changed.
		/// </summary>
		public static bool IsAlwaysVisible(int rowType)
		{
			return AlwaysVisibleNew.Contains(rowType);
		}
	}
}
