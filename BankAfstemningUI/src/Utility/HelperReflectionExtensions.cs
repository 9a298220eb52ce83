using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using BankAfstemningUI.Properties;

namespace BankAfstemningUI.Utility
{
    public static class HelperReflectionExtensions
    {
        /// <summary>
        /// The caption of a property: its [DisplayName] text, else its name, translated through the
        /// resource "DisplayNames_" + the text with spaces as underscores when there is one.
        /// Example: i => i.Dato with [DisplayName("Dato")] gives Resources.DisplayNames_Dato.
        /// </summary>
        public static string GetPropertyDisplayString<T>(Expression<Func<T, object>> propertyExpression)
        {
            var body = propertyExpression.Body is UnaryExpression unary ? unary.Operand : propertyExpression.Body;
            var member = ((MemberExpression)body).Member;
            var text = member.GetCustomAttribute<DisplayNameAttribute>(true)?.DisplayName ?? member.Name;
            return Resources.ResourceManager.GetString("DisplayNames_" + text.Replace(' ', '_'), Resources.Culture) ?? text;
        }
    }
}
