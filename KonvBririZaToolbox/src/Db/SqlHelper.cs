/*
 * Turns a value into text for a SQL statement, picking the format by the value's exact runtime
 * type: dates become a convert call, strings are quoted, decimals and floats use a '.' separator,
 * and anything else goes through invariant-culture Convert.ToString.
 */
using System;
using System.Globalization;

namespace KonvBririZaToolbox.Db
{
    public static class SqlHelper
    {
        /// <summary>
        /// value must not be null, because GetType is called on it first. Types are matched
        /// exactly, so an int 42 falls through to the last line and becomes "42".
        /// </summary>
        public static string ConvertToSqlString(this object value)
        {
            Type type = value.GetType();
            if (type == typeof(System.DateTime))
            {
                return DateTimeToSqlString(Convert.ToDateTime(value));
            }
            if (type == typeof(string))
            {
                return StringToSqlString(value);
            }
            if (type == typeof(decimal))
            {
                return DecimalToSqlString(value);
            }
            if (type == typeof(float))
            {
                return FloatToSqlString(value);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
        private static string FloatToSqlString(object value)
        {
            if (value == null)
            {
                return "NULL";
            }
            float valueAsDecimal = (float)Convert.ChangeType(value, typeof(float));
            // The separator is fixed to '.' whatever the thread culture, so 1.5f becomes "1.5"
            // even where ',' is the local decimal mark.
            NumberFormatInfo myNumberFormatInfo = new NumberFormatInfo() { NumberDecimalSeparator = "."};

            return valueAsDecimal.ToString(myNumberFormatInfo);
        }
        private static string DecimalToSqlString(object value)
        {
            if (value == null)
            {
                return "NULL";
            }
            decimal valueAsDecimal = (decimal)Convert.ChangeType(value, typeof(decimal));
            NumberFormatInfo myNumberFormatInfo = new NumberFormatInfo() { NumberDecimalSeparator = "." };

            return valueAsDecimal.ToString(myNumberFormatInfo);
        }

        private static string StringToSqlString(object value)
        {
            if (value == null)
            {
                return "NULL";
            }
            // Each single quote is doubled before wrapping, so it's becomes 'it''s'.
            var valueAsString = value.ToString().Replace("'", "''");
            string sqlString = "'" + valueAsString + "'";
            return sqlString;
        }

        private static string DateTimeToSqlString(DateTime value)
        {
            // Style 121 tells SQL Server to read the text as yyyy-mm-dd hh:mi:ss.mmm; the parts
            // are written with default integer formatting.
            return string.Format("convert(DateTime, '{0}-{1}-{2} {3}:{4}:{5}.{6}', 121)", value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, value.Millisecond);
        }

    }
}
