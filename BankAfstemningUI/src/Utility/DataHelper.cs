using System;
using BankAfstemning;

namespace BankAfstemningUI.Utility
{
    /// <summary>
    /// The default periods of the reconciliation and the statistics, computed from the user's date
    /// formulas (DateFunctionsCore, e.g. "d" is today).
    /// </summary>
    public static class DataHelper
    {
        public static DateTime GetFromDate() => FromFormula(SystemData.Instance.UserSettings?.FraDato);

        public static DateTime GetToDate() => ToFormula(SystemData.Instance.UserSettings?.TilDato);

        public static DateTime GetStatFromDate() => FromFormula(SystemData.Instance.UserSettings?.FraDatoStat);

        public static DateTime GetStatToDate() => ToFormula(SystemData.Instance.UserSettings?.TilDatoStat);

        /// <summary>
        /// Without a valid formula the period starts on the first day of the current month.
        /// </summary>
        private static DateTime FromFormula(string formula)
        {
            return Evaluate(formula) ?? new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        }

        /// <summary>
        /// Without a valid formula the period ends today.
        /// </summary>
        private static DateTime ToFormula(string formula)
        {
            return Evaluate(formula) ?? DateTime.Today;
        }

        private static DateTime? Evaluate(string formula)
        {
            if (string.IsNullOrWhiteSpace(formula))
                return null;
            try
            {
                var date = new DateFunctionsCore.DateFunctions().ValidateDateCommandStr(formula);
                return date > DateTime.MinValue ? date.Date : (DateTime?)null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
