/*
 * Outcome of one Execute call: messages, parsed accounts, file information and the file date. The
 * collections start empty rather than null. FileDate stays null unless a file passes TestFil and
 * is read, and MultipleAccounts is true only with two or more accounts.
 */
using System;
using System.Collections.Generic;
using BankFileParser.Enums;
using BankFileParser.Interfaces;

namespace BankFileParser.Models
{
    public class ReadFileResult : IReadFileResult
    {
        public FileInfoMessages InfoMessages { get; set; } = new FileInfoMessages();

        public List<FileBankAccount> Accounts { get; set; } = new List<FileBankAccount>();

        public FileInformation Information { get; set; } = new FileInformation();
        public bool MultipleAccounts => Accounts.Count > 1;
        public DateTime? FileDate { get; set; }
    }
}
