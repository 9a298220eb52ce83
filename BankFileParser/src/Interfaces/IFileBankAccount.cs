/*
 * Describes one bank account read from a file: its identifiers, the postings parsed for it and the
 * file format they came from.
 */
using System.Collections.Generic;
using BankFileParser.Models;
using BankFileParser.Enums;

namespace BankFileParser.Interfaces
{
    public interface IFileBankAccount
    {
        string ExternalId { get; set; }
        string BankCode { get; set; }
        string AccountNumber { get; set; }
        List<TransactionLine> Poster { get; set; }
        FileBankType ImportType { get; set; }
    }
}
