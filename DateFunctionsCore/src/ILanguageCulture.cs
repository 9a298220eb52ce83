/*
 * Pairs a .NET culture with an optional free-form sub-culture string for one language setup.
 */
using System.Globalization;

namespace DateFunctionsCore
{
    public interface ILanguageCulture
    {
        CultureInfo Language { get; set; }
        string SubCulture { get; set; }
    }
}
