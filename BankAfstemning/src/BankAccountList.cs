/*
 * Loads bank accounts from the DSBankAccount table into this list, looks them up, and writes
 * account changes back to the same table. Read paths build SQL text, open a connection, and fill
 * BankAccount objects either through ReadBankAccount or by mapping columns inline. Every read path
 * clears IsDirty afterwards, so a freshly loaded account has no pending change. Write paths either
 * take the dirty accounts already held in this list, or take an explicit account list together
 * with a database argument. The in-memory lookups only see what is already loaded, so the list has
 * to be filled first, for example through GetBankAccounts or GetBankAccountsOnGroup.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using BankAfstemning.Models;
using BankAfstemning.Properties;
using BankAfstemning.Utility;
using BankFileParser.Enums;
using KonvToolbox;
using KonvBririZaToolbox.Db;

namespace BankAfstemning
{
    /// <summary>
    /// A list of BankAccount that also keeps the database used by its instance load and write
    /// methods. Methods that take their own BririZaDatabase argument use that argument instead of
    /// the kept one.
    /// </summary>
    public class BankAccountList : List<BankAccount>
    {
        /// <summary>
        /// Supplies the connection string for every method that has no database parameter. It stays
        /// null when the parameterless constructor is used.
        /// </summary>
        private readonly BririZaDatabase _valdafenDb;

        /// <summary>
        /// Keeps the database for later loads and writes; the list itself starts empty.
        /// </summary>
        public BankAccountList(BririZaDatabase valdafenDb)
        {
            _valdafenDb = valdafenDb;
        }

        /// <summary>
        /// Leaves the database unset. Only the in-memory lookups and the methods that take a
        /// database argument can then be used.
        /// </summary>
        public BankAccountList()
        { }

		/// <summary>
		/// Loads accounts for the given group instead of the user's own group, with tags and
		/// contacts always shown.
		/// </summary>
		public void GetBankAccountsOnGroup(User user, List<int> addressFunctions, List<int> tagList, int? dsGroupId, bool showAll = false, bool ignoreUser = false)
	    {
		    // dsGroupId is used in place of user.DsGruppeid. A non-null user still limits the load
		    // to that user's customer.
		    GetBankAccounts(user, dsGroupId, addressFunctions, tagList, showAll, ignoreUser, true, true);
		}

	    /// <summary>
	    /// The group passed on is the user's own DsGruppeid, or null when no user is given.
	    /// </summary>
	    public void GetBankAccounts(User user, UserSettingsClass settings, List<int> addressFunctions, List<int> tagList, bool showAll = false, bool ignoreUser = false)
	    {
			// Without settings, tags and contacts are both shown; otherwise the user's settings
			// decide.
			if (settings == null)
			{
				GetBankAccounts(user, user?.DsGruppeid, addressFunctions, tagList, showAll, ignoreUser, true, true);
            }
			else
			{
				// ShowTags and ShowContacts only decide whether the placeholder Tag_ and Kodeid_
				// columns are added to the select.
				GetBankAccounts(user, user?.DsGruppeid, addressFunctions, tagList, showAll, ignoreUser, settings.ShowTags, settings.ShowContacts);
			}
	    }

		/// <summary>
		/// Clears the list and reloads it. The customer filter applies only when a user is given,
		/// and the liquidity and annulled-status filters are dropped when showAll is set.
		/// </summary>
		private void GetBankAccounts(User user, int? dsGroupId, List<int> addressFunctions, List<int> tagList, bool showAll = false, bool ignoreUser = false, bool showTags = true, bool showContacts = true)
        {
            // The list is cleared before the query runs. If the query fails, the list is left
            // empty or partly filled instead of holding the previous load.
            Clear();

            using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
            {
                var sql = new StringBuilder();
                // The base select ends in "where 1 = 1", so each clause appended below can begin
                // with "and".
                sql.AppendLine(GetBankAccountSql(addressFunctions, tagList, showContacts, showTags));

                // The customer id is written into the text as a number, which limits the load to
                // the user's customer.
                if (user != null)
                    sql.AppendLine($"and D.CustomerId = {user.CustomerId}");

                if (!showAll)
                {
                    // Accounts linked to a CheckKonto row keep only liquidity codes from the
                    // BoligKoder liquidity group. Accounts without a link get a null
                    // C.LikvidStatus through the left join, so they pass.
                    sql.AppendLine("and ((C.LikvidStatus is null) or ( C.LikvidStatus IN (" + BoligKoder.GetInSqlByKodeGruppe(BoligKoder.LikvidKoder) +
                                   ")))");
                    // Annulled accounts are dropped, and a null status counts as not annulled.
                    // When showAll is set, neither this filter nor the liquidity filter is added.
                    sql.AppendLine($"and ((D.Status is null) or ( D.Status <> {(int) KontoStatusType.Annal}))");
                }

                // Account rights are skipped when ignoreUser is set, but the function-based filter
                // below is always added, for the user or via the static User method when there is
                // no user.
                if (!ignoreUser && user != null)
                    sql.AppendLine(user.GetAllowedAccountSql("D"));

                // Both branches pass dsGroupId, so the group chosen by the caller reaches the
                // function-based filter whether or not a user is present.
                if (user != null)
                    sql.AppendLine(user.GetUserAllowedAccountByFunktionSql("D", dsGroupId));
                else
                    sql.AppendLine(User.GetAllowedAccountByFunktionSql("D", dsGroupId));

                var cmd = BaSqlCommand.GetSqlCommand(sql.ToString(), conn);
                conn.Open();
                // Each row becomes a new BankAccount, filled by ReadBankAccount and appended in
                // the order the server returns the rows. The query has no ORDER BY.
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var account = new BankAccount();
                        ReadBankAccount(account, reader);
                        Add(account);
                    }

                    conn.Close();
                }
            }
        }

		/// <summary>
		/// Groups accounts that are not annulled by LinkedAccountId and returns only the links
		/// shared by two or more accounts, keyed by the linked id. Accounts without a link are
		/// never reported.
		/// </summary>
		public Dictionary<int, List<BankAccount>> HasDuplicateConnection()
		{
			// A null Status is not equal to the annulled value, so accounts without a status are
			// included. Example: A and B linked to 7, C linked to 9, D unlinked, and E annulled
			// but linked to 9 give the groups 7:[A,B], 9:[C] and null:[D]. Only key 7 is returned.
			var accs = (from g in this where g.Status != (int)KontoStatusType.Annal group g by g.LinkedAccountId).ToList();

			var duplicates = new Dictionary<int, List<BankAccount>>();
			foreach (var grouping in accs)
			{
				if (!grouping.Key.HasValue) continue;
				// A link used by a single account is not a duplicate, so that group is skipped.
				if (grouping.ToList().Count <= 1) continue;
				// The key is known to be non-null because null keys were skipped above. Add cannot
				// collide, because group keys are distinct.
				duplicates.Add(grouping.Key.GetValueOrDefault(), grouping.ToList());
			}

			return duplicates;
		}

		/// <summary>
		/// Writes every dirty account back by DSBankAccountId on one connection, calling FixAccount
		/// before binding parameters. Afterwards IsDirty is cleared on every account in the list,
		/// not only the ones written.
		/// </summary>
		public virtual void FilImportUpdateAccounts()
        {
            // On any failure the exception is written to the console and rethrown. In that case
            // IsDirty stays set on every account, including accounts whose update already ran.
            try
            {
                using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    conn.Open();
                    // One parameterised command is reused for the whole loop. @baAccountId selects
                    // the row by DSBankAccountId, while @Id writes the account's separate Id
                    // column.
                    using (var cmd = BaSqlCommand.GetSqlCommand(
                        "UPDATE DSBankAccount SET CustomerId = @CustomerId, DSUserId = @DSUserId, Id = @Id, " +
                        "ProviderId = @ProviderId, Name = @Name,  " +
                        " ProviderName = @ProviderName,BookedBalance = @BookedBalance, AvailableBalance = @AvailableBalance, Currency = @Currency, " +
                        "Type = @Type, BbanType = @BbanType, Bban = @Bban, Iban = @Iban, BankCode = @BankCode, AccountNumber = @AccountNumber, LinkedAccountId = @LinkedId, " +
                        "ImportType = @ImportType, ImportTypeId = @ImportTypeId" +
                        " WHERE DSBankAccountId = @baAccountId", conn))
	                    foreach (var ba in this.ToList().Where(a => a.IsDirty))
	                    {
		                    // FixAccount runs before any value is read into a parameter, so
		                    // whatever it changes on the account is what gets written.
		                    ba.FixAccount();

		                    // Parameters are cleared each pass because the same command is reused
		                    // for every account.
		                    cmd.Parameters.Clear();
		                    // CustomerId and BankLoginOwnerId are bound without a null check.
		                    // BankLoginOwnerId is stored in the DSUserId column.
		                    cmd.Parameters.AddWithValue("@CustomerId", ba.CustomerId);
		                    cmd.Parameters.AddWithValue("@DSUserId", ba.BankLoginOwnerId);
		                    cmd.Parameters.AddWithValue("@Id", ba.Id ?? (object) DBNull.Value);
		                    cmd.Parameters.AddWithValue("@ProviderId", ba.ProviderId ?? (object) DBNull.Value);
		                    cmd.Parameters.AddWithValue("@ProviderName", ba.ProviderName ?? (object) DBNull.Value);
		                    cmd.Parameters.AddWithValue("@Name", ba.Name ?? (object) DBNull.Value);
		                    cmd.Parameters.AddWithValue("@BookedBalance", (object) ba.BookedBalance);
		                    cmd.Parameters.AddWithValue("@AvailableBalance", (object) ba.AvailableBalance);
		                    cmd.Parameters.AddWithValue("@Currency", ba.Currency ?? (object) DBNull.Value);
		                    cmd.Parameters.AddWithValue("@Type", ba.Type ?? (object) DBNull.Value);
		                    cmd.Parameters.AddWithValue("@BbanType", ba.BbanType ?? (object) DBNull.Value);
		                    cmd.Parameters.AddWithValue("@Bban", ba.Bban ?? (object) DBNull.Value);
		                    cmd.Parameters.AddWithValue("@Iban", ba.Iban ?? (object) DBNull.Value);
		                    cmd.Parameters.AddWithValue("@BankCode", ba.BankCode ?? (object) DBNull.Value);
		                    cmd.Parameters.AddWithValue("@AccountNumber", ba.AccountNumber ?? (object) DBNull.Value);
		                    // The LinkedAccountId column is fed from a parameter named @LinkedId,
		                    // and a missing link is written as DBNull.
		                    cmd.Parameters.AddWithValue("@LinkedId", ba.LinkedAccountId ?? (object) DBNull.Value);
		                    cmd.Parameters.AddWithValue("@ImportType", (object)ba.ImportType);
		                    cmd.Parameters.AddWithValue("@ImportTypeId", (object)ba.ImportTypeId);
							// The row is found by AccountId. An AccountId with no matching row
							// updates nothing and raises no error, because the affected-row count
							// is not read.
							cmd.Parameters.AddWithValue("@baAccountId", (object)ba.AccountId);
							cmd.ExecuteNonQuery();
	                    }
				    conn.Close();
                }

                ForEach(ba => ba.IsDirty = false);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// Only LinkedAccountId is written here; a null link is stored as DBNull. Nothing is opened
        /// when no account is dirty, and only the written accounts have IsDirty cleared.
        /// </summary>
        public virtual void UpdateAccountsMerge()
        {
            try
            {
	            // The dirty accounts are taken as a separate list first, so exactly the same set
	            // is written here and cleared afterwards.
	            var changedAccounts = this.ToList().Where(a => a.IsDirty).ToList();
	            if (changedAccounts.Count <= 0) return;
	            using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    conn.Open();
                    using (var cmd = BaSqlCommand.GetSqlCommand(
                        "UPDATE DSBankAccount SET LinkedAccountId = @LinkedId" +
                        " WHERE DSBankAccountId = @baAccountId", conn))
	                    foreach (var ba in changedAccounts)
	                    {
		                    // As in FilImportUpdateAccounts, FixAccount runs first, so the written
		                    // link reflects any change it makes.
		                    ba.FixAccount();
							cmd.Parameters.Clear();
		                    cmd.Parameters.AddWithValue("@LinkedId", ba.LinkedAccountId ?? (object) DBNull.Value);
		                    cmd.Parameters.AddWithValue("@baAccountId", (object)ba.AccountId);
							cmd.ExecuteNonQuery();
	                    }
				    conn.Close();
                }

                // This is reached only when every update succeeded. After an exception, the
                // accounts stay dirty and the error is rethrown once it has been written to the
                // console.
                changedAccounts.ForEach(ba => ba.IsDirty = false);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// Returns 0 when either input is blank or no account in this list matches, so 0 means "not
        /// found" to callers.
        /// </summary>
        public int GetBankAccountId(string regNr, string kontoNr)
        {
            if (string.IsNullOrWhiteSpace(regNr))
                return 0;

            if (string.IsNullOrWhiteSpace(kontoNr))
                return 0;


            // found stays null when the chosen branch finds nothing, and the final line turns that
            // into 0.
            BankAccount found;
            // Registration numbers starting with "BRNA" carry a provider id after the "BRNA_"
            // prefix; the account is matched on provider and account number first, and on account
            // number alone if no provider match exists.
            if (regNr.StartsWith("BRNA"))
            {
                // Replace removes every occurrence of "BRNA_", not just a leading one. Example:
                // "BRNA_P1" gives provider "P1", while "BRNA" with no underscore leaves the
                // provider as "BRNA".
                string provider = regNr.Replace("BRNA_", "");

                // The provider id is compared ignoring case. Account numbers go through
                // FillStringCompare.IsFillStringEqual with "0" as the fill string, the same
                // comparison used in every branch.
                found = Find(
                            b =>
                                b.ProviderId.Equals(provider, StringComparison.InvariantCultureIgnoreCase) &&
                                FillStringCompare.IsFillStringEqual(kontoNr, b.AccountNumber, "0",
                                StringComparison.InvariantCultureIgnoreCase))
                        ?? Find(
                            b =>
                                FillStringCompare.IsFillStringEqual(kontoNr, b.AccountNumber, "0",
                                StringComparison.InvariantCultureIgnoreCase));
            }
            else if (regNr.StartsWith("BRNV"))
            {
                // For "BRNV" registration numbers the registration part is not used at all. The
                // first account with a matching account number wins, whatever its bank code or
                // provider.
                found = Find(
                                b =>
                                    FillStringCompare.IsFillStringEqual(kontoNr, b.AccountNumber, "0",
                                    StringComparison.InvariantCultureIgnoreCase));
            }
            else
            {
                // Any other registration number has to match BankCode, and the account number has
                // to match AccountNumber. Both use the same "0" fill comparison.
                found = Find(
                            b =>
                                FillStringCompare.IsFillStringEqual(regNr, b.BankCode, "0",
                                StringComparison.InvariantCultureIgnoreCase) &&
                                FillStringCompare.IsFillStringEqual(kontoNr, b.AccountNumber, "0",
                                StringComparison.InvariantCultureIgnoreCase));
            }
            // AccountId of the first match in list order; duplicates later in the list are never
            // returned.
            return found?.AccountId ?? 0;
        }

        /// <summary>
        /// Fills and returns a separate list and leaves this list unchanged. No annulled or
        /// liquidity filter is applied here, so annulled accounts are included, unlike in
        /// GetBankAccounts and GetUsersBankAccounts.
        /// </summary>
        public List<BankAccount> AllBankAccountsInCompany(User user = null, bool useGroup = true)
        {
            var list = new List<BankAccount>();
            
            try
            {
                // Exceptions from opening, reading or XML loading are written to the console and
                // rethrown. A partly built list is therefore never returned.
                using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    var cmd = BaSqlCommand.GetSqlCommand(BuildAllBankaccountInCompanySql(user, useGroup), conn);
                    conn.Open();
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Nullable columns go through SafeGet. The plain string columns use
                            // ToString, which turns a database null into an empty string.
                            var account = new BankAccount
                            {
                                AccountId = reader.SafeGet<int>("DSBankAccountId"),
                                CustomerId = reader.SafeGet<int>("CustomerId"),
                                BankLoginOwnerId = reader.SafeGet<int>("DSUserId"),
                                Id = reader["Id"].ToString(),
                                ProviderId = reader["ProviderId"].ToString(),
                                ProviderName = reader["ProviderName"].ToString(),
                                Name = reader["Name"].ToString(),
                                Currency = reader["Currency"].ToString(),
                                Type = reader["Type"].ToString(),
                                ReconciliationType = (ReconType) reader.SafeGet<int>("ReconciliationType"),
                                ReconciliationFileBankType =
                                    (FileBankType) reader.SafeGet<int>("ReconciliationFileBankType"),
                                BbanType = reader["BbanType"].ToString(),
                                Bban = reader["Bban"].ToString(),
                                Iban = reader["Iban"].ToString(),
                                BankCode = reader["BankCode"].ToString(),
                                AccountNumber = reader["AccountNumber"].ToString(),
                                LastSyncronized = reader.SafeGet<DateTime>("SidstOpdateret"),
								LastBankSync = reader.SafeGet<DateTime>("LastBankSync"),
								LastSyncronizedOk = reader.SafeGet<DateTime>("SidstOpdateretOk"),
                                LastSyncronizedResult = reader.SafeGet<string>("SidstOpdateretResultat"),
                                BenytValuta = reader.SafeGet<bool>("UseValuta"),
                                IsCashPool = reader.SafeGet<bool>("IsCashPool"),
                                SyncStatus = reader.SafeGet<string>("SyncStatus"),
                                Status = reader.SafeGet<int>("Status"),
                                ReportLanguage = reader.SafeGet<string>("ReportLanguage"),
                                BenytTilGaengeligSaldo = reader.SafeGet<bool>("BenytTilGaengeligSaldo"),
                                ValiderDubletter = reader.SafeGet<bool>("ValiderDubletter"),
                                LikvidStatus = reader.SafeGet<int>("LikvidStatus")
                            };
                            // An empty provider name falls back to the provider id passed through
                            // CleanUpCountryCode.
                            if (string.IsNullOrWhiteSpace(account.ProviderName))
                                account.ProviderName = account.ProviderId.CleanUpCountryCode();

							// The account's current value is passed as the second SafeGet
							// argument. When SafeGet does not take a value from the row, these
							// fields keep the BankAccount default.
							account.BookedBalance = reader.SafeGet<decimal>("BookedBalance", account.BookedBalance);
                            account.AvailableBalance = reader.SafeGet<decimal>("AvailableBalance", account.AvailableBalance);
                            account.ReservedAmount = reader.SafeGet<decimal>("ReservedAmount", account.ReservedAmount);
                            account.PrimoSaldoDate = reader.SafeGet("PrimoSaldoDate", account.PrimoSaldoDate);
                            account.SidstePostDato = reader.SafeGet("SidstePostDato", account.SidstePostDato);
							// AccountImportSetup holds XML, which is loaded into an
							// AccountImportSetup only when the column is not null. Otherwise
							// AccountImport keeps its default.
							if (!Convert.IsDBNull(reader["AccountImportSetup"]))
								account.AccountImport = SerializerHelper.LoadXmlString<AccountImportSetup>(reader.SafeGet<string>("AccountImportSetup"));

							account.PrimoSaldo = reader.SafeGet("PrimoSaldo", account.PrimoSaldo);
                            account.ImportType = reader.SafeGet("ImportType", account.ImportType);
                            account.ImportTypeId = reader.SafeGet("ImportTypeId", account.ImportTypeId);
                            // FinselskabNr and Art come from the joined CheckKonto row, so for
                            // unlinked accounts they are null and the defaults stay.
                            account.FinSelskabNr = reader.SafeGet("FinselskabNr", account.FinSelskabNr);
                            account.Art = reader.SafeGet("Art", account.Art);
                            // LinkedAccountId is converted only when present, so accounts with no
                            // link leave it unset.
                            var linkedId = reader["LinkedAccountId"];
                            if (!Convert.IsDBNull(linkedId))
                            {
                                account.LinkedAccountId = Convert.ToInt32(linkedId);
                            }
                            // IsDirty is cleared after every assignment, so the loaded account
                            // counts as unchanged. That keeps it out of FilImportUpdateAccounts
                            // and UpdateAccountsMerge until it is modified.
                            account.IsDirty = false;
                            list.Add(account);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;

            }

            return list;
        }

        /// <summary>
        /// Customer filter and function rights are only added when a user is given; with no user
        /// every account is returned.
        /// </summary>
        private static string BuildAllBankaccountInCompanySql(User user, bool useGroup)
        {
            var sql = new StringBuilder();
            // Selects every DSBankAccount column plus finselskabNr, Art and LikvidStatus from the
            // linked CheckKonto row.
            sql.AppendLine("SELECT D.*, C.finselskabNr, C.Art, C.LikvidStatus FROM DSBankAccount D (NOLOCK) ");
            // The left join keeps accounts that have no LinkedAccountId or no matching CheckKonto
            // row; their C columns come back null.
            sql.AppendLine("  Left join CheckKonto C (NOLOCK) ON (D.LinkedAccountId = C.CheckKontoId)");
            // "where 1=1" lets both optional filters start with "and".
            sql.AppendLine("where 1=1");
            if (user != null)
                sql.AppendLine($"and CustomerId = {user.CustomerId}");
            // useGroup on its own adds nothing without a user, because the filter text comes from
            // the user instance.
            if (useGroup && user!=null)
                sql.AppendLine(user.GetAllowedAccountByFunktionSql("D"));
            return sql.ToString();
        }

        /// <summary>
        /// Returns null when no user is given. With a bankAccountId of 0 or more the user's rights
        /// filters are replaced by a direct match on that id.
        /// </summary>
        public List<BankAccount> GetUsersBankAccounts(User foundUser, int bankAccountId = -1)
        {
            if (foundUser == null)
                return null;

            // A new list is returned, so this instance's contents are not touched.
            var list = new List<BankAccount>();

            try
            {
                using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    var sql = new StringBuilder();
                    sql.AppendLine("SELECT D.* FROM DSBankAccount D (NOLOCK) ");
                    sql.AppendLine("  Left join CheckKonto C (NOLOCK) ON (D.LinkedAccountId = C.CheckKontoId)");

                    sql.AppendLine("where 1=1");
                    // These are the same liquidity and annulled filters GetBankAccounts adds
                    // without showAll, so this method never returns annulled accounts.
                    sql.AppendLine("and ((C.LikvidStatus is null) or ( C.LikvidStatus IN (" + BoligKoder.GetInSqlByKodeGruppe(BoligKoder.LikvidKoder) + ")))");
                    sql.AppendLine($"and ((D.Status is null) or ( D.Status <> {(int) KontoStatusType.Annal}))");

                    // With the default of -1, the user's account rights and function rights filter
                    // the rows. The function filter is built here without a group argument.
                    if (bankAccountId < 0)
                    {
                        sql.AppendLine(foundUser.GetAllowedAccountSql("D"));
                        sql.AppendLine(foundUser.GetAllowedAccountByFunktionSql("D"));
                    }
                    else
                    {
                        // With a given id, the user's CustomerId and rights are not used. The row
                        // is matched by DSBankAccountId alone, under the liquidity and status
                        // filters above.
                        sql.AppendLine($" And  D.DSBankAccountId = {bankAccountId}");
                    }

                    var cmd = BaSqlCommand.GetSqlCommand(sql.ToString(), conn);
                    conn.Open();
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The select is D.* only, so LikvidStatus, FinselskabNr and Art from
                            // CheckKonto are not available and are not read here.
                            var account = new BankAccount
                            {
                                AccountId = reader.SafeGet<int>("DSBankAccountId"),
                                CustomerId = reader.SafeGet<int>("CustomerId"),
                                BankLoginOwnerId = reader.SafeGet<int>("DSUserId"),
                                Id = reader["Id"].ToString(),
                                ProviderId = reader["ProviderId"].ToString(),
                                ProviderName = reader["ProviderName"].ToString(),
                                Name = reader["Name"].ToString(),
                                BookedBalance = Convert.ToDecimal(reader["BookedBalance"]),
                                AvailableBalance = Convert.ToDecimal(reader["AvailableBalance"])
                            };
							if (string.IsNullOrWhiteSpace(account.ProviderName))
								account.ProviderName = account.ProviderId.CleanUpCountryCode();

							// ReservedAmount is only read when not null so the account keeps its
							// default otherwise.
							if (!Convert.IsDBNull(reader["ReservedAmount"]))
                                account.ReservedAmount = Convert.ToDecimal(reader["ReservedAmount"]);
                            // The remaining columns are assigned after construction, mostly in the
                            // same way as in AllBankAccountsInCompany.
                            account.Currency = reader["Currency"].ToString();
                            account.Type = reader["Type"].ToString();
                            // The stored ints are cast straight to ReconType and FileBankType,
                            // with no range check.
                            account.ReconciliationType = (ReconType) reader.SafeGet<int>("ReconciliationType");
                            account.ReconciliationFileBankType =
                                (FileBankType) reader.SafeGet<int>("ReconciliationFileBankType");
                            account.BbanType = reader["BbanType"].ToString();
                            account.Bban = reader["Bban"].ToString();
                            account.Iban = reader["Iban"].ToString();
                            account.BankCode = reader["BankCode"].ToString();
                            account.AccountNumber = reader["AccountNumber"].ToString();
                            account.LastSyncronized = reader.SafeGet<DateTime>("SidstOpdateret");
                            account.LastBankSync = reader.SafeGet<DateTime>("LastBankSync");
                            account.LastSyncronizedOk = reader.SafeGet<DateTime>("SidstOpdateretOk");
                            account.LastSyncronizedResult = reader.SafeGet<string>("SidstOpdateretResultat");
                            account.BenytValuta = reader.SafeGet<bool>("UseValuta");
                            account.IsCashPool = reader.SafeGet<bool>("IsCashPool");
                            account.ReportLanguage = reader.SafeGet<string>("ReportLanguage");
                            account.SyncStatus = reader.SafeGet<string>("SyncStatus");
                            account.BenytTilGaengeligSaldo = reader.SafeGet<bool>("BenytTilGaengeligSaldo");
                            account.ValiderDubletter = reader.SafeGet<bool>("ValiderDubletter");
                            account.PrimoSaldoDate = reader.SafeGet("PrimoSaldoDate", account.PrimoSaldoDate);
                            account.PrimoSaldo = reader.SafeGet("PrimoSaldo", account.PrimoSaldo);
                            account.ImportType = reader.SafeGet("ImportType", account.ImportType);
                            account.ImportTypeId = reader.SafeGet("ImportTypeId", account.ImportTypeId);
                            account.SidstePostDato = reader.SafeGet("SidstePostDato", account.SidstePostDato);

							if (!Convert.IsDBNull(reader["AccountImportSetup"]))
								account.AccountImport = SerializerHelper.LoadXmlString<AccountImportSetup>(reader.SafeGet<string>("AccountImportSetup"));

							var linkedId = reader["LinkedAccountId"];
                            if (!Convert.IsDBNull(linkedId))
                            {
                                account.LinkedAccountId = Convert.ToInt32(linkedId);
                            }
                            // Cleared last, as in the other loaders, so the fresh account has no
                            // pending change.
                            account.IsDirty = false;
                            list.Add(account);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The failure is logged at Information level through the shared SystemData log
                // handler and written to the console, then rethrown. No list is returned.
                SystemData.Instance.LogHandler.Log(EventLogEntryType.Information,
                    $"GetUsersBankAccounts Exception {e.Message}");
                System.Console.WriteLine(e);
                throw;
            }

            return list;
        }

        /// <summary>
        /// Returns the closing balance of account accId for the period fra to til, starting from
        /// primoBank. The query runs on the valdafenDb argument, not on the list's own database.
        /// </summary>
        public decimal GetUltimoBank(BririZaDatabase valdafenDb, int accId, decimal primoBank, DateTime fra, DateTime til)
        {
            var sql = new StringBuilder();
            // The outer query takes a single Saldo from the derived table tmp, which is a union of
            // two branches tagged with 1 and 2.
            sql.AppendLine("\t\t\t select top 1 Saldo from (");
	        // The first branch (a = 1) is primo plus the sum of amounts dated between fra and til;
	        // coalesce keeps the sum at 0 when there are no rows, so this branch always yields one
	        // row. Example: primo 1000.00 with amounts 250.00 and -100.00 in range gives 1150.00.
	        sql.AppendLine("\t\t\t select top 1 1 as a, (" + primoBank.ToString("0.00", CultureInfo.InvariantCulture) + "+coalesce(sum(amount),0)) Saldo  from DSBankTransaction FP (NOLOCK)");
			// accId is written in as a number, and both branches filter on the same account.
			sql.AppendLine($@"          WHERE FP.DSBankAccountId = {accId}");
            // BETWEEN includes both ends, so transactions dated exactly fra or exactly til count
            // toward the movement.
            sql.AppendLine("\t\t\t AND FP.Date BETWEEN " + fra.ConvertToSqlString() + " and " + til.ConvertToSqlString());
	        // UNION removes identical rows, but the tag column keeps the two branches from ever
	        // merging.
	        sql.AppendLine("\t\t\t union");
	        sql.AppendLine("\t\t\t select top 1 2 as A, AccountBalance Saldo from DSBankTransaction FP (NOLOCK)");
			sql.AppendLine($@"          WHERE FP.DSBankAccountId = {accId}");
            // The second branch reads the stored AccountBalance of a transaction dated on or
            // before fra.
            sql.AppendLine("\t\t\t AND FP.Date <= " + fra.ConvertToSqlString() + " order by FP.Date, FP.DSBankTransactionId desc) tmp");
	        // Ordering by the tag column makes the computed primo-plus-movements saldo win over
	        // the stored AccountBalance row, which is only returned when the first branch yields
	        // nothing.
	        sql.AppendLine("\t\t\t order by a");

			// DoSql runs the text on valdafenDb's connection and returns the Saldo of the chosen
			// row as a decimal.
			return BririZaDatabase.DoSql<decimal>(valdafenDb.DbConnection, sql.ToString(), true);
        }

        /// <summary>
        /// The two flags are passed to the database function as 1 or 0.
        /// </summary>
        public decimal GePrimoBank(BririZaDatabase valdafenDb, int accId, DateTime fra, bool benytKontoSaldo, bool correctBalance)
        {
			var sql = new StringBuilder();
			var i = benytKontoSaldo ? 1 : 0;
			var k = correctBalance ? 1 : 0;
			// The date goes through ConvertToSqlString, like the other balance queries. The
			// database function's single value is returned through DoSql.
			sql.AppendLine($"select dbo.Dsfn_GetBankPrimo({accId},  {fra.ConvertToSqlString()}, {i}, {k})");
			return BririZaDatabase.DoSql<decimal>(valdafenDb.DbConnection, sql.ToString(), true);
		}

        /// <summary>
        /// True when the account has transactions dated before fra that are not ignored, mapped or
        /// reversed. Any error returns false.
        /// </summary>
        public bool HasOldTransactions(BririZaDatabase valdafenDb, int accId, DateTime fra)
        {
            var ret = false;
            try
            {
                var sb = new StringBuilder();
                sb.AppendLine("SELECT * ");
                sb.AppendLine("FROM DSBankTransaction DST(NOLOCK)");
                sb.AppendLine($"WHERE dst.DSBankAccountId = {accId} ");
                // COALESCE treats a null flag as 0, so rows with no value in Ignore, IsMapped or
                // IsTilbageFoert still count.
                sb.AppendLine("      AND COALESCE(dst.Ignore, 0) = 0");
                sb.AppendLine("      AND COALESCE(dst.IsMapped, 0) = 0");
                sb.AppendLine("      AND COALESCE(dst.IsTilbageFoert, 0) = 0");
                // The comparison is strictly before fra, so a transaction dated exactly fra does
                // not count. This differs from the inclusive range in GetUltimoBank.
                sb.AppendLine(" and Date < " + fra.ConvertToSqlString());

                // Only the bool from Exists is used; the columns selected with "*" are never read
                // in this method.
                ret = BririZaDatabase.Exists(valdafenDb.DbConnection, sb.ToString(), true);
            }
            catch
            {
                // ignored
            }

            return ret;
        }

	    /// <summary>
	    /// Matches on Iban within the customer, skipping annulled accounts. A null Iban is sent as
	    /// DBNull, so the equality with coalesce(Iban,'ABC') does not match it.
	    /// </summary>
	    private bool AccountExists(BririZaDatabase valdafenDb, BankAccount ba)
	    {
			if (ba == null) return false;
			var sql = new StringBuilder();
			sql.AppendLine("    SELECT *");
			sql.AppendLine("    FROM DSBankAccount D (NOLOCK)");
			// A stored null Iban is compared as the text 'ABC' instead of as null.
			sql.AppendLine("  where coalesce(Iban,'ABC') = @Iban ");
			// CustomerId is written in as a number; the Iban is the only parameter.
			sql.AppendLine($"         AND CustomerId = {ba.CustomerId}");
			sql.AppendLine($"and ((D.Status is null) or ( D.Status <> {(int)KontoStatusType.Annal}))");
			using (var conn = new SqlConnection(valdafenDb.Connectionstring))
			{
				var cmd = BaSqlCommand.GetSqlCommand(sql.ToString(), conn);
				cmd.Parameters.AddWithValue("@Iban", ba.Iban ?? (object)DBNull.Value);
				conn.Open();
				using (var reader = cmd.ExecuteReader())
				{
					// HasRows answers the question without reading any row. The reader and
					// connection are disposed as the method returns.
					return reader.HasRows;
				}
			}
	    }

        /// <summary>
        /// Only accounts with AccountId above 0 are updated, matched by Id and CustomerId; accounts
        /// that fail are skipped silently and the rest are still written.
        /// </summary>
        public void SaveAccountInfo(BririZaDatabase valdafenDb, List<BankAccount> bankAccounts)
        {
            // A null entry in bankAccounts fails inside the try and is swallowed like any other
            // failure, so the loop moves on.
            foreach (var bankAccount in bankAccounts)
            {
                try
                {
                    // AccountId only decides whether the update runs. The row written is chosen by
                    // Id and CustomerId, not by AccountId.
                    if (bankAccount.AccountId > 0)
                    {
                        // Each account gets its own connection, opened only after the SQL text is
                        // built.
                        using (var conn = new SqlConnection(valdafenDb.Connectionstring))
                        {
                            var sqlBuilder = new StringBuilder();
                            sqlBuilder.AppendLine($"   UPDATE DSBankAccount");
                            sqlBuilder.AppendLine($"   SET ");
                            sqlBuilder.AppendLine("      SyncStatus = @SyncStatus, ");
                            sqlBuilder.AppendLine("      LastBankSync = @LastBankSync, ");
                            sqlBuilder.AppendLine("      Status = @Status, ReservedAmount = @ReservedAmount ");
                            sqlBuilder.AppendLine($"   WHERE Id = @Id");
                            sqlBuilder.AppendLine($"   AND CustomerId = @CustomerId");

                            conn.Open();

                            using (var cmd = BaSqlCommand.GetSqlCommand(sqlBuilder.ToString(), conn))
                            {
                                // Id, SyncStatus and Status are sent as DBNull when null.
                                // LastBankSync and ReservedAmount are bound as they are.
                                cmd.Parameters.Add(new SqlParameter("@CustomerId", bankAccount.CustomerId));
                                cmd.Parameters.Add(new SqlParameter("@Id", bankAccount.Id ?? (object) DBNull.Value));
                                cmd.Parameters.Add(new SqlParameter("@SyncStatus", bankAccount.SyncStatus ?? (object) DBNull.Value));
                                cmd.Parameters.Add(new SqlParameter("@Status", bankAccount.Status ?? (object) DBNull.Value));
                                cmd.Parameters.Add(new SqlParameter("@LastBankSync", bankAccount.LastBankSync));
                                cmd.Parameters.Add(new SqlParameter("@ReservedAmount", bankAccount.ReservedAmount));

                                // The affected-row count is not checked, so an Id with no matching
                                // row passes without error.
                                cmd.ExecuteNonQuery();
                            }

                            conn.Close();
                        }
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Inserts or updates each given account on valdafenDb, keyed on Id and CustomerId, and
        /// returns the collected messages. The AccountId of a newly inserted account is not read
        /// back onto the object.
        /// </summary>
        public UserMessages SaveAccounts(BririZaDatabase valdafenDb, List<BankAccount> bankAccounts, int? dsGroupId, bool changeOwner)
        {
            var msg = new UserMessages();
            // Each account is saved on its own connection; a failure is recorded in the returned
            // messages and the loop continues with the next account, so earlier saves are not
            // rolled back.
            foreach (var bankAccount in bankAccounts)
            {
                try
                {
                    // A new account (AccountId 0 or less) is refused with a user message when an
                    // account with the same Iban already exists for the customer and is not
                    // annulled; existing accounts skip this check.
                    if (bankAccount.AccountId <= 0 && AccountExists(valdafenDb, bankAccount))
                    {
						// The message text is filled with the account's BankCode and
						// AccountNumber. The same -1 is passed as the last argument here and in
						// the catch.
						msg.AddError(Resource.BankAccountList_SaveAccounts_Fejl_ved_opret_af_bankkonto, string.Format(Resource.BankAccountList_SaveAccounts_Bankkonto_regnr___0___KontoNr___1__findes_allerede_i_databasen, bankAccount.BankCode, bankAccount.AccountNumber), -1);
					}
					else
					{
						using (var conn = new SqlConnection(valdafenDb.Connectionstring))
						{
							var sqlBuilder = new StringBuilder();
							// Insert-or-update keyed on Id and CustomerId. The insert fixes
							// UseValuta and IsCashPool to 0, ImportType and BenytTilGaengeligSaldo
							// to 0, and ValiderDubletter and ReconciliationType to 1.
							sqlBuilder.AppendLine("IF NOT EXISTS");
							// The existence test uses the same Id and CustomerId pair as the
							// update's WHERE clause. Exactly one of the two branches runs.
							sqlBuilder.AppendLine("(");
							sqlBuilder.AppendLine("    SELECT *");
							sqlBuilder.AppendLine("    FROM DSBankAccount(NOLOCK)");
							sqlBuilder.AppendLine("    WHERE Id = @Id");
							sqlBuilder.AppendLine("         AND CustomerId = @CustomerId");
							sqlBuilder.AppendLine(")");
							sqlBuilder.AppendLine("    BEGIN");
							sqlBuilder.AppendLine("        INSERT INTO DSBankAccount");
							sqlBuilder.AppendLine("        (CustomerId, ");
							sqlBuilder.AppendLine("         Id, ");
							sqlBuilder.AppendLine("         ProviderId, ");
							sqlBuilder.AppendLine("         ProviderName, ");
							sqlBuilder.AppendLine("         Name, ");
							sqlBuilder.AppendLine("         BookedBalance, ");
							sqlBuilder.AppendLine("         AvailableBalance, ");
							sqlBuilder.AppendLine("         LastBankSync, ");
							sqlBuilder.AppendLine("         Currency, ");
							sqlBuilder.AppendLine("         Type, ");
							sqlBuilder.AppendLine("         BbanType, ");
							sqlBuilder.AppendLine("         Bban, ");
							sqlBuilder.AppendLine("         Iban, ");
							sqlBuilder.AppendLine("         BankCode, ");
							sqlBuilder.AppendLine("         SyncStatus, ");
							sqlBuilder.AppendLine("         AccountNumber, ");
							sqlBuilder.AppendLine("         UseValuta, ");
							sqlBuilder.AppendLine("         IsCashPool, ");
							sqlBuilder.AppendLine("         DSUserId, ImportType, BenytTilGaengeligSaldo, ValiderDubletter, ReconciliationType");
							sqlBuilder.AppendLine("        )");
							sqlBuilder.AppendLine("        VALUES");
							sqlBuilder.AppendLine("        (@CustomerId, ");
							sqlBuilder.AppendLine("         @Id, ");
							sqlBuilder.AppendLine("         @ProviderId, ");
							sqlBuilder.AppendLine("         @ProviderName, ");
							sqlBuilder.AppendLine("         @Name, ");
							sqlBuilder.AppendLine("         @BookedBalance, ");
							sqlBuilder.AppendLine("         @AvailableBalance, ");
							sqlBuilder.AppendLine("         @LastBankSync, ");
							sqlBuilder.AppendLine("         @Currency, ");
							sqlBuilder.AppendLine("         @Type, ");
							sqlBuilder.AppendLine("         @BbanType, ");
							sqlBuilder.AppendLine("         @Bban, ");
							sqlBuilder.AppendLine("         @Iban, ");
							sqlBuilder.AppendLine("         @BankCode, ");
							sqlBuilder.AppendLine("         @SyncStatus, ");
							sqlBuilder.AppendLine("         @AccountNumber, ");
							sqlBuilder.AppendLine("         0,0, ");
							sqlBuilder.AppendLine("         @DSUserId, 0,0, 1, 1");
							sqlBuilder.AppendLine("        )");
							// When a group is given, the new identity from SCOPE_IDENTITY is
							// merged into the group's comma separated OwnedAccounts list; the
							// union also removes duplicate ids. This must run right after the
							// insert in the same batch so SCOPE_IDENTITY refers to it.
							if ((dsGroupId ?? 0) > 0)
							{
								// @string starts as null, so coalesce leaves out the comma before
								// the first id. Example: OwnedAccounts "3,5" with new identity 8
								// gives union rows 3, 5 and 8, and a value such as "3,5,8". The
								// union has no ORDER BY, so the order is not fixed.
								sqlBuilder.AppendLine($"declare @string nvarchar(MAX)");
								sqlBuilder.AppendLine($"select  @string = coalesce(@string + ',', '') + cast(Id as nvarchar(5)) from (");
								// dsGroupId is written in as a number. The current OwnedAccounts
								// text is split on commas by DsStrListToTable, and its string
								// column is cast back to int.
								sqlBuilder.AppendLine($"select cast(string as int) Id from  dbo.DsStrListToTable((select OwnedAccounts from DsGruppe (NOLOCK) where dsgruppeid = {dsGroupId}),',')");
								sqlBuilder.AppendLine($"union");
								sqlBuilder.AppendLine($"select SCOPE_IDENTITY() id) tmp");

								// The group row is overwritten with the rebuilt list.
								sqlBuilder.AppendLine($"update DsGruppe");
								sqlBuilder.AppendLine($"Set OwnedAccounts = @string");
								sqlBuilder.AppendLine($"where dsgruppeid =  {dsGroupId}");
							}
							// This END closes the insert block, so the group update runs only when
							// a new account was inserted, never when the account already existed.
							sqlBuilder.AppendLine("END");
							sqlBuilder.AppendLine("    ELSE");
							sqlBuilder.AppendLine("    BEGIN");
							sqlBuilder.AppendLine("        UPDATE DSBankAccount");
							sqlBuilder.AppendLine("          SET ");
							// The owner (DSUserId) is only overwritten on update when changeOwner
							// is set; on insert it is always written.
							if (changeOwner)
							{
								sqlBuilder.AppendLine("              DSUserId = @DSUserId, ");
							}

							// The update writes these fields plus Status, which the insert leaves
							// out. UseValuta, IsCashPool, ImportType, BenytTilGaengeligSaldo,
							// ValiderDubletter and ReconciliationType keep their stored values.
							sqlBuilder.AppendLine("              ProviderId = @ProviderId, ");
							sqlBuilder.AppendLine("              ProviderName = @ProviderName, ");
							sqlBuilder.AppendLine("              Name = @Name, ");
							sqlBuilder.AppendLine("              BookedBalance = @BookedBalance, ");
							sqlBuilder.AppendLine("              AvailableBalance = @AvailableBalance, ");
							sqlBuilder.AppendLine("              LastBankSync = @LastBankSync, ");
							sqlBuilder.AppendLine("              Currency = @Currency, ");
							sqlBuilder.AppendLine("              Type = @Type, ");
							sqlBuilder.AppendLine("              BbanType = @BbanType, ");
							sqlBuilder.AppendLine("              Bban = @Bban, ");
							sqlBuilder.AppendLine("              SyncStatus = @SyncStatus, ");
							sqlBuilder.AppendLine("              Status = @Status, ");
							sqlBuilder.AppendLine("              Iban = @Iban, ");
							sqlBuilder.AppendLine("              BankCode = @BankCode, ");
							sqlBuilder.AppendLine("              AccountNumber = @AccountNumber ");
							// Same key as the existence test, so the update touches the row that
							// made the test fail.
							sqlBuilder.AppendLine("    WHERE Id = @Id");
							sqlBuilder.AppendLine("         AND CustomerId = @CustomerId");
							sqlBuilder.AppendLine("END");

							conn.Open();

							using (var cmd = BaSqlCommand.GetSqlCommand(sqlBuilder.ToString(), conn))
							{
								// Every parameter is added on each pass. @Status is referenced
								// only by the update branch, and @DSUserId is referenced by the
								// update branch only when changeOwner is set.
								cmd.Parameters.Add(new SqlParameter("@CustomerId", bankAccount.CustomerId));
								cmd.Parameters.Add(new SqlParameter("@Id", bankAccount.Id ?? (object)DBNull.Value));
								cmd.Parameters.Add(new SqlParameter("@ProviderId", bankAccount.ProviderId ?? (object)DBNull.Value));
								cmd.Parameters.Add(new SqlParameter("@ProviderName", bankAccount.ProviderName ?? (object)DBNull.Value));
								cmd.Parameters.Add(new SqlParameter("@Name", bankAccount.Name ?? (object)DBNull.Value));
								cmd.Parameters.Add(new SqlParameter("@BookedBalance", bankAccount.BookedBalance));
								cmd.Parameters.Add(new SqlParameter("@AvailableBalance",
									bankAccount.AvailableBalance));
								cmd.Parameters.Add(new SqlParameter("@LastBankSync", bankAccount.LastBankSync));
								cmd.Parameters.Add(new SqlParameter("@Currency", bankAccount.Currency ?? (object)DBNull.Value));
								cmd.Parameters.Add(new SqlParameter("@Type", bankAccount.Type ?? (object)DBNull.Value));
								cmd.Parameters.Add(new SqlParameter("@BbanType", bankAccount.BbanType ?? (object)DBNull.Value));
								cmd.Parameters.Add(new SqlParameter("@Bban",
									bankAccount.Bban ?? (object)DBNull.Value));
								cmd.Parameters.Add(new SqlParameter("@Iban",
									bankAccount.Iban ?? (object)DBNull.Value));
								cmd.Parameters.Add(new SqlParameter("@BankCode",
									bankAccount.BankCode ?? (object)DBNull.Value));
								cmd.Parameters.Add(new SqlParameter("@AccountNumber",
									bankAccount.AccountNumber ?? (object)DBNull.Value));
								cmd.Parameters.Add(new SqlParameter("@DSUserId", bankAccount.BankLoginOwnerId));
								cmd.Parameters.Add(new SqlParameter("@SyncStatus",
									bankAccount.SyncStatus ?? (object)DBNull.Value));
								cmd.Parameters.Add(new SqlParameter("@Status", bankAccount.Status ?? (object)DBNull.Value));

								// The whole IF/ELSE batch, including any group update, runs as
								// this one command.
								cmd.ExecuteNonQuery();
							}

							conn.Close();
						}
					}
                }
                catch(Exception ex)
                {
					// The exception text becomes the user message, and the loop goes on to the
					// next account.
					msg.AddError(Resource.BankAccountList_SaveAccounts_Fejl_ved_opret_af_bankkonto, ex.Message, -1);
					System.Console.WriteLine(ex);
				}
            }

            return msg;
        }

	    /// <summary>
	    /// Looks up the first account with the same Id regardless of customer and returns its
	    /// DSBankAccountId and Type, or 0 and an empty string when none exists. Sets ba.Status as a
	    /// side effect.
	    /// </summary>
	    public Tuple<int, string> GetAccountInfo(BririZaDatabase valdafenDb, BankAccount ba)
	    {
		    int endId = 0;
		    string endType = string.Empty;
			using (var conn = new SqlConnection(valdafenDb.Connectionstring))
			{
				var sb = new StringBuilder();
				// top 1 without ORDER BY takes whichever row the server returns first when several
				// customers share the Id. coalesce keeps nulls out of all three columns.
				sb.AppendLine("select top 1 coalesce(DSBankAccountId,0) DSBankAccountId, coalesce(Type,'') Type, coalesce(Status,0) status from  DSBankAccount(NOLOCK) where Id = @Id");

				var cmd = BaSqlCommand.GetSqlCommand(sb.ToString(), conn);
				// A null Id is sent as DBNull, and "= @Id" never matches null, so the defaults are
				// returned.
				cmd.Parameters.AddWithValue("@Id", ba.Id ?? (object)DBNull.Value);
				conn.Open();
				using (var reader = cmd.ExecuteReader())
				{
					if (reader.Read())
					{
						endId = reader.SafeGet<int>("DSBankAccountId");
						endType = reader["Type"].ToString();
						// ba.Status changes only when a row is found, and a stored null status
						// reads as 0.
						ba.Status = reader.SafeGet<int>("status");
					}
				}
			}

			return new Tuple<int, string>(endId, endType);
		}

        /// <summary>
        /// Builds the shared select ending in "where 1 = 1" so callers can append "and" clauses.
        /// WeekAvg, MonthAvg, LastReportDate, grupper and Groups are placeholder columns here.
        /// </summary>
        private string GetBankAccountSql(List<int> addressFunctions, List<int> tagList, bool showContacts, bool showTags)
        {
            var sql = new StringBuilder();
            // U supplies the owner's initials, read into BankLoginOwnerInit. U2 supplies the
            // responsible user's initials as Ansvarlig, and fe supplies the company name read by
            // ReadBankAccount.
            sql.AppendLine("SELECT D.*,C.LikvidStatus, C.FinselskabNr, C.Art, U.UserInit, U2.UserInit as Ansvarlig, fe.FinSelskabNavn, ");
            sql.AppendLine(" 0 as WeekAvg, 0 as MonthAvg,");
            sql.AppendLine("  Cast( null as DateTime)  as LastReportDate,");
            // One empty column per address function and tag id (Kodeid_n, Tag_n), only when the
            // list is non-empty and the matching show flag is set.
            if ((addressFunctions?.Any() ?? false) && showContacts)
            {
                foreach (var id in addressFunctions)
                {
                    // Each added column ends in a comma, and the fixed columns that follow keep
                    // the select list valid. Example: addressFunctions [4, 9] add "'' as Kodeid_4"
                    // and "'' as Kodeid_9".
                    sql.AppendLine($"'' as Kodeid_{id}, ");
                }
            }

            if ((tagList?.Any() ?? false) && showTags)
            {
                foreach (var id in tagList)
                {
                    // Tag columns follow the contact columns in list order; an id that appears
                    // twice produces two columns with the same name.
                    sql.AppendLine($"'' as Tag_{id}, ");
                }
            }

			sql.AppendLine("'' as grupper, ");
			sql.AppendLine("'' as Groups, ");
			// The correlated subquery returns the name of the first FinSelskabsGrp that matches
			// the company's group number. It gives null when there is none, or when the account
			// has no company.
			sql.AppendLine(@" (   select top 1 FinSelskabsGrpNavn from FinSelskabsGrp g (NOLOCK) ");
			sql.AppendLine(@" where g.FinSelskabsGrpNr = Fe.FinSelskabsGrpNr ) as FinSelskabsGruppe, D.UseValuta, D.IsCashPool");
			sql.AppendLine("FROM DSBankAccount D (NOLOCK) ");
			sql.AppendLine("  Left join CheckKonto C (NOLOCK) ON (D.LinkedAccountId = C.CheckKontoId)");
			// The DSUSer joins match on D.DSUSerId and D.AnsvarligId. When either user is missing,
			// the user columns read as null.
			sql.AppendLine("  Left join DSUSer U (NOLOCK) ON (U.DSUSerId = D.DSUSerId)");
			sql.AppendLine("  Left join DSUSer U2 (NOLOCK) ON (U2.DSUSerId = D.AnsvarligId)");
			// Finselskab is reached through the CheckKonto row, so unlinked accounts have no
			// company name or group.
			sql.AppendLine("  Left join Finselskab fe (NOLOCK) ON (fe.Finselskabnr = c.Finselskabnr)");

			sql.AppendLine("where 1 = 1");
	        return sql.ToString();
        }

        /// <summary>
        /// Reloads one account in place by AccountId; if no row is found the account is left
        /// unchanged.
        /// </summary>
        public void RefreshExternalAccount(BankAccount account)
        {
			using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
			{
				var sql = new StringBuilder();
				// Null lists and false flags add no Kodeid_ or Tag_ columns.
				sql.AppendLine(GetBankAccountSql(null, null, false, false));
				// No customer, status or rights filter is added, so the account reloads even when
				// it is annulled or outside a user's rights.
				sql.AppendLine($"and D.DSBankAccountId = {account.AccountId}");

				var cmd = BaSqlCommand.GetSqlCommand(sql.ToString(), conn);
				conn.Open();
				using (var reader = cmd.ExecuteReader())
				{
					if (reader.Read())
					{
						// ReadBankAccount overwrites the given object, so any list holding that
						// reference sees the new values.
						ReadBankAccount(account, reader);
					}

					conn.Close();
				}
			}
        }

        /// <summary>
        /// Refreshes each account in turn, with its own query and connection. Accounts that are not
        /// found stay unchanged, and a failure stops the remaining refreshes.
        /// </summary>
        public void RefreshExternalAccounts(List<BankAccount> account)
        {
            foreach(var ba in account)
            {
                RefreshExternalAccount(ba);
            }
        }

        /// <summary>
        /// Maps one row of the GetBankAccountSql select onto an existing BankAccount. It reads the
        /// joined and placeholder columns, and in this file it is used only with that select.
        /// </summary>
        private static void ReadBankAccount(BankAccount account, SqlDataReader reader)
        {
            // DSBankAccountId, CustomerId and DSUserId go through Convert.ToInt32 directly, so
            // these three columns have to be non-null.
            account.AccountId = Convert.ToInt32(reader["DSBankAccountId"]);
            account.CustomerId = Convert.ToInt32(reader["CustomerId"]);
            account.BankLoginOwnerId = Convert.ToInt32(reader["DSUserId"]);
            account.Id = reader["Id"].ToString();
            account.ProviderId = reader["ProviderId"].ToString();
            account.ProviderName = reader["ProviderName"].ToString();
            if (string.IsNullOrWhiteSpace(account.ProviderName))
                account.ProviderName = account.ProviderId.CleanUpCountryCode();

			account.Name = reader["Name"].ToString();
            // The account's existing value is passed as the second SafeGet argument, so a refresh
            // keeps the old value whenever SafeGet does not take one from the row.
            account.BookedBalance = reader.SafeGet<decimal>("BookedBalance", account.BookedBalance);
            account.AvailableBalance = reader.SafeGet<decimal>("AvailableBalance", account.AvailableBalance);
            account.ReservedAmount = reader.SafeGet<decimal>("ReservedAmount", account.ReservedAmount);
            account.Currency = reader["Currency"].ToString();
            account.Type = reader["Type"].ToString();
            account.ReconciliationType = (ReconType) reader.SafeGet<int>("ReconciliationType");
			account.ReconciliationFileBankType = (FileBankType)reader.SafeGet<int>("ReconciliationFileBankType");
			account.BbanType = reader["BbanType"].ToString();
            account.Bban = reader["Bban"].ToString();
            account.Iban = reader["Iban"].ToString();
            account.BankCode = reader["BankCode"].ToString();
            account.AccountNumber = reader["AccountNumber"].ToString();
            account.LastSyncronized = reader.SafeGet<DateTime>("SidstOpdateret");
            account.LastBankSync = reader.SafeGet<DateTime>("LastBankSync");
            account.LastSyncronizedOk = reader.SafeGet<DateTime>("SidstOpdateretOk");
            account.LastSyncronizedResult = reader.SafeGet<string>("SidstOpdateretResultat");
            account.BenytValuta = reader.SafeGet<bool>("UseValuta");
            account.IsCashPool = reader.SafeGet<bool>("IsCashPool");
            account.BenytTilGaengeligSaldo = reader.SafeGet<bool>("BenytTilGaengeligSaldo");
            account.ValiderDubletter = reader.SafeGet<bool>("ValiderDubletter");
            // LikvidStatus, FinselskabNr, FinselskabNavn and FinSelskabsGruppe come from the
            // joins, and they are null in the row for accounts without a linked CheckKonto row.
            account.LikvidStatus = reader.SafeGet<int>("LikvidStatus");
            account.Status = reader.SafeGet<int>("Status");
            account.FinSelskabNr = reader.SafeGet<int>("FinselskabNr");
            account.FinSelskabsNavn = reader.SafeGet<string>("FinselskabNavn");
            account.DatoFml = reader.SafeGet<string>("DatoFml");

            account.FinSelskabsGruppe = reader.SafeGet<string>("FinSelskabsGruppe");
            account.Art = reader.SafeGet<string>("Art");
            account.SyncStatus = reader.SafeGet<string>("SyncStatus");
            // WeekAvg and MonthAvg are the constant 0 columns from the select, so both always come
            // out as 0 here.
            account.WeekAvg = Convert.ToDecimal(reader["WeekAvg"]);
            account.MonthAvg = Convert.ToDecimal(reader["MonthAvg"]);
			// Grupper and Groups read the placeholder columns from the select.
			account.Grupper = reader.SafeGet<string>("Grupper");
			account.Groups = reader.SafeGet<string>("Groups");
			account.SidstLaast = reader.SafeGet<DateTime>("SidstLaast");
            account.SidstLaastAf = reader.SafeGet<string>("SidstLaastAf");
            account.ReportLanguage = reader.SafeGet<string>("ReportLanguage");
            if (!Convert.IsDBNull(reader["AccountImportSetup"]))
				account.AccountImport = SerializerHelper.LoadXmlString<AccountImportSetup>(reader.SafeGet<string>("AccountImportSetup"));

			account.ImportType = reader.SafeGet("ImportType", account.ImportType);
            account.ImportTypeId = reader.SafeGet("ImportTypeId", account.ImportTypeId);
            account.PrimoSaldoDate = reader.SafeGet("PrimoSaldoDate", account.PrimoSaldoDate);
            account.PrimoSaldo = reader.SafeGet("PrimoSaldo", account.PrimoSaldo);
            // LinkedAccountId keeps its current value when the column is null. The other loaders
            // instead convert only non-null values.
            account.LinkedAccountId = reader.SafeGet("LinkedAccountId", account.LinkedAccountId);

            account.BankLoginOwnerInit = reader.SafeGet("UserInit", account.BankLoginOwnerInit);
            account.AnsvarligId = reader.SafeGet("AnsvarligId", account.AnsvarligId);
            account.Kommentar = reader.SafeGet("Kommentar", account.Kommentar);
            account.KreditRamme = reader.SafeGet("KreditRamme", account.KreditRamme);
            account.SidstePostDato = reader.SafeGet("SidstePostDato", account.SidstePostDato);
            // AfstemtTilDato is read from TilDato and GodkendtSidstDato from Godkendt; AfstemtAf
            // and GodkendtAf keep their column names.
            account.AfstemtTilDato = reader.SafeGet("TilDato", account.AfstemtTilDato);
            account.AfstemtAf = reader.SafeGet("AfstemtAf", account.AfstemtAf);
            account.GodkendtSidstDato = reader.SafeGet("Godkendt", account.GodkendtSidstDato);
            account.GodkendtAf = reader.SafeGet("GodkendtAf", account.GodkendtAf);
            // Bban and Iban are read a second time, now through SafeGet, so these values replace
            // the ToString reads above.
            account.Bban = reader.SafeGet("Bban", account.Bban);
            account.Iban = reader.SafeGet("Iban", account.Iban);
            // LastReportDate is always the null placeholder from the select, so the account keeps
            // its current value unless SafeGet takes the null.
            account.LastReportDate = reader.SafeGet("LastReportDate", account.LastReportDate);

            // Ansvarlig is only taken when the column is not null and AnsvarligId is 0 or more.
            if (!Convert.IsDBNull(reader["Ansvarlig"]))
            {
                // With a negative AnsvarligId, Ansvarlig is left as it was even when the column
                // has a value.
                if (account.AnsvarligId >= 0)
                    account.Ansvarlig = reader.SafeGet<string>("Ansvarlig");
            }

            // Fields just read from the database are not pending changes, so IsDirty is reset
            // last.
            account.IsDirty = false;
        }

        /// <summary>
        /// Does nothing when no account in this list has the given id.
        /// </summary>
        public void RefreshAccount(int bankaccountId)
        {
            // Find returns the first account with this id in list order.
            var foundAcc = Find(b => b.AccountId == bankaccountId);
            if (foundAcc != null)
            {
                // The found object is reloaded in place through RefreshExternalAccount, which uses
                // the list's own database.
                RefreshExternalAccount(foundAcc);
            }
        }

    }
}
