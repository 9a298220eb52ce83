/*
 * Extension methods read a column by index or name from a SqlDataReader or DataRow, giving
 * default(T) or a supplied default where the value is DBNull. The reader overloads let lookup and
 * cast errors propagate, while the DataRow overloads catch every exception and return default(T).
 */
using System.Data;
using System.Data.SqlClient;

namespace KonvBririZaToolbox.Db
{
    public static class SqlExtension
    {
        public static T SafeGet<T>(this SqlDataReader reader, int col)
        {
            return !reader.IsDBNull(col) ? reader.GetFieldValue<T>(col) : default(T);
        }
        public static T SafeGet<T>(this SqlDataReader reader, string nameOfColumn)
        {
            // GetOrdinal throws IndexOutOfRangeException for an unknown name, and GetFieldValue<T>
            // throws InvalidCastException when T does not match the column type.
            int ColumnIndex = reader.GetOrdinal(nameOfColumn);
            return !reader.IsDBNull(ColumnIndex) ? reader.GetFieldValue<T>(ColumnIndex) : default(T);
        }
        public static T SafeGet<T>(this SqlDataReader reader, int col, T defaultValue)
        {
            return !reader.IsDBNull(col) ? reader.GetFieldValue<T>(col) : defaultValue;
        }
        public static T SafeGet<T>(this SqlDataReader reader, string nameOfColumn, T defaultValue)
        {
            int ColumnIndex = reader.GetOrdinal(nameOfColumn);
            return !reader.IsDBNull(ColumnIndex) ? reader.GetFieldValue<T>(ColumnIndex) : defaultValue;
        }

        public static T SafeGet<T>(this DataRow reader, int col)
        {
            try
            {
                // A missing column or a failed Field<T> conversion is caught and yields
                // default(T), for example 0 for int.
                return !reader.IsNull(col) ? reader.Field<T>(col) : default(T);
            }
            catch
            {
                return default(T);
            }
        }
        public static T SafeGet<T>(this DataRow reader, string nameOfColumn)
        {
            try
            {
                return !reader.IsNull(nameOfColumn) ? reader.Field<T>(nameOfColumn) : default(T);
            }
            catch
            {
                return default(T);
            }
        }
        public static T SafeGet<T>(this DataRow reader, int col, T defaultValue)
        {
            try
            {
                return !reader.IsNull(col) ? reader.Field<T>(col) : defaultValue;
            }
            catch
            {
                // Here a failure gives default(T), not defaultValue; only DBNull returns
                // defaultValue.
                return default(T);
            }
        }
        public static T SafeGet<T>(this DataRow reader, string nameOfColumn, T defaultValue)
        {
            try
            {
                return !reader.IsNull(nameOfColumn) ? reader.Field<T>(nameOfColumn) : defaultValue;
            }
            catch
            {
                return default(T);
            }
        }
    }
}
