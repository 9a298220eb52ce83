/*
 * Reads an Excel workbook of postings into pipe-separated text lines and maps those lines to
 * transactions. TestFil and TestBankFileType recognise the format by the first cell of the first
 * row, which must be "Bogføringsdato". IndlaesFil first has HentFilIndhold walk every sheet, skip
 * each sheet's header row and turn the remaining rows into lines through ReadRecord. It then hands
 * over to the base load. Each line starts with a '|', so in Map a column's value sits at split
 * index column plus one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BankFileParser.Enums;
using BankFileParser.Extensions;
using BankFileParser.Interfaces;
using BankFileParser.Models;
using ExcelDataReader;
using System.IO;
using System.Text;

namespace BankFileParser.BankFileFormats
{
    public class DynamicsCrmFil : BankFile, IBankFileType
    {
        public DynamicsCrmFil()
        {
            SortOrder = Sort.Reversed;
        }

        public override string GetCaption()
        {
            return "Dynamics Crm";
        }

        public override bool TestFil()
        {
            var result = base.TestFil();

            var header = "";

            // The stream may already have been read, so it is rewound before being copied, and
            // ExcelDataReader then reads from the in-memory copy.
            FilInformation.FileContent.Position = 0;

            var ms = new MemoryStream();
            FilInformation.FileContent.CopyTo(ms);
            ms.Position = 0;

            using (var reader = ExcelReaderFactory.CreateReader(ms))
            {
                // An empty workbook leaves header empty, so the check below throws
                // FileTypeException.
                if (reader.Read()) header = reader.GetString(0);
            }

            if (!header.Equals("Bogføringsdato"))
                throw new FileTypeException("Ikke Dynamics Crm format");

            return result;
        }

        public override void IndlaesFil(ReadFileResult result)
        {
            // The rows must be in _fileContents before the base load runs.
            HentFilIndhold();
            base.IndlaesFil(result);
        }

        public void HentFilIndhold()
        {
            // Cleared first so a repeated load does not keep lines from an earlier read.
            _fileContents.Clear();
            FilInformation.FileContent.Position = 0;
            var ms = new MemoryStream();
            FilInformation.FileContent.CopyTo(ms);
            ms.Position = 0;
            var header = string.Empty;

            using (var reader = ExcelReaderFactory.CreateReader(ms))
            {
                // The outer loop visits each sheet in turn; NextResult moves to the next one and
                // ends the loop after the last.
                while (true)
                {
                    header = string.Empty;
                    while (reader.Read())
                    {
                        // header is cleared for each sheet, so each sheet's own header row is
                        // taken as the header and not passed to ReadRecord.
                        if (string.IsNullOrWhiteSpace(header))
                        {
                            try
                            {
                                // If the first cell is not text, GetString throws and header stays
                                // empty, so the next row is tried as the header instead.
                                header = reader.GetString(0);
                            }
                            catch
                            {
                                // ignore
                            }
                        }
                        else
                        {
                            ReadRecord(reader);
                        }
                    }
                    if (!reader.NextResult()) break;
                }
            }
        }

        /// <summary>
        /// Builds one line from columns 0 to 23, each prefixed by '|', so column n becomes field n
        /// + 1 when Map splits the line. Columns 0 and 8 are read as dates, 5, 9, 14 and 15 as
        /// numbers, and the rest as text.
        /// </summary>
        private void ReadRecord(IDataRecord reader)
        {
            var sb = new StringBuilder();
            for (var i = 0; i <= 23; i++)
            {
                // datotyper
                if (i == 0 || i == 8)
                {
                    // Dates use a fixed invariant pattern with a 24-hour clock, so Map can parse
                    // them back with the same pattern.
                    sb.Append("|" + reader.GetDateTime(i).ToString("dd-MM-yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
                    continue;
                }

                // double typer
                if (i == 5 || i == 9 || (i >= 14 && i <= 15 ))
                {
                    // Numbers are formatted with the current culture, unlike the dates.
                    sb.Append($"|{reader.GetDouble(i)}");
                    continue;
                }

                // string typer
                try
                {
                    sb.Append("|" + reader.GetString(i));
                }
                catch (Exception e)
                {
                    // When a text column holds a number, it is written as a number. Any other
                    // value is written as its text, so every later field keeps its place.
                    if (e.Message.Contains("Double"))
                        sb.Append($"|{reader.GetDouble(i)}");
                    else
                        sb.Append($"|{reader.GetValue(i)}");
                }
            }

            _fileContents.Add(sb.ToString());
        }

        public override bool Map(string linje, TransactionLine trans, int linjeNo)
        {
            var felter = linje.SafeSplitToArray('|');

            if (!felter[0].Equals("Bogføringsdato"))
            {

                // The format string uses "HH", a 24-hour clock, so the text written from
                // GetDateTime must fit it.
                trans.BogfDato = felter[1].ToDateTime("dd-MM-yyyy HH:mm:ss");
                trans.BankRegNr = "BRNV_DK_DynamicCrm";
                trans.ValorDato = trans.BogfDato;
                // Fields are the column index plus one: field 5 is text column 4, field 6 is
                // numeric column 5, field 2 is column 1, field 10 is numeric column 9 and field 15
                // is numeric column 14.
                trans.Tekst = felter[5];
                var belob = felter[6].ToDecimal(1);
                trans.Belob = belob;
                trans.Type = felter[2];
                trans.KtoPstLbNr = felter[10];
                trans.Saldo = felter[15].ToDecimal();

                return true;
            }

            return false;
        }

        #region IBankFileType Members

        public FileBankType TestBankFileType(List<string> fileData, string fileName)
        {
            // Only a file with an .xlsx extension is opened; any other extension is reported as
            // unknown without reading the file.
            if (!Path.HasExtension(fileName) || !Path.GetExtension(fileName).Equals(".xlsx", StringComparison.InvariantCultureIgnoreCase))
                return FileBankType.Ukendt;
            var header = string.Empty;
            if (fileName == null) return FileBankType.Ukendt;
            using (var stream = File.Open(fileName, FileMode.Open, FileAccess.Read))
            {
                using (var reader = ExcelReaderFactory.CreateReader(stream))
                {
                    // Only the first cell of the first row is read from the file on disk.
                    if (reader.Read()) header = reader.GetString(0);
                }
            }

            return !header.Equals("Bogføringsdato") ? FileBankType.Ukendt : FileBankType.DynamicsCrmFil;
        }

        #endregion
    }
}
