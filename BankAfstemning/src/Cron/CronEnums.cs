/*
 * Enumerations for schedule settings: the schedule kind, plus weekday, day-of-month and month
 * choices. Their Danish Display names are what EnumHelper.GetDisplayValue returns. It also
 * declares result codes named for checking a cron expression.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace BankAfstemning.Cron
{
   /// <summary>
   /// The values run in sequence, 0 to 11, rather than as single bits: Second is 0, Daily 3, Once
   /// 7, Time 8 and webheader 11. Combining members with | therefore yields another member, so
   /// Minutes | Hours gives 3, which is Daily.
   /// </summary>
   [Flags]
   public enum CronType
   {
      Second,
      Minutes,
      Hours,
      Daily,
      Weekly,
      Monthly,
      Yearly,
      Once,
      // CronEditor's tabs name the same schedules.
      Days = Daily,
      Weeks = Weekly,
      Months = Monthly,
      Years = Yearly,
      Time = 8,
      ftpheader,
      identifier,
      webheader
   };

   /// <summary>
   /// Here Monday is 0 and Sunday 6, whereas System.DayOfWeek has Sunday as 0 and Monday as 1, so
   /// casting between the two shifts the day. Day is 7. WorkDay and WeekDay share 8 and the same
   /// display name, so either name shows "Hverdag".
   /// </summary>
   public enum DayOfWeekPeriodicity
   {
      [Display( Name = "Mandag" )]
      Monday,
      [Display( Name = "Tirsdag" )]
      Tuesday,
      [Display( Name = "Onsdag" )]
      Wednesday,
      [Display( Name = "Torsdag" )]
      Thursday,
      [Display( Name = "Fredag" )]
      Friday,
      [Display( Name = "Lørdag" )]
      Saturday,
      [Display( Name = "Søndag" )]
      Sunday,
      [Display( Name = "Dag" )]
      Day,
      [Display( Name = "Hverdag" )]
      WorkDay,
      [Display( Name = "Hverdag" )]
      WeekDay = WorkDay
   }

   /// <summary>
   /// Last is 0, which makes each ordinal equal to its day number, so Fifteenth is 15 and
   /// ThirtyFirst is 31.
   /// </summary>
   public enum DayOfMonthPeriodicity
   {
      [Display( Name = "Sidste" )]
      Last, // kun for måneder
      [Display( Name = "Første" )]
      First,
      [Display( Name = "Anden" )]
      Second,
      [Display( Name = "Tredje" )]
      Third,
      [Display( Name = "Fjerde" )]
      Fourth,
      [Display( Name = "Femte" )]
      Fifth,
      [Display( Name = "Sjette" )]
      Sixth,
      [Display( Name = "Syvende" )]
      Seventh,
      [Display( Name = "Ottende" )]
      Eighth,
      [Display( Name = "Niende" )]
      Ninth,
      [Display( Name = "Tiende" )]
      Tenth,
      [Display( Name = "Ellevte" )]
      Eleventh,
      [Display( Name = "Tolvte" )]
      Twelfth,
      [Display( Name = "Trettende" )]
      Thirteenth,
      [Display( Name = "Fjortende" )]
      Fourteenth,
      [Display( Name = "Femtende" )]
      Fifteenth,
      [Display( Name = "Sekstende" )]
      Sixteenth,
      [Display( Name = "Syttende" )]
      Seventeenth,
      [Display( Name = "Attende" )]
      Eighteenth,
      [Display( Name = "Nittende" )]
      Nineteenth,
      [Display( Name = "Tyvende" )]
      Twentieth,
      [Display( Name = "Enogtyvende" )]
      TwentyFirst,
      [Display( Name = "Toogtyvende" )]
      TwentySecond,
      [Display( Name = "Treogtyvende" )]
      TwentyThird,
      [Display( Name = "Fireogtyvende" )]
      TwentyFourth,
      [Display( Name = "Femogtyvende" )]
      TwentyFifth,
      [Display( Name = "Seksogtyvende " )]
      TwentySixth,
      [Display( Name = "Syvogtyvende " )]
      TwentySeventh,
      [Display( Name = "Otteogtyvende " )]
      TwentyEighth,
      [Display( Name = "Niogtyvende" )]
      TwentyNinth,
      [Display( Name = "Tredivte" )]
      Thirtieth,
      [Display( Name = "Enogtredivte" )]
      ThirtyFirst
   }

   /// <summary>
   /// January starts at 1, so each member equals DateTime.Month for its month; March is 3.
   /// </summary>
   public enum MonthOfYearPeriodicity
   {
      [Display( Name = "Januar" )]
      January = 01,
      [Display( Name = "Februar" )]
      February,
      [Display( Name = "Marts" )]
      March,
      [Display( Name = "April" )]
      April,
      [Display( Name = "Maj" )]
      May,
      [Display( Name = "Juni" )]
      June,
      [Display( Name = "Juli" )]
      July,
      [Display( Name = "August" )]
      August,
      [Display( Name = "September" )]
      September,
      [Display( Name = "Oktober" )]
      October,
      [Display( Name = "November" )]
      November,
      [Display( Name = "December" )]
      December
   }

   /// <summary>
   /// CronOk is 5, not 0. default(CronResult) is MissingCron, so success must be tested against
   /// CronOk.
   /// </summary>
   public enum CronResult
   {
      MissingCron,
      NumberOfElementsNotInRange,
      WrongFormat,
      OnlyDayInMonthOrWeek,
      TooLargeWeekOffset,
      CronOk,
      UnknownError
   }
}
