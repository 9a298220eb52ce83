/*
 * Month and day of a yearly holiday, placed in each checked year.
 */
namespace DateFunctionsCore
{
    public class HolidayDate
    {
        public int Month { get; set; }
        public int Day { get; set; }

    }
}
