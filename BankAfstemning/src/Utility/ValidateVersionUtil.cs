/*
 * Compares the entry assembly's version with a version stored as XML in DsVersionData under a
 * fixed Navn and ProgramCode. ShouldUpdateDb only reports whether the stored version is missing or
 * lower. ValidateVersion fills a VersionValidateData; when updates are allowed, it first writes
 * the running version back if that version is newer or none is stored, and then grades the result.
 * A read that throws returns an empty VersionsData, which both callers treat as a missing version.
 */
using System;
using System.Data.SqlClient;
using System.Reflection;
using System.Text;
using KonvToolbox;
using KonvBririZaToolbox.Db;

namespace BankAfstemning.Utility
{ 
    public class ValidateVersionUtil
    {
        private readonly BririZaDatabase _valdafenDb;

        public static bool ShouldUpdateDb(BririZaDatabase bririZaDatabase)
        {
            var cls = new ValidateVersionUtil(bririZaDatabase);
            // Get details
            var result = new VersionValidateData
            {
                MyVersion = Assembly.GetEntryAssembly()?.GetName().Version
            };

            var dbdata = cls.GetVersionDataFromDb();
            if (dbdata.ProgramVersion == null || string.IsNullOrWhiteSpace(dbdata.ProgramVersion.Value))
            {
                // must force update
                result.DbVersion = result.MyVersion;
            }
            else
            {
                // The Version constructor throws on text that is not at least major.minor, such as
                // 2 or abc, and nothing here catches that.
                result.DbVersion = new System.Version(dbdata.ProgramVersion);
            }

            // Version compares component by component, so 2.10 counts as newer than 2.9.
            if (result.MyVersion > result.DbVersion)
            {
                return true;
            }

            if (dbdata.ProgramVersion == null || string.IsNullOrWhiteSpace(dbdata.ProgramVersion.Value))
            {
                return true;
            }

            if (result.MyVersion == null)
            {
                return true;
            }

            return false;
        }

        public static VersionValidateData ValidateVersion(BririZaDatabase bririZaDatabase, bool allowUpdate = true)
        {
            var cls = new ValidateVersionUtil(bririZaDatabase);
            // Get details
            var result = new VersionValidateData
            {
                MyVersion = Assembly.GetEntryAssembly()?.GetName().Version
            };

            var dbdata = cls.GetVersionDataFromDb();
            if (dbdata.ProgramVersion == null || string.IsNullOrWhiteSpace(dbdata.ProgramVersion.Value))
            {
                // must force update
                result.DbVersion = result.MyVersion;
            }
            else
            {
                result.DbVersion = new System.Version(dbdata.ProgramVersion);
            }

            if (allowUpdate)
            {
                WithAllowUpdate(result, dbdata, cls);
            }
            else
            {
                // Without update rights, only an equal or older running version is marked Ok.
                // Otherwise VersionOk keeps the value a new VersionValidateData starts with.
                if (result.MyVersion <= result.DbVersion)
                {
                    result.VersionOk = VersionOklevel.Ok;
                }
            }

            return result;
        }

        /// <summary>
        /// If the running version is newer or none is stored, it is saved and copied into
        /// DbVersion, so the equality test below yields Ok. The only unequal case left is a running
        /// version lower than the stored one. It is graded Toohigh when AdHelper.IsValdafenDomain
        /// returns true and Toolow otherwise.
        /// </summary>
        private static void WithAllowUpdate(VersionValidateData result, VersionsData dbdata, ValidateVersionUtil cls)
        {
            if (result.MyVersion > result.DbVersion || dbdata.ProgramVersion == null || string.IsNullOrWhiteSpace(dbdata.ProgramVersion.Value))
            {
                // With no entry assembly version, ProgramVersion is saved as it was read.
                if (result.MyVersion != null) dbdata.ProgramVersion = new CData(result.MyVersion.ToString());
                cls.SaveVersionsDataToDb(dbdata);
                result.DbVersion = result.MyVersion;
            }

            if (AdHelper.IsValdafenDomain())
            {
                result.VersionOk = result.MyVersion == result.DbVersion ? VersionOklevel.Ok : VersionOklevel.Toohigh;
            }
            else
            {
                result.VersionOk = result.MyVersion == result.DbVersion ? VersionOklevel.Ok : VersionOklevel.Toolow;
            }
        }

        /// <summary>
        /// The constructor is private, so instances exist only through the static methods above.
        /// </summary>
        private ValidateVersionUtil(BririZaDatabase bririZaDatabase)
        {
            _valdafenDb = bririZaDatabase;
        }

        public VersionsData GetVersionDataFromDb()
        {

            var settings = new VersionsData();
            try
            {
                using (var con =
                    new SqlConnection(_valdafenDb.Connectionstring))
                {
                    con.Open();
                    // The Navn and ProgramCode here must match those in SaveVersionsDataToDb, or
                    // saved versions would never be read back.
                    var cmd = new SqlCommand("SELECT Data from DsVersionData (NOLOCK) where Navn=" + SqlHelper.ConvertToSqlString("BankAfstemning") + " and  ProgramCode=42010", con);


                    using (var reader = cmd.ExecuteReader())
                    {
                        // Only the first matching row is read. With no row or empty Data, the
                        // empty VersionsData is returned and its ProgramVersion stays null.
                        if (reader.Read())
                        {
                            var xml = reader.SafeGet<string>("Data", "");
                            if (!string.IsNullOrEmpty(xml))
                            {
                                settings = xml.LoadXmlString<VersionsData>();
                            }
                        }
                    }
                    con.Close();
                }
            }
            catch
            {
            }

            return settings;
        }

        public void SaveVersionsDataToDb(VersionsData settings)
        {
            try
            {
                using (var con =
                    new SqlConnection(_valdafenDb.Connectionstring))
                {
                    var sql = new StringBuilder();

                    // One batch inserts the row when the key is absent and otherwise replaces its
                    // Data, so repeated saves update the row instead of adding new ones.
                    sql.AppendLine("if not exists (select * from DsVersionData (NOLOCK) where Navn=" + SqlHelper.ConvertToSqlString("BankAfstemning"));
                    sql.AppendLine(" and  ProgramCode=42010 )");
                    sql.AppendLine(" begin");
                    sql.AppendLine(" insert into DsVersionData");
                    sql.AppendLine(" (Navn, ProgramCode, Data)");
                    sql.AppendLine(" values (" + SqlHelper.ConvertToSqlString("BankAfstemning") + ", 42010, @data)");

                    sql.AppendLine(" end");
                    sql.AppendLine(" else ");
                    sql.AppendLine(" begin");
                    sql.AppendLine("Update DsVersionData ");
                    sql.AppendLine("Set Data = @data");
                    sql.AppendLine(" where Navn=" + SqlHelper.ConvertToSqlString("BankAfstemning"));
                    sql.AppendLine("and  ProgramCode=42010");
                    sql.AppendLine("end");


                    con.Open();
                    using (var cmd =
                        new SqlCommand(sql.ToString(), con))
                    {

                        var data = settings.SaveToXmlString();
                        cmd.Parameters.Add(new SqlParameter("@data", data));
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch
            {
            }
        }
    }


    /// <summary>
    /// Result of ValidateVersion: the running and stored versions, plus the grade derived from
    /// them.
    /// </summary>
    public class VersionValidateData
    {
        public VersionOklevel VersionOk { get; set; }
        public Version MyVersion { get; set; }
        public Version DbVersion { get; set; }
    }

    /// <summary>
    /// The XML attributes make this the root element with no namespace. ProgramVersion holds the
    /// stored version text as CData.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]

    public class VersionsData
    {

        public CData ProgramVersion { get; set; }
    }
}
