/*
 * Supplies fixed punctuation characters for the language-independent formula form. A formula is
 * translated by swapping each language character for the character at the same position here.
 * LanguageCulture and ExtraHolidays stay unset, since only the characters are used.
 */
using System.Collections.Generic;

namespace DateFunctionsCore
{
    public class IndependentLanguage : ILanguageSetup
    {
        public ILanguageCulture LanguageCulture { get; set; }
        public List<ExtraHoliday> ExtraHolidays { get; set; }

        public char Year { get; set; } = '"';

        public char Day { get; set; } = '#';

        public char Week { get; set; } = '¤';

        public char Quarter { get; set; } = '%';

        public char BankDay { get; set; } = '&';

        public char WorkDay { get; set; } = '/';

        public char WeekDay { get; set; } = '(';

        public char FirstOrFifteenth { get; set; } = ')';

        public char Ultimo { get; set; } = '=';

        public char Month { get; set; } = '?';

        public char Eastern { get; set; } = '*';

        public char Primo { get; set; } = ';';
    }
}
