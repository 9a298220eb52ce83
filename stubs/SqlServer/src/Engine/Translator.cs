// Stand-in for SQL Server (stubs/SqlServer): translates parsed T-SQL queries and expressions
// (Microsoft.SqlServer.TransactSql.ScriptDom) into SQLite SQL, and works out the T-SQL type of
// each expression so that results go back typed as SQL Server would type them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServer.Engine {
    public sealed class OutColumn {
        public string Name;
        public SqlType Type;

        public OutColumn(string name, SqlType type) {
            Name = name;
            Type = type ?? SqlType.Unknown;
        }
    }

    /// <summary>The tables and derived tables that a query's names resolve against.</summary>
    public sealed class Scope {
        public sealed class Source {
            public string Alias;
            public string Table;
            public List<OutColumn> Columns;
        }

        public readonly Scope Outer;
        public readonly List<Source> Sources = new List<Source>();
        public Dictionary<string, List<OutColumn>> Ctes;

        public Scope(Scope outer) {
            Outer = outer;
        }

        public List<OutColumn> FindCte(string name) {
            for (Scope s = this; s != null; s = s.Outer) {
                if (s.Ctes != null && s.Ctes.TryGetValue(name, out var cols)) return cols;
            }
            return null;
        }
    }

    public sealed partial class Translator {
        readonly Session _s;
        public readonly HashSet<string> Vars = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Variables read through tsql_var(), so that a statement that assigns them sees each new value.</summary>
        public bool VarsAsFunctions;

        /// <summary>Temp tables made for this statement (table-valued function results), dropped after it.</summary>
        public readonly List<string> TempTables = new List<string>();

        public Translator(Session session) {
            _s = session;
        }

        /// <summary>Quotes an identifier with backticks: SQLite reads a double-quoted name that matches no column as a string.</summary>
        public static string Q(string identifier) => "`" + identifier.Replace("`", "``") + "`";

        static string Lit(string s) => "'" + s.Replace("'", "''") + "'";

        // ================================================================ names

        /// <summary>The SQLite name of a table: dbo. and database prefixes dropped, #temp kept,
        /// sys.* and INFORMATION_SCHEMA.* are temp tables that the catalogue fills.</summary>
        public string TableName(SchemaObjectName name) {
            string baseName = name.BaseIdentifier.Value;
            string schema = name.SchemaIdentifier?.Value;
            if (schema != null && (schema.Equals("sys", StringComparison.OrdinalIgnoreCase) || schema.Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase))) {
                return _s.Catalog.SystemTable(schema, baseName);
            }
            return baseName;
        }

        // ================================================================ queries

        public string Select(SelectStatement st, out List<OutColumn> cols, List<SqlType> targets = null) {
            var scope = new Scope(null);
            string with = Ctes(st.WithCtesAndXmlNamespaces, scope);
            return with + Query(st.QueryExpression, scope, out cols, targets);
        }

        public string Ctes(WithCtesAndXmlNamespaces with, Scope scope) {
            if (with == null || with.CommonTableExpressions.Count == 0) return "";
            scope.Ctes = new Dictionary<string, List<OutColumn>>(StringComparer.OrdinalIgnoreCase);
            var sb = new StringBuilder("WITH RECURSIVE ");
            bool first = true;
            foreach (CommonTableExpression cte in with.CommonTableExpressions) {
                string name = cte.ExpressionName.Value;
                // A recursive CTE refers to itself: its anchor member gives the column types.
                List<OutColumn> anchorCols = null;
                QueryExpression anchor = cte.QueryExpression;
                while (anchor is BinaryQueryExpression bq) anchor = bq.FirstQueryExpression;
                if (anchor != cte.QueryExpression) {
                    Query(anchor, scope, out anchorCols);
                    scope.Ctes[name] = Rename(anchorCols, cte.Columns);
                }
                string body = Query(cte.QueryExpression, scope, out var cols);
                cols = Rename(cols, cte.Columns);
                scope.Ctes[name] = cols;
                if (!first) sb.Append(", ");
                first = false;
                sb.Append(Q(name));
                if (cte.Columns.Count > 0) sb.Append("(").Append(string.Join(", ", cte.Columns.Select(c => Q(c.Value)))).Append(")");
                sb.Append(" AS (").Append(body).Append(")");
            }
            return sb.Append(" ").ToString();
        }

        static List<OutColumn> Rename(List<OutColumn> cols, IList<Identifier> names) {
            if (names == null || names.Count == 0) return cols;
            var r = new List<OutColumn>();
            for (int i = 0; i < names.Count; i++) r.Add(new OutColumn(names[i].Value, i < cols.Count ? cols[i].Type : SqlType.Unknown));
            return r;
        }

        public string Query(QueryExpression q, Scope outer, out List<OutColumn> cols, List<SqlType> targets = null) {
            switch (q) {
                case QuerySpecification spec:
                    return Spec(spec, outer, out cols, targets);
                case QueryParenthesisExpression p: {
                    string inner = Query(p.QueryExpression, outer, out cols, targets);
                    if (p.OrderByClause == null && p.OffsetClause == null) return inner;
                    return "SELECT * FROM (" + inner + ")" + OrderAndOffset(p, null, cols, null);
                }
                case BinaryQueryExpression b: {
                    string left = Member(b.FirstQueryExpression, outer, out var lc, targets);
                    string right = Member(b.SecondQueryExpression, outer, out var rc, targets);
                    cols = new List<OutColumn>();
                    for (int i = 0; i < lc.Count; i++) cols.Add(new OutColumn(lc[i].Name, SqlType.Combine(lc[i].Type, i < rc.Count ? rc[i].Type : null)));
                    string op = b.BinaryQueryExpressionType == BinaryQueryExpressionType.Union ? (b.All ? " UNION ALL " : " UNION ")
                        : b.BinaryQueryExpressionType == BinaryQueryExpressionType.Except ? " EXCEPT " : " INTERSECT ";
                    return left + op + right + OrderAndOffset(b, null, cols, null);
                }
            }
            throw TSqlError.NotSupported("the query form " + q.GetType().Name);
        }

        /// <summary>A member of UNION/EXCEPT: SQLite allows no ORDER BY or LIMIT there, so such a member becomes a sub-select.</summary>
        string Member(QueryExpression q, Scope outer, out List<OutColumn> cols, List<SqlType> targets) {
            string sql = Query(q, outer, out cols, targets);
            bool wrap = q is QueryParenthesisExpression || q.OrderByClause != null || q.OffsetClause != null
                || (q is QuerySpecification qs && qs.TopRowFilter != null);
            return wrap ? "SELECT * FROM (" + sql + ")" : sql;
        }

        /// <summary>Set for a scalar subquery: its first column, when unnamed, is named __s.</summary>
        bool _nameScalar;

        string Spec(QuerySpecification qs, Scope outer, out List<OutColumn> cols, List<SqlType> targets) {
            bool nameScalar = _nameScalar;
            _nameScalar = false;
            var scope = new Scope(outer);
            string from = qs.FromClause != null ? " FROM " + FromClause(qs.FromClause, scope) : "";
            cols = new List<OutColumn>();
            var items = new List<string>();
            bool forXml = qs.ForClause != null;
            int index = 0;
            foreach (SelectElement el in qs.SelectElements) {
                switch (el) {
                    case SelectStarExpression star: {
                        string qualifier = star.Qualifier?.Identifiers.Last().Value;
                        var sources = scope.Sources.Where(src => qualifier == null || string.Equals(src.Alias, qualifier, StringComparison.OrdinalIgnoreCase)).ToList();
                        if (qualifier != null && sources.Count == 0) throw new TSqlError(4104, "The multi-part identifier \"" + qualifier + "\" could not be bound.");
                        foreach (var src in sources) cols.AddRange(src.Columns ?? new List<OutColumn>());
                        items.Add(qualifier == null ? "*" : Q(qualifier) + ".*");
                        index += sources.Sum(src => src.Columns?.Count ?? 1);
                        break;
                    }
                    case SelectScalarExpression sse: {
                        string sql = Expr(sse.Expression, scope, out SqlType t);
                        string name = sse.ColumnName?.Value ?? (sse.Expression is ColumnReferenceExpression cr && cr.ColumnType == ColumnType.Regular ? cr.MultiPartIdentifier.Identifiers.Last().Value : null);
                        if (targets != null && index < targets.Count) {
                            sql = Coerce(sql, t, targets[index]);
                            t = targets[index];
                        }
                        if (forXml) {
                            sql = name == null ? "coalesce(tsql_xmltext(" + sql + "), '')"
                                : "coalesce(" + Lit("<" + name + ">") + " || tsql_xmltext(" + sql + ") || " + Lit("</" + name + ">") + ", '')";
                        }
                        if (name == null && nameScalar && index == 0) {
                            items.Add(sql + " AS `__s`");
                        } else {
                            items.Add(name != null && !forXml ? sql + " AS " + Q(name) : sql);
                        }
                        cols.Add(new OutColumn(name ?? "", t));
                        index++;
                        break;
                    }
                    case SelectSetVariable ssv: {
                        string sql = Expr(ssv.Expression, scope, out SqlType t);
                        string var = ssv.Variable.Name;
                        if (ssv.AssignmentKind != AssignmentKind.Equals) {
                            sql = Compound(ssv.AssignmentKind, VarRef(var, out SqlType vt), vt, sql, t, out t);
                        }
                        items.Add("tsql_assign(" + Lit(_s.VariableKey(var)) + ", " + sql + ")");
                        cols.Add(new OutColumn("", SqlType.Unknown));
                        break;
                    }
                    default:
                        throw TSqlError.NotSupported("the select element " + el.GetType().Name);
                }
            }
            var sb = new StringBuilder("SELECT ");
            if (qs.UniqueRowFilter == UniqueRowFilter.Distinct) sb.Append("DISTINCT ");
            if (forXml) {
                sb.Append(string.Join(" || ", items)).Append(" AS \"__xml\"");
            } else {
                sb.Append(string.Join(", ", items));
            }
            sb.Append(from);
            if (qs.WhereClause != null) {
                if (qs.WhereClause.Cursor != null) throw TSqlError.NotSupported("cursors");
                sb.Append(" WHERE ").Append(Bool(qs.WhereClause.SearchCondition, scope));
            }
            if (qs.GroupByClause != null) {
                var groups = new List<string>();
                foreach (GroupingSpecification g in qs.GroupByClause.GroupingSpecifications) {
                    // Only plain expressions are accepted in GROUP BY, so ROLLUP, CUBE and
                    // GROUPING SETS raise error 40000 here, whereas SQL Server supports all three.
                    if (!(g is ExpressionGroupingSpecification eg)) throw TSqlError.NotSupported("GROUP BY " + g.GetType().Name);
                    groups.Add(Expr(eg.Expression, scope, out _));
                }
                sb.Append(" GROUP BY ").Append(string.Join(", ", groups));
            }
            if (qs.HavingClause != null) sb.Append(" HAVING ").Append(Bool(qs.HavingClause.SearchCondition, scope));
            sb.Append(OrderAndOffset(qs, scope, cols, qs.TopRowFilter));
            if (forXml) {
                string path = ForXmlPath(qs.ForClause);
                string row = path.Length == 0 ? "\"__xml\"" : Lit("<" + path + ">") + " || \"__xml\" || " + Lit("</" + path + ">");
                cols = new List<OutColumn> { new OutColumn("", SqlType.NVarCharMax) };
                return "SELECT group_concat(" + row + ", '') FROM (" + sb + ")";
            }
            return sb.ToString();
        }

        static string ForXmlPath(ForClause fc) {
            if (fc is XmlForClause x) {
                var path = x.Options.FirstOrDefault(o => o.OptionKind == XmlForClauseOptions.Path);
                if (path != null && x.Options.All(o => o.OptionKind == XmlForClauseOptions.Path)) {
                    return path.Value == null ? "row" : path.Value.Value;
                }
            }
            // Only a bare FOR XML PATH is handled. FOR XML RAW, AUTO and EXPLICIT, and PATH
            // combined with any other option such as ROOT or TYPE, raise error 40000 here, whereas
            // SQL Server accepts them.
            throw TSqlError.NotSupported("FOR XML other than FOR XML PATH");
        }

        string OrderAndOffset(QueryExpression q, Scope scope, List<OutColumn> cols, TopRowFilter top) {
            var sb = new StringBuilder();
            if (q.OrderByClause != null) {
                var parts = new List<string>();
                foreach (ExpressionWithSortOrder o in q.OrderByClause.OrderByElements) {
                    string sql;
                    SqlType t;
                    if (o.Expression is IntegerLiteral il) {
                        sql = il.Value;
                        int i = int.Parse(il.Value) - 1;
                        t = i >= 0 && i < cols.Count && cols[i] != null ? cols[i].Type : SqlType.Unknown;
                    } else if (o.Expression is ColumnReferenceExpression cr && cr.MultiPartIdentifier.Count == 1
                        && cols.Any(c => c != null && string.Equals(c.Name, cr.MultiPartIdentifier.Identifiers[0].Value, StringComparison.OrdinalIgnoreCase))) {
                        sql = Q(cr.MultiPartIdentifier.Identifiers[0].Value);
                        t = cols.First(c => c != null && string.Equals(c.Name, cr.MultiPartIdentifier.Identifiers[0].Value, StringComparison.OrdinalIgnoreCase)).Type;
                    } else if (scope == null && o.Expression is ColumnReferenceExpression cr2) {
                        sql = Q(cr2.MultiPartIdentifier.Identifiers.Last().Value);
                        t = SqlType.Unknown;
                    } else {
                        sql = Expr(o.Expression, scope ?? new Scope(null), out t);
                    }
                    if (!t.IsNumeric && !t.IsDate && !(o.Expression is IntegerLiteral)) sql += " COLLATE CI";
                    parts.Add(sql + (o.SortOrder == SortOrder.Descending ? " DESC" : ""));
                }
                sb.Append(" ORDER BY ").Append(string.Join(", ", parts));
            }
            if (top != null) {
                // TOP ... PERCENT and TOP ... WITH TIES raise error 40000 here, though SQL Server
                // supports both.
                if (top.Percent || top.WithTies) throw TSqlError.NotSupported("TOP ... PERCENT / WITH TIES");
                sb.Append(" LIMIT ").Append(Expr(top.Expression, scope ?? new Scope(null), out _));
            } else if (q.OffsetClause != null) {
                string offset = Expr(q.OffsetClause.OffsetExpression, scope ?? new Scope(null), out _);
                string fetch = q.OffsetClause.FetchExpression != null ? Expr(q.OffsetClause.FetchExpression, scope ?? new Scope(null), out _) : "-1";
                sb.Append(" LIMIT ").Append(fetch).Append(" OFFSET ").Append(offset);
            }
            return sb.ToString();
        }

        // ================================================================ FROM

        public string FromClause(FromClause from, Scope scope) {
            var parts = new List<string>();
            foreach (TableReference tr in from.TableReferences) parts.Add(TableRef(tr, scope));
            return string.Join(", ", parts);
        }

        public string TableRef(TableReference tr, Scope scope) {
            switch (tr) {
                case NamedTableReference n: {
                    string baseName = n.SchemaObject.BaseIdentifier.Value;
                    string alias = n.Alias?.Value ?? baseName;
                    var cte = n.SchemaObject.SchemaIdentifier == null ? scope.FindCte(baseName) : null;
                    if (cte != null) {
                        scope.Sources.Add(new Scope.Source { Alias = alias, Table = baseName, Columns = cte });
                        return Q(baseName) + " AS " + Q(alias);
                    }
                    string table = TableName(n.SchemaObject);
                    TableInfo info = _s.Catalog.Table(table);
                    if (info == null) throw new TSqlError(208, "Invalid object name '" + string.Join(".", n.SchemaObject.Identifiers.Select(i => i.Value)) + "'.");
                    scope.Sources.Add(new Scope.Source { Alias = alias, Table = table, Columns = info.OutColumns });
                    return Q(table) + " AS " + Q(alias);
                }
                case VariableTableReference v: {
                    string table = _s.TableVariable(v.Variable.Name);
                    string alias = v.Alias?.Value ?? v.Variable.Name;
                    scope.Sources.Add(new Scope.Source { Alias = alias, Table = table, Columns = _s.Catalog.Table(table)?.OutColumns });
                    return Q(table) + " AS " + Q(alias);
                }
                case QualifiedJoin j: {
                    string left = TableRef(j.FirstTableReference, scope);
                    string right = TableRef(j.SecondTableReference, scope);
                    string kind = j.QualifiedJoinType == QualifiedJoinType.Inner ? " JOIN " : j.QualifiedJoinType == QualifiedJoinType.LeftOuter ? " LEFT JOIN "
                        : j.QualifiedJoinType == QualifiedJoinType.RightOuter ? " RIGHT JOIN " : " FULL JOIN ";
                    return left + kind + right + " ON " + Bool(j.SearchCondition, scope);
                }
                case UnqualifiedJoin u: {
                    // CROSS APPLY and OUTER APPLY raise error 40000 here, whereas SQL Server
                    // supports them.
                    if (u.UnqualifiedJoinType != UnqualifiedJoinType.CrossJoin) throw TSqlError.NotSupported("CROSS APPLY / OUTER APPLY");
                    return TableRef(u.FirstTableReference, scope) + " CROSS JOIN " + TableRef(u.SecondTableReference, scope);
                }
                case JoinParenthesisTableReference p:
                    return "(" + TableRef(p.Join, scope) + ")";
                case QueryDerivedTable d: {
                    string sql = Query(d.QueryExpression, scope.Outer ?? new Scope(null), out var cols);
                    if (d.QueryExpression is QuerySpecification inner && inner.ForClause != null) sql = "SELECT (" + sql + ")";
                    string alias = d.Alias?.Value ?? "__derived";
                    if (d.Columns.Count > 0) {
                        cols = Rename(cols, d.Columns);
                        sql = "WITH \"__d\"(" + string.Join(", ", d.Columns.Select(c => Q(c.Value))) + ") AS (" + sql + ") SELECT * FROM \"__d\"";
                    }
                    scope.Sources.Add(new Scope.Source { Alias = alias, Columns = cols });
                    return "(" + sql + ") AS " + Q(alias);
                }
                case InlineDerivedTable v: {
                    string alias = v.Alias.Value;
                    var rows = new List<string>();
                    List<SqlType> types = null;
                    foreach (RowValue row in v.RowValues) {
                        var vals = new List<string>();
                        var rowTypes = new List<SqlType>();
                        foreach (ScalarExpression e in row.ColumnValues) {
                            vals.Add(Expr(e, scope.Outer ?? new Scope(null), out SqlType t));
                            rowTypes.Add(t);
                        }
                        types = types == null ? rowTypes : types.Select((t, i) => SqlType.Combine(t, rowTypes[i])).ToList();
                        rows.Add("(" + string.Join(", ", vals) + ")");
                    }
                    var cols = v.Columns.Select((c, i) => new OutColumn(c.Value, types[i])).ToList();
                    scope.Sources.Add(new Scope.Source { Alias = alias, Columns = cols });
                    return "(WITH \"__v\"(" + string.Join(", ", v.Columns.Select(c => Q(c.Value))) + ") AS (VALUES " + string.Join(", ", rows) + ") SELECT * FROM \"__v\") AS " + Q(alias);
                }
                case SchemaObjectFunctionTableReference f: {
                    var args = new List<string>();
                    foreach (ScalarExpression e in f.Parameters) args.Add(Expr(e, new Scope(null), out _));
                    string table = _s.MaterializeTableFunction(f.SchemaObject.BaseIdentifier.Value, args, Vars);
                    TempTables.Add(table);
                    string alias = f.Alias?.Value ?? f.SchemaObject.BaseIdentifier.Value;
                    scope.Sources.Add(new Scope.Source { Alias = alias, Table = table, Columns = Rename(_s.Catalog.Table(table).OutColumns, f.Columns) });
                    return Q(table) + " AS " + Q(alias);
                }
            }
            throw TSqlError.NotSupported("the table source " + tr.GetType().Name);
        }

        // ================================================================ expressions

        SqlType ResolveColumn(IList<Identifier> ids, Scope scope) {
            string column = ids[ids.Count - 1].Value;
            string qualifier = ids.Count >= 2 ? ids[ids.Count - 2].Value : null;
            for (Scope s = scope; s != null; s = s.Outer) {
                foreach (var src in s.Sources) {
                    if (qualifier != null && !string.Equals(src.Alias, qualifier, StringComparison.OrdinalIgnoreCase)
                        && !string.Equals(src.Table, qualifier, StringComparison.OrdinalIgnoreCase)) continue;
                    var col = src.Columns?.FirstOrDefault(c => c != null && string.Equals(c.Name, column, StringComparison.OrdinalIgnoreCase));
                    if (col != null) return col.Type;
                    if (qualifier != null) return SqlType.Unknown;
                }
            }
            return SqlType.Unknown;
        }

        string VarRef(string name, out SqlType type) {
            Variable v = _s.FindVariable(name);
            if (v == null) throw new TSqlError(137, "Must declare the scalar variable \"" + name + "\".", 15, 2);
            if (v.Table != null) throw new TSqlError(137, "Must declare the scalar variable \"" + name + "\".", 15, 2);
            type = v.Type;
            string key = _s.VariableKey(name);
            if (VarsAsFunctions) return "tsql_var(" + Lit(key) + ")";
            Vars.Add(key);
            return "@" + key;
        }

        /// <summary>Wraps sql so that its value is stored as type target (dates as text, decimals rounded, ...).</summary>
        public static string Coerce(string sql, SqlType from, SqlType target) {
            if (target == null || !target.IsKnown || sql == "NULL") return sql;
            if (from != null && from.IsKnown) {
                if (from.IsString && target.IsString) return sql;
                if (from.IsBinary && target.IsBinary) return sql;
                if (from.IsInteger && target.IsInteger && from.Precedence <= target.Precedence && target.Kind != TypeKind.Bit) return sql;
                if (from.Kind == TypeKind.Bit && target.Kind == TypeKind.Bit) return sql;
                if (from.Kind == TypeKind.DateTime && target.Kind == TypeKind.DateTime) return sql;
                if (from.Kind == TypeKind.Decimal && target.Kind == TypeKind.Decimal && from.Scale <= target.Scale) return sql;
                if (from.IsInteger && (target.Kind == TypeKind.Decimal || target.Kind == TypeKind.Money || target.Kind == TypeKind.Float)) return sql;
                if ((from.Kind == TypeKind.Float || from.Kind == TypeKind.Real) && (target.Kind == TypeKind.Float || target.Kind == TypeKind.Real)) return sql;
            }
            return "tsql_cast(" + sql + ", " + Lit(target.Declared) + (from != null && from.IsKnown ? ", " + Lit(from.Declared) : "") + ")";
        }

        string Compound(AssignmentKind kind, string left, SqlType lt, string right, SqlType rt, out SqlType t) {
            t = SqlType.Combine(lt, rt);
            switch (kind) {
                case AssignmentKind.AddEquals: return Arith(BinaryExpressionType.Add, left, lt, right, rt, out t);
                case AssignmentKind.SubtractEquals: return Arith(BinaryExpressionType.Subtract, left, lt, right, rt, out t);
                case AssignmentKind.MultiplyEquals: return Arith(BinaryExpressionType.Multiply, left, lt, right, rt, out t);
                case AssignmentKind.DivideEquals: return Arith(BinaryExpressionType.Divide, left, lt, right, rt, out t);
                case AssignmentKind.ModEquals: return Arith(BinaryExpressionType.Modulo, left, lt, right, rt, out t);
                case AssignmentKind.BitwiseAndEquals: return "(" + left + " & " + right + ")";
                case AssignmentKind.BitwiseOrEquals: return "(" + left + " | " + right + ")";
                case AssignmentKind.BitwiseXorEquals: return "tsql_xor(" + left + ", " + right + ")";
                case AssignmentKind.ConcatEquals: return "(" + left + " || " + right + ")";
            }
            return right;
        }

        string Arith(BinaryExpressionType op, string a, SqlType at, string b, SqlType bt, out SqlType t) {
            bool bothInt = at.IsInteger && bt.IsInteger;
            if (op == BinaryExpressionType.Add && at.IsString && bt.IsString) {
                t = SqlType.Combine(at, bt);
                if (!t.IsMax && at.Length > 0 && bt.Length > 0) t = new SqlType(t.Kind, Math.Min(8000, at.Length + bt.Length));
                return "(" + a + " || " + b + ")";
            }
            if (at.IsDate || bt.IsDate) {
                t = at.IsDate ? at : bt;
            } else if (at.IsString && !bt.IsKnown || bt.IsString && !at.IsKnown) {
                t = at.IsString ? at : bt;
            } else if (at.IsString && bt.IsString) {
                t = SqlType.Combine(at, bt);
            } else {
                t = SqlType.Combine(at.IsString ? SqlType.Unknown : at, bt.IsString ? SqlType.Unknown : bt);
                if (t.Kind == TypeKind.Bit) t = SqlType.Int;
                if (op == BinaryExpressionType.Divide && t.Kind == TypeKind.Decimal) t = SqlType.Decimal(38, Math.Max(6, t.Scale));
                if (op == BinaryExpressionType.Multiply && at.Kind == TypeKind.Decimal && bt.Kind == TypeKind.Decimal) t = SqlType.Decimal(38, Math.Min(38, at.Scale + bt.Scale));
            }
            if (bothInt && op != BinaryExpressionType.Divide && op != BinaryExpressionType.Modulo) {
                string sym = op == BinaryExpressionType.Add ? " + " : op == BinaryExpressionType.Subtract ? " - " : " * ";
                return "(" + a + sym + b + ")";
            }
            string fn = op == BinaryExpressionType.Add ? "tsql_add" : op == BinaryExpressionType.Subtract ? "tsql_sub"
                : op == BinaryExpressionType.Multiply ? "tsql_mul" : op == BinaryExpressionType.Divide ? "tsql_div" : "tsql_mod";
            return fn + "(" + a + ", " + b + ")";
        }

        static string CollationSuffix(Identifier collation) {
            if (collation == null) return "";
            string c = collation.Value.ToUpperInvariant();
            // Only _CS and _BIN in the collation name affect the choice, so every other collation
            // compares with CI here. Accent, kana and width settings in the name make no
            // difference, whereas SQL Server honours each of them.
            return c.Contains("_CS") || c.Contains("_BIN") ? " COLLATE BINARY" : " COLLATE CI";
        }

        public string Expr(ScalarExpression e, Scope scope, out SqlType t) {
            string sql = ExprCore(e, scope, out t);
            if (e is PrimaryExpression pe && pe.Collation != null) sql = "(" + sql + CollationSuffix(pe.Collation) + ")";
            return sql;
        }

        string ExprCore(ScalarExpression e, Scope scope, out SqlType t) {
            switch (e) {
                case ColumnReferenceExpression c: {
                    if (c.ColumnType == ColumnType.Wildcard) {
                        t = SqlType.Unknown;
                        return "*";
                    }
                    // Pseudo-columns such as $IDENTITY and $ROWGUID raise error 40000 here,
                    // whereas SQL Server resolves them to the table's identity or rowguid column.
                    if (c.ColumnType != ColumnType.Regular) throw TSqlError.NotSupported("the column form " + c.ColumnType);
                    var ids = c.MultiPartIdentifier.Identifiers;
                    t = ResolveColumn(ids, scope);
                    return ids.Count >= 2 ? Q(ids[ids.Count - 2].Value) + "." + Q(ids[ids.Count - 1].Value) : Q(ids[0].Value);
                }
                case IntegerLiteral i: {
                    long v = long.Parse(i.Value, CultureInfo.InvariantCulture);
                    t = v >= int.MinValue && v <= int.MaxValue ? SqlType.Int : SqlType.Decimal(i.Value.Length, 0);
                    return i.Value;
                }
                case NumericLiteral n: {
                    string v = n.Value;
                    int dot = v.IndexOf('.');
                    int scale = dot < 0 ? 0 : v.Length - dot - 1;
                    t = SqlType.Decimal(Math.Max(1, v.Replace(".", "").TrimStart('0').Length), scale);
                    if (t.Precision < t.Scale) t = SqlType.Decimal(scale, scale);
                    return v.StartsWith(".") ? "0" + v : v;
                }
                case RealLiteral r:
                    t = SqlType.Float;
                    return r.Value;
                case MoneyLiteral m:
                    t = new SqlType(TypeKind.Money);
                    return m.Value.TrimStart('$', '£', '€');
                case StringLiteral s:
                    t = new SqlType(s.IsNational ? TypeKind.NVarChar : TypeKind.VarChar, Math.Max(1, s.Value.Length));
                    return Lit(s.Value);
                case NullLiteral _:
                    t = SqlType.Unknown;
                    return "NULL";
                case BinaryLiteral b:
                    t = new SqlType(TypeKind.VarBinary, Math.Max(1, (b.Value.Length - 2) / 2));
                    return "X'" + (b.Value.Length % 2 == 1 ? "0" : "") + b.Value.Substring(2) + "'";
                case DefaultLiteral _:
                    throw TSqlError.NotSupported("DEFAULT as a value here");
                case VariableReference v:
                    return VarRef(v.Name, out t);
                case GlobalVariableExpression g:
                    return Global(g.Name, out t);
                case ParenthesisExpression p:
                    return "(" + Expr(p.Expression, scope, out t) + ")";
                case UnaryExpression u: {
                    string inner = Expr(u.Expression, scope, out t);
                    if (u.UnaryExpressionType == UnaryExpressionType.Negative) return "(-" + inner + ")";
                    if (u.UnaryExpressionType == UnaryExpressionType.BitwiseNot) return "(~" + inner + ")";
                    return inner;
                }
                case BinaryExpression b: {
                    string a = Expr(b.FirstExpression, scope, out SqlType at);
                    string c = Expr(b.SecondExpression, scope, out SqlType ct);
                    switch (b.BinaryExpressionType) {
                        case BinaryExpressionType.BitwiseAnd:
                            t = SqlType.Combine(at, ct);
                            return "(" + a + " & " + c + ")";
                        case BinaryExpressionType.BitwiseOr:
                            t = SqlType.Combine(at, ct);
                            return "(" + a + " | " + c + ")";
                        case BinaryExpressionType.BitwiseXor:
                            t = SqlType.Combine(at, ct);
                            return "tsql_xor(" + a + ", " + c + ")";
                        case BinaryExpressionType.Concat:
                            t = SqlType.NVarCharMax;
                            return "(" + a + " || " + c + ")";
                        case BinaryExpressionType.LeftShift:
                        case BinaryExpressionType.RightShift:
                            t = SqlType.Combine(at, ct);
                            return "(" + a + (b.BinaryExpressionType == BinaryExpressionType.LeftShift ? " << " : " >> ") + c + ")";
                        default:
                            return Arith(b.BinaryExpressionType, a, at, c, ct, out t);
                    }
                }
                case CastCall cast:
                    return Cast(cast.Parameter, cast.DataType, null, false, scope, out t);
                case ConvertCall conv:
                    return Cast(conv.Parameter, conv.DataType, conv.Style, false, scope, out t);
                case TryCastCall tc:
                    return Cast(tc.Parameter, tc.DataType, null, true, scope, out t);
                case TryConvertCall tcv:
                    return Cast(tcv.Parameter, tcv.DataType, tcv.Style, true, scope, out t);
                case CoalesceExpression co: {
                    var parts = new List<string>();
                    t = SqlType.Unknown;
                    foreach (ScalarExpression x in co.Expressions) {
                        parts.Add(Expr(x, scope, out SqlType xt));
                        t = SqlType.Combine(t, xt);
                    }
                    return "coalesce(" + string.Join(", ", parts) + ")";
                }
                case NullIfExpression ni: {
                    string a = Expr(ni.FirstExpression, scope, out t);
                    string b = Expr(ni.SecondExpression, scope, out SqlType bt);
                    return "nullif(" + a + (t.IsNumeric || t.IsDate ? "" : " COLLATE CI") + ", " + DateSide(b, bt, t) + ")";
                }
                case IIfCall iif: {
                    string a = Expr(iif.ThenExpression, scope, out SqlType at);
                    string b = Expr(iif.ElseExpression, scope, out SqlType bt);
                    t = SqlType.Combine(at, bt);
                    return "(CASE WHEN " + Bool(iif.Predicate, scope) + " THEN " + a + " ELSE " + b + " END)";
                }
                case SearchedCaseExpression sc: {
                    var sb = new StringBuilder("(CASE");
                    t = SqlType.Unknown;
                    foreach (SearchedWhenClause w in sc.WhenClauses) {
                        sb.Append(" WHEN ").Append(Bool(w.WhenExpression, scope)).Append(" THEN ").Append(Expr(w.ThenExpression, scope, out SqlType wt));
                        t = SqlType.Combine(t, wt);
                    }
                    if (sc.ElseExpression != null) {
                        sb.Append(" ELSE ").Append(Expr(sc.ElseExpression, scope, out SqlType et));
                        t = SqlType.Combine(t, et);
                    }
                    return sb.Append(" END)").ToString();
                }
                case SimpleCaseExpression sc: {
                    string input = Expr(sc.InputExpression, scope, out SqlType it);
                    var sb = new StringBuilder("(CASE ").Append(input).Append(it.IsNumeric || it.IsDate ? "" : " COLLATE CI");
                    t = SqlType.Unknown;
                    foreach (SimpleWhenClause w in sc.WhenClauses) {
                        string when = Expr(w.WhenExpression, scope, out SqlType wt);
                        sb.Append(" WHEN ").Append(DateSide(when, wt, it)).Append(" THEN ").Append(Expr(w.ThenExpression, scope, out SqlType tt));
                        t = SqlType.Combine(t, tt);
                    }
                    if (sc.ElseExpression != null) {
                        sb.Append(" ELSE ").Append(Expr(sc.ElseExpression, scope, out SqlType et));
                        t = SqlType.Combine(t, et);
                    }
                    return sb.Append(" END)").ToString();
                }
                case ScalarSubquery sq: {
                    bool single = SingleRow(sq.QueryExpression);
                    _nameScalar = !single;
                    string sql = Query(sq.QueryExpression, scope, out var cols);
                    t = cols.Count > 0 && cols[0] != null ? cols[0].Type : SqlType.Unknown;
                    // A subquery with more than one select column is passed through here without a
                    // check, whereas SQL Server rejects such a scalar subquery with error 116.
                    if (single || cols.Count != 1) return "(" + sql + ")";
                    // More than one row is T-SQL's error 512, which tsql_one raises.
                    return "(SELECT tsql_one(" + Q(string.IsNullOrEmpty(cols[0].Name) ? "__s" : cols[0].Name) + ") FROM (" + sql + "))";
                }
                case LeftFunctionCall l:
                    return StringFn("tsql_left", l.Parameters, scope, out t);
                case RightFunctionCall r:
                    return StringFn("tsql_right", r.Parameters, scope, out t);
                case ParameterlessCall pc:
                    switch (pc.ParameterlessCallType) {
                        case ParameterlessCallType.CurrentTimestamp:
                            t = SqlType.DateTime;
                            return "tsql_getdate()";
                        case ParameterlessCallType.CurrentDate:
                            t = new SqlType(TypeKind.Date);
                            return "tsql_cast(tsql_getdate(), 'date')";
                        default:
                            // CURRENT_USER, SESSION_USER, SYSTEM_USER and USER all read the same
                            // 'user' value here. In SQL Server, SYSTEM_USER gives the login name
                            // while the others give the database user name, so the results can
                            // differ.
                            t = SqlType.NVarChar(128);
                            return "tsql_global('user')";
                    }
                case FunctionCall f:
                    return Function(f, scope, out t);
            }
            throw TSqlError.NotSupported("the expression " + e.GetType().Name);
        }

        /// <summary>A query that gives at most one row: TOP 1, FOR XML, or an aggregate without GROUP BY.</summary>
        static bool SingleRow(QueryExpression q) {
            while (q is QueryParenthesisExpression p) q = p.QueryExpression;
            if (!(q is QuerySpecification qs)) return false;
            if (qs.ForClause != null || qs.FromClause == null) return true;
            if (qs.TopRowFilter?.Expression is IntegerLiteral il && il.Value == "1") return true;
            return qs.GroupByClause == null && qs.SelectElements.Count == 1 && qs.SelectElements[0] is SelectScalarExpression se && IsAggregate(se.Expression);
        }

        static bool IsAggregate(ScalarExpression e) {
            while (e is ParenthesisExpression p) e = p.Expression;
            if (e is CoalesceExpression c) return c.Expressions.Count > 0 && IsAggregate(c.Expressions[0]);
            if (e is FunctionCall f && f.OverClause == null && f.CallTarget == null) {
                switch (f.FunctionName.Value.ToLowerInvariant()) {
                    case "sum": case "count": case "count_big": case "min": case "max": case "avg": case "isnull": return f.FunctionName.Value.ToLowerInvariant() != "isnull" || (f.Parameters.Count > 0 && IsAggregate(f.Parameters[0]));
                }
            }
            return false;
        }

        string Cast(ScalarExpression value, DataTypeReference type, ScalarExpression style, bool tryCast, Scope scope, out SqlType t) {
            string inner = Expr(value, scope, out SqlType from);
            t = SqlType.FromReference(type);
            // CAST(x AS varchar) without a length means varchar(30).
            if ((t.IsString || t.IsBinary) && type is ParameterizedDataTypeReference p && p.Parameters.Count == 0 && !t.IsMax) t = new SqlType(t.Kind, 30);
            var sb = new StringBuilder(tryCast ? "tsql_trycast(" : "tsql_cast(");
            sb.Append(inner).Append(", ").Append(Lit(t.Declared)).Append(", ").Append(from.IsKnown ? Lit(from.Declared) : "NULL");
            if (style != null) sb.Append(", ").Append(Expr(style, scope, out _));
            return sb.Append(")").ToString();
        }

        string StringFn(string fn, IList<ScalarExpression> args, Scope scope, out SqlType t) {
            var parts = new List<string>();
            t = SqlType.Unknown;
            for (int i = 0; i < args.Count; i++) {
                parts.Add(Expr(args[i], scope, out SqlType at));
                if (i == 0) t = at;
            }
            if (!t.IsString) t = SqlType.NVarChar(4000);
            return fn + "(" + string.Join(", ", parts) + ")";
        }

        string Global(string name, out SqlType t) {
            string n = name.TrimStart('@').ToLowerInvariant();
            switch (n) {
                case "rowcount":
                case "trancount":
                case "error":
                case "spid":
                case "datefirst":
                case "fetch_status":
                    t = SqlType.Int;
                    break;
                case "identity":
                    t = SqlType.Decimal(38, 0);
                    break;
                case "version":
                case "servername":
                case "language":
                case "servicename":
                    t = SqlType.NVarChar(4000);
                    break;
                default:
                    // Any other @@ function, such as @@MAX_PRECISION or @@LOCK_TIMEOUT, raises
                    // error 40000 here, whereas SQL Server returns a value for it.
                    throw TSqlError.NotSupported("@@" + n);
            }
            return "tsql_global(" + Lit(n) + ")";
        }

        /// <summary>The other side of a comparison with a date: text becomes the stored date form.</summary>
        static string DateSide(string sql, SqlType t, SqlType other) {
            if (other != null && other.IsDate && !t.IsDate && !t.IsNumeric && sql != "NULL") return "tsql_cast(" + sql + ", " + Lit(other.Declared) + ")";
            return sql;
        }

        string Function(FunctionCall f, Scope scope, out SqlType t) {
            string name = f.FunctionName.Value.ToLowerInvariant();
            if (f.CallTarget != null) {
                if (f.CallTarget is MultiPartIdentifierCallTarget mp) {
                    string schema = mp.MultiPartIdentifier.Identifiers.Last().Value;
                    // Functions in any schema other than dbo raise error 40000 here, whereas SQL
                    // Server calls user functions in any schema.
                    if (!schema.Equals("dbo", StringComparison.OrdinalIgnoreCase)) throw TSqlError.NotSupported("functions in schema " + schema);
                    return UserFunction(f, scope, out t);
                }
                throw TSqlError.NotSupported("methods on values (" + f.FunctionName.Value + ")");
            }
            var args = f.Parameters;
            if (f.OverClause != null) return Window(f, name, scope, out t);

            string A(int i, out SqlType at) => Expr(args[i], scope, out at);
            string Part(int i) {
                if (args[i] is ColumnReferenceExpression cr && cr.MultiPartIdentifier.Count == 1) return Lit(cr.MultiPartIdentifier.Identifiers[0].Value);
                if (args[i] is Literal sl && (sl.LiteralType == LiteralType.Identifier || sl.LiteralType == LiteralType.String)) return Lit(sl.Value);
                throw new TSqlError(155, "Invalid parameter 1 specified for " + name + ".");
            }
            string Args(out List<SqlType> types) {
                types = new List<SqlType>();
                var parts = new List<string>();
                foreach (ScalarExpression x in args) {
                    parts.Add(Expr(x, scope, out SqlType xt));
                    types.Add(xt);
                }
                return string.Join(", ", parts);
            }
            void Count(int min, int max) {
                if (args.Count < min || args.Count > max) {
                    throw new TSqlError(174, "The " + name + " function requires " + min + (max > min ? " to " + max : "") + " argument(s).");
                }
            }
            List<SqlType> ts;
            switch (name) {
                case "getdate":
                case "sysdatetime":
                case "current_timestamp":
                    t = SqlType.DateTime;
                    return "tsql_getdate()";
                case "getutcdate":
                case "sysutcdatetime":
                    t = SqlType.DateTime;
                    return "tsql_getutcdate()";
                case "newid":
                    t = SqlType.Guid;
                    return "tsql_newid()";
                case "isnull": {
                    Count(2, 2);
                    string a = A(0, out t);
                    string b = A(1, out SqlType bt);
                    if (!t.IsKnown) t = bt;
                    return "coalesce(" + a + ", " + Coerce(b, bt, t.IsDate || t.Kind == TypeKind.Bit ? t : null) + ")";
                }
                case "len":
                    Count(1, 1);
                    t = SqlType.Int;
                    return "tsql_len(" + A(0, out _) + ")";
                case "datalength": {
                    Count(1, 1);
                    string a = A(0, out SqlType at);
                    t = at.IsMax || !at.IsKnown ? SqlType.BigInt : SqlType.Int;
                    return "tsql_datalength(" + a + ", " + (at.IsUnicode || !at.IsKnown && !at.IsBinary ? "1" : "0") + ")";
                }
                case "charindex":
                    Count(2, 3);
                    t = SqlType.Int;
                    return "tsql_charindex(" + Args(out _) + ")";
                case "patindex":
                    Count(2, 2);
                    t = SqlType.Int;
                    return "tsql_patindex(" + Args(out _) + ")";
                case "substring": {
                    Count(3, 3);
                    string s = Args(out ts);
                    t = ts[0].IsString || ts[0].IsBinary ? ts[0] : SqlType.NVarChar(4000);
                    return "tsql_substring(" + s + ")";
                }
                case "upper":
                case "lower":
                case "ltrim":
                case "rtrim":
                case "trim":
                case "reverse":
                    Count(1, 1);
                    return StringFn("tsql_" + name, args, scope, out t);
                case "replace":
                    Count(3, 3);
                    return StringFn("tsql_replace", args, scope, out t);
                case "stuff":
                    Count(4, 4);
                    return StringFn("tsql_stuff", args, scope, out t);
                case "replicate":
                    Count(2, 2);
                    StringFn("tsql_replicate", args, scope, out t);
                    t = t.IsUnicode ? SqlType.NVarCharMax : new SqlType(TypeKind.VarChar, -1);
                    return "tsql_replicate(" + Args(out _) + ")";
                case "space":
                    Count(1, 1);
                    t = new SqlType(TypeKind.VarChar, 8000);
                    return "tsql_space(" + A(0, out _) + ")";
                case "concat":
                    t = SqlType.NVarCharMax;
                    return "tsql_concat(" + Args(out _) + ")";
                case "char":
                case "nchar":
                    Count(1, 1);
                    t = new SqlType(name == "char" ? TypeKind.Char : TypeKind.NChar, 1);
                    // CHAR and NCHAR both call SQLite's char(), which turns any code point into
                    // its Unicode character. SQL Server's CHAR returns NULL for values outside 0
                    // to 255.
                    return "char(" + A(0, out _) + ")";
                case "ascii":
                case "unicode":
                    Count(1, 1);
                    t = SqlType.Int;
                    return "unicode(" + A(0, out _) + ")";
                case "str":
                    Count(1, 3);
                    t = new SqlType(TypeKind.VarChar, 10);
                    // STR ignores its length and decimal arguments here and always gives ten
                    // characters with no decimals, typed varchar(10). SQL Server uses the given
                    // length and decimal places and falls back to 10 and 0 only when they are left
                    // out.
                    return "printf('%10.0f', " + A(0, out _) + ")";
                case "abs":
                case "floor":
                case "ceiling":
                case "sign": {
                    Count(1, 1);
                    string a = A(0, out t);
                    if (name == "sign" && t.IsExactNumeric && t.Kind != TypeKind.Decimal) t = SqlType.Int;
                    return "tsql_" + name + "(" + a + ")";
                }
                case "round": {
                    Count(2, 3);
                    string s = Args(out ts);
                    t = ts[0];
                    return "tsql_round(" + s + ")";
                }
                case "power":
                    Count(2, 2);
                    t = SqlType.Float;
                    // The result is always typed float here, whereas SQL Server's POWER returns
                    // the type of its first argument, so POWER(2, 3) is an int there.
                    return "tsql_power(" + Args(out ts) + ")";
                case "sqrt":
                    Count(1, 1);
                    t = SqlType.Float;
                    return "tsql_sqrt(" + A(0, out _) + ")";
                case "isnumeric":
                case "isdate":
                    Count(1, 1);
                    t = SqlType.Int;
                    return "tsql_" + name + "(" + A(0, out _) + ")";
                case "dateadd": {
                    Count(3, 3);
                    string d = A(2, out t);
                    if (!t.IsDate) t = SqlType.DateTime;
                    return "tsql_dateadd(" + Part(0) + ", " + A(1, out _) + ", " + d + ")";
                }
                case "datediff":
                    Count(3, 3);
                    t = SqlType.Int;
                    return "tsql_datediff(" + Part(0) + ", " + A(1, out _) + ", " + A(2, out _) + ")";
                case "datepart":
                    Count(2, 2);
                    t = SqlType.Int;
                    return "tsql_datepart(" + Part(0) + ", " + A(1, out _) + ")";
                case "datename":
                    Count(2, 2);
                    t = SqlType.NVarChar(30);
                    return "tsql_datename(" + Part(0) + ", " + A(1, out _) + ")";
                case "year":
                case "month":
                case "day":
                    Count(1, 1);
                    t = SqlType.Int;
                    return "tsql_datepart(" + Lit(name) + ", " + A(0, out _) + ")";
                case "eomonth":
                    Count(1, 2);
                    t = new SqlType(TypeKind.Date);
                    return "tsql_eomonth(" + Args(out _) + ")";
                case "datefromparts":
                    Count(3, 3);
                    t = new SqlType(TypeKind.Date);
                    return "tsql_datefromparts(" + Args(out _) + ")";
                case "count":
                case "count_big": {
                    t = name == "count" ? SqlType.Int : SqlType.BigInt;
                    string inner = args.Count == 1 && args[0] is ColumnReferenceExpression w && w.ColumnType == ColumnType.Wildcard ? "*" : Args(out _);
                    return "count(" + (f.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "") + inner + ")";
                }
                case "sum":
                case "avg": {
                    Count(1, 1);
                    string a = A(0, out t);
                    if (t.IsInteger && t.Kind != TypeKind.BigInt) t = SqlType.Int;
                    else if (t.Kind == TypeKind.Decimal) t = name == "sum" ? SqlType.Decimal(38, t.Scale) : SqlType.Decimal(38, Math.Max(6, t.Scale));
                    string distinct = f.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "";
                    return "tsql_" + name + "(" + distinct + a + ")";
                }
                case "min":
                case "max":
                    Count(1, 1);
                    return name + "(" + A(0, out t) + ")";
                case "string_agg":
                    Count(2, 2);
                    t = SqlType.NVarCharMax;
                    // STRING_AGG ... WITHIN GROUP raises error 40000 here, whereas SQL Server uses
                    // it to order the concatenated values.
                    if (f.WithinGroupClause != null) throw TSqlError.NotSupported("STRING_AGG ... WITHIN GROUP");
                    return "group_concat(" + Args(out _) + ")";
                case "scope_identity":
                    t = SqlType.Decimal(38, 0);
                    return "tsql_global('scope_identity')";
                case "ident_current":
                    Count(1, 1);
                    t = SqlType.Decimal(38, 0);
                    return "(SELECT seq FROM sqlite_sequence WHERE name = " + A(0, out _) + " COLLATE NOCASE)";
                case "object_id":
                    Count(1, 2);
                    t = SqlType.Int;
                    return "tsql_object_id(" + Args(out _) + ")";
                case "object_name":
                    Count(1, 2);
                    t = SqlType.NVarChar(128);
                    // Only the first argument is translated, so OBJECT_NAME's database id argument
                    // is ignored here, whereas SQL Server looks the object up in that database.
                    return "tsql_object_name(" + A(0, out _) + ")";
                case "col_length":
                    Count(2, 2);
                    t = new SqlType(TypeKind.SmallInt);
                    return "tsql_col_length(" + Args(out _) + ")";
                case "db_name":
                case "user_name":
                case "suser_name":
                case "suser_sname":
                case "host_name":
                case "app_name":
                case "error_message":
                case "error_procedure":
                    t = SqlType.NVarChar(4000);
                    // Arguments to these functions are never translated. DB_NAME(id),
                    // USER_NAME(id) or SUSER_SNAME(sid) therefore give the same value as the call
                    // with no argument, whereas SQL Server returns the name that belongs to the
                    // given id.
                    return "tsql_global(" + Lit(name) + ")";
                case "error_number":
                case "error_severity":
                case "error_state":
                case "error_line":
                    t = SqlType.Int;
                    return "tsql_global(" + Lit(name) + ")";
            }
            if (_s.Db.FindRoutine(name) != null) return UserFunction(f, scope, out t);
            throw new TSqlError(195, "'" + f.FunctionName.Value + "' is not a recognized built-in function name.", 15, 10);
        }

        string Window(FunctionCall f, string name, Scope scope, out SqlType t) {
            var parts = new List<string>();
            t = SqlType.Unknown;
            foreach (ScalarExpression x in f.Parameters) {
                if (x is ColumnReferenceExpression w && w.ColumnType == ColumnType.Wildcard) {
                    parts.Add("*");
                    continue;
                }
                parts.Add(Expr(x, scope, out SqlType xt));
                if (parts.Count == 1) t = xt;
            }
            switch (name) {
                case "row_number":
                case "rank":
                case "dense_rank":
                case "ntile":
                case "count":
                    t = SqlType.Int;
                    break;
                case "count_big":
                    t = SqlType.BigInt;
                    name = "count";
                    break;
                case "sum":
                    // Every integer type, bigint included, is typed int here, whereas SQL Server's
                    // SUM over a bigint returns bigint.
                    if (t.IsInteger) t = SqlType.Int;
                    else if (t.Kind == TypeKind.Decimal) t = SqlType.Decimal(38, t.Scale);
                    break;
                case "avg":
                case "min":
                case "max":
                case "lag":
                case "lead":
                case "first_value":
                case "last_value":
                    break;
                default:
                    // Other functions with OVER, such as PERCENT_RANK, CUME_DIST or STDEV, raise
                    // error 40000 here, though SQL Server supports them as window functions.
                    throw TSqlError.NotSupported("the window function " + name);
            }
            var over = f.OverClause;
            var sb = new StringBuilder(name).Append("(").Append(string.Join(", ", parts)).Append(") OVER (");
            if (over.Partitions.Count > 0) sb.Append("PARTITION BY ").Append(string.Join(", ", over.Partitions.Select(p => Expr(p, scope, out _))));
            if (over.OrderByClause != null) {
                sb.Append(over.Partitions.Count > 0 ? " " : "").Append("ORDER BY ");
                sb.Append(string.Join(", ", over.OrderByClause.OrderByElements.Select(o => Expr(o.Expression, scope, out _) + (o.SortOrder == SortOrder.Descending ? " DESC" : ""))));
            }
            if (over.WindowFrameClause != null) {
                var wf = over.WindowFrameClause;
                sb.Append(wf.WindowFrameType == WindowFrameType.Rows ? " ROWS " : " RANGE ");
                string Delim(WindowDelimiter d) {
                    switch (d.WindowDelimiterType) {
                        case WindowDelimiterType.UnboundedPreceding: return "UNBOUNDED PRECEDING";
                        case WindowDelimiterType.UnboundedFollowing: return "UNBOUNDED FOLLOWING";
                        case WindowDelimiterType.CurrentRow: return "CURRENT ROW";
                        case WindowDelimiterType.ValuePreceding: return Expr(d.OffsetValue, scope, out _) + " PRECEDING";
                        default: return Expr(d.OffsetValue, scope, out _) + " FOLLOWING";
                    }
                }
                sb.Append(wf.Bottom == null ? Delim(wf.Top) : "BETWEEN " + Delim(wf.Top) + " AND " + Delim(wf.Bottom));
            }
            return sb.Append(")").ToString();
        }

        string UserFunction(FunctionCall f, Scope scope, out SqlType t) {
            Routine r = _s.Db.FindRoutine(f.FunctionName.Value);
            if (r == null || r.Kind != RoutineKind.ScalarFunction) {
                throw new TSqlError(4121, "Cannot find either column \"dbo\" or the user-defined function or aggregate \"dbo." + f.FunctionName.Value + "\", or the name is ambiguous.");
            }
            t = r.ReturnType;
            var parts = new List<string> { Lit(r.Name) };
            // A DEFAULT argument is passed as NULL here, whereas SQL Server uses the default value
            // declared for that parameter.
            foreach (ScalarExpression x in f.Parameters) parts.Add(x is DefaultLiteral ? "NULL" : Expr(x, scope, out _));
            return "tsql_udf(" + string.Join(", ", parts) + ")";
        }

        // ================================================================ conditions

        static string CompareOp(BooleanComparisonType c) {
            switch (c) {
                case BooleanComparisonType.Equals: return " = ";
                case BooleanComparisonType.GreaterThan: return " > ";
                case BooleanComparisonType.LessThan: return " < ";
                case BooleanComparisonType.GreaterThanOrEqualTo: return " >= ";
                case BooleanComparisonType.LessThanOrEqualTo: return " <= ";
                case BooleanComparisonType.NotEqualToBrackets:
                case BooleanComparisonType.NotEqualToExclamation: return " <> ";
                case BooleanComparisonType.NotLessThan: return " >= ";
                case BooleanComparisonType.NotGreaterThan: return " <= ";
                case BooleanComparisonType.IsDistinctFrom: return " IS NOT ";
                case BooleanComparisonType.IsNotDistinctFrom: return " IS ";
            }
            throw TSqlError.NotSupported("the comparison " + c);
        }

        static bool NeedsCollation(SqlType a, SqlType b) => !(a.IsNumeric || a.IsDate || b.IsNumeric || b.IsDate);

        public string Bool(BooleanExpression b, Scope scope) {
            switch (b) {
                case BooleanComparisonExpression c: {
                    string l = Expr(c.FirstExpression, scope, out SqlType lt);
                    string r = Expr(c.SecondExpression, scope, out SqlType rt);
                    l = DateSide(l, lt, rt);
                    r = DateSide(r, rt, lt);
                    return "(" + l + CompareOp(c.ComparisonType) + r + (NeedsCollation(lt, rt) ? " COLLATE CI" : "") + ")";
                }
                case BooleanBinaryExpression bb:
                    return "(" + Bool(bb.FirstExpression, scope) + (bb.BinaryExpressionType == BooleanBinaryExpressionType.And ? " AND " : " OR ") + Bool(bb.SecondExpression, scope) + ")";
                case BooleanNotExpression n:
                    return "(NOT " + Bool(n.Expression, scope) + ")";
                case BooleanParenthesisExpression p:
                    return "(" + Bool(p.Expression, scope) + ")";
                case BooleanIsNullExpression isn:
                    return "(" + Expr(isn.Expression, scope, out _) + (isn.IsNot ? " IS NOT NULL)" : " IS NULL)");
                case InPredicate ip: {
                    string x = Expr(ip.Expression, scope, out SqlType xt);
                    string list;
                    SqlType lt = SqlType.Unknown;
                    if (ip.Subquery != null) {
                        list = Query(ip.Subquery.QueryExpression, scope, out var cols);
                        lt = cols.Count > 0 && cols[0] != null ? cols[0].Type : SqlType.Unknown;
                    } else {
                        var vals = new List<string>();
                        foreach (ScalarExpression v in ip.Values) {
                            string vs = Expr(v, scope, out SqlType vt);
                            vals.Add(DateSide(vs, vt, xt));
                            lt = SqlType.Combine(lt, vt);
                        }
                        list = string.Join(", ", vals);
                    }
                    string coll = NeedsCollation(xt, lt) ? " COLLATE CI" : "";
                    return "(" + x + coll + (ip.NotDefined ? " NOT IN (" : " IN (") + list + "))";
                }
                case LikePredicate lp: {
                    string x = Expr(lp.FirstExpression, scope, out _);
                    string p = Expr(lp.SecondExpression, scope, out _);
                    string esc = lp.EscapeExpression != null ? ", " + Expr(lp.EscapeExpression, scope, out _) : "";
                    return "(tsql_like(" + x + ", " + p + esc + ") = " + (lp.NotDefined ? "0)" : "1)");
                }
                case ExistsPredicate ep:
                    return "(EXISTS (" + Query(ep.Subquery.QueryExpression, scope, out _) + "))";
                case BooleanTernaryExpression bt: {
                    string x = Expr(bt.FirstExpression, scope, out SqlType xt);
                    string lo = Expr(bt.SecondExpression, scope, out SqlType lot);
                    string hi = Expr(bt.ThirdExpression, scope, out SqlType hit);
                    string coll = NeedsCollation(xt, SqlType.Combine(lot, hit)) ? " COLLATE CI" : "";
                    return "(" + x + coll + (bt.TernaryExpressionType == BooleanTernaryExpressionType.NotBetween ? " NOT BETWEEN " : " BETWEEN ")
                        + DateSide(lo, lot, xt) + " AND " + DateSide(hi, hit, xt) + ")";
                }
                case SubqueryComparisonPredicate sc: {
                    string x = Expr(sc.Expression, scope, out SqlType xt);
                    string sub = Query(sc.Subquery.QueryExpression, scope, out var cols);
                    SqlType st = cols.Count > 0 && cols[0] != null ? cols[0].Type : SqlType.Unknown;
                    string coll = NeedsCollation(xt, st) ? " COLLATE CI" : "";
                    if (sc.ComparisonType == BooleanComparisonType.Equals && sc.SubqueryComparisonPredicateType == SubqueryComparisonPredicateType.Any) {
                        return "(" + x + coll + " IN (" + sub + "))";
                    }
                    if ((sc.ComparisonType == BooleanComparisonType.NotEqualToBrackets || sc.ComparisonType == BooleanComparisonType.NotEqualToExclamation)
                        && sc.SubqueryComparisonPredicateType == SubqueryComparisonPredicateType.All) {
                        return "(" + x + coll + " NOT IN (" + sub + "))";
                    }
                    if (sc.SubqueryComparisonPredicateType == SubqueryComparisonPredicateType.None) {
                        return "(" + x + CompareOp(sc.ComparisonType) + "(" + sub + ")" + coll + ")";
                    }
                    // Only = ANY and <> ALL are translated. Other forms such as > ALL or < ANY
                    // raise error 40000 here, whereas SQL Server evaluates every comparison
                    // operator with ANY, SOME and ALL.
                    throw TSqlError.NotSupported("comparisons with ANY/ALL other than = ANY and <> ALL");
                }
            }
            throw TSqlError.NotSupported("the condition " + b.GetType().Name);
        }
    }
}
