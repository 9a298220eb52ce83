/*
 * Reads, creates, updates and deletes groups in the DsGruppe table, and handles their membership
 * through DsUser.DsGruppeId. GetGruppe and GetGroupById build a SELECT with one of the GetSql
 * overloads and turn the first row into a Gruppe through ReadGroup. ReadGroup parses the
 * comma-separated OwnedAccounts column and the IdList of member user ids that the query builds.
 * Save writes the group row, assigns the users in SaveUserList, then clears the group from users
 * that were loaded but are no longer listed. Each public method opens its own connection from the
 * shared database object.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using BankAfstemning.Models;
using KonvBririZaToolbox.Db;

namespace BankAfstemning
{
    public class GruppeHandler
    {       
        /// <summary>
        /// Supplies only the connection string; every public method opens a new SqlConnection from
        /// it.
        /// </summary>
        private readonly BririZaDatabase _valdafenDb;

        public GruppeHandler(BririZaDatabase valdafenDb)
        {
            _valdafenDb = valdafenDb;
        }

        /// <summary>
        /// Selects groups whose Navn equals nameText, quoted through SqlHelper.ConvertToSqlString.
        /// With allData false only DsGruppe columns come back, which GetGruppe uses just to test
        /// existence. With allData true the IdList column is added, which ReadGroup requires.
        /// </summary>
        private string GetSql(string nameText, bool allData = false)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(" SELECT * ");

            if (allData)
            {
                // FOR XML PATH('') joins ',' plus each member DsUserId into one string such as
                // ",5,9". SUBSTRING from position 2 drops the leading comma, giving "5,9". With no
                // members the subquery yields NULL, so IdList is DBNull.
                sb.AppendLine("  ,     SUBSTRING(");
                sb.AppendLine("(");
                sb.AppendLine("    SELECT ',' + CAST(DSM.DsUserId AS VARCHAR(20))");
                sb.AppendLine("    FROM DSUser  DSM(NOLOCK)");
                sb.AppendLine("    WHERE dsm.DsGruppeId = d.DsGruppeId FOR XML PATH('')");
                sb.AppendLine("), 2, 1000000) AS IdList");
            }
            sb.AppendLine(" FROM DsGruppe d (NOLOCK) WHERE Navn = " + SqlHelper.ConvertToSqlString(nameText));

            return sb.ToString();
        }

        /// <summary>
        /// Builds the same member-id query as the allData name lookup, filtered by DsGruppeId
        /// instead of Navn.
        /// </summary>
        private string GetSql(int id)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(" SELECT * ");
            sb.AppendLine("  ,     SUBSTRING(");
            sb.AppendLine("(");
            sb.AppendLine("    SELECT ',' + CAST(DSM.DsUserId AS VARCHAR(20))");
            sb.AppendLine("    FROM DSUser  DSM(NOLOCK)");
            sb.AppendLine("    WHERE dsm.DsGruppeId = d.DsGruppeId FOR XML PATH('')");
            sb.AppendLine("), 2, 1000000) AS IdList");
            sb.AppendLine(" FROM DsGruppe d (NOLOCK) WHERE DsGruppeId = " + id);

            return sb.ToString();
        }

        /// <summary>
        /// Returns the group named nameText and inserts it first if no row matches. A null or empty
        /// name throws before the database is touched. The result is null only when the second
        /// query returns no row.
        /// </summary>
        public Gruppe GetGruppe(string nameText)
        {
            if (string.IsNullOrEmpty(nameText))
            {
                throw new Exception("Navn er ikke korrekt");
            }

            Gruppe retval = null;
            try
            {
                using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    conn.Open();

                    var sqlInsert = "INSERT INTO DsGruppe (Navn) VALUES (@navn)";
                    // ExecuteScalar yields null when the query returns no rows, which is the
                    // signal to insert. The insert stores the name upper-cased, while the
                    // following select compares against nameText as given.
                    var res = BaSqlCommand.GetSqlCommand(this.GetSql(nameText), conn).ExecuteScalar();                  
                    if (res == null)
                    {
                        //grp findes ikke opret den
                          using (var cmd = BaSqlCommand.GetSqlCommand(sqlInsert, conn))
                          {
                          cmd.Parameters.Add(new SqlParameter("@navn", nameText.ToUpper()));                        
                          cmd.ExecuteNonQuery();
                          }
                    }

                    // Queries again with allData true, so a row that was just inserted also comes
                    // back with IdList. Only the first row read is mapped.
                    using (var cmd = BaSqlCommand.GetSqlCommand(this.GetSql(nameText, true), conn))
                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            retval = ReadGroup(reader);
                        }
                    }

                    conn.Close();
                }
            }
            catch (Exception e)
            {
                // Logs to the console and rethrows the same exception, so callers still see the
                // failure.
                Console.WriteLine(e);
                throw;
            }

            return retval;
        }

        /// <summary>
        /// Maps the current row to a Gruppe. It reads the IdList column, so it must only get rows
        /// from the allData or id queries. A DBNull Description becomes an empty string through
        /// ToString.
        /// </summary>
        private Gruppe ReadGroup(SqlDataReader reader)
        {
            Gruppe g = new Gruppe
            {
                GruppeId = Convert.ToInt32(reader["DsGruppeId"]),
                Name = reader["Navn"].ToString(),
                Description = reader["Description"].ToString(),
                UserType = reader.SafeGet<int>("UserType", 0)
            };

            // Save writes OwnedAccounts with a trailing comma, for example "3,7,". Split then
            // gives "3", "7" and "", and the empty piece is skipped.
            if (!Convert.IsDBNull(reader["OwnedAccounts"]))
            {
                var teamsString2 = reader["OwnedAccounts"].ToString();
                if (!string.IsNullOrEmpty(teamsString2))
                {
                    var teamsId = teamsString2.Split(',');
                    foreach (var teamStr in teamsId)
                    {
                        if (string.IsNullOrEmpty(teamStr)) continue;
                        g.OwnedAccounts.Add(Convert.ToInt32(teamStr));
                    }
                }
            }

            // A group without members has a DBNull IdList, so LoadedUserList is left as Gruppe
            // created it.
            if (Convert.IsDBNull(reader["IdList"]))
                return g;


            // For example, "5,9" adds 5 and 9 to LoadedUserList; Save later compares this list
            // with SaveUserList. A non-numeric piece makes Convert.ToInt32 throw.
            var teamsString = reader["IdList"].ToString();
            if (!string.IsNullOrEmpty(teamsString))
            {
                var teamsArr = teamsString.Split(',');
                foreach (var akt in teamsArr)
                {
                    if (string.IsNullOrEmpty(akt)) continue;
                    g.LoadedUserList.Add(Convert.ToInt32(akt));
                }
            }

            return g;
        }

        /// <summary>
        /// Loads a group and its member ids by key. It returns null when no row matches and, unlike
        /// GetGruppe, never inserts.
        /// </summary>
        public Gruppe GetGroupById(int id)
        {
            Gruppe retval = null;
            try
            {
                using (var conn = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    conn.Open();


                    using (var cmd = BaSqlCommand.GetSqlCommand(this.GetSql(id), conn))
                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            retval = ReadGroup(reader);
                        }
                    }

                    conn.Close();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }

            return retval;
        }

        /// <summary>
        /// Persists in up to three statements, each on its own connection. An exception part-way
        /// leaves the earlier statements already applied.
        /// </summary>
        public void Save(Gruppe group)
        {
            try
            {
                // Serializes OwnedAccounts as a trailing-comma list, so {3,7} becomes "3,7,", the
                // format ReadGroup splits. A null or empty list becomes null and is written as SQL
                // NULL.
                string ownedIdsStr = null;

                if (group.OwnedAccounts != null)
                {
                    ownedIdsStr = "";
                    foreach (var item in group.OwnedAccounts)
                    {
                        ownedIdsStr = ownedIdsStr + item.ToString() + ",";
                    }
                }

                if (string.IsNullOrEmpty(ownedIdsStr))
                    ownedIdsStr = null;

                using (SqlConnection updateConn = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    var sqlUpdate = "UPDATE DsGruppe SET Navn = @Navn, Description = @Description, OwnedAccounts = @OwnedAccounts, UserType  = @UserType WHERE DsGruppeId = " + group.GruppeId;

                    updateConn.Open();
                    using (var cmd = BaSqlCommand.GetSqlCommand(sqlUpdate, updateConn))
                    {
                        cmd.Parameters.Add(new SqlParameter("@Navn", group.Name));
                        // Null values are passed as DBNull.Value, because a parameter whose Value
                        // is null counts as not supplied.
                        cmd.Parameters.Add(new SqlParameter("@Description", group.Description??(object)DBNull.Value));
                        cmd.Parameters.Add(new SqlParameter("@OwnedAccounts", ownedIdsStr??(object)DBNull.Value));
                        cmd.Parameters.Add(new SqlParameter("@UserType", group.UserType));
                        cmd.ExecuteNonQuery();
                    }
                }


                // Builds an IN list, so SaveUserList {5,9} gives "5, 9". An empty list skips this
                // step, since "IN ()" would not parse.
                if (group.SaveUserList.Any())
                {
                    ownedIdsStr = string.Join(", ", group.SaveUserList);

                    using (SqlConnection userConn = new SqlConnection(_valdafenDb.Connectionstring))
                    {
                        var sqlGroupUpdate = "UPDATE DsUser SET DSGruppeid = @DSGruppeid WHERE DsUserId in (" + ownedIdsStr + ")";

                        userConn.Open();
                        using (var cmd = BaSqlCommand.GetSqlCommand(sqlGroupUpdate, userConn))
                        {
                            cmd.Parameters.Add(new SqlParameter("@DSGruppeid", group.GruppeId));
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
               

                //kig efter dem som skal slettes
                var deleteList = group.LoadedUserList.Where(c => !group.SaveUserList.Contains(c)).ToList();

                // deleteList holds the loaded ids that are absent from SaveUserList. For example,
                // loaded {5,9} and saved {9,12} give {5}. When it is empty nothing needs clearing
                // and Save returns here.
                if (!deleteList.Any())
                    return;

                ownedIdsStr = string.Join(", ", deleteList);
                using (SqlConnection deleteConn = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    var sqlDeleteUpdate = "UPDATE DsUser SET DSGruppeid = null WHERE DsUserId in (" + ownedIdsStr + ")";

                    deleteConn.Open();
                    using (var cmd = BaSqlCommand.GetSqlCommand(sqlDeleteUpdate, deleteConn))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// Deletes the group row first, then sets DSGruppeId to null for its users, both on one
        /// connection. There is no catch here, so errors propagate without console logging.
        /// </summary>
        public void DeleteGruppe(int id)
        {
            using (SqlConnection updateConn = new SqlConnection(_valdafenDb.Connectionstring))
            {
                var sqlUpdate = "Delete from DSGruppe  WHERE DSGruppeId = " + id;

                updateConn.Open();
                using (var cmd = BaSqlCommand.GetSqlCommand(sqlUpdate, updateConn))
                {
                    cmd.ExecuteNonQuery();
                }

                using (var cmd = BaSqlCommand.GetSqlCommand("Update DsUser  Set DSGruppeId = null WHERE DSGruppeId = " + id, updateConn))
                {
                    cmd.ExecuteNonQuery();
                    return;
                }


            }
        }
    }
}
