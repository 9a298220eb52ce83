// Stand-in for SQL Server (stubs/SqlServer): one client session. It runs T-SQL batches, RPC calls
// and bulk loads statement by statement: queries, DML and DDL are translated and run by SQLite; the
// procedural statements (DECLARE, SET, IF, WHILE, BEGIN/END, TRY/CATCH, RETURN, EXEC) and stored
// procedures and functions are run here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Mono.Data.Sqlite;

namespace SqlServer.Engine {
    /// <summary>
    /// Keeps one client's state over its own SQLite connection: the batch, RPC and bulk-load entry
    /// points set the thread-static Current, drop cached catalog data and run statements inside a
    /// chain of frames that hold variables and the temp tables they own, which are dropped when the
    /// frame pops. Every SQLite call goes through Guard, which turns SQLite and conversion
    /// exceptions into numbered T-SQL errors and prefers any error left in PendingError during the
    /// call. BulkLoad works only after _bulkTable has been set, and it clears that value. Query
    /// types each result column from the translator, then the SQLite declared type, then the
    /// values, and widens strings and binaries to the longest value read.
    /// </summary>
    public sealed class RpcParameter {
        public string Name;
        public SqlType Type;
        public object Value;
        public bool Output;
    }

    public sealed class ResultColumn {
        public string Name;
        public SqlType Type;
    }

    public sealed class ResultSet {
        public readonly List<ResultColumn> Columns = new List<ResultColumn>();
        public readonly List<object[]> Rows = new List<object[]>();
    }

    /// <summary>Where a session's results go: the TDS writer, or a capture for INSERT ... EXEC.</summary>
    public interface IResultSink {
        void Result(ResultSet rs);
        void Done(long? count, ushort curCmd);
        void Info(string message, int number);
        void ReturnStatus(int status);
        void ReturnValue(int ordinal, string name, SqlType type, object value);
    }

    public sealed class Variable {
        public SqlType Type;
        public object Value = DBNull.Value;
        public string Table;
    }

    public sealed partial class Session {
        [ThreadStatic]
        public static Session Current;

        const ushort CmdSelect = 0xC1, CmdInsert = 0xC3, CmdDelete = 0xC4, CmdUpdate = 0xC5;

        enum Flow { Normal, Break, Continue, Return }

        sealed class Frame {
            public Frame Parent;
            public IResultSink Sink;
            public string Text;
            public string Procedure = "";
            public bool InFunction;
            public int Id;
            public readonly Dictionary<string, Variable> Vars = new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase);
            public readonly List<string> Tables = new List<string>();
            public object ReturnValue;
        }

        public readonly Database Db;
        public readonly Catalog Catalog;
        public string DatabaseName;
        readonly string _user, _app, _host;
        readonly SqliteConnection _conn;
        Frame _frame;
        int _frameIds;
        int _tempIds;
        public TSqlError PendingError;
        bool _noCount, _fmtOnly;
        long _rowCount;
        object _scopeIdentity = DBNull.Value;
        int _tranCount;
        int _lastError;
        TSqlError _catchError;
        string _bulkTable;

        public Session(Database db, string databaseName, string user, string app, string host) {
            Db = db;
            DatabaseName = databaseName;
            _user = user;
            _app = app;
            _host = host;
            _conn = new SqliteConnection(Database.ConnectionString(db.Path));
            _conn.Open();
            RawExec("PRAGMA busy_timeout = 60000");
            Catalog = new Catalog(this);
        }

        // ================================================================ SQLite access

        public SqliteCommand Raw(string sql) => new SqliteCommand(sql, _conn);

        public void RawExec(string sql) {
            using (var cmd = Raw(sql)) cmd.ExecuteNonQuery();
        }

        void ResetSequence(string table) {
            foreach (string schema in new[] { "main", "temp" }) {
                try {
                    using (var cmd = Raw("DELETE FROM " + schema + ".sqlite_sequence WHERE name = @n")) {
                        cmd.Parameters.AddWithValue("@n", table);
                        cmd.ExecuteNonQuery();
                    }
                } catch (SqliteException) {
                    // No table has had an IDENTITY column yet.
                }
            }
        }

        SqliteCommand Command(string sql, IEnumerable<string> vars) {
            SqliteCommand cmd = Raw(sql);
            foreach (string key in vars) {
                Variable v = FindVariable("@" + key);
                cmd.Parameters.AddWithValue("@" + key, v?.Value ?? DBNull.Value);
            }
            return cmd;
        }

        T Guard<T>(Func<T> action) {
            PendingError = null;
            try {
                return action();
            } catch (SqliteException ex) {
                TSqlError pending = PendingError;
                PendingError = null;
                if (pending != null) throw pending;
                throw MapError(ex);
            } catch (TSqlError) {
                throw;
            } catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException) {
                // Every format, cast or overflow failure gets number 8114 here, whereas SQL Server
                // reports arithmetic overflow as 8115 and some failed conversions under other
                // numbers.
                throw new TSqlError(8114, "Error converting data type: " + ex.Message);
            }
        }

        static TSqlError MapError(SqliteException ex) {
            string msg = ex.Message.Split('\n').Last().Trim();
            string Tail(string prefix) => msg.Substring(msg.IndexOf(prefix, StringComparison.Ordinal) + prefix.Length).Trim();
            if (msg.Contains("no such table:")) return new TSqlError(208, "Invalid object name '" + Tail("no such table:").Replace("main.", "") + "'.");
            if (msg.Contains("no such column:")) return new TSqlError(207, "Invalid column name '" + Tail("no such column:").Split('.').Last().Trim('"') + "'.");
            if (msg.Contains("no such function:")) return new TSqlError(195, "'" + Tail("no such function:") + "' is not a recognized built-in function name.");
            // Any duplicate becomes error 2627 here; SQL Server gives 2627 for a PRIMARY KEY or
            // UNIQUE constraint but 2601 for a duplicate in a unique index.
            if (msg.Contains("UNIQUE constraint failed") || msg.Contains("PRIMARY KEY")) {
                return new TSqlError(2627, "Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key (" + Tail("failed:") + ").", 14);
            }
            if (msg.Contains("NOT NULL constraint failed:")) {
                string[] parts = Tail("failed:").Split('.');
                return new TSqlError(515, "Cannot insert the value NULL into column '" + parts.Last() + "', table '" + parts.First() + "'; column does not allow nulls. INSERT fails.");
            }
            if (msg.Contains("CHECK constraint failed: trunc|")) {
                string[] parts = Tail("failed:").Split('|');
                return new TSqlError(2628, "String or binary data would be truncated in table '" + parts[1] + "', column '" + parts[2] + "'.");
            }
            if (msg.Contains("CHECK constraint failed")) return new TSqlError(547, "The statement conflicted with a CHECK constraint (" + Tail("failed:") + ").");
            if (msg.Contains("already exists")) return new TSqlError(2714, "There is already an object named " + msg.Replace(" already exists", "").Replace("table ", "").Replace("index ", "") + " in the database.");
            if (msg.Contains("syntax error")) return new TSqlError(102, "The SQL Server stand-in could not run the translated statement: " + msg);
            return new TSqlError(50000, "The SQL Server stand-in could not run the statement: " + msg);
        }

        public static TSqlScript ParseScript(string sql) {
            var parser = new TSql160Parser(false);
            TSqlFragment fragment = parser.Parse(new StringReader(sql), out IList<ParseError> errors);
            if (errors.Count > 0) {
                ParseError e = errors[0];
                throw new TSqlError(102, e.Message, 15) { LineNumber = e.Line };
            }
            return (TSqlScript)fragment;
        }

        // ================================================================ entry points

        /// <summary>Runs a batch. GO is a separator of client tools, not T-SQL: only the stand-in's own scripts may use it.</summary>
        public void ExecuteBatch(string sql, IResultSink sink, bool allowGo = false) {
            Current = this;
            Catalog.Invalidate();
            TSqlScript script = ParseScript(sql);
            if (!allowGo && script.ScriptTokenStream.Any(t => t.TokenType == TSqlTokenType.Go)) {
                throw new TSqlError(102, "Incorrect syntax near 'GO'.", 15);
            }
            foreach (TSqlBatch batch in script.Batches) {
                PushFrame(sink, sql);
                try {
                    RunStatements(batch.Statements);
                } finally {
                    PopFrame();
                }
            }
        }

        public void ExecuteRpc(string name, List<RpcParameter> parameters, IResultSink sink) {
            Current = this;
            Catalog.Invalidate();
            string proc = LastPart(name);
            var args = parameters.Select(p => new Argument { Name = p.Name.Length > 0 ? p.Name : null, Value = p.Value, Type = p.Type, Output = p.Output }).ToList();
            int status = CallProcedure(proc, args, sink, true);
            sink.ReturnStatus(status);
            int ordinal = 0;
            foreach (Argument a in args) {
                if (a.Output) sink.ReturnValue(ordinal, a.Name ?? "", a.OutputType ?? a.Type, (a.OutputType ?? a.Type).ToClient(a.OutputValue));
                ordinal++;
            }
        }

        public long BulkLoad(List<string> names, List<object[]> rows) {
            Current = this;
            if (_bulkTable == null) throw new TSqlError(4804, "The bulk load was not announced by an INSERT BULK statement.");
            string table = _bulkTable;
            _bulkTable = null;
            Catalog.Invalidate();
            TableInfo info = Catalog.Table(table) ?? throw new TSqlError(208, "Invalid object name '" + table + "'.");
            var cols = names.Select(n => info.Column(n) ?? throw new TSqlError(207, "Invalid column name '" + n + "'.")).ToList();
            string sql = "INSERT INTO " + Translator.Q(table) + " (" + string.Join(", ", cols.Select(c => Translator.Q(c.Name))) + ") VALUES ("
                + string.Join(", ", cols.Select((c, i) => "@p" + i)) + ")";
            return Guard(() => {
                RawExec("SAVEPOINT bulk");
                try {
                    foreach (object[] row in rows) {
                        using (var cmd = Raw(sql)) {
                            for (int i = 0; i < cols.Count; i++) cmd.Parameters.AddWithValue("@p" + i, SqlType.Convert(row[i], cols[i].Type));
                            cmd.ExecuteNonQuery();
                        }
                    }
                    RawExec("RELEASE bulk");
                } catch {
                    RawExec("ROLLBACK TO bulk");
                    RawExec("RELEASE bulk");
                    throw;
                }
                return (long)rows.Count;
            });
        }

        /// <summary>What a pooled connection's reset does: temp tables dropped, settings back to their defaults.</summary>
        public void Reset() {
            if (_tranCount > 0) {
                try {
                    RawExec("ROLLBACK");
                } catch (SqliteException) {
                }
                _tranCount = 0;
            }
            var temps = new List<string>();
            using (var cmd = Raw("SELECT name FROM sqlite_temp_master WHERE type = 'table'"))
            using (var r = cmd.ExecuteReader()) {
                while (r.Read()) temps.Add(r.GetString(0));
            }
            foreach (string t in temps) RawExec("DROP TABLE IF EXISTS temp." + Translator.Q(t));
            _noCount = false;
            _fmtOnly = false;
            _bulkTable = null;
            _scopeIdentity = DBNull.Value;
            Catalog.Invalidate();
        }

        public void Close() {
            try {
                if (_tranCount > 0) RawExec("ROLLBACK");
            } catch (SqliteException) {
            }
            _conn.Close();
            _conn.Dispose();
        }

        // ================================================================ frames and variables

        void PushFrame(IResultSink sink, string text, bool inFunction = false, string procedure = "") {
            _frame = new Frame { Parent = _frame, Sink = sink, Text = text, InFunction = inFunction, Procedure = procedure, Id = ++_frameIds };
        }

        void PopFrame() {
            Frame f = _frame;
            _frame = f.Parent;
            foreach (string t in f.Tables) {
                try {
                    RawExec("DROP TABLE IF EXISTS temp." + Translator.Q(t));
                } catch (SqliteException) {
                }
            }
            if (f.Tables.Count > 0) Catalog.Invalidate();
        }

        public string VariableKey(string name) {
            var sb = new StringBuilder();
            foreach (char c in name.TrimStart('@').ToLowerInvariant()) sb.Append(char.IsLetterOrDigit(c) && c < 128 ? c : '_');
            return sb.ToString();
        }

        public Variable FindVariable(string name) => _frame != null && _frame.Vars.TryGetValue(VariableKey(name), out Variable v) ? v : null;

        public object GetVariable(string key) => FindVariable(key)?.Value ?? DBNull.Value;

        public void SetVariable(string key, object value) {
            Variable v = FindVariable(key) ?? throw new TSqlError(137, "Must declare the scalar variable \"@" + key + "\".");
            v.Value = SqlType.Convert(value, v.Type);
        }

        public string TableVariable(string name) {
            Variable v = FindVariable(name);
            if (v?.Table == null) throw new TSqlError(1087, "Must declare the table variable \"" + name + "\".");
            return v.Table;
        }

        Variable Declare(string name, SqlType type) {
            string key = VariableKey(name);
            if (_frame.Vars.ContainsKey(key)) throw new TSqlError(134, "The variable name '" + name + "' has already been declared. Variable names must be unique within a query batch or stored procedure.", 15);
            var v = new Variable { Type = type };
            _frame.Vars[key] = v;
            return v;
        }

        public object Global(string name) {
            switch (name) {
                case "rowcount": return _rowCount;
                // Both names return the same value here; in SQL Server @@IDENTITY also picks up
                // identities inserted in other scopes, such as triggers, while SCOPE_IDENTITY does
                // not.
                case "identity":
                case "scope_identity": return _scopeIdentity;
                case "trancount": return (long)_tranCount;
                case "error": return (long)_lastError;
                // Every session reports 51 here; SQL Server gives each session its own id.
                case "spid": return 51L;
                // Always 7 here; in SQL Server this follows SET DATEFIRST and the session
                // language.
                case "datefirst": return 7L;
                // Always -1 here; in SQL Server it is 0 after a successful FETCH.
                case "fetch_status": return -1L;
                case "version": return "Microsoft SQL Server stand-in (T-SQL on SQLite)";
                case "servername":
                case "servicename": return "SQLSTANDIN";
                case "language": return "us_english";
                case "user":
                case "user_name":
                case "suser_name":
                case "suser_sname": return _user;
                case "host_name": return _host;
                case "app_name": return _app;
                case "db_name": return DatabaseName;
                case "error_message": return _catchError?.Message;
                case "error_number": return _catchError == null ? null : (object)(long)_catchError.Number;
                case "error_severity": return _catchError == null ? null : (object)(long)_catchError.Class;
                case "error_state": return _catchError == null ? null : (object)(long)_catchError.State;
                case "error_line": return _catchError == null ? null : (object)(long)_catchError.LineNumber;
                case "error_procedure": return _catchError?.Procedure;
            }
            throw TSqlError.NotSupported("@@" + name);
        }

        // ================================================================ evaluation

        object[] Row(string sql, IEnumerable<string> vars) {
            return Guard(() => {
                using (var cmd = Command(sql, vars))
                using (var r = cmd.ExecuteReader()) {
                    var row = new object[r.FieldCount];
                    if (r.Read()) {
                        for (int i = 0; i < row.Length; i++) row[i] = r.GetValue(i);
                    } else {
                        for (int i = 0; i < row.Length; i++) row[i] = DBNull.Value;
                    }
                    return row;
                }
            });
        }

        object Eval(ScalarExpression e, out SqlType type) {
            var tr = new Translator(this);
            string sql = tr.Expr(e, new Scope(null), out type);
            try {
                return SqlType.ToStorage(Row("SELECT " + sql, tr.Vars)[0]);
            } finally {
                DropTemps(tr);
            }
        }

        bool EvalBool(BooleanExpression b) {
            var tr = new Translator(this);
            string sql = tr.Bool(b, new Scope(null));
            try {
                object v = Row("SELECT CASE WHEN " + sql + " THEN 1 ELSE 0 END", tr.Vars)[0];
                return Convert.ToInt64(v) == 1;
            } finally {
                DropTemps(tr);
            }
        }

        void DropTemps(Translator tr) {
            foreach (string t in tr.TempTables) RawExec("DROP TABLE IF EXISTS temp." + Translator.Q(t));
        }

        long NonQuery(Translator tr, string sql) {
            return Guard(() => {
                using (var cmd = Command(sql, tr.Vars)) return (long)cmd.ExecuteNonQuery();
            });
        }

        /// <summary>Runs a query and types its columns: the translator's static type, else the
        /// declared type of the column SQLite read, else the values themselves.</summary>
        ResultSet Query(Translator tr, string sql, List<OutColumn> cols) {
            return Guard(() => {
                var rs = new ResultSet();
                using (var cmd = Command(sql, tr.Vars))
                using (var r = cmd.ExecuteReader()) {
                    int n = r.FieldCount;
                    bool useStatic = cols != null && cols.Count == n;
                    var raw = new List<object[]>();
                    while (r.Read()) {
                        var row = new object[n];
                        for (int i = 0; i < n; i++) row[i] = r.GetValue(i);
                        raw.Add(row);
                    }
                    for (int i = 0; i < n; i++) {
                        SqlType t = useStatic ? cols[i].Type : SqlType.Unknown;
                        if (!t.IsKnown) t = SqlType.FromDeclared(r.GetDataTypeName(i)) ?? SqlType.Unknown;
                        if (!t.IsKnown) t = Infer(raw.Select(x => x[i]));
                        if (t.IsString && !t.IsMax) {
                            int longest = raw.Select(x => x[i] is string s ? s.Length : 0).DefaultIfEmpty(0).Max();
                            if (longest > t.Length) t = new SqlType(TypeKind.NVarChar, longest > 4000 ? -1 : longest);
                        }
                        if (t.IsBinary && !t.IsMax) {
                            int longest = raw.Select(x => x[i] is byte[] b ? b.Length : 0).DefaultIfEmpty(0).Max();
                            if (longest > t.Length) t = new SqlType(TypeKind.VarBinary, longest > 8000 ? -1 : longest);
                        }
                        string name = useStatic ? cols[i].Name : r.GetName(i);
                        rs.Columns.Add(new ResultColumn { Name = name ?? "", Type = t });
                    }
                    foreach (object[] row in raw) {
                        var values = new object[n];
                        for (int i = 0; i < n; i++) values[i] = rs.Columns[i].Type.ToClient(row[i]);
                        rs.Rows.Add(values);
                    }
                }
                return rs;
            });
        }

        static SqlType Infer(IEnumerable<object> values) {
            var list = values.Where(v => v != null && !(v is DBNull)).ToList();
            if (list.Count == 0) return SqlType.Int;
            if (list.Any(v => v is string)) return SqlType.NVarChar(Math.Max(1, list.Max(v => v is string s ? s.Length : 10)));
            if (list.Any(v => v is byte[])) return SqlType.VarBinaryMax;
            if (list.All(v => v is DateTime)) return SqlType.DateTime;
            if (list.All(v => v is bool)) return SqlType.Bit;
            if (list.All(v => v is Guid)) return SqlType.Guid;
            if (list.All(v => v is long || v is int || v is short || v is byte)) {
                return list.All(v => Convert.ToInt64(v) >= int.MinValue && Convert.ToInt64(v) <= int.MaxValue) ? SqlType.Int : SqlType.BigInt;
            }
            int scale = 0;
            foreach (object v in list) {
                decimal d = SqlType.ToDecimal(SqlType.ToStorage(v));
                string s = d.ToString(System.Globalization.CultureInfo.InvariantCulture);
                int dot = s.IndexOf('.');
                if (dot >= 0) scale = Math.Max(scale, s.Length - dot - 1);
            }
            return SqlType.Decimal(38, Math.Min(scale, 10));
        }

        static string LastPart(string name) {
            string[] parts = name.Split('.');
            return parts[parts.Length - 1].Trim().Trim('[', ']', '"');
        }
    }
}
