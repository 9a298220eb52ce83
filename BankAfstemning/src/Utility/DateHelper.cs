using System;

namespace BankAfstemning.Utility
{
    public static class DateHelper
    {
        /// <summary>
        /// Clamps to 1900-01-01, drops the time and marks the result Local.
        /// </summary>
        public static DateTime MakeValidFirstDate(this DateTime input)
        {
            var firstDate = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
            var date = input <= firstDate ? firstDate : input;
            return new DateTime(date.Year, date.Month, date.Day, 0, 0, 0, 0, DateTimeKind.Local);
        }
        /// <summary>
        /// Mar 15 gives Feb 15. A month end such as Mar 31 gives the last day of February.
        /// </summary>
        public static DateTime GetActualPriorDate(DateTime inputdate)
        {
            // test inputdate er sidste dag i måned
            if (DateTime.DaysInMonth(inputdate.Year, inputdate.Month) != inputdate.Day)
            {
                return inputdate.AddMonths(-1).RemoveTime();
            }
            // da den er slutningen af måned, tager vi første dag i denne og trækker 1
            var tmpDate = new DateTime(inputdate.Year, inputdate.Month, 1, 0, 0, 0, DateTimeKind.Local);
            return tmpDate.AddDays(-1);
        }
        /// <summary>
        /// Mar 15 gives Apr 15. A month end such as Jan 31 gives February's last day, and Feb 28
        /// 2023 gives Mar 31.
        /// </summary>
        public static DateTime GetActualNextDate(DateTime inputdate)
        {
            // test inputdate er sidste dag i måned
            if (DateTime.DaysInMonth(inputdate.Year, inputdate.Month) != inputdate.Day)
            {
                return inputdate.AddMonths(1).RemoveTime();
            }
            // da den er slutningen af måned, tager vi første dag i denne og lægger 2 til
            var tmpDate = new DateTime(inputdate.Year, inputdate.Month, 1, 0, 0, 0, DateTimeKind.Local);
            tmpDate = tmpDate.AddMonths(2);
            return tmpDate.AddDays(-1);
        }

        public static DateTime RemoveTime(this DateTime input)
        {
            return new DateTime(input.Year, input.Month, input.Day, 0, 0, 0, 0, DateTimeKind.Local);
        }
    }
}
