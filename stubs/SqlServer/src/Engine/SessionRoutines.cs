// Stand-in for SQL Server (stubs/SqlServer): EXEC, stored procedures and functions, sp_executesql,
// the system procedures that SqlClient calls, and the DDL statements.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Mono.Data.Sqlite;

namespace SqlServer.Engine {
    public sealed partial class Session {
        /// <summary>An argument of a procedure call; OUTPUT arguments get their value back.</summary>
        sealed class Argument {
            public string Name;
            public object Value = DBNull.Value;
            public SqlType Type = SqlType.Unknown;
            public bool Output;
            public bool IsDefault;
            public object OutputValue = DBNull.Value;
            public SqlType OutputType;
            public string TargetVariable;
        }

        void ExecExecute(ExecuteStatement es) {
            // EXEC options such as WITH RECOMPILE or WITH RESULT SETS raise a not-supported error
            // in this stub, whereas SQL Server accepts them.
            if (es.Options.Count > 0) throw TSqlError.NotSupported("EXEC ... WITH options");
            ExecSpecification(es.ExecuteSpecification);
        }

        void ExecSpecification(ExecuteSpecification spec) {
            // EXEC ... AT a linked server and EXEC AS a user or login are refused here, while SQL
            // Server runs both.
            if (spec.LinkedServer != null || spec.ExecuteContext != null) throw TSqlError.NotSupported("EXEC AT / EXEC AS");
            switch (spec.ExecutableEntity) {
                case ExecutableProcedureReference pr: {
                    // SQL Server can execute a procedure whose name is held in a variable, but
                    // this stub throws instead.
                    if (pr.ProcedureReference.ProcedureVariable != null) throw TSqlError.NotSupported("EXEC @procedure_variable");
                    SchemaObjectName name = pr.ProcedureReference.ProcedureReference.Name;
                    var args = new List<Argument>();
                    foreach (ExecuteParameter p in pr.Parameters) {
                        var a = new Argument { Name = p.Variable?.Name, Output = p.IsOutput };
                        if (p.ParameterValue is DefaultLiteral) {
                            a.IsDefault = true;
                        } else if (p.ParameterValue is ColumnReferenceExpression cr && cr.MultiPartIdentifier.Count == 1) {
                            a.Value = cr.MultiPartIdentifier.Identifiers[0].Value;
                            a.Type = SqlType.NVarChar(a.Value.ToString().Length);
                        } else if (p.ParameterValue is IdentifierLiteral il) {
                            a.Value = il.Value;
                            a.Type = SqlType.NVarChar(il.Value.Length);
                        } else {
                            a.Value = Eval(p.ParameterValue, out a.Type);
                        }
                        if (p.IsOutput) {
                            if (!(p.ParameterValue is VariableReference vr)) throw new TSqlError(179, "Cannot use the OUTPUT option when passing a constant to a stored procedure.");
                            a.TargetVariable = vr.Name;
                        }
                        args.Add(a);
                    }
                    // Only the last part of the name is used, so schema and database parts are
                    // ignored here, unlike SQL Server, which resolves the procedure in the named
                    // schema and database.
                    int status = CallProcedure(name.BaseIdentifier.Value, args, _frame.Sink, false);
                    foreach (Argument a in args.Where(x => x.TargetVariable != null)) {
                        Variable v = FindVariable(a.TargetVariable);
                        v.Value = SqlType.Convert(a.OutputValue, v.Type, a.OutputType);
                    }
                    if (spec.Variable != null) {
                        Variable rv = FindVariable(spec.Variable.Name) ?? throw new TSqlError(137, "Must declare the scalar variable \"" + spec.Variable.Name + "\".");
                        rv.Value = SqlType.Convert((long)status, rv.Type);
                    }
                    return;
                }
                case ExecutableStringList sl: {
                    string sql = string.Concat(sl.Strings.Select(s => SqlType.ToText(Eval(s, out _), null)));
                    ExecDynamic(sql, null, new List<Argument>(), _frame.Sink);
                    return;
                }
            }
            throw TSqlError.NotSupported("this form of EXEC");
        }

        int CallProcedure(string name, List<Argument> args, IResultSink sink, bool rpc) {
            switch (name.ToLowerInvariant()) {
                case "sp_executesql": {
                    if (args.Count == 0) throw new TSqlError(201, "Procedure or function 'sp_executesql' expects parameter '@statement', which was not supplied.");
                    string sql = SqlType.ToText(args[0].Value, null);
                    string decl = args.Count > 1 ? SqlType.ToText(args[1].Value, null) : null;
                    ExecDynamic(sql, decl, args.Skip(2).ToList(), sink);
                    foreach (Argument a in args.Take(2)) a.Output = false;
                    return 0;
                }
                case "sp_tablecollations_100":
                case "sp_tablecollations_90":
                    TableCollations(SqlType.ToText(args.FirstOrDefault()?.Value, null) ?? "", sink);
                    return 0;
                // sp_rename here handles only columns and, with OBJECT or no type, tables, always
                // renaming through ALTER TABLE. SQL Server also renames views, procedures and
                // other objects when no type is given, supports INDEX, DATABASE, STATISTICS and
                // USERDATATYPE, and prints a caution message that this stub omits.
                case "sp_rename":
                    Rename(args);
                    return 0;
            }
            Routine r = Db.FindRoutine(name);
            if (r == null || r.Kind != RoutineKind.Procedure) throw new TSqlError(2812, "Could not find stored procedure '" + name + "'.");
            var body = (ProcedureStatementBody)r.Body;
            Frame caller = _frame;
            PushFrame(sink, r.Definition, false, r.Name);
            try {
                BindParameters(body.Parameters, args, r.Name, caller);
                Flow f = RunStatements(body.StatementList?.Statements ?? new List<TSqlStatement>());
                foreach (Argument a in args.Where(x => x.Output)) {
                    Variable v = FindVariable(a.Name ?? "");
                    if (v != null) {
                        a.OutputValue = v.Value;
                        a.OutputType = v.Type;
                    }
                }
                return _frame.ReturnValue == null || _frame.ReturnValue is DBNull ? 0 : (int)Convert.ToInt64(_frame.ReturnValue);
            } finally {
                PopFrame();
            }
        }

        /// <summary>Declares a routine's parameters in the new frame, by name or by position.</summary>
        void BindParameters(IList<ProcedureParameter> parameters, List<Argument> args, string routine, Frame caller) {
            int position = 0;
            var used = new HashSet<Argument>();
            foreach (ProcedureParameter p in parameters) {
                string pname = p.VariableName.Value;
                SqlType type = SqlType.FromReference(p.DataType);
                Argument a = args.FirstOrDefault(x => x.Name != null && string.Equals(x.Name, pname, StringComparison.OrdinalIgnoreCase));
                // An unnamed argument is still bound by position after named ones here, while SQL
                // Server raises error 119 when a positional argument follows a named one.
                if (a == null && position < args.Count && args[position].Name == null) a = args[position];
                position++;
                Variable v = Declare(pname, type);
                if (a != null) {
                    used.Add(a);
                    a.Name = pname;
                    // An OUTPUT argument for a parameter not declared OUTPUT silently loses its
                    // output flag here, whereas SQL Server raises error 8162 for it.
                    a.Output &= p.Modifier == ParameterModifier.Output;
                }
                if (a != null && !a.IsDefault) {
                    v.Value = SqlType.Convert(a.Value, type, a.Type);
                } else if (p.Value != null) {
                    v.Value = SqlType.Convert(Eval(p.Value, out SqlType dt), type, dt);
                } else if (p.Modifier != ParameterModifier.Output || a == null) {
                    throw new TSqlError(201, "Procedure or function '" + routine + "' expects parameter '" + pname + "', which was not supplied.");
                }
            }
            Argument extra = args.FirstOrDefault(a => !used.Contains(a));
            if (extra != null) {
                throw extra.Name != null
                    ? new TSqlError(8145, extra.Name + " is not a parameter for procedure " + routine + ".")
                    : new TSqlError(8144, "Procedure or function " + routine + " has too many arguments specified.");
            }
        }

        /// <summary>sp_executesql and EXEC('...'): the text runs in a frame of its own with the declared parameters.</summary>
        void ExecDynamic(string sql, string declaration, List<Argument> args, IResultSink sink) {
            IList<ProcedureParameter> parameters = new List<ProcedureParameter>();
            if (!string.IsNullOrWhiteSpace(declaration)) {
                var st = ParseScript("CREATE PROCEDURE __sp_executesql " + declaration + " AS RETURN").Batches[0].Statements[0] as ProcedureStatementBody;
                parameters = st.Parameters;
            }
            TSqlScript script = ParseScript(sql);
            Frame caller = _frame;
            PushFrame(sink, sql);
            try {
                BindParameters(parameters, args, "sp_executesql", caller);
                foreach (TSqlBatch batch in script.Batches) RunStatements(batch.Statements);
                foreach (Argument a in args.Where(x => x.Output)) {
                    Variable v = FindVariable(a.Name ?? "");
                    if (v != null) {
                        a.OutputValue = v.Value;
                        a.OutputType = v.Type;
                    }
                }
            } finally {
                PopFrame();
            }
        }

        /// <summary>The collation of each column, which SqlBulkCopy asks for before a bulk load.</summary>
        void TableCollations(string table, IResultSink sink) {
            TableInfo info = Catalog.Table(LastPart(table)) ?? throw new TSqlError(208, "Invalid object name '" + table + "'.");
            var rs = new ResultSet();
            rs.Columns.Add(new ResultColumn { Name = "colid", Type = SqlType.Int });
            rs.Columns.Add(new ResultColumn { Name = "name", Type = SqlType.NVarChar(128) });
            rs.Columns.Add(new ResultColumn { Name = "tds_collation", Type = new SqlType(TypeKind.Binary, 5) });
            rs.Columns.Add(new ResultColumn { Name = "collation_name", Type = SqlType.NVarChar(128) });
            int id = 0;
            foreach (ColumnInfo c in info.Columns) {
                bool text = c.Type.IsString;
                rs.Rows.Add(new object[] { ++id, c.Name, text ? (object)Tds.TdsWriter.Collation : DBNull.Value, text ? (object)Catalog.DefaultCollation : DBNull.Value });
            }
            sink.Result(rs);
            sink.Done(rs.Rows.Count, CmdSelect);
        }

        void Rename(List<Argument> args) {
            string from = SqlType.ToText(args.ElementAtOrDefault(0)?.Value, null) ?? "";
            string to = SqlType.ToText(args.ElementAtOrDefault(1)?.Value, null) ?? "";
            string kind = SqlType.ToText(args.ElementAtOrDefault(2)?.Value, null);
            string[] parts = from.Split('.').Select(p => p.Trim('[', ']')).ToArray();
            if (string.Equals(kind, "COLUMN", StringComparison.OrdinalIgnoreCase)) {
                string table = parts[parts.Length - 2];
                RawExec("ALTER TABLE " + Translator.Q(table) + " RENAME COLUMN " + Translator.Q(parts.Last()) + " TO " + Translator.Q(to));
            } else if (kind == null || string.Equals(kind, "OBJECT", StringComparison.OrdinalIgnoreCase)) {
                RawExec("ALTER TABLE " + Translator.Q(parts.Last()) + " RENAME TO " + Translator.Q(to));
            } else {
                throw TSqlError.NotSupported("sp_rename of " + kind);
            }
            Catalog.Invalidate();
        }

        /// <summary>A scalar function called from SQLite (tsql_udf).</summary>
        public object CallFunction(string name, object[] values) {
            Routine r = Db.FindRoutine(name);
            if (r == null || r.Kind != RoutineKind.ScalarFunction) throw new TSqlError(4121, "Cannot find the user-defined function \"dbo." + name + "\".");
            var body = (FunctionStatementBody)r.Body;
            var args = values.Select(v => new Argument { Value = v }).ToList();
            while (args.Count < body.Parameters.Count) args.Add(new Argument { IsDefault = true });
            Frame caller = _frame;
            TSqlError pending = PendingError;
            PushFrame(new NullSink(), r.Definition, true, r.Name);
            try {
                BindParameters(body.Parameters, args, r.Name, caller);
                RunStatements(body.StatementList.Statements);
                return SqlType.Convert(_frame.ReturnValue ?? DBNull.Value, r.ReturnType);
            } finally {
                PopFrame();
                PendingError = pending;
            }
        }

        /// <summary>Runs a table-valued function into a temp table, which the statement then reads.</summary>
        public string MaterializeTableFunction(string name, List<string> argSql, HashSet<string> vars) {
            Routine r = Db.FindRoutine(name);
            if (r == null || r.Kind != RoutineKind.TableFunction) throw new TSqlError(208, "Invalid object name '" + name + "'.");
            var body = (FunctionStatementBody)r.Body;
            object[] values = argSql.Count == 0 ? new object[0] : Row("SELECT " + string.Join(", ", argSql), vars).Select(SqlType.ToStorage).ToArray();
            var args = values.Select(v => new Argument { Value = v }).ToList();
            string table = "__tvf_" + (++_tempIds);
            Frame caller = _frame;
            PushFrame(new NullSink(), r.Definition, true, r.Name);
            try {
                BindParameters(body.Parameters, args, r.Name, caller);
                if (body.ReturnType is SelectFunctionReturnType sel) {
                    var tr = new Translator(this);
                    string sql = tr.Select(sel.SelectStatement, out List<OutColumn> cols);
                    var defs = cols.Select((c, i) => Translator.Q(string.IsNullOrEmpty(c.Name) ? "c" + i : c.Name) + (c.Type.IsKnown ? " " + c.Type.Declared : "") + (c.Type.IsString ? " COLLATE CI" : ""));
                    RawExec("CREATE TEMP TABLE " + Translator.Q(table) + " (" + string.Join(", ", defs) + ")");
                    NonQuery(tr, "INSERT INTO " + Translator.Q(table) + " " + sql);
                    DropTemps(tr);
                } else if (body.ReturnType is TableValuedFunctionReturnType tv) {
                    DeclareTable(tv.DeclareTableVariableBody, table);
                    RunStatements(body.StatementList.Statements);
                } else {
                    throw TSqlError.NotSupported("this kind of table-valued function");
                }
            } finally {
                PopFrame();
            }
            Catalog.Invalidate();
            return table;
        }

        // ================================================================ DDL

        void RunDdl(TSqlStatement st) {
            var tr = new Translator(this);
            switch (st) {
                case CreateTableStatement ct: {
                    if (ct.SelectStatement != null) throw TSqlError.NotSupported("CREATE TABLE ... AS SELECT");
                    string table = tr.TableName(ct.SchemaObjectName);
                    bool temp = table.StartsWith("#");
                    if (Catalog.Table(table) is TableInfo existing && existing.Temp == temp) {
                        throw new TSqlError(2714, "There is already an object named '" + table + "' in the database.");
                    }
                    foreach (string sql in tr.CreateTable(table, ct.Definition, temp)) Guard(() => { RawExec(sql); return 0; });
                    break;
                }
                case AlterTableAddTableElementStatement add:
                    AlterAdd(tr, add);
                    break;
                case AlterTableAlterColumnStatement alter: {
                    string table = tr.TableName(alter.SchemaObjectName);
                    if (alter.DataType == null) throw TSqlError.NotSupported("this form of ALTER COLUMN");
                    SqlType type = SqlType.FromReference(alter.DataType);
                    bool notNull = alter.AlterTableAlterColumnOption == AlterTableAlterColumnOption.NoOptionDefined ? false : alter.AlterTableAlterColumnOption == AlterTableAlterColumnOption.NotNull;
                    string column = alter.ColumnIdentifier.Value;
                    Rebuild(table, specs => {
                        ColumnSpec c = specs.FirstOrDefault(s => s.Name.Equals(column, StringComparison.OrdinalIgnoreCase)) ?? throw new TSqlError(4924, "ALTER TABLE ALTER COLUMN failed because column '" + column + "' does not exist in table '" + table + "'.");
                        c.Fill = "tsql_cast(" + Translator.Q(c.Name) + ", '" + type.Declared + "', '" + c.Type.Declared + "')";
                        c.Type = type;
                        c.NotNull = notNull;
                    });
                    break;
                }
                case AlterTableDropTableElementStatement drop: {
                    string table = tr.TableName(drop.SchemaObjectName);
                    foreach (AlterTableDropTableElement el in drop.AlterTableDropTableElements) {
                        if (el.TableElementType == TableElementType.Column) {
                            string column = el.Name.Value;
                            Rebuild(table, specs => {
                                int removed = specs.RemoveAll(s => s.Name.Equals(column, StringComparison.OrdinalIgnoreCase));
                                if (removed == 0 && !el.IsIfExists) throw new TSqlError(4924, "ALTER TABLE DROP COLUMN failed because column '" + column + "' does not exist in table '" + table + "'.");
                            });
                        } else {
                            // SQL Server can drop constraints with ALTER TABLE DROP CONSTRAINT,
                            // but this stub throws for every element that is not a column.
                            throw TSqlError.NotSupported("ALTER TABLE DROP CONSTRAINT");
                        }
                    }
                    break;
                }
                case DropTableStatement dt:
                    foreach (SchemaObjectName n in dt.Objects) {
                        string table = tr.TableName(n);
                        TableInfo info = Catalog.Table(table);
                        if (info == null || info.View) {
                            if (dt.IsIfExists) continue;
                            throw new TSqlError(3701, "Cannot drop the table '" + table + "', because it does not exist or you do not have permission.", 11);
                        }
                        RawExec("DROP TABLE " + (info.Temp ? "temp." : "") + Translator.Q(table));
                        ResetSequence(table);
                        Catalog.Invalidate();
                    }
                    break;
                case DropViewStatement dv:
                    foreach (SchemaObjectName n in dv.Objects) {
                        string view = tr.TableName(n);
                        TableInfo info = Catalog.Table(view);
                        if (info == null || !info.View) {
                            if (dv.IsIfExists) continue;
                            throw new TSqlError(3701, "Cannot drop the view '" + view + "', because it does not exist or you do not have permission.", 11);
                        }
                        RawExec("DROP VIEW " + Translator.Q(view));
                    }
                    break;
                case CreateIndexStatement ci: {
                    string table = tr.TableName(ci.OnName);
                    Guard(() => {
                        RawExec(tr.CreateIndex(ci.Name.Value, table, ci.Unique, ci.Columns, ci.FilterPredicate, table.StartsWith("#")));
                        return 0;
                    });
                    break;
                }
                case DropIndexStatement di:
                    foreach (DropIndexClauseBase c in di.DropIndexClauses) {
                        string index;
                        if (c is DropIndexClause dic) {
                            index = tr.TableName(dic.Object) + "." + dic.Index.Value;
                        } else if (c is BackwardsCompatibleDropIndexClause bc) {
                            index = bc.Index.BaseIdentifier.Value + "." + bc.Index.ChildIdentifier.Value;
                        } else {
                            throw TSqlError.NotSupported("this form of DROP INDEX");
                        }
                        try {
                            RawExec("DROP INDEX " + (di.IsIfExists ? "IF EXISTS " : "") + Translator.Q(index));
                        } catch (SqliteException) {
                            throw new TSqlError(3701, "Cannot drop the index '" + index + "', because it does not exist or you do not have permission.", 11);
                        }
                    }
                    break;
                case ViewStatementBody v: {
                    string view = tr.TableName(v.SchemaObjectName);
                    bool exists = Catalog.Table(view)?.View == true;
                    if (v is CreateViewStatement && exists) throw new TSqlError(2714, "There is already an object named '" + view + "' in the database.");
                    if (v is AlterViewStatement && !exists) throw new TSqlError(208, "Invalid object name '" + view + "'.");
                    string sql = tr.Select(v.SelectStatement, out _);
                    // Views that read table-valued functions are refused here, although SQL Server
                    // allows them.
                    if (tr.Vars.Count > 0 || tr.TempTables.Count > 0) throw TSqlError.NotSupported("views that read variables or table-valued functions");
                    if (exists) RawExec("DROP VIEW " + Translator.Q(view));
                    string cols = v.Columns.Count > 0 ? "(" + string.Join(", ", v.Columns.Select(c => Translator.Q(c.Value))) + ")" : "";
                    Guard(() => {
                        RawExec("CREATE VIEW " + Translator.Q(view) + cols + " AS " + sql);
                        return 0;
                    });
                    break;
                }
                case ProcedureStatementBodyBase body: {
                    string text = _frame.Text.Substring(st.StartOffset, st.FragmentLength);
                    Routine r = Routine.FromDefinition(text);
                    Routine existing = Db.FindRoutine(r.Name);
                    bool isAlter = st is AlterProcedureStatement || st is AlterFunctionStatement;
                    bool isCreate = st is CreateProcedureStatement || st is CreateFunctionStatement;
                    if (isCreate && (existing != null || Catalog.Table(r.Name) != null)) throw new TSqlError(2714, "There is already an object named '" + r.Name + "' in the database.");
                    if (isAlter && existing == null) throw new TSqlError(208, "Invalid object name '" + r.Name + "'.");
                    Db.SaveRoutine(r, _conn);
                    break;
                }
                case DropProcedureStatement _:
                case DropFunctionStatement _: {
                    var drop = (DropObjectsStatement)st;
                    bool proc = st is DropProcedureStatement;
                    foreach (SchemaObjectName n in drop.Objects) {
                        Routine r = Db.FindRoutine(n.BaseIdentifier.Value);
                        if (r == null || (r.Kind == RoutineKind.Procedure) != proc) {
                            if (drop.IsIfExists) continue;
                            throw new TSqlError(3701, "Cannot drop the " + (proc ? "procedure" : "function") + " '" + n.BaseIdentifier.Value + "', because it does not exist or you do not have permission.", 11);
                        }
                        Db.DropRoutine(r.Name, _conn);
                    }
                    break;
                }
                // CREATE SCHEMA succeeds here without creating anything, unlike SQL Server, which
                // adds the schema.
                case CreateSchemaStatement _:
                    break;
                default:
                    throw TSqlError.NotSupported("the statement " + st.GetType().Name.Replace("Statement", "").ToUpperInvariant());
            }
            Catalog.Invalidate();
        }

        void AlterAdd(Translator tr, AlterTableAddTableElementStatement add) {
            string table = tr.TableName(add.SchemaObjectName);
            TableInfo info = Catalog.Table(table) ?? throw new TSqlError(4902, "Cannot find the object \"" + table + "\" because it does not exist or you do not have permissions.");
            foreach (ColumnDefinition cd in add.Definition.ColumnDefinitions) {
                if (info.Column(cd.ColumnIdentifier.Value) != null) throw new TSqlError(2705, "Column names in each table must be unique. Column name '" + cd.ColumnIdentifier.Value + "' in table '" + table + "' is specified more than once.");
                string def = tr.ColumnDefinition(cd, table, true, out bool identity, out bool pk);
                // SQL Server can add an IDENTITY column to a table that already has rows,
                // numbering them, but this stub throws.
                if (identity) throw TSqlError.NotSupported("adding an IDENTITY column");
                ScalarExpression dflt = cd.DefaultConstraint?.Expression ?? cd.Constraints.OfType<DefaultConstraintDefinition>().FirstOrDefault()?.Expression;
                if (dflt == null) {
                    Guard(() => {
                        RawExec("ALTER TABLE " + Translator.Q(table) + " ADD COLUMN " + def);
                        return 0;
                    });
                } else {
                    // T-SQL gives existing rows the default only for NOT NULL columns or WITH VALUES.
                    bool fill = cd.Constraints.OfType<NullableConstraintDefinition>().Any(n => !n.Nullable)
                        || cd.DefaultConstraint?.WithValues == true || cd.Constraints.OfType<DefaultConstraintDefinition>().Any(d => d.WithValues);
                    string dfltSql = tr.DefaultSql(dflt);
                    SqlType type = SqlType.FromReference(cd.DataType);
                    Rebuild(table, specs => specs.Add(new ColumnSpec {
                        Name = cd.ColumnIdentifier.Value, Type = type, NotNull = cd.Constraints.OfType<NullableConstraintDefinition>().Any(n => !n.Nullable),
                        Default = dfltSql, Fill = fill ? dfltSql : "NULL", Collation = cd.Collation
                    }));
                }
                if (pk || cd.Constraints.OfType<UniqueConstraintDefinition>().Any()) {
                    // A column added with PRIMARY KEY gets only a unique index in this stub, not a
                    // primary key as in SQL Server.
                    RawExec("CREATE UNIQUE INDEX " + Translator.Q(table + ".UQ_" + cd.ColumnIdentifier.Value) + " ON " + Translator.Q(table) + " (" + Translator.Q(cd.ColumnIdentifier.Value) + ")");
                }
                Catalog.Invalidate();
                info = Catalog.Table(table);
            }
            foreach (ConstraintDefinition c in add.Definition.TableConstraints) {
                switch (c) {
                    // ScriptDom also represents a PRIMARY KEY table constraint as a
                    // UniqueConstraintDefinition, so it reaches this case and becomes only a
                    // unique index here, not a primary key as in SQL Server.
                    case UniqueConstraintDefinition u: {
                        string name = c.ConstraintIdentifier?.Value ?? "UQ_" + Guid.NewGuid().ToString("N");
                        string cols = string.Join(", ", u.Columns.Select(x => Translator.Q(x.Column.MultiPartIdentifier.Identifiers.Last().Value)));
                        Guard(() => {
                            RawExec("CREATE UNIQUE INDEX " + Translator.Q(table + "." + name) + " ON " + Translator.Q(table) + " (" + cols + ")");
                            return 0;
                        });
                        break;
                    }
                    case DefaultConstraintDefinition d: {
                        string dfltSql = tr.DefaultSql(d.Expression);
                        Rebuild(table, specs => {
                            ColumnSpec col = specs.FirstOrDefault(s => s.Name.Equals(d.Column.Value, StringComparison.OrdinalIgnoreCase)) ?? throw new TSqlError(1752, "Column '" + d.Column.Value + "' in table '" + table + "' is invalid for creating a default constraint.");
                            col.Default = dfltSql;
                        });
                        break;
                    }
                    // A FOREIGN KEY added by ALTER TABLE is ignored here, so nothing is created or
                    // checked. SQL Server creates the constraint and checks existing rows unless
                    // WITH NOCHECK is given.
                    case ForeignKeyConstraintDefinition _:
                        break;
                    default:
                        // CHECK constraints added by ALTER TABLE throw here, while SQL Server adds
                        // them and checks existing rows unless WITH NOCHECK is given.
                        throw TSqlError.NotSupported("ALTER TABLE ADD " + c.GetType().Name.Replace("Definition", ""));
                }
            }
        }

        sealed class ColumnSpec {
            public string Name;
            public SqlType Type;
            public bool NotNull;
            public bool Identity;
            public string Default;
            public string Fill;
            public Identifier Collation;
        }

        /// <summary>Changes a table's columns the way SQLite can: a new table with the changed
        /// columns, the rows copied over, the old table dropped, the indexes made again.</summary>
        void Rebuild(string table, Action<List<ColumnSpec>> change) {
            TableInfo info = Catalog.Table(table) ?? throw new TSqlError(4902, "Cannot find the object \"" + table + "\" because it does not exist or you do not have permissions.");
            // SQL Server can change the columns of a temp table with ALTER TABLE, but this stub
            // refuses temp tables.
            if (info.Temp || info.View) throw TSqlError.NotSupported("changing the columns of a temp table or a view");
            var specs = info.Columns.Select(c => new ColumnSpec {
                Name = c.Name, Type = c.Type, NotNull = c.NotNull, Identity = c.Identity, Default = c.Default, Fill = Translator.Q(c.Name)
            }).ToList();
            var pk = info.Columns.Where(c => c.PrimaryKey && !c.Identity).Select(c => c.Name).ToList();
            var indexes = new List<string>();
            using (var cmd = Raw("SELECT sql FROM sqlite_master WHERE type = 'index' AND tbl_name = @t COLLATE NOCASE AND sql IS NOT NULL")) {
                cmd.Parameters.AddWithValue("@t", table);
                using (var r = cmd.ExecuteReader()) {
                    while (r.Read()) indexes.Add(r.GetString(0));
                }
            }
            var uniques = new List<List<string>>();
            using (var cmd = Raw("PRAGMA index_list(" + Translator.Q(table) + ")"))
            using (var r = cmd.ExecuteReader()) {
                var names = new List<string>();
                while (r.Read()) {
                    if (r.GetString(3) == "u") names.Add(r.GetString(1));
                }
                r.Close();
                foreach (string n in names) {
                    var cols = new List<string>();
                    using (var c2 = Raw("PRAGMA index_info(" + Translator.Q(n) + ")"))
                    using (var r2 = c2.ExecuteReader()) {
                        while (r2.Read()) cols.Add(r2.GetString(2));
                    }
                    uniques.Add(cols);
                }
            }
            change(specs);
            var defs = new List<string>();
            foreach (ColumnSpec c in specs) {
                if (c.Identity) {
                    defs.Add(Translator.Q(c.Name) + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL");
                    continue;
                }
                string def = Translator.Q(c.Name) + " " + (c.Type.IsKnown ? c.Type.Declared : "");
                // Only a collation name containing _CS gives case-sensitive comparison here. Every
                // other collation, binary ones included, compares case-insensitively, while SQL
                // Server follows each collation's own rules for case, accents and binary order.
                if (c.Type.IsString) def += c.Collation != null && c.Collation.Value.ToUpperInvariant().Contains("_CS") ? " COLLATE BINARY" : " COLLATE CI";
                if (c.NotNull) def += " NOT NULL";
                if (c.Default != null) def += " DEFAULT " + (c.Default.StartsWith("(") ? c.Default : "(" + c.Default + ")");
                def += Translator.LengthCheck(table, c.Name, c.Type);
                defs.Add(def);
            }
            pk = pk.Where(p => specs.Any(s => s.Name.Equals(p, StringComparison.OrdinalIgnoreCase))).ToList();
            if (pk.Count > 0) defs.Add("PRIMARY KEY (" + string.Join(", ", pk.Select(Translator.Q)) + ")");
            foreach (var u in uniques.Where(u => u.All(c => specs.Any(s => s.Name.Equals(c, StringComparison.OrdinalIgnoreCase))))) {
                defs.Add("UNIQUE (" + string.Join(", ", u.Select(Translator.Q)) + ")");
            }
            string tmp = "__rebuild_" + table;
            Guard(() => {
                RawExec("SAVEPOINT rebuild");
                try {
                    RawExec("CREATE TABLE " + Translator.Q(tmp) + " (" + string.Join(", ", defs) + ")");
                    RawExec("INSERT INTO " + Translator.Q(tmp) + " (" + string.Join(", ", specs.Select(s => Translator.Q(s.Name))) + ") SELECT "
                        + string.Join(", ", specs.Select(s => s.Fill)) + " FROM " + Translator.Q(table));
                    RawExec("DROP TABLE " + Translator.Q(table));
                    RawExec("ALTER TABLE " + Translator.Q(tmp) + " RENAME TO " + Translator.Q(table));
                    foreach (string ix in indexes) {
                        try {
                            // Indexes on a dropped column vanish silently here, whereas SQL Server
                            // refuses DROP COLUMN with error 5074 while an index depends on that
                            // column.
                            RawExec(ix);
                        } catch (SqliteException) {
                            // An index on a dropped column goes with it.
                        }
                    }
                    RawExec("RELEASE rebuild");
                } catch {
                    RawExec("ROLLBACK TO rebuild");
                    RawExec("RELEASE rebuild");
                    throw;
                }
                return 0;
            });
            Catalog.Invalidate();
        }
    }
}
