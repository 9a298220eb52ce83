using System.Collections.Generic;

// ReSharper disable InconsistentNaming

namespace DateFunctionsCore
{
    /// <summary>
    /// Every letter below is read from this setup rather than fixed, so one parser can serve
    /// several languages.
    /// </summary>
    public interface ILanguageSetup
    {
        // ReSharper disable once InconsistentNaming
        ILanguageCulture LanguageCulture { get; set; }
        // YEARS
        char Year { get; set; }  // Year

        // DAYS
        char Day { get; set; } // Day

        // WEEKS
        char Week { get; set; } // Week

        // QUARTERS
        char Quarter { get; set; } // Quarter

        // BANKDAYS
        char BankDay { get; set; } // Bank Day

        // WORKDAYS
        char WorkDay { get; set; } // Work day

        // WEEKDAYS
        char WeekDay { get; set; }  // Week day

        // FIRST/FIFTEENTH
        char FirstOrFifteenth { get; set; }  // First or fifteenth

        // ULTIMO
        char Ultimo { get; set; }  // Ultimo

        // MONTH
        char Month { get; set; } // Month

        // PRIMO
        char Primo { get; set; }  // Primo

        // EAST
        char Eastern { get; set; } // Eastern
        
        /// <summary>
        /// Extra holiday rules are written in the same date expression syntax the letters define.
        /// </summary>
        List<ExtraHoliday> ExtraHolidays { get; set; }
    }
}
