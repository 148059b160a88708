// Part of the SQL Server stand-in (see SqlServerOnSqliteFactory): a connection to one SQLite file,
// chosen by the SQL Server connection string; the other database files of the same folder are
// attached under their names, so <db>.dbo.<table> reaches them; the file's T-SQL functions are read at Open.
// A database file that holds nothing yet is built at Open from the Database/ scripts beside the program.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace TortaVia.Stubs.SqlServerOnSqlite
{
    public sealed class TSqlConnection : DbConnection
    {
        static TSqlConnection()
        {
            foreach (Type function in typeof(TSqlConnection).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(SqliteFunction))))
                SqliteFunction.RegisterFunction(function);
        }

        private string connectionString = string.Empty;

        internal SqliteConnection Inner { get; private set; }

        /// <summary>Database name (the file name without .db).</summary>
        private string name = string.Empty;

        private string[] attached = new string[0];

        /// <summary>The database's functions made by CREATE FUNCTION: name to definition (see TSqlFunction).</summary>
        internal Dictionary<string, string> Functions { get; private set; } = new Dictionary<string, string>();

        public override string ConnectionString
        {
            get => connectionString;
            set => connectionString = value ?? string.Empty;
        }

        public override string Database => name;

        public override string DataSource => FilePath;

        public override string ServerVersion => Inner?.ServerVersion ?? string.Empty;

        public override ConnectionState State => Inner?.State ?? ConnectionState.Closed;

        protected override DbProviderFactory DbProviderFactory => SqlServerOnSqliteFactory.Instance;

        /// <summary>The SQLite file the connection string selects.</summary>
        public string FilePath
        {
            get
            {
                var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
                string source = Value(builder, "Data Source", "Server", "Address", "Addr") ?? ".";
                string catalog = Value(builder, "Initial Catalog", "Database");
                name = catalog ?? Path.GetFileNameWithoutExtension(source);
                string path = catalog == null ? source : Path.Combine(source, catalog + ".db");
                return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path));
            }
        }

        private static string Value(DbConnectionStringBuilder builder, params string[] keys)
        {
            foreach (string key in keys)
                if (builder.TryGetValue(key, out object v) && !string.IsNullOrWhiteSpace(v?.ToString())) return v.ToString().Trim();
            return null;
        }

        public override void Open()
        {
            if (State == ConnectionState.Open) return;
            string file = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            Inner = new SqliteConnection("Data Source=" + file + ";Version=3;BinaryGUID=False;Default Timeout=30;");
            Inner.Open();
            attached = Directory.GetFiles(Path.GetDirectoryName(file), "*.db")
                .Where(f => !string.Equals(Path.GetFullPath(f), file, StringComparison.Ordinal))
                .Take(8).ToArray();
            foreach (string other in attached)
            {
                using (var cmd = new SqliteCommand("attach database @file as [" + Path.GetFileNameWithoutExtension(other).Replace("]", "") + "]", Inner))
                {
                    cmd.Parameters.Add(new SqliteParameter("@file", other));
                    cmd.ExecuteNonQuery();
                }
            }
            Functions = TSqlFunction.Load(Inner);
            BuildIfNew();
        }

        private static readonly object Building = new object();

        /// <summary>
        /// A database that holds nothing yet is built from the schema scripts beside the program (Database/*.sql in
        /// file-name order, batches split by GO lines), as an administrator builds a new database on SQL Server.
        /// </summary>
        private void BuildIfNew()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database");
            if (!Directory.Exists(folder)) return;
            lock (Building)
            {
                using (var count = new SqliteCommand("select count(*) from sqlite_master", Inner))
                    if (Convert.ToInt64(count.ExecuteScalar()) > 0) return;
                foreach (string file in Directory.GetFiles(folder, "*.sql").OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
                    foreach (string batch in Regex.Split(File.ReadAllText(file), @"^\s*GO\s*;?\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                        if (!string.IsNullOrWhiteSpace(batch))
                            new TSqlBatch(Inner, null, new KeyValuePair<string, object>[0], SchemaOf, Functions).Run(batch);
            }
        }

        /// <summary>Schema for a &lt;db&gt;.dbo. prefix: an attached file, or null for this database.</summary>
        internal string SchemaOf(string database)
        {
            return attached.Select(Path.GetFileNameWithoutExtension).FirstOrDefault(n => string.Equals(n, database, StringComparison.OrdinalIgnoreCase) && !string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
        }

        public override void Close()
        {
            Inner?.Close();
            Inner?.Dispose();
            Inner = null;
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("ChangeDatabase");
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (State != ConnectionState.Open) throw new InvalidOperationException("The connection is not open.");
            return new TSqlTransaction(this, Inner.BeginTransaction());
        }

        protected override DbCommand CreateDbCommand() => new TSqlCommand { Connection = this };

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }
    }
}
