/*
 * Holds one bookkeeping-side transaction with its voucher, text, currency and reconciliation
 * details, on top of BaseTransAction.
 */
using System;
using System.ComponentModel;

namespace BankAfstemning.Models
{
	public class ExternalTransaction : BaseTransAction
	{
		public int ExternAccountId { get; set; }

		public int CustomerId { get; set; }

		[DisplayName("Bilagsnr.")]
		public string BilagsNr { get; set; }

		[DisplayName("Oprettelsesdato")]
		public DateTime CreationDate { get; set; }

		[DisplayName("Bogføringstekst")]
		public string Text { get; set; }

		[DisplayName("Afstemtnote")]
		public string AfstemtNote { get; set; }

		[DisplayName("Afstemt af")]
		public string AfstemtAf { get; set; }

		[DisplayName("Afstemt den")]
		public DateTime? AfstemtDen { get; set; }

		[DisplayName("Notat")]
		public string UserMessage { get; set; }

		[DisplayName("Afstemt")]
		public bool Afstemt { get; set; }

		public decimal TempAmount { get; set; }

		[DisplayName("Valuta")]
		public string Currency { get; set; }

		public int KladdeLinId { get; set; }

	    /// <summary>
	    /// After the base class accepts its changes, LinkedTransactionIds is also told to accept
	    /// changes. That way the list of links is cleared of pending changes together with the
	    /// transaction.
	    /// </summary>
	    public override void AcceptChanges()
	    {
	        base.AcceptChanges();
	        LinkedTransactionIds.AcceptChanges();
	    }
	}
}
