/*
 * Layout levels with fixed numeric values, each carrying a Danish display string through
 * StringValue.
 */
using BankFileParser.Extensions;

namespace BankAfstemningUI.Database
{
    public enum LayoutLevel
    {
        [StringValue("Bruger")]
        User =0,
        [StringValue("Fælles")]
        Common=1,
        [StringValue("Gruppe")]
        Group =2,
    }
}
