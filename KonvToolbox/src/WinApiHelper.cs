using System;
using System.Text;

namespace KonvToolbox
{
    public static class WinApiHelper
    {
        /// <summary>
        /// One text of the message and stack trace of the exception and of each inner exception,
        /// outermost first; used as a dialog or log text.
        /// </summary>
        public static string FlattenException(this Exception exception)
        {
            var stringBuilder = new StringBuilder();
            while (exception != null)
            {
                stringBuilder.AppendLine(exception.Message);
                stringBuilder.AppendLine(exception.StackTrace);

                exception = exception.InnerException;
            }
            return stringBuilder.ToString();
        }
    }
}
