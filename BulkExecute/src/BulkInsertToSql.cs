/*
 * Loads rows of T into a SQL Server table through a session temp table: the rows become a
 * DataTable, the temp table is created, numbered fields are filled from a stored procedure, the
 * rows are bulk-copied into the temp table, and one statement copies them into the target and
 * drops the temp table. GetTempTable builds both SQL texts from the target's columns, and
 * DoTableMapping caches them in _tempTableString until TableName changes. Commit splits
 * InternalStore into batches of CommitBatchSize, and each batch runs the whole sequence on a new
 * connection. KeyFields and ExtExists can add a not-exists filter that skips rows already in the
 * target.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace BulkExecute {
    public class BulkInsertToSql<T> {
        /// <summary>
        /// Used as the bulk copy destination and in the insert-select; the create and drop
        /// statements spell the same name literally, so all of them must stay in step.
        /// </summary>
        private const string Temptablename = "#BulkInsertTempTable";

        /// <summary>
        /// Cached create and insert texts; null means they have not been built for the current
        /// TableName yet.
        /// </summary>
        private SqlStrings _tempTableString;

        public List<string> KeyFields { get; set; } = new List<string>();

        public List<Numratorfield> NumratorFields { get; set; } = new List<Numratorfield>();

        public IList<T> InternalStore { get; set; }

        private string _tableName { get; set; }

        public string TableName {
            get => _tableName;
            set {
                _tableName = value;
                // Clearing the cache makes the next DoTableMapping rebuild the SQL for the new
                // table instead of reusing the old table's columns.
                _tempTableString = null;
            }
        }

        public string ConnectionString { get; set; }

        public FieldMappings Mappings { get; set; }

        public bool UseExists { get; set; }

        public string ExtExists { get; set; }

        /// <summary>
        /// Must be positive: zero makes the batch count in Commit throw DivideByZeroException.
        /// </summary>
        public int CommitBatchSize { get; set; } = 1000;

        /// <summary>
        /// When false and Mappings is set, columns named in KeyFields are left out of the insert
        /// column list, though they are still created in the temp table.
        /// </summary>
        public bool InsertKeyfield { get; set; } = false;

        public void Commit() {
            if (InternalStore.Count > 0) {
                // Ceiling division: 2500 rows with a batch size of 1000 gives 2 + 1 = 3 batches,
                // while 2000 rows gives exactly 2.
                int totalcount = ( InternalStore.Count / CommitBatchSize ) + ( ( InternalStore.Count % CommitBatchSize == 0 ) ? 0 : 1 );
                for (int i = 0; i < totalcount; i++) {
                    DataTable dt = InternalStore.Skip(i * CommitBatchSize)
                        .Take(CommitBatchSize)
                        .ToDataTable(Mappings, true, null);

                    BulkInsert(dt);
                }
            }
        }

        public void DoTableMapping() {
            if (_tempTableString == null) {
                _tempTableString = GetTempTable();
            }
        }

        /// <summary>
        /// The insert text keeps {0} and {1} placeholders that are filled at the end with the
        /// target column list and the matching Temp columns; ExtExists is pasted in as raw SQL and
        /// may refer to the aliases T and Temp.
        /// </summary>
        public SqlStrings GetTempTable() {
            var strings = new SqlStrings();
            // With Mappings set, only mapped columns come back, in mapping order.
            List<BulkColumnInfo> columns = TempTable.GetTableColumns(ConnectionString, TableName, Mappings);

            string temptable = "create table #BulkInsertTempTable ({0})";
            var update = new StringBuilder();
            update.Append("Insert into ");
            update.Append(TableName);
            update.AppendLine(" ({0}) ");
            update.Append(" select {1} from ");
            update.Append(Temptablename);
            update.AppendLine("  Temp");
            // With KeyFields {Id} and UseExists this yields "where not exists (select * from X T
            // (NOLOCK) where 1=1 AND ( T.Id= Temp. Id ) )"; the 1=1 lets every following condition
            // begin with AND.
            if (UseExists || !string.IsNullOrWhiteSpace(ExtExists)) {
                update.Append(" where not exists (select * from ");
                update.Append(TableName);
                update.AppendLine(" T (NOLOCK) where 1=1 ");
                bool firstKey = true;
                if (UseExists) {
                    if (KeyFields.Any()) {
                        update.Append("AND ( ");
                    }

                    foreach (string key in KeyFields) {
                        if (!firstKey) {
                            update.Append(" AND ");
                        }

                        update.Append("  T.");
                        update.Append(key);
                        update.Append("= Temp. ");
                        update.AppendLine(key);
                        firstKey = false;
                    }

                    if (KeyFields.Any()) {
                        update.Append(" )");
                    }
                }

                if (!string.IsNullOrWhiteSpace(ExtExists)) {
                    update.Append(" and ");
                    update.Append(" ( ");
                    update.Append(ExtExists);
                    update.Append(" )");
                }

                update.AppendLine(") ");
            }

            // The semicolon ends the insert, so the drop runs as a second statement in the same
            // command.
            update.AppendLine("; ");
            update.AppendLine("DROP TABLE #BulkInsertTempTable;");

            var classFieldName = new StringBuilder();
            var dbFieldName = new StringBuilder();
            foreach (BulkColumnInfo column in columns) {
                // Without Mappings every fetched column is inserted, key fields included.
                if (Mappings == null) {
                    if (classFieldName.Length > 0) {
                        classFieldName.Append(",");
                    }

                    classFieldName.Append(column.Name);
                    if (dbFieldName.Length > 0) {
                        dbFieldName.Append(",");
                    }

                    dbFieldName.Append(" Temp." + column.Name);
                } else if (Mappings.Find(c => c.DbFieldName.Equals(column.Name, StringComparison.InvariantCultureIgnoreCase)) !=
                    null) {
                    // Key columns are skipped here so that the target table can supply their
                    // values, unless InsertKeyfield asks for them.
                    if (InsertKeyfield || !KeyFields.Contains(column.Name)) {
                        if (classFieldName.Length > 0) {
                            classFieldName.Append(",");
                        }

                        classFieldName.Append(column.Name);
                        if (dbFieldName.Length > 0) {
                            dbFieldName.Append(",");
                        }

                        dbFieldName.Append(" Temp." + column.Name);
                    }
                }
            }

            // The temp table gets every fetched column, so it can hold values that the insert then
            // leaves out.
            strings.TempTable = string.Format(temptable, string.Join(",", columns.Select(c => c.ToString()).ToArray()));
            strings.Update = string.Format(update.ToString(), classFieldName, dbFieldName);
            return strings;
        }

        /// <summary>
        /// Runs dbo.sp_GetNextId with the name and count and returns its output value; a null name
        /// is sent as an empty string, and a DB null result gives 0.
        /// </summary>
        public int GetNextId(string tabelNavn, int count) {
            int retur = 0;
            using (var conn = new SqlConnection(ConnectionString)) {
                using (SqlCommand command = conn.CreateCommand()) {
                    command.CommandText = " declare @NextId int " +
                        " exec dbo.sp_GetNextId @TabelNavn, @Count, @NextId output " +
                        " select @NextId ";
                    command.Parameters.AddWithValue("@TabelNavn", tabelNavn ?? string.Empty);
                    command.Parameters.AddWithValue("@Count", count);

                    conn.Open();
                    try {
                        using (SqlDataReader reader = command.ExecuteReader()) {
                            reader.Read();
                            if (!Convert.IsDBNull(reader[0])) {
                                retur = reader.GetInt32(0);
                            }
                        }
                    } finally {
                        conn.Close();
                    }
                }
            }

            return retur;
        }

        public void BulkInsert(List<T> dataList, bool addfields = true) {
            BulkInsert(dataList.ToDataTable(Mappings, addfields));
        }

        public void BulkInsert(DataTable dt) {
            DoTableMapping();
            if (string.IsNullOrWhiteSpace(_tempTableString.TempTable)) {
                return;
            }

            using (var conn = new SqlConnection(ConnectionString)) {
                using (var command = new SqlCommand("", conn)) {
                    conn.Open();
                    try {
                        command.CommandText = _tempTableString.TempTable;
                        command.ExecuteNonQuery();
                        // NextId is set once per batch from the batch's row count, and each row
                        // then takes its value from the field's own GetNextId, in row order.
                        if (NumratorFields.Any()) {
                            foreach (Numratorfield num in NumratorFields) {
                                int count = dt.Rows.Count;
                                num.NextId = GetNextId(num.NumratorName, count);
                            }

                            foreach (DataRow row in dt.Rows) {
                                foreach (Numratorfield num in NumratorFields) {
                                    row[num.FieldName] = num.GetNextId();
                                }
                            }
                        }

                        // The bulk copy must share the open connection, because a # temp table is
                        // visible only to the session that created it.
                        using (var bulkcopy = new SqlBulkCopy(conn)) {
                            // Zero means no time limit for the copy.
                            bulkcopy.BulkCopyTimeout = 0;
                            bulkcopy.DestinationTableName = Temptablename;
                            // DataTable columns are named after class properties, so each map
                            // links ClassFieldname to DbFieldName; without Mappings no mappings
                            // are added and SqlBulkCopy matches columns by position.
                            foreach (FieldMap map in Mappings ?? new FieldMappings()) {
                                bulkcopy.ColumnMappings.Add(map.ClassFieldname, map.DbFieldName);
                            }

                            bulkcopy.WriteToServer(dt);
                            bulkcopy.Close();
                        }

                        // The insert-select and drop also run without a time limit.
                        command.CommandTimeout = 0;
                        command.CommandText = _tempTableString.Update;
                        command.ExecuteNonQuery();
                    } finally {
                        conn.Close();
                    }
                }
            }
        }
    }
}
