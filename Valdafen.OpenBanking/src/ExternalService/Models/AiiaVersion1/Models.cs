/*
 * Newtonsoft.Json models for the token, account-list, error and update-connection bodies exchanged
 * by BankingService. Each JsonProperty name maps an API field to a property. Token,
 * AccountsResponse and UpdateConnectionsResponse are read from success bodies, and ErrorResponce
 * and ErrorResponceTransactions from failure bodies. UpdateConnectionsRequest is sent as the
 * update body.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Valdafen.OpenBanking.ExternalService.Models.AiiaVersion1.AccountTypes;

namespace Valdafen.OpenBanking.ExternalService.Models.AiiaVersion1
{
    #region Token

    public class Token
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
        [JsonProperty("expires_in")]
        public long ExpiresIn { get; set; }
        [JsonProperty("redirect_uri")]
        public string RedirectUri { get; set; }
        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }
        [JsonProperty("token_type")]
        public string TokenType { get; set; }
    }

    /// <summary>
    /// Carries only consentId. Other fields in the token JSON are ignored during deserialization.
    /// </summary>
    public class AccessToken
    {
        [JsonProperty("consentId")] public string consentId { get; set; }
    }
    #endregion


    #region Accounts


    public class AccountsResponse
    {
        [JsonProperty("accounts")]
        public IList<Account> Accounts { get; set; }
    }

    #endregion

    #region ErrorMessage


    /// <summary>
    /// Each field may be absent. The parsing helpers in BankingService substitute an empty string
    /// or an empty list for any missing value.
    /// </summary>
    public class ErrorResponce
    {
        [JsonProperty("error_description")] public string ErrorDescription { get; set; }

        [JsonProperty("error")] public string Error { get; set; }
        [JsonProperty("errors")]
        public List<string> Errors { get; set; }
    }


    /// <summary>
    /// Maps the details field onto ErrorDescription, which is used when error_description is empty.
    /// </summary>
    public class ErrorResponceTransactions
    {
        [JsonProperty("error")] public string Error { get; set; }

        [JsonProperty("details")] public string ErrorDescription { get; set; }
    }

    #endregion

    #region UpdateResponse

    public class UpdateConnectionsResponse
    {
        [JsonProperty("authUrl")]
        public string AuthUrl { get; set; }

        [JsonProperty("expiresAt")]
        public System.DateTime? ExpiresAt { get; set; }

        /// <summary>
        /// Read as a string through StringEnumConverter. The named values start at 1, so a missing
        /// status leaves the unnamed value 0.
        /// </summary>
        [JsonProperty("status")]
        public AllOfUpdateConnectionsViewModelStatus.UpdateStatus Status { get; set; }

    }

    public class AllOfUpdateConnectionsViewModelStatus
    {
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enum UpdateStatus
        {
            
            /// <summary>
            /// Enum AllQueued for value: AllQueued
            /// </summary>
            [System.Runtime.Serialization.EnumMember(Value = "AllQueued")]
            AllQueued = 1,
            /// <summary>
            /// Enum SupervisedLoginRequired for value: SupervisedLoginRequired
            /// </summary>
            [System.Runtime.Serialization.EnumMember(Value = "SupervisedLoginRequired")]
            SupervisedLoginRequired = 2
        }

    }

    /// <summary>
    /// The properties are get-only but still serialized, under the lowercase names culture and
    /// redirectUrl.
    /// </summary>
    public class UpdateConnectionsRequest
    {
        public UpdateConnectionsRequest(string culture, string redirectUrl)
        {
            Culture = culture;
            RedirectUrl = redirectUrl;
        }

        [JsonProperty(PropertyName = "culture")]
        public string Culture { get; }

        [JsonProperty(PropertyName = "redirectUrl")]
        public string RedirectUrl { get; }

    }

    #endregion
}
