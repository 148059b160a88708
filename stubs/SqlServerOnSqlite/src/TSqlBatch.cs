// Part of the SQL Server stand-in (see SqlServerOnSqliteFactory): runs one T-SQL batch on SQLite.
// SQLite runs single statements only, so the batch is split into statements here and T-SQL's own
// procedural part is carried out here: declare / set / select @v = ..., if / else, begin / end,
// while, return. Variables and the caller's parameters are bound as SQLite parameters. A batch that is
// CREATE FUNCTION keeps the function (TSqlFunction); a call of it runs its body as a batch of its own.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace TortaVia.Stubs.SqlServerOnSqlite
{
    internal sealed class TSqlBatch
    {
        private static readonly HashSet<string> StartWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "select", "insert", "update", "delete", "declare", "set", "if", "else", "begin", "end", "while", "return",
            "create", "drop", "alter", "print", "commit", "rollback", "truncate", "with", "exec", "execute",
        };

        private static readonly Regex DateText = new Regex(@"^\d{4}-\d{2}-\d{2}[ T]\d{2}:\d{2}:\d{2}(\.\d+)?$");
        private static readonly Regex GuidText = new Regex(@"^[0-9a-fA-F]{8}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{12}$");

        private readonly SqliteConnection connection;
        private readonly SqliteTransaction transaction;
        private readonly Dictionary<string, object> parameters;
        private readonly Dictionary<string, object> variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> variableTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly TSqlTranslator translator;
        private readonly Func<string, string> schemaOf;
        private readonly IDictionary<string, string> functions;
        private bool returned;

        /// <summary>The batch whose statement runs now on this thread: a function called by it runs on its connection.</summary>
        [ThreadStatic] private static TSqlBatch current;

        /// <summary>An error of a function's body, raised by the calling statement once SQLite returns.</summary>
        [ThreadStatic] private static Exception fault;

        public TSqlBatch(SqliteConnection connection, SqliteTransaction transaction, IEnumerable<KeyValuePair<string, object>> parameters, Func<string, string> schemaOf, IDictionary<string, string> functions)
        {
            this.connection = connection;
            this.transaction = transaction;
            this.schemaOf = schemaOf;
            this.functions = functions;
            this.parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            // A name's trailing blanks are dropped, as SQL Server's parameter declaration does ("@Id " is @Id).
            foreach (var p in parameters)
                this.parameters[p.Key.Trim().StartsWith("@") ? p.Key.Trim() : "@" + p.Key.Trim()] = Normalize(p.Value);
            translator = new TSqlTranslator(schemaOf, IsStringVariable, functions.ContainsKey);
        }

        /// <summary>Result sets of the batch's queries.</summary>
        public List<DataTable> Results { get; } = new List<DataTable>();

        /// <summary>Rows changed by insert/update/delete statements; -1 when there were none.</summary>
        public int RowsAffected { get; private set; } = -1;

        /// <summary>The value of a function body's RETURN.</summary>
        private object returnValue = DBNull.Value;

        public void Run(string sql)
        {
            List<Token> tokens = TSqlLexer.Tokenize(sql).Where(x => x.Kind != TokenKind.Space).ToList();
            if (TSqlFunction.IsDefinition(tokens)) TSqlFunction.Store(connection, transaction, tokens, sql, functions);
            else if (TSqlFunction.IsDrop(tokens)) TSqlFunction.Drop(connection, transaction, tokens, functions);
            else Run(tokens);
        }

        private void Run(List<Token> tokens)
        {
            List<List<Token>> statements = Split(tokens);
            TSqlBatch outer = current;
            current = this;
            try
            {
                int p = 0;
                while (p < statements.Count && !returned) Execute(Parse(statements, ref p));
            }
            finally
            {
                current = outer;
            }
        }

        /// <summary>tsql_function('name', args...): runs the function's body with its parameters set to the arguments.</summary>
        internal static object Call(object[] args)
        {
            try
            {
                TSqlBatch caller = current ?? throw new TSqlException("A function is called outside a batch");
                string name = Convert.ToString(args[0], CultureInfo.InvariantCulture);
                if (!caller.functions.TryGetValue(name, out string definition)) throw new TSqlException("Cannot find either column \"dbo\" or the user-defined function \"dbo." + name + "\".");
                TSqlFunction function = TSqlFunction.Parse(definition);
                if (args.Length - 1 != function.Parameters.Count) throw new TSqlException("An insufficient number of arguments were supplied for the procedure or function dbo." + name + ".");
                var body = new TSqlBatch(caller.connection, caller.transaction, new KeyValuePair<string, object>[0], caller.schemaOf, caller.functions);
                for (int i = 0; i < function.Parameters.Count; i++)
                {
                    body.variables[function.Parameters[i].Key] = args[i + 1];
                    body.variableTypes[function.Parameters[i].Key] = function.Parameters[i].Value;
                }
                body.Run(function.Body);
                return Normalize(body.returnValue);
            }
            catch (Exception e)
            {
                fault = fault ?? e;
                return DBNull.Value;
            }
        }

        /// <summary>Raises the error of a function that the last SQLite call ran.</summary>
        private static void RaiseFault()
        {
            Exception e = fault;
            fault = null;
            if (e != null) throw e;
        }

        private static List<List<Token>> Split(List<Token> tokens)
        {
            var result = new List<List<Token>>();
            var current = new List<Token>();
            int depth = 0, caseDepth = 0;
            bool updateSet = false;
            for (int i = 0; i < tokens.Count; i++)
            {
                Token k = tokens[i];
                if (k.IsSymbol("(")) depth++;
                else if (k.IsSymbol(")")) depth--;
                else if (k.Is("case")) caseDepth++;
                else if (k.Is("end") && caseDepth > 0) { caseDepth--; current.Add(k); continue; }
                if (depth == 0 && k.IsSymbol(";"))
                {
                    if (current.Count > 0) result.Add(current);
                    current = new List<Token>();
                    continue;
                }
                if (depth == 0 && caseDepth == 0 && k.Kind == TokenKind.Word && StartWords.Contains(k.Text) && current.Count > 0)
                {
                    Token first = current[0], prev = current[current.Count - 1];
                    bool continues =
                        (k.Is("select") && (first.Is("insert") || prev.Is("union") || prev.Is("all") || prev.Is("except") || prev.Is("intersect") || (first.Is("with") && !current.Any(x => x.Is("select")))))
                        || (k.Is("set") && first.Is("update") && !updateSet)
                        || (k.Is("with") && i + 1 < tokens.Count && tokens[i + 1].IsSymbol("("))
                        || ((k.Is("delete") || k.Is("update")) && prev.Is("on"))
                        || (k.Is("select") && (first.Is("create") || first.Is("alter")) && prev.Is("as"));
                    if (k.Is("set") && first.Is("update")) updateSet = true;
                    if (!continues)
                    {
                        result.Add(current);
                        current = new List<Token>();
                        updateSet = false;
                    }
                }
                current.Add(k);
            }
            if (current.Count > 0) result.Add(current);
            return result;
        }

        private abstract class Node { }

        private sealed class Simple : Node { public List<Token> Tokens; }

        private sealed class Block : Node { public List<Node> Body = new List<Node>(); }

        private sealed class Conditional : Node { public List<Token> Condition; public Node Then; public Node Else; public bool Loop; }

        private static Node Parse(List<List<Token>> s, ref int p)
        {
            List<Token> st = s[p++];
            if (st[0].Is("if") || st[0].Is("while"))
            {
                var node = new Conditional { Condition = st.Skip(1).ToList(), Loop = st[0].Is("while") };
                if (p >= s.Count) throw new TSqlException("Incorrect syntax near '" + st[0] + "'");
                node.Then = Parse(s, ref p);
                if (!node.Loop && p < s.Count && s[p].Count == 1 && s[p][0].Is("else"))
                {
                    p++;
                    node.Else = Parse(s, ref p);
                }
                return node;
            }
            if (st.Count == 1 && st[0].Is("begin"))
            {
                var block = new Block();
                while (p < s.Count && !(s[p].Count == 1 && s[p][0].Is("end"))) block.Body.Add(Parse(s, ref p));
                p++;
                return block;
            }
            return new Simple { Tokens = st };
        }

        private void Execute(Node node)
        {
            if (returned) return;
            switch (node)
            {
                case Block b:
                    foreach (Node n in b.Body) Execute(n);
                    break;
                case Conditional c when c.Loop:
                    for (int guard = 0; !returned && Condition(c.Condition); guard++)
                    {
                        // SQL Server lets a loop run without bound; here the loop throws once its
                        // body has run 1,000,001 times.
                        if (guard > 1000000) throw new TSqlException("while loop does not end");
                        Execute(c.Then);
                    }
                    break;
                case Conditional c:
                    if (Condition(c.Condition)) Execute(c.Then);
                    else if (c.Else != null) Execute(c.Else);
                    break;
                case Simple s:
                    ExecuteStatement(s.Tokens);
                    break;
            }
        }

        private bool Condition(List<Token> condition)
        {
            var tokens = TSqlLexer.Tokenize("select case when (").Concat(condition).Concat(TSqlLexer.Tokenize(") then 1 else 0 end")).ToList();
            return Convert.ToInt64(Scalar(tokens)) == 1;
        }

        private void ExecuteStatement(List<Token> st)
        {
            Token first = st[0];
            if (first.Is("declare"))
            {
                foreach (List<Token> item in SplitTopLevel(st, 1, st.Count))
                {
                    string name = item[0].Text;
                    int eq = item.FindIndex(x => x.IsSymbol("="));
                    variableTypes[name] = string.Join("", (eq < 0 ? item.Skip(1) : item.Skip(1).Take(eq - 1)).Select(x => x.Text));
                    // SQL Server accepts declare @t table (...); here it throws.
                    if (variableTypes[name].Equals("table", StringComparison.OrdinalIgnoreCase)) throw new TSqlException("Table variables are not supported");
                    variables[name] = eq < 0 ? DBNull.Value : Scalar(Select(item.Skip(eq + 1)));
                }
            }
            else if (first.Is("set"))
            {
                // Because nocount is ignored, RowsAffected is still counted after set nocount on,
                // where SQL Server's ExecuteNonQuery would give -1.
                if (st.Count > 2 && st[1].Kind == TokenKind.Variable && st[2].IsSymbol("="))
                    variables[st[1].Text] = Scalar(Select(st.Skip(3)));
                // set nocount on and other session options: nothing to do
            }
            else if (first.Is("select") && st.Count > 2 && st[1].Kind == TokenKind.Variable && st[2].IsSymbol("="))
            {
                AssignSelect(st);
            }
            else if (first.Is("return"))
            {
                if (st.Count > 1) returnValue = Scalar(Select(st.Skip(1)));
                returned = true;
            }
            else if (first.Is("print") || first.Is("commit") || first.Is("rollback") || (first.Is("begin") && st.Count > 1)) { }
            else if (first.Is("exec") || first.Is("execute")) throw new TSqlException("Stored procedures are not supported: " + string.Join(" ", st));
            else if (first.Is("select") || first.Is("with"))
            {
                using (SqliteCommand cmd = Command(st))
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    Results.Add(Fill(reader, DecimalColumns(st)));
                }
            }
            else
            {
                using (SqliteCommand cmd = Command(st))
                {
                    int n = cmd.ExecuteNonQuery();
                    RaiseFault();
                    if (first.Is("insert") || first.Is("update") || first.Is("delete")) RowsAffected = Math.Max(RowsAffected, 0) + n;
                }
            }
        }

        /// <summary>select @a = x, @b = y from ... : the last row's values are kept; no row leaves the variables as they are.</summary>
        private void AssignSelect(List<Token> st)
        {
            int end = st.Count, depth = 0;
            for (int i = 1; i < st.Count; i++)
            {
                if (st[i].IsSymbol("(")) depth++;
                else if (st[i].IsSymbol(")")) depth--;
                else if (depth == 0 && (st[i].Is("from") || st[i].Is("where") || st[i].Is("group") || st[i].Is("order"))) { end = i; break; }
            }
            var names = new List<string>();
            var query = new List<Token> { st[0] };
            foreach (List<Token> item in SplitTopLevel(st, 1, end))
            {
                if (query.Count > 1) query.Add(new Token(TokenKind.Symbol, ","));
                names.Add(item[0].Text);
                query.AddRange(item.Skip(2));
            }
            query.AddRange(st.Skip(end));
            using (SqliteCommand cmd = Command(query))
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                DataTable table = Fill(reader);
                if (table.Rows.Count == 0) return;
                DataRow last = table.Rows[table.Rows.Count - 1];
                for (int i = 0; i < names.Count; i++) variables[names[i]] = last[i];
            }
        }

        /// <summary>
        /// Positions in a select list whose item takes sum/min/max/avg of a column that a table of the
        /// statement declares decimal, numeric or money: SQL Server gives these decimal, SQLite a number.
        /// </summary>
        private HashSet<int> DecimalColumns(List<Token> st)
        {
            // Only an aggregate whose whole argument is one column name counts: sum(Price) gives
            // decimal, but sum(Price * 2) stays double, unlike SQL Server, which keeps decimal
            // there.
            var result = new HashSet<int>();
            if (!st[0].Is("select")) return result;
            int end = st.Count, depth = 0;
            for (int i = 1; i < st.Count; i++)
            {
                if (st[i].IsSymbol("(")) depth++;
                else if (st[i].IsSymbol(")")) depth--;
                else if (depth == 0 && st[i].Is("from")) { end = i; break; }
            }
            var tables = new List<string>();
            for (int i = end + 1; i < st.Count; i++)
            {
                if (!(st[i - 1].Is("from") || st[i - 1].Is("join")) || !(st[i].Kind == TokenKind.Word || st[i].Kind == TokenKind.Quoted)) continue;
                while (i + 2 < st.Count && st[i + 1].IsSymbol(".")) i += 2;
                tables.Add(st[i].Name);
            }
            int index = 0;
            foreach (List<Token> item in SplitTopLevel(st, 1, end))
            {
                for (int k = 0; k + 3 < item.Count; k++)
                {
                    if (!(item[k].Is("sum") || item[k].Is("min") || item[k].Is("max") || item[k].Is("avg")) || !item[k + 1].IsSymbol("(")) continue;
                    int j = k + 2;
                    while (j + 2 < item.Count && item[j + 1].IsSymbol(".")) j += 2;
                    if (j + 1 < item.Count && item[j + 1].IsSymbol(")") && tables.Any(t => Regex.IsMatch(DeclaredType(t, item[j].Name), "decimal|numeric|money", RegexOptions.IgnoreCase))) result.Add(index);
                }
                index++;
            }
            return result;
        }

        /// <summary>The type a table declares for a column; empty when it has no such column.</summary>
        private string DeclaredType(string table, string column)
        {
            using (var cmd = new SqliteCommand("pragma table_info([" + table.Replace("]", "") + "])", connection, transaction))
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                    if (string.Equals(reader.GetString(1), column, StringComparison.OrdinalIgnoreCase)) return reader.GetString(2);
            }
            return string.Empty;
        }

        private static List<Token> Select(IEnumerable<Token> expression)
        {
            return new[] { new Token(TokenKind.Word, "select") }.Concat(expression).ToList();
        }

        private object Scalar(List<Token> query)
        {
            using (SqliteCommand cmd = Command(query))
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                DataTable table = Fill(reader);
                return table.Rows.Count == 0 ? DBNull.Value : table.Rows[0][0];
            }
        }

        private static IEnumerable<List<Token>> SplitTopLevel(List<Token> t, int start, int end)
        {
            int depth = 0;
            var item = new List<Token>();
            for (int i = start; i < end; i++)
            {
                if (t[i].IsSymbol("(")) depth++;
                else if (t[i].IsSymbol(")")) depth--;
                if (depth == 0 && t[i].IsSymbol(","))
                {
                    yield return item;
                    item = new List<Token>();
                }
                else item.Add(t[i]);
            }
            if (item.Count > 0) yield return item;
        }

        private bool IsStringVariable(string name)
        {
            if (variableTypes.TryGetValue(name, out string type))
                return type.IndexOf("char", StringComparison.OrdinalIgnoreCase) >= 0 || type.IndexOf("text", StringComparison.OrdinalIgnoreCase) >= 0;
            if (variables.TryGetValue(name, out object v) || parameters.TryGetValue(name, out v)) return v is string;
            return false;
        }

        private SqliteCommand Command(List<Token> statement)
        {
            string text = translator.Translate(statement);
            var cmd = new SqliteCommand(text, connection, transaction);
            var bound = new HashSet<string>(StringComparer.Ordinal);
            foreach (Match m in Regex.Matches(text, @"(?<!['\w@])@[\w@#$]+"))
            {
                string name = m.Value;
                if (!bound.Add(name)) continue;
                object value;
                if (!variables.TryGetValue(name, out value) && !parameters.TryGetValue(name, out value))
                    throw new TSqlException("Must declare the scalar variable \"" + name + "\".");
                cmd.Parameters.Add(new SqliteParameter(name, Normalize(value)));
            }
            return cmd;
        }

        /// <summary>Values as SQLite stores them: GUIDs and dates as text (so literals in SQL text match), bools as 0/1.</summary>
        private static object Normalize(object value)
        {
            switch (value)
            {
                case null: return DBNull.Value;
                case INullable n when n.IsNull: return DBNull.Value;
                case INullable n: return Normalize(n.GetType().GetProperty("Value").GetValue(n));
                case Guid g: return g.ToString("D");
                // Dates keep only milliseconds here: ticks below one millisecond are dropped,
                // while SQL Server's datetime2 keeps 100-nanosecond steps.
                case DateTime d: return d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                case DateTimeOffset d: return d.DateTime.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                case bool b: return b ? 1L : 0L;
                case char c: return c.ToString();
                // Decimals become double, so digits beyond about 15 significant places can be
                // lost, while SQL Server's decimal keeps them exact.
                case decimal m: return (double)m;
                case Enum e: return Convert.ToInt64(e, CultureInfo.InvariantCulture);
                case TimeSpan ts: return ts.ToString();
                default: return value;
            }
        }

        /// <summary>
        /// Reads a result set. Declared columns keep the provider's types; expression columns
        /// (no declared type) are fitted to what SQL Server would give: decimal at the given positions
        /// (see DecimalColumns), Int64 that fits as Int32, date text as DateTime, GUID text as Guid.
        /// </summary>
        private static DataTable Fill(SqliteDataReader reader, HashSet<int> decimals = null)
        {
            var table = new DataTable();
            int n = reader.FieldCount;
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var values = new object[n];
                for (int i = 0; i < n; i++)
                {
                    try { values[i] = reader.GetValue(i); }
                    catch (FormatException) { values[i] = reader.GetString(i); }
                }
                rows.Add(values);
            }
            RaiseFault();
            for (int i = 0; i < n; i++)
            {
                string name = reader.GetName(i);
                // SqlDataReader gives an empty name for an unnamed expression; here an unnamed
                // column at the third position is named Column3.
                if (string.IsNullOrEmpty(name)) name = "Column" + (i + 1);
                string unique = name;
                // A second column named Id becomes Id1 and a third Id2, whereas SqlDataReader
                // keeps duplicate names.
                for (int k = 1; table.Columns.Contains(unique); k++) unique = name + k;
                Type type;
                List<object> present = rows.Select(r => r[i]).Where(v => v != null && v != DBNull.Value).ToList();
                // SqlDataReader reports each column's SQL type; here a declared column holding
                // values of other types becomes object, and an expression column follows its rows:
                // select 1.5 gives double where SQL Server gives numeric, and an expression with
                // no rows gives string.
                if (!string.IsNullOrEmpty(reader.GetDataTypeName(i)))
                {
                    type = reader.GetFieldType(i);
                    if (present.Any(v => v.GetType() != type)) type = typeof(object);
                }
                else if (decimals != null && decimals.Contains(i)) type = typeof(decimal);
                else if (present.Count == 0) type = typeof(string);
                else if (present.All(v => v is long l && l >= int.MinValue && l <= int.MaxValue)) type = typeof(int);
                else if (present.All(v => v is long)) type = typeof(long);
                else if (present.All(v => v is long || v is double)) type = typeof(double);
                else if (present.All(v => v is string s && DateText.IsMatch(s))) type = typeof(DateTime);
                else if (present.All(v => v is string s && GuidText.IsMatch(s))) type = typeof(Guid);
                else if (present.All(v => v is string)) type = typeof(string);
                else type = typeof(object);
                table.Columns.Add(unique, type);
            }
            foreach (object[] values in rows)
            {
                for (int i = 0; i < n; i++)
                {
                    object v = values[i];
                    if (v == null || v == DBNull.Value) { values[i] = DBNull.Value; continue; }
                    Type type = table.Columns[i].DataType;
                    if (type == typeof(DateTime) && v is string ds) values[i] = DateTime.Parse(ds, CultureInfo.InvariantCulture);
                    else if (type == typeof(Guid) && v is string gs) values[i] = Guid.Parse(gs);
                    else if (type != typeof(object) && v.GetType() != type) values[i] = Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
                }
                table.Rows.Add(values);
            }
            return table;
        }
    }
}
