/*
 * Turns a SQL string into a SqlCommand on the given connection, with its command timeout disabled.
 */
using System.Data.SqlClient;

namespace BankAfstemning {

    public static class BaSqlCommand 
    {

        public static SqlCommand GetSqlCommand(this string sql, SqlConnection sqlConnection) => new SqlCommand(sql, sqlConnection) {  CommandTimeout = 0 };
    }


}
