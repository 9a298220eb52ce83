/*
 * Wraps an Aiia banking client and turns its raw results into this library's DTOs inside
 * OpenBankingResult. Each public method makes one client call. On success it maps the return value
 * and passes the call's correlation id on; on failure it builds a failed result from the client's
 * one. The client is a test stub when GetTestInstance supplied one, and otherwise the base class's
 * BaseBankingService. That property stays null until Intialize is called, so Intialize must run
 * before any call on an instance without a stub.
 */
using System;
using System.Collections.Generic;
using Valdafen.OpenBanking.ExternalService;
using Valdafen.OpenBanking.ExternalService.Models.AiiaVersion1;
using Valdafen.OpenBanking.Interface;

namespace Valdafen.OpenBanking.Service
{
    public class OpenBankingService : OpenBankingServiceBase, IOpenBankingService
    {
        public OpenBankingService(ITraceWebCalls tracer) : base(tracer)
        {
        }

        /// <summary>
        /// Set only through GetTestInstance; when it is not null, every call goes to it instead of
        /// the configured service.
        /// </summary>
        private IAiiaBankingService _aiiaBankingServiceForTest;

        /// <summary>
        /// Resolved on every access, so a later Intialize call takes effect for instances without a
        /// stub.
        /// </summary>
        private IAiiaBankingService AiiaBankingService => _aiiaBankingServiceForTest ?? BaseBankingService;

        public OpenBankingResult<string> RequestAuthenticationUrl(string email, string consentId, string redirectUrl)
        {
            // A consent id takes precedence: the email is cleared so the client receives only the
            // consent id, and an empty or null consent id keeps the email.
            if (!string.IsNullOrEmpty(consentId)) email = null;

            var result = AiiaBankingService.GetAuthUrl(email, consentId, redirectUrl);

            if (result.Success) return OpenBankingResult<string>.Ok(result.ReturnValue, result.CorrelationId);
            return OpenBankingResult<string>.Fail(result);
        }

        /// <summary>
        /// Overload without consent: the email is always passed and the consent id is null.
        /// </summary>
        public OpenBankingResult<string> RequestAuthenticationUrl(string email, string redirectUrl)
        {
            var result = AiiaBankingService.GetAuthUrl(email, null, redirectUrl);

            if (result.Success) return OpenBankingResult<string>.Ok(result.ReturnValue, result.CorrelationId);
            return OpenBankingResult<string>.Fail(result);
        }

        /// <summary>
        /// Exchanges an authorization code for tokens; CreateResult is reached only on success, so
        /// it may read ReturnValue.
        /// </summary>
        public OpenBankingResult<AiiaTokenDto> GetTokenFromCodeAiia(string code, string redirectUrl)
        {
            var result = AiiaBankingService.GetTokenFromCode(code, redirectUrl);

            if (result.Success)
            {
                return CreateResult(result);
            }

            return OpenBankingResult<AiiaTokenDto>.Fail(result);
        }

        /// <summary>
        /// Same mapping as GetTokenFromCodeAiia, but the tokens come from a refresh token.
        /// </summary>
        public OpenBankingResult<AiiaTokenDto> RefreshAiiaToken(string refreshToken, string redirectUrl)
        {
            var result = AiiaBankingService.RefreshToken(refreshToken, redirectUrl);

            if (result.Success)
            {
                return CreateResult(result);
            }

            return OpenBankingResult<AiiaTokenDto>.Fail(result);
        }    

        public OpenBankingResult<IEnumerable<AccountDto>> GetAccounts(string accessToken)
        {
            var accounts = new List<AccountDto>();
            var result = AiiaBankingService.GetAccounts(accessToken);

            if (result.Success)
            {
                // A successful call with a null list still returns Ok, with an empty list rather
                // than a failure.
                if (result.ReturnValue != null)
                {
                    foreach (var t in result.ReturnValue)
                    {
                        // Accounts from this list are not passed through FixBBanProblem; only
                        // GetAccountPerId fills an empty Bban from the IBAN.
                        accounts.Add(
                            CreateAccount(t));
                    }
                }

                return OpenBankingResult<IEnumerable<AccountDto>>.Ok(accounts, result.CorrelationId);
            }

            return OpenBankingResult<IEnumerable<AccountDto>>.Fail(result);

        }

        public OpenBankingResult<IEnumerable<TransactionDto>> GetTransactions(string accountId, string accessToken, DateTime fromdate, bool onlyBooked, string accountBban)
        {
            var transactionDtos = new List<TransactionDto>();
            // The window runs from fromdate to the current time, both in UTC round-trip ("O")
            // format. ToUniversalTime treats a fromdate of Unspecified kind as local time.
            var result = AiiaBankingService.GetTransactions(accountId, accessToken, fromdate.ToUniversalTime().ToString("O"), DateTime.UtcNow.ToString("O"));

            if (result.Success)
            {
                if (result.ReturnValue != null)
                {
                    foreach (var t in result.ReturnValue)
                    {
                        // Missing Amount becomes 0 and missing IsDeleted becomes false. Id takes
                        // the NagApi transaction id, while PersonalId takes the provider's own id.
                        var transaction = new TransactionDto
                        {
                            Id = t.NagApiTransactionId, 
                            PersonalId = t.Id,
                            AccountBban = accountBban,
                            Amount = (decimal)t.Amount.GetValueOrDefault(),
                            AccountId = accountId,
                            IsDeleted = t.IsDeleted.GetValueOrDefault()
                        };

                        // Each date is set only when its string parses and lies after the cutoff
                        // in ConvertAiiaDate; otherwise the property keeps its default value.
                        ConvertAiiaDate(t.CreationDate, time => transaction.CreationDate = time);
                        ConvertAiiaDate(t.Date, time => transaction.Date = time);

                        transaction.Currency = t.Currency;
                        transaction.State = t.State;
                        transaction.Text = t.Text;
                        transaction.OriginalText = t.OriginalText;
                        transaction.Type = t.Type;
                        // A missing balance or balance value becomes 0.
                        transaction.Balance = t.Balance?.Value != null ? (decimal)t.Balance?.Value : 0;

                        // The filter runs after mapping, and it keeps only a State exactly equal
                        // to "Booked" (ordinal, case-sensitive). With onlyBooked false, every
                        // transaction is kept.
                        if (onlyBooked && transaction.State != "Booked") continue;
                            
                        transactionDtos.Add(transaction);
                    }
                }

                return OpenBankingResult<IEnumerable<TransactionDto>>.Ok(transactionDtos, result.CorrelationId);                
            }
            return OpenBankingResult<IEnumerable<TransactionDto>>.Fail(result);
        }
        
        public OpenBankingResult<AccountDto> GetAccountPerId(string accountId, string accessToken)
        {
            var result = AiiaBankingService.GetAccountPerId(accountId, accessToken);

            if (result.Success)
            {
                if (result.ReturnValue != null)
                {
                    // Success with a value maps the account, then fills Bban from the IBAN when
                    // Bban is empty.
                    return OpenBankingResult<AccountDto>.Ok(FixBBanProblem(CreateAccount(result.ReturnValue)),
                        result.CorrelationId);
                }

                // Success with no account is reported as a 404 failure with an empty code and
                // description, keeping the correlation id.
                return OpenBankingResult<AccountDto>.Fail("", "", 404, result.CorrelationId);
            }

            return OpenBankingResult<AccountDto>.Fail(result);
        }

        public OpenBankingResult<SynchronizeTaskDto> RequestAccountSynchronization(string accessToken, string redirectUrl, string culture, bool fullSync)
        {
            var result = AiiaBankingService.ManualSynchronization(accessToken, redirectUrl, culture, fullSync);
            
            if (result.Success)
            {
                // As in GetAccountPerId, success without a value becomes a 404 failure.
                if (result.ReturnValue == null)
                    return OpenBankingResult<SynchronizeTaskDto>.Fail("", "", 404, result.CorrelationId);
                else
                    return OpenBankingResult<SynchronizeTaskDto>.Ok(CreateSynchonizeTask(result.ReturnValue),
                        result.CorrelationId);
            }
            // The failure is rebuilt from the result's fields, carrying the same code,
            // description, status and correlation id.
            return OpenBankingResult<SynchronizeTaskDto>.Fail(result.ErrorCode, result.ErrorDescription, result.HttpStatusCode, result.CorrelationId);
        }

        /// <summary>
        /// The object initializer sets the stub after the constructor runs, so the returned
        /// instance works without Intialize.
        /// </summary>
        public static OpenBankingService GetTestInstance(ITraceWebCalls tracer, IAiiaBankingService aiiaBankingServiceStub)
        {
            return new OpenBankingService(tracer)
            {
                _aiiaBankingServiceForTest = aiiaBankingServiceStub
            };
        }

        /// <summary>
        /// BbanParsed may be null, leaving the parsed account number and bank code null.
        /// LastSynchronized is a DateTimeOffset converted to the machine's local time.
        /// </summary>
        private AccountDto CreateAccount(ExternalService.Models.AiiaVersion1.AccountTypes.Account account)
        {
            return new AccountDto
            {
                Id = account.Id, 
                ProviderId = account.AccountProvider.Id, 
                ProviderName = account.AccountProvider.Name,
                Name = account.Name, 
                IsOrphaned = account.IsOrphaned,
                Number2 = new AccountDto.NumberDto
                {
                    BbanType = account.Number.BbanType,
                    Bban = account.Number.Bban,
                    Iban = account.Number.Iban,
                    BbanParsedDto = new AccountDto.BbanParsedDto
                    {
                        AccountNumber = account.Number.BbanParsed?.AccountNumber,
                        BankCode = account.Number.BbanParsed?.BankCode
                    }
                },
                BookedBalance = account.BookedBalance, 
                AvailableBalance = account.AvailableBalance, 
                Currency = account.Currency, 
                Type = account.Type, 
                SyncStatus = account.SyncStatus,
                LastSyncronized = account.LastSynchronized.LocalDateTime
            };
        }
        /// <summary>
        /// Runs only when Bban is empty and the IBAN is not. It treats the last 14 IBAN characters
        /// as a 4-character bank code followed by a 10-character account number, then writes Bban
        /// as "code-number". For an 18-character IBAN, the offset is 4: characters 4–7 become the
        /// bank code and 8–17 the account number. The same object is returned, changed in place.
        /// </summary>
        private AccountDto FixBBanProblem(AccountDto accountDto)
        {
            if (string.IsNullOrEmpty(accountDto?.Number2?.Bban))
            {
                if (!string.IsNullOrEmpty(accountDto?.Number2?.Iban))
                {
                    //--- sometimes Aiia returns empty Bban: search in Iban
                    var ibanLenghtBeforeBban = accountDto.Number2?.Iban.Length - 14;
                    // An IBAN of 14 characters or fewer leaves the account unchanged. The
                    // comparison is on a nullable int, so a null length also skips the block.
                    if (ibanLenghtBeforeBban > 0)
                    {
                        accountDto.Number2.BbanParsedDto.BankCode = accountDto.Number2?.Iban.Substring((int)ibanLenghtBeforeBban, 4);
                        accountDto.Number2.BbanParsedDto.AccountNumber = accountDto.Number2?.Iban.Substring((int)ibanLenghtBeforeBban + 4, 10);
                        accountDto.Number2.Bban = accountDto.Number2.BbanParsedDto.BankCode + "-" +
                                                                 accountDto.Number2.BbanParsedDto.AccountNumber;
                    }
                }
            }

            return accountDto;
        }

        /// <summary>
        /// The enum status is stored as its integer value, and Success is always true, because this
        /// is called only for a successful non-null response.
        /// </summary>
        private SynchronizeTaskDto CreateSynchonizeTask(UpdateConnectionsResponse e)
        {
            return new SynchronizeTaskDto
            {
                ExpiresAt = e.ExpiresAt,
                AuthUrl = e.AuthUrl,
                Status = (int) e.Status,
                Success = true
            };
        }

        /// <summary>
        /// Copies the access token, refresh token and redirect URI; the redirect URI becomes
        /// RedirectUrl.
        /// </summary>
        private OpenBankingResult<AiiaTokenDto> CreateResult(OpenBankingResult<Token> tokenResult)
        {
            var token = tokenResult.ReturnValue;

            return OpenBankingResult<AiiaTokenDto>.Ok(
                new AiiaTokenDto
                {
                    AccessToken = token.AccessToken,
                    RefreshToken = token.RefreshToken,
                    RedirectUrl = token.RedirectUri
                }, tokenResult.CorrelationId);
        }

        /// <summary>
        /// A null or unparseable string is ignored. Parsing uses the current culture. A parsed date
        /// is applied only if it is strictly later than the cutoff, so earlier or equal dates also
        /// leave the target untouched.
        /// </summary>
        private static void ConvertAiiaDate(string aiiaDate, Action<DateTime> setDateAction)
        {
            if (DateTime.TryParse(aiiaDate, out var CreationDateParsed))
            {
                if (CreationDateParsed > new DateTime(1753, 1, 1))
                    setDateAction?.Invoke(CreationDateParsed);
            }
        }
    }
}
