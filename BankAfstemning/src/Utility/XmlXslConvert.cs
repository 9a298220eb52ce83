/*
 * Transforms an XML file with a named XSLT stylesheet. The stylesheet text is cached in the
 * DsXsltConverter table under program "Bankafstemning" and the stylesheet's name. The cache is
 * refreshed when its version differs from XsltHandler's or its text is empty: the text is
 * downloaded from the link SystemData gives and written back. Failures end in empty strings or
 * default values instead of exceptions.
 */
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System;
using BankAfstemning.Integration;
using BankAfstemning.Models;
using KonvBririZaToolbox.Db;

namespace BankAfstemning.Utility
{
    public class XmlXslConvert
    {
        private readonly string _connectionString;

        public XmlXslConvert(string connectionString)
        {
            _connectionString = connectionString;

        }
        /// <summary>
        /// xml is passed to XmlDocument.Load as a file path or URI. Any failure, including an
        /// unavailable stylesheet, returns "".
        /// </summary>
        public string ConvertXmlToXsl(string xml, string xslName){
            try
            {
                var xmlXslType = EnsureXsltString(xslName);
                var xmlDocument = new XmlDocument();
                xmlDocument.Load(xml);
                
                // Null means the stylesheet text could not be loaded, for example when it is empty
                // because nothing was downloaded.
                var compiledTransform = GetXslt(xmlXslType);
                if(compiledTransform == null)
                {
                    return "";
                }

                var sw = new StringWriter();
                var xmla = XmlWriter.Create(sw, compiledTransform.OutputSettings);
                compiledTransform.Transform(xmlDocument, null, xmla);
                // A StringWriter reports UTF-16, so the writer declares utf-16. This Replace
                // rewrites only that exact declaration to utf-8.
                return sw.ToString().Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", "<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            }
            catch (Exception)
            {
            }

            return "";
        }

        /// <summary>
        /// Any load or parse error gives null.
        /// </summary>
        private XslCompiledTransform GetXslt(XmlXslType xmlXslType)
        {
            try{
             var transform = new XslCompiledTransform();
                using (var stringReader = new StringReader(xmlXslType.XsltString))
                using (var reader = XmlReader.Create(stringReader))
                {
                    transform.Load(reader);
                } return transform;
            }catch{
            }
            return null;
        }

        private XmlXslType EnsureXsltString(string xslName)
        {
            var xmlXslType = XsltHandler.GetByName(xslName);
            var dbType = GetXsltFromDb(xslName);

            if(dbType.XsltVersion != xmlXslType.XsltVersion){
               dbType.XsltVersion = xmlXslType.XsltVersion;
                dbType.DetectString = xmlXslType.DetectString;
                dbType.DisplayName = xmlXslType.DisplayName;
                dbType.Name = xmlXslType.Name;
                dbType.XsltString = "";
            }

            if(string.IsNullOrWhiteSpace(dbType.XsltString))
            {
                var downloadLink = SystemData.Instance.GetXsltDownloadLink(xslName);
                // With no link, the empty text is returned as is, and GetXslt then fails to load
                // it.
                if(string.IsNullOrWhiteSpace(downloadLink))
                {
                    return dbType;
                }

                dbType.XsltString = DownloadHelper.DownloadFileContent(downloadLink);
                if(string.IsNullOrWhiteSpace(dbType.XsltString))
                {
                    return dbType;
                }

                // Stored only after a non-empty download. A failed save is swallowed, so the next
                // call downloads again.
                InsertOrUpdateXsltToDb(dbType);
            }

            return dbType;
        }

        /// <summary>
        /// Updates the row matching Program and Name if one exists, and otherwise inserts it. The
        /// Settings column holds the stylesheet text.
        /// </summary>
        private void InsertOrUpdateXsltToDb(XmlXslType xmlXslType){
            var sb = new StringBuilder();
            sb.AppendLine("if exists (select * from DsXsltConverter (NOLOCK) where Program = @Program and Name = @Name)");
            sb.AppendLine("begin");
            sb.AppendLine("  Update DsXsltConverter");
            sb.AppendLine("  Set   ");
            sb.AppendLine("  DisplayName = @DisplayName, ");
            sb.AppendLine("  Settings = @Settings,");
            sb.AppendLine("  DetectString = @DetectString, ");
            sb.AppendLine("  XsltVersion = @XsltVersion");
            sb.AppendLine("  where Program = @Program and Name = @Name");
            sb.AppendLine("end");
            sb.AppendLine("else");
            sb.AppendLine("begin");
            sb.AppendLine(" insert into DsXsltConverter  ");
            sb.AppendLine("(Program, Name, DisplayName, Settings, DetectString, XsltVersion)");
            sb.AppendLine("Values(@Program, @Name,@DisplayName, @Settings, @DetectString, @XsltVersion)");
            sb.AppendLine("end;"); 
            try
            {                 
                using (var sqlConnection = new SqlConnection(_connectionString))
                {
                    var sqlCommand = BaSqlCommand.GetSqlCommand(sb.ToString(), sqlConnection);
                    sqlCommand.Parameters.AddWithValue("@Program", "Bankafstemning");
                    sqlCommand.Parameters.AddWithValue("@Name", xmlXslType.Name);
                    sqlCommand.Parameters.AddWithValue("@DisplayName", xmlXslType.DisplayName);
                    // The text is stored without its leading XML declaration.
                    sqlCommand.Parameters.AddWithValue("@Settings", RemoveIllegalEncoding(xmlXslType.XsltString));
                    sqlCommand.Parameters.AddWithValue("@DetectString", xmlXslType.DetectString);
                    sqlCommand.Parameters.AddWithValue("@XsltVersion", xmlXslType.XsltVersion.ToString());
                    sqlConnection.Open();
                    sqlCommand.ExecuteNonQuery();
                }
            }catch{
            }
        }

        /// <summary>
        /// Example: "&lt;?xml version=\"1.0\"?&gt;\n&lt;xsl:stylesheet ...&gt;" becomes
        /// "&lt;xsl:stylesheet ...&gt;". Text that does not start with "&lt;?xml", or has no
        /// closing "?&gt;", is returned unchanged.
        /// </summary>
        private string RemoveIllegalEncoding(string xsltString)
        {
            if (string.IsNullOrWhiteSpace(xsltString) || !xsltString.StartsWith("<?xml")) return xsltString;
            var index = xsltString.IndexOf("?>", StringComparison.Ordinal);
            if (index < 0) return xsltString;
            return xsltString.Substring(index + 2).TrimStart();
        }

        /// <summary>
        /// When no row exists or the query fails, the result is a fresh XmlXslType with Name unset.
        /// </summary>
        private XmlXslType GetXsltFromDb(string xslName)
        {
            var returnXmlType = new XmlXslType();
            var sb = new StringBuilder();
            sb.AppendLine("  Select Settings, DetectString, XsltVersion, DisplayName");
            sb.AppendLine("  from DsXsltConverter  (NOLOCK) ");
            sb.AppendLine("  where Program   =  @Program");
            sb.AppendLine("  and Name  =  @Name");
            try
            {                 
                using (var sqlConnection = new SqlConnection(_connectionString))
                {
                    var sqlCommand = BaSqlCommand.GetSqlCommand(sb.ToString(), sqlConnection);
                    sqlCommand.Parameters.AddWithValue("@Program", "Bankafstemning");
                    sqlCommand.Parameters.AddWithValue("@Name", (object)xslName ?? DBNull.Value);
                    sqlConnection.Open();
                    using (var reader = sqlCommand.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            returnXmlType.Name =  xslName;
                            returnXmlType.XsltString = reader.IsDBNull(0) ? "" : reader.GetString(0);
                            returnXmlType.DetectString = reader.IsDBNull(1) ? "" : reader.GetString(1);
                            // A null version column reads as 0.0.0.0. A malformed one throws into
                            // the catch, leaving the fields assigned before it filled and the rest
                            // at their defaults.
                            returnXmlType.XsltVersion = new Version(reader.IsDBNull(2) ? "0.0.0.0" : reader.GetString(2));
                            returnXmlType.DisplayName = reader.IsDBNull(3) ? "" : reader.GetString(3);
                        }
                    }
                }
            }
            catch
            {
            }
            return returnXmlType;
        }
    }
}
