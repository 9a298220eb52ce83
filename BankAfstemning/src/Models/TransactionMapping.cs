/*
 * Records one link between an external transaction and a bank transaction, with customer, user and
 * time.
 */
using System;

namespace BankAfstemning.Models
{
	public class TransactionMapping
	{
        public int DsExternTransactionId { get; set; }
        public int DsBankTransactionId { get; set; }
        public int CustomerId { get; set; }
        public int DsUserId { get; set; }
        public DateTime Mapped { get; set; }
	}
}
