/*
 * Plain data for one transaction. Amount is a non-nullable decimal that defaults to 0, while
 * Balance, Date and CreationDate are nullable, and AccountId and AccountBban both link the
 * transaction to its account.
 */
using System;

namespace Valdafen.OpenBanking.Interface
{
    public class TransactionDto
    {
        public string Id { get; set; }
        public string PersonalId { get; set; }
        public DateTime? Date { get; set; }
        public DateTime? CreationDate { get; set; }
        public string Text { get; set; }
        public string OriginalText { get; set; }
        public decimal Amount { get; set; }
        public string ExtraData { get; set; }
        public string Type { get; set; }
        public string Currency { get; set; }
        public string State { get; set; }
        public string AccountBban { get; set; }
        public string AccountId { get; set; }
        public decimal? Balance { get; set; }
        public bool IsDeleted { get; set; }
    }
}
