/*
 * Reads the target table's column descriptions from INFORMATION_SCHEMA.COLUMNS and returns them as
 * BulkColumnInfo objects. Without mappings, every column is kept in the order the reader returns
 * them. With mappings, only columns known by a db field name are kept, then reordered to follow
 * the mappings, with names compared case-insensitively.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace BulkExecute {
    public static class TempTable {
        public static List<BulkColumnInfo> GetTableColumns(
            string connectionString,
            string tableName,
            FieldMappings mappings
        ) {
            using (var conn = new SqlConnection(connectionString)) {
                SqlCommand command = conn.CreateCommand();
                // The filter is on table_name alone, so tables of that name in any schema all
                // contribute rows.
                command.CommandText = "select * from information_schema.columns where table_name = @tableName";
                command.Parameters.Add("@tableName", SqlDbType.VarChar).Value = tableName;
                command.CommandType = CommandType.Text;

                conn.Open();
                try {
                    var columns = new List<BulkColumnInfo>();
                    using (IDataReader reader = command.ExecuteReader(CommandBehavior.KeyInfo)) {
                        while (reader.Read()) {
                            BulkColumnInfo column = new BulkColumnInfo().ReadFromReader(reader);
                            if (mappings == null) {
                                columns.Add(column);
                            } else {
                                if (mappings.TryGetDbFieldMap(column.Name, out _)) {
                                    columns.Add(column);
                                }
                            }
                        }
                    }

                    // Columns follow mapping order, and maps without a matching column are
                    // dropped: maps [B, A] over columns A, B, C give [B, A].
                    return mappings == null
                        ? columns
                        : mappings.Select(mapping => columns.Find(m => m.Name.Equals(mapping.DbFieldName, StringComparison.InvariantCultureIgnoreCase))).Where(column => column != null)
                            .ToList();
                } finally {
                    conn.Close();
                }
            }
        }
    }
}
