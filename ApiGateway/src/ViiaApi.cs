using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

using BankAfstemning;
using BankAfstemning.Models;

using KonvBririZaToolbox.Db;

using KonvToolbox;

using ModuleCallerToolbox;

using Valdafen.OpenBanking.Interface;
using Valdafen.OpenBanking.Service;

using TalroZa;

namespace ApiGateway
{
    public class ViiaApi
    {
        #region Fields

        public const string ManuelString = "Manuel";

        private readonly OpenBankingService _openBankingService;

        private readonly string _redirectUrlExternal = "http://localhost";

        private readonly BririZaDatabase _valdafenDb;

        private readonly User _user;

        private readonly BankAccountList _bankAccounts;

        private readonly ServiceDetaljer _serviceDetaljer;

        private readonly UserHandler _userHandler;

        private Config _config;

        private readonly Tracer _tracer = new Tracer();

        #endregion

        #region Properties

        public EventHandler<string> OnShowInfo { get; set; } = (_, _) => { };

        private string IntRedirectUrl => $"{_redirectUrlExternal}:{RedirectPort}";

        public string RedirectUrl
        {
            get
            {
                var redirectUrl = IntRedirectUrl;
                _openBankingService.Intialize(_config);
                return redirectUrl;
            }
        }

        public int RedirectPort { get; set; }

        #endregion

        #region constant strings

        private const string Apikey = "YOUR-API-KEY";
        private const string ClientKey = "YOUR-CLIENT-KEY";
        private const string ClientSecret = "YOUR-CLIENT-SECRET";
        private const int ProgramCode = 42010;
        private const int LogType = 1;

        #endregion

        class GetAccountItem
        {
            public AccountDto Account { get; set; }
            public User ItemUser { get; set; }
        }


        #region constructors

        public ViiaApi(BririZaDatabase valdafenDb, User user, BankAccountList bankAccounts, string clientId, string clientSecret, ServiceDetaljer serviceDetaljer, bool sandbox, UserHandler userHandler, string prodUrl, string sandboxUrl, string redirectUrl, int redirectPort)
        {
            _openBankingService = new OpenBankingService(_tracer);

            _valdafenDb = valdafenDb;
            _userHandler = userHandler;
            _user = user;
            _bankAccounts = bankAccounts;
            _serviceDetaljer = serviceDetaljer;
            _redirectUrlExternal = redirectUrl;
            RedirectPort = redirectPort;

            Initialize(clientId, clientSecret, sandbox, prodUrl, sandboxUrl);
        }

        public ViiaApi(BririZaDatabase valdafenDb, User user, BankAccountList bankAccounts, string clientId, string clientSecret, ServiceDetaljer serviceDetaljer, bool sandbox, string prodUrl, string sandboxUrl, string redirectUrl, int redirectPort)
        {
            _openBankingService = new OpenBankingService(_tracer);

            _valdafenDb = valdafenDb;
            _userHandler = new UserHandler(_valdafenDb);
            _user = user;
            _bankAccounts = bankAccounts;
            _serviceDetaljer = serviceDetaljer;
            _redirectUrlExternal = redirectUrl;
            RedirectPort = redirectPort;

            Initialize(clientId, clientSecret, sandbox, prodUrl, sandboxUrl);
        }

        #endregion

        #region public functions

        public async Task SynkBankMedViia(int? groupId)
        {
            await Task.Run(() =>
            {
                var users = _userHandler.GetAccessUsers(groupId);


                foreach (var item in users)
                {
                    _openBankingService.RequestAccountSynchronization(item.AccessToken, RedirectUrl, "da", false);
                }


            }
            );
        }

        public async Task<string> SynkAccountViia(int? groupId, bool fullSync)
        {
            return await Task.Run(() =>
            {
                var users = _userHandler.GetAccessUsers(groupId);

                foreach (var item in users)
                {
                    var res = _openBankingService.RequestAccountSynchronization(item.AccessToken, RedirectUrl, "da", fullSync);
                    if (!string.IsNullOrWhiteSpace(res?.ReturnValue?.AuthUrl))
                    {
                        return res.ReturnValue?.AuthUrl;
                    }
                }
                return null;
            }
            );
        }

        private static bool ShouldShowInfo(int no)
        {
            return no % 5 == 0;
        }

        public UserMessages ConnectToAccountFromViia(DateTime fromDate, bool onlyBooked, Translator translator, bool handleDuplicate, List<DubletLevel> autoMarkLevels, bool smartFetch)
        {
            try
            {
                OnShowInfo(this, ApiGateway.Properties.Resource.ViiaApi_SyncronizeDataFromViia_Henter_brugere___);

                if (_user == null)
                {
                    return new UserMessages();
                }

                var res = ReconnectAccounts(_user);
                if (res?.HasError() == true)
                    return res;

                OnShowInfo(this, ApiGateway.Properties.Resource.ViiaApi_SyncronizeDataFromViia_Henter_bankkonti___);

                if (_bankAccounts == null)
                {
                    return null;
                }

                SystemData.Instance.LogHandler.LogDebug("ConnectToAccountFromViia GetBankAccounts");
                _bankAccounts.GetBankAccounts(null, null, null, null, false, false);
                SystemData.Instance.LogHandler.LogDebug("ConnectToAccountFromViia GetBankAccounts done");

                var no = 1;
                var antal = _bankAccounts.Count;

                foreach (var ba in _bankAccounts)
                {
                    if (ba?.ShouldUpdate() != true) continue;

                    try
                    {
                        if (ShouldShowInfo(no))
                        {
                            OnShowInfo(this, string.Format(ApiGateway.Properties.Resource.ViiaApi_SyncronizeDataFromViia_Henter_transaktioner_for_bruger_konto__0____1__as__2_____, ba.Name, no, antal));
                        }
                        no++;
                        GetTransactions(ba, _user, fromDate, onlyBooked, translator, handleDuplicate, autoMarkLevels, smartFetch);
                    }
                    catch (Exception e)
                    {
                        Log("SynchronizeDataFromViia " + ba.Id + " " + e.Message);
                    }
                }

                OnShowInfo(this, "");
            }
            catch (Exception e)
            {
                Log("SynchronizeDataFromViia outer catch " + e.Message);
            }



            return new UserMessages();
        }

        private void Log(string text)
        {
            SystemData.Instance.LogHandler.Log(EventLogEntryType.Error, text);
        }

        public void SynchronizeDataFromViiaDataByGroupFromViia(DateTime fromDate, int? groupId, bool onlyBooked, bool forced, Translator translator, bool handleDuplicate, List<DubletLevel> autoMarkLevels, bool smartFetch)
        {
            try
            {
                OnShowInfo(this, ApiGateway.Properties.Resource.ViiaApi_SyncronizeDataFromViia_Henter_brugere___);

                SystemData.Instance.LogHandler.LogDebug("SynchronizeDataFromViiaDataByGroupFromViia Start");
                var accessUserList = _userHandler.GetAccessUsers(groupId);

                SystemData.Instance.LogHandler.LogDebug("SynchronizeDataFromViiaDataByGroupFromViia GetAccounts");
                OnShowInfo(this, string.Format(ApiGateway.Properties.Resource.ViiaApi_SyncronizeDataFromViia_Henter_bankkonti___));

                GetAccounts(accessUserList);

                SystemData.Instance.LogHandler.LogDebug("SynchronizeDataFromViiaDataByGroupFromViia GetAccounts Done");

                _bankAccounts.GetBankAccountsOnGroup(null, null, null, groupId, false, false);

                int no = 0;
                int antal = _bankAccounts.Count;


                var accounts = _bankAccounts.ToList();
                SystemData.Instance.LogHandler.LogDebug("SynchronizeDataFromViiaDataByGroupFromViia SynchronizeAccount ");
                foreach (var ba in accounts)
                {
                    no = SynchronizeAccount(fromDate, onlyBooked, forced, translator, handleDuplicate, autoMarkLevels, smartFetch,
                        ba, accessUserList, no, antal);
                }

                SystemData.Instance.LogHandler.LogDebug("SynchronizeDataFromViiaDataByGroupFromViia Done");



            }
            catch (Exception e)
            {
                Log("GetTransactions outer catch " + e.Message);
            }
            OnShowInfo(this, "");
        }

        private int SynchronizeAccount(DateTime fromDate, bool onlyBooked, bool forced, Translator translator, bool handleDuplicate,
            List<DubletLevel> autoMarkLevels, bool smartFetch, BankAccount ba, List<User> accessUserList, int no, int antal)
        {
            if (forced || ba.ShouldUpdate())
            {
                if (!ba.IsManual)
                {

                    var u = accessUserList.Find(u => u.UserId == ba.BankLoginOwnerId);
                    if (u != null)
                    {
                        try
                        {
                            if (no % 5 == 0)
                            {
                                OnShowInfo(this, string.Format(ApiGateway.Properties.Resource.ViiaApi_SyncronizeAllDataFromViia_Henter_transaktioner_for_bruger__0___konto__1____2__as__3_____,
                                    u.UserInit, ba.Name, no + 1, antal));
                            }

                            no++;
                            var res = GetTransactions(ba, u, fromDate, onlyBooked, translator, handleDuplicate, autoMarkLevels,
                                smartFetch);
                            if (SyncFailed(res))
                            {
                                SynchronizeAccountForOtherUser(fromDate, onlyBooked, translator, handleDuplicate, autoMarkLevels, smartFetch, ba, accessUserList);
                            }
                        }
                        catch (Exception e)
                        {
                            Log("GetTransactions " + ba.Id + " " + e.Message);
                        }
                    }
                }
            }
            return no;
        }

        private void SynchronizeAccountForOtherUser(DateTime fromDate, bool onlyBooked, Translator translator, bool handleDuplicate,
            List<DubletLevel> autoMarkLevels, bool smartFetch, BankAccount ba, List<User> accessUserList)
        {
            foreach (var u in accessUserList)
            {
                var res = GetTransactions(ba, u, fromDate, onlyBooked, translator, handleDuplicate, autoMarkLevels,
                    smartFetch);

                if (SyncOk(res))
                {
                    break;
                }
            }
        }

        private static bool SyncFailed(SyncResult res)
        {
            return res == SyncResult.Fail || res == SyncResult.NotConnected;
        }

        private static bool SyncOk(SyncResult res)
        {
            return res == SyncResult.Ok || res == SyncResult.NoData;
        }

        public SyncResult SynchronizeBankAccountDataFromViia(int baId, DateTime fromDate, bool onlyBooked, Translator translator, bool handleDuplicate, List<DubletLevel> autoMarkLevels, bool smartFetch)
        {
            return this.SynchronizeBankAccountDataFromViia(baId, fromDate, null, onlyBooked, translator, handleDuplicate, autoMarkLevels, smartFetch);
        }

        public SyncResult SynchronizeBankAccountDataFromViia(int baId, DateTime fromDate, DateTime? toDate, bool onlyBooked, Translator translator, bool handleDuplicate, List<DubletLevel> autoMarkLevels, bool smartFetch)
        {
            try
            {
                var user = _userHandler.GetAccessUser(baId);
                if (user != null)
                {
                    if (String.IsNullOrEmpty(user.LoginToken))
                    {
                        return SyncResult.NotConnected;
                    }

                    var a = _bankAccounts.GetUsersBankAccounts(user, baId);
                    var ba = a.Find(b => b.AccountId == baId);

                    if (ba != null && ba.IsManual != true)
                    {
                        var acc = GetAccount(ba.Id, user);
                        if (acc != null)
                        {
                            return GetTransactions(ba, user, fromDate, toDate, onlyBooked, translator, handleDuplicate, autoMarkLevels, smartFetch);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log(string.Format("SynchronizeBankAccountDataFromViia {0} {1}", baId, e.Message));
                return SyncResult.Fail;
            }

            return SyncResult.NoData;
        }

        public SyncResult SynchronizeBankAccountsFromViia(BankAccountList accounts)
        {
            try
            {
                var users = _userHandler.GetAccessUsers(null);
                var accountsList = accounts.Where(x => x.IsManual == false).ToList();
                var result = SyncResult.Ok;

                foreach (var accessUser in users)
                {
                    if (String.IsNullOrEmpty(accessUser.LoginToken))
                    {
                        result = SyncResult.NotConnected;
                        continue;
                    }

                    foreach (var ba in accountsList.Where(b => b.BankLoginOwnerId == accessUser.UserId))
                    {
                        if (ba.IsManual != true)
                        {
                            GetAccountInfo(ba.Id, accessUser);
                        }
                    }
                }

                return result;
            }
            catch
            {
                return SyncResult.Fail;
            }
        }

        #endregion

        #region connect functions

        private void Initialize(string clientId, string clientSecret, bool sandbox, string prodUrl, string sandboxUrl)
        {
            _config = new Config(clientId, clientSecret, sandbox, prodUrl, sandboxUrl);
            _openBankingService.Intialize(_config);
        }

        public string RequestAuthenticationUrl(string email, string consentId)
        {
            return _openBankingService.RequestAuthenticationUrl(email, consentId, RedirectUrl).ReturnValue;
        }

        public void GetTokenFromCodeViia(string code)
        {
            try
            {
                if (_openBankingService != null && !String.IsNullOrEmpty(code))
                {
                    var tokenResult = _openBankingService.GetTokenFromCodeAiia(code, RedirectUrl);

                    if (_user != null && tokenResult?.ReturnValue != null)
                    {
                        _user.AccessToken = tokenResult.ReturnValue.AccessToken;
                        _user.LoginToken = tokenResult.ReturnValue.RefreshToken;
                        _userHandler.UpdateUser(_user);
                    }
                }
            }
            catch
            {
            }
        }

        public void RefreshToken(User user)
        {
            var cRes = _openBankingService.RefreshAiiaToken(user.LoginToken, IntRedirectUrl);
            user.AccessToken = cRes.ReturnValue.AccessToken;
            user.LoginToken = cRes.ReturnValue.RefreshToken;
            _userHandler.UpdateUser(user);
        }

        public void RefreshAllTokens(int? dsGroupId, bool reset = true)
        {
            var users = _userHandler.GetAccessUsers(dsGroupId);
            foreach (var user in users)
            {
                try
                {
                    var cRes = _openBankingService.RefreshAiiaToken(user.LoginToken, IntRedirectUrl);

                    if (cRes.ReturnValue != null)
                    {
                        user.AccessToken = cRes.ReturnValue.AccessToken;
                        user.LoginToken = cRes.ReturnValue.RefreshToken;
                    }
                    else if (reset)
                    {
                        user.AccessToken = null;
                        user.LoginToken = null;
                    }

                    _userHandler.UpdateUser(user);
                }
                catch
                {
                    if (reset)
                    {
                        user.AccessToken = null;
                        user.LoginToken = null;
                        _userHandler.UpdateUser(user);
                    }

                    throw;
                }
            }
        }

        #endregion

        #region private functions

        private OpenBankingResult<AccountDto> IntGetAccount(string accountId, User user, bool retry)
        {
            var res = _openBankingService.GetAccountPerId(accountId, user.AccessToken);

            if (String.IsNullOrEmpty(res.ErrorCode) && res.HttpStatusCode == 0)
            {
                return res;
            }
            else
            {
                if (res.HttpStatusCode == 401 && retry)
                {
                    RefreshToken(user);
                    return IntGetAccount(accountId, user, false);
                }
                else
                {
                    return res;
                }
            }
        }

        private UserMessages GetAccount(string accountId, User user)
        {
            try
            {
                var res = IntGetAccount(accountId, user, true);

                if (String.IsNullOrEmpty(res.ErrorCode) && res.HttpStatusCode == 0)
                {
                    return MapAccount(user, res);
                }

                BankAccount.SaveBankIdStatus(_valdafenDb, DateTime.Now, 0, 2, res.ErrorCode + ":" + res.ErrorDescription, DateTime.Today);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }

            return null;
        }

        private void GetAccountInfo(string accountId, User user)
        {
            try
            {
                var res = _openBankingService.GetAccountPerId(accountId, user.AccessToken);

                if (!String.IsNullOrEmpty(res.ErrorCode) || res.HttpStatusCode != 0)
                {
                    BankAccount.SaveBankIdStatus(_valdafenDb, DateTime.Now, 0, 2, res.ErrorCode + ":" + res.ErrorDescription, DateTime.Today);
                }
                else
                {
                    MapAccountInfo(user, res);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        private void GetAccounts(List<User> users)
        {
            try
            {
                List<GetAccountItem> mapAccountList = new List<GetAccountItem>();

                SystemData.Instance.LogHandler.LogDebug("GetAccounts start");

                foreach (var user in users)
                {
                    SystemData.Instance.LogHandler.LogDebug("GetAccounts start : " + user.UserInit);

                    OnShowInfo(this, string.Format(ApiGateway.Properties.Resource.ViiaApi_SyncronizeAllDataFromViia_Henter_bankkonti_for_bruger__0____, user.UserInit));
                    var accRes = _openBankingService.GetAccounts(user.AccessToken);

                    if (!String.IsNullOrEmpty(accRes.ErrorCode) || accRes.HttpStatusCode != 0)
                    {
                        BankAccount.SaveBankIdStatus(_valdafenDb, DateTime.Now, 0, 2, accRes.ErrorCode + ": " + accRes.ErrorDescription, DateTime.Today);
                    }

                    if (accRes.ReturnValue == null)
                    {
                        continue;
                    }

                    foreach (var account in accRes.ReturnValue.ToList())
                    {
                        if (mapAccountList.Exists(c => c.Account.Id.Equals(account.Id)))
                            continue;

                        var newItem = new GetAccountItem
                        {
                            Account = account,
                            ItemUser = user,
                        };

                        mapAccountList.Add(newItem);
                    }
                }

                if (mapAccountList.Any())
                {
                    SystemData.Instance.LogHandler.LogDebug("GetAccounts mapAccountList: " + mapAccountList.Count.ToString());
                    MapAccounts(mapAccountList);
                }

                SystemData.Instance.LogHandler.LogDebug("GetAccounts done");
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        private UserMessages ReconnectAccounts(User user)
        {
            var messages = new UserMessages();

            try
            {
                if (user != null)
                {
                    var accRes = _openBankingService.GetAccounts(user.AccessToken);

                    if (!String.IsNullOrEmpty(accRes.ErrorCode) || accRes.HttpStatusCode != 0)
                    {
                        BankAccount.SaveBankIdStatus(_valdafenDb, DateTime.Now, 0, 2, accRes.ErrorCode + ":" + accRes.ErrorDescription, DateTime.Today);
                        messages.AddError("Reconnect Error", accRes.ErrorCode + ":" + accRes.ErrorDescription);
                    }
                    else
                    {
                        return MapAccounts(user, accRes, true);
                    }
                }
            }
            catch (Exception ex)
            {
                messages.AddError("Reconnect Error", WinApiHelper.FlattenException(ex));
            }

            return messages;
        }

        private DateTime GetFetchDate(BankAccount ba, DateTime fromDate, bool smartFetch = false)
        {
            DateTime? fetchDate = null;
            if (smartFetch)
            {
                if (ba.SidstePostDato != null)
                {
                    fetchDate = ba.SidstePostDato.GetValueOrDefault().AddDays(-SystemData.Instance.SmartSyncDays);
                }
            }
            fetchDate ??= fromDate;
            return fetchDate.Value;
        }

        private SyncResult GetTransactions(BankAccount ba, User user, DateTime fromDate, bool onlyBooked, Translator translator, bool handleDuplicate, List<DubletLevel> autoMarkLevels, bool smartFetch)
        {
            return GetTransactions(ba, user, fromDate, null, onlyBooked, translator, handleDuplicate, autoMarkLevels, smartFetch);
        }

        private SyncResult GetTransactions(BankAccount ba, User user, DateTime inputFromDate, DateTime? toDate, bool onlyBooked, Translator translator, bool handleDuplicate, List<DubletLevel> autoMarkLevels, bool smartFetch)
        {
            if (ba == null)
            {
                return SyncResult.Fail;
            }

            if (user == null)
            {
                return SyncResult.Fail;
            }

            try
            {
                if (LockKonto(ba, user, true))
                {
                    var fromDate = GetFetchDate(ba, inputFromDate, smartFetch);

                    DateTime? last = null;

                    try
                    {
                        last = MapTransactions(_openBankingService.GetTransactions(ba.Id, user.AccessToken, fromDate, false, ba.Bban), ba, user, translator, handleDuplicate, onlyBooked, fromDate, toDate, autoMarkLevels);

                        var syncStatus = "Ok";
                        var lastDate = last ?? DateTime.MinValue;

                        if (lastDate > DateTime.MinValue)
                        {
                            syncStatus = string.Format(ApiGateway.Properties.Resource.ViiaApi_GetTransactions__0___Nyeste_post__1__, syncStatus, lastDate.ToShortDateString());
                            ba.SaveBankIdStatus(_valdafenDb, LogType, syncStatus, lastDate);
                        }
                        else
                        {
                            ba.SaveBankIdStatus(_valdafenDb, LogType, syncStatus, DateTime.MinValue);
                        }
                    }
                    finally
                    {
                        LockKonto(ba, user, false);
                    }

                    SystemData.Instance.LogHandler.Log(EventLogEntryType.Information, "Synchronized account: {0}-{1}", ba.BankCode, ba.AccountNumber);

                    if (last == null || last == DateTime.MinValue)
                    {
                        return SyncResult.NoData;
                    }
                    else
                    {
                        return SyncResult.Ok;
                    }
                }
                else // no access on that account...
                {
                    return SyncResult.AccessDenied;
                }
            }
            catch (Exception e)
            {
                SystemData.Instance.LogHandler.Log(EventLogEntryType.Error, "Synchronize account: {0}", e.Message);
                ba.SaveBankIdStatus(_valdafenDb, 2, WinApiHelper.FlattenException(e), DateTime.Today);
            }

            return SyncResult.Fail;
        }

        private UserMessages MapAccount(User user, OpenBankingResult<AccountDto> accounts)
        {
            if (accounts.ReturnValue == null)
            {
                return null;
            }

            List<BankAccount> mapAccountList = new List<BankAccount>();

            var account = accounts.ReturnValue;

            BankAccount mapResult = BankAccountMap(user, account, false);
            mapAccountList.Add(mapResult);

            return new BankAccountList().SaveAccounts(_valdafenDb, mapAccountList, user.DsGruppeid, false);
        }

        private void MapAccounts(List<GetAccountItem> accounts)
        {
            List<BankAccount> mapAccountList = new List<BankAccount>();

            foreach (var item in accounts)
            {
                BankAccount mapResult = BankAccountMap(item.ItemUser, item.Account, false);

                if (!mapResult.IsManual)
                {
                    mapAccountList.Add(mapResult);
                }
            }

            SystemData.Instance.LogHandler.LogDebug("MapAccounts newBanks: " + mapAccountList.Count.ToString());

            new BankAccountList().SaveAccounts(_valdafenDb, mapAccountList, null, false);
        }

        private UserMessages MapAccounts(User user, OpenBankingResult<IEnumerable<AccountDto>> accounts, bool changeOwner)
        {
            if (accounts.ReturnValue == null)
            {
                return null;
            }

            List<BankAccount> mapAccountList = new List<BankAccount>();

            foreach (var account in accounts.ReturnValue.ToList())
            {
                BankAccount mapResult = BankAccountMap(user, account, changeOwner);

                if (!mapResult.IsManual)
                {
                    mapAccountList.Add(mapResult);
                }
            }

            return new BankAccountList().SaveAccounts(_valdafenDb, mapAccountList, user.DsGruppeid, changeOwner);
        }

        private void MapAccountInfo(User user, OpenBankingResult<AccountDto> accounts)
        {
            if (accounts.ReturnValue == null)
            {
                return;
            }

            var mapAccountList = new List<BankAccount>();
            var account = accounts.ReturnValue;

            BankAccount mapResult = BankAccountMap(user, account, false);

            if (!mapResult.IsManual)
            {
                mapAccountList.Add(mapResult);
            }

            new BankAccountList().SaveAccountInfo(_valdafenDb, mapAccountList);
        }

        private BankAccount BankAccountMap(User user, AccountDto accountDto, bool changeOwner)
        {
            var ba = new BankAccount
            {
                CustomerId = user.CustomerId,

                Id = accountDto.Id,
                ProviderId = accountDto.ProviderId,
                ProviderName = accountDto.ProviderName,
                Name = accountDto.Name,
                BookedBalance = Convert.ToDecimal(accountDto.BookedBalance),
                AvailableBalance = Convert.ToDecimal(accountDto.AvailableBalance),
                Currency = accountDto.Currency,
                Type = accountDto.Type,
                BbanType = accountDto.Number2.BbanType,
                Bban = accountDto.Number2.Bban,
                Iban = accountDto.Number2.Iban,
                BankCode = accountDto.Number2.BbanParsedDto.BankCode,
                AccountNumber = accountDto.Number2.BbanParsedDto.AccountNumber,
                LastBankSync = accountDto.LastSyncronized,
                SyncStatus = accountDto.SyncStatus,
            };

            ba.FixAccount();

            var l = new BankAccountList();
            var accountInfo = l.GetAccountInfo(_valdafenDb, ba);

            if (ba.AccountId <= 0 || changeOwner)
            {
                ba.BankLoginOwnerId = user.UserId;
            }

            if (accountInfo.Item1 != 0)
            {
                ba.AccountId = accountInfo.Item1;

                if (accountInfo.Item2 == ManuelString)
                {
                    ba.Type = accountInfo.Item2;
                }
            }

            if (ba.Status != 2)
            {
                ba.Status = accountDto.IsOrphaned ? 3 : 1;
            }

            return ba;
        }

        private DateTime? MapTransactions(OpenBankingResult<IEnumerable<TransactionDto>> transactions, BankAccount ba, User user, Translator translator, bool handleDuplicate, bool onlyBooked, DateTime fromDate, DateTime? toDate, List<DubletLevel> autoMarkLevels)
        {
            if (transactions.ReturnValue == null)
            {
                return null;
            }

            SystemData.Instance.LogHandler.LogDebug("Start MapTransactions ba.AccountId: " + ba.AccountId.ToString());

            var accountSha256Hash = ba.GetStringSha256Hash();
            var baId = ba.AccountId;
            var newTransactions = new List<BankTransaction>();
            var bookedReservedTransactions = new List<BankTransaction>();

            var tdlist = transactions.ReturnValue.ToList();
            if (tdlist.Any())
            {
#if !DEBUG
                if (SystemData.Instance.Pars.ValueExists("prerelease") == false)
                    LogUsageToCloud(accountSha256Hash, user);
#endif
            }

            foreach (var t in tdlist)
            {
                var date = Convert.ToDateTime(t.Date);
                if (toDate != null)
                {
                    if (!(date >= fromDate && date <= toDate))
                        continue;
                }

                var tr = new BankTransaction
                {
                    BankAccountId = baId,
                    UserId = user.UserId,
                    CustomerId = user.CustomerId,
                    Id = t.PersonalId,
                    NagId = t.Id,
                    Date = date,
                    CreationDate = Convert.ToDateTime(t.CreationDate),
                    Text = t.OriginalText ?? t.Text ?? string.Empty,
                    Amount = t.Amount,
                    Type = t.Type,
                    Currency = t.Currency,
                    State = t.State,
                    IsMapped = false,
                    IsTilbageFoert = false,
                    Ignore = false,
                    Balance = t.Balance,
                    ExtraData = t.ExtraData,
                    IsDeleted = t.IsDeleted,
                };

                if (ba.IsCashPool && tr.IsAutoTransaction)
                {
                    tr.BankAccountId = -baId;
                }

                if (onlyBooked && tr.State.Equals("Reserved", StringComparison.InvariantCultureIgnoreCase))
                {
                    bookedReservedTransactions.Add(tr);
                }
                else
                {
                    newTransactions.Add(tr);
                }

                tr.Taint();
            }

            var sum = bookedReservedTransactions.Sum(b => b.Amount);

            ba.ReservedAmount = sum;
            var bankList = new BankAccountList();
            bankList.SaveAccountInfo(_valdafenDb, new List<BankAccount> { ba });

            var subtlest = new BankTransactionList(_valdafenDb, translator, handleDuplicate);

            if (!newTransactions.Any())
            {
                return null;
            }

            SystemData.Instance.LogHandler.LogDebug("Start newTransactions: " + newTransactions.Count.ToString());

            return SaveTransactions(ba, translator, fromDate, autoMarkLevels, subtlest, newTransactions, baId);
        }

        private DateTime? SaveTransactions(BankAccount ba, Translator translator, DateTime fromDate, List<DubletLevel> autoMarkLevels, BankTransactionList subtlest, List<BankTransaction> newTransactions, int baId)
        {
            SystemData.Instance.LogHandler.LogDebug("Start SaveTransactions");

            var maxDate = subtlest.SaveTransactions(_valdafenDb, newTransactions);

            //Hvis der findes dublet levels så kør duplikerings cleanup
            if (autoMarkLevels != null && autoMarkLevels.Any() && ba.ValiderDubletter)
            {
                var bl = new BankTransactionList(_valdafenDb, translator, false);
                bl.MarkingDubletter(baId, fromDate, DateTime.Today, autoMarkLevels, true);
                bl.SaveDuplesTransactions(bl);
            }

            return maxDate;
        }

        private void LogUsageToCloud(string logKey, User user)
        {
            if (AdHelper.IsValdafenDomain())
                return;

            if (_serviceDetaljer.Debitor == "VALDAFEN----")
                return;

            new PluginUsageService(Apikey, ClientKey, ClientSecret, Convert.ToInt32(_serviceDetaljer.ServiceNr), _serviceDetaljer.Debitor)
                .LogUsageAsync(ProgramCode, LogType, logKey, user.UserInit, DateTime.Now);
        }

        private Boolean LockKonto(BankAccount ba, User user, bool lockKonto)
        {
            using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
            {
                using (var cmd = new SqlCommand())
                {
                    cmd.Connection = conn;
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "dbo.Ds_LaasBankKonto";
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@BrugerInit", user.UserInit);
                    cmd.Parameters.AddWithValue("@KontoId", ba.AccountId);
                    cmd.Parameters.AddWithValue("@JaNej", lockKonto ? 1 : 0);
                    conn.Open();

                    try
                    {
                        var reader = cmd.ExecuteReader();

                        return reader.Read();
                    }
                    catch
                    {
                        return false;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
        }

        #endregion
    }
}
