/*
 * Newtonsoft.Json shapes of an account as the open-banking service sends it; each property is
 * bound to its camel-case JSON name by JsonProperty, and the provider is a nested object with its
 * own id and name.
 */
using System;
using Newtonsoft.Json;
using Valdafen.OpenBanking.ExternalService.Models.AiiaVersion1.TransactionTypes;

namespace Valdafen.OpenBanking.ExternalService.Models.AiiaVersion1.AccountTypes
{
    public class Account
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("accountProvider")]
        public AccountProvider AccountProvider { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Reads as false when the field is absent.
        /// </summary>
        [JsonProperty("isOrphaned")]
        public bool IsOrphaned { get; set; }

        /// <summary>
        /// The same number shape as a transaction party's account.
        /// </summary>
        [JsonProperty("number")]
        public AccountNumber Number { get; set; }

        /// <summary>
        /// The balances are nullable, so a missing or null value stays null instead of 0, while
        /// LastSynchronized keeps its default when the field is absent.
        /// </summary>
        [JsonProperty("bookedBalance")]
        public decimal? BookedBalance { get; set; }

        [JsonProperty("availableBalance")]
        public decimal? AvailableBalance { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("syncStatus")]
        public string SyncStatus { get; set; }

        [JsonProperty("lastSynchronized")]
        public DateTimeOffset LastSynchronized { get; set; }
    }

    public class AccountProvider
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
