/*
 * Holds an external account as shown in the reconciliation views, and marks it changed when its
 * linked account is set.
 */
using System;
using System.ComponentModel;

namespace BankAfstemning.Models
{
	public class ExternalAccount : CommonAccountFields
	{
        private int? _linkedAccountId;

	    public int? CustomerId { get; set; }

		[DisplayName("Afstemt")]
		public bool IsAttuned { get; set; }

		public bool IsDirty { get; set; }

		[DisplayName("Kontonavn")]
		public string ArtNavn { get; set; }

		[DisplayName("Kontoalias")]
		public string ArtAlias { get; set; }

		[DisplayName("Forbundet konto")]
		public int? LinkedAccountId
		{
			get => _linkedAccountId;
		    // Any assignment sets IsDirty, even one that stores the same value. Nothing in this
		    // class clears the flag again.
		    set
			{
				_linkedAccountId = value;
				IsDirty = true;
			}
		}

		[DisplayName("Godkendt")]
		public DateTime? Godkendt { get; set; }

		[DisplayName("Godkendt af")]
		public string GodkendtAf { get; set; }

		[DisplayName("Sidste rapport dato")]
		public DateTime? LastReportDate { get; set; }

		[DisplayName("Afstemt til")]
		public DateTime? TilDato { get; set; }

		/// <summary>
		/// The three counters start at 1 until they are assigned.
		/// </summary>
		public int NoOfTransactionMapped { get; set; } = 1;

		public int NoOfTransactionIgnored { get; set; } = 1;

	    public int NoOfTransactionReturned { get; set; } = 1;

		public int EjendomId { get; set; }

		public int FinselskabId { get; set; }
	}
}
