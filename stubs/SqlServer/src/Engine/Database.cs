// Stand-in for SQL Server (stubs/SqlServer): one database (a SQLite file), its stored procedures
// and functions, and the catalogue that sys.* and INFORMATION_SCHEMA.* views are filled from.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Mono.Data.Sqlite;

namespace SqlServer.Engine {
    public enum RoutineKind { Procedure, ScalarFunction, TableFunction }

    /// <summary>A stored procedure or function: its T-SQL text, kept in the table __routines.</summary>
    public sealed class Routine {
        public string Name;
        public RoutineKind Kind;
        public string Definition;
        public ProcedureStatementBodyBase Body;
        public SqlType ReturnType = SqlType.Unknown;

        public static Routine FromDefinition(string definition) {
            TSqlStatement st = Session.ParseScript(definition).Batches.SelectMany(b => b.Statements).FirstOrDefault();
            var r = new Routine { Definition = definition };
            switch (st) {
                case ProcedureStatementBody p:
                    // Only the base name is kept and the schema part is dropped, so two routines
                    // of one name in different schemas share one key here, whereas SQL Server
                    // keeps them as two objects.
                    r.Name = p.ProcedureReference.Name.BaseIdentifier.Value;
                    r.Kind = RoutineKind.Procedure;
                    r.Body = p;
                    break;
                case FunctionStatementBody f:
                    r.Name = f.Name.BaseIdentifier.Value;
                    r.Body = f;
                    if (f.ReturnType is ScalarFunctionReturnType sr) {
                        r.Kind = RoutineKind.ScalarFunction;
                        r.ReturnType = SqlType.FromReference(sr.DataType);
                    } else {
                        r.Kind = RoutineKind.TableFunction;
                    }
                    break;
                default:
                    throw new TSqlError(111, "The text is not a CREATE PROCEDURE or CREATE FUNCTION statement.");
            }
            return r;
        }

        public string TypeCode => Kind == RoutineKind.Procedure ? "P" : Kind == RoutineKind.ScalarFunction ? "FN"
            : ((FunctionStatementBody)Body).ReturnType is SelectFunctionReturnType ? "IF" : "TF";
    }

    public sealed class Database {
        public readonly string Path;
        readonly object _lock = new object();
        readonly Dictionary<string, Routine> _routines = new Dictionary<string, Routine>(StringComparer.OrdinalIgnoreCase);

        public static string ConnectionString(string path) => "Data Source=" + path + ";Version=3;Pooling=False";

        static Database() {
            TSqlFunction.RegisterAll();
        }

        Database(string path) {
            Path = path;
        }

        /// <summary>Opens a database file; a new one gets the host ERP schema (ErpSchema.sql).</summary>
        public static Database Open(string path) {
            bool isNew = !File.Exists(path) || new FileInfo(path).Length == 0;
            var db = new Database(path);
            using (var conn = new SqliteConnection(ConnectionString(path))) {
                conn.Open();
                Exec(conn, "PRAGMA journal_mode=WAL");
                Exec(conn, "CREATE TABLE IF NOT EXISTS __routines (name TEXT PRIMARY KEY COLLATE NOCASE, definition TEXT)");
                using (var cmd = new SqliteCommand("SELECT definition FROM __routines", conn))
                using (var r = cmd.ExecuteReader()) {
                    while (r.Read()) {
                        Routine routine = Routine.FromDefinition(r.GetString(0));
                        db._routines[routine.Name] = routine;
                    }
                }
            }
            if (isNew) {
                string script;
                using (var s = typeof(Database).Assembly.GetManifestResourceStream("SqlServer.ErpSchema.sql"))
                using (var reader = new StreamReader(s)) {
                    script = reader.ReadToEnd();
                }
                var session = new Session(db, "BririZa", "sa", "SqlServer stand-in", Environment.MachineName);
                try {
                    session.ExecuteBatch(script, new NullSink(), true);
                } finally {
                    session.Close();
                }
            }
            return db;
        }

        static void Exec(SqliteConnection conn, string sql) {
            using (var cmd = new SqliteCommand(sql, conn)) cmd.ExecuteNonQuery();
        }

        public Routine FindRoutine(string name) {
            lock (_lock) {
                return _routines.TryGetValue(name, out Routine r) ? r : null;
            }
        }

        public List<Routine> Routines() {
            lock (_lock) {
                return _routines.Values.ToList();
            }
        }

        public void SaveRoutine(Routine r, SqliteConnection conn) {
            lock (_lock) {
                using (var cmd = new SqliteCommand("INSERT OR REPLACE INTO __routines (name, definition) VALUES (@n, @d)", conn)) {
                    cmd.Parameters.AddWithValue("@n", r.Name);
                    cmd.Parameters.AddWithValue("@d", r.Definition);
                    cmd.ExecuteNonQuery();
                }
                _routines[r.Name] = r;
            }
        }

        public void DropRoutine(string name, SqliteConnection conn) {
            lock (_lock) {
                using (var cmd = new SqliteCommand("DELETE FROM __routines WHERE name = @n", conn)) {
                    cmd.Parameters.AddWithValue("@n", name);
                    cmd.ExecuteNonQuery();
                }
                _routines.Remove(name);
            }
        }
    }

    public sealed class ColumnInfo {
        public string Name;
        public SqlType Type;
        public bool NotNull;
        public bool Identity;
        public bool PrimaryKey;
        public string Default;
    }

    public sealed class TableInfo {
        public string Name;
        public bool Temp;
        public bool View;
        public List<ColumnInfo> Columns = new List<ColumnInfo>();
        public List<OutColumn> OutColumns => Columns.Select(c => new OutColumn(c.Name, c.Type)).ToList();
        public ColumnInfo Column(string name) => Columns.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>What the session's SQLite connection holds: tables, views, temp tables; plus routines.</summary>
    public sealed class Catalog {
        readonly Session _s;
        readonly Dictionary<string, TableInfo> _cache = new Dictionary<string, TableInfo>(StringComparer.OrdinalIgnoreCase);

        public Catalog(Session session) {
            _s = session;
        }

        public void Invalidate() => _cache.Clear();

        public static bool IsInternal(string name) => name.StartsWith("__") || name.StartsWith("sqlite_") || name.StartsWith("sys.", StringComparison.OrdinalIgnoreCase)
            || name.StartsWith("INFORMATION_SCHEMA.", StringComparison.OrdinalIgnoreCase) || name.StartsWith("@");

        public TableInfo Table(string name) {
            if (_cache.TryGetValue(name, out TableInfo cached)) return cached;
            TableInfo info = null;
            foreach (string schema in new[] { "temp", "main" }) {
                string type = null, sql = null;
                using (var cmd = _s.Raw("SELECT type, sql FROM " + (schema == "temp" ? "sqlite_temp_master" : "sqlite_master") + " WHERE type IN ('table','view') AND name = @n COLLATE NOCASE")) {
                    cmd.Parameters.AddWithValue("@n", name);
                    using (var r = cmd.ExecuteReader()) {
                        if (r.Read()) {
                            type = r.GetString(0);
                            sql = r.IsDBNull(1) ? "" : r.GetString(1);
                        }
                    }
                }
                if (type == null) continue;
                info = new TableInfo { Name = name, Temp = schema == "temp", View = type == "view" };
                bool autoinc = sql.IndexOf("AUTOINCREMENT", StringComparison.OrdinalIgnoreCase) >= 0;
                using (var cmd = _s.Raw("PRAGMA " + schema + ".table_info(" + Translator.Q(name) + ")"))
                using (var r = cmd.ExecuteReader()) {
                    while (r.Read()) {
                        string decl = r.IsDBNull(2) ? "" : r.GetString(2);
                        var col = new ColumnInfo {
                            Name = r.GetString(1),
                            Type = SqlType.FromDeclared(decl) ?? SqlType.Unknown,
                            NotNull = Convert.ToInt64(r.GetValue(3)) != 0,
                            Default = r.IsDBNull(4) ? null : r.GetValue(4).ToString(),
                            PrimaryKey = Convert.ToInt64(r.GetValue(5)) != 0
                        };
                        col.Identity = autoinc && col.PrimaryKey && decl.Equals("INTEGER", StringComparison.OrdinalIgnoreCase);
                        info.Columns.Add(col);
                    }
                }
                if (info.View) {
                    using (var cmd = _s.Raw("SELECT * FROM " + Translator.Q(name) + " LIMIT 0"))
                    using (var r = cmd.ExecuteReader()) {
                        for (int i = 0; i < r.FieldCount && i < info.Columns.Count; i++) {
                            SqlType t = SqlType.FromDeclared(r.GetDataTypeName(i));
                            if (t != null && t.IsKnown) info.Columns[i].Type = t;
                        }
                    }
                }
                break;
            }
            if (info != null) _cache[name] = info;
            return info;
        }

        sealed class ObjectRow {
            public string Name;
            public string Type;
            public string Parent;
        }

        List<ObjectRow> Objects() {
            var list = new List<ObjectRow>();
            // Temp tables are listed beside the database's own objects, so they show up in
            // sys.objects, sys.tables and INFORMATION_SCHEMA here, whereas SQL Server lists them
            // under tempdb.
            using (var cmd = _s.Raw("SELECT name, type, tbl_name FROM sqlite_master WHERE type IN ('table','view','index') UNION ALL SELECT name, type, tbl_name FROM sqlite_temp_master WHERE type IN ('table','view','index')"))
            using (var r = cmd.ExecuteReader()) {
                while (r.Read()) {
                    string name = r.GetString(0), type = r.GetString(1);
                    if (IsInternal(name)) continue;
                    if (type == "index") {
                        if (name.StartsWith("sqlite_")) continue;
                        list.Add(new ObjectRow { Name = name.Substring(name.IndexOf('.') + 1), Type = "IX", Parent = r.GetString(2) });
                    } else {
                        list.Add(new ObjectRow { Name = name, Type = type == "table" ? "U" : "V" });
                    }
                }
            }
            foreach (Routine routine in _s.Db.Routines()) list.Add(new ObjectRow { Name = routine.Name, Type = routine.TypeCode });
            return list;
        }

        /// <summary>
        /// The id comes only from the lower-cased name (a hash kept to 30 bits, plus 1000), so an
        /// object that is dropped and created again gets the same id; SQL Server gives a recreated
        /// object a new object_id.
        /// </summary>
        public static int Id(string name) {
            uint h = 2166136261;
            foreach (char c in name.ToLowerInvariant()) {
                h ^= c;
                h *= 16777619;
            }
            return (int)(h & 0x3FFFFFFF) + 1000;
        }

        static string LastPart(string name) {
            string[] parts = name.Split('.');
            return parts[parts.Length - 1].Trim().Trim('[', ']', '"');
        }

        public object ObjectId(string name, string type) {
            string n = LastPart(name);
            string t = type?.Trim().ToUpperInvariant();
            foreach (ObjectRow o in Objects()) {
                if (o.Type == "IX" || !string.Equals(o.Name, n, StringComparison.OrdinalIgnoreCase)) continue;
                if (t == null || t == o.Type || (t == "U" && o.Type == "U")) return (long)Id(o.Name);
            }
            return null;
        }

        public object ObjectName(long id) {
            foreach (ObjectRow o in Objects()) {
                if (o.Type != "IX" && Id(o.Name) == id) return o.Name;
            }
            return null;
        }

        public object ColumnLength(string table, string column) {
            TableInfo info = Table(LastPart(table));
            ColumnInfo col = info?.Column(column);
            if (col == null) return null;
            return (long)ByteLength(col.Type);
        }

        static int ByteLength(SqlType t) {
            switch (t.Kind) {
                case TypeKind.Bit:
                case TypeKind.TinyInt: return 1;
                case TypeKind.SmallInt: return 2;
                case TypeKind.Int:
                case TypeKind.Real: return 4;
                case TypeKind.Decimal: return t.Precision <= 9 ? 5 : t.Precision <= 19 ? 9 : t.Precision <= 28 ? 13 : 17;
                case TypeKind.Date: return 3;
                case TypeKind.UniqueIdentifier: return 16;
                case TypeKind.NVarChar:
                case TypeKind.NChar: return t.Length < 0 ? -1 : t.Length * 2;
                case TypeKind.VarChar:
                case TypeKind.Char:
                case TypeKind.VarBinary:
                case TypeKind.Binary: return t.Length;
                case TypeKind.Text:
                case TypeKind.NText:
                case TypeKind.Image: return 16;
                case TypeKind.Xml: return -1;
                default: return 8;
            }
        }

        // ------------------------------------------------------------ sys.* and INFORMATION_SCHEMA.*

        static readonly Dictionary<string, string> SystemTables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
            ["sys.objects"] = "name nvarchar(128), object_id int, principal_id int, schema_id int, parent_object_id int, type char(2), type_desc nvarchar(60), create_date datetime, modify_date datetime, is_ms_shipped bit",
            ["sys.tables"] = "name nvarchar(128), object_id int, schema_id int, type char(2), type_desc nvarchar(60), create_date datetime, modify_date datetime",
            ["sys.views"] = "name nvarchar(128), object_id int, schema_id int, type char(2), type_desc nvarchar(60)",
            ["sys.procedures"] = "name nvarchar(128), object_id int, schema_id int, type char(2), type_desc nvarchar(60)",
            ["sys.sysobjects"] = "name nvarchar(128), id int, xtype char(2), type char(2), uid smallint, parent_obj int",
            ["sys.columns"] = "object_id int, name nvarchar(128), column_id int, max_length smallint, precision tinyint, scale tinyint, is_nullable bit, is_identity bit",
            ["sys.indexes"] = "object_id int, name nvarchar(128), index_id int, is_unique bit, is_primary_key bit",
            ["sys.schemas"] = "name nvarchar(128), schema_id int, principal_id int",
            ["INFORMATION_SCHEMA.TABLES"] = "TABLE_CATALOG nvarchar(128), TABLE_SCHEMA nvarchar(128), TABLE_NAME nvarchar(128), TABLE_TYPE varchar(10)",
            ["INFORMATION_SCHEMA.COLUMNS"] = "TABLE_CATALOG nvarchar(128), TABLE_SCHEMA nvarchar(128), TABLE_NAME nvarchar(128), COLUMN_NAME nvarchar(128), ORDINAL_POSITION int, COLUMN_DEFAULT nvarchar(4000), IS_NULLABLE varchar(3), DATA_TYPE nvarchar(128), CHARACTER_MAXIMUM_LENGTH int, CHARACTER_OCTET_LENGTH int, NUMERIC_PRECISION tinyint, NUMERIC_PRECISION_RADIX smallint, NUMERIC_SCALE int, DATETIME_PRECISION smallint, CHARACTER_SET_NAME nvarchar(128), COLLATION_NAME nvarchar(128), DOMAIN_SCHEMA nvarchar(128), DOMAIN_NAME nvarchar(128)",
            ["INFORMATION_SCHEMA.ROUTINES"] = "ROUTINE_CATALOG nvarchar(128), ROUTINE_SCHEMA nvarchar(128), ROUTINE_NAME nvarchar(128), ROUTINE_TYPE nvarchar(20)"
        };

        public const string DefaultCollation = "SQL_Latin1_General_CP1_CI_AS";

        /// <summary>Fills the temp table that stands for a catalogue view and returns its name.</summary>
        public string SystemTable(string schema, string name) {
            string full = (schema.Equals("sys", StringComparison.OrdinalIgnoreCase) ? "sys." : "INFORMATION_SCHEMA.") + name;
            string key = SystemTables.Keys.FirstOrDefault(k => k.Equals(full, StringComparison.OrdinalIgnoreCase));
            if (key == null) throw TSqlError.NotSupported("the catalogue view " + full);
            string q = Translator.Q(key);
            // The temp table is dropped and filled again on each request, so the view is a
            // snapshot taken when it is asked for, not a live view as in SQL Server.
            _s.RawExec("DROP TABLE IF EXISTS temp." + q);
            string cols = string.Join(", ", SystemTables[key].Split(',').Select(c => {
                var parts = c.Trim().Split(' ');
                return Translator.Q(parts[0]) + " " + parts[1] + (parts[1].Contains("char") ? " COLLATE CI" : "");
            }));
            _s.RawExec("CREATE TEMP TABLE " + q + " (" + cols + ")");
            var rows = new List<object[]>();
            List<ObjectRow> objects = Objects();
            string db = _s.DatabaseName;
            string Desc(string t) => t == "U" ? "USER_TABLE" : t == "V" ? "VIEW" : t == "P" ? "SQL_STORED_PROCEDURE" : t == "FN" ? "SQL_SCALAR_FUNCTION"
                : t == "IF" ? "SQL_INLINE_TABLE_VALUED_FUNCTION" : "SQL_TABLE_VALUED_FUNCTION";
            switch (key) {
                case "sys.objects":
                    // Creation and modification dates are one fixed value here, not the times SQL
                    // Server records.
                    foreach (ObjectRow o in objects.Where(o => o.Type != "IX")) rows.Add(new object[] { o.Name, Id(o.Name), null, 1, 0, o.Type, Desc(o.Type), "2000-01-01 00:00:00.000", "2000-01-01 00:00:00.000", 0 });
                    break;
                case "sys.tables":
                    foreach (ObjectRow o in objects.Where(o => o.Type == "U")) rows.Add(new object[] { o.Name, Id(o.Name), 1, "U", "USER_TABLE", "2000-01-01 00:00:00.000", "2000-01-01 00:00:00.000" });
                    break;
                case "sys.views":
                    foreach (ObjectRow o in objects.Where(o => o.Type == "V")) rows.Add(new object[] { o.Name, Id(o.Name), 1, "V", "VIEW" });
                    break;
                case "sys.procedures":
                    foreach (ObjectRow o in objects.Where(o => o.Type == "P")) rows.Add(new object[] { o.Name, Id(o.Name), 1, "P", Desc("P") });
                    break;
                case "sys.sysobjects":
                    foreach (ObjectRow o in objects.Where(o => o.Type != "IX")) rows.Add(new object[] { o.Name, Id(o.Name), o.Type, o.Type, 1, 0 });
                    break;
                case "sys.schemas":
                    rows.Add(new object[] { "dbo", 1, 1 });
                    rows.Add(new object[] { "sys", 4, 4 });
                    rows.Add(new object[] { "INFORMATION_SCHEMA", 3, 3 });
                    break;
                case "sys.indexes":
                    // index_id is the hash of the index name, and is_unique and is_primary_key are
                    // always 0, unlike SQL Server, which numbers indexes within their table and
                    // flags unique and primary-key ones.
                    foreach (ObjectRow o in objects.Where(o => o.Type == "IX")) rows.Add(new object[] { Id(o.Parent), o.Name, Id(o.Name), 0, 0 });
                    break;
                case "INFORMATION_SCHEMA.TABLES":
                    foreach (ObjectRow o in objects.Where(o => o.Type == "U" || o.Type == "V")) rows.Add(new object[] { db, "dbo", o.Name, o.Type == "U" ? "BASE TABLE" : "VIEW" });
                    break;
                case "INFORMATION_SCHEMA.ROUTINES":
                    foreach (ObjectRow o in objects.Where(o => o.Type == "P" || o.Type == "FN" || o.Type == "IF" || o.Type == "TF")) rows.Add(new object[] { db, "dbo", o.Name, o.Type == "P" ? "PROCEDURE" : "FUNCTION" });
                    break;
                case "sys.columns":
                case "INFORMATION_SCHEMA.COLUMNS":
                    foreach (ObjectRow o in objects.Where(o => o.Type == "U" || o.Type == "V")) {
                        TableInfo info = Table(o.Name);
                        if (info == null) continue;
                        int ordinal = 0;
                        foreach (ColumnInfo c in info.Columns) {
                            ordinal++;
                            SqlType t = c.Type;
                            if (key == "sys.columns") {
                                // Precision is filled only for decimal and is 0 for every other
                                // type, whereas SQL Server also reports it for other numeric
                                // types, such as 10 for int.
                                rows.Add(new object[] { Id(o.Name), c.Name, ordinal, ByteLength(t), t.Kind == TypeKind.Decimal ? t.Precision : 0, t.Scale, c.NotNull ? 0 : 1, c.Identity ? 1 : 0 });
                                continue;
                            }
                            int? chars = t.IsString || t.IsBinary ? t.IsMax ? -1 : t.Length : (int?)null;
                            int? octets = chars == null ? null : chars < 0 ? -1 : t.IsUnicode ? chars * 2 : chars;
                            int? precision = t.IsInteger ? (t.Kind == TypeKind.BigInt ? 19 : t.Kind == TypeKind.Int ? 10 : t.Kind == TypeKind.SmallInt ? 5 : t.Kind == TypeKind.TinyInt ? 3 : (int?)null)
                                : t.Kind == TypeKind.Decimal ? t.Precision : t.Kind == TypeKind.Money ? 19 : t.Kind == TypeKind.Float ? 53 : t.Kind == TypeKind.Real ? 24 : (int?)null;
                            int? scale = t.IsInteger && t.Kind != TypeKind.Bit ? 0 : t.Kind == TypeKind.Decimal ? t.Scale : t.Kind == TypeKind.Money ? 4 : (int?)null;
                            rows.Add(new object[] {
                                db, "dbo", o.Name, c.Name, ordinal, c.Default, c.NotNull ? "NO" : "YES", c.Type.IsKnown ? t.Name : "sql_variant", chars, octets,
                                precision, precision == null ? null : (int?)(t.Kind == TypeKind.Float || t.Kind == TypeKind.Real ? 2 : 10), scale, t.IsDate ? 3 : (int?)null,
                                t.IsString ? (t.IsUnicode ? "UNICODE" : "iso_1") : null, t.IsString ? DefaultCollation : null, null, null
                            });
                        }
                    }
                    break;
            }
            if (rows.Count > 0) {
                int n = rows[0].Length;
                string insert = "INSERT INTO " + q + " VALUES (" + string.Join(", ", Enumerable.Range(0, n).Select(i => "@p" + i)) + ")";
                _s.RawExec("SAVEPOINT sysfill");
                foreach (object[] row in rows) {
                    using (var cmd = _s.Raw(insert)) {
                        for (int i = 0; i < n; i++) cmd.Parameters.AddWithValue("@p" + i, row[i] ?? DBNull.Value);
                        cmd.ExecuteNonQuery();
                    }
                }
                _s.RawExec("RELEASE sysfill");
            }
            _cache.Remove(key);
            return key;
        }
    }

    public sealed class NullSink : IResultSink {
        public void Result(ResultSet rs) { }
        public void Done(long? count, ushort curCmd) { }
        public void Info(string message, int number) { }
        public void ReturnStatus(int status) { }
        public void ReturnValue(int ordinal, string name, SqlType type, object value) { }
    }
}
