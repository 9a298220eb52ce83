/*
 * Wraps a stored SQL Server connection string for derived classes. Each query helper creates a new
 * SqlConnection through GetConnection, hands it to the matching static BririZaDatabase method with
 * true as the last argument, and disposes it when that call returns, so no connection is kept
 * between calls. The XML helpers build DataSets without touching the database, and the value
 * helpers forward straight to BririZaDatabase.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Threading.Tasks;
using System.Xml;

namespace KonvBririZaToolbox.Db
{
    public class DbAware
    {
        public readonly string ConnectionString;

        /// <summary>
        /// With integrated set, user and psw are ignored and Integrated Security=True is used;
        /// otherwise they go into User ID and Password. Both forms set Persist Security Info=False.
        /// </summary>
        public DbAware(string server, string database, string user, string psw, bool integrated = false)
        {
            ConnectionString = integrated
                ? $"Persist Security Info=False;Integrated Security=True;Initial Catalog={database};Data Source={server}"
                : $"Persist Security Info=False;User ID={user};Password={psw};Initial Catalog={database};Data Source={server}";
        }

        public DbAware(string connectionString)
        {
            ConnectionString = connectionString;
        }

        /// <summary>
        /// Returns a new, unopened connection on each call; the caller owns it and must dispose it,
        /// as the helpers below do with using.
        /// </summary>
        protected SqlConnection GetConnection()
        {
            return new SqlConnection(ConnectionString);
        }

        /// <summary>
        /// The connection is disposed right after BririZaDatabase.DoSql returns, so the returned T
        /// must not rely on the connection staying open.
        /// </summary>
        protected T DoSql<T>(string sql)
        {
            T retval;
            using (SqlConnection connection = GetConnection())
            {
                retval = BririZaDatabase.DoSql<T>(connection, sql, true);
            }
            return retval;
        }

        protected List<T> GetData<T>(string sql, Func<SqlDataReader, T> readerfunction)
        {
            List<T> retval;
            using (SqlConnection connection = GetConnection())
            {
                retval = BririZaDatabase.GetData<T>(connection, sql, readerfunction, true);
            }
            return retval;
        }

        protected async Task<List<T>> GetDataAsync<T>(string sql, Func<SqlDataReader, T> readerfunction)
        {
            List<T> result;
            // The awaited call finishes before the using block ends, so the connection stays alive
            // for the whole asynchronous read.
            using (SqlConnection connection = GetConnection())
            {
                result = await BririZaDatabase.GetDataAsync<T>(connection, sql, readerfunction, true);
            }
            return result;
        }

        protected XmlDocument GetDataAsXml(string sql)
        {
            XmlDocument retval;
            using (SqlConnection connection = GetConnection())
            {
                retval = BririZaDatabase.GetDataAsXml(connection, sql, true);
            }
            return retval;
        }

        protected DataSet GetDataSetFromXml(string xmlString)
        {
            DataSet ds = new DataSet();
            ds.ReadXml(new StringReader(xmlString));
            return ds;
        }

        /// <summary>
        /// A missing file gives null rather than an exception. XmlResolver is null so external
        /// resources referenced by the file are not fetched; the loaded document is then re-read
        /// into the DataSet from its OuterXml.
        /// </summary>
        protected DataSet GetDataSetFromXmlFile(string fileName)
        {
            if (!File.Exists(fileName)) return null;

            DataSet ds = new DataSet();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(fileName);
            ds.ReadXml(new StringReader(xmlDoc.OuterXml));
            return ds;
        }

        protected int? GetIntValue(object value)
        {
            return BririZaDatabase.GetIntValue(value);
        }

        protected decimal? GetDecimalValue(object value)
        {
            return BririZaDatabase.GetDecimalValue(value);
        }

        protected DateTime? GetDatetimeValue(object value)
        {
            return BririZaDatabase.GetDatetimeValue(value);
        }

        protected DateTime? GetDatetimeValueFromInt(object value)
        {
            return BririZaDatabase.GetDatetimeValueFromInt(value);
        }

        /// <summary>
        /// DBNull or a value that cannot be converted gives defaultValue.
        /// </summary>
        protected T GetValue<T>(object value, T defaultValue)
        {
            return BririZaDatabase.GetValue<T>(value, defaultValue);
        }

        protected T GetValue<T>(object value)
        {
            return BririZaDatabase.GetValue<T>(value);
        }
    }
}
