/*
 * Describes the outcome of reading a bank file: the accounts found, any info messages, file
 * information and an optional file date, with MultipleAccounts exposed as read-only.
 */
using System;
using System.Collections.Generic;
using BankFileParser.Models;

namespace BankFileParser.Interfaces
{
    public interface IReadFileResult
    {
        bool MultipleAccounts { get; }

        FileInfoMessages InfoMessages { get; set; }
        List<FileBankAccount> Accounts { get; set; }
        FileInformation Information { get; set; }
        DateTime? FileDate { get; set; }
    }
}
