/*
 * Checks CronUtility and CronParser on an account's schedule strings: a seven-field cron
 * expression, optionally followed by a date formula and a week index, each after a |. Fire dates
 * depend on the current time, so the expected dates are built from DateTime.Now or from next year.
 */
using System;
using BankAfstemning.Cron;
using Xunit;

namespace BankAfstemning.Tests
{
    /// <summary>
    /// The follow-up schedule of an account (DatoFml), as CronEditor writes it.
    /// </summary>
    public class CronTests
    {
        [Fact]
        public void NextAndPriorDates_AreTheFireTimesAroundNow()
        {
            var next = CronUtility.GetNextFireDate("0 0 8 ? * MON *");
            // A trailing | with nothing after it changes nothing, so the prior date lands one week
            // before next.
            var prior = CronUtility.GetPriorDate("0 0 8 ? * MON *|");

            Assert.Equal(System.DayOfWeek.Monday, next.DayOfWeek);
            Assert.Equal(8, next.Hour);
            Assert.InRange(next, DateTime.Now, DateTime.Now.AddDays(7));
            Assert.Equal(next.AddDays(-7), prior);
            // A fixed date in next year fires at midnight of that day.
            Assert.Equal(new DateTime(DateTime.Today.Year + 1, 1, 15), CronUtility.GetNextFireDate("0 0 0 15 1 ? " + (DateTime.Today.Year + 1)));
        }

        [Fact]
        public void TheWeekIndexAndTheDateFormula_MoveTheFireDate()
        {
            var year = DateTime.Today.Year + 1;
            var fire = new DateTime(year, 3, 1);

            // A week index of 2 moves the March 1 fire date on by 14 days.
            Assert.Equal(fire.AddDays(14), CronUtility.GetNextFireDate($"0 0 0 1 3 ? {year}||2"));
            // The formula +0LM moves March 1 to the last day of that month.
            Assert.Equal(new DateTime(year, 3, 31), CronUtility.GetNextFireDate($"0 0 0 1 3 ? {year}|+0LM|0"));
            // A formula on its own counts from today.
            Assert.Equal(DateTime.Today.AddMonths(1), CronUtility.GetNextFireDate("+1M"));
            // An unknown day name throws instead of returning a date.
            Assert.Throws<FormatException>(() => CronUtility.GetNextFireDate("0 0 8 ? * XYZ *"));
        }

        [Fact]
        public void Expressions_AreCheckedAndDescribed_AndReadBackByTheirTab()
        {
            Assert.Equal(CronResult.CronOk, CronUtility.GetDescription("0 30 8 ? * MON,WED *|+1B|0").ResponseCode);
            Assert.Equal(CronResult.MissingCron, CronUtility.GetDescription("").ResponseCode);
            // Five fields are too few for the seven-field form.
            Assert.Equal(CronResult.NumberOfElementsNotInRange, CronUtility.GetDescription("0 30 8 ? *").ResponseCode);
            // A day of month and a day of week may not both be set.
            Assert.Equal(CronResult.OnlyDayInMonthOrWeek, CronUtility.GetDescription("0 0 8 1 * MON *").ResponseCode);
            // MON#6 asks for a sixth Monday, more than any month holds.
            Assert.Equal(CronResult.TooLargeWeekOffset, CronUtility.GetDescription("0 0 8 ? * MON#6 *").ResponseCode);

            Assert.Equal(CronType.Minutes, "0 */5 * */1 * ? *".GetTypeFromCron());
            Assert.Equal(CronType.Days, "0 0 8 1/2 * ? *".GetTypeFromCron());
            Assert.Equal(CronType.Weeks, "0 30 8 ? * MON,WED *".GetTypeFromCron());
            Assert.Equal(CronType.Months, "0 0 8 ? 1-5/2 MON#2 *".GetTypeFromCron());
            Assert.Equal(CronType.Once, "0 0 8 15 3 ? 2030".GetTypeFromCron());
            Assert.Equal("Monday,Wednesday", string.Join(",", CronParser.GetCronObjectFromString("0 30 8 ? * MON,WED *").DayOfWeeks));
            // Full day names parse to the same days as the three-letter forms.
            Assert.Equal("Monday,Wednesday", string.Join(",", CronParser.GetCronObjectFromString("0 30 8 ? * Monday,Wednesday *").DayOfWeeks));
            // 29 February 2028 parses because 2028 is a leap year.
            Assert.Equal(new DateTime(2028, 2, 29), CronParser.GetCronObjectFromString("0 0 8 29 2 ? 2028").Date);
        }
    }
}
