/*
 * Bulk deletes and updates move rows from a DataTable into a session temp table and then change
 * the target table with one set-based statement. BulkDeleteToSql and BulkUpdateToSql each build
 * the CREATE TABLE text from BulkColumnInfo definitions and a DELETE or UPDATE joined on
 * KeyFields, and cache both in a SqlStrings. For each DataTable they open one connection, create
 * the temp table, bulk copy the rows into it using the FieldMappings pairs, and run the cached
 * statement, which ends by dropping the temp table. FieldMappings translates between class
 * property names and database column names. Numratorfield hands out consecutive ids from a range
 * set through NextId.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace BulkExecute {
    /// <summary>
    /// Describes one target column as read from INFORMATION_SCHEMA.COLUMNS, and renders it as a
    /// column definition for the temp table.
    /// </summary>
    public class BulkColumnInfo {
        /// <summary>
        /// The trimmed column name. ToString wraps it in brackets, but the join and SET clauses
        /// built elsewhere use it without brackets.
        /// </summary>
        public string Name { get; set; }

        public string DataType { get; set; }

        public string UserDataType { get; set; }

        /// <summary>
        /// Despite its name, this holds NUMERIC_PRECISION, and ToString uses it only as the
        /// precision of decimal and numeric columns.
        /// </summary>
        public string Length { get; set; }

        public string Scale { get; set; }

        /// <summary>
        /// Holds CHARACTER_MAXIMUM_LENGTH as text. It is empty for non-character types and "-1" for
        /// (max) types.
        /// </summary>
        public string MaxLength { get; set; }

        /// <summary>
        /// Empty for non-character columns, so those definitions get no COLLATE clause.
        /// </summary>
        public string Collate { get; set; }

        /// <summary>
        /// INFORMATION_SCHEMA reports (max) types with a length of -1.
        /// </summary>
        protected string MaxLengthFormatted => MaxLength.Equals("-1") ? "max" : MaxLength;

        /// <summary>
        /// The reader must already be positioned on a row. Returning this allows a call such as new
        /// BulkColumnInfo().ReadFromReader(reader) to build and fill an instance in one expression.
        /// </summary>
        public BulkColumnInfo ReadFromReader(IDataReader reader) {
            Name = reader["COLUMN_NAME"].ToString().Trim();
            UserDataType = reader["DOMAIN_NAME"].ToString().Trim();
            DataType = reader["DATA_TYPE"].ToString().Trim();
            // ToString() turns DBNull into an empty string, so columns without precision or length
            // end up empty rather than null.
            Length = reader["NUMERIC_PRECISION"].ToString().Trim();
            Scale = reader["NUMERIC_SCALE"].ToString().Trim();
            MaxLength = reader["CHARACTER_MAXIMUM_LENGTH"].ToString().Trim();
            Collate = reader["COLLATION_NAME"].ToString().Trim();
            return this;
        }

        /// <summary>
        /// Builds a definition such as "[Amount] decimal(18,2)" or "[Name] nvarchar(50) COLLATE x".
        /// Only decimal and numeric get precision and scale. Other types, except xml, text and
        /// ntext, get a size whenever a character length is present.
        /// </summary>
        public override string ToString() {
            var field = new System.Text.StringBuilder();
            field.Append("[" + Name + "]");
            field.Append(" " + DataType);
            // Both comparisons ignore case, so "DECIMAL" also matches. Length "18" and Scale "2"
            // give "(18,2)". If those values are empty, the result is "()".
            if (DataType.Equals("decimal", StringComparison.InvariantCultureIgnoreCase) || DataType.Equals("numeric", StringComparison.InvariantCultureIgnoreCase)) {
                field.Append("(" + Length + "," + Scale + ")");
            } else if (!string.IsNullOrWhiteSpace(MaxLength) && !new[] { "xml", "text", "ntext" }.Contains(DataType, StringComparer.InvariantCultureIgnoreCase)) {
                // MaxLengthFormatted is reached only after the whitespace check, so a null
                // MaxLength never reaches its Equals call. For example, DataType "nvarchar" with
                // MaxLength "-1" gives "[Body] nvarchar(max)", while "int" with an empty MaxLength
                // gives just "[Id] int".
                field.Append("(" + MaxLengthFormatted + ")");
            }

            // Keeping the target's collation on the temp column lets the joins and comparisons
            // against T behave as they do on the target.
            if (!string.IsNullOrWhiteSpace(Collate)) {
                field.Append(" COLLATE " + Collate);
            }

            return field.ToString();
        }
    }

    /// <summary>
    /// Holds the two cached statements: the temp table definition and the statement that applies
    /// the staged rows.
    /// </summary>
    public class SqlStrings {
        /// <summary>
        /// An empty or whitespace value here makes the bulk methods return without opening a
        /// connection.
        /// </summary>
        public string TempTable { get; set; }

        /// <summary>
        /// Holds the full batch: the DELETE or UPDATE, any extra SQL, and the DROP of the temp
        /// table.
        /// </summary>
        public string Update { get; set; }
    }

    /// <summary>
    /// All name lookups here ignore case.
    /// </summary>
    public class FieldMappings : List<FieldMap> {
        /// <summary>
        /// Every entry must have a non-null DbFieldName, because Equals is called on each entry's
        /// name.
        /// </summary>
        public bool ExistsDbFieldName(string dbFieldName) {
            return Exists(c => c.DbFieldName.Equals(dbFieldName, StringComparison.InvariantCultureIgnoreCase));
        }

        public bool ExistsClassFieldname(string classFieldname) {
            return Exists(c => c.ClassFieldname.Equals(classFieldname, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Returns the name unchanged when no mapping exists for it.
        /// </summary>
        public string GetDbFieldNamefromClassFieldName(string classFieldname) {
            // Exists and Find each scan the list, and both take the first entry that matches,
            // ignoring case. So with entries "Name" and "NAME", the first one added decides the
            // result.
            if (ExistsClassFieldname(classFieldname)) {
                FieldMap map = Find(c => c.ClassFieldname.Equals(classFieldname, StringComparison.InvariantCultureIgnoreCase));
                if (map != null) {
                    return map.DbFieldName;
                }
            }

            return classFieldname;
        }

        /// <summary>
        /// On success this returns the name it was given, not a mapped name.
        /// </summary>
        public bool TryGetClassFieldname(string classFieldname, out string map) {
            // Use this only as an existence test, because map just echoes the input.
            if (ExistsClassFieldname(classFieldname)) {
                map = classFieldname;
                return true;
            }

            map = null;
            return false;
        }

        /// <summary>
        /// Returns the first entry whose DbFieldName matches, ignoring case, so the caller gets
        /// both names and the KeyField flag.
        /// </summary>
        public bool TryGetDbFieldMap(string dbFieldname, out FieldMap map) {
            if (ExistsDbFieldName(dbFieldname)) {
                map = Find(c => c.DbFieldName.Equals(dbFieldname, StringComparison.InvariantCultureIgnoreCase));
                return true;
            }

            map = null;
            return false;
        }

        /// <summary>
        /// This looks up a DB field name, despite what the parameter name says. On success it
        /// returns the input unchanged.
        /// </summary>
        public bool TryGetDbFieldName(string classFieldname, out string map) {
            if (ExistsDbFieldName(classFieldname)) {
                map = classFieldname;
                return true;
            }

            map = null;
            return false;
        }

        /// <summary>
        /// Returns null rather than throwing when nothing matches, so callers must check the
        /// result.
        /// </summary>
        public FieldMap GetMapFromClassFieldName(string classFieldname) {
            if (ExistsClassFieldname(classFieldname)) {
                return Find(c => c.ClassFieldname.Equals(classFieldname, StringComparison.InvariantCultureIgnoreCase));
            }

            return null;
        }
    }

    /// <summary>
    /// ClassFieldname names the DataTable source column and DbFieldName names the temp table column
    /// it fills during the bulk copy.
    /// </summary>
    public class FieldMap {
        public string ClassFieldname { get; set; }

        public string DbFieldName { get; set; }

        public bool KeyField { get; set; }
    }

    /// <summary>
    /// Deletes target rows that join to the staged rows on every KeyFields column, plus any
    /// ExtExists condition.
    /// </summary>
    public class BulkDeleteToSql<T> {
        /// <summary>
        /// Each operation opens its own connection, and a #temp table is visible only in its own
        /// session, so sharing this name with the update class does not cause a clash.
        /// </summary>
        private const string Temptablename = "#BulkUpdateTempTable";

        private SqlStrings _tempTableString;

        public List<string> KeyFields { get; set; } = new List<string>();

        public string TableName { get; set; }

        public string ExtExists { get; set; }

        public string ConnectionString { get; set; }

        public FieldMappings Mappings { get; set; }

        /// <summary>
        /// The temp table gets every column returned for TableName and Mappings, even though only
        /// the join columns and ExtExists are used by the DELETE.
        /// </summary>
        public SqlStrings GetTempTable() {
            var strings = new SqlStrings();
            List<BulkColumnInfo> columns = TempTable.GetTableColumns(ConnectionString, TableName, Mappings);

            string temptable = "create table #BulkUpdateTempTable ({0})";
            var update = new StringBuilder();
            update.Append("DELETE T FROM ");
            update.Append(TableName);
            update.AppendLine(" T INNER JOIN ");
            update.Append(Temptablename);
            // With no KeyFields and no ExtExists, the ON clause is empty and the SQL is invalid.
            update.AppendLine("  Temp ON (");
            bool firstKey = true;
            // With KeyFields "Id" and "Type", this produces "( T.Id= Temp. Id AND T.Type= Temp.
            // Type ) ".
            if (KeyFields.Any()) {
                update.Append(" ( ");
            }

            foreach (string key in KeyFields) {
                if (!firstKey) {
                    update.Append(" AND ");
                }

                update.Append(" T.");
                update.Append(key);
                update.Append("= Temp. ");
                update.AppendLine(key);
                firstKey = false;
            }

            if (KeyFields.Any()) {
                update.Append(" ) ");
            }

            // firstKey is still true when KeyFields is empty, so ExtExists then forms the whole ON
            // condition without a leading "and". It may refer to the aliases T and Temp.
            if (!string.IsNullOrWhiteSpace(ExtExists)) {
                if (!firstKey) {
                    update.Append(" and ");
                }

                update.Append(" ( ");
                update.Append(ExtExists);
                update.Append(" )");
            }

            update.AppendLine("); ");

            update.AppendLine("DROP TABLE #BulkUpdateTempTable;");

            // Column definitions are joined with commas, for example "create table
            // #BulkUpdateTempTable ([Id] int,[Type] nvarchar(10))".
            strings.TempTable = string.Format(temptable, string.Join(",", columns.Select(c => c.ToString()).ToArray()));
            // string.Format with no arguments still treats braces as format items.
            strings.Update = string.Format(update.ToString());
            return strings;
        }

        /// <summary>
        /// Unlike the insert and update classes, the cache here is keyed on TableName plus
        /// KeyFields. A change to ExtExists or Mappings alone does not rebuild it.
        /// </summary>
        private string _tempTableKey;

        public void DoTableMapping() {
            // The newline keeps the table name apart from the key list. For example, table Orders
            // with keys Id and Type gives "Orders\nId,Type".
            string key = TableName + "\n" + string.Join(",", KeyFields);
            if (_tempTableString == null || _tempTableKey != key) {
                _tempTableString = GetTempTable();
                _tempTableKey = key;
            }
        }

        public void BulkDelete(List<T> dataList, bool addfields = true) {
            BulkDelete(dataList.ToDataTable(Mappings, addfields));
        }

        /// <summary>
        /// DoTableMapping must run first, because _tempTableString is null until it does.
        /// </summary>
        public void BulkDelete(DataTable dt) {
            DoTableMapping();
            if (string.IsNullOrWhiteSpace(_tempTableString.TempTable)) {
                return;
            }

            using (var conn = new SqlConnection(ConnectionString)) {
                using (var command = new SqlCommand("", conn)) {
                    try {
                        // Opening inside the try means Close in the finally also runs when Open
                        // fails. Calling Close on a connection that is not open does not throw.
                        conn.Open();
                        command.CommandText = _tempTableString.TempTable;
                        // The temp table has to exist on this connection before the bulk copy,
                        // because DestinationTableName refers to it.
                        command.ExecuteNonQuery();

                        using (var bulkcopy = new SqlBulkCopy(conn)) {
                            bulkcopy.BulkCopyTimeout = 0;
                            bulkcopy.DestinationTableName = Temptablename;
                            // When Mappings is null, no column mappings are added and SqlBulkCopy
                            // matches columns by ordinal. The DataTable column order must then
                            // follow the order in which the temp table columns were created.
                            foreach (FieldMap map in Mappings ?? new FieldMappings()) {
                                bulkcopy.ColumnMappings.Add(map.ClassFieldname, map.DbFieldName);
                            }

                            bulkcopy.WriteToServer(dt);
                            bulkcopy.Close();
                        }

                        command.CommandTimeout = 0;
                        command.CommandText = _tempTableString.Update;
                        // The DELETE and the DROP go to the server as one batch on the same
                        // session that holds the staged rows.
                        command.ExecuteNonQuery();
                    } finally {
                        conn.Close();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Updates target rows that join to the staged rows on KeyFields. ExtraSql runs after the
    /// UPDATE, while the temp table still exists.
    /// </summary>
    public class BulkUpdateToSql<T> {
        private const string Temptablename = "#BulkUpdateTempTable";

        private SqlStrings _tempTableString;

        public List<string> KeyFields { get; set; } = new List<string>();

        public IList<T> InternalStore { get; set; }

        /// <summary>
        /// Starts as an empty string rather than null. Setting TableName clears the cached SQL so
        /// the next DoTableMapping rebuilds it.
        /// </summary>
        private string _tableName { get; set; } = "";

        public string TableName {
            get => _tableName;
            set {
                _tableName = value;
                _tempTableString = null;
            }
        }

        /// <summary>
        /// Applies only when Mappings is set. Without mappings, key columns are always included in
        /// the SET list.
        /// </summary>
        public bool UpdateKeyfield { get; set; } = false;

        public string ExtExists { get; set; }

        public string ConnectionString { get; set; }

        public FieldMappings Mappings { get; set; }

        /// <summary>
        /// This must be above zero, because Commit divides by it.
        /// </summary>
        public int CommitBatchSize { get; set; } = 1000;

        /// <summary>
        /// Raw SQL that runs before the DROP, so it can read #BulkUpdateTempTable. It passes
        /// through string.Format, so any braces in it are read as format items.
        /// </summary>
        public string ExtraSql { get; set; }

        /// <summary>
        /// InternalStore must not be null. For example, 1001 items with a batch size of 1000 give 1
        /// + 1 = 2 batches, the second holding one row, and each batch gets its own connection and
        /// temp table.
        /// </summary>
        public void Commit() {
            if (InternalStore.Count > 0) {
                int totalcount = ( InternalStore.Count / CommitBatchSize ) + ( ( InternalStore.Count % CommitBatchSize == 0 ) ? 0 : 1 );
                for (int i = 0; i < totalcount; i++) {
                    DataTable dt = InternalStore.Skip(i * CommitBatchSize)
                        .Take(CommitBatchSize)
                        .ToDataTable(Mappings, true);

                    BulkUpdate(dt);
                }
            }
        }

        public SqlStrings GetTempTable() {
            var strings = new SqlStrings();
            List<BulkColumnInfo> columns = TempTable.GetTableColumns(ConnectionString, TableName, Mappings);

            string temptable = "create table #BulkUpdateTempTable ({0})";
            var update = new StringBuilder();
            // The {0} placeholder is filled at the end with the SET list built below.
            update.Append("UPDATE T SET {0} FROM ");
            update.Append(TableName);
            update.AppendLine(" T INNER JOIN ");
            update.Append(Temptablename);
            update.AppendLine("  Temp ON (");
            bool firstKey = true;
            if (KeyFields.Any()) {
                update.Append(" ( ");
            }

            foreach (string key in KeyFields) {
                if (!firstKey) {
                    update.Append(" AND ");
                }

                update.Append(" T.");
                update.Append(key);
                update.Append("= Temp. ");
                update.AppendLine(key);
                firstKey = false;
            }

            if (KeyFields.Any()) {
                update.Append(" ) ");
            }

            if (!string.IsNullOrWhiteSpace(ExtExists)) {
                // This only adds "and" when at least one key was written before it, so ExtExists
                // alone forms the whole ON condition.
                if (!firstKey) {
                    update.Append(" and ");
                }

                update.Append(" ( ");
                update.Append(ExtExists);
                update.Append(" )");
            }

            update.AppendLine("); ");
            if (!string.IsNullOrWhiteSpace(ExtraSql)) {
                update.AppendLine("");
                update.AppendLine(ExtraSql);
            }

            update.AppendLine("DROP TABLE #BulkUpdateTempTable;");

            var updateset = new StringBuilder();
            // Every staged column is set. Key columns are skipped only when mappings are present
            // and UpdateKeyfield is false. The KeyFields match is case-sensitive.
            foreach (string column in columns.Select(column => column.Name)) {
                if (Mappings == null) {
                    if (updateset.Length > 0) {
                        updateset.Append(",");
                    }

                    updateset.Append("T." + column + " = Temp." + column);
                } else if (!KeyFields.Contains(column) || UpdateKeyfield) {
                    if (updateset.Length > 0) {
                        updateset.Append(",");
                    }

                    updateset.Append("T." + column + " = Temp." + column);
                }
            }

            strings.TempTable = string.Format(temptable, string.Join(",", columns.Select(c => c.ToString()).ToArray()));
            // updateset is the only argument, so {0} becomes, for example, "T.Name =
            // Temp.Name,T.Qty = Temp.Qty".
            strings.Update = string.Format(update.ToString(), updateset);
            return strings;
        }

        /// <summary>
        /// The cache persists until TableName is set again. Later changes to KeyFields, ExtExists,
        /// ExtraSql, Mappings or UpdateKeyfield are ignored until then.
        /// </summary>
        public void DoTableMapping() {
            if (_tempTableString == null) {
                _tempTableString = GetTempTable();
            }
        }

        public void BulkUpdate(List<T> dataList, bool addfields = true) {
            BulkUpdate(dataList.ToDataTable(Mappings, addfields));
        }

        /// <summary>
        /// Runs the same create, copy and apply sequence on one connection as BulkDelete. The apply
        /// step here is the cached UPDATE, followed by any ExtraSql and then the DROP.
        /// </summary>
        public void BulkUpdate(DataTable dt) {
            DoTableMapping();
            if (string.IsNullOrWhiteSpace(_tempTableString.TempTable)) {
                return;
            }

            using (var conn = new SqlConnection(ConnectionString)) {
                using (var command = new SqlCommand("", conn)) {
                    try {
                        conn.Open();
                        command.CommandText = _tempTableString.TempTable;
                        command.ExecuteNonQuery();

                        using (var bulkcopy = new SqlBulkCopy(conn)) {
                            bulkcopy.BulkCopyTimeout = 0;
                            bulkcopy.DestinationTableName = Temptablename;
                            foreach (FieldMap map in Mappings ?? new FieldMappings()) {
                                bulkcopy.ColumnMappings.Add(map.ClassFieldname, map.DbFieldName);
                            }

                            bulkcopy.WriteToServer(dt);
                            bulkcopy.Close();
                        }

                        command.CommandTimeout = 0;
                        command.CommandText = _tempTableString.Update;
                        command.ExecuteNonQuery();
                    } finally {
                        conn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Performs the same steps as BulkUpdate. The connection is opened outside the try, so a
        /// failed open skips the finally.
        /// </summary>
        public async Task BulkUpdateAsync(DataTable dt) {
            DoTableMapping();
            if (string.IsNullOrWhiteSpace(_tempTableString.TempTable)) {
                return;
            }

            using (var conn = new SqlConnection(ConnectionString)) {
                using (var command = new SqlCommand("", conn)) {
                    // Awaiting each step in turn keeps the create, the copy and the UPDATE in
                    // order on the single session that owns the temp table.
                    await conn.OpenAsync();
                    try {
                        command.CommandText = _tempTableString.TempTable;
                        await command.ExecuteNonQueryAsync();

                        using (var bulkcopy = new SqlBulkCopy(conn)) {
                            bulkcopy.BulkCopyTimeout = 0;
                            bulkcopy.DestinationTableName = Temptablename;
                            foreach (FieldMap map in Mappings ?? new FieldMappings()) {
                                bulkcopy.ColumnMappings.Add(map.ClassFieldname, map.DbFieldName);
                            }

                            // The DataTable must not be changed while this write is pending.
                            await bulkcopy.WriteToServerAsync(dt);
                            bulkcopy.Close();
                        }

                        command.CommandTimeout = 0;
                        command.CommandText = _tempTableString.Update;
                        await command.ExecuteNonQueryAsync();
                    } finally {
                        conn.Close();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hands out consecutive ids starting at NextId. Setting NextId restarts the offset, so each
    /// batch starts at the start of its reserved range.
    /// </summary>
    public class Numratorfield {
        /// <summary>
        /// The offset added to NextId. It grows by one on each GetNextId call and goes back to zero
        /// whenever NextId is set.
        /// </summary>
        private int _curadd = 0;
        private int _nextId;
        public string FieldName { get; set; }
        public string NumratorName { get; set; }
        public int NextId { get => _nextId; set { _nextId = value; _curadd = 0; } }

        /// <summary>
        /// The post-increment returns the offset before it grows. With NextId at 500, three calls
        /// return 500, 501 and 502.
        /// </summary>
        public int GetNextId() {
            return NextId + ( _curadd++ );
        }
    }
}
