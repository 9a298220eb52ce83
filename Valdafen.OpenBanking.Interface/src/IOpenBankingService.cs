/*
 * Contract for the open-banking calls: authentication URL, token exchange and refresh, sync
 * requests, and reads of accounts and transactions. Every method except Intialize returns an
 * OpenBankingResult, so callers check Success before reading ReturnValue. The two
 * RequestAuthenticationUrl overloads differ only by consentId.
 */
using System;
using System.Collections.Generic;

namespace Valdafen.OpenBanking.Interface
{
    public interface IOpenBankingService
    {
        OpenBankingResult<SynchronizeTaskDto> RequestAccountSynchronization(string accessToken, string redirectUrl,
            string culture, bool fullSync);


        OpenBankingResult<IEnumerable<AccountDto>> GetAccounts(string accessToken);
        OpenBankingResult<IEnumerable<TransactionDto>> GetTransactions(string accountId, string accessToken,
            DateTime fromdate, bool onlyBooked, string accountBban);

        void Intialize(IOpenBankingConfig config);
        OpenBankingResult<string> RequestAuthenticationUrl(string email, string redirectUrl);

        OpenBankingResult<string> RequestAuthenticationUrl(string email, string consentId, string redirectUrl);

        OpenBankingResult<AiiaTokenDto> GetTokenFromCodeAiia(string code, string redirectUrl);

        OpenBankingResult<AiiaTokenDto> RefreshAiiaToken(string refreshToken, string redirectUrl);
        OpenBankingResult<AccountDto> GetAccountPerId(string accountId, string accessToken);
    }
}
