/*
 * Reads and writes each user's settings text in the Settings column of the DsUser table, turning
 * it into a UserSettingsClass. Load and LoadAll share one rule: text starting with
 * "<UserSettingsClass" is deserialized as XML, and anything else goes through
 * UserSettingToUserSettingClass.FixUsersettings. Save always writes XML, so a row that has been
 * saved takes the XML path on its next load. Every method opens its own connection from the stored
 * connection string, and any exception is written to the console and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using BankAfstemning.ConvertUserClass;
using BankAfstemning.Models;
using KonvToolbox;
using KonvBririZaToolbox.Db;

namespace BankAfstemning
{
    public class UserSettingsLoader
    {
        private readonly BririZaDatabase _valdafenDb;

        public UserSettingsLoader(BririZaDatabase valdafenDb)
        {
            _valdafenDb = valdafenDb;
        }

        /// <summary>
        /// Returns a fresh UserSettingsClass with its defaults when no row matches userId or the
        /// stored text is null or empty, so callers get non-null settings even for an unknown id.
        /// </summary>
        public UserSettingsClass Load(int userId)
        {

            UserSettingsClass settings = new UserSettingsClass();

            try
            {
                using (SqlConnection valdafenConn = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    //indlæs
                    valdafenConn.Open();
                    // NOLOCK reads without taking shared locks, so the row may reflect an update
                    // that is not yet committed. The cast returns the column as a single varchar
                    // string for the prefix test below.
                    SqlCommand cmd =
                        new SqlCommand("SELECT cast(settings as varchar(MAX)) as settings from DsUser (NOLOCK)  where DsUserId = @dsUserId ", valdafenConn);
                    cmd.Parameters.Add(new SqlParameter("@dsUserId", userId));
                    using (SqlDataReader rdr = cmd.ExecuteReader())
                    {
                        if (rdr.Read())
                        {
                            string data = rdr.SafeGet("Settings", "");
                            if (!string.IsNullOrEmpty(data))
                            {
                                // The prefix test is case-sensitive. Text that begins with
                                // whitespace or an XML declaration does not match and is passed to
                                // the converter instead.
                                if (data.StartsWith("<UserSettingsClass"))
                                {
                                    settings = KonvToolbox.SerializerHelper.LoadXmlString<UserSettingsClass>(data);
                                }
                                else
                                {
                                    settings = UserSettingToUserSettingClass.FixUsersettings(data);
                                }
                            }
                        }
                    }
                    valdafenConn.Close();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }

            return settings;
        }

        /// <summary>
        /// Unlike Load(int), a null user yields null rather than default settings.
        /// </summary>
        public UserSettingsClass Load(User user)
        {
            if (user == null) return null;
            return Load(user.UserId);
        }

        /// <summary>
        /// Only updates an existing row: if no DsUser row has user.UserId, no row is affected and
        /// nothing signals it. A null user throws before the command runs.
        /// </summary>
        public void Save(UserSettingsClass settings, User user)
        {
            try
            {
                using (SqlConnection valdafenConn = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("Update DsUser ");
                    sb.AppendLine("Set Settings = @data");
                    sb.AppendLine(" where DsUserId = @dsUserId ");

                    valdafenConn.Open();
                    using (SqlCommand cmd = new SqlCommand(sb.ToString(), valdafenConn))
                    {
                        string x = KonvToolbox.SerializerHelper.SaveToXmlString(settings);
                        cmd.Parameters.Add(new SqlParameter("@data", x));
                        cmd.Parameters.Add(new SqlParameter("@dsUserId", user.UserId));
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }

        public Dictionary<int, UserSettingsClass> LoadAll()
        {
            Dictionary<int, UserSettingsClass> allSettings = new Dictionary<int, UserSettingsClass>();
            try
            {
                using (SqlConnection valdafenConn = new SqlConnection(_valdafenDb.Connectionstring))
                {
                    //indlæs
                    valdafenConn.Open();
                    SqlCommand cmd =
                        new SqlCommand("SELECT cast(settings as varchar(MAX)) as settings, dsuserid from DsUser (NOLOCK) ", valdafenConn);
                    using (SqlDataReader rdr = cmd.ExecuteReader())
                    {
                        while (rdr.Read())
                        {
                            string data = rdr.SafeGet("Settings", "");
                            int userId = rdr.SafeGet("dsuserid", 0);
                            // Users whose settings text is empty are left out of the dictionary,
                            // so callers must handle a missing key as well as a present one.
                            if (!string.IsNullOrEmpty(data))
                            {
                                if (data.StartsWith("<UserSettingsClass"))
                                {
                                    // Dictionary.Add throws ArgumentException if the same user id
                                    // appears twice, which aborts the whole load after the
                                    // exception is logged.
                                    allSettings.Add(userId,KonvToolbox.SerializerHelper.LoadXmlString<UserSettingsClass>(data));
                                }
                                else
                                {
                                    allSettings.Add(userId, UserSettingToUserSettingClass.FixUsersettings(data));
                                }
                            }
                        }
                    }
                    valdafenConn.Close();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
            return allSettings;
        }

    }
}
