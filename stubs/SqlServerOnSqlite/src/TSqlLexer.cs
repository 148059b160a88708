// Part of the SQL Server stand-in (see SqlServerOnSqliteFactory): splits T-SQL text into tokens,
// dropping comments and the N prefix of Unicode string literals.
using System.Collections.Generic;
using System.Text;

namespace TortaVia.Stubs.SqlServerOnSqlite
{
    internal static class TSqlLexer
    {
        public static List<Token> Tokenize(string sql)
        {
            var list = new List<Token>();
            int i = 0, n = sql.Length;
            while (i < n)
            {
                char c = sql[i];
                int start = i;
                if (char.IsWhiteSpace(c))
                {
                    while (i < n && char.IsWhiteSpace(sql[i])) i++;
                    list.Add(new Token(TokenKind.Space, " "));
                }
                else if (c == '-' && i + 1 < n && sql[i + 1] == '-')
                {
                    while (i < n && sql[i] != '\n') i++;
                    list.Add(new Token(TokenKind.Space, " "));
                }
                else if (c == '/' && i + 1 < n && sql[i + 1] == '*')
                {
                    int end = sql.IndexOf("*/", i + 2);
                    i = end < 0 ? n : end + 2;
                    list.Add(new Token(TokenKind.Space, " "));
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\''))
                {
                    if (c != '\'') i++;
                    var sb = new StringBuilder("'");
                    i++;
                    while (i < n)
                    {
                        if (sql[i] == '\'')
                        {
                            if (i + 1 < n && sql[i + 1] == '\'') { sb.Append("''"); i += 2; continue; }
                            i++;
                            break;
                        }
                        sb.Append(sql[i++]);
                    }
                    list.Add(new Token(TokenKind.String, sb.Append('\'').ToString()));
                }
                else if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"';
                    // The first closing mark ends the name, so a doubled ]] inside brackets, which
                    // SQL Server reads as one ], is not joined.
                    int end = sql.IndexOf(close, i + 1);
                    i = end < 0 ? n : end + 1;
                    string name = sql.Substring(start + 1, i - start - 2);
                    list.Add(new Token(TokenKind.Quoted, "[" + name + "]"));
                }
                else if (c == '@')
                {
                    i++;
                    while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$')) i++;
                    list.Add(new Token(TokenKind.Variable, sql.Substring(start, i - start)));
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(sql[i + 1])))
                {
                    while (i < n && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                    if (i < n && (sql[i] == 'e' || sql[i] == 'E') && i + 1 < n && (char.IsDigit(sql[i + 1]) || sql[i + 1] == '-' || sql[i + 1] == '+'))
                    {
                        i += 2;
                        while (i < n && char.IsDigit(sql[i])) i++;
                    }
                    list.Add(new Token(TokenKind.Number, sql.Substring(start, i - start)));
                }
                else if (char.IsLetter(c) || c == '_' || c == '#')
                {
                    while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '#' || sql[i] == '$')) i++;
                    list.Add(new Token(TokenKind.Word, sql.Substring(start, i - start)));
                }
                else
                {
                    string two = i + 1 < n ? sql.Substring(i, 2) : null;
                    if (two == "<>" || two == "!=" || two == ">=" || two == "<=" || two == "!<" || two == "!>" || two == "||" || two == "+=" || two == "-=")
                    {
                        i += 2;
                        list.Add(new Token(TokenKind.Symbol, two == "!<" ? ">=" : two == "!>" ? "<=" : two));
                    }
                    else
                    {
                        i++;
                        list.Add(new Token(TokenKind.Symbol, c.ToString()));
                    }
                }
            }
            return list;
        }

        public static string Join(IEnumerable<Token> tokens)
        {
            var sb = new StringBuilder();
            foreach (Token t in tokens) sb.Append(t.Text);
            return sb.ToString();
        }
    }
}
