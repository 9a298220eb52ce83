/*
 * Plain data carrier for one bank account: identifiers, sync state, currency, type, provider name
 * and nullable balances, with the nested NumberDto and BbanParsedDto describing its account number
 * forms. Number2 never reads as null.
 */
using System;

namespace Valdafen.OpenBanking.Interface
{
    public class AccountDto
    {
        private NumberDto _number2;

        public AccountDto()
        {
        }

        public string Id { get; set; }
        public string ProviderId { get; set; }
        public string Name { get; set; }
        public bool IsOrphaned { get; set; }
        public DateTime? LastSyncronized { get; set; }

        public NumberDto Number2
        {
            // When unset, each read builds a new NumberDto filled with empty strings that is not
            // stored, so edits to it are lost; assign through the setter to keep changes, and
            // assigning null restores this fallback.
            get => _number2 ?? new NumberDto
            {
                Bban = "",
                BbanParsedDto = new BbanParsedDto {AccountNumber = "", BankCode = ""},
                BbanType = "",
                Iban = ""
            };
            set => _number2 = value;
        }

        public string Currency { get; set; }
        public string Type { get; set; }
        public string ProviderName { get; set; }
        public decimal? BookedBalance { get; set; }
        public decimal? AvailableBalance { get; set; }
        public string SyncStatus { get; set; }

        public class NumberDto
        {
            public string BbanType { get; set; }
            public string Bban { get; set; }
            public string Iban { get; set; }
            public BbanParsedDto BbanParsedDto { get; set; }
        }

        public class BbanParsedDto
        {
            public string BankCode { get; set; }
            public string AccountNumber { get; set; }
        }
    }
}
