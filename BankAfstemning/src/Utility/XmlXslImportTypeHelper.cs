/*
 * Loads the bank-reconciliation XSLT converter definitions from the DsXsltConverter table into a
 * list when the helper is built, and detects an XML file's format by matching its first lines
 * against detect strings. The static detection methods read XsltHandler.BankXmlXsltFormatList, not
 * the instance list loaded here. IsXmlFileFormat and IsCorrectXmlFileFormat both go through
 * GetXmlFileFormatName and treat an empty name as no match.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using BankAfstemning.Integration;
using BankAfstemning.Models;
using KonvBririZaToolbox.Db;

namespace BankAfstemning.Utility
{
    public class XmlXslImportTypeHelper
    {
        private readonly string _connectionString;

        public List<XmlXslType> XmlXslTyper { get; set; } = new List<XmlXslType>();

        public XmlXslImportTypeHelper(string connectionString)
        {
            _connectionString = connectionString;
            // Loading happens in the constructor; a failed load throws to the caller.
            LoadTyper();
        }

        private void LoadTyper()
        {
            // Clearing first keeps the list to exactly the rows returned by this read.
            XmlXslTyper.Clear();
            var sql = new StringBuilder();
            sql.AppendLine("  Select  Name,[DisplayName], [XsltVersion] ,  DetectString, [Settings]");
            sql.AppendLine("  from DsXsltConverter  (NOLOCK) ");
            // Only converters registered for this program with Type 0 are loaded.
            sql.AppendLine("  where Program   =  " + SqlHelper.ConvertToSqlString("Bankafstemning"));
            sql.AppendLine("  and Type =  0 ");

            try
            {
                using (
                    var con =
                        new SqlConnection(_connectionString))
                {
                    var cmd = BaSqlCommand.GetSqlCommand(sql.ToString(), con);

                    con.Open();
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Column indexes follow the select order, so the Settings column ends
                            // up in XsltString. A NULL column or a version string that
                            // System.Version cannot parse throws, which aborts the whole load.
                            var settings =
                                new XmlXslType
                                {
                                    Name = reader.GetString(0),
                                    DisplayName = reader.GetString(1),
                                    XsltVersion = new System.Version(reader.GetString(2)),
                                    DetectString = reader.GetString(3),
                                    XsltString = reader.GetString(4)
                                };

                            XmlXslTyper.Add(settings);
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        public static bool IsXmlFileFormat(string fileName)
        {
            var name = GetXmlFileFormatName(fileName);

            return !string.IsNullOrWhiteSpace(name);
        }

        public static bool IsCorrectXmlFileFormat(string fileName, string name)
        {
            // Blank inputs return false before any file is opened.
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(name))
            {
                return false;
            }

            var foundName = GetXmlFileFormatName(fileName);

            if (string.IsNullOrWhiteSpace(foundName))
            {
                return false;
            }

            // String.Equals compares ordinally, so the expected name must match the detected
            // name's case exactly.
            return name.Equals(foundName);
        }

        /// <summary>
        /// Returns an empty string when the file is not .xml or no detect string matches.
        /// </summary>
        public static string GetXmlFileFormatName(string fileName)
        {
            // Only xml files
            if (!Path.HasExtension(fileName) ||
                !Path.GetExtension(fileName).Equals(".xml", System.StringComparison.InvariantCultureIgnoreCase))
            {
                return "";
            }

            // The Xml structure is using 1-3 lines for identifing the format.
            var sLine = string.Empty;
            // The extension check has already passed here, so a missing or locked .xml file throws
            // instead of returning an empty name.
            using (var sr = new StreamReader(fileName))
            {
                // Up to three lines are joined with no separator: for example, the lines "<a>" and
                // "<b>" become "<a><b>". A detect string must therefore match this joined text.
                for (var x = 0; x < 3; x++)
                {
                    if (sr.EndOfStream)
                    {
                        break;
                    }

                    var ln = sr.ReadLine();
                    if (ln != null)
                    {
                        sLine += ln;
                    }
                }
            }

            // now check for all formats and see if we identify a specific format.
            foreach (var type in XsltHandler.BankXmlXsltFormatList)
            {
                // The first format in list order whose detect string occurs wins, so list order
                // decides between formats that overlap.
                if (sLine.Contains(type.DetectString))
                {
                    return type.Name;
                }
            }

            return "";
        }
    }
}
