/*
 * Reads and writes rows of the DSUser table and maps them into User objects, joining Bruger and
 * the currently valid AdrFunk address link where a method needs a name or address. Each public
 * method opens its own SqlConnection from the connection string of the BririZaDatabase held in
 * _valdafenDb, runs one or two commands and disposes the connection before returning, so calls
 * share no state beyond that database object. The readers all pass the current row to
 * HandleOwnedAccounts and HandleSetupSettings, which turn the comma-separated OwnedAccounts column
 * and the XML UserSetupSettings column into User members. UpdateReadingRights writes both columns
 * back in the forms those helpers parse. GetUser inserts a missing DSUser row on first lookup, so
 * callers need no separate create step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using BankAfstemning.Models;
using KonvToolbox;
using KonvBririZaToolbox.Db;

namespace BankAfstemning
{
    public class UserHandler
    {
        /// <summary>
        /// Only its Connectionstring is used; every method builds a fresh connection from it.
        /// </summary>
        private readonly BririZaDatabase _valdafenDb;

        public UserHandler(BririZaDatabase valdafenDb)
        {
            _valdafenDb = valdafenDb;
        }

        /// <summary>
        /// With blank input the query has no WHERE and returns every DSUser row, with the extra
        /// BrugerId, GruppeNavn and Email columns and the Adresse join. With initials it returns
        /// only that user's rows and neither extra. GetUser always passes non-blank initials, so it
        /// gets the filtered form.
        /// </summary>
        public static string GetUserSql(string usernameText)
        {
            var sql = new StringBuilder();
            sql.AppendLine("SELECT d.*, B.BrugerNavn, f1.AdresseIdent");
            if (string.IsNullOrWhiteSpace(usernameText))
            {
                // The group name comes from a correlated subquery, so a user with no or an unknown
                // DsGruppeid still appears, with a null GruppeNavn.
                sql.AppendLine($", B.BrugerId , (select dsg.Navn from DsGruppe dsg  (NOLOCK) where dsg.DsGruppeId = d.DsGruppeid) GruppeNavn, Email ");
            }

            sql.AppendLine("FROM DSUser d (NOLOCK) ");
            // Left join: a DSUser row with no matching Bruger initials is still returned, with
            // null BrugerNavn.
            sql.AppendLine("left join Bruger B (NOLOCK) on (d.UserInit = B.BrugerInit)");
            // Only address links on the BRUGER table, with a function code in kode group 45 and
            // valid today, are joined. A null FraDato or TilDato counts as open-ended, so a link
            // dated from yesterday with no end date matches. If several links match, the user row
            // is repeated once per link.
            sql.AppendLine(" left JOIN AdrFunk F1 (NOLOCK) ON (f1.Recordid = B.BrugerId ");
            sql.AppendLine("  and f1.Tabelnavn = 'BRUGER' and f1.funktion in (select kodeid from kode (NOLOCK) where kodetabel = 'FUNKTION' and kodetabelgruppe = 45) ");
            sql.AppendLine(" and coalesce(f1.FraDato, dbo.fn_Dato()) <= dbo.fn_Dato() and coalesce(f1.TilDato, dbo.fn_Dato()) >=dbo.fn_Dato())");

            if (string.IsNullOrWhiteSpace(usernameText))
            {
                // The Adresse join uses the same open-ended date test as the AdrFunk join above,
                // so only an address valid today is attached.
                sql.AppendLine(" left join Adresse A(NOLOCK) on(A.AdresseIdent = f1.AdresseIdent ");
                sql.AppendLine("and coalesce(a.FraDato, dbo.fn_Dato()) <= dbo.fn_Dato()  and coalesce(a.TilDato, dbo.fn_Dato()) >=dbo.fn_Dato())");
            }

            if (!string.IsNullOrWhiteSpace(usernameText))
            {
                // The initials are embedded as a SQL literal through SqlHelper.ConvertToSqlString
                // rather than passed as a parameter, so that helper alone decides how the text is
                // quoted.
                sql.AppendLine(" WHERE UserInit = " + SqlHelper.ConvertToSqlString(usernameText));
            }

            return sql.ToString();
        }

        /// <summary>
        /// Returns the DSUser row for these initials and creates it first if it is absent. Throws
        /// on null, empty or whitespace-only input. Returns null if no row can be read after the insert.
        /// </summary>
        public User GetUser(string usernameText)
        {
            if (string.IsNullOrWhiteSpace(usernameText))
            {
                throw new Exception("Brugernavn er ikke korrekt");
            }
            User result = null;
            try
            {
                using var conn = new System.Data.SqlClient.SqlConnection(_valdafenDb.Connectionstring);
                conn.Open();
                var sql = GetUserSql(usernameText);
                // A new row gets UserType 19 only when DSUser is empty, making the first user
                // created type 19; every later insert gets 0. 19 has the lowest bit set, which
                // UpdateUserType tests.
                string insertUserSql =
                    $"INSERT INTO DSUser (UserInit, UserType) VALUES (@UserInit, coalesce((select 0 where exists (select * from dsuser (NOLOCK))),19))";
                var createCmd = new System.Data.SqlClient.SqlCommand(sql, conn);
                // ExecuteScalar returns the first column of the first row, or null when the query
                // returns no rows, so this only tests whether the initials already exist.
                var existingUser = createCmd.ExecuteScalar();
                if (existingUser == null)
                {
                    // bruger skal oprettels
                    using var insertUserCmd = new System.Data.SqlClient.SqlCommand(insertUserSql, conn);
                    // The insert stores the initials upper-cased, while the lookup compares the
                    // text as given, so whether "ab" finds the stored "AB" depends on the database
                    // collation.
                    insertUserCmd.Parameters.Add(
                        new System.Data.SqlClient.SqlParameter("@UserInit", usernameText.ToUpper()));
                    insertUserCmd.ExecuteNonQuery();
                }
                // The same filtered query is run again, so a freshly inserted row is read back
                // through the same joins as an existing one.
                var cmd = new System.Data.SqlClient.SqlCommand(sql, conn);
                using var reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    // Only the first row is read; if several AdrFunk links match, the others are
                    // ignored. Indexing a DBNull column and calling ToString gives an empty
                    // string, so a user without a Bruger match gets UserName "".
                    result = new User()
                    {
                        UserId = Convert.ToInt32(reader["DSUserId"]),
                        UserInit = reader["UserInit"].ToString(),
                        AccessToken = reader["AccessToken"].ToString(),
                        LoginToken = reader["LoginToken"].ToString(),
                        UserName = reader["BrugerNavn"].ToString(),
                        DsGruppeid = reader.SafeGet<int?>("DsGruppeid"),
                        CustomerId = reader.SafeGet<int>("CustomerId"),
                        AdresseIdent = reader["AdresseIdent"].ToString(),
                    };
                    // Both helpers must run while the reader is still on this row, since they read
                    // further columns from it.
                    HandleOwnedAccounts(reader, result);
                    HandleSetupSettings(reader, result);
                    result.UserType = reader.SafeGet<int>("UserType", 0);
                    result.UserList = reader.SafeGet<string>("UserList", "");
                    result.AdrFunctionList = reader.SafeGet<string>("AdrFunctionList", "");
                }
                conn.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Forutsætter at det er callee som har ansvaret for openning/composition på reader.
        /// </summary>
        private static void HandleOwnedAccounts(System.Data.SqlClient.SqlDataReader reader, User result)
        {
            // A NULL OwnedAccounts column leaves result.OwnedAccounts as the User constructor left
            // it.
            if (Convert.IsDBNull(reader["OwnedAccounts"]))
            {
                return;
            }


            var ownedAccounds = reader["OwnedAccounts"].ToString();
            if (string.IsNullOrEmpty(ownedAccounds))
            {
                return;
            }
            // The stored form has a trailing comma, as written by UpdateReadingRights, so "12,40,"
            // splits into "12", "40" and "", and the empty last piece is skipped. Any non-numeric
            // piece makes Convert.ToInt32 throw a FormatException, which aborts the whole user
            // read.
            foreach (var ownedAccountStr in ownedAccounds.Split(','))
            {
                if (string.IsNullOrEmpty(ownedAccountStr))
                {
                    continue;
                }
                result.OwnedAccounts.Add(Convert.ToInt32(ownedAccountStr));
            }
        }
        /// <summary>
        /// Forutsætter at det er callee som har ansvaret for openning/composition på reader.
        /// </summary>
        private static void HandleSetupSettings(System.Data.SqlClient.SqlDataReader reader, User result)
        {
            // A NULL column leaves SetupSettings at its default; otherwise the XML is deserialized
            // into a UserSetupSettings through SerializerHelper.
            if (Convert.IsDBNull(reader["UserSetupSettings"]))
            {
                return;
            }


            var serializedSetupSettings = reader.SafeGet<string>("UserSetupSettings");
            result.SetupSettings = SerializerHelper.LoadXmlString<UserSetupSettings>(serializedSetupSettings);
        }

        /// <summary>
        /// Checks the Bruger table directly, not DSUser. A person counts as existing only while
        /// FratraadtDato is NULL or today or later. Unlike GetUser, whitespace-only initials are
        /// not rejected here.
        /// </summary>
        public bool BoligUserExists(string usernameText)
        {
            if (string.IsNullOrEmpty(usernameText)) throw new Exception("Brugernavn er ikke korrekt");
            bool userExists;
            using var conn = new System.Data.SqlClient.SqlConnection(_valdafenDb.Connectionstring);
            conn.Open();
            var createCmd = new System.Data.SqlClient.SqlCommand(
                "select 1 where exists (SELECT *" +
                " from Bruger B (NOLOCK) " +
                " WHERE BrugerInit = " + SqlHelper.ConvertToSqlString(usernameText) +
                " and coalesce(FratraadtDato, dbo.fn_dato()) >= dbo.fn_dato())", conn);
            // "select 1 where exists" yields one row holding 1 or no row at all, so a null scalar
            // means no match.
            userExists = createCmd.ExecuteScalar() != null;
            conn.Close();
            return userExists;
        }

        /// <summary>
        /// Builds the same columns and AdrFunk join as the filtered GetUserSql query but selects by
        /// DSUserId through a typed parameter. Returns null when no row has that id.
        /// </summary>
        public User GetUserById(int userId)
        {
            User result = null;
            try
            {
                using var conn = new System.Data.SqlClient.SqlConnection(_valdafenDb.Connectionstring);
                conn.Open();
                // Unlike GetUser, a NULL DsGruppeid is read with the default 0 here, so the two
                // lookups can return different values for the same user.
                var cmd = new System.Data.SqlClient.SqlCommand("SELECT d.*, B.BrugerNavn, f1.AdresseIdent" +
                                                               " FROM DSUser d (NOLOCK)" +
                                                               " left join Bruger B (NOLOCK) on (d.UserInit = B.BrugerInit)" +
                                                               "  left JOIN AdrFunk F1 (NOLOCK) ON (f1.Recordid = B.BrugerId " +
                                                               "  and f1.Tabelnavn = 'BRUGER' " +
                                                               " and f1.funktion in (select kodeid from kode (NOLOCK) where kodetabel = 'FUNKTION' and kodetabelgruppe = 45) " +
                                                               " and coalesce(f1.FraDato, dbo.fn_Dato()) <= dbo.fn_Dato() and coalesce(f1.TilDato, dbo.fn_Dato()) >=dbo.fn_Dato())" +
                                                               "WHERE DSUserId = @userId", conn);
                var userIdParm = new System.Data.SqlClient.SqlParameter
                {
                    DbType = DbType.Int32,
                    ParameterName = "@userId",
                    Value = userId
                };
                cmd.Parameters.Add(userIdParm);
                using var reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    result = new User()
                    {
                        UserId = Convert.ToInt32(reader["DSUserId"]),
                        UserInit = reader["UserInit"].ToString(),
                        AccessToken = reader["AccessToken"].ToString(),
                        LoginToken = reader["LoginToken"].ToString(),
                        UserName = reader["BrugerNavn"].ToString(),
                        DsGruppeid = reader.SafeGet<int>("DsGruppeid", 0),
                        CustomerId = reader.SafeGet<int>("CustomerId", 0),
                        AdresseIdent = reader["AdresseIdent"].ToString()
                    };
                    HandleOwnedAccounts(reader, result);
                    HandleSetupSettings(reader, result);
                    result.UserType = reader.SafeGet("UserType", 0);
                    result.UserList = reader.SafeGet<string>("UserList", "");
                    result.AdrFunctionList = reader.SafeGet<string>("AdrFunctionList", "");
                }

                conn.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }

            return result;
        }


        /// <summary>
        /// Overwrites both OwnedAccounts and UserSetupSettings for user.UserId in one UPDATE, so
        /// the caller must pass the full account list and the settings to keep, not a change set.
        /// </summary>
        public void UpdateReadingRights(List<BankAccount> changedLists, User user)
        {
            string ownedAccountlist = null;
            if (changedLists != null)
            {
                // Each AccountId is followed by a comma: accounts 5 and 9 give "5,9,".
                // HandleOwnedAccounts drops the empty piece after the last comma when reading
                // back.
                ownedAccountlist = changedLists.Aggregate("", (current, ba) => current + (ba.AccountId + ","));
            }

            // A null or empty list is stored as NULL rather than "", which HandleOwnedAccounts
            // treats as no owned accounts.
            if (string.IsNullOrEmpty(ownedAccountlist)) ownedAccountlist = null;
            try
            {
                using var conn = new System.Data.SqlClient.SqlConnection(_valdafenDb.Connectionstring);
                string updateSql = "UPDATE DSUser SET OwnedAccounts = @OwnedAccounts, UserSetupSettings = @UserSetupSettings WHERE DSUserId = @DSUserId";
                conn.Open();
                using var cmd = new System.Data.SqlClient.SqlCommand(updateSql, conn);
                cmd.Parameters.Clear();
                var dsUserIdpar = new System.Data.SqlClient.SqlParameter
                {
                    DbType = DbType.Int32,
                    ParameterName = "@DSUserId",
                    Value = user.UserId
                };
                cmd.Parameters.Add(dsUserIdpar);
                var ownedAccountsPar = new System.Data.SqlClient.SqlParameter
                {
                    DbType = DbType.String,
                    ParameterName = "@OwnedAccounts",
                    Value = ownedAccountlist ?? (object)DBNull.Value
                };
                cmd.Parameters.Add(ownedAccountsPar);
                // user.SetupSettings is serialized with the same SerializerHelper that
                // HandleSetupSettings uses to load it.
                var seriliazedSetupSettings = SerializerHelper.SaveToXmlString(user.SetupSettings);
                var usersetupsettings = new System.Data.SqlClient.SqlParameter
                {
                    DbType = DbType.String,
                    ParameterName = "@UserSetupSettings",
                    Value = seriliazedSetupSettings
                };
                cmd.Parameters.Add(usersetupsettings);
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// Changes UserType only under a guard on bit 1, and silently does nothing when the guard
        /// fails, since the affected row count is ignored.
        /// </summary>
        public void UpdateUserType(int usertype, int userId)
        {
            using var conn = new System.Data.SqlClient.SqlConnection(_valdafenDb.Connectionstring);
            // When the new type keeps bit 1 set, the update runs only if some user, this one
            // included, already has bit 1. If no user has it, nothing is written.
            var updateSql = $"if exists (select * from dsuser  (NOLOCK) where (UserType & 1) = 1) UPDATE DSUser SET UserType = @usertype WHERE DSUserId = {userId}";
            // test for admin
            if ((usertype & 1) == 0)
            {
                // When the new type clears bit 1, the update runs only if another user still has
                // bit 1. With A at type 1 and B at type 0, setting A to 0 is skipped, so the last
                // user holding bit 1 cannot lose it.
                updateSql = $"if exists (select * from dsuser (NOLOCK) where (UserType & 1) = 1 and DSUserId <> {userId}) UPDATE DSUser SET UserType = @usertype WHERE DSUserId = {userId}";
            }
            conn.Open();
            using var cmd = new System.Data.SqlClient.SqlCommand(updateSql, conn);
            cmd.Parameters.Clear();
            var usertyppar = new System.Data.SqlClient.SqlParameter
            {
                DbType = DbType.Int32,
                ParameterName = "@usertype",
                Value = usertype
            };
            cmd.Parameters.Add(usertyppar);
         
            cmd.ExecuteNonQuery();
        }
        
        /// <summary>
        /// A null list is written as NULL; GetUser and GetUserById read NULL back as "".
        /// </summary>
        public void UpdateUserList(string userList, int userId)
        {
            using var conn = new System.Data.SqlClient.SqlConnection(_valdafenDb.Connectionstring);
            string updateSql = "UPDATE DSUser SET UserList = @userList WHERE DSUserId = @userId";
            conn.Open();
            using var cmd = new System.Data.SqlClient.SqlCommand(updateSql, conn);
            cmd.Parameters.Clear();
            var userListPar = new System.Data.SqlClient.SqlParameter
            {
                DbType = DbType.String,
                ParameterName = "@userList",
                Value = userList ?? (object)DBNull.Value
            };
            cmd.Parameters.Add(userListPar);
            var userIdpar = new System.Data.SqlClient.SqlParameter
            {
                DbType = DbType.Int32,
                ParameterName = "@userId",
                Value = userId
            };
            cmd.Parameters.Add(userIdpar);
            cmd.ExecuteNonQuery();
        }

        
        /// <summary>
        /// Same pattern as UpdateUserList for the AdrFunctionList column: null is stored as NULL
        /// and read back as "".
        /// </summary>
        public void UpdateAdrFunkList(string adrFunctionList, int userId)
        {
            using var conn = new System.Data.SqlClient.SqlConnection(_valdafenDb.Connectionstring);
            string updateSql = "UPDATE DSUser SET AdrFunctionList = @adrFunctionList WHERE DSUserId  = @userId";
            conn.Open();
            using var cmd = new System.Data.SqlClient.SqlCommand(updateSql, conn);
            cmd.Parameters.Clear();
            var userListPar = new System.Data.SqlClient.SqlParameter
            {
                DbType = DbType.String,
                ParameterName = "@adrFunctionList",
                Value = adrFunctionList ?? (object)DBNull.Value
            };
            cmd.Parameters.Add(userListPar);
            var userIdpar = new System.Data.SqlClient.SqlParameter
            {
                DbType = DbType.Int32,
                ParameterName = "@userId",
                Value = userId
            };
            cmd.Parameters.Add(userIdpar);
            cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// Removes the DSUser row outright. A later GetUser call with the same initials would
        /// create a fresh row with a new id.
        /// </summary>
        public void DeleteUser(int userId)
        {
            using var conn = new System.Data.SqlClient.SqlConnection(_valdafenDb.Connectionstring);
            string updateSql = "Delete from DSUser WHERE DSUserId = @userId";
            conn.Open();
            using var cmd = new System.Data.SqlClient.SqlCommand(updateSql, conn);
            cmd.Parameters.Clear();
            var userIdpar = new System.Data.SqlClient.SqlParameter
            {
                DbType = DbType.Int32,
                ParameterName = "@userId",
                Value = userId
            };
            cmd.Parameters.Add(userIdpar);
            cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// Clears both tokens together. A user with a NULL AccessToken is no longer returned by
        /// GetAccessUsers.
        /// </summary>
        public void DeleteUserLoginInfo(int userId)
        {
            try
            {
                using var conn = new System.Data.SqlClient.SqlConnection(_valdafenDb.Connectionstring);
                string updateSql = "UPDATE DSUser SET AccessToken = null, LoginToken = null WHERE DSUserId =  @userId";
                conn.Open();
                using var cmd = new System.Data.SqlClient.SqlCommand(updateSql, conn);
                cmd.Parameters.Clear();
                var userIdpar = new System.Data.SqlClient.SqlParameter
                {
                    DbType = DbType.Int32,
                    ParameterName = "@userId",
                    Value = userId
                };
                cmd.Parameters.Add(userIdpar);
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }
        /// <summary>
        /// Writes the initials exactly as given, without the upper-casing GetUser applies on
        /// insert. Null tokens become NULL.
        /// </summary>
        public void UpdateUser(User user)
        {
            try
            {
                using var conn = new System.Data.SqlClient.SqlConnection(_valdafenDb.Connectionstring);
                string updateSql = "UPDATE DSUser SET UserInit = @UserInit, AccessToken = @AccessToken, LoginToken = @LoginToken WHERE DSUserId =  @userId";
                conn.Open();
                using var cmd = new System.Data.SqlClient.SqlCommand(updateSql, conn);
                cmd.Parameters.Clear();
                var userInitpar = new System.Data.SqlClient.SqlParameter($"@UserInit", user.UserInit);
                cmd.Parameters.Add(userInitpar);
                var accesstokenpar = new System.Data.SqlClient.SqlParameter($"@AccessToken", user.AccessToken ?? (object)DBNull.Value);
                cmd.Parameters.Add(accesstokenpar);
                var logintokenpar = new System.Data.SqlClient.SqlParameter($"@LoginToken", user.LoginToken ?? (object)DBNull.Value);
                cmd.Parameters.Add(logintokenpar);
                var userIdpar = new System.Data.SqlClient.SqlParameter
                {
                    DbType = DbType.Int32,
                    ParameterName = "@userId",
                    Value = user.UserId
                };
                cmd.Parameters.Add(userIdpar);
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }


        /// <summary>
        /// Returns the DSUser that owns the DSBankAccount with id baId, or null when there is no
        /// such account. Without the Bruger and AdrFunk joins, UserName, AdresseIdent, UserType,
        /// UserList and AdrFunctionList are left unset.
        /// </summary>
        public virtual User GetAccessUser(int baId)
        {
            User result = null;
            try
            {
                using var conn = new System.Data.SqlClient.SqlConnection(_valdafenDb.Connectionstring);
                conn.Open();
                var sb = new StringBuilder();
                sb.AppendLine("select DU.* from DSBankAccount BA (NOLOCK)");
                sb.AppendLine("  join DSUser DU (NOLOCK) on (BA.DSUserId = DU.DSUserId)");
                sb.AppendLine($"where BA.DSBankAccountId =  {baId}");
                var cmd = new System.Data.SqlClient.SqlCommand(sb.ToString(), conn);
                using var reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    result = new User()
                    {
                        UserId = Convert.ToInt32(reader["DSUserId"]),
                        UserInit = reader["UserInit"].ToString(),
                        AccessToken = reader["AccessToken"].ToString(),
                        LoginToken = reader["LoginToken"].ToString(),
                        CustomerId = reader.SafeGet<int>("CustomerId", 0),
                        DsGruppeid = reader.SafeGet<int?>("DSGruppeid")
                    };
                    HandleOwnedAccounts(reader, result);
                    HandleSetupSettings(reader, result);
                }
                conn.Close();
            }
            catch (Exception e)
            {
                // The exception message is also written to the shared log handler before being
                // rethrown, unlike the other readers here, which only write to the console.
                SystemData.Instance.LogHandler.Log(EventLogEntryType.Information, "GetAccessUser Exception " + e.Message);
                Console.WriteLine(e);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Lists only users with a non-null AccessToken. A null, zero or negative groupId applies
        /// no group filter, because the comparison null &gt; 0 is false.
        /// </summary>
        public List<User> GetAccessUsers(int? groupId = null)
        {
            List<User> result = new List<User>();
            try
            {
                using var conn = new System.Data.SqlClient.SqlConnection(_valdafenDb.Connectionstring);
                conn.Open();
                var strSql = "SELECT d.* FROM DSUser d (NOLOCK) " +
                                 " WHERE AccessToken is not null";
                if (groupId > 0)
                {
                    strSql += $" and DSGruppeid = {groupId}";
                }
                var cmd = new System.Data.SqlClient.SqlCommand(strSql, conn);
                using var reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    var accessUser = new User()
                    {
                        UserId = Convert.ToInt32(reader["DSUserId"]),
                        UserInit = reader["UserInit"].ToString(),
                        AccessToken = reader["AccessToken"].ToString(),
                        LoginToken = reader["LoginToken"].ToString(),
                        CustomerId = reader.SafeGet<int>("CustomerId", 0),
                        DsGruppeid = reader.SafeGet<int?>("DSGruppeid")
                    };
                    HandleOwnedAccounts(reader, accessUser);
                    HandleSetupSettings(reader, accessUser);
                    result.Add(accessUser);
                }
                conn.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }

            return result;
        }
        /// <summary>
        /// A light listing: only DSUserId and UserInit are filled, and OwnedAccounts and settings
        /// are not parsed.
        /// </summary>
        public List<User> GetAllUsers()
        {
            List<User> result = new List<User>();
            try
            {
                using var conn = new System.Data.SqlClient.SqlConnection(_valdafenDb.Connectionstring);
                conn.Open();
                var cmd = new System.Data.SqlClient.SqlCommand("SELECT d.* FROM DSUser d (NOLOCK)", conn);
                using var reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    var accessUser = new User()
                    {
                        UserId = Convert.ToInt32(reader["DSUserId"]),
                        UserInit = reader["UserInit"].ToString()
                    };
                    result.Add(accessUser);
                }
                conn.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Takes a comma-separated list of initials and returns one User per matching row, with
        /// only AdresseIdent filled. A blank list returns an empty list without touching the
        /// database.
        /// </summary>
        public List<User> GetUsersAddressIdent(string userList)
        {
            List<User> result = [];
            if (string.IsNullOrWhiteSpace(userList)) return result;
            try
            {
                using var conn = new System.Data.SqlClient.SqlConnection(_valdafenDb.Connectionstring);
                conn.Open();
                // Pieces are not trimmed, so "AB, CD" looks up "AB" and " CD". A trailing comma
                // adds an empty string to the IN list.
                var userNames = userList.Split(',');
                // One parameter is made per name: "AB,CD" gives @userInit0 = "AB" and @userInit1 =
                // "CD", which the loop below binds by the same index.
                var userParamNames = userNames.Select((name, index) => "@userInit" + index).ToList();
                var strSql = new StringBuilder();
                strSql.AppendLine("SELECT  f1.AdresseIdent FROM DSUser d (NOLOCK) left join Bruger B (NOLOCK) on (d.UserInit = B.BrugerInit)");
                strSql.AppendLine(" left JOIN AdrFunk F1 (NOLOCK) ON (f1.Recordid = B.BrugerId ");
                strSql.AppendLine("  and f1.Tabelnavn = 'BRUGER'  and f1.funktion in (select kodeid from kode (NOLOCK) where kodetabel = 'FUNKTION' and kodetabelgruppe = 45) ");
                strSql.AppendLine(" and coalesce(f1.FraDato, dbo.fn_Dato()) <= dbo.fn_Dato() and coalesce(f1.TilDato, dbo.fn_Dato()) >=dbo.fn_Dato())");
                strSql.AppendLine(" WHERE UserInit in  (" + string.Join(",", userParamNames) + ")");
                
                var cmd = new System.Data.SqlClient.SqlCommand(strSql.ToString(), conn);
                for (var i = 0; i < userNames.Length; i++)
                {
                    cmd.Parameters.AddWithValue(userParamNames[i], userNames[i]);
                }
 
                using var reader = cmd.ExecuteReader();
                // A user without a valid address link still yields a row, whose NULL AdresseIdent
                // becomes "". The row order is whatever the database returns.
                while (reader.Read())
                {
                    var vUser = new User()
                    {
                        AdresseIdent = reader["AdresseIdent"].ToString()
                    };
                    result.Add(vUser);
                }
                conn.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Returns a two-column table of a display label and DsUserId for every DSUser row. CONCAT
        /// treats NULL as empty, so a user without a Bruger match is labelled " (INIT)".
        /// </summary>
        public DataTable GetValidUser()
        {
            using var conn = new System.Data.SqlClient.SqlConnection(_valdafenDb.Connectionstring);
            // Open sits outside the try, so a connection failure throws to the caller instead of
            // returning null.
            conn.Open();
            try
            {
                // The timeout is 480 seconds, far above SqlCommand's default of 30.
                var cmd = new System.Data.SqlClient.SqlCommand($"select concat(B.BrugerNavn,' (',ds.UserInit,')') brugernavn, DS.DsUserId from dsuser DS (NOLOCK) " +
                                                               " left join Bruger  B (NOLOCK) on (B.BrugerInit = DS.UserInit)", conn)
                {
                    CommandTimeout = 480
                };
                var tb = new DataTable();
                tb.Load(cmd.ExecuteReader());
                return tb;
            }
            catch (Exception)
            {
                // Any failure while querying or loading returns null instead of throwing, so
                // callers must check for null.
                return null;
            }
            finally
            {
                conn.Close();
            }
        }

    }
}
