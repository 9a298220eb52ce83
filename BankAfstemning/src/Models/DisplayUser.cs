/*
 * Loads every user row returned by UserHandler.GetUserSql("") into DisplayUser objects for an
 * overview list. DisplayUser extends User with group, email and properties derived from the
 * UserType flags. LoadData empties the list, reads each row, parses the comma-separated
 * OwnedAccounts column and deserializes optional XML setup settings before adding the user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Text;
using BankAfstemning.Extensions;
using DbExtension = KonvBririZaToolbox.Db.SqlExtension;


namespace BankAfstemning.Models
{
    public class DisplayUser : User
    {
        [DisplayName("BrugerId")]
        public int BrugerId { get; set; }

        [DisplayName("Gruppe")]
        public string GroupName { get; set; }

        [DisplayName("eMail")]
        public string Email { get; set; }

        /// <summary>
        /// Both access flags are computed on each read from UserType, so they follow any later
        /// change to it.
        /// </summary>
        [DisplayName("Konto adgang")]
        public bool KontoAdgang => UserType.HasUserSecurityType(UserSecurityType.AccountSetup);

        [DisplayName("Kontotilknyt adgang")]
        public bool KontoTilknytningAdgang => UserType.HasUserSecurityType(UserSecurityType.AccountConnect);

        [DisplayName("Brugertype")]
        public string UserTypeString 
        {
            get
            {
                StringBuilder userTypeStr = new StringBuilder();
                // A UserType of 0 gives an empty string. Otherwise the captions are appended with
                // no separator, so a user with both Administrator and ReadOnly flags gets
                // "AdministratorSe adgang".
                if (UserType == 0)
                {
                    return userTypeStr.ToString();    
                }

                // "Bruger" only for a user who is neither administrator nor read-only.
                if (!UserType.HasUserSecurityType(UserSecurityType.Administrator) && !UserType.HasUserSecurityType(UserSecurityType.ReadOnly))
                {
                    userTypeStr.Append("Bruger");
                }

                if (UserType.HasUserSecurityType(UserSecurityType.Administrator))
                {
                    userTypeStr.Append("Administrator");
                }

                if (UserType.HasUserSecurityType(UserSecurityType.ReadOnly))
                {
                    userTypeStr.Append("Se adgang");
                }
                return userTypeStr.ToString();
            }
        }
    }

    public class DisplayUserOverviewList : List<DisplayUser>
    {
        /// <summary>
        /// Adds the account ids from a comma-separated column. "3,,7" adds 3 and 7 because empty
        /// parts are skipped, while a non-numeric part makes Convert.ToInt32 throw.
        /// </summary>
        private static void HandleOwnedAccounts(SqlDataReader reader, DisplayUser result)
        {
            if (Convert.IsDBNull(reader["OwnedAccounts"]))
            {
                return;
            }

            string sList = reader["OwnedAccounts"].ToString();

            if (string.IsNullOrEmpty(sList))
            {
                return;
            }

            string[] ownedAccounts = sList.Split(',');

            foreach (string s in ownedAccounts)
            {
                if (!string.IsNullOrEmpty(s))
                {
                    result.OwnedAccounts.Add(Convert.ToInt32(s));
                }
            }
        }

        /// <summary>
        /// Clear runs first, so a repeated call replaces the contents rather than appending. The
        /// using block disposes the connection, and the finally block closes it if reading throws.
        /// </summary>
        public void LoadData()
        {
            Clear();

            using (SqlConnection conn = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
            {
                SqlCommand comm = new SqlCommand(UserHandler.GetUserSql(""), conn);
                comm.Parameters.Clear();
                conn.Open();
                try
                {
                    using (SqlDataReader reader = comm.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            DisplayUser newType = new DisplayUser
                            {
                                UserId = DbExtension.SafeGet<int>(reader, "DsUserId"),
                                BrugerId = DbExtension.SafeGet<int>(reader, "BrugerId"),
                                UserInit = DbExtension.SafeGet<string>(reader, "UserInit"),
                                UserType = DbExtension.SafeGet<int>(reader, "UserType"),
                                UserName = DbExtension.SafeGet<string>(reader, "BrugerNavn"),
                                GroupName = DbExtension.SafeGet<string>(reader, "GruppeNavn"),
                                DsGruppeid = DbExtension.SafeGet<int?>(reader, "DsGruppeid"),
                                Email = DbExtension.SafeGet<string>(reader, "Email"),
                                AdresseIdent = reader["AdresseIdent"].ToString()
                            };

                            HandleOwnedAccounts(reader, newType);
                            
                            // When the column is DBNull, SetupSettings is left unset rather than
                            // being deserialized from XML.
                            if (!Convert.IsDBNull(reader["UserSetupSettings"]))
                            {
                                // UserSetupsettings
                                newType.SetupSettings = KonvToolbox.SerializerHelper.LoadXmlString<UserSetupSettings>(DbExtension.SafeGet<string>(reader, "UserSetupSettings"));
                            }

                            newType.UserType = DbExtension.SafeGet<int>(reader, "UserType");
                            // An empty string is passed as the default for both list columns.
                            newType.UserList = DbExtension.SafeGet<string>(reader, "UserList", "");
                            newType.AdrFunctionList = DbExtension.SafeGet<string>(reader, "AdrFunctionList", "");
                            Add(newType);
                        }
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }
    }
}
