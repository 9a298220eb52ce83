// Stand-in for SQL Server (stubs/SqlServer): the statements a session runs one by one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServer.Engine {
    public sealed partial class Session {
        Flow RunStatements(IList<TSqlStatement> statements) {
            foreach (TSqlStatement st in statements) {
                Flow f = Run(st);
                if (f != Flow.Normal) return f;
            }
            return Flow.Normal;
        }

        Flow Run(TSqlStatement st) {
            try {
                if (_fmtOnly && !(st is SelectStatement || st is PredicateSetStatement || st is BeginEndBlockStatement || st is IfStatement)) return Flow.Normal;
                return RunCore(st);
            } catch (TSqlError e) {
                if (e.LineNumber == 0) e.LineNumber = st.StartLine;
                if (string.IsNullOrEmpty(e.Procedure)) e.Procedure = _frame.Procedure;
                _lastError = e.Number;
                throw;
            }
        }

        Flow RunCore(TSqlStatement st) {
            switch (st) {
                case BeginEndBlockStatement b:
                    return RunStatements(b.StatementList.Statements);
                case IfStatement i:
                    if (EvalBool(i.Predicate)) return Run(i.ThenStatement);
                    return i.ElseStatement != null ? Run(i.ElseStatement) : Flow.Normal;
                case WhileStatement w:
                    while (EvalBool(w.Predicate)) {
                        Flow f = Run(w.Statement);
                        if (f == Flow.Break) break;
                        if (f == Flow.Return) return f;
                    }
                    return Flow.Normal;
                case BreakStatement _:
                    return Flow.Break;
                case ContinueStatement _:
                    return Flow.Continue;
                case ReturnStatement r:
                    _frame.ReturnValue = r.Expression == null ? null : Eval(r.Expression, out _);
                    return Flow.Return;
                case DeclareVariableStatement d:
                    foreach (DeclareVariableElement e in d.Declarations) {
                        Variable v = Declare(e.VariableName.Value, SqlType.FromReference(e.DataType));
                        if (e.Value != null) v.Value = SqlType.Convert(Eval(e.Value, out SqlType vt), v.Type, vt);
                    }
                    return Flow.Normal;
                case DeclareTableVariableStatement dt:
                    DeclareTable(dt.Body, null);
                    return Flow.Normal;
                case SetVariableStatement s:
                    SetVariable(s);
                    return Flow.Normal;
                case SelectStatement sel:
                    ExecSelect(sel);
                    return Flow.Normal;
                case InsertStatement ins:
                    ExecInsert(ins);
                    return Flow.Normal;
                case UpdateStatement upd: {
                    var tr = new Translator(this);
                    string sql = tr.Update(upd, out _);
                    Dml(tr, sql, CmdUpdate);
                    return Flow.Normal;
                }
                case DeleteStatement del: {
                    var tr = new Translator(this);
                    string sql = tr.Delete(del, out _);
                    Dml(tr, sql, CmdDelete);
                    return Flow.Normal;
                }
                case ExecuteStatement ex:
                    ExecExecute(ex);
                    return Flow.Normal;
                case TryCatchStatement tc: {
                    try {
                        return RunStatements(tc.TryStatements.Statements);
                    } catch (TSqlError e) {
                        TSqlError outer = _catchError;
                        _catchError = e;
                        try {
                            return RunStatements(tc.CatchStatements.Statements);
                        } finally {
                            _catchError = outer;
                        }
                    }
                }
                case PredicateSetStatement ps:
                    if ((ps.Options & SetOptions.NoCount) != 0) _noCount = ps.IsOn;
                    if ((ps.Options & SetOptions.FmtOnly) != 0) _fmtOnly = ps.IsOn;
                    return Flow.Normal;
                // SET IDENTITY_INSERT, SET TRANSACTION ISOLATION LEVEL, GRANT, DENY and REVOKE are
                // accepted and do nothing in this stub. SQL Server applies them; for example, it
                // lets explicit values into an identity column only while IDENTITY_INSERT is ON.
                case SetIdentityInsertStatement _:
                case SetTransactionIsolationLevelStatement _:
                case GrantStatement _:
                case DenyStatement _:
                case RevokeStatement _:
                    return Flow.Normal;
                case SetCommandStatement g:
                    foreach (SetCommand c in g.Commands) {
                        // Only SET LOCK_TIMEOUT and SET DEADLOCK_PRIORITY pass here, and both are
                        // ignored. Every other SET command of this kind throws, whereas SQL Server
                        // accepts ones such as SET LANGUAGE or SET DATEFORMAT.
                        if (!(c is GeneralSetCommand gc) || gc.CommandType != GeneralSetCommandType.LockTimeout && gc.CommandType != GeneralSetCommandType.DeadlockPriority) {
                            throw TSqlError.NotSupported("SET " + ((c as GeneralSetCommand)?.CommandType.ToString() ?? c.GetType().Name));
                        }
                    }
                    return Flow.Normal;
                case UseStatement u:
                    // USE accepts only this session's own database name, in any letter case. SQL
                    // Server would switch to another existing database instead of raising 911.
                    if (!u.DatabaseName.Value.Equals(DatabaseName, StringComparison.OrdinalIgnoreCase)) throw new TSqlError(911, "Database '" + u.DatabaseName.Value + "' does not exist. Make sure that the name is entered correctly.");
                    return Flow.Normal;
                case PrintStatement p:
                    _frame.Sink.Info(SqlType.ToText(Eval(p.Expression, out SqlType pt), pt) ?? "", 0);
                    return Flow.Normal;
                case RaiseErrorStatement re:
                    RaiseError(re);
                    return Flow.Normal;
                case ThrowStatement th:
                    if (th.ErrorNumber == null) throw _catchError ?? new TSqlError(10704, "To rethrow an error, a THROW statement must be used inside a CATCH block.");
                    // THROW here accepts any error number, while SQL Server rejects numbers below
                    // 50000. The severity of 16 matches SQL Server.
                    throw new TSqlError((int)Convert.ToInt64(Eval(th.ErrorNumber, out _)), SqlType.ToText(Eval(th.Message, out _), null), 16, (byte)Convert.ToInt64(Eval(th.State, out _)));
                case BeginTransactionStatement _:
                    if (_tranCount == 0) RawExec("BEGIN IMMEDIATE");
                    _tranCount++;
                    return Flow.Normal;
                case CommitTransactionStatement _:
                    if (_tranCount == 0) throw new TSqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                    if (--_tranCount == 0) RawExec("COMMIT");
                    return Flow.Normal;
                case RollbackTransactionStatement _:
                    if (_tranCount == 0) throw new TSqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                    _tranCount = 0;
                    RawExec("ROLLBACK");
                    return Flow.Normal;
                case InsertBulkStatement ib:
                    _bulkTable = new Translator(this).TableName(ib.To);
                    return Flow.Normal;
                case TruncateTableStatement t: {
                    string table = new Translator(this).TableName(t.TableName);
                    if (Catalog.Table(table) == null) throw new TSqlError(4701, "Cannot find the object \"" + table + "\" because it does not exist or you do not have permissions.");
                    RawExec("DELETE FROM " + Translator.Q(table));
                    ResetSequence(table);
                    return Flow.Normal;
                }
                default:
                    RunDdl(st);
                    return Flow.Normal;
            }
        }

        void SetVariable(SetVariableStatement s) {
            if (s.CursorDefinition != null || s.FunctionCallExists || s.Identifier != null) throw TSqlError.NotSupported("this form of SET @variable");
            Variable v = FindVariable(s.Variable.Name) ?? throw new TSqlError(137, "Must declare the scalar variable \"" + s.Variable.Name + "\".", 15);
            object value = Eval(s.Expression, out SqlType t);
            if (s.AssignmentKind != AssignmentKind.Equals) {
                // Only += through %= are handled. The &=, |= and ^= forms throw here, although
                // T-SQL supports them.
                if (s.AssignmentKind > AssignmentKind.ModEquals) throw TSqlError.NotSupported("this compound assignment");
                char op = s.AssignmentKind == AssignmentKind.AddEquals ? '+' : s.AssignmentKind == AssignmentKind.SubtractEquals ? '-'
                    : s.AssignmentKind == AssignmentKind.MultiplyEquals ? '*' : s.AssignmentKind == AssignmentKind.DivideEquals ? '/' : '%';
                if (v.Value is DBNull || value is DBNull) {
                    value = DBNull.Value;
                } else {
                    value = v.Type.IsString && op == '+' ? SqlType.ToText(v.Value, v.Type) + SqlType.ToText(value, t) : Fn.Arith(op, v.Value, value);
                }
                t = v.Type;
            }
            v.Value = SqlType.Convert(value, v.Type, t);
            _rowCount = 1;
        }

        void RaiseError(RaiseErrorStatement re) {
            // A numeric first argument is formatted here as its digits, while SQL Server's
            // RAISERROR looks that message number up in sys.messages. The error raised here always
            // has number 50000.
            string format = SqlType.ToText(Eval(re.FirstParameter, out _), null) ?? "";
            int severity = (int)Convert.ToInt64(Eval(re.SecondParameter, out _));
            int state = (int)Convert.ToInt64(Eval(re.ThirdParameter, out _));
            var args = re.OptionalParameters.Select(p => Eval(p, out SqlType t)).ToList();
            var sb = new StringBuilder();
            int next = 0;
            for (int i = 0; i < format.Length; i++) {
                if (format[i] == '%' && i + 1 < format.Length) {
                    // Width, precision and flag characters between % and the type letter are
                    // skipped, so %5d prints like %d here. RAISERROR in SQL Server pads the value
                    // to that width.
                    int j = i + 1;
                    while (j < format.Length && !char.IsLetter(format[j]) && format[j] != '%') j++;
                    if (j < format.Length && format[j] != '%') {
                        sb.Append(next < args.Count ? SqlType.ToText(args[next++], null) : "(null)");
                        i = j;
                        continue;
                    }
                    if (j < format.Length) {
                        sb.Append('%');
                        i = j;
                        continue;
                    }
                }
                sb.Append(format[i]);
            }
            if (severity <= 10) {
                _frame.Sink.Info(sb.ToString(), 50000);
                return;
            }
            // Severity is capped at 18, so this stub never raises severities 19 to 25. SQL Server
            // allows those with WITH LOG, and at 20 and above it ends the connection.
            throw new TSqlError(50000, sb.ToString(), (byte)Math.Min(severity, 18), (byte)state);
        }

        void DeclareTable(DeclareTableVariableBody body, string tableName) {
            string name = body.VariableName.Value;
            string table = tableName ?? name + "#" + _frame.Id;
            var tr = new Translator(this);
            foreach (string sql in tr.CreateTable(table, body.Definition, true)) RawExec(sql);
            Catalog.Invalidate();
            Variable v = Declare(name, SqlType.Unknown);
            v.Table = table;
            if (tableName == null) _frame.Tables.Add(table);
        }

        void Dml(Translator tr, string sql, ushort cmd) {
            try {
                long n = NonQuery(tr, sql);
                _rowCount = n;
                if (!_noCount) _frame.Sink.Done(n, cmd);
            } finally {
                DropTemps(tr);
            }
        }

        void ExecInsert(InsertStatement ins) {
            var tr = new Translator(this);
            if (ins.InsertSpecification.InsertSource is ExecuteInsertSource es) {
                TableInfo target = tr.Target(ins.InsertSpecification.Target, out string table, out _);
                List<ColumnInfo> cols = tr.InsertColumns(ins.InsertSpecification, target);
                var capture = new CaptureSink();
                IResultSink sink = _frame.Sink;
                _frame.Sink = capture;
                try {
                    ExecSpecification(es.Execute);
                } finally {
                    _frame.Sink = sink;
                }
                string sql = "INSERT INTO " + Translator.Q(table) + " (" + string.Join(", ", cols.Select(c => Translator.Q(c.Name))) + ") VALUES ("
                    + string.Join(", ", cols.Select((c, i) => "@p" + i)) + ")";
                long count = 0;
                foreach (ResultSet rs in capture.Results) {
                    if (rs.Columns.Count != cols.Count) throw new TSqlError(213, "Column name or number of supplied values does not match table definition.");
                    foreach (object[] row in rs.Rows) {
                        Guard(() => {
                            using (var cmd = Raw(sql)) {
                                for (int i = 0; i < cols.Count; i++) cmd.Parameters.AddWithValue("@p" + i, SqlType.Convert(row[i], cols[i].Type));
                                return cmd.ExecuteNonQuery();
                            }
                        });
                        count++;
                    }
                }
                _rowCount = count;
                if (!_noCount) _frame.Sink.Done(count, CmdInsert);
                return;
            }
            string insert = tr.Insert(ins, out TableInfo info);
            Dml(tr, insert, CmdInsert);
            if (info.Columns.Any(c => c.Identity) && _rowCount > 0) {
                _scopeIdentity = Row("SELECT last_insert_rowid()", new string[0])[0];
            }
        }

        sealed class CaptureSink : IResultSink {
            public readonly List<ResultSet> Results = new List<ResultSet>();
            public void Result(ResultSet rs) => Results.Add(rs);
            public void Done(long? count, ushort curCmd) { }
            public void Info(string message, int number) { }
            public void ReturnStatus(int status) { }
            public void ReturnValue(int ordinal, string name, SqlType type, object value) { }
        }

        static bool Assigns(QueryExpression q) {
            switch (q) {
                case QuerySpecification qs: return qs.SelectElements.Any(e => e is SelectSetVariable);
                case QueryParenthesisExpression p: return Assigns(p.QueryExpression);
                case BinaryQueryExpression b: return Assigns(b.FirstQueryExpression);
            }
            return false;
        }

        void ExecSelect(SelectStatement st) {
            if (st.Into != null) {
                SelectInto(st);
                return;
            }
            bool assigns = Assigns(st.QueryExpression);
            var tr = new Translator(this) { VarsAsFunctions = assigns };
            string sql = tr.Select(st, out List<OutColumn> cols);
            try {
                if (assigns) {
                    if (_fmtOnly) return;
                    _rowCount = Guard(() => {
                        long n = 0;
                        using (var cmd = Command(sql, tr.Vars))
                        using (var r = cmd.ExecuteReader()) {
                            while (r.Read()) n++;
                        }
                        return n;
                    });
                    return;
                }
                if (_frame.InFunction) throw new TSqlError(444, "Select statements included within a function cannot return data to a client.");
                ResultSet rs = Query(tr, sql, cols);
                if (_fmtOnly) rs.Rows.Clear();
                _rowCount = rs.Rows.Count;
                _frame.Sink.Result(rs);
                _frame.Sink.Done(_noCount ? (long?)null : rs.Rows.Count, CmdSelect);
            } finally {
                DropTemps(tr);
            }
        }

        void SelectInto(SelectStatement st) {
            var tr = new Translator(this);
            string target = tr.TableName(st.Into);
            string sql = tr.Select(st, out List<OutColumn> cols);
            try {
                var probe = Query(tr, "SELECT * FROM (" + sql + ") LIMIT 0", null);
                var defs = new List<string>();
                for (int i = 0; i < probe.Columns.Count; i++) {
                    SqlType t = i < cols.Count && cols[i].Type.IsKnown ? cols[i].Type : probe.Columns[i].Type;
                    string name = i < cols.Count && !string.IsNullOrEmpty(cols[i].Name) ? cols[i].Name : probe.Columns[i].Name;
                    if (string.IsNullOrEmpty(name)) throw new TSqlError(1038, "An object or column name is missing or empty. For SELECT INTO statements, verify each column has a name.");
                    defs.Add(Translator.Q(name) + " " + t.Declared + (t.IsString ? " COLLATE CI" : ""));
                }
                bool temp = target.StartsWith("#");
                Guard(() => {
                    RawExec("CREATE " + (temp ? "TEMP " : "") + "TABLE " + Translator.Q(target) + " (" + string.Join(", ", defs) + ")");
                    return 0;
                });
                Catalog.Invalidate();
                long n = NonQuery(tr, "INSERT INTO " + Translator.Q(target) + " " + sql);
                _rowCount = n;
                if (!_noCount) _frame.Sink.Done(n, CmdSelect);
            } finally {
                DropTemps(tr);
            }
        }
    }
}
