/*
 * Pairs the de-DE culture with a SubCulture, null by default and matched as empty.
 */
using System.Globalization;

namespace DateFunctionsCore.Languages
{
    public class DeLanguageCulture : ILanguageCulture
    {
        public string SubCulture { get; set; }
        public CultureInfo Language { get; set; } = CultureInfo.GetCultureInfo("de-DE");
    }
}
