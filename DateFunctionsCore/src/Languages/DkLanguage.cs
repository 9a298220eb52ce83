/*
 * Supplies the Danish setup: a da-DK culture, one single-letter code per date unit or rule, and
 * one extra-holiday entry whose date string is written in these same letters.
 */
using System.Collections.Generic;
using System.Globalization;

namespace DateFunctionsCore.Languages
{
    public class DkLanguage : ILanguageSetup
    {
        public ILanguageCulture LanguageCulture { get; set; } =  new DkLanguageCulture();

        
        /// <summary>
        /// A non-ASCII letter, so input text containing it must keep its Unicode encoding intact.
        /// </summary>
        public char Year { get; set; } = 'Å';

        public char Day { get; set; } = 'D';

        public char Week { get; set; } = 'U';

        public char Quarter { get; set; } = 'K';

        public char BankDay { get; set; } = 'B';

        public char WorkDay { get; set; } = 'A';

        public char WeekDay { get; set; } = 'H';

        public char FirstOrFifteenth { get; set; } = 'F';

        public char Ultimo { get; set; } = 'L';

        public char Month { get; set; } ='M';

        public char Primo { get; set; } = 'P';

        public char Eastern { get; set; } = 'E';

        public List<ExtraHoliday> ExtraHolidays { get; set; } = new List<ExtraHoliday>
        {
            new ExtraHoliday
            {
                // E is this class's Eastern code and D its Day code, so changing either letter
                // means changing this string too.
                DateStr = "+E+26D",
                StartYear = 2024,
                Removed = true
            }
        };
    }

    public class DkLanguageCulture : ILanguageCulture
    {
        /// <summary>
        /// GetCultureInfo returns a cached, read-only culture instance.
        /// </summary>
        public CultureInfo Language { get; set; } = CultureInfo.GetCultureInfo("da-DK");
        
        /// <summary>
        /// Left null unless set by the caller.
        /// </summary>
        public string SubCulture { get; set; }
    }
}
