/*
 * Newtonsoft.Json models for the transaction query response. TransactionResponse holds one page of
 * Transaction objects plus a paging token, which BankingService.GetTransactions sends back until
 * it comes back empty. A Transaction nests its balances as Amount, its categories, and a Detail.
 * That Detail holds source and destination parties with account numbers, card data, identifiers, a
 * reward and any currency conversion. Most numeric and date fields are nullable or kept as
 * strings, so absent values deserialize to null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Valdafen.OpenBanking.ExternalService.Models.AiiaVersion1.TransactionTypes
{
    /// <summary>
    /// Identifies an account by BBAN, both raw and split into bank code and account number, by
    /// IBAN, or by card details. Any of these may be null.
    /// </summary>
    public class AccountNumber
    {
        [JsonProperty("bban")]
        public string Bban { get; set; }

        [JsonProperty("bbanParsed")]
        public BbanParsed BbanParsed { get; set; }

        [JsonProperty("bbanType")]
        public string BbanType { get; set; }

        [JsonProperty("card")]
        public Card Card { get; set; }

        [JsonProperty("iban")]
        public string Iban { get; set; }
    }

    /// <summary>
    /// Pairs a currency code string with a nullable value; a missing value stays null rather than
    /// 0.
    /// </summary>
    public class Amount
    {
        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("value")]
        public double? Value { get; set; }
    }

    public class BbanParsed
    {
        [JsonProperty("accountNumber")]
        public string AccountNumber { get; set; }

        [JsonProperty("bankCode")]
        public string BankCode { get; set; }
    }

    /// <summary>
    /// MinYear and MaxYear are not nullable, so missing fields deserialize to 0.
    /// </summary>
    public class Calendar
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("minYear")]
        public long MinYear { get; set; }

        [JsonProperty("maxYear")]
        public long MaxYear { get; set; }

        [JsonProperty("eras")]
        public Era[] Eras { get; set; }
    }

    /// <summary>
    /// Expiry month and year are nullable ints; MaskedPan keeps the card number exactly as the API
    /// sends it.
    /// </summary>
    public class Card
    {
        [JsonProperty("cardHolder")]
        public string CardHolder { get; set; }

        [JsonProperty("expireMonth")]
        public int? ExpireMonth { get; set; }

        [JsonProperty("expireYear")]
        public int? ExpireYear { get; set; }

        [JsonProperty("maskedPan")]
        public string MaskedPan { get; set; }
    }



    /// <summary>
    /// Describes transaction category
    /// </summary>
    public class Category
    {
        /// <summary>
        /// Category id
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Localized names of category keyed by language code
        /// </summary>
        [JsonProperty("names")]
        public Dictionary<string, string> Names { get; set; }

        /// <summary>
        /// Id of parent category
        /// </summary>
        [JsonProperty("parentId")]
        public string ParentId { get; set; }

        /// <summary>
        /// Category set id
        /// </summary>
        [JsonProperty("setId")]
        public string SetId { get; set; }

        /// <summary>
        /// Confidence of predicted category
        /// </summary>
        [JsonProperty("score")]
        public double? Score { get; set; }

        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Null properties append nothing after their label. Names is appended through the
            // dictionary's own ToString, which yields its type name rather than its entries.
            var sb = new System.Text.StringBuilder();
            sb.Append("class CategoryViewModel {\n");
            sb.Append("  Id: ").Append(Id).Append("\n");
            sb.Append("  Names: ").Append(Names).Append("\n");
            sb.Append("  ParentId: ").Append(ParentId).Append("\n");
            sb.Append("  SetId: ").Append(SetId).Append("\n");
            sb.Append("  Score: ").Append(Score).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
    }

    /// <summary>
    /// ExchangeRate and OriginalAmount describe the amount before conversion; either may be null.
    /// </summary>
    public class CurrencyConversion
    {
        [JsonProperty("exchangeRate")]
        public double? ExchangeRate { get; set; }

        [JsonProperty("originalAmount")]
        public Amount OriginalAmount { get; set; }
    }

    /// <summary>
    /// ExecutionDate stays a raw string while ValueDate is parsed into a nullable DateTime, so a
    /// malformed ValueDate fails deserialization of the whole page.
    /// </summary>
    public class Detail
    {
        [JsonProperty("currencyConversion")]
        public CurrencyConversion CurrencyConversion { get; set; }

        [JsonProperty("destination")]
        public TransactionParty Destination { get; set; }

        [JsonProperty("executionDate")]
        public string ExecutionDate { get; set; }

        [JsonProperty("identifiers")]
        public Identifiers Identifiers { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("reward")]
        public Reward Reward { get; set; }

        [JsonProperty("routing")]
        public List<string> Routing { get; set; }

        [JsonProperty("source")]
        public TransactionParty Source { get; set; }

        [JsonProperty("valueDate")]
        public System.DateTime? ValueDate { get; set; }
    }

    public class Era
    {
        [JsonProperty("name")]
        public string Name { get; set; }
    }


    /// <summary>
    /// All identifiers are optional strings kept exactly as received, with no parsing or
    /// validation.
    /// </summary>
    public class  Identifiers
    {
        [JsonProperty("creditorReference")]
        public string CreditorReference { get; set; }

        [JsonProperty("document")]
        public string Document { get; set; }

        [JsonProperty("endToEndId")]
        public string EndToEndId { get; set; }

        [JsonProperty("finnishArchiveId")]
        public string FinnishArchiveId { get; set; }

        [JsonProperty("finnishReference")]
        public string FinnishReference { get; set; }

        [JsonProperty("norwegianKid")]
        public string NorwegianKid { get; set; }

        [JsonProperty("reference")]
        public string Reference { get; set; }

        [JsonProperty("sequenceNumber")]
        public string SequenceNumber { get; set; }

        [JsonProperty("terminal")]
        public string Terminal { get; set; }
    }

    /// <summary>
    /// Min and Max are strings, so any comparison must parse them first.
    /// </summary>
    public class Range
    {
        [JsonProperty("min")]
        public string Min { get; set; }

        [JsonProperty("max")]
        public string Max { get; set; }
    }

    /// <summary>
    /// A reward may carry a monetary Amount, a point count, or both; Type is a free-form string.
    /// </summary>
    public class Reward
    {
        [JsonProperty("amount")]
        public Amount Amount { get; set; }

        [JsonProperty("points")]
        public double? Points { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }

    /// <summary>
    /// Amount is a bare nullable number, with Currency given separately, while TransactionAmount,
    /// Balance and EstimatedBalance each carry their own currency. Dates other than those in Detail
    /// stay strings.
    /// </summary>
    public class Transaction
    {
        [JsonProperty("accountId")]
        public string AccountId { get; set; }

        [JsonProperty("amount")]
        public double? Amount { get; set; }

        [JsonProperty("balance")]
        public Amount Balance { get; set; }

        [JsonProperty("categories")]
        public List<Category> Categories { get; set; }

        [JsonProperty("creationDate")]
        public string CreationDate { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("detail")]
        public Detail Detail { get; set; }

        [JsonProperty("estimatedBalance")]
        public Amount EstimatedBalance { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "isDeleted")]
        public bool? IsDeleted { get; set; }

        [JsonProperty("nagApiTransactionId")]
        public string NagApiTransactionId { get; set; }

        [JsonProperty("originalText")]
        public string OriginalText { get; set; }

        /// <summary>
        /// Kept as a string; compare it against the State constants below.
        /// </summary>
        [JsonProperty("state")]
        public string State { get; set; }

        /// <summary>
        /// Plain string constants rather than an enum, so a State value outside these three still
        /// deserializes without error.
        /// </summary>
        public const string StateBooked = "Booked";
        public const string StateReserved = "Reserved";

        public const string StateScheduled = "Scheduled";

        [JsonProperty("text")]
        public string Text { get; set; }

        [JsonProperty("transactionAmount")]
        public Amount TransactionAmount { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }

    public class TransactionParty
    {
        [JsonProperty("account")]
        public AccountNumber Account { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("merchantCategoryCode")]
        public string MerchantCategoryCode { get; set; }
        

        [JsonProperty("merchantCategoryName")]
        public string MerchantCategoryName { get; set; }
        

        [JsonProperty("name")]
        public string Name { get; set; }
    }
    /// <summary>
    /// One page of a transaction query; a null or empty PagingToken ends the paging loop in
    /// GetTransactions.
    /// </summary>
    public class TransactionResponse
    {
        [JsonProperty("pagingToken")]
        public string PagingToken { get; set; }

        [JsonProperty("transactions")]
        public Transaction[] Transactions { get; set; }
    }
}
