// Stand-in for SQL Server (stubs/SqlServer): INSERT, UPDATE (also UPDATE ... FROM ... JOIN),
// DELETE (also DELETE t FROM ... JOIN) and table definitions, translated for SQLite.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServer.Engine {
    public sealed partial class Translator {
        static void CheckPlain(DataModificationSpecification spec) {
            // The OUTPUT clause and TOP in INSERT, UPDATE or DELETE raise a not-supported error in
            // this stub, whereas SQL Server accepts both.
            if (spec.OutputClause != null || spec.OutputIntoClause != null) throw TSqlError.NotSupported("the OUTPUT clause");
            if (spec.TopRowFilter != null) throw TSqlError.NotSupported("TOP in INSERT, UPDATE or DELETE");
        }

        /// <summary>The table that an INSERT/UPDATE/DELETE writes, by its name in the statement.</summary>
        public TableInfo Target(TableReference target, out string table, out string alias) {
            switch (target) {
                case NamedTableReference n:
                    table = TableName(n.SchemaObject);
                    alias = n.Alias?.Value ?? n.SchemaObject.BaseIdentifier.Value;
                    break;
                case VariableTableReference v:
                    table = _s.TableVariable(v.Variable.Name);
                    alias = v.Alias?.Value ?? v.Variable.Name;
                    break;
                default:
                    throw TSqlError.NotSupported("writing to " + target.GetType().Name);
            }
            TableInfo info = _s.Catalog.Table(table);
            if (info == null) throw new TSqlError(208, "Invalid object name '" + table + "'.");
            return info;
        }

        static ColumnInfo Column(TableInfo info, string name) {
            ColumnInfo c = info.Column(name);
            if (c == null) throw new TSqlError(207, "Invalid column name '" + name + "'.");
            return c;
        }

        public string Insert(InsertStatement st, out TableInfo info) {
            var spec = st.InsertSpecification;
            CheckPlain(spec);
            var scope = new Scope(null);
            string with = Ctes(st.WithCtesAndXmlNamespaces, scope);
            info = Target(spec.Target, out string table, out _);
            List<ColumnInfo> cols = InsertColumns(spec, info);
            var types = cols.Select(c => c.Type).ToList();
            var sb = new StringBuilder(with).Append("INSERT INTO ").Append(Q(table));
            switch (spec.InsertSource) {
                case ValuesInsertSource v when v.IsDefaultValues:
                    return sb.Append(" DEFAULT VALUES").ToString();
                case ValuesInsertSource v: {
                    var rows = new List<string>();
                    foreach (RowValue row in v.RowValues) {
                        // This stub reports error 110 whenever the value count differs. SQL Server
                        // uses 110 only when the row has more values than the column list, and 109
                        // when it has fewer.
                        if (row.ColumnValues.Count != cols.Count) {
                            throw new TSqlError(110, "There are fewer columns in the INSERT statement than values specified in the VALUES clause. The number of values in the VALUES clause must match the number of columns specified in the INSERT statement.");
                        }
                        var vals = new List<string>();
                        for (int i = 0; i < cols.Count; i++) {
                            if (row.ColumnValues[i] is DefaultLiteral) {
                                vals.Add(cols[i].Default ?? "NULL");
                                continue;
                            }
                            string e = Expr(row.ColumnValues[i], scope, out SqlType t);
                            vals.Add(Coerce(e, t, types[i]));
                        }
                        rows.Add("(" + string.Join(", ", vals) + ")");
                    }
                    sb.Append(" (").Append(string.Join(", ", cols.Select(c => Q(c.Name)))).Append(") VALUES ").Append(string.Join(", ", rows));
                    return sb.ToString();
                }
                case SelectInsertSource s: {
                    string q = Query(s.Select, scope, out var outCols, types);
                    // A select list containing * skips the count check in this stub. SQL Server
                    // expands the * and still raises 121 when the counts differ.
                    if (outCols.Count != cols.Count && !(s.Select is QuerySpecification qs && qs.SelectElements.Any(e => e is SelectStarExpression))) {
                        throw new TSqlError(121, "The select list for the INSERT statement contains " + (outCols.Count > cols.Count ? "more" : "fewer") + " items than the insert list. The number of SELECT values must match the number of INSERT columns.");
                    }
                    sb.Append(" (").Append(string.Join(", ", cols.Select(c => Q(c.Name)))).Append(") ").Append(q);
                    return sb.ToString();
                }
            }
            throw TSqlError.NotSupported("INSERT from " + spec.InsertSource.GetType().Name);
        }

        public List<ColumnInfo> InsertColumns(InsertSpecification spec, TableInfo info) {
            return spec.Columns.Count > 0
                ? spec.Columns.Select(c => Column(info, c.MultiPartIdentifier.Identifiers.Last().Value)).ToList()
                : info.Columns.Where(c => !c.Identity).ToList();
        }

        List<KeyValuePair<ColumnInfo, string>> SetClauses(IList<SetClause> clauses, TableInfo info, Scope scope) {
            var list = new List<KeyValuePair<ColumnInfo, string>>();
            foreach (SetClause sc in clauses) {
                // Variable assignments in SET (SET @v = ... or SET @v = col = ...) are rejected
                // here, whereas SQL Server allows them in UPDATE.
                if (!(sc is AssignmentSetClause a) || a.Variable != null || a.Column == null) throw TSqlError.NotSupported("assigning variables in UPDATE");
                ColumnInfo col = Column(info, a.Column.MultiPartIdentifier.Identifiers.Last().Value);
                string value;
                SqlType t;
                if (a.NewValue is DefaultLiteral) {
                    value = col.Default ?? "NULL";
                    t = col.Type;
                } else {
                    value = Expr(a.NewValue, scope, out t);
                }
                if (a.AssignmentKind != AssignmentKind.Equals) {
                    string current = Expr(a.Column, scope, out SqlType ct);
                    value = Compound(a.AssignmentKind, current, ct, value, t, out t);
                }
                list.Add(new KeyValuePair<ColumnInfo, string>(col, Coerce(value, t, col.Type)));
            }
            return list;
        }

        public string Update(UpdateStatement st, out TableInfo info) {
            var spec = st.UpdateSpecification;
            CheckPlain(spec);
            var scope = new Scope(null);
            string with = Ctes(st.WithCtesAndXmlNamespaces, scope);
            if (spec.FromClause == null) {
                info = Target(spec.Target, out string table, out string alias);
                scope.Sources.Add(new Scope.Source { Alias = alias, Table = table, Columns = info.OutColumns });
                var sets = SetClauses(spec.SetClauses, info, scope);
                string where = spec.WhereClause != null ? " WHERE " + Bool(spec.WhereClause.SearchCondition, scope) : "";
                return with + "UPDATE " + Q(table) + " AS " + Q(alias) + " SET " + string.Join(", ", sets.Select(s => Q(s.Key.Name) + " = " + s.Value)) + where;
            }
            string from = FromClause(spec.FromClause, scope);
            string targetName = TargetName(spec.Target);
            Scope.Source src = scope.Sources.FirstOrDefault(x => x.Table != null && string.Equals(x.Alias, targetName, StringComparison.OrdinalIgnoreCase));
            if (src != null) {
                // UPDATE T SET ... FROM X T JOIN ...: the joined rows are computed first, keyed by
                // the target's rowid, and then applied.
                info = _s.Catalog.Table(src.Table);
                var sets = SetClauses(spec.SetClauses, info, scope);
                string where = spec.WhereClause != null ? " WHERE " + Bool(spec.WhereClause.SearchCondition, scope) : "";
                string values = string.Join("", sets.Select((s, i) => ", " + s.Value + " AS \"__v" + i + "\""));
                string inner = "SELECT " + Q(src.Alias) + ".rowid AS \"__rid\"" + values + " FROM " + from + where;
                return with + "UPDATE " + Q(src.Table) + " AS \"__u\" SET " + string.Join(", ", sets.Select((s, i) => Q(s.Key.Name) + " = \"__j\".\"__v" + i + "\""))
                    + " FROM (" + inner + ") AS \"__j\" WHERE \"__u\".rowid = \"__j\".\"__rid\"";
            } else {
                info = Target(spec.Target, out string table, out string alias);
                scope.Sources.Add(new Scope.Source { Alias = alias, Table = table, Columns = info.OutColumns });
                var sets = SetClauses(spec.SetClauses, info, scope);
                string where = spec.WhereClause != null ? " WHERE " + Bool(spec.WhereClause.SearchCondition, scope) : "";
                return with + "UPDATE " + Q(table) + " AS " + Q(alias) + " SET " + string.Join(", ", sets.Select(s => Q(s.Key.Name) + " = " + s.Value)) + " FROM " + from + where;
            }
        }

        static string TargetName(TableReference target) {
            if (target is NamedTableReference n) return n.Alias?.Value ?? n.SchemaObject.BaseIdentifier.Value;
            if (target is VariableTableReference v) return v.Alias?.Value ?? v.Variable.Name;
            throw TSqlError.NotSupported("writing to " + target.GetType().Name);
        }

        public string Delete(DeleteStatement st, out TableInfo info) {
            var spec = st.DeleteSpecification;
            CheckPlain(spec);
            var scope = new Scope(null);
            string with = Ctes(st.WithCtesAndXmlNamespaces, scope);
            if (spec.FromClause == null) {
                info = Target(spec.Target, out string table, out string alias);
                scope.Sources.Add(new Scope.Source { Alias = alias, Table = table, Columns = info.OutColumns });
                string where = spec.WhereClause != null ? " WHERE " + Bool(spec.WhereClause.SearchCondition, scope) : "";
                return with + "DELETE FROM " + Q(table) + " AS " + Q(alias) + where;
            }
            string from = FromClause(spec.FromClause, scope);
            string targetName = TargetName(spec.Target);
            Scope.Source src = scope.Sources.FirstOrDefault(x => x.Table != null && string.Equals(x.Alias, targetName, StringComparison.OrdinalIgnoreCase));
            string whereSql = spec.WhereClause != null ? " WHERE " + Bool(spec.WhereClause.SearchCondition, scope) : "";
            if (src != null) {
                info = _s.Catalog.Table(src.Table);
                return with + "DELETE FROM " + Q(src.Table) + " WHERE rowid IN (SELECT " + Q(src.Alias) + ".rowid FROM " + from + whereSql + ")";
            }
            info = Target(spec.Target, out string t2, out string a2);
            return with + "DELETE FROM " + Q(t2) + " WHERE rowid IN (SELECT " + Q(a2) + ".rowid FROM " + Q(t2) + " AS " + Q(a2) + ", " + from + whereSql + ")";
        }

        // ================================================================ table definitions

        /// <summary>One column as SQLite declares it: the T-SQL type, CI collation on text,
        /// IDENTITY as the autoincrementing rowid, and a length check that gives T-SQL's truncation error.</summary>
        public string ColumnDefinition(ColumnDefinition cd, string table, bool forAlter, out bool isIdentity, out bool inlinePrimaryKey) {
            // Computed columns raise a not-supported error in this stub, whereas SQL Server allows
            // them in table definitions.
            if (cd.ComputedColumnExpression != null) throw TSqlError.NotSupported("computed columns");
            string name = cd.ColumnIdentifier.Value;
            SqlType type = SqlType.FromReference(cd.DataType);
            isIdentity = cd.IdentityOptions != null;
            inlinePrimaryKey = false;
            var sb = new StringBuilder(Q(name)).Append(" ");
            if (isIdentity) {
                if (!type.IsInteger && type.Kind != TypeKind.Decimal) throw new TSqlError(2749, "Identity column '" + name + "' must be of data type int, bigint, smallint, tinyint, or decimal or numeric with a scale of 0.");
                // Unlike SQL Server, this stub ignores the seed and increment given to IDENTITY
                // and drops the declared type. It also makes the column the table's primary key.
                // SQL Server keeps the declared type, honors the seed and increment, and does not
                // make an IDENTITY column a key unless it is declared as one.
                return sb.Append("INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL").ToString();
            }
            sb.Append(type.Declared);
            if (type.IsString) sb.Append(CollationSuffix(cd.Collation) == " COLLATE BINARY" ? " COLLATE BINARY" : " COLLATE CI");
            bool notNull = false;
            string dflt = null;
            if (cd.DefaultConstraint != null) dflt = DefaultSql(cd.DefaultConstraint.Expression);
            foreach (ConstraintDefinition c in cd.Constraints) {
                switch (c) {
                    case NullableConstraintDefinition n:
                        notNull = !n.Nullable;
                        break;
                    case UniqueConstraintDefinition u:
                        // For ALTER TABLE ADD, this stub drops inline UNIQUE and PRIMARY KEY
                        // constraints. SQL Server applies them to the added column.
                        if (forAlter) break;
                        if (u.IsPrimaryKey) {
                            inlinePrimaryKey = true;
                            notNull = true;
                        } else {
                            sb.Append(" UNIQUE");
                        }
                        break;
                    case DefaultConstraintDefinition d:
                        dflt = DefaultSql(d.Expression);
                        break;
                    case CheckConstraintDefinition ck:
                        var scope = new Scope(null);
                        scope.Sources.Add(new Scope.Source { Alias = table, Table = table, Columns = new List<OutColumn> { new OutColumn(name, type) } });
                        sb.Append(" CHECK (").Append(Bool(ck.CheckCondition, scope)).Append(")");
                        break;
                }
            }
            if (inlinePrimaryKey) sb.Append(" PRIMARY KEY");
            // When a column is added by ALTER without a default, this stub leaves it nullable. SQL
            // Server keeps NOT NULL, which succeeds on an empty table and fails on a table with
            // rows.
            if (notNull && !(forAlter && dflt == null)) sb.Append(" NOT NULL");
            if (dflt != null) sb.Append(" DEFAULT ").Append(dflt);
            sb.Append(LengthCheck(table, name, type));
            return sb.ToString();
        }

        public static string LengthCheck(string table, string column, SqlType type) {
            if (!(type.IsString || type.IsBinary) || type.IsMax || type.Length <= 0) return "";
            return " CONSTRAINT " + Q("trunc|" + table + "|" + column) + " CHECK (length(" + Q(column) + ") <= " + type.Length + ")";
        }

        public string DefaultSql(ScalarExpression e) {
            while (e is ParenthesisExpression p) e = p.Expression;
            if (e is Literal && !(e is DefaultLiteral)) return "(" + Expr(e, new Scope(null), out _) + ")";
            if (e is UnaryExpression u && u.Expression is Literal) return "(" + Expr(e, new Scope(null), out _) + ")";
            return "(" + Expr(e, new Scope(null), out _) + ")";
        }

        /// <summary>CREATE TABLE (also for #temp tables and table variables); returns the CREATE
        /// statement and the CREATE INDEX statements for inline indexes.</summary>
        public List<string> CreateTable(string table, TableDefinition def, bool temp) {
            var items = new List<string>();
            var indexes = new List<string>();
            string identity = null;
            var defaults = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (ConstraintDefinition c in def.TableConstraints) {
                if (c is DefaultConstraintDefinition d && d.Column != null) defaults[d.Column.Value] = DefaultSql(d.Expression);
            }
            bool inlinePk = false;
            foreach (ColumnDefinition cd in def.ColumnDefinitions) {
                string col = ColumnDefinition(cd, table, false, out bool isIdentity, out bool pk);
                if (defaults.TryGetValue(cd.ColumnIdentifier.Value, out string dflt)) col += " DEFAULT " + dflt;
                if (isIdentity) identity = cd.ColumnIdentifier.Value;
                inlinePk |= pk;
                items.Add(col);
            }
            // A primary key on a column other than the IDENTITY column is rejected here, whereas
            // SQL Server permits it.
            if (identity != null && inlinePk) throw TSqlError.NotSupported("a primary key on another column than the IDENTITY column");
            foreach (ConstraintDefinition c in def.TableConstraints) {
                switch (c) {
                    case UniqueConstraintDefinition u: {
                        var cols = u.Columns.Select(x => x.Column.MultiPartIdentifier.Identifiers.Last().Value).ToList();
                        if (u.IsPrimaryKey && identity != null && cols.Count == 1 && cols[0].Equals(identity, StringComparison.OrdinalIgnoreCase)) break;
                        items.Add((u.IsPrimaryKey && identity == null && !inlinePk ? "PRIMARY KEY (" : "UNIQUE (") + string.Join(", ", cols.Select(Q)) + ")");
                        break;
                    }
                    case CheckConstraintDefinition ck: {
                        var scope = new Scope(null);
                        scope.Sources.Add(new Scope.Source { Alias = table, Table = table, Columns = def.ColumnDefinitions.Select(x => new OutColumn(x.ColumnIdentifier.Value, SqlType.FromReference(x.DataType))).ToList() });
                        items.Add("CHECK (" + Bool(ck.CheckCondition, scope) + ")");
                        break;
                    }
                }
            }
            foreach (IndexDefinition ix in def.Indexes) {
                indexes.Add(CreateIndex(ix.Name.Value, table, ix.Unique, ix.Columns, ix.FilterPredicate, temp));
            }
            var list = new List<string> { "CREATE " + (temp ? "TEMP " : "") + "TABLE " + Q(table) + " (" + string.Join(", ", items) + ")" };
            list.AddRange(indexes);
            return list;
        }

        public string CreateIndex(string name, string table, bool unique, IList<ColumnWithSortOrder> columns, BooleanExpression filter, bool temp) {
            var scope = new Scope(null);
            string cols = string.Join(", ", columns.Select(c => Q(c.Column.MultiPartIdentifier.Identifiers.Last().Value) + (c.SortOrder == SortOrder.Descending ? " DESC" : "")));
            string where = "";
            if (filter != null) {
                scope.Sources.Add(new Scope.Source { Alias = table, Table = table, Columns = _s.Catalog.Table(table)?.OutColumns });
                where = " WHERE " + Bool(filter, scope);
            }
            return "CREATE " + (unique ? "UNIQUE " : "") + "INDEX " + (temp ? "temp." : "") + Q(table + "." + name) + " ON " + Q(table) + " (" + cols + ")" + where;
        }
    }
}
