/*
 * Connects to the SQL Server database of a named registry profile and provides helpers for running
 * SQL. A profile's server, database, user and password are read from the current user's registry
 * and turned into an ADO.NET connection string and an OLE DB form with a provider prefix. The
 * instance's DbConnection is built once from the first of these. Instance methods open and close
 * that shared connection around each call, while the static helpers take any SqlConnection and
 * open and close it only when asked. Two obsolete methods use a temporary SQL function to decode a
 * packed record from the sysparam table and compare it with an encrypted string.
 */
using KeyFileValidator;
using KonvBririZaToolbox.Generel;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.InteropServices;

namespace KonvBririZaToolbox.Db
{
    /// <summary>
    /// COM clients create instances through the parameterless constructor, which always loads the
    /// Drift profile.
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class BririZaDatabase
    {
        /// <summary>
        /// Created on the first read of DbConnection and kept for the object's lifetime. It is
        /// never rebuilt, so a later change to Connectionstring does not reach it.
        /// </summary>
        SqlConnection _dbConnection;

        /// <summary>
        /// Templates for string.Format: {0} is the server, {1} the database, {2} the user and {3}
        /// the password, and the integrated forms use only {0} and {1}. The Delphi forms add the
        /// SQLOLEDB provider and write integrated security as SSPI instead of true.
        /// </summary>
        const string ConnectionstringUserPassword = @"Persist Security Info=False;User ID={2};Password={3};Initial Catalog={1};Data Source={0}";
        const string ConnectionstringIntegrated = @"Persist Security Info=False;Integrated Security=true;Initial Catalog={1};Data Source={0}";
        const string DelphiConnectionstringUserPassword = @"Provider=SQLOLEDB.1;Persist Security Info=False;User ID={2};Password={3};Initial Catalog={1};Data Source={0}";
        const string DelphiConnectionstringIntegrated = @"Provider=SQLOLEDB.1;Persist Security Info=False;Integrated Security=SSPI;Initial Catalog={1};Data Source={0}";

        const string CreateProcedure = @" 
Create function dbo.fn_DoReadBytes(@input varbinary(MAX), @startindex int, @length int)
RETURNS varbinary(MAX)
as 
Begin

	DECLARE @cnt INT = @startindex
	DECLARE @stopindex INT = @startindex+@length
	declare @integer varbinary(MAX);

	set @integer = substring(@input, @cnt,1)
	set @cnt = @cnt +1

	WHILE @cnt < @stopindex
	BEGIN
	  set @integer =  substring(@input, @cnt,1) + @integer
	  set @cnt = @cnt +1
	END
	return @integer
END
";
        /// <summary>
        /// Drops the function only if it exists, so running this when it is absent does nothing.
        /// </summary>
        const string DropProcedure = @" if exists (select * from sys.sysobjects where name = 'fn_DoReadBytes') drop function dbo.fn_DoReadBytes";
        /// <summary>
        /// Reads the Paramdata of sysparam row 5 in the same field order that BrData.ToBytes
        /// writes: a signature, an object type, then the length-prefixed Id, Caption and object
        /// bytes of the first object only. Null characters are stripped from the object text.
        /// Debitor is taken from its second character up to the first CR LF. ServiceNr starts from
        /// six characters taken just after the System line that follows the Servicenr. caption,
        /// keeping the first run of digits. For example, "= 1234 x" gives start 3 and end 6, so 6 -
        /// 3 + 1 = 4 characters, "1234". The appended 't' lets a run that ends the text still
        /// match.
        /// </summary>
        const string Sql = @"	
declare  @iptr varbinary(MAX)
	declare  @index int = 1
	declare  @signature int
	declare  @objektType int
	declare  @integerlength int
	declare  @readlength int
	declare  @string varchar(max)

	select @iptr = convert(varbinary(MAX),  Paramdata)

	from sysparam (NOLOCK)
	where ParamNr = 5

	set @integerlength = 4
	select @signature = Convert(int , dbo.fn_DoReadBytes(@iptr, @index,  @integerlength))
	set @index = @index+@integerlength

	select @objektType = Convert(int ,dbo.fn_DoReadBytes(@iptr, @index,  @integerlength))
	set @index = @index+@integerlength

	
	select @readlength = Convert(int ,dbo.fn_DoReadBytes(@iptr, @index,  @integerlength))
	set @index = @index+@integerlength
	select @string = Cast(substring(@iptr, @index, @readlength) as Varchar(MAX))
	set @index = @index+@readlength
	
	select @readlength = Convert(int ,dbo.fn_DoReadBytes(@iptr, @index,  @integerlength))
	set @index = @index+@integerlength

	select  @string = Cast(substring(@iptr, @index, @readlength) as Varchar(MAX))
	set @index = @index+@readlength
	--select @string as Caption

	select @readlength = Convert(int ,dbo.fn_DoReadBytes(@iptr, @index,  @integerlength))
	set @index = @index+@integerlength

	select  @string = REPLACE(CAST(substring(@iptr, @index, @readlength) as varchar(max)) COLLATE SQL_Danish_Pref_CP1_CI_AS, CHAR(0), '')

	declare @debitor as VarChar(20)
	select @debitor = substring(@string, 2,CHARINDEX (char(0x0D)+char(0x0A),@string) -2)

	declare @RestStr varchar(MAX)

	select @RestStr = substring(@string, CHARINDEX ('Caption=Servicenr.',@string), 50)
	select @RestStr = substring(@RestStr, CHARINDEX ('System'+char(0x0D)+char(0x0A),@RestStr)+9, 6)
  select @RestStr = SUBSTRING(@RestStr, PATINDEX('%[0-9]%', @RestStr), PATINDEX('%[0-9][^0-9]%', @RestStr + 't') - PATINDEX('%[0-9]%', @RestStr) + 1)
	select @debitor Debitor, @RestStr ServiceNr";

        /// <summary>
        /// Passed as the third argument to KeyValidator.EnCryptString in ValidateModuleInfo.
        /// </summary>
        const string ProductKey = "42001";
        const string Notassigned = "<na>";

        #region Properties 

        public string Connectionstring { get; set; }

        public string DelphiConnectionString { get; set; }

        public SqlConnection DbConnection
        {
            // The connection is built lazily on first access, so Connectionstring must be set by
            // then; every instance method shares this one connection.
            get => _dbConnection ?? (_dbConnection = new System.Data.SqlClient.SqlConnection(Connectionstring));
        }

        private const string SqlfindBoligKaldInfo = @"
Create PROCEDURE [dbo].[sp_FindBoligKaldInfo]
    @email     varchar(255),
    @tlf       VARCHAR(255)
AS
BEGIN
    declare @recordid integer
	declare @tabelnavn varchar(40)
	declare @adrInfo  varchar(MAX)

	select top 1 @recordid = f.Recordid, @tabelnavn = f.Tabelnavn, @adrInfo =  (select kodetekst from kode (NOLOCK) where kodeid = f.Funktion) + ': '+ char(13) + char(10) ++   coalesce(a.Navn1,'') + ' ' +  coalesce(a.Navn2,'') 
	from adresse a (NOLOCK)
	   join adrfunk f (NOLOCK) on (a.AdresseIdent = f.AdresseIdent)
	where 1=1
	and (coalesce(email,'dummy') = @email
	or coalesce(TelefonPrivat,'dummy') like @tlf
	or coalesce(TelefonDirekte,'dummy') like @tlf
	or coalesce(TelefonArbejde,'dummy') like @tlf
	or coalesce(TelefonMobil,'dummy') like @tlf
	or coalesce(TelefonInternHemmelig,'dummy') like @tlf	)
	and coalesce(f.FraDato,GetDate()) <= GETDATE()
	and coalesce(f.TilDato,GetDate()) >= GETDATE()
	and coalesce(a.FraDato,GetDate()) <= GETDATE()
	and coalesce(a.TilDato,GetDate()) >= GETDATE()
	order by case tabelnavn when 'LEJER' then 1 when 'ANSOGER' then 2 else 3 end

	if (@tabelnavn = 'LEJER')
	begin
		select top 1 'Lejer' as Tabel, (cast(l.SelskabNr as varchar(40)) + '-' + cast(l.EjendomNr as varchar(40)) + '-' + cast(l.LejemaalNr as varchar(40)) + '-' + cast(l.LejerNr as varchar(40))) as Nogle,
			@adrInfo+ char(13) + char(10) 
			  + coalesce(m.Adresse1,'') + ' ' +  coalesce(m.Adresse2,'') + char(13) + char(10) 
			  + coalesce(e.EjendomNavn,'')

			  as Info

		from  lejer l (NOLOCK) 
		   left join lejemaal m (NOLOCK) on (l.SelskabNr = m.SelskabNr and l.EjendomNr = m.EjendomNr and l.LejemaalNr = m.LejemaalNr)
		   left join ejendom e (NOLOCK) on (l.SelskabNr = e.SelskabNr and l.EjendomNr = e.EjendomNr)
		where 1=1
		and  @recordid = l.lejerid
	end
	else

	if (@tabelnavn = 'ANSOGER')
	begin
       select 'Ansoger' as Tabel,  (cast(l.AnsogerSelskabNr as varchar(40)) + '-' + cast(l.AnsogerNr as varchar(40)) ) as Nogle,
     	  @adrInfo + char(13) + char(10) +
		   coalesce(s.AnsogerSelskabNavn,'')
		  as Info
		from  Ansoger l (NOLOCK) 
	   left join AnsogSel s (NOLOCK) on (l.AnsogerSelskabNr = s.AnsogerSelskabNr)
		where 1=1
		and  @recordid = l.AnsogerID	
	end
	else
	begin
	  if (@tabelnavn is not null)
	     select @tabelnavn as Tabel,  null as Nogle, @adrInfo as Info
	end
END";


        public string MakeDelphiconnectionString(string connectionString)
        {
            // Only DelphiConnectionString is updated; Connectionstring and DbConnection stay as
            // they were.
            DelphiConnectionString = ConvertDelphiconnectionString(connectionString);
            return DelphiConnectionString;
        }

        public static string ConvertDelphiconnectionString(string connectionString)
        {
            // For example, "Data Source=srv;Initial Catalog=db;Integrated Security=True" gives
            // server srv, database db and integrated true. That produces the SSPI template with
            // Data Source=srv and Initial Catalog=db.
            string[] s1 = connectionString.Split(';');
            string server = string.Empty;
            string database = string.Empty;
            string username = string.Empty;
            string password = string.Empty;
            bool integrated = false;

            foreach (string val in s1)
            {
                // A segment counts only if it begins exactly with the key name. The value is the
                // text between the first and second '=' in the segment. Keys that are not found
                // stay empty.
                if (val.StartsWith("Initial Catalog")) database = val.Split('=')[1];
                // Only the value true, in any letter case, selects the integrated form.
                if (val.StartsWith("Integrated Security")) integrated = val.Split('=')[1].ToLower().Equals("true");
                if (val.StartsWith("Data Source")) server = val.Split('=')[1];
                if (val.StartsWith("User ID")) username = val.Split('=')[1];
                if (val.StartsWith("Password")) password = val.Split('=')[1];
            }

            if (integrated) return string.Format(DelphiConnectionstringIntegrated, server, database);
            return string.Format(DelphiConnectionstringUserPassword, server, database, username, password);
        }

        #endregion

        public BririZaDatabase(bool useDefaultDrift)
        {
            // With useDefaultDrift false, no connection strings are set, so they must be assigned
            // before DbConnection is used.
            Initializer.RegisterEncoding();
            if (useDefaultDrift) LoadDbId("Drift");
        }
        public BririZaDatabase()
        {
            // LoadDbId registers the encoding itself, so this constructor does not call it
            // directly.
            LoadDbId("Drift");
        }

        public BririZaDatabase(string dbid)
        {
            // Throws if no registry key exists for dbid.
            LoadDbId(dbid);
        }

        public string Server { get; set; }
        public string Database { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool Integrated { get; set; }

        /// <summary>
        /// Builds both connection strings directly from the arguments without touching the
        /// registry. With isIntegrated true, the user name and password are stored in the
        /// properties but left out of both strings.
        /// </summary>
        public BririZaDatabase(string server, string database, string username, string password, bool isIntegrated)
        {
            Initializer.RegisterEncoding();

            this.Server = server;
            this.Database = database;
            this.UserName = username;
            this.Password = password;
            this.Integrated = isIntegrated;

            if (isIntegrated)
            {
                this.DelphiConnectionString = string.Format(DelphiConnectionstringIntegrated, server, database);
                this.Connectionstring = string.Format(ConnectionstringIntegrated, server, database);
            }
            else
            {
                this.DelphiConnectionString = string.Format(DelphiConnectionstringUserPassword, server, database, username, password);
                this.Connectionstring = string.Format(ConnectionstringUserPassword, server, database, username, password);
            }
        }

        /// <summary>
        /// Reads the settings stored under HKCU\Software\Valdafen System Design\&lt;dbid&gt; and
        /// builds both connection strings from them. Throws when the key has no DBSERVER value.
        /// </summary>
        private void LoadDbId(string dbid)
        {
            // Registering the encoding here covers the constructors that reach this method without
            // doing it themselves.
            Initializer.RegisterEncoding();

            // Registry.GetValue returns null only when the key itself is missing. An existing key
            // without DBSERVER gives the empty default, so only an absent key leads to this
            // exception.
            if (!KeyExists(dbid)) throw new Exception($"DbId '{dbid}' findes ikke, prøv at starte BririZa med en anden DbId"); 
            string server = ReadString(dbid, "DBSERVER");
            string database = ReadString(dbid, "DBNAME");
            string username = ReadString(dbid, "DBUSERID");
            // The stored password is decoded before use; an empty or blank value becomes
            // string.Empty.
            string password = ReadDecryptString(dbid, "DBPASSWORD");
            this.Server = server;
            this.Database = database;
            this.UserName = username;
            this.Password = password;

            // Integrated stays at its current value in the other branch, which is false for a
            // newly built object.
            if (IsIntegrated(dbid))
            {
                this.Integrated = true;
                this.DelphiConnectionString = string.Format(DelphiConnectionstringIntegrated, server, database);
                this.Connectionstring = string.Format(ConnectionstringIntegrated, server, database);
            }
            else
            {
                this.DelphiConnectionString = string.Format(DelphiConnectionstringUserPassword, server, database, username, password);
                this.Connectionstring = string.Format(ConnectionstringUserPassword, server, database, username, password);
            }
        }

        /// <summary>
        /// Lists the profile subkeys that have a non-empty DBUSERID value. A profile set up only
        /// for integrated security without a user ID is therefore left out. If the parent key is
        /// missing, an empty list is returned.
        /// </summary>
        public static List<string> LoadDbIds()
        {
            List<string> result = new List<string>();

            RegistryKey rk = Registry.CurrentUser;
            RegistryKey sk1 = rk.OpenSubKey("SOFTWARE\\Valdafen System Design");
            string[] dbIds = sk1?.GetSubKeyNames();

            if (dbIds != null)
            {
                foreach (string dbId in dbIds)
                {
                    string s1 = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Valdafen System Design\\" + dbId)?.GetValue("DBUSERID")?.ToString();
                    if (!string.IsNullOrEmpty(s1))
                    {
                        result.Add(dbId);
                    }
                }
            }

            return result;
        }

        static bool KeyExists(string dbid)
        {
            // True when the key exists, even if it has no DBSERVER value, because a missing value
            // yields "" rather than null.
            return ReadString(dbid, "DBSERVER") != null;
        }

        static bool IsIntegrated(string dbid)
        {
            string s = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Valdafen System Design\" + dbid, "INTEGRATED_SECURITY", "") as string;
            if (string.IsNullOrEmpty(s)) return false;
            // Only the value SSPI, in any letter case, counts as integrated; a missing or
            // non-string value gives false.
            return s.ToLower().Equals("sspi");
        }

        static string ReadString(string dbid, string key)
        {
            // A missing value gives "", a missing key gives null, and a value that is not a string
            // also gives null because of the as cast.
            return Registry.GetValue(@"HKEY_CURRENT_USER\Software\Valdafen System Design\" + dbid, key, "") as string;
        }

        static string ReadDecryptString(string dbid, string key)
        {
            string encryptValue = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Valdafen System Design\" + dbid, key, "") as string;

            if (string.IsNullOrWhiteSpace(encryptValue)) return string.Empty;
            // BririZa4Base64.Decode turns the stored text into the password used in the connection
            // string.
            return BririZa4Base64.Decode(encryptValue);
        }

        [Obsolete("License information is now found in TalroZa")]
        public bool ValidateModuleInfo(string encrypted)
        {
            bool result = false;

            // Open throws if the shared connection is already open. Because it is open during the
            // call, FindServiceDetaljer leaves it open and the finally block below closes it.
            DbConnection.Open();

            try
            {
                // Creation errors are ignored, for example when the function already exists, and
                // the query below still needs the function.
                try
                {
                    var command = new SqlCommand(CreateProcedure, DbConnection);
                    command.ExecuteNonQuery();
                }
                catch { }

                ServiceDetaljer detaljer = FindServiceDetaljer();
                if (detaljer != null)
                {
                    // The encrypted string counts as valid only if it equals the value computed
                    // from Debitor, ServiceNr and ProductKey. If no record is found, the result
                    // stays false.
                    string s1 = KeyValidator.EnCryptString(detaljer.Debitor, detaljer.ServiceNr, ProductKey);
                    result = s1.Equals(encrypted);
                }

                // The function is dropped again so it does not remain in the database after the
                // check.
                var command2 = new SqlCommand(DropProcedure, DbConnection);
                command2.ExecuteNonQuery();


                return result;
            }
            finally
            {
                DbConnection.Close();
            }
        }

        [Obsolete("License information is now found in TalroZa")]
        public ServiceDetaljer FindServiceDetaljer(bool validatesp = false)
        {
            // The method closes the connection only if it opened it, so a caller that had it open
            // keeps it open.
            bool closewhenfinished = DbConnection.State != ConnectionState.Open;
            if (DbConnection.State != ConnectionState.Open) DbConnection.Open();
            try
            {
                // Without validatesp, the query depends on fn_DoReadBytes already existing in the
                // database.
                if (validatesp)
                {
                    try
                    {
                        var command1 = new SqlCommand(CreateProcedure, DbConnection);
                        command1.ExecuteNonQuery();
                    }
                    catch { }
                }

                var command2 = new SqlCommand(Sql, DbConnection);

                using (SqlDataReader dr = command2.ExecuteReader())
                {
                    // Only the first row is read, and a row ends the method right away. With no
                    // row, null is returned.
                    if (dr.Read())
                    {
                        ServiceDetaljer detaljer = new ServiceDetaljer()
                        {
                            Debitor = dr["Debitor"].ToString(),
                            ServiceNr = dr["ServiceNr"].ToString()
                        };
                        return detaljer;
                    }
                }

                if (validatesp)
                {
                    var command3 = new SqlCommand(DropProcedure, DbConnection);
                    command3.ExecuteNonQuery();
                }

            }
            finally
            {
                if (closewhenfinished) DbConnection.Close();
            }
            return null;
        }

        private bool CreateStoredProcedure()
        {
            try
            {
                // Returns false on any failure, for example when the procedure already exists, and
                // never rethrows. The connection must already be open.
                SqlCommand command1 = new SqlCommand(SqlfindBoligKaldInfo, DbConnection);
                command1.ExecuteNonQuery();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static int? GetIntValue(object value)
        {
            try
            {
                // DBNull and values that cannot be converted both give null.
                return Convert.IsDBNull(value) ? (int?) null : Convert.ToInt32(value);
            }
            catch
            {
                return null;
            }
        }

        public static decimal? GetDecimalValue(object value)
        {
            // The en-US culture makes a string such as "12.5" parse as twelve and a half whatever
            // the machine culture. Conversion errors are not caught here.
            var culture = new System.Globalization.CultureInfo("en-US");

            return Convert.IsDBNull(value) ? (decimal?)null : Convert.ToDecimal(value, culture);
        }

        public static DateTime? GetDatetimeValue(object value)
        {
            // Strings are parsed with the current culture, and conversion errors propagate.
            return Convert.IsDBNull(value) ? (DateTime?)null : Convert.ToDateTime(value);
        }

        /// <summary>
        /// The integer is a day number counted as a Delphi date, from 30 December 1899 (day 0).
        /// </summary>
        public static DateTime? GetDatetimeValueFromInt(object value)
        {
            // The fractional part is the time of day. For example, 1.5 is one and a half days
            // after day 0, which is noon on the following day.
            return Convert.IsDBNull(value) ? (DateTime?)null : DateTime.FromOADate(Convert.ToDouble(value));
        }

        /// <summary>
        /// DBNull and any conversion failure both give defaultValue, so a bad value cannot be told
        /// apart from a real value equal to the default.
        /// </summary>
        public static T GetValue<T>(object value, T defaultValue)
        {
            try
            {
                if (Convert.IsDBNull(value)) return defaultValue;
                return (T)Convert.ChangeType(value, typeof(T));
            }
            catch
            {
                return defaultValue;
            }
        }

        public static T GetValue<T>(object value)
        {
            try
            {
                // Same as the overload above, with default(T) in place of a caller-given default.
                if (Convert.IsDBNull(value)) return default(T);
                return (T)Convert.ChangeType(value, typeof(T));
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// With openclose false, the caller must have opened the connection and is left to close
        /// it. The first column of the first row is converted to T. No row, or a failed conversion,
        /// gives default(T).
        /// </summary>
        public static T DoSql<T>(SqlConnection connection, string sql, bool openclose = true)
        {
            T result = default(T);
            using (SqlCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                if (openclose) connection.Open();
                try
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            try
                            {
                                result = (T)Convert.ChangeType(reader[0], typeof(T));
                                return result;
                            }
                            catch { }
                        }
                    }
                }
                finally
                {
                    if (openclose) connection.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Runs a statement that returns no rows; its errors propagate after the connection is
        /// closed when openclose is set.
        /// </summary>
        public static void DoExecute(SqlConnection connection, string sql, bool openclose)
        {
            using (SqlCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                if (openclose) connection.Open();
                try
                {
                    command.ExecuteNonQuery();
                }
                finally
                {
                    if (openclose) connection.Close();
                }
            }
        }

        public static bool Exists(SqlConnection connection, string sql, bool openclose = true)
        {
            using (SqlCommand command = connection.CreateCommand())
            {
                // The sql must be a query that can stand as a subquery; the wrapper returns one
                // row exactly when it yields at least one row.
                command.CommandText = "select 1 where exists (" + sql + ")";
                if (openclose) connection.Open();
                try
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            try
                            {
                                return true;
                            }
                            catch { }
                        }
                    }
                }
                finally
                {
                    if (openclose) connection.Close();
                }
            }
            return false;
        }

        /// <summary>
        /// Every row is passed to readerfunction in order. A row whose function call throws is
        /// skipped without notice, so the list can be shorter than the result set.
        /// </summary>
        public static List<T> GetData<T>(SqlConnection connection, string sql, Func<SqlDataReader, T> readerfunction, bool openclose)
        {
            List<T> result = new List<T>();
            using (SqlCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                if (openclose) connection.Open();
                try
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            try
                            {
                                result.Add(readerfunction(reader));
                            }
                            catch { }
                        }
                    }
                }
                finally
                {
                    if (openclose) connection.Close();
                }
            }
            return result;
        }

        public static List<T> GetData<T>(SqlConnection connection, string sql, Func<SqlDataReader, T> readerfunction, bool openclose, int timeout)
        {
            List<T> result = new List<T>();
            using (SqlCommand command = connection.CreateCommand())
            {
                // CommandTimeout is in seconds and applies to executing the command.
                command.CommandTimeout = timeout;
                command.CommandText = sql;
                if (openclose) connection.Open();
                try
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            try
                            {
                                result.Add(readerfunction(reader));
                            }
                            catch { }
                        }
                    }
                }
                finally
                {
                    if (openclose) connection.Close();
                }
            }
            return result;
        }

        public static async System.Threading.Tasks.Task<List<T>> GetDataAsync<T>(SqlConnection connection, string sql, Func<SqlDataReader, T> readerfunction, bool openclose, int timeout)
        {
            List<T> result = new List<T>();
            using (SqlCommand command = connection.CreateCommand())
            {
                command.CommandText = sql; 
                command.CommandTimeout = timeout;

                if (openclose) connection.Open();
                try
                {
                    // Only opening the reader is awaited; opening the connection and reading the
                    // rows run synchronously.
                    using (SqlDataReader reader = await command.ExecuteReaderAsync())
                    {
                        while (reader.Read())
                        {
                            try
                            {
                                result.Add(readerfunction(reader));
                            }
                            catch { }
                        }
                    }
                }
                finally
                {
                    if (openclose) connection.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Same as the overload above but keeps the command's default timeout.
        /// </summary>
        public static async System.Threading.Tasks.Task<List<T>> GetDataAsync<T>(SqlConnection connection, string sql, Func<SqlDataReader, T> readerfunction, bool openclose)
        {
            List<T> result = new List<T>();
            using (SqlCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                if (openclose) connection.Open();
                try
                {
                    using (SqlDataReader reader = await command.ExecuteReaderAsync())
                    {
                        while (reader.Read())
                        {
                            try
                            {
                                result.Add(readerfunction(reader));
                            }
                            catch { }
                        }
                    }
                }
                finally
                {
                    if (openclose) connection.Close();
                }
            }
            return result;
        }

        public static System.Xml.XmlDocument GetDataAsXml(SqlConnection connection, string sql, bool openclose)
        {
            using (SqlCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                if (openclose) connection.Open();
                try
                {
                    // The adapter runs the sql with its own command on the same connection. The
                    // command created above is not executed. If the connection is closed, Fill
                    // opens and closes it itself.
                    SqlDataAdapter adapter = new SqlDataAdapter(sql, connection);
                    DataSet dataSet = new DataSet();
                    adapter.Fill(dataSet, "SqlData");
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    // GetXml wraps each row in an element named SqlData inside the DataSet's root
                    // element.
                    doc.LoadXml(dataSet.GetXml());
                    return doc;
                }
                finally
                {
                    if (openclose) connection.Close();
                }
            }

        }

        public DataTable GetDataTable(string sql)
        {
            SqlConnection conn = this.DbConnection;

            using (var cmd = new SqlCommand(sql, conn))
            {
                // Open runs before the try, so a failure to open throws instead of returning null.
                // The shared connection must be closed beforehand.
                conn.Open();
                try
                {
                    // 480 seconds, for long-running queries.
                    cmd.CommandTimeout = 480;
                    var reader = cmd.ExecuteReader();
                    var dt = new DataTable();
                    dt.Load(reader);
                    return dt;
                }
                catch (Exception )
                {
                    // Any error while running the query or loading the rows gives null, so callers
                    // must check for it.
                    return null;
                }
                finally
                {
                    conn.Close(); 
                }
            }
        }

        /// <summary>
        /// Returns the number of affected rows reported by ExecuteNonQuery. Errors propagate,
        /// unlike GetDataTable, which returns null.
        /// </summary>
        public int UpdateDB(string sql)
        {
            SqlConnection conn = this.DbConnection;
            using (var cmd = new SqlCommand(sql, conn))
            {
                conn.Open();
                try
                {
                    cmd.CommandTimeout = 480;
                    cmd.CommandType = System.Data.CommandType.Text;
                    int result = cmd.ExecuteNonQuery();
                    return result;
                }
                finally
                {
                    // The shared connection is closed even when ExecuteNonQuery throws.
                    conn.Close();
                }
            }
        }
    }

}
