using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

using ExcelDataReader;

using static BankFileParser.Enums.FileBankType;
using static BankFileParser.Extensions.ExtensionMethods;

namespace BankFileParser.BankFileFormats
{
    /// <summary>
    /// 
    /// </summary>
    /// <seealso cref="BankFileParser.BankFileFormats.BankFile" />
    public class DanskeBankXlsxFil : BankFile, Interfaces.IBankFileType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DanskeBankXlsxFil"/> class.
        /// </summary>
        public DanskeBankXlsxFil()
        {
            SortOrder = Sort.Reversed;
        }

        /// <summary>
        /// Gets the caption.
        /// </summary>
        /// <returns></returns>
        public override string GetCaption()
        {
            return "Danske Bank, Konti fra andre banker";
        }

        /// <summary>
        /// Tests the fil.
        /// </summary>
        /// <returns></returns>
        public override bool TestFil()
        {
            var result = base.TestFil();
            var headerId = string.Empty;

            // The upload stream is rewound and copied so the reader works on its own copy; the
            // same stream is read again in HentFilIndhold.
            FilInformation.FileContent.Position = 0;
            var filedata = new MemoryStream();

            FilInformation.FileContent.CopyTo(filedata);
            filedata.Position = 0;

            using (var reader = ExcelReaderFactory.CreateReader(filedata))
            {
                if (reader.Read())
                {
                    headerId = reader.GetString(0);
                }
            }

            // The first cell of the first row must be "Dato". If the sheet is empty, headerId
            // stays empty and the check throws.
            if (!headerId.Equals("Dato")) { throw new Extensions.FileTypeException("Ikke Danske Bank, Konti fra andre banker format"); ; }
            return result;
        }

        /// <summary>
        /// Virtuals the indlaes fil.
        /// </summary>
        /// <param name="result">The result.</param>
        public override void IndlaesFil(Models.ReadFileResult result)
        {
            // The text lines are built from the sheet before the base class maps them, since the
            // lazy loader in FilIndhold cannot read Excel files.
            HentFilIndhold();
            base.IndlaesFil(result);
        }

        /// <summary>
        /// Hentes the fil indhold.
        /// </summary>
        public void HentFilIndhold()
        {
            // The list is cleared first, so reading the file twice does not add the lines twice.
            _fileContents.Clear();

            FilInformation.FileContent.Position = 0;
            var filedata = new MemoryStream();

            FilInformation.FileContent.CopyTo(filedata);
            filedata.Position = 0;

            using (var reader =  ExcelReaderFactory.CreateReader(filedata))
            {
                // Walks every worksheet; a header row with "Dato" in its first cell is skipped on
                // each sheet.
                do
                {
                    while (reader.Read())
                    {
                        string headerId = string.Empty;
                        try
                        {
                            // A cell that is not text makes GetString throw; the id is then
                            // taken from the cell value and the row is still read.
                            headerId = reader.GetString(0);
                        }
                        catch
                        {
                            headerId = CellText(reader, 0);
                        }

                        if (headerId.Equals("Dato")) { continue; }

                        // Each row becomes one '|' separated line, so Map can read it the same way
                        // as a line from a text file.
                        ReadRecord(headerId, reader);
                    }
                } while (reader.NextResult());
            }
        }

        /// <summary>
        /// Reads the record.
        /// </summary>
        /// <param name="headerId">The header identifier.</param>
        /// <param name="reader">The reader.</param>
        private void ReadRecord(string headerId, IDataRecord reader)
        {
            // Generere string af en line, så metoden der læser kan gøre det samme
            var data = new StringBuilder(headerId);
            // Columns 1 to 9 follow the first cell. Columns 7 and 8 are always read as numbers;
            // any other cell that throws with a message mentioning "Double" is read as a number
            // too.
            for (var i = 1; i <= 9; i++)
            {
                switch (i)
                {
                    case 7:
                    case 8:
                        // Konvert til double
                        data.Append($"|{reader.GetDouble(i)}");
                        break;
                    default:
                        try
                        {
                            // A failure whose message does not mention "Double" appends the
                            // cell value as text, so every field keeps its index.
                            data.Append("|" + reader.GetString(i));
                        }
                        catch (Exception exception)
                        {
                            // Er det cifret, konverter til double
                            if (exception.Message.Contains("Double")) { data.Append($"|{reader.GetDouble(i)}"); }
                            else { data.Append("|" + CellText(reader, i)); }
                        }
                        break;
                }
            }
            _fileContents.Add(data.ToString());
        }

        private static string CellText(IDataRecord reader, int i)
        {
            var value = reader.GetValue(i);
            return value is DateTime date ? date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) : Convert.ToString(value);
        }

        /// <summary>
        /// Convert til transaction line.
        /// </summary>
        /// <param name="linje"></param>
        public override bool Map(string linje, Models.TransactionLine trans, int linjeNo)
        {
            // Hent selve indholdet
            var arrayData = linje.SafeSplitToArray('|');
            // arrayData[1] is checked against "Dato" to skip a header line; the line must have at
            // least nine fields, or the indexes below throw.
            if (!arrayData[1].Equals("Dato"))
            {
                trans.BankRegNr   = BankRegNotAssigned + "_" + ProviderIdDanskeBankErhverv;
                trans.BankkontoNr = arrayData[3];
                trans.Valutakode  = "DKK";
                // Dates are expected as yyyy-MM-dd text; index 0 holds the first cell of the row.
                trans.BogfDato    = arrayData[0].ToDateTime("yyyy-MM-dd");
                trans.ValorDato   = arrayData[0].ToDateTime("yyyy-MM-dd");
                trans.Tekst       = arrayData[4];
                var result        = arrayData[7].ToDecimal();
                trans.Belob       = result;
                trans.EkstraTekst = arrayData[5];
                trans.Saldo      = arrayData[8].ToDecimal();
                return true;
            }
            return false;
        }

        public Enums.FileBankType TestBankFileType(List<string> fileData, string fileName)
        {
            // Only files ending in .xlsx, in any letter case, are opened; the file's first cell
            // must then be "Dato".
            if (!Path.HasExtension(fileName) || !Path.GetExtension(fileName).Equals(".xlsx", StringComparison.InvariantCultureIgnoreCase)) { return Ukendt; }
            string headerId = string.Empty;
            if (fileName == null) { return Ukendt; }
            // Hent selve indholdet
            using (var stream = File.Open(fileName, FileMode.Open, FileAccess.Read))
            using (var reader = ExcelReaderFactory.CreateReader(stream))
            {
                if (reader.Read())
                {
                    headerId = reader.GetString(0);
                }
            }
            if(!headerId.Equals("Dato")) { return Ukendt; }
            return Enums.FileBankType.DanskeBankXlsxFil;
        }
    } // class DanskeBankXlsxFil
} // namespace BankFileParser.BankFileFormats
