/*
 * Holds the program, class and name strings of an identifier and implements IFIdentifier.
 */
using BankAfstemning.Extensions;

namespace BankAfstemning.Interface
{
    public class Identifier : IFIdentifier
    {
        public string Program { get; set; }

        public string Klasse { get; set; }

        public string Navn { get; set; }
    }
}
