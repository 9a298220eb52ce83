/*
 * Exception that only passes its message on to Exception.
 */
using System;

namespace BankFileParser.Extensions
{
    public class FileTypeException : Exception
    {
        public FileTypeException(string s) : base(s)
        {

        }
    }
}
