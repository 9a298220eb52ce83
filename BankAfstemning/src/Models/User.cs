/*
 * Describes a logged-in user: identity, permission flags held in UserType, and a login token whose
 * payload supplies ConsentId. Most methods build SQL fragments that limit DSBankAccount rows to
 * what the user may see. GetAllowedAccountSql chooses a strategy from
 * SetupSettings.ShowAttachedLevel. The strategies combine owned account ids, the user's own
 * DSUserId, users named in UserList and address-function access from GetAdresseafgSql. Fragments
 * that begin with " and " are meant to be appended to an existing WHERE clause, and a non-blank
 * alias becomes the column prefix.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using BankAfstemning.Extensions;

namespace BankAfstemning.Models
{
    public class User
    {
        public int UserId { get; set; }


        [DisplayName("Brugerinitialer")]
        public string UserInit { get; set; }


        [DisplayName("Brugernavn")]
        public string UserName { get; set; }


        public string AccessToken { get; set; }

        public string ConsentId { get; set; }

        /// <summary>
        /// Each assignment recomputes ConsentId from the new token.
        /// </summary>
        public string LoginToken
        {
            get => _loginToken;
            set
            {
                _loginToken = value;
                ExtractConsentId();
            }
        }

        /// <summary>
        /// The token must split on '.' into at least three parts; the second part is decoded as
        /// base64url. Spaces and '-' become '+', '_' becomes '/', and '=' padding rounds the length
        /// up to a multiple of 4 (a 22-character part gets "=="). A null token or one with too few
        /// parts leaves ConsentId null. Bad base64 or JSON throws out of the LoginToken setter.
        /// </summary>
        private void ExtractConsentId()
        {
            ConsentId = null;
            var loginTokenSplit = _loginToken?.Split('.');
            if (loginTokenSplit is null)
            {
                return;
            }

            if (loginTokenSplit.Length > 2)
            {
                string txt = loginTokenSplit[1].Replace(" ", "+").Replace('-', '+').Replace('_', '/');
                int mod4 = txt.Length % 4;
                if (mod4 > 0)
                {
                    txt += new string('=', 4 - mod4);
                }
                byte[] base64 = Convert.FromBase64String(txt);
                var jsonString = Encoding.UTF8.GetString(base64);
                var userToken = JsonConvert.DeserializeObject<UserToken>(jsonString);

                if (userToken != null)
                {
                    ConsentId = userToken.consentIds;
                }
            }
        }

        public int CustomerId { get; set; }

        public DateTime? Expires { get; set; }


        public int? DsGruppeid { get; set; }


        public string UserList { get; set; }


        public int UserType { get; set; }


        /// <summary>
        /// Each flag property below checks UserType for one UserSecurityType through
        /// HasUserSecurityType.
        /// </summary>
        public bool IsAdmin => this.UserType.HasUserSecurityType(UserSecurityType.Administrator);


        public bool IsAccount => this.UserType.HasUserSecurityType(UserSecurityType.AccountSetup);


        public bool IsReadonly => this.UserType.HasUserSecurityType(UserSecurityType.ReadOnly);


        public bool IsGroupOnly => this.UserType.HasUserSecurityType(UserSecurityType.AccountGroup);


        /// <summary>
        /// Requires the AccountConnect flag and the AccountSetup flag (IsAccount) together.
        /// </summary>
        public bool IsConnectUser => this.UserType.HasUserSecurityType(UserSecurityType.AccountConnect) && this.IsAccount;


        public bool IsPokemonUser => this.UserType.HasUserSecurityType(UserSecurityType.PokeMon);


        public bool IsDenyAllMenuUser => this.UserType.HasUserSecurityType(UserSecurityType.DenyAllMenu);


        public bool HasAllowAutoKontering => this.UserType.HasUserSecurityType(UserSecurityType.AllowAutoKontering);


        public bool DisableMarkAsDoNotReconsiliate => this.UserType.HasUserSecurityType(UserSecurityType.DisableMarkAsDoNotReconsiliate);
        
        public bool HasAllowShowAll => this.UserType.HasUserSecurityType(UserSecurityType.AllowShowAll);

        public bool HasAllowMultiAccept => this.UserType.HasUserSecurityType(UserSecurityType.AllowMultiAccept);
        public bool UserInAdress => this.UserType.HasUserSecurityType(UserSecurityType.UserInAddress);

        public bool UserOnlyInAdress => this.UserType.HasUserSecurityType(UserSecurityType.UserOnlyInAddress);

        public bool CanHardDelete => this.UserType.HasUserSecurityType(UserSecurityType.AccountHardDelete);

        public bool DenyAutoAccept => this.UserType.HasUserSecurityType(UserSecurityType.DenyAutoAccept);

        public bool DividedApprove => this.UserType.HasUserSecurityType(UserSecurityType.DividedApprove);

        public bool DividedAccept => this.UserType.HasUserSecurityType(UserSecurityType.DividedAccept);

        public bool ApproveSelf => this.UserType.HasUserSecurityType(UserSecurityType.ApproveSelf);

        /// <summary>
        /// Spliced unquoted into the SQL of GetAdresseafgSql, so it is expected to hold a number.
        /// </summary>
        public string AdresseIdent { get; set; } = "0";
        /// <summary>
        /// Starts empty without running the setter, so ConsentId stays null until LoginToken is
        /// assigned.
        /// </summary>
        private string _loginToken = string.Empty;

        public List<int> OwnedAccounts { get; set; } = new List<int>();

        public string AdrFunctionList { get; set; } = string.Empty;

        public UserSetupSettings SetupSettings { get; set; } = new UserSetupSettings();

        /// <summary>
        /// Compares UserInit ignoring case; UserInit must be non-null when this is read.
        /// </summary>
        public bool IsSysop => UserInit.Equals("SYSOP", StringComparison.InvariantCultureIgnoreCase);

        /// <summary>
        /// A PokeMon user gets an empty string, meaning no restriction. A null or non-positive
        /// group id also yields an empty string, because the comparison is false. Otherwise
        /// DSBankAccountId is limited to the comma list stored in that group's
        /// DsGruppe.OwnedAccounts. With alias "t" and group 5, the fragment is " and
        /// (t.DSBankAccountId in (...dsgruppeid = 5...))".
        /// </summary>
        public string GetUserAllowedAccountByFunktionSql(string alias, int? dsgruppeid)
        {
            if (IsPokemonUser)
            {
                return "";
            }

            var sql = new StringBuilder();
            
            var prefix = "";
            if (!string.IsNullOrWhiteSpace(alias))
            {
                prefix = alias + ".";
            }

            if (dsgruppeid > 0)
            {
                sql.AppendLine($" and ({prefix}DSBankAccountId in ( select cast(string as int) from  dbo.DsStrListToTable((select OwnedAccounts from DsGruppe (NOLOCK) where dsgruppeid = {dsgruppeid}),',')))");
            }

            return sql.ToString();
        }

        /// <summary>
        /// Same fragment as the instance version, but with no PokeMon check, so it needs no user.
        /// </summary>
        public static string GetAllowedAccountByFunktionSql(string alias, int? dsgruppeid)
        {
            var sql = new StringBuilder();

            var prefix = "";
            if (!string.IsNullOrWhiteSpace(alias))
            {
                prefix = alias + ".";
            }

            if (dsgruppeid > 0)
            {
                sql.AppendLine($" and ({prefix}DSBankAccountId in ( select cast(string as int) from  dbo.DsStrListToTable((select OwnedAccounts from DsGruppe (NOLOCK) where dsgruppeid = {dsgruppeid}),',')))");
            }

            return sql.ToString();
        }
        public string GetAllowedAccountByFunktionSql(string alias)
        {
            return GetUserAllowedAccountByFunktionSql(alias, DsGruppeid);
        }

        /// <summary>
        /// Returns a bare condition with no leading "and"; the callers in this class wrap it in "
        /// and (" or " or ". It returns " 1=2", which matches no row, when AdresseIdent is blank
        /// and the given user has UserInAdress set but no UserList. The flag and UserList in that
        /// check come from the user argument, while the ident lookup and the fallback ident use
        /// this instance. The callers here pass SystemData.Instance.ActiveUser.
        /// </summary>
        public string GetAdresseafgSql(string funktionList, string alias, User user)
        {
            if (IsPokemonUser)
            {
                return "";
            }

            var prefix = "";
            if (!string.IsNullOrWhiteSpace(alias))
            {
                prefix = alias + ".";
            }
            var sql = new StringBuilder();

            if (string.IsNullOrWhiteSpace(AdresseIdent) && user.UserInAdress && string.IsNullOrWhiteSpace(user.UserList))
            {
                return " 1=2";
            }

            // Builds a union of idents. With listed users whose idents are 11 and 12 and an own
            // ident of 5, it reads "select 11 AdresseIdent union all select 12 AdresseIdent union
            // all select 5 AdresseIdent) tmp".
            var addressIdentText = new StringBuilder("select AdresseIdent from (");
            if (user.UserInAdress && !string.IsNullOrWhiteSpace(user.UserList))
            {
                var addressList = SystemData.Instance.UserHandler.GetUsersAddressIdent(UserList);
                foreach (var ai in addressList)
                {
                    addressIdentText.AppendLine($"select {ai.AdresseIdent} AdresseIdent");
                    addressIdentText.AppendLine(" union all ");
                }
            }
            // A blank ident becomes 0 so the final select in the union is still valid SQL.
            var userIdenifier = AdresseIdent;
            if (string.IsNullOrWhiteSpace(userIdenifier))
            {
                userIdenifier = "0";
            }
            else
            {
                userIdenifier = AdresseIdent;
            }
            addressIdentText.AppendLine($"select {userIdenifier} AdresseIdent) tmp");

            // An account qualifies when its linked CheckKonto has an AdrFunk row for a listed
            // function and one of the idents. That row may sit on the matching EJENDOM, on the
            // FINSELSKAB or on the check account itself.
            sql.AppendLine($"  ({prefix}DSBankAccountId in (");
            sql.AppendLine(" select distinct DSBankAccountId from dsbankaccount ba (NOLOCK)");
            sql.AppendLine("   join CheckKonto ck (NOLOCK) on (ck.CheckKontoId = ba.LinkedAccountId)");
            sql.AppendLine("  JOIN AdrFunk aF (NOLOCK) on ((aF.Tabelnavn = 'EJENDOM'  AND  aF.RecordID  =  (select top 1 ejendomid from ejendom e (NOLOCK) where FinSelskabNr = ck.FinselskabNr))");
            sql.AppendLine("  or (aF.Tabelnavn = 'FINSELSKAB' AND aF.RecordID  =  (select top 1 finselskabid from finselskab f (NOLOCK) where FinSelskabNr = ck.FinselskabNr))");
            sql.AppendLine("	or (aF.Tabelnavn = 'CHECKKONTO' AND aF.RecordID  =  ck.CheckKontoId ))");
            sql.AppendLine("    WHERE  1=1");
            // The row must be active on the date from dbo.fn_Dato; a null tildato counts as
            // open-ended.
            sql.AppendLine("				and af.FraDato <= dbo.fn_Dato() and coalesce(af.tildato,dbo.fn_Dato()) >= dbo.fn_Dato()");
            // funktionList is inserted verbatim, so it must already be a valid comma-separated SQL
            // list.
            sql.AppendLine("				and af.funktion in (" + funktionList + ")");
            sql.AppendLine($"				and af.AdresseIdent in ({addressIdentText})");
            sql.AppendLine(" )) ");

            return sql.ToString();
        }

        /// <summary>
        /// Group-only and PokeMon users get an empty string here, so this method adds no
        /// restriction for them. An AttachedLevel value without a case also adds nothing.
        /// </summary>
        public string GetAllowedAccountSql(string alias)
        {
            if (IsGroupOnly)
            {
                return "";
            }

            if (IsPokemonUser)
            {
                return "";
            }

            var result = new StringBuilder();
            
            var prefix = "";
            if (!string.IsNullOrWhiteSpace(alias))
            {
                prefix = alias + ".";
            }

            switch (SetupSettings.ShowAttachedLevel)
            {
                case BankafstemningEnum.AttachedLevel.Old:
                    HandleOldStyle(alias, result, prefix);
                    break;
                case BankafstemningEnum.AttachedLevel.Chosen:
                    HandleChosen(alias, result, prefix);
                    break;
                case BankafstemningEnum.AttachedLevel.Own:
                    HandleOwn(alias, result, prefix);
                    break;
                case BankafstemningEnum.AttachedLevel.None:
                    HandleNone(alias, result, prefix);
                    break;
            }
            
            return result.ToString();
        }

        /// <summary>
        /// ORs the rows of listed users with address-function access. hasAnyLimitation stays true
        /// only when neither part was added, and then "1=2" keeps the bracket valid and matches
        /// nothing.
        /// </summary>
        private void HandleNone(string alias, StringBuilder result, string prefix)
        {
            result.AppendLine(" and (");
            var hasAnyLimitation = true;
            if (!string.IsNullOrEmpty(UserList) && !UserOnlyInAdress)
            {
                // Single quotes are doubled and commas become "','", so a UserList of "AB,CD"
                // becomes ('AB','CD').
                result.AppendLine(" (" + prefix + "DSUserId in (select DSUserId from dsUser (NOLOCK) where UserInit in ('" + UserList.Replace("'", "''").Replace(",", "','") + "')))");
                if (!string.IsNullOrEmpty(AdrFunctionList))
                {
                    result.AppendLine(" or ");
                }

                hasAnyLimitation = false;
            }

            if (!string.IsNullOrEmpty(AdrFunctionList))
            {
                result.AppendLine(GetAdresseafgSql(AdrFunctionList, alias, SystemData.Instance.ActiveUser));
                hasAnyLimitation = false;
            }

            if (hasAnyLimitation)
            {
                result.AppendLine("1=2");
            }
            result.AppendLine(")");
        }

        /// <summary>
        /// Always includes the user's own rows by DSUserId, then ORs in listed users and
        /// address-function access.
        /// </summary>
        private void HandleOwn(string alias, StringBuilder result, string prefix)
        {
            result.AppendLine($" and (({prefix}DSUserId = {UserId})");
            if (!string.IsNullOrEmpty(UserList) && !UserOnlyInAdress)
            {
                result.AppendLine(" or (" + prefix + "DSUserId in (select DSUserId from dsUser (NOLOCK) where UserInit in ('" + UserList.Replace("'", "''").Replace(",", "','") + "')))");
            }

            if (!string.IsNullOrEmpty(AdrFunctionList))
            {
                result.AppendLine(" or ");
                result.AppendLine(GetAdresseafgSql(AdrFunctionList, alias, SystemData.Instance.ActiveUser));
            }
            result.AppendLine(")");
        }

        

        /// <summary>
        /// Adds a restriction only when OwnedAccounts has entries; with none, this level leaves
        /// rows unlimited.
        /// </summary>
        private void HandleChosen(string alias, StringBuilder result, string prefix)
        {
            if (OwnedAccounts.Any())
            {
                string ownedAccountString = GetOwnedAccountString();
                result.AppendLine(" and (" + prefix + "DSBankAccountId in (" + ownedAccountString + ")");

                if (!string.IsNullOrEmpty(UserList) && !UserOnlyInAdress)
                {
                    result.AppendLine(" or " + prefix + "DSUserId in (select DSUserId from dsUser (NOLOCK) where UserInit in ('" + UserList.Replace("'", "''").Replace(",", "','") + "'))");
                }

                if (!string.IsNullOrEmpty(AdrFunctionList))
                {
                    result.AppendLine(" or ");
                    result.AppendLine(GetAdresseafgSql(AdrFunctionList, alias, SystemData.Instance.ActiveUser));
                }
                result.AppendLine(")");
            }
        }

        /// <summary>
        /// With owned accounts this builds the same fragment as HandleChosen. Without them it falls
        /// back to the own-user fragment of HandleOwn.
        /// </summary>
        private void HandleOldStyle(string alias, StringBuilder result, string prefix)
        {
            if (OwnedAccounts.Any())
            {
                string ownedAccountString = GetOwnedAccountString();
                result.AppendLine(" and (" + prefix + "DSBankAccountId in (" + ownedAccountString + ")");

                if (!string.IsNullOrEmpty(UserList) && !UserOnlyInAdress)
                {
                    result.AppendLine(" or " + prefix + "DSUserId in (select DSUserId from dsUser (NOLOCK) where UserInit in ('" + UserList.Replace("'", "''").Replace(",", "','") + "'))");
                }

                if (!string.IsNullOrEmpty(AdrFunctionList))
                {
                    result.AppendLine(" or ");
                    result.AppendLine(GetAdresseafgSql(AdrFunctionList, alias, SystemData.Instance.ActiveUser));
                }
                result.AppendLine(")");
            }
            else
            {
                result.AppendLine($" and (({prefix}DSUserId = {UserId})");
                if (!string.IsNullOrEmpty(UserList) && !UserOnlyInAdress)
                {
                    result.AppendLine(" or (" + prefix + "DSUserId in (select DSUserId from dsUser (NOLOCK) where UserInit in ('" + UserList.Replace("'", "''").Replace(",", "','") + "')))");
                }

                if (!string.IsNullOrEmpty(AdrFunctionList))
                {
                    result.AppendLine(" or ");
                    result.AppendLine(GetAdresseafgSql(AdrFunctionList, alias, SystemData.Instance.ActiveUser));
                }
                result.AppendLine(")");
            }
        }

        /// <summary>
        /// Joins the ids with commas, so [3, 8] gives "3,8". An empty list gives "-1", which keeps
        /// the IN list non-empty.
        /// </summary>
        private string GetOwnedAccountString()
        {
            var ownedAccountString = new StringBuilder();
            foreach (var acc in OwnedAccounts)
            {
                if (ownedAccountString.Length > 0)
                {
                    ownedAccountString.Append(",");
                }
                ownedAccountString.Append(acc.ToString());
            }

            if (string.IsNullOrWhiteSpace(ownedAccountString.ToString()))
            {
                ownedAccountString.Append("-1");
            }

            return ownedAccountString.ToString();
        }

        /// <summary>
        /// Carries no alias prefix, so DSUserId must resolve without one in the calling query.
        /// </summary>
        public string GetOwnedAccountSqlBank()
        {
            return $"and (DSUserId = {UserId})";
        }

        /// <summary>
        /// Returns the first space-separated word of the trimmed UserName, for example "Anna" from
        /// "Anna Berg", or UserInit when UserName is empty.
        /// </summary>
        public string Surname()
        {
            if (!string.IsNullOrEmpty(UserName))
            {
                string[] splittetName = UserName.Trim().Split(' ');
                return splittetName[0];
            }

            return UserInit;
        }
    }
}
