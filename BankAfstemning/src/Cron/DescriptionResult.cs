/*
 * Pairs a CronResult response code with human-readable text; the constructor sets both, and both
 * stay writable afterwards.
 */
namespace BankAfstemning.Cron
{
    public class DescriptionResult
    {
        public DescriptionResult(CronResult responseCode, string humanReadable)
        {
            ResponseCode = responseCode;
            HumanReadable = humanReadable;
        }

        public CronResult ResponseCode { get; set; }
        public string HumanReadable { get; set; }
    }
}
