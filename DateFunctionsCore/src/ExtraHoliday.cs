/*
 * One holiday to add or, with Removed set, to cancel, for years StartYear through EndYear.
 */
namespace DateFunctionsCore
{
    public class ExtraHoliday
    {
        public HolidayDate FixedDate { get; set; }
        public string DateStr { get; set; }
        public int StartYear { get; set; } = 0;
        public int EndYear { get; set; } = 9999;


        public bool Removed{ get; set; }
    }
}
