/*
 * Declares the synchronous calls of the open-banking service, each wrapping its answer in
 * OpenBankingResult: a token from a code or a refresh token, the consent URL, the accounts, a
 * manual synchronization and an account's transactions.
 */
using System.Collections.Generic;
using Valdafen.OpenBanking.ExternalService.Models.AiiaVersion1;
using Valdafen.OpenBanking.ExternalService.Models.AiiaVersion1.AccountTypes;
using Valdafen.OpenBanking.ExternalService.Models.AiiaVersion1.TransactionTypes;
using Valdafen.OpenBanking.Interface;

namespace Valdafen.OpenBanking.ExternalService
{
    /// <summary>
    /// The calls of the open-banking service that OpenBankingService makes; BankingService does them over HTTP.
    /// </summary>
    public interface IBankingService
    {
        OpenBankingResult<Token> GetTokenFromCode(string code, string redirectUrl);
        /// <summary>
        /// Takes a refresh token where GetTokenFromCode takes a code; both pass the redirect URL.
        /// </summary>
        OpenBankingResult<Token> RefreshToken(string refreshToken, string redirectUrl);
        OpenBankingResult<string> GetAuthUrl(string email, string consentId, string redirectUrl);
        OpenBankingResult<IEnumerable<Account>> GetAccounts(string accessToken);
        OpenBankingResult<Account> GetAccountPerId(string accountId, string accessToken);
        /// <summary>
        /// culture defaults to "da" and fullSync to false when callers leave them out.
        /// </summary>
        OpenBankingResult<UpdateConnectionsResponse> ManualSynchronization(string accessToken, string redirectUrl, string culture = "da", bool fullSync = false);
        /// <summary>
        /// The date range goes as two strings, not DateTime values, so the caller sets their
        /// format.
        /// </summary>
        OpenBankingResult<IEnumerable<Transaction>> GetTransactions(string accountId, string accessToken, string fromDateTime, string toDateTime);
    }
}
