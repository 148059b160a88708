// Part of the SQL Server stand-in (see SqlServerOnSqliteFactory): rewrites one T-SQL statement into
// SQLite's dialect - what SQLite lacks or spells otherwise (isnull, top, offset/fetch, convert's type
// argument, date parts, (max), <db>.dbo. and dbo. prefixes, string concatenation with +, object_id,
// text columns compared case-insensitively as under SQL Server's default collation, delete without from,
// the xml column method value(), top inside the branches of a union, calls of the database's own functions).
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.Stubs.SqlServerOnSqlite
{
    internal sealed class TSqlTranslator
    {
        private static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "select", "from", "where", "and", "or", "not", "when", "then", "else", "case", "end", "on", "set", "return",
            "if", "like", "in", "by", "is", "values", "as", "between", "exists", "union", "all", "distinct", "top",
            "order", "group", "having", "join", "left", "right", "inner", "outer", "cross", "into", "insert", "update", "delete",
        };

        private static readonly HashSet<string> TextTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "char", "varchar", "nchar", "nvarchar", "text", "ntext", "uniqueidentifier", "sysname",
        };

        private static readonly HashSet<string> StringFunctions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "replace", "substring", "substr", "ltrim", "rtrim", "trim", "upper", "lower", "left", "right", "str", "char", "nchar", "newid", "getdate", "concat_ws",
        };

        private readonly Func<string, string> schemaOf;
        private readonly Func<string, bool> isStringVariable;
        private readonly Func<string, bool> isFunction;

        /// <param name="schemaOf">database name of a &lt;db&gt;.dbo. prefix to the attached schema name, or null to drop the prefix</param>
        /// <param name="isStringVariable">whether a @variable holds text</param>
        /// <param name="isFunction">whether a name is a function made by CREATE FUNCTION</param>
        public TSqlTranslator(Func<string, string> schemaOf, Func<string, bool> isStringVariable, Func<string, bool> isFunction)
        {
            this.schemaOf = schemaOf;
            this.isStringVariable = isStringVariable;
            this.isFunction = isFunction;
        }

        public string Translate(List<Token> source)
        {
            var t = source.Where(x => x.Kind != TokenKind.Space).Select(x => new Token(x.Kind, x.Text)).ToList();
            DbPrefixes(t);
            // In this loop, isnull becomes ifnull, which keeps the second argument's own type,
            // whereas SQL Server converts the result to the first argument's type. @@rowcount
            // becomes changes(), which counts only rows changed by insert, update or delete, not
            // rows a select returned. Locking hints such as nolock or updlock are dropped, so they
            // have none of their SQL Server effect.
            for (int i = 0; i < t.Count; i++)
            {
                Token k = t[i];
                bool call = i + 1 < t.Count && t[i + 1].IsSymbol("(");
                if (call && (k.Kind == TokenKind.Word || k.Kind == TokenKind.Quoted) && isFunction(k.Name))
                {
                    // name(args) becomes tsql_function('name', args) (see Functions/UserFunction)
                    t[i] = new Token(TokenKind.Word, "tsql_function");
                    t.Insert(i + 2, new Token(TokenKind.String, "'" + k.Name.Replace("'", "''") + "'"));
                    if (!t[i + 3].IsSymbol(")")) t.Insert(i + 3, new Token(TokenKind.Symbol, ","));
                }
                else if (k.Is("isnull") && call) k.Text = "ifnull";
                else if (k.Is("scope_identity") && call) k.Text = "last_insert_rowid";
                else if (k.Kind == TokenKind.Variable && k.Text.Equals("@@identity", StringComparison.OrdinalIgnoreCase)) k = t[i] = new Token(TokenKind.Word, "last_insert_rowid()");
                else if (k.Kind == TokenKind.Variable && k.Text.Equals("@@rowcount", StringComparison.OrdinalIgnoreCase)) k = t[i] = new Token(TokenKind.Word, "changes()");
                else if (k.Is("object_id") && call) ObjectId(t, i);
                else if (k.Is("convert") && call) QuoteFirstArgument(t, i + 2, true);
                else if ((k.Is("datediff") || k.Is("dateadd") || k.Is("datepart") || k.Is("datename")) && call) QuoteFirstArgument(t, i + 2, false);
                else if (k.Is("cast") && call) CastType(t, i + 1);
                else if ((k.Is("varchar") || k.Is("nvarchar") || k.Is("varbinary")) && i + 3 < t.Count && t[i + 1].IsSymbol("(") && t[i + 2].Is("max") && t[i + 3].IsSymbol(")")) t.RemoveRange(i + 1, 3);
                else if (k.Is("with") && i + 2 < t.Count && t[i + 1].IsSymbol("(") && (t[i + 2].Is("nolock") || t[i + 2].Is("readpast") || t[i + 2].Is("rowlock") || t[i + 2].Is("updlock") || t[i + 2].Is("holdlock"))) { t.RemoveRange(i, Close(t, i + 1) - i + 1); i--; }
                else if (k.Is("clustered") || k.Is("nonclustered")) { t.RemoveAt(i); i--; }
                else if (k.Is("delete") && i + 2 < t.Count && (t[i + 1].Kind == TokenKind.Quoted || t[i + 1].Kind == TokenKind.Word) && !t[i + 1].Is("from") && !t[i + 2].Is("from") && !(i > 0 && t[i - 1].Is("on"))) t.Insert(i + 1, new Token(TokenKind.Word, "from"));
                else if (k.Is("value") && call && i > 1 && t[i - 1].IsSymbol(".")) { XmlValue(t, i); i--; }
            }
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i].Is("top") && i > 0 && (t[i - 1].Is("select") || t[i - 1].Is("distinct") || t[i - 1].Is("all"))) Top(t, i);
                else if (t[i].Is("offset") && i > 0) OffsetFetch(t, i);
            }
            Concatenation(t);
            if (t.Count > 2 && t[0].Is("create") && t[1].Is("table")) CreateTable(t);
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < t.Count; i++)
            {
                bool tight = i == 0 || t[i].IsSymbol(")") || t[i].IsSymbol(",") || t[i].IsSymbol(".") || t[i - 1].IsSymbol("(") || t[i - 1].IsSymbol(".")
                    || (t[i].IsSymbol("(") && t[i - 1].Kind == TokenKind.Word && !Keywords.Contains(t[i - 1].Text));
                if (!tight) sb.Append(' ');
                sb.Append(t[i].Text);
            }
            return sb.ToString();
        }

        /// <summary>x.value('xpath', 'type') on an xml column becomes xmlvalue(x, 'xpath') (see Functions/XmlValueFunction).</summary>
        private static void XmlValue(List<Token> t, int i)
        {
            int start = i - 2;
            while (start >= 2 && t[start - 1].IsSymbol(".") && (t[start - 2].Kind == TokenKind.Word || t[start - 2].Kind == TokenKind.Quoted)) start -= 2;
            int close = Close(t, i + 1);
            var operand = t.GetRange(start, i - 1 - start);
            // The second argument, the SQL type, is dropped, so the result is not converted as SQL
            // Server's value() converts it.
            Token path = t[i + 2];
            t.RemoveRange(start, close - start + 1);
            var call = new List<Token> { new Token(TokenKind.Word, "xmlvalue"), new Token(TokenKind.Symbol, "(") };
            call.AddRange(operand);
            call.Add(new Token(TokenKind.Symbol, ","));
            call.Add(path);
            call.Add(new Token(TokenKind.Symbol, ")"));
            t.InsertRange(start, call);
        }

        private static int Close(List<Token> t, int open)
        {
            int depth = 0;
            for (int i = open; i < t.Count; i++)
            {
                if (t[i].IsSymbol("(")) depth++;
                else if (t[i].IsSymbol(")") && --depth == 0) return i;
            }
            throw new TSqlException("Unbalanced parentheses in: " + string.Join(" ", t));
        }

        private static int Open(List<Token> t, int close)
        {
            int depth = 0;
            for (int i = close; i >= 0; i--)
            {
                if (t[i].IsSymbol(")")) depth++;
                else if (t[i].IsSymbol("(") && --depth == 0) return i;
            }
            throw new TSqlException("Unbalanced parentheses in: " + string.Join(" ", t));
        }

        private void DbPrefixes(List<Token> t)
        {
            for (int i = 0; i + 1 < t.Count; i++)
            {
                if (!(t[i].Kind == TokenKind.Word || t[i].Kind == TokenKind.Quoted) || !t[i].Name.Equals("dbo", StringComparison.OrdinalIgnoreCase) || !t[i + 1].IsSymbol(".")) continue;
                if (i >= 2 && t[i - 1].IsSymbol(".") && (t[i - 2].Kind == TokenKind.Word || t[i - 2].Kind == TokenKind.Quoted))
                {
                    string schema = schemaOf(t[i - 2].Name);
                    if (schema != null)
                    {
                        t[i - 2] = new Token(TokenKind.Quoted, "[" + schema + "]");
                        t.RemoveRange(i, 2);
                    }
                    else
                    {
                        // A database that is not attached loses its prefix and so names this
                        // database, even one that does not exist, where SQL Server would fail.
                        t.RemoveRange(i - 2, 4);
                    }
                    i -= 2;
                }
                else
                {
                    t.RemoveRange(i, 2);
                    i--;
                }
            }
        }

        private static void ObjectId(List<Token> t, int i)
        {
            int close = Close(t, i + 1);
            Token name = t[i + 2];
            if (name.Kind != TokenKind.String) return;
            string table = name.Text.Trim('\'');
            table = table.Substring(table.LastIndexOf('.') + 1).Trim('[', ']');
            t.RemoveRange(i, close - i + 1);
            // Gives 1 when a table or view of that name exists, else null, rather than SQL
            // Server's object id. Other kinds of object are not found, and a type argument is not
            // looked at.
            t.InsertRange(i, TSqlLexer.Tokenize("(select 1 from sqlite_master where type in ('table','view') and name = '" + table.Replace("'", "''") + "' collate nocase)")
                .Where(x => x.Kind != TokenKind.Space));
        }

        /// <summary>convert(varchar(6), x) becomes convert('varchar(6)', x); datediff(day, a, b) becomes datediff('day', a, b).</summary>
        private static void QuoteFirstArgument(List<Token> t, int start, bool typeWithLength)
        {
            if (start >= t.Count || t[start].Kind != TokenKind.Word) return;
            int end = start;
            if (typeWithLength && end + 1 < t.Count && t[end + 1].IsSymbol("(")) end = Close(t, end + 1);
            string text = string.Join("", t.Skip(start).Take(end - start + 1).Select(x => x.Text));
            t.RemoveRange(start, end - start + 1);
            t.Insert(start, new Token(TokenKind.String, "'" + text + "'"));
        }

        /// <summary>cast(x as datetime|uniqueidentifier) keeps text: SQLite's numeric affinity would cut it.</summary>
        private static void CastType(List<Token> t, int open)
        {
            int close = Close(t, open), depth = 0;
            for (int i = open + 1; i < close; i++)
            {
                if (t[i].IsSymbol("(")) depth++;
                else if (t[i].IsSymbol(")")) depth--;
                else if (depth == 0 && t[i].Is("as") && i + 1 < close)
                {
                    string type = t[i + 1].Text.ToLowerInvariant();
                    // bit becomes integer, so values other than 0 and 1 are not folded to 1 as SQL
                    // Server's bit does. money becomes real, a floating type, not a fixed
                    // four-decimal one.
                    if (type.StartsWith("date") || type.Contains("time") || type == "uniqueidentifier")
                    {
                        t.RemoveRange(i + 1, close - i - 1);
                        t.Insert(i + 1, new Token(TokenKind.Word, "text"));
                    }
                    else if (type == "bit") t[i + 1].Text = "integer";
                    else if (type == "money" || type == "float") t[i + 1].Text = "real";
                    return;
                }
            }
        }

        private static void Top(List<Token> t, int i)
        {
            int end = i + 1;
            if (t[end].IsSymbol("(")) end = Close(t, end);
            List<Token> count = t.GetRange(i + 1, end - i);
            int remove = end - i + 1;
            if (end + 1 < t.Count && t[end + 1].Is("percent")) return; // top n percent: leave for SQLite to reject
            // with ties is dropped, so rows tied with the last one are cut, unlike SQL Server,
            // which returns them.
            if (end + 2 < t.Count && t[end + 1].Is("with") && t[end + 2].Is("ties")) remove += 2;
            t.RemoveRange(i, remove);
            int depth = 0, j = i;
            for (; j < t.Count; j++)
            {
                if (t[j].IsSymbol("(")) depth++;
                else if (t[j].IsSymbol(")") && depth-- == 0) break;
                else if (depth == 0 && (t[j].IsSymbol(";") || t[j].Is("union") || t[j].Is("except") || t[j].Is("intersect"))) break;
            }
            t.Insert(j, new Token(TokenKind.Word, "limit"));
            t.InsertRange(j + 1, count);
            // A branch of a union takes no limit in SQLite: it becomes select * from (branch).
            int select = t[i - 1].Is("select") ? i - 1 : i - 2;
            bool branch = (j + count.Count + 1 < t.Count && (t[j + count.Count + 1].Is("union") || t[j + count.Count + 1].Is("except") || t[j + count.Count + 1].Is("intersect")))
                || (select > 0 && (t[select - 1].Is("union") || t[select - 1].Is("except") || t[select - 1].Is("intersect") || (t[select - 1].Is("all") && select > 1 && t[select - 2].Is("union"))));
            if (!branch) return;
            t.Insert(j + count.Count + 1, new Token(TokenKind.Symbol, ")"));
            t.InsertRange(select, new[] { new Token(TokenKind.Word, "select"), new Token(TokenKind.Symbol, "*"), new Token(TokenKind.Word, "from"), new Token(TokenKind.Symbol, "(") });
        }

        /// <summary>offset n rows fetch next m rows only becomes limit m offset n.</summary>
        private static void OffsetFetch(List<Token> t, int i)
        {
            int rows1 = t.FindIndex(i + 1, x => x.Is("rows") || x.Is("row"));
            if (rows1 < 0 || rows1 + 2 >= t.Count || !t[rows1 + 1].Is("fetch")) return;
            int rows2 = t.FindIndex(rows1 + 3, x => x.Is("rows") || x.Is("row"));
            if (rows2 < 0 || rows2 + 1 >= t.Count || !t[rows2 + 1].Is("only")) return;
            List<Token> offset = t.GetRange(i + 1, rows1 - i - 1);
            List<Token> fetch = t.GetRange(rows1 + 3, rows2 - rows1 - 3);
            t.RemoveRange(i, rows2 + 2 - i);
            var replacement = new List<Token> { new Token(TokenKind.Word, "limit") };
            replacement.AddRange(fetch);
            replacement.Add(new Token(TokenKind.Word, "offset"));
            replacement.AddRange(offset);
            t.InsertRange(i, replacement);
        }

        private static bool EndsOperand(Token k)
        {
            return k.Kind == TokenKind.String || k.Kind == TokenKind.Number || k.Kind == TokenKind.Variable || k.Kind == TokenKind.Quoted
                || k.IsSymbol(")") || (k.Kind == TokenKind.Word && !Keywords.Contains(k.Text));
        }

        private static int OperandStart(List<Token> t, int last)
        {
            int s = last;
            if (t[s].IsSymbol(")"))
            {
                s = Open(t, s);
                if (s > 0 && t[s - 1].Kind == TokenKind.Word && !Keywords.Contains(t[s - 1].Text)) s--;
                return s;
            }
            while (s >= 2 && t[s - 1].IsSymbol(".") && (t[s - 2].Kind == TokenKind.Word || t[s - 2].Kind == TokenKind.Quoted)) s -= 2;
            return s;
        }

        private static int OperandEnd(List<Token> t, int first)
        {
            if (first >= t.Count) return -1;
            int e = first;
            if (t[e].IsSymbol("-") || t[e].IsSymbol("+")) e++;
            if (e >= t.Count) return -1;
            if (t[e].IsSymbol("(")) return Close(t, e);
            if (t[e].Kind == TokenKind.Word && e + 1 < t.Count && t[e + 1].IsSymbol("(")) return Close(t, e + 1);
            while (e + 2 < t.Count && t[e + 1].IsSymbol(".") && (t[e + 2].Kind == TokenKind.Word || t[e + 2].Kind == TokenKind.Quoted)) e += 2;
            return e;
        }

        private bool IsText(List<Token> t, int s, int e)
        {
            if (s == e)
            {
                return t[s].Kind == TokenKind.String || (t[s].Kind == TokenKind.Variable && isStringVariable(t[s].Text));
            }
            if (t[s].Kind == TokenKind.Word && t[s + 1].IsSymbol("("))
            {
                string name = t[s].Text;
                if (StringFunctions.Contains(name)) return true;
                if (name.Equals("convert", StringComparison.OrdinalIgnoreCase))
                    return t[s + 2].Kind == TokenKind.String && (t[s + 2].Text.IndexOf("char", StringComparison.OrdinalIgnoreCase) >= 0 || t[s + 2].Text.IndexOf("text", StringComparison.OrdinalIgnoreCase) >= 0);
                if (name.Equals("cast", StringComparison.OrdinalIgnoreCase))
                    return t.Skip(s).Take(e - s).Any(x => x.Kind == TokenKind.Word && (x.Text.IndexOf("char", StringComparison.OrdinalIgnoreCase) >= 0 || x.Is("text")));
            }
            for (int i = s; i <= e; i++)
                if (t[i].Kind == TokenKind.String || t[i].IsSymbol("||") || (t[i].Kind == TokenKind.Variable && isStringVariable(t[i].Text))) return true;
            return false;
        }

        /// <summary>a + b is text concatenation (||) when an operand of the chain is text.</summary>
        private void Concatenation(List<Token> t)
        {
            var marked = new HashSet<int>();
            for (int i = 1; i + 1 < t.Count; i++)
            {
                if (!t[i].IsSymbol("+") || !EndsOperand(t[i - 1])) continue;
                int e = OperandEnd(t, i + 1);
                if (e < 0) continue;
                // Text is judged only from literals, text variables and a few functions. Two text
                // columns joined by + are not seen as text and stay a numeric + in SQLite, whereas
                // SQL Server concatenates them by their column types.
                if (IsText(t, OperandStart(t, i - 1), i - 1) || IsText(t, i + 1, e)) marked.Add(i);
            }
            bool changed = marked.Count > 0;
            while (changed)
            {
                changed = false;
                foreach (int i in marked.ToList())
                {
                    int e = OperandEnd(t, i + 1);
                    if (e >= 0 && e + 1 < t.Count && t[e + 1].IsSymbol("+") && marked.Add(e + 1)) changed = true;
                    int s = OperandStart(t, i - 1);
                    if (s > 0 && t[s - 1].IsSymbol("+") && marked.Add(s - 1)) changed = true;
                }
            }
            foreach (int i in marked) t[i].Text = "||";
        }

        /// <summary>Text columns compare case-insensitively, as under SQL Server's default collation.</summary>
        private static void CreateTable(List<Token> t)
        {
            int open = t.FindIndex(x => x.IsSymbol("("));
            if (open < 0) return;
            int close = Close(t, open);
            int itemStart = open + 1, depth = 0;
            for (int i = open + 1; i <= close; i++)
            {
                if (t[i].IsSymbol("(")) depth++;
                else if (t[i].IsSymbol(")") && i < close) depth--;
                else if (depth == 0 && (t[i].IsSymbol(",") || i == close))
                {
                    int added = Collate(t, itemStart, i);
                    i += added;
                    close += added;
                    itemStart = i + 1;
                }
            }
        }

        private static int Collate(List<Token> t, int s, int e)
        {
            if (e - s < 2 || !(t[s].Kind == TokenKind.Word || t[s].Kind == TokenKind.Quoted)) return 0;
            if (t[s].Kind == TokenKind.Word && (t[s].Is("constraint") || t[s].Is("primary") || t[s].Is("unique") || t[s].Is("foreign") || t[s].Is("check"))) return 0;
            if (!TextTypes.Contains(t[s + 1].Text) || t.Skip(s).Take(e - s).Any(x => x.Is("collate"))) return 0;
            int typeEnd = s + 1;
            if (typeEnd + 1 < e && t[typeEnd + 1].IsSymbol("(")) typeEnd = Close(t, typeEnd + 1);
            // SQLite's nocase folds only ASCII letters, so other letters still compare
            // case-sensitively, unlike a case-insensitive SQL Server collation.
            t.InsertRange(typeEnd + 1, new[] { new Token(TokenKind.Word, "collate"), new Token(TokenKind.Word, "nocase") });
            return 2;
        }
    }
}
