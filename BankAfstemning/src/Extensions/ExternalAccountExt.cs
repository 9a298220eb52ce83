/*
 * Formats an external account as Name followed by FinSelskabNr-Art in brackets, e.g. "Drift
 * (12-5000)".
 */
using System.Data.SqlClient;
using BankAfstemning.Models;

namespace BankAfstemning.Extensions
{
    public static class ExternalAccountExt
    {
        public static string GetAccountIdentification(this ExternalAccount input)
        {
            return $"{input.Name} ({input.FinSelskabNr}-{input.Art})";
        }
    }
}
