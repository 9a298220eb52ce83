using System.Collections.Generic;
using BankFileParser.Enums;

namespace BankFileParser.Interfaces
{
    // Interfaceklasse til at fortolke filinstruktions data
    // Tester den filformat der læses fra denne klasse.
    public interface IBankFileType
    {
        /// <summary>
        /// Each format inspects the file's lines and returns its own type, or Ukendt if the lines
        /// do not match, without throwing.
        /// </summary>
        FileBankType TestBankFileType(List<string> fileData, string fileName = "");
    }
}
