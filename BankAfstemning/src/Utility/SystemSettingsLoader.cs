/*
 * Keeps settings objects of type T as XML text in the DSSetting table, one row per Program, Klasse
 * and Navn. LoadNoDefault reads and deserializes the row, and Load wraps it so that a fresh T
 * stands in when nothing is stored. Save inserts or updates the row, and Delete removes it. Each
 * call opens and disposes its own connection. Loaded objects take their key fields from the
 * arguments, so a later Save of the same object writes back to the row it came from.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using BankAfstemning.Interface;
using KonvToolbox;
using KonvBririZaToolbox.Db;

namespace BankAfstemning.Utility
{
    /// <summary>
    /// The IFIdentifier constraint supplies the settable Program, Klasse and Navn properties that
    /// form the row key.
    /// </summary>
    public class SystemSettingsLoader<T> where T : IFIdentifier
    {
        private readonly BririZaDatabase _valdafenDb;

        public SystemSettingsLoader(BririZaDatabase valdafenDb)
        {
            _valdafenDb = valdafenDb;
        }

        /// <summary>
        /// Null key parts are sent as DBNull. A comparison with NULL matches no row under SQL's
        /// default rules, so such a call deletes nothing.
        /// </summary>
        public void Delete(string program,string klasse,string navn)
        {

            using (var con =
                new SqlConnection(_valdafenDb.Connectionstring))
            {

                var sql = new StringBuilder();

                sql.AppendLine("delete from DSSetting ");
                sql.AppendLine(" where Program=@program");
                sql.AppendLine("and  Klasse=@klasse");
                sql.AppendLine("and  Navn = @navn");
                    
                con.Open();
                using (var cmd =
                    new SqlCommand(sql.ToString(), con))
                {
                    cmd.Parameters.AddWithValue("@program", (object)program ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@klasse", (object)klasse ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@navn", (object)navn ?? DBNull.Value);
                    cmd.ExecuteNonQuery();
                }
            }

        }


        public T Load(string program, string klasse, string navn)
        {
            var settings = LoadNoDefault(program, klasse, navn);
            if (settings == null)
            {
                // Activator.CreateInstance needs a public parameterless constructor on T and
                // throws at runtime if there is none.
                settings = (T)Activator.CreateInstance(typeof(T));
            }

            // The key is set on stored and fresh objects alike, so a later Save targets the
            // requested row.
            settings.Program = program;
            settings.Klasse = klasse;
            settings.Navn = navn;

            return settings;
        }

        public T LoadNoDefault(string program, string klasse, string navn)
        {
            var settings = default(T);
            try
            {
                using (var con =
                    new SqlConnection(_valdafenDb.Connectionstring))
                {
                    con.Open();


                    var sql = new StringBuilder();
                    // ReSharper disable once StringLiteralTypo
                    sql.AppendLine("IF exists (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE='BASE TABLE' AND TABLE_NAME = 'DSSetting')");
                    sql.AppendLine("BEGIN");
                            sql.AppendLine("SELECT Data from DSSetting (NOLOCK) where Program=@program" +
                                           " and  Klasse=@klasse" +
                                           " and  Navn= @navn");
                    sql.AppendLine("END");
                    var cmd = new SqlCommand(sql.ToString(), con);
                    cmd.Parameters.AddWithValue("@program", (object)program ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@klasse", (object)klasse ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@navn", (object)navn ?? DBNull.Value);

                   


                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // A row whose Data is null or empty counts as no stored settings and
                            // leaves default(T).
                            var xml = reader.SafeGet<string>("Data", "");
                            if (!string.IsNullOrEmpty(xml))
                            {
                                settings = xml.LoadXmlString<T>();

                                settings.Program = program;
                                settings.Klasse = klasse;
                                settings.Navn = navn;
                            }
                        }
                    }
                    con.Close();
                }
            }
            catch (Exception e)
            {
                // The error is printed to the console and rethrown, so callers still see database
                // and XML failures.
                Console.WriteLine(e);
                throw;
            }

            return settings;
        }

        public void Save(T settings)
        {
            try
            {
                using (var con =
                    new SqlConnection(_valdafenDb.Connectionstring))
                {
                    var sql = new StringBuilder();

                    // One batch chooses between insert and update on the same three key columns.
                    // Saving an existing key therefore replaces its Data rather than adding a row.
                    sql.AppendLine("if not exists (select * from DSSetting (NOLOCK) where Program=@program");
                    sql.AppendLine(" and  Klasse=@klasse" +
                                   " and  Navn = @navn)");
                    sql.AppendLine(" begin");
                    sql.AppendLine(" insert into DSSetting");
                    sql.AppendLine(" (Program, Klasse, Navn, Data)");
                    sql.AppendLine(" values (@program" +
                                   ", @klasse" +
                                   ", @navn,@data)");

                    sql.AppendLine(" end");
                    sql.AppendLine(" else ");
                    sql.AppendLine(" begin");
                    sql.AppendLine("Update DSSetting ");
                    sql.AppendLine("Set Data = @data");
                    sql.AppendLine(" where Program=@program");
                    sql.AppendLine("and  Klasse=@klasse");
                    sql.AppendLine("and  Navn = @navn");
                    sql.AppendLine("end");


                    con.Open();
                    using (var cmd =
                        new SqlCommand(sql.ToString(), con))
                    {

                        // The object is serialized before the command runs. On update only Data
                        // changes, and the key columns stay as they are.
                        var data = settings.SaveToXmlString();
                        cmd.Parameters.Add( new SqlParameter("@data", data));
                        cmd.Parameters.AddWithValue("@program", (object)settings.Program ?? DBNull.Value);
                        cmd.Parameters.AddWithValue("@klasse", (object)settings.Klasse ?? DBNull.Value);
                        cmd.Parameters.AddWithValue("@navn", (object)settings.Navn ?? DBNull.Value);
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
    }
}
