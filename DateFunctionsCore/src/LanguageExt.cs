/*
 * Maps a language's characters to ValidInput values by position. GetInputChars lists '+', '-' and
 * the twelve unit characters in a fixed order, and ConvertToValidInput casts a character's index
 * in that list to ValidInput, so this order decides each character's meaning. Any unlisted
 * character, digits and lowercase letters included, maps to ViDay. GetWorkingDayCultureInfo builds
 * the holiday calendar from the culture name alone.
 */
using System.Linq;
using DateTimeExtensions.WorkingDays;

namespace DateFunctionsCore
{
    public static class LanguageExt
    {
        public static char[] GetInputChars(this ILanguageSetup language)
        {
            if (language == null) throw new System.ArgumentException("Invalid language");
            return new[]
            {'+',
                '-',
                language.Year,
                language.Day,
                language.Week,
                language.Quarter,
                language.BankDay,
                language.WorkDay,
                language.WeekDay,
                language.FirstOrFifteenth,
                language.Ultimo,
                language.Month,
                language.Eastern,
                language.Primo
            };
        }

        public static ValidInput ConvertToValidInput(this ILanguageSetup language, char input)
        {
            var definedChars = language.GetInputChars().ToList();
            int returnValue = definedChars.IndexOf(input);
            if (returnValue >= 0)
            {
                return (ValidInput)returnValue;
            }
            return ValidInput.ViDay;
        }

        public static WorkingDayCultureInfo GetWorkingDayCultureInfo(this ILanguageSetup language) => new WorkingDayCultureInfo(language.LanguageCulture.Language.Name, null);
    }
}
