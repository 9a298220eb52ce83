/*
 * Data holder with five string fields, a decimal Saldo and a Stream FileContent; it has no logic
 * and sets no defaults.
 */
using System.IO;
using BankFileParser.Interfaces;

namespace BankFileParser.Models
{
    public class FileInformation : IFileInformation
    {
        public string BankKontoNr { get; set; }

        public string BankRegNr { get; set; }

        public string Filnavn { get; set; }

        public string KtoPstLbNr { get; set; }

        public string Leverancenr { get; set; }

        public decimal Saldo { get; set; }
        public Stream FileContent { get; set; }
    }
}
