/*
 * Treats an int as a set of UserSecurityType bit flags, and tests, adds or removes one flag value
 * at a time.
 */
namespace BankAfstemning.Extensions
{

    public static class UserSecurityTypeExt
    {
        public static  bool HasUserSecurityType(this int value, UserSecurityType compare)
        {
            // True only when every bit of compare is set. Value 5 holds 4 and 1 but not 2.
            return (value & (int) compare) == (int) compare;
        }

        /// <summary>
        /// Adds compare only when its full bit pattern is absent and subtracts it only when
        /// present, so repeating a call changes nothing. Adding 4 to 5 leaves 5, and removing 4
        /// gives 1.
        /// </summary>
        private static int SetUserSecurityType(this int value, UserSecurityType compare, bool addType)
        {
            if (addType)
            {
                if (!value.HasUserSecurityType(compare))
                {
                    return value + (int) compare;
                }
            }
            else
            {
                if (value.HasUserSecurityType(compare))
                {
                    return value - (int) compare;
                }
            }

            return value;
        }

        public static int AddUserSecurityType(this int value, UserSecurityType compare)
        {
            return value.SetUserSecurityType(compare, true);
        }

        public static int RemoveUserSecurityType(this int value, UserSecurityType compare)
        {
            return value.SetUserSecurityType(compare, false);
        }
    }
}
