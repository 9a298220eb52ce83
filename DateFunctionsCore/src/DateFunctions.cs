/*
 * Evaluates date formulas and holiday and bank-day calendars for one selected language at a time.
 * Registered ILanguageSetup entries, three by default, supply the characters that name units such
 * as year, month or bank day. A formula can be stored in a language-independent form prefixed
 * "@V1" and turned back into the current language's characters. RelativeDate splits a formula into
 * signed terms and applies each to a start date, and ValidateDateCommand and ValidateDateStr turn
 * user input into a date either as such a formula or as a plain date. Holiday checks combine the
 * DateTimeExtensions calendar for the current culture with the language's ExtraHolidays, whose
 * DateStr formulas go back through RelativeDate under a per-thread flag.
 */
using DateTimeExtensions;
using DateTimeExtensions.WorkingDays;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DateFunctionsCore
{
    public class DateFunctions
    {
        /// <summary>
        /// Registered setups. AddLanguage keeps at most one per culture name and sub-culture,
        /// compared case-insensitively, with a null sub-culture equal to an empty one. Every
        /// SetLanguage overload searches this list.
        /// </summary>
        private readonly List<ILanguageSetup> _languages = new List<ILanguageSetup>();
        /// <summary>
        /// The current setup. Every assignment takes the instance found in _languages, and each
        /// constructor sets it through SetLanguage.
        /// </summary>
        private ILanguageSetup _language;
        /// <summary>
        /// Supplies only the target characters for the language-independent form.
        /// </summary>
        private readonly IndependentLanguage _independentLanguage = new IndependentLanguage();
        /// <summary>
        /// Today's date as it was when the instance was created. A long-lived instance keeps using
        /// that day as the start of a workday command, while ThisDate and DateTime.Today move on.
        /// </summary>
        private readonly DateTime _workingDate = DateTime.Today;
        /// <summary>
        /// Selects the Julian branch of GetEastern, which RelativeDate's Easter unit also uses.
        /// </summary>
        public bool JulianMode { get; set; } = false;

        public ILanguageCulture CurrentCulture
        {
            get => _language.LanguageCulture;
            // Setting looks up the registered setup with the same culture and sub-culture. A
            // culture that isn't registered throws ArgumentException.
            set => SetLanguage(value);
        }

        public DateFunctions(CultureInfo cultureInfo)
        {
            AddDefaultLanguages();
            SetLanguage(cultureInfo);
        }
        /// <summary>
        /// subCultureInfo chooses between setups registered for the same culture. If nothing
        /// matches, it throws.
        /// </summary>
        public DateFunctions(CultureInfo cultureInfo, string subCultureInfo)
        {
            AddDefaultLanguages();
            SetLanguage(cultureInfo, subCultureInfo);
        }

        public DateFunctions()
        {
            AddDefaultLanguages();
#pragma warning disable CA1305 // Angiv IFormatProvider
            // Construction throws unless one registered setup has culture da-DK and no
            // sub-culture.
            SetLanguage(CultureInfo.GetCultureInfo("da-DK"));
#pragma warning restore CA1305 // Angiv IFormatProvider
        }

        public DateFunctions(ILanguageCulture cultureInfo)
        {
            AddDefaultLanguages();
            SetLanguage(cultureInfo);
        }

        /// <summary>
        /// Rejects a setup with repeated characters or a missing culture. A setup for a culture and
        /// sub-culture that are already registered is ignored without error, and setAsDefault is
        /// then not applied, so the first setup stays in use.
        /// </summary>
        public void AddLanguage(ILanguageSetup language, bool setAsDefault = false)
        {
            if (!LanguageCorrectSetup(language)) throw new ArgumentException($"Invalid input {language}");
            if (!_languages.Any(c =>
                    c.LanguageCulture.Language.Name.Equals(language.LanguageCulture.Language.Name, StringComparison.InvariantCultureIgnoreCase) &&
                    (c.LanguageCulture.SubCulture ?? string.Empty).Equals(language.LanguageCulture.SubCulture ?? string.Empty, StringComparison.InvariantCultureIgnoreCase)))
            {
                _languages.Add(language);
                if (setAsDefault) SetLanguage(language);
            }
        }

        /// <summary>
        /// The twelve unit characters together with '+' and '-' must be 14 distinct characters.
        /// ConvertToValidInput maps a character by its first index, so a repeated character would
        /// hide the later unit.
        /// </summary>
        private bool LanguageCorrectSetup(ILanguageSetup language)
        {
            var duplicates = new List<char>
            {
            '+',
            '-',
            language.Year,
            language.Day,
            language.Week,
            language.Quarter,
            language.BankDay,
            language.WorkDay,
            language.WeekDay,
            language.FirstOrFifteenth,
            language.Ultimo,
            language.Month,
            language.Eastern,
            language.Primo
            };
            if (ContainsDuplicates(duplicates)) return false;
            if (language.LanguageCulture == null) return false;
            return true;
        }

        /// <summary>
        /// Returns true as soon as HashSet.Add reports an item already seen. For ['+','-','M','M']
        /// it stops at the second 'M'.
        /// </summary>
        private bool ContainsDuplicates<T>(IEnumerable<T> enumerable)
        {
            var knownKeys = new HashSet<T>();
            return enumerable.Any(item => !knownKeys.Add(item));
        }

        /// <summary>
        /// Order matters only for duplicates: a later setup for a culture that is already
        /// registered would be dropped.
        /// </summary>
        private void AddDefaultLanguages()
        {
            AddLanguage(new Languages.DkLanguage());
            AddLanguage(new Languages.DeLanguage());
            AddLanguage(new Languages.UsLanguage());
        }

        /// <summary>
        /// Matches by culture and sub-culture, then selects the registered instance rather than the
        /// one passed in. The passed setup's characters and ExtraHolidays are used only if it is
        /// that same registered object.
        /// </summary>
        private void SetLanguage(ILanguageSetup language)
        {
            if (language == null) throw new ArgumentException("Invalid language null");
            var foundLanguage = _languages.FirstOrDefault(c =>
                c.LanguageCulture.Language.Name.Equals(language.LanguageCulture.Language.Name, StringComparison.InvariantCultureIgnoreCase) &&
                (c.LanguageCulture.SubCulture ?? string.Empty).Equals(language.LanguageCulture.SubCulture ?? string.Empty, StringComparison.InvariantCultureIgnoreCase));
            if (foundLanguage != null)
            {
                _language = foundLanguage;
            }
            else throw new ArgumentException($"Invalid language {language.LanguageCulture.Language.Name}");
        }
#pragma warning disable CA1305 // Angiv IFormatProvider
        /// <summary>
        /// A null subCultureInfo is treated as empty. The match is passed on to the
        /// ILanguageCulture overload, which searches again and sets _language.
        /// </summary>
        public void SetLanguage(CultureInfo cultureInfo, string subCultureInfo = "")
        {
            var foundLanguage = _languages.FirstOrDefault(c =>
                c.LanguageCulture.Language.Name.Equals(cultureInfo.Name, StringComparison.InvariantCultureIgnoreCase) &&
                (c.LanguageCulture.SubCulture ?? string.Empty).Equals(subCultureInfo ?? string.Empty, StringComparison.InvariantCultureIgnoreCase));
            if (foundLanguage != null)
                SetLanguage(foundLanguage.LanguageCulture);
            else throw new ArgumentException($"Invalid language null");
        }
#pragma warning restore CA1305 // Angiv IFormatProvider

        private void SetLanguage(ILanguageCulture cultureInfo)
        {
            if (cultureInfo == null) throw new ArgumentException("Invalid language null");
            var foundLanguage = _languages.FirstOrDefault(c =>
                c.LanguageCulture.Language.Name.Equals(cultureInfo.Language.Name, StringComparison.InvariantCultureIgnoreCase) &&
                (c.LanguageCulture.SubCulture ?? string.Empty).Equals(cultureInfo.SubCulture ?? string.Empty, StringComparison.InvariantCultureIgnoreCase));
            if (foundLanguage != null)
            {
                _language = foundLanguage;
            }
            else throw new ArgumentException($"Invalid language {cultureInfo.Language.Name}");
        }
        /// <summary>
        /// Formulas with this prefix are written in IndependentLanguage's characters.
        /// </summary>
        private string GetLanguageIndependentPrefix => "@V1";

        /// <summary>
        /// Uses the culture-sensitive StartsWith(string), and a null input throws.
        /// </summary>
        public bool IsLanguageIdenpendent(string input) => input.StartsWith(GetLanguageIndependentPrefix);
#pragma warning disable CA1822 // Inkorporer medlemmer som statiske medlemmer
        public string GetLanguageIndependentFormula(string input)
#pragma warning restore CA1822 // Inkorporer medlemmer som statiske medlemmer
        {
            if (string.IsNullOrWhiteSpace(input)) return string.Empty;
            if (IsLanguageIdenpendent(input)) return input;
            var inChars = _language.GetInputChars().ToList();
            string returValue = input;
            var outChars = _independentLanguage.GetInputChars();
            foreach (var singleChar in inChars)
            {
                ValidInput val = _language.ConvertToValidInput(singleChar);
                returValue = returValue.Replace(singleChar, outChars[(int)val]);
            }
            return GetLanguageIndependentPrefix + returValue;
        }

        public string GetLanguageFormula(string input)
        {
            if (!IsLanguageIdenpendent(input)) return input;
            var returValue = input.Substring(GetLanguageIndependentPrefix.Length);
            if (string.IsNullOrWhiteSpace(returValue)) return string.Empty;
            var validChars = _language.GetInputChars().ToList();
            string tmpDate = returValue;
            var chars = _independentLanguage.GetInputChars();
            foreach (var singleChar in validChars)
            {
                ValidInput val = _language.ConvertToValidInput(singleChar);
                tmpDate = tmpDate.Replace(chars[(int)val], singleChar);
            }
            return tmpDate;
        }

        /// <summary>
        /// Linear membership test. RelativeDate uses it to recognise digits.
        /// </summary>
        private static bool In(char ch, char[] chars)
        {
            bool found = false;
            foreach (char mChar in chars)
            {
                if (ch == mChar)
                    found = true;
            }

            return found;
        }

        /// <summary>
        /// The PrimoNext helpers give the first day of the following period. RelativeDate subtracts
        /// one day from that result to get the last day of the current period.
        /// </summary>
        private static DateTime PrimoNextYear(DateTime aDate) => PrimoThisYear(aDate.AddYears(1));

        private static DateTime PrimoThisYear(DateTime aDate) => new DateTime(aDate.Year, 1, 1);

        private static DateTime PrimoNextWeek(DateTime aDate) => PrimoThisWeek(aDate.AddDays(7));

        /// <summary>
        /// Moves back to Monday: DayOfWeek counts Sunday as 0, so a Sunday moves back 6 days.
        /// </summary>
        private static DateTime PrimoThisWeek(DateTime aDate) => aDate.AddDays(-((Convert.ToInt16(aDate.DayOfWeek) + 6) % 7));

        private static DateTime PrimoNextQuarter(DateTime aDate) => PrimoThisQuarter(aDate.AddMonths(3));

        private static DateTime PrimoThisQuarter(DateTime aDate)
        {
            // Maps a month to the first month of its quarter. August (8) gives (7/3)*3+1 = 7, so 1
            // July.
            var aQuarter = ((aDate.Month - 1) / 3) * 3 + 1;
            return new DateTime(aDate.Year, aQuarter, 1);
        }

        private static DateTime PrimoNextMonth(DateTime aDate) => PrimoThisMonth(aDate.AddMonths(1));

        private static DateTime PrimoThisMonth(DateTime aDate) => new DateTime(aDate.Year, aDate.Month, 1);

        public ILanguageSetup Language { get => _language; set => SetLanguage(value); }

        /// <summary>
        /// Uses the current culture's first weekday, week rule and calendar, so the same date can
        /// get a different number under another language.
        /// </summary>
        public double WeekNumber(DateTime aktDato)
        {
            DayOfWeek myDateFormat = _language.LanguageCulture.Language.DateTimeFormat.FirstDayOfWeek;
            CalendarWeekRule myWeekRule = _language.LanguageCulture.Language.DateTimeFormat.CalendarWeekRule;
            return _language.LanguageCulture.Language.Calendar.GetWeekOfYear(aktDato, myWeekRule, myDateFormat);
        }

        /// <summary>
        /// Recomputed on each call, unlike _workingDate.
        /// </summary>
        public DateTime ThisDate() => DateTime.Today;

#pragma warning disable CA1822 // Inkorporer medlemmer som statiske medlemmer
        /// <summary>
        /// Clamps day to the length of that month in that year: (2023, 2, 30) gives 28 and (2024,
        /// 2, 30) gives 29. The month must be 1 to 12, or the array index throws. Days below 1 come
        /// back unchanged.
        /// </summary>
        public int MakeValidDay(int year, int month, int day)
#pragma warning restore CA1822 // Inkorporer medlemmer som statiske medlemmer
        {
            int[] qDaysInMonth = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
            int[] qLeapDaysInMonth = { 31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
            if (DateTime.IsLeapYear(year))
            {
                if (qLeapDaysInMonth[month - 1] < day)
                {
                    return qLeapDaysInMonth[month - 1];
                }

                return day;
            }

            if (qDaysInMonth[month - 1] < day)
            {
                return qDaysInMonth[month - 1];
            }

            return day;
        }

        public DateTime IncYear(DateTime inputYear, int offSet) => inputYear.AddYears(offSet);

        /// <summary>
        /// AddMonths clamps to the end of the month: 31 January plus 1 gives the last day of
        /// February.
        /// </summary>
        public DateTime IncMonth(DateTime inputYear, int offSet) => inputYear.AddMonths(offSet);

        public DateTime IncDay(DateTime inputYear, int offSet) => inputYear.AddDays(offSet);



        /// <summary>
        /// Computes Easter Sunday from x, the year's place in the 19-year lunar cycle, a
        /// paschal-moon value and a weekday correction. The resulting day is an offset from 28
        /// March. For 2025: x = 11, a = 20, paschalMoon = 233 % 30 = 23, weekDay = 2541 % 7 = 0,
        /// day = 23, month = 3 + 63/44 = 4, day = 23 + 28 - 31 = 20, giving 20 April.
        /// </summary>
        public DateTime GetEastern(int year)
        {
            int day;
            int month;
            int x = year % 19;
            if (JulianMode)
            {
                // Julian rule. The month and day it yields are Julian-calendar values and are put
                // into the DateTime without conversion.
                int paschalMoon = (19 * x + 15) % 30;
                int weekDay = (year + year / 4 + paschalMoon) % 7;
                day = paschalMoon - weekDay;
            }
            else
            {
                // Gregorian rule. a is the century, and its terms adjust the paschal moon for the
                // century's leap-day and lunar corrections.
                int a = year / 100;
                int paschalMoon = (a - a / 4 - (8 * a + 13) / 25 + 19 * x + 15) % 30;
                // Lowers the paschal moon by one when it is 29, or when it is 28 and x is 11 or
                // more. This keeps the largest offset at 28, which is 25 April.
                paschalMoon = paschalMoon - paschalMoon / 28 * (1 - paschalMoon / 28 * (29 / (paschalMoon + 1)) * ((21 - x) / 11));
                int weekDay = (year + year / 4 + paschalMoon + 2 - a + a / 4) % 7;
                day = paschalMoon - weekDay;
            }
            // day + 40 reaches 44 only when day is 4 or more, that is, past 31 March.
            month = 3 + (day + 40) / 44;
            day = day + 28 - 31 * (month / 4);
            return new DateTime(year, month, day);
        }
        /// <summary>
        /// Starts from the DateTimeExtensions calendar for the current culture. ExtraHolidays then
        /// add days that calendar lacks (Removed false) or cancel its holidays (Removed true), each
        /// only in years StartYear to EndYear. The comparison includes the time of day, so only a
        /// midnight date can match an extra holiday.
        /// </summary>
        public bool IsHolyDay(DateTime inputYear)
        {
            var res = inputYear.IsHoliday(_language.GetWorkingDayCultureInfo());
            if (_inExtraHoliday) return res;
            if (!res)
            {
                if (_language?.ExtraHolidays != null)
                {
                    // An entry's date is its FixedDate month and day in this year, or 1 January
                    // when FixedDate is null, then moved by DateStr through RelativeDate. For
                    // example, a null FixedDate with DateStr '+E+39T' under DeLanguage gives
                    // Easter Sunday plus 39 days.
                    var eh = _language.ExtraHolidays.Where(h => h.Removed == false && h.StartYear <= inputYear.Year && h.EndYear >= inputYear.Year).ToList();
                    if (eh.Any())
                    {
                        foreach (var h in eh)
                        {
                            if (h.FixedDate != null)
                            {
                                // A FixedDate that does not exist in this year, for example 29
                                // February in a non-leap year, is no holiday that year.
                                if (h.FixedDate.Day > DateTime.DaysInMonth(inputYear.Year, h.FixedDate.Month)) continue;
                                var fixedDate = new DateTime(inputYear.Year, h.FixedDate.Month, h.FixedDate.Day);
                                if (!string.IsNullOrWhiteSpace(h.DateStr))
                                {
                                    fixedDate = ExtraHolidayDate(fixedDate, h.DateStr);
                                }
                                if (fixedDate == inputYear) return true;
                            }
                            else
                            {
                                // Without a FixedDate, an entry counts only if DateStr is set.
                                var fixedDate = new DateTime(inputYear.Year, 1, 1);
                                if (!string.IsNullOrWhiteSpace(h.DateStr))
                                {
                                    fixedDate = ExtraHolidayDate(fixedDate, h.DateStr);
                                    if (fixedDate == inputYear) return true;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (_language?.ExtraHolidays != null)
                {
                    // Removed entries are checked only when the calendar already reports a
                    // holiday, and they can only turn it off.
                    var eh = _language.ExtraHolidays.Where(h => h.Removed == true && h.StartYear <= inputYear.Year && h.EndYear >= inputYear.Year).ToList();
                    if (eh.Any())
                    {
                        foreach (var h in eh)
                        {
                            if (h.FixedDate != null)
                            {
                                if (h.FixedDate.Day > DateTime.DaysInMonth(inputYear.Year, h.FixedDate.Month)) continue;
                                var fixedDate = new DateTime(inputYear.Year, h.FixedDate.Month, h.FixedDate.Day);
                                if (!string.IsNullOrWhiteSpace(h.DateStr))
                                {
                                    fixedDate = ExtraHolidayDate(fixedDate, h.DateStr);
                                }
                                if (fixedDate == inputYear) return false;
                            }
                            else
                            {
                                var fixedDate = new DateTime(inputYear.Year, 1, 1);
                                if (!string.IsNullOrWhiteSpace(h.DateStr))
                                {
                                    fixedDate = ExtraHolidayDate(fixedDate, h.DateStr);
                                    if (fixedDate == inputYear) return false;
                                }
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Per-thread, so a DateStr being evaluated on one thread does not cut other threads off
        /// from their extra holidays.
        /// </summary>
        [ThreadStatic]
        private static bool _inExtraHoliday;

        /// <summary>
        /// An extra holiday's date code is applied with the calendar's own holidays only, so its bank
        /// or work-day units don't call back into the extra holidays.
        /// </summary>
        private DateTime ExtraHolidayDate(DateTime fixedDate, string dateStr)
        {
            _inExtraHoliday = true;
            try
            {
                return RelativeDate(fixedDate, dateStr);
            }
            finally
            {
                _inExtraHoliday = false;
            }
        }

        public bool IsWeekend(DateTime inputYear) => inputYear.DayOfWeek == DayOfWeek.Saturday | inputYear.DayOfWeek == DayOfWeek.Sunday;

        /// <summary>
        /// Bank days and workdays use the same test here: not Saturday, not Sunday and not a
        /// holiday.
        /// </summary>
        public bool IsBankDay(DateTime inputYear) => !(IsWeekend(inputYear) | IsHolyDay(inputYear));
        /// <summary>
        /// Excludes only Sunday and holidays, so Saturday counts.
        /// </summary>
        public bool IsWeekDay(DateTime inputDate) => inputDate.DayOfWeek != DayOfWeek.Sunday && !IsHolyDay(inputDate);
        public bool IsWorkDay(DateTime inputDate) => !IsWeekend(inputDate) && !IsHolyDay(inputDate);

        /// <summary>
        /// Moves a non-bank date one day at a time: forward for conventions 0 and 2, backward for
        /// any other value. For 2, if moving forward left the month, it moves backward from the
        /// original date instead; for 3, it does the reverse. With 2, Saturday 31 August 2024 goes
        /// first to Monday 2 September, which is a new month, so the result is Friday 30 August
        /// when that is a bank day.
        /// </summary>
        public DateTime GetBankDateConvention(DateTime date, int bankDayConvention)
        {
            bool OK = false;
            DateTime returnDay = date;
            while (!OK)
            {
                OK = IsBankDay(returnDay);
                if (!OK)
                {
                    if (bankDayConvention == 0 | bankDayConvention == 2)
                        returnDay = returnDay.AddDays(1);
                    else
                        returnDay = returnDay.AddDays(-1);
                }
            }

            if (returnDay != date)
            {
                if (bankDayConvention == 2)
                {
                    if (date.Month != returnDay.Month)
                    {
                        returnDay = GetBankDateConvention(date, 1);
                    }
                }
                else if (bankDayConvention == 3)
                {
                    if (date.Month != returnDay.Month)
                    {
                        returnDay = GetBankDateConvention(date, 0);
                    }
                }
            }

            return returnDay;
        }

        /// <summary>
        /// Convention 0: the date itself if it is a bank day, otherwise the next bank day.
        /// </summary>
        public DateTime GetBankDate(DateTime dato) => GetBankDateConvention(dato, 0);


#pragma warning disable CA1822 // Inkorporer medlemmer som statiske medlemmer
        public DateTime DateTo4Year(DateTime inputDate)
#pragma warning restore CA1822 // Inkorporer medlemmer som statiske medlemmer
        {
            return inputDate;
        }

        /// <summary>
        /// Turns loose numeric input into a date. Letters are dropped, the first two non-digit
        /// characters become '-', and a run of digits with no separators is split from the left
        /// into two-digit groups. Missing parts come from today: '15' becomes '15-&lt;month&gt;',
        /// '5.3' becomes '5-3-&lt;year&gt;', and '010224' becomes '01-02-24'.
        /// </summary>
        public DateTime ValidateDateStr(string inputData)
        {
            string validString = GetLanguageFormula(inputData.Trim());

            string tmpString = string.Empty;
            int noOfColons = 0;
            int seperatorPos = 0;
            foreach (var t in validString)
            {
                if (!char.IsLetter(t))
                {
                    tmpString += t.ToString();
                }
            }

            for (int i = 0; i< tmpString.Length; i++)
            {
                if (!char.IsNumber(tmpString[i]))
                {
                    if (tmpString[i] == ':')
                    {
                        noOfColons += 1;
                    }

                    // Only the first two separators are normalised, so later ones, such as the
                    // space and ':' of a time, keep their character. seperatorPos still counts
                    // every non-digit.
                    if (seperatorPos < 2)
                    { tmpString = new StringBuilder(tmpString).Replace(tmpString[i], '-', i, 1).ToString(); }
                    seperatorPos += 1;
                }
            }


            if (seperatorPos == 0)
            {
                if (tmpString.Length > 4)
                {
                    tmpString = new StringBuilder(tmpString).Insert(4, '-').ToString();
                    tmpString = new StringBuilder(tmpString).Insert(2, '-').ToString();
                    seperatorPos = 2;
                }
                else if (tmpString.Length > 2)
                {
                    tmpString = new StringBuilder(tmpString).Insert(2, '-').ToString();
                    seperatorPos = 1;
                }
            }

            int month = DateTime.Today.Month;
            int year = DateTime.Today.Year;
            if (seperatorPos == 0)
            {
                tmpString = tmpString + "-" + Convert.ToString(month);
            }

            if (seperatorPos == 1)
            {
                tmpString = tmpString + "-" + Convert.ToString(year);
            }

            // Convert.ToDateTime reads the string with the thread's current culture, not the
            // selected language's culture, so day and month order follow that culture. Any parse
            // failure is rethrown as ArgumentNullException.
            try
            {
                if (noOfColons > 0)
                {
                    return DateTo4Year(Convert.ToDateTime(tmpString));
                }

                return DateTo4Year(Convert.ToDateTime(tmpString));
            }
            catch
            {
                throw new ArgumentNullException();
            }
        }

        /// <summary>
        /// Tries the input as a command first. A result of DateTime.MinValue means it was not one,
        /// and the text is then parsed as a plain date. Empty input gives MinValue.
        /// </summary>
        public DateTime ValidateDateCommandStr(string inputData)
        {
            string validString = GetLanguageFormula(inputData.Trim());
            string workString = validString;
            DateTime returnDate = DateTime.MinValue;
            if (validString != "")
            {
                returnDate = ValidateDateCommand(workString);
                if (returnDate <= DateTime.MinValue)
                {
                    returnDate = ValidateDateStr(validString);
                }
            }
            return returnDate;
        }

        /// <summary>
        /// An optional leading letter sets the start date. The workday letter uses _workingDate.
        /// The day or week letter uses today, and so does any other unlisted letter, since those
        /// map to ViDay. The rest is applied only if it starts with Vi0 or ViMinus. Otherwise the
        /// start date is returned, or MinValue when there was no leading letter.
        /// </summary>
        public DateTime ValidateDateCommand(string inputData)
        {
            string validString = GetLanguageFormula(inputData.Trim());
            string workString = validString;
            DateTime returnDate = DateTime.MinValue;
            if (validString != "")
            {
                validString = workString.Trim();
                validString = validString.ToUpper();
                var tmp = _language.ConvertToValidInput(validString[0]);
                if (tmp == ValidInput.ViWorkDay)
                {
                    validString = new StringBuilder(validString).Remove(0, 1).ToString();
                    returnDate = _workingDate;
                }
                else if ((tmp == ValidInput.ViDay || tmp == ValidInput.ViWeek) && char.IsLetter(validString[0]))
                {
                    validString = new StringBuilder(validString).Remove(0, 1).ToString();
                    returnDate = DateTime.Today;
                }

                if (validString != "")
                {
                    tmp = _language.ConvertToValidInput(validString[0]);
                    if (tmp == ValidInput.Vi0 || tmp == ValidInput.ViMinus)
                    {
                        // RelativeDate treats a MinValue start, meaning no leading letter, as
                        // today.
                        returnDate = RelativeDate(returnDate, validString);
                    }
                }
            }

            return returnDate;
        }

        /// <summary>
        /// Applies signed terms, in order, to the start date, or to today when the start is
        /// MinValue. Each term runs from one sign up to just before the next. Its digits form the
        /// count, an ultimo or primo character snaps to the end or start of the period, a '-'
        /// reverses the direction, and its last character picks the unit. Under DeLanguage,
        /// '+1LM-2B' from 10 January 2024 gives 10 February, then 29 February, then two bank days
        /// earlier.
        /// </summary>
        public DateTime RelativeDate(DateTime inputOffSetDate, string inputStr)
        {
            DateTime returnDate = inputOffSetDate <= DateTime.MinValue ? DateTime.Today : inputOffSetDate;
            string workString = GetLanguageFormula(inputStr.Trim());
            string validString = workString;
            validString = validString.ToUpper();
            if (validString != "")
                if (_language.ConvertToValidInput(validString[0]) != ValidInput.Vi0 & _language.ConvertToValidInput(validString[0]) != ValidInput.ViMinus)
                    validString = "+" + validString;

            // Index of the last character of the previous term; each new term starts right after
            // it.
            int endPos = -1;
            while (validString != "")
            {
                int startPos = endPos + 1;
                int checkPos = startPos + 1;
                int checkLength = workString.Length - startPos - 1;
                string checkStr;

                if (checkPos < workString.Length)
                    checkStr = new StringBuilder(workString).ToString(checkPos, checkLength);
                else
                {
                    startPos = workString.Length;
                    checkStr = "";
                }

                // Indexes are relative to checkPos = startPos + 1, so startPos plus the index
                // lands on the character just before the next sign. For '+3M-1B', the first pass
                // finds '-' at 2 in '3M-1B' and takes '+3M'; the second finds no sign and takes
                // '-1B' to the end.
                int plusPos = checkStr.IndexOf('+');
                int minusPos = checkStr.IndexOf('-');
                if (plusPos >= 0 || minusPos >= 0)
                {
                    if (plusPos == -1)
                        plusPos = checkStr.Length - 1;
                    if (minusPos == -1)
                        minusPos = checkStr.Length - 1;
                    endPos = plusPos < minusPos ? plusPos + startPos : minusPos + startPos;
                }
                else
                    endPos = workString.Length - 1;

                // A one-character term stops parsing here, along with every term after it, so a
                // lone unit letter must carry a sign, as in '+E'.
                if (startPos >= endPos)
                    validString = "";
                else
                {
                    checkPos = startPos;
                    checkLength = endPos - startPos + 1;
                    validString = new StringBuilder(workString).ToString(checkPos, checkLength);
                }
                if (validString != "")
                {
                    int valueInt = 0;
                    bool ultimo = false;
                    bool primo = false;
                    bool plusMinus = true;

                    // Digits accumulate in order, so '12' gives 12. Ultimo, primo and minus
                    // characters set flags, and any other character is ignored until the last one
                    // is read as the unit.
                    for (int i = 0; i < validString.Length; i++)
                    {
                        char validChar = validString[i];
                        if (In(validChar, new[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' }))
                            valueInt = valueInt * 10 + (validChar - 48);
                        else
                        {
                            var readValidInput = _language.ConvertToValidInput(validChar);

                            switch (readValidInput)
                            {
                                case ValidInput.ViUltimo:
                                    ultimo = true;
                                    break;
                                case ValidInput.ViPrimo:
                                    primo = true;
                                    break;
                                case ValidInput.ViMinus:
                                    plusMinus = false;
                                    break;
                            }
                        }
                    }

                    char editType = validString[validString.Length - 1];
                    var editTypeValue = _language.ConvertToValidInput(editType);
                    switch (editTypeValue)
                    {
                        case ValidInput.ViEastern:
                            // Easter ignores the count and the sign, and replaces the date with
                            // Easter Sunday of the date's current year.
                            returnDate = GetEastern(returnDate.Year);
                            break;
                        case ValidInput.ViYear:
                            if (plusMinus)
                                returnDate = returnDate.AddYears(valueInt);
                            else
                                returnDate = returnDate.AddYears(-valueInt);
                            // Ultimo here is 31 December. If primo is also given, it is applied
                            // afterwards and wins.
                            if (ultimo)
                            {
                                returnDate = PrimoNextYear(returnDate);
                                returnDate = returnDate.AddDays(-1);
                            }
                            if (primo)
                                returnDate = PrimoThisYear(returnDate);
                            break;
                        case ValidInput.ViWeek:
                            if (plusMinus)
                                returnDate = returnDate.AddDays(7 * valueInt);
                            else
                                returnDate = returnDate.AddDays(-7 * valueInt);
                            if (ultimo)
                            {
                                // Weeks run Monday to Sunday, so ultimo gives a Sunday.
                                returnDate = PrimoNextWeek(returnDate);
                                returnDate = returnDate.AddDays(-1);
                            }
                            if (primo)
                                returnDate = PrimoThisWeek(returnDate);
                            break;
                        case ValidInput.ViQuarter:
                            if (plusMinus)
                                returnDate = returnDate.AddMonths(3 * valueInt);
                            else
                                returnDate = returnDate.AddMonths(-3 * valueInt);
                            if (ultimo)
                            {
                                returnDate = PrimoNextQuarter(returnDate);
                                returnDate = returnDate.AddDays(-1);
                            }
                            if (primo)
                                returnDate = PrimoThisQuarter(returnDate);
                            break;
                        case ValidInput.ViMonth:
                            if (plusMinus)
                                returnDate = returnDate.AddMonths(valueInt);
                            else
                                returnDate = returnDate.AddMonths(-valueInt);
                            // From 10 February 2024, ultimo takes the first of March and subtracts
                            // one day, giving 29 February.
                            if (ultimo)
                            {
                                returnDate = PrimoNextMonth(returnDate);
                                returnDate = returnDate.AddDays(-1);
                            }
                            if (primo)
                                returnDate = PrimoThisMonth(returnDate);
                            break;
                        // Steps one day at a time and counts only bank days. A count of 0
                        // therefore leaves the date as it is, even on a holiday, unlike the
                        // workday unit.
                        case ValidInput.ViBankDay:
                            if (plusMinus)
                            {
                                while (valueInt > 0)
                                {
                                    returnDate = returnDate.AddDays(1);
                                    if (IsBankDay(returnDate))
                                        valueInt -= 1;
                                }
                            }
                            else
                            {
                                while (valueInt > 0)
                                {
                                    returnDate = returnDate.AddDays(-1);
                                    if (IsBankDay(returnDate))
                                        valueInt -= 1;
                                }
                            }
                            break;
                        case ValidInput.ViWorkDay:
                            // Keeps stepping while any count is left or the current date is not a
                            // workday, so even 0 moves to the next workday.
                            while (valueInt > 0 | !IsWorkDay(returnDate))
                            {
                                returnDate = returnDate.AddDays(plusMinus ? 1 : -1);
                                if (IsWorkDay(returnDate))
                                    valueInt -= 1;
                            }
                            break;
                        // Steps the same way as the workday unit but tests IsWeekDay, so Saturdays
                        // count, and a count of 0 still moves off a Sunday or holiday.
                        case ValidInput.ViWeekDay:
                            while (valueInt > 0 || !IsWeekDay(returnDate))
                            {
                                returnDate = returnDate.AddDays(plusMinus ? 1 : -1);
                                if (IsWeekDay(returnDate))
                                    valueInt -= 1;
                            }
                            break;
                        // Moves in half-month steps between the 1st and the 15th. count / 2 whole
                        // months are added first, and the remainder picks the anchor. Forward, a
                        // count of 0 rounds up to the next 1st or 15th (10 March gives 15 March,
                        // 16 March gives 1 April), and each further step moves one anchor on, so
                        // 10 March with 1 gives 1 April.
                        case ValidInput.Vi115:
                            if (plusMinus)
                            {
                                int day = returnDate.Day;
                                returnDate = returnDate.AddMonths(valueInt / 2);
                                valueInt %= 2;
                                if (valueInt == 0)
                                {
                                    if (day > 15)
                                        returnDate = PrimoNextMonth(returnDate);
                                    else if (day > 1)
                                        returnDate = IncDay(PrimoThisMonth(returnDate), 14);
                                }
                                else
                                {
                                    if (day > 15)
                                        returnDate = IncDay(PrimoNextMonth(returnDate), 14);
                                    else if (day > 1)
                                        returnDate = PrimoNextMonth(returnDate);
                                    else
                                        returnDate = IncDay(PrimoThisMonth(returnDate), 14);
                                };
                            }
                            else
                            {
                                // Backward, a count of 0 rounds down to the 15th or 1st on or
                                // before the date, and each step moves one anchor back, so 10
                                // March with -1 gives 15 February. -valueInt / 2 divides the
                                // negated count, so a count of 3 moves one month back.
                                int day = returnDate.Day;
                                returnDate = returnDate.AddMonths(-valueInt / 2);
                                valueInt %= 2;
                                if (valueInt == 0)
                                {
                                    returnDate = day >= 15 ? IncDay(PrimoThisMonth(returnDate), 14) : PrimoThisMonth(returnDate);
                                }
                                else if (day >= 15)
                                    returnDate = PrimoThisMonth(returnDate);
                                else
                                    returnDate = IncDay(PrimoThisMonth(returnDate.AddMonths(-1)), 14);
                            }
                            break;
                        // Covers the day unit and any term ending in a character that is not a
                        // unit, such as a digit: '+5' adds five days.
                        default:
                            if (plusMinus)
                                returnDate = returnDate.AddDays(valueInt);
                            else
                                returnDate = returnDate.AddDays(-valueInt);
                            break;
                    }
                }
            }

            return returnDate;
        }

        /// <summary>
        /// Returns the earliest date on or after aInputDate in the schedule that starts at
        /// aInitDate and repeats every 12 / aTermInYear months. With 15 January, 4 terms and 1 May,
        /// it steps to 15 April and then 15 July. aTermInYear must be 1 to 12: 0 divides by zero,
        /// and larger values give a zero-month step. Each step builds on the previous date, so a
        /// day clipped by AddMonths stays clipped: monthly steps from 31 January 2024 give 29
        /// February, then 29 March.
        /// </summary>
        public DateTime GetNextTermin(DateTime aInitDate, DateTime aInputDate, int aTermInYear)
        {
            DateTime aDate;
            if (aInputDate >= aInitDate)
            {
                aDate = aInitDate;
                while (aDate < aInputDate)
                    aDate = aDate.AddMonths(12 / aTermInYear);
            }
            else
            {
                aDate = aInitDate;
                while (aDate.AddMonths(-12 / aTermInYear) >= aInputDate)
                    aDate = aDate.AddMonths(-12 / aTermInYear);
            }

            return aDate;
        }

        /// <summary>
        /// Mirrors GetNextTermin: it returns the latest schedule date on or before aInputDate. With
        /// 15 January, 4 terms and 1 May, it gives 15 April.
        /// </summary>
        public DateTime GetLastTermin(DateTime aInitDate, DateTime aInputDate, int aTermInYear)
        {
            DateTime aDate;
            if (aInputDate >= aInitDate)
            {
                aDate = aInitDate;
                while (aDate.AddMonths(12 / aTermInYear) <= aInputDate)
                    aDate = aDate.AddMonths(12 / aTermInYear);
            }
            else
            {
                aDate = aInitDate;
                while (aDate > aInputDate)
                    aDate = aDate.AddMonths(-12 / aTermInYear);
            }

            return aDate;
        }

        /// <summary>
        /// Checks every day of the year, so ExtraHolidays and their DateStr formulas are evaluated
        /// 365 or 366 times.
        /// </summary>
        public List<DateTime> GetHolyDaysInYear(int year)
        {
            List<DateTime> returnList = new List<DateTime>();
            DateTime startDate = new DateTime(year, 1, 1);
            DateTime endDate = new DateTime(year + 1, 1, 1);
            while (startDate < endDate)
            {
                if (IsHolyDay(startDate))
                    returnList.Add(startDate);
                startDate = startDate.AddDays(1);
            }

            return returnList;
        }

        public List<DateTime> GetBankdaysInYear(int year)
        {
            var returnList = new List<DateTime>();
            var startDate = new DateTime(year, 1, 1);
            var endDate = new DateTime(year + 1, 1, 1);
            while (startDate < endDate)
            {
                if (IsBankDay(startDate))
                    returnList.Add(startDate);
                startDate = startDate.AddDays(1);
            }

            return returnList;
        }

        /// <summary>
        /// Weekends and holidays: every day of the year that GetBankdaysInYear leaves out.
        /// </summary>
        public List<DateTime> GetNonBankdaysInYear(int year)
        {
            var returnList = new List<DateTime>();
            var startDate = new DateTime(year, 1, 1);
            var endDate = new DateTime(year + 1, 1, 1);
            while (startDate < endDate)
            {
                if (!IsBankDay(startDate))
                    returnList.Add(startDate);
                startDate = startDate.AddDays(1);
            }

            return returnList;
        }


        ///Integrations old
        public double UgeNummer(DateTime aktDato) => WeekNumber(aktDato);
        public DateTime DagsDato() => ThisDate();

        /// <summary>
        /// Uses the da-DK calendar whichever language is selected, and ignores ExtraHolidays.
        /// </summary>
        public bool IsDkHolyDay(DateTime inputYear)
        {
            var tmp = DateTimeExtensions.WorkingDaysExtensions.IsHoliday(inputYear, new WorkingDayCultureInfo("da-DK", null));
            return tmp;
        }

        /// <summary>
        /// These aliases forward unchanged to the English-named methods.
        /// </summary>
        public bool ErBankDag(DateTime inputYear) => IsBankDay(inputYear);
        public bool ErHverdag(DateTime inputDate) => IsWeekDay(inputDate);
        public bool ErArbejdsDag(DateTime inputDate) => IsWorkDay(inputDate);

        public DateTime GetBankDatoKonvention(DateTime dato, int bankDageKonvention) => GetBankDateConvention(dato, bankDageKonvention);

        public DateTime GetBankDato(DateTime dato) => GetBankDate(dato);
    }
}
