/*
 * Tests DateFunctions: relative date formulas applied to fixed start dates, and holiday and
 * bank-day rules that follow a culture. It also covers extra holidays added through a language,
 * bank date conventions, and translating formulas through a language-independent form. Tests that
 * read typed dates set CurrentCulture to da-DK first, because "05-03-2024" is expected to parse as
 * 5 March.
 */
using System;
using System.Globalization;
using DateFunctionsCore;
using Xunit;

namespace DateFunctionsCore.Tests {
    public class DateFunctionsTests {
        /// <summary>
        /// 13 March 2024 is a Wednesday.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2024, 3, 13);

        /// <summary>
        /// Worked cases: "+1M-1D" gives 13 April minus one day, so 12 April. "+E+26D" gives Easter
        /// Sunday (31 March) plus 26 days, so 26 April. "+1LK" gives the last day of the next
        /// quarter, and a formula with no sign ("1U") gives one week later.
        /// </summary>
        [Theory]
        [InlineData("+1M-1D", 2024, 4, 12)]
        [InlineData("+0LM", 2024, 3, 31)]
        [InlineData("-1PÅ", 2023, 1, 1)]
        [InlineData("+1LK", 2024, 6, 30)]
        [InlineData("+E+26D", 2024, 4, 26)]
        [InlineData("+0F", 2024, 3, 15)]
        [InlineData("-1F", 2024, 2, 15)]
        [InlineData("1U", 2024, 3, 20)]
        public void RelativeDateAppliesEachTerm(string formula, int year, int month, int day) {
            Assert.Equal(new DateTime(year, month, day), new DateFunctions().RelativeDate(Start, formula));
        }

        [Fact]
        public void PrimoAndUltimoWeekOfASundayStayInItsWeek() {
            // 10 March 2024 is a Sunday, so its week runs from Monday 4 March and ends on that
            // Sunday.
            var sunday = new DateTime(2024, 3, 10);
            var df = new DateFunctions();
            Assert.Equal(new DateTime(2024, 3, 4), df.RelativeDate(sunday, "+0PU"));
            Assert.Equal(sunday, df.RelativeDate(sunday, "+0LU"));
        }

        [Fact]
        public void BankDaysSkipWeekendsAndEaster() {
            // Maundy Thursday 28 March 2024 to Easter Monday 1 April are not bank days in Denmark.
            var df = new DateFunctions();
            // Counting from Wednesday 27 March skips the holidays of 28 March and 1 April and the
            // weekend, so 2 April is the first bank day and 3 April the second.
            Assert.Equal(new DateTime(2024, 4, 3), df.RelativeDate(new DateTime(2024, 3, 27), "+2B"));
            Assert.Equal(new DateTime(2024, 3, 27), df.RelativeDate(new DateTime(2024, 4, 2), "-1B"));
        }

        [Theory]
        [InlineData("da-DK", 2023, 5, 5, true)]
        [InlineData("da-DK", 2024, 4, 26, false)]
        [InlineData("da-DK", 2024, 5, 9, true)]
        [InlineData("de-DE", 2024, 10, 3, true)]
        [InlineData("de-DE", 2024, 3, 28, false)]
        [InlineData("en-US", 2024, 11, 28, true)]
        [InlineData("en-US", 2024, 5, 27, true)]
        [InlineData("en-US", 2024, 12, 26, false)]
        public void HolidaysFollowTheLanguage(string culture, int year, int month, int day, bool holiday) {
            var df = new DateFunctions(CultureInfo.GetCultureInfo(culture));
            Assert.Equal(holiday, df.IsHolyDay(new DateTime(year, month, day)));
            Assert.Equal(!holiday, df.IsBankDay(new DateTime(year, month, day)));
        }

        [Fact]
        public void SaturdayIsAWeekDayButNoWorkDay() {
            var df = new DateFunctions();
            var saturday = new DateTime(2024, 3, 16);
            Assert.True(df.IsWeekDay(saturday));
            Assert.False(df.IsWorkDay(saturday));
            // "+0A" moves Saturday forward to Monday. "+2A" from Friday the 15th skips the weekend
            // and lands on Tuesday the 19th, while "+1H" from Friday lands on Saturday.
            Assert.Equal(new DateTime(2024, 3, 18), df.RelativeDate(saturday, "+0A"));
            Assert.Equal(new DateTime(2024, 3, 19), df.RelativeDate(new DateTime(2024, 3, 15), "+2A"));
            Assert.Equal(saturday, df.RelativeDate(new DateTime(2024, 3, 15), "+1H"));
        }

        [Fact]
        public void ExtraHolidaysAddDaysForAnAddedLanguage() {
            var df = new DateFunctions();
            var language = new Languages.DkLanguage { LanguageCulture = new Languages.DkLanguageCulture { SubCulture = "firma" } };
            // This extra holiday applies only from 2024, so 5 June 2023 stays a normal day.
            language.ExtraHolidays.Add(new ExtraHoliday { FixedDate = new HolidayDate { Month = 6, Day = 5 }, StartYear = 2024 });
            // 29 February 2024 is a Thursday, so "+1B" moves it to Friday 1 March.
            language.ExtraHolidays.Add(new ExtraHoliday { FixedDate = new HolidayDate { Month = 2, Day = 29 }, DateStr = "+1B" });
            df.AddLanguage(language, true);
            Assert.True(df.IsHolyDay(new DateTime(2024, 6, 5)));
            Assert.True(df.IsHolyDay(new DateTime(2024, 3, 1)));
            Assert.False(df.IsHolyDay(new DateTime(2023, 6, 5)));
            // A language whose Day letter is 'M' is rejected.
            Assert.Throws<ArgumentException>(() => df.AddLanguage(new Languages.DkLanguage { Day = 'M' }));
        }

        [Fact]
        public void BankDateConventionsStayInTheMonth() {
            var df = new DateFunctions();
            var saturday = new DateTime(2024, 8, 31);
            // Convention 0 moves Saturday 31 August forward to Monday 2 September, and convention
            // 2 moves it back to Friday 30 August.
            Assert.Equal(new DateTime(2024, 9, 2), df.GetBankDateConvention(saturday, 0));
            Assert.Equal(new DateTime(2024, 8, 30), df.GetBankDateConvention(saturday, 2));
            // Convention 3 moves back to 1 March, but for Saturday 1 June moving back would leave
            // the month, so it moves forward to 3 June.
            Assert.Equal(new DateTime(2024, 3, 1), df.GetBankDateConvention(new DateTime(2024, 3, 2), 3));
            Assert.Equal(new DateTime(2024, 6, 3), df.GetBankDateConvention(new DateTime(2024, 6, 1), 3));
        }

        [Fact]
        public void FormulasTravelBetweenLanguagesThroughTheIndependentForm() {
            var dk = new DateFunctions();
            var independent = dk.GetLanguageIndependentFormula("+1M-1D");
            Assert.Equal("@V1+1?-1#", independent);
            Assert.Equal("+0LÅ", dk.GetLanguageFormula(dk.GetLanguageIndependentFormula("+0LÅ")));
            var us = new DateFunctions(CultureInfo.GetCultureInfo("en-US"));
            // The Danish "+0LM" comes out as "+0UM" in the en-US formula language.
            Assert.Equal("+0UM", us.GetLanguageFormula(dk.GetLanguageIndependentFormula("+0LM")));
        }

        [Fact]
        public void DateCommandsStartFromTodayAndPlainDatesAreRead() {
            CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("da-DK");
            var df = new DateFunctions();
            Assert.Equal(new DateTime(2024, 3, 5), df.ValidateDateCommandStr("05-03-2024"));
            // Formulas are measured from today, and "-1m" shows a lowercase letter is accepted.
            Assert.Equal(DateTime.Today.AddDays(1), df.ValidateDateCommandStr("D+1D"));
            Assert.Equal(DateTime.Today.AddMonths(-1), df.ValidateDateCommandStr("-1m"));
            Assert.Equal(new DateTime(DateTime.Today.Year, 3, 5), df.ValidateDateStr("0503"));
            // Leading letters before a four-digit day and month are ignored, and the current year
            // is used.
            Assert.Equal(new DateTime(DateTime.Today.Year, 3, 5), df.ValidateDateStr("ab0503"));
        }

        [Fact]
        public void TextThatIsNoDateIsRejected() {
            CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("da-DK");
            var df = new DateFunctions();
            // Both an impossible date and text that is no date throw ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => df.ValidateDateStr("31-02-2024"));
            Assert.Throws<ArgumentNullException>(() => df.ValidateDateCommandStr("12.13.14.15"));
        }
    }
}
