// Part of the SQL Server stand-in (see SqlServerOnSqliteFactory): a T-SQL scalar function made by
// CREATE [OR ALTER] FUNCTION / ALTER FUNCTION (DROP FUNCTION forgets it). Its definition is kept in the database file's table
// tsql_function, read at each connection's Open; the translator turns a call name(args) into
// tsql_function('name', args) (Functions/UserFunction), which runs the body through TSqlBatch.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.Sqlite;

namespace TortaVia.Stubs.SqlServerOnSqlite
{
    internal sealed class TSqlFunction
    {
        public const string Table = "tsql_function";

        private static readonly ConcurrentDictionary<string, TSqlFunction> Parsed = new ConcurrentDictionary<string, TSqlFunction>();

        public string Name { get; private set; }

        /// <summary>Parameter names (with @) and their declared types.</summary>
        public List<KeyValuePair<string, string>> Parameters { get; } = new List<KeyValuePair<string, string>>();

        /// <summary>The statements after AS.</summary>
        public List<Token> Body { get; private set; }

        /// <summary>Whether the tokens of a batch start with CREATE [OR ALTER] FUNCTION or ALTER FUNCTION.</summary>
        public static bool IsDefinition(List<Token> t)
        {
            return (t.Count > 1 && (t[0].Is("create") || t[0].Is("alter")) && t[1].Is("function"))
                || (t.Count > 3 && t[0].Is("create") && t[1].Is("or") && t[2].Is("alter") && t[3].Is("function"));
        }

        public static TSqlFunction Parse(string definition)
        {
            return Parsed.GetOrAdd(definition, text =>
            {
                List<Token> t = TSqlLexer.Tokenize(text).Where(x => x.Kind != TokenKind.Space).ToList();
                int open = t.FindIndex(x => x.IsSymbol("("));
                int close = open, depth = 0;
                for (; close < t.Count; close++)
                {
                    if (t[close].IsSymbol("(")) depth++;
                    else if (t[close].IsSymbol(")") && --depth == 0) break;
                }
                int returns = t.FindIndex(close, x => x.Is("returns"));
                int body = returns < 0 ? -1 : t.FindIndex(returns, x => x.Is("as"));
                if (open < 0 || close >= t.Count || body < 0) throw new TSqlException("Incorrect syntax in CREATE FUNCTION");
                var function = new TSqlFunction { Name = t[open - 1].Name, Body = t.Skip(body + 1).ToList() };
                var item = new List<Token>();
                depth = 0;
                for (int i = open + 1; i <= close; i++)
                {
                    if (t[i].IsSymbol("(")) depth++;
                    else if (t[i].IsSymbol(")") && i < close) depth--;
                    if (depth == 0 && (t[i].IsSymbol(",") || i == close))
                    {
                        if (item.Count > 0)
                        {
                            int eq = item.FindIndex(x => x.IsSymbol("="));
                            string type = string.Join("", item.Skip(1).Take((eq < 0 ? item.Count : eq) - 1).Where(x => !x.Is("as")).Select(x => x.Text));
                            function.Parameters.Add(new KeyValuePair<string, string>(item[0].Text, type));
                        }
                        item = new List<Token>();
                    }
                    else item.Add(t[i]);
                }
                return function;
            });
        }

        /// <summary>The definitions kept in the database file: name to definition text.</summary>
        public static Dictionary<string, string> Load(SqliteConnection connection)
        {
            var functions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using (var check = new SqliteCommand("select count(*) from sqlite_master where type = 'table' and name = '" + Table + "'", connection))
                if (Convert.ToInt64(check.ExecuteScalar()) == 0) return functions;
            using (var cmd = new SqliteCommand("select name, definition from " + Table, connection))
            using (SqliteDataReader reader = cmd.ExecuteReader())
                while (reader.Read()) functions[reader.GetString(0)] = reader.GetString(1);
            return functions;
        }

        /// <summary>Whether the tokens of a batch are DROP FUNCTION [IF EXISTS] name.</summary>
        public static bool IsDrop(List<Token> t) => t.Count > 2 && t[0].Is("drop") && t[1].Is("function");

        /// <summary>Forgets a kept definition; a missing one fails unless IF EXISTS is given.</summary>
        public static void Drop(SqliteConnection connection, SqliteTransaction transaction, List<Token> t, IDictionary<string, string> functions)
        {
            string name = t[t.Count - 1].Name;
            if (!functions.ContainsKey(name))
            {
                if (t[2].Is("if")) return;
                throw new TSqlException("Cannot drop the function '" + name + "', because it does not exist.");
            }
            using (var cmd = new SqliteCommand("delete from " + Table + " where name = @name", connection, transaction))
            {
                cmd.Parameters.Add(new SqliteParameter("@name", name));
                cmd.ExecuteNonQuery();
            }
            functions.Remove(name);
        }

        /// <summary>Keeps a definition as SQL Server would: CREATE fails on an existing name, ALTER on a missing one.</summary>
        public static void Store(SqliteConnection connection, SqliteTransaction transaction, List<Token> t, string definition, IDictionary<string, string> functions)
        {
            string name = Parse(definition).Name;
            bool create = t[0].Is("create"), alter = t[0].Is("alter") || t[2].Is("alter");
            if (create && !alter && functions.ContainsKey(name)) throw new TSqlException("There is already an object named '" + name + "' in the database.");
            if (!create && !functions.ContainsKey(name)) throw new TSqlException("Cannot alter '" + name + "' because it does not exist.");
            using (var cmd = new SqliteCommand("create table if not exists " + Table + " (name text primary key collate nocase, definition text not null)", connection, transaction))
                cmd.ExecuteNonQuery();
            using (var cmd = new SqliteCommand("insert or replace into " + Table + " (name, definition) values (@name, @definition)", connection, transaction))
            {
                cmd.Parameters.Add(new SqliteParameter("@name", name));
                cmd.Parameters.Add(new SqliteParameter("@definition", definition));
                cmd.ExecuteNonQuery();
            }
            functions[name] = definition;
        }
    }
}
