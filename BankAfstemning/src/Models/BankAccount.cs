/*
 * BankAccount holds one bank account's state for reconciliation: its identity, import setup, link
 * to a liquidity account, sync and approval timestamps, and group membership. Instance methods
 * fill in missing bank codes and account numbers, decide whether the account is due for an update,
 * and record sync results in memory before passing them on. Static methods run the SQL against the
 * DSBankAccount table and its related tables. The instance SaveBankIdStatus overloads first change
 * the in-memory fields and then call the static overload, so the object and the row carry the same
 * values.
 */
using BankAfstemning.Update;
using BankAfstemning.Utility;
using BankFileParser.Extensions;
using IBanParser = BankAfstemning.Utility.IBanParser;
using KonvBririZaToolbox.Extensions;
using KonvBririZaToolbox.Kode;
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Text;
using KonvBririZaToolbox.Db;
using System.Security.Cryptography;
using System.Linq;

using BankAfstemning.Integration;
using BankAfstemning.BankafstemningEnum;
using BankFileParser.Enums;
using KonvBririZaToolbox;
using KonvBririZaToolbox.Logging;

namespace BankAfstemning.Models
{
    public class BankAccount : CommonAccountFields
    {
        #region Property
        /// <summary>
        /// Backing field for LinkedAccountId, so the setter can report the old value before it is
        /// replaced.
        /// </summary>
        private int? _linkedAccountId;

        public int CustomerId { get; set; }
        public int BankLoginOwnerId { get; set; }

        /// <summary>
        /// Starts as an empty handler, so the LinkedAccountId setter can call Invoke without
        /// checking for null.
        /// </summary>
        public EventHandler<Tuple<int?, int?>> LinkedIdChanged { get; set; } = (a, b) => { };

        public AccountImportSetup AccountImport { get; set; } = null;


        [DisplayName("Ejer")]
        public string BankLoginOwnerInit { get; set; }

        [DisplayName("Afstemt til d.")]
        public DateTime? AfstemtTilDato { get; set; }

        [DisplayName("Godkendt Sidst dato")]
        public DateTime? GodkendtSidstDato { get; set; }

        [DisplayName("Sidste rapport dato")]
        public DateTime? LastReportDate { get; set; }

        [DisplayName("Godkendt af")]
        public string GodkendtAf { get; set; }

        public DateTime? PrimoSaldoDate { get; set; }

        public decimal? PrimoSaldo { get; set; }

        public string Id { get; set; }

        /// <summary>
        /// A value of 0 gives an empty string. A value of 19 looks up an XSLT display name keyed by
        /// ImportTypeId. Any other value is cast to FileBankType and shown as that enum's string
        /// value.
        /// </summary>
        [DisplayName("Filimporttype")]
        public string ImportTypeStr => ImportType == 0
            ? string.Empty
            : ImportType == 19
                ? XsltHandler.GetDisplayName(ImportTypeId)
                : FileStringEnum.GetStringValue((FileBankType)ImportType);

        public int ImportType { get; set; }
        public string ImportTypeId { get; set; } = "";

        [DisplayName("Tilgængelig")]
        public decimal AvailableBalance { get; set; }

        [DisplayName("Valuta")]
        public string Currency { get; set; }

        public string BbanType { get; set; }

        public bool IsDirty { get; set; }

        [DisplayName("Likvidkonto")]
        public int? LinkedAccountId
        {
            get { return _linkedAccountId; }
            set
            {
                // Subscribers get (old, new) before the field changes. IsDirty is set even when
                // the new value equals the old one.
                LinkedIdChanged.Invoke(this, new Tuple<int?, int?>(_linkedAccountId, value));
                _linkedAccountId = value;
                IsDirty = true;
            }
        }



        public DateTime? SidstLaast { get; set; }

        public string SidstLaastAf { get; set; }

        [DisplayName("Bankkonto status")]
        public int? Status { get; set; }

        [DisplayName("Bankkonto status")]
        public string StatusStr { get; set; }

        [DisplayName("Sidst synk.")]
        public DateTime? LastSyncronized { get; set; }

        [DisplayName("Sidste synk resultat")]
        public string LastSyncronizedResult { get; set; }

        [DisplayName("Benyt tilgængelig saldo")]
        public bool BenytTilGaengeligSaldo { get; set; }

        [DisplayName("Reserved")]
        public decimal ReservedAmount { get; set; }

        public bool ValiderDubletter { get; set; } = true;

        public string ReportLanguage { get; set; } = "da";

        [DisplayName("Grupper")]
        public string Grupper { get; set; }
        public string Groups { get; set; }

        #endregion Property

        #region Methodes

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Fills BankCode and AccountNumber when they are missing. It tries the IBAN first, and
        /// only when either field is blank and the IBAN is longer than 6 characters.
        /// </summary>
        public void FixAccount()
        {
            if (string.IsNullOrWhiteSpace(BankCode) || string.IsNullOrWhiteSpace(AccountNumber))
            {
                if (!string.IsNullOrEmpty(Iban) && Iban.Length>6)
                {
                    var parser = new IBanParser();
                    var obj = parser.ParseString(Iban);

                    if (obj != null)
                    {
                        BankCode = obj.BankCode;
                        AccountNumber = obj.AccountNumber;
                    }
                }
            }

            // Both Bban fallbacks run only when Bban is longer than 4 characters. With a dash the
            // bank code is the text before it, otherwise the first 4 characters: "1234-567890"
            // gives "1234" and "12345678901" gives "1234".
            if (string.IsNullOrEmpty(BankCode) && !string.IsNullOrEmpty(Bban) && Bban.Length > 4)
                BankCode = Bban.Substring(0, Bban.Contains("-") ? Bban.IndexOf('-') : 4);

            // With a dash the account number is the text after it, so "1234-567890" gives
            // "567890". Without a dash the whole Bban is used, bank-code digits included.
            if (string.IsNullOrEmpty(AccountNumber) && !string.IsNullOrEmpty(Bban) && Bban.Length > 4)
                AccountNumber = Bban.Contains("-")
                    ? Bban.Substring(Bban.IndexOf('-')+1, Bban.Length-(Bban.IndexOf('-')+1))
                    : Bban;
        }

        public string GetAccountData => Name + " " + ProviderName;

        /// <summary>
        /// Manual accounts and accounts outside the update state are never updated. An account that
        /// has never synced successfully is always due. Otherwise it is due once AiiaSyncHours have
        /// passed: with 24 configured, a last OK sync 30 hours ago returns true and one 5 hours ago
        /// returns false.
        /// </summary>
        public bool ShouldUpdate()
        {
            if (IsManual)
                return false;

            if (!InUpdateState())
                return false;

            if (LastSyncronizedOk == null)
                return true;

            var time = LastSyncronizedOk ?? DateTime.Now.AddDays(-10);

            return (DateTime.Now - time).TotalHours>=SystemData.Instance.AiiaSyncHours;
        }

        /// <summary>
        /// A null Status and a null LikvidStatus both count as updatable, while Disabled does not.
        /// A liquidity code found in kode table group 2 blocks updates. Every other status ends in
        /// true.
        /// </summary>
        public bool InUpdateState()
        {
            if (Status == null)
                return true;

            if (Status==(int)BankAccountStatus.Disabled)
                return false;

            if (LikvidStatus==null)
                return true;

            var likvidKode = BoligKoder.LikvidKoder.Find(c => c.KodeId == LikvidStatus.Value);

            if (likvidKode != null && likvidKode.KodeTabelGruppe == 2)
                return false;

            if (Status==(int)BankAccountStatus.Enabled)
                return true;

            if ( Status == (int)BankAccountStatus.Archived)
                return true;

            return true;
        }

        /// <summary>
        /// Updates the in-memory sync fields and then persists them. Passing DateTime.MinValue as
        /// sidstePostDato leaves the result text and last-post date untouched, both here and in the
        /// SQL.
        /// </summary>
        public void SaveBankIdStatus(BririZaDatabase valdafenDb, DateTime time, int logType, string message, DateTime sidstePostDato, decimal? balance = null)
        {
            try
            {
                LastSyncronized = time;
                
                // logType 1 also moves the last successful sync time forward.
                if (logType == 1)
                    LastSyncronizedOk = LastSyncronized;

                if(sidstePostDato > DateTime.MinValue)
                { 
                    LastSyncronizedResult = message;
                    SidstePostDato = sidstePostDato;
                }

                SaveBankIdStatus(valdafenDb, time, AccountId, logType, message, sidstePostDato, balance);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Copies sync data from another account instance. Both the sync time and the last-post
        /// date come from that instance's LastSyncronizedOk, or from now when it is null. Its
        /// BookedBalance is written as the balance.
        /// </summary>
        public void SaveBankIdStatus(BririZaDatabase valdafenDb, BankAccount bankAccount, int logType)
        {
            try
            {
                LastSyncronized = bankAccount.LastSyncronizedOk ?? DateTime.Now;

                if (logType == 1)
                    LastSyncronizedOk = LastSyncronized;

                var sidstePostDato = bankAccount.LastSyncronizedOk ?? DateTime.Now;

                if (sidstePostDato > DateTime.MinValue)
                {
                    LastSyncronizedResult = bankAccount.LastSyncronizedResult;
                    SidstePostDato = sidstePostDato;
                }

                SaveBankIdStatus(valdafenDb, LastSyncronized??DateTime.Now, AccountId, logType, bankAccount.LastSyncronizedResult, sidstePostDato, bankAccount.BookedBalance);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Shortcut that stamps the sync with the current time and stores no balance.
        /// </summary>
        public void SaveBankIdStatus(BririZaDatabase valdafenDb, int logType, string message, DateTime sidstePostDato)
        {
            SaveBankIdStatus(valdafenDb, DateTime.Now, logType, message, sidstePostDato);
        }

        /// <summary>
        /// Builds an identity hash from the bank code plus the account number without leading
        /// zeros. BankCode "1234" with AccountNumber "000567" hashes "1234567" as UTF-8 and returns
        /// the SHA-256 as 64 uppercase hex characters without dashes. An empty BankCode returns
        /// AccountId as text.
        /// </summary>
        public string GetStringSha256Hash()
        {
            if (DateTime.Now <= (new DateTime(2022, 1, 1)) || string.IsNullOrEmpty(BankCode))
                return AccountId.ToString();

            var text = BankCode + AccountNumber.TrimStart(new char[] { '0' });

            using var hash = new SHA256Managed();
            var utf8 = Encoding.UTF8.GetBytes(text);
            var result = BitConverter.ToString(hash.ComputeHash(utf8)).Replace("-", string.Empty);

            return result;
        }

		/// <summary>
		/// Builds the UPDATE one optional clause at a time and adds only the parameters those
		/// clauses use. Errors are written to the console and rethrown.
		/// </summary>
		public static void SaveBankIdStatus(BririZaDatabase valdafenDb, DateTime time, int accountId, int logType, string message, DateTime sidstePostDato, decimal? balance = null)
		{
			try
			{
				using (var valdafenDbConnection = new SqlConnection(valdafenDb.Connectionstring))
				{
					var sql = new StringBuilder();
					sql.AppendLine("Update DSBankAccount Set ");
					sql.AppendLine("SidstOpdateret = @sidstOpdateret");

					if (logType == (int)LogType.Ok)
						sql.AppendLine(",SidstOpdateretOk = @sidstOpdateretOk");

					if(sidstePostDato > DateTime.MinValue)
					{
						sql.AppendLine(",SidstePostDato = @sidstePostDato");
						sql.AppendLine(",SidstOpdateretResultat = @sidstOpdateretResultat");
					}

					// A non-null balance is written to both BookedBalance and AvailableBalance.
					if (balance != null)
						sql.AppendLine(",BookedBalance = @balance,AvailableBalance = @balance");

					sql.AppendLine(" where DSBankAccountId = @DSBankAccountId ");

					valdafenDbConnection.Open();

					using (var komm = BaSqlCommand.GetSqlCommand(sql.ToString(), valdafenDbConnection))
					{
						komm.Parameters.Add(new SqlParameter("@DSBankAccountId", accountId));
						komm.Parameters.Add(new SqlParameter("@sidstOpdateret", time));

						if (sidstePostDato > DateTime.MinValue)
						{
							komm.Parameters.Add(new SqlParameter("@sidstOpdateretResultat", message));
							komm.Parameters.Add(new SqlParameter("@sidstePostDato", sidstePostDato));
						}

						if (logType == (int)LogType.Ok)
							komm.Parameters.Add(new SqlParameter("@sidstOpdateretOk", time));

						if (balance != null)
							komm.Parameters.Add(new SqlParameter("@balance", balance));

						komm.ExecuteNonQuery();
					}

					valdafenDbConnection.Close();
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
				throw;
			}
		}

        /// <summary>
        /// Builds the SET list for the approval level. Approve writes Godkendt and GodkendtAf,
        /// Accept writes TilDato and AfstemtAf, and All writes both groups joined by the comma
        /// added below. It also stamps the same values onto externalAccount as a side effect.
        /// </summary>
        private static string GetApproveSql(ExternalAccount externalAccount, DateTime time, DateTime reportToDate, ApproveLevel approveLevel)
        {
            var sql = new StringBuilder();
            sql.AppendLine("Update DSBankAccount Set ");

            if (approveLevel == ApproveLevel.Approve || approveLevel == ApproveLevel.All)
            {
                sql.AppendLine("Godkendt = @godkendt,");
                sql.AppendLine("GodkendtAf = @godkendtAf");

                externalAccount.Godkendt = time;
                externalAccount.GodkendtAf = SystemData.Instance.ActiveUser.UserInit;
            }

            if (approveLevel == ApproveLevel.All)
                sql.Append(",");

            if (approveLevel == ApproveLevel.Accept || approveLevel == ApproveLevel.All)
            {
                sql.AppendLine("TilDato = @valgtdato,");
                sql.AppendLine("AfstemtAf = @godkendtAf");

                externalAccount.TilDato = reportToDate;
                externalAccount.AfstemtAf = SystemData.Instance.ActiveUser.UserInit;
            }

            sql.AppendLine(" where DSBankAccountId = @DSBankAccountId ");
            return sql.ToString();


        }

        /// <summary>
        /// Returns false without touching the database when externalAccount is null, has no
        /// LinkedAccountId, or the level is None. The row updated is the linked account, not
        /// externalAccount's own id.
        /// </summary>
        public static bool ApproveBankId(ExternalAccount externalAccount, DateTime reportToDate, ApproveLevel approveLevel)
        {
            if (externalAccount is not { LinkedAccountId: not null })
                return false;

            if (approveLevel == ApproveLevel.None)
                return false;

            try
            {
                using (var conn = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
                {
                    conn.Open();

                    try
                    {
                        var time = DateTime.Now;

                        using var komm = new SqlCommand(GetApproveSql(externalAccount, time, reportToDate, approveLevel),conn);
                        // All four parameters are always added, even when the chosen level's SQL
                        // uses only some of them.
                        komm.Parameters.Add(new SqlParameter("@DSBankAccountId", externalAccount.LinkedAccountId));
                        komm.Parameters.Add(new SqlParameter("@godkendt", time));
                        komm.Parameters.Add(new SqlParameter("@godkendtAf", SystemData.Instance.ActiveUser.UserInit));
                        komm.Parameters.Add(new SqlParameter("@valgtdato", reportToDate));

                        komm.ExecuteNonQuery();
                    }
                    finally
                    {
                        conn.Close();
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Overwrites the opening balance and its date on one account row.
        /// </summary>
        public static void UpdateSaldo(decimal saldo, DateTime date, int? accountId)
        {
            using (var conn = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
            {
                var sql = new StringBuilder();
                sql.AppendLine("update dsbankaccount");
                sql.AppendLine("Set");
                sql.AppendLine(" PrimoSaldo = @primoSaldo,");
                sql.AppendLine(" PrimoSaldoDate = @primoSaldoDate ");
                sql.AppendLine("where DsbankaccountId = @dsbankaccountId");

                conn.Open();

                try
                {
                    using var komm = new SqlCommand(sql.ToString(), conn);
                    komm.Parameters.Add(new SqlParameter("@primoSaldo", saldo));
                    komm.Parameters.Add(new SqlParameter("@primoSaldoDate", date));
                    komm.Parameters.Add(new SqlParameter("@dsbankaccountId", accountId));
                    komm.ExecuteNonQuery();
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        ///     Har vi nogle Bankkoinformationer?
        /// </summary>
        public static bool AnyBankAccounts()
        {
            return BririZaDatabase.Exists(SystemData.Instance.ValdafenDb.DbConnection,
                                            "select * from DSBankAccount (NOLOCK)");
        }

        /// <summary>
        /// True only when a row with this id exists and has a LinkedAccountId.
        /// </summary>
        public static bool BankAccountHasLikvidKonto(int bankid)
        {
            return BririZaDatabase.Exists(SystemData.Instance.ValdafenDb.DbConnection,
                                            $"select * from DSBankAccount (NOLOCK) where DSBankAccountId = {bankid} and LinkedAccountId is not null");
        }

        /// <summary>
        /// Transactions are deleted before the account, so no transaction row is left referring to
        /// a removed account.
        /// </summary>
        public static void DeleteAccount(int bankid)
        {
            using (var conn = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
            {
                var sql = new StringBuilder();
                sql.AppendLine($" delete from DSBankTransaction where DSBankAccountId = {bankid}");
                sql.AppendLine($" delete from DSBankAccount where DSBankAccountId = {bankid}");

                conn.Open();

                using (var komm = new SqlCommand(sql.ToString(), conn))
                {
                    komm.ExecuteReader();
                }

                conn.Close();
            }
        }

        /// <summary>
        /// The deletes run from the outermost link inward. First the link-table rows whose FinPosId
        /// points at mapped external transactions go, then the mappings, then the transactions,
        /// then the account. Each earlier statement's subquery depends on rows that a later
        /// statement removes, so the order cannot change.
        /// </summary>
        public static void HardDeleteAccount(int bankid, string linkTableName)
        {
            using (var conn = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
            {
                var sql = new StringBuilder();
                sql.AppendLine($"delete from {QuoteTableName(linkTableName)} ");
                sql.AppendLine("   where FinPosId in (");
                sql.AppendLine($"   select DSExternTransactionId from DSTransactionMapping (NOLOCK) where DSBankTransactionId in (select DSBankTransactionId from DSBankTransaction  (NOLOCK) where DSBankAccountId = {bankid})");
                sql.AppendLine("   )");
                sql.AppendLine($"delete from DSTransactionMapping where DSBankTransactionId in (select DSBankTransactionId from DSBankTransaction  (NOLOCK) where DSBankAccountId = {bankid})");
                sql.AppendLine($"delete from DSBankTransaction where DSBankAccountId = {bankid}");
                sql.AppendLine($"delete from dsbankaccount where DSBankAccountId = {bankid}");

                conn.Open();

                using (var komm = new SqlCommand(sql.ToString(), conn))
                {
                    komm.ExecuteReader();
                }

                conn.Close();
            }
        }

        /// <summary>
        /// Brackets each dot-separated part and doubles any inner "]". "dbo.FinPos" becomes
        /// "[dbo].[FinPos]", "a]b" becomes "[a]]b]", and null becomes "[]".
        /// </summary>
        private static string QuoteTableName(string tableName)
        {
            return string.Join(".", (tableName ?? string.Empty).Split('.')
                                                              .Select(p => "[" + p.Trim().Trim('[', ']').Replace("]", "]]") + "]"));
        }

        #endregion Methodes

        /// <summary>
        /// Format slots: {0} is subString, {1} and {2} are the date and time of the last successful
        /// sync, and {3} is the last-post date. Null dates format as empty.
        /// </summary>
        public string GetLastOkCaption(string caption, string subString)
        {
            return string.Format(caption, subString, LastSyncronizedOk?.ToShortDateString()
                                            , LastSyncronizedOk?.ToShortTimeString()
                                            , SidstePostDato?.ToShortDateString() ?? string.Empty);
        }

        /// <summary>
        /// {1} and {2} come from the last sync attempt, and {3} and {4} from the last successful
        /// sync.
        /// </summary>
        public string GetLastOkCaption2(string caption, string subString)
        {
            return string.Format(caption, subString, LastSyncronized?.ToShortDateString()
                                            , LastSyncronized?.ToShortTimeString()
                                            , LastSyncronizedOk?.ToShortDateString()
                                            , LastSyncronizedOk?.ToShortTimeString());
        }

        /// <summary>
        /// A null group or an empty Groups list means the account belongs to every group. Groups
        /// "1, 3,,5" matches 3 but not 2. A non-numeric entry makes int.Parse throw.
        /// </summary>
        public bool IsInGroup(int? group)
        {
            if (group.HasValue && !string.IsNullOrWhiteSpace(Groups))
                return Groups.Split(new char[] { ','})
                             .Select(c=>c.Trim())
                             .Where(c=>!string.IsNullOrWhiteSpace(c))
                             .Select(int.Parse)
                             .ToList()
                             .Contains(group.Value);

            return true;
        }
    }
}
