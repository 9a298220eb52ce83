/*
 * Registered by default: assigns letters to each date unit, such as J for year, M for month, L for
 * the last day and S for the first day of a period, with the de-DE culture and an empty list of
 * extra holidays.
 */
using System.Collections.Generic;

namespace DateFunctionsCore.Languages
{
    public class DeLanguage : ILanguageSetup
    {
        public ILanguageCulture LanguageCulture { get; set; } = new DeLanguageCulture();

        public char Year { get; set; } = 'J';

        public char Day { get; set; } = 'T';

        public char Week { get; set; } = 'W';

        public char Quarter { get; set; } = 'Q';

        public char BankDay { get; set; } = 'B';

        public char WorkDay { get; set; } = 'A';

        public char WeekDay { get; set; } = 'O';

        public char FirstOrFifteenth { get; set; } = 'F';

        public char Ultimo { get; set; } = 'L';

        public char Month { get; set; } = 'M';

        public char Primo { get; set; } = 'S';

        public char Eastern { get; set; } = 'E';

        public List<ExtraHoliday> ExtraHolidays { get; set; } = new List<ExtraHoliday>();
    }
}
