/*
 * Supplies the US setup: an en-US culture, one single-letter code per date unit or rule, and no
 * extra holidays.
 */
using System.Collections.Generic;
using System.Globalization;

namespace DateFunctionsCore.Languages
{
    public class UsLanguage : ILanguageSetup
    {
        public ILanguageCulture LanguageCulture { get ; set; } = new UsLanguageCulture();
        
        
        public char Year { get ; set; } = 'Y';

        public char Day { get ; set; } = 'D';

        public char Week { get ; set; } = 'W';

        public char Quarter { get; set; } =  'Q';

        public char BankDay { get ; set; } = 'B';

        public char WorkDay { get ; set; } = 'A';

        /// <summary>
        /// O is used here, where the Danish setup uses H.
        /// </summary>
        public char WeekDay { get ; set; } = 'O';

        public char FirstOrFifteenth { get; set; } =  'F';

        /// <summary>
        /// U means Ultimo here but Week in the Danish setup, so a letter's meaning depends on which
        /// setup is active.
        /// </summary>
        public char Ultimo { get; set; } =  'U';

        public char Month { get; set; } =  'M';

        public char Primo { get ; set; } =  'P';

        public char Eastern { get ; set; } =  'E';

        /// <summary>
        /// Starts empty, unlike the Danish setup.
        /// </summary>
        public List<ExtraHoliday> ExtraHolidays { get ; set; } =  new List<ExtraHoliday>();
    }

    public class UsLanguageCulture : ILanguageCulture
    {
        public CultureInfo Language { get; set; } = CultureInfo.GetCultureInfo("en-US");
        
        /// <summary>
        /// Left null unless set by the caller.
        /// </summary>
        public string SubCulture { get; set; }
    }
}
