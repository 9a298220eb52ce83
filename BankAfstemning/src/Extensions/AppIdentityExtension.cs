/*
 * Prefixes a SQL connection string with an Application Name made of a fixed label, a dash and the
 * current user name. A string that already contains "Application Name" in any letter case is
 * returned unchanged.
 */
using System;
using System.Data.SqlClient;

namespace BankAfstemning.Extensions
{
    public static class AppIdentityExtension
    {
        public static string SetAppIdentity(this string connectionString)
        {
            string retString = connectionString;

            if (retString.IndexOf("Application Name", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                return retString;    
            }

            string app = @"Valdafen BankAfstemning";
            app += '-';
            app += System.Environment.UserName;

            retString = "Application Name=" + app + ";" + retString ;

            return retString;       
        }
    }
}
