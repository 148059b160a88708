/*
 * Runs SQL against one connection string through a provider factory that is chosen once per
 * process. Each call either reuses a caller's transaction and its connection, or opens a
 * connection of its own and disposes it before returning. Because of that, results are read into
 * memory while the connection is still open. Multi-statement work goes through
 * ExeMulitSqlWithTrans, which wraps its steps in one transaction. Readers become DataTables with
 * unique column names.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;

namespace TortaVia.Utility.DataBase
{
    /// <summary>
    /// SQL Server 数据库访问帮助类（每个连接字符串一个实例）。
    /// Connections come from DbProviderFactories with the invariant name of the appSetting
    /// "DbProviderInvariantName" (default "System.Data.SqlClient"). Callers pass SqlParameter
    /// objects; they are copied onto the provider's own parameters, so one SqlParameter may be
    /// passed to several commands.
    /// </summary>
    public class SqlHelper : DBHelperBase<SqlCommand, SqlConnection, SqlParameter, SqlDataAdapter>
    {
        /// <summary>
        /// Resolved on first use and then kept for the process, so a later change to the setting is
        /// not seen.
        /// </summary>
        private static readonly Lazy<DbProviderFactory> factory = new Lazy<DbProviderFactory>(() =>
            DbProviderFactories.GetFactory(ConfigurationManager.AppSettings["DbProviderInvariantName"] ?? "System.Data.SqlClient"));

        public SqlHelper(string connectionString)
        {
            ConnectionString = connectionString;
        }

        /// <summary>连接字符串</summary>
        public string ConnectionString { get; }

        /// <summary>新建（未打开的）连接</summary>
        public DbConnection CreateConnection()
        {
            // The connection comes back closed; Run and ExeMulitSqlWithTrans open it.
            DbConnection conn = factory.Value.CreateConnection();
            conn.ConnectionString = ConnectionString;
            return conn;
        }

        public override int ExecuteNonQuery(string sql, IEnumerable<SqlParameter> parameters = null, CommandType commandType = CommandType.Text, DbTransaction transaction = null)
        {
            return Run(transaction, conn => CreateCommand(conn, transaction, sql, parameters, commandType).ExecuteNonQuery());
        }

        public object ExecuteScalar(string sql, IEnumerable<SqlParameter> parameters = null, CommandType commandType = CommandType.Text, DbTransaction transaction = null)
        {
            return Run(transaction, conn => CreateCommand(conn, transaction, sql, parameters, commandType).ExecuteScalar());
        }

        public override DataTable ExecuteDataTable(string sql, IEnumerable<SqlParameter> parameters = null, CommandType commandType = CommandType.Text, DbTransaction transaction = null)
        {
            return Run(transaction, conn =>
            {
                // Fill drains the reader inside Run, before Run disposes a connection it opened
                // itself.
                using (DbDataReader reader = CreateCommand(conn, transaction, sql, parameters, commandType).ExecuteReader())
                {
                    return Fill(reader);
                }
            });
        }

        /// <summary>
        /// 计数语句（select count(1) ...）的结果大于 0 时返回 true
        /// </summary>
        public bool Exists(string sql, IEnumerable<SqlParameter> parameters = null)
        {
            // A query that returns no rows gives null and so false; a non-numeric value makes
            // Convert.ToInt64 throw.
            object obj = ExecuteScalar(sql, parameters);
            return obj != null && obj != DBNull.Value && Convert.ToInt64(obj) > 0;
        }

        /// <summary>
        /// 在一个事务中依次执行多条语句，任一条失败则全部回滚并返回 false。
        /// sameSql 为 true 时，sqls 的第一条语句按 parameters 中的每组参数各执行一次；
        /// 否则 sqls[i] 使用 parameters[i]（parameters 可为 null）。
        /// transaction 不为 null 时在该事务中执行，由调用方提交。
        /// </summary>
        public bool ExeMulitSqlWithTrans(IEnumerable<string> sqls, IEnumerable<IEnumerable<SqlParameter>> parameters = null, bool sameSql = false, DbTransaction transaction = null)
        {
            List<string> sqlList = sqls.ToList();
            List<IEnumerable<SqlParameter>> paraList = parameters?.ToList() ?? new List<IEnumerable<SqlParameter>>();
            List<KeyValuePair<string, IEnumerable<SqlParameter>>> steps = new List<KeyValuePair<string, IEnumerable<SqlParameter>>>();
            if (sameSql)
            {
                // With no statement there is nothing to repeat, so this returns false before
                // touching the database.
                if (sqlList.Count == 0) return false;
                // Each parameter set becomes one step. An empty or null parameters list yields no
                // steps, so the transaction commits with nothing done and true is returned.
                foreach (var p in paraList) steps.Add(new KeyValuePair<string, IEnumerable<SqlParameter>>(sqlList[0], p));
            }
            else
            {
                // Statements past the end of parameters run with no parameters; extra parameter
                // sets are ignored.
                for (int i = 0; i < sqlList.Count; i++)
                    steps.Add(new KeyValuePair<string, IEnumerable<SqlParameter>>(sqlList[i], i < paraList.Count ? paraList[i] : null));
            }
            // With a caller's transaction, nothing is committed or rolled back here, and a failing
            // step throws instead of returning false.
            if (transaction != null)
            {
                foreach (var step in steps)
                    CreateCommand(transaction.Connection, transaction, step.Key, step.Value, CommandType.Text).ExecuteNonQuery();
                return true;
            }
            using (DbConnection conn = CreateConnection())
            {
                conn.Open();
                using (DbTransaction tran = conn.BeginTransaction())
                {
                    try
                    {
                        foreach (var step in steps)
                            CreateCommand(conn, tran, step.Key, step.Value, CommandType.Text).ExecuteNonQuery();
                        tran.Commit();
                        return true;
                    }
                    catch (Exception)
                    {
                        // Any exception from a step or from the commit rolls back all steps and is
                        // reported only as false.
                        tran.Rollback();
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// 按 pkIDs 的先后顺序把 orderColumn 依次设为 1,2,3...（一个事务内）
        /// </summary>
        public bool EditOrderIndex(string tableName, string pkColumn, string orderColumn, IEnumerable<Guid> pkIDs)
        {
            // The identifiers are bracket-quoted because they cannot be parameters; only the
            // values are.
            string sql = $"update {Quote(tableName)} set {Quote(orderColumn)}=@OrderIndex where {Quote(pkColumn)}=@PkId";
            // The position in pkIDs sets the value: the first id gets 1 and the third gets 3.
            var paras = pkIDs.Select((id, i) => new[]
            {
                new SqlParameter("@OrderIndex", SqlDbType.Int) { Value = i + 1 },
                new SqlParameter("@PkId", SqlDbType.UniqueIdentifier) { Value = id }
            }).ToList();
            // sameSql makes the one update run once per id pair inside a single transaction.
            return ExeMulitSqlWithTrans(new[] { sql }, paras, true);
        }

        /// <summary>把标识符写成 [name]（表名、列名）</summary>
        public static string Quote(string identifier)
        {
            // Outer spaces and brackets are stripped, then each inner ] is doubled: " [Order] "
            // gives [Order], and a]b gives [a]]b].
            return "[" + identifier.Trim().Trim('[', ']').Replace("]", "]]") + "]";
        }

        private T Run<T>(DbTransaction transaction, Func<DbConnection, T> action)
        {
            // The caller owns a passed transaction's connection, so it is neither opened nor
            // disposed here.
            if (transaction != null) return action(transaction.Connection);
            using (DbConnection conn = CreateConnection())
            {
                conn.Open();
                // The action's result must not depend on the connection staying open, since the
                // connection is disposed on return.
                return action(conn);
            }
        }

        private static DbCommand CreateCommand(DbConnection conn, DbTransaction transaction, string sql, IEnumerable<SqlParameter> parameters, CommandType commandType)
        {
            DbCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            cmd.CommandType = commandType;
            cmd.Transaction = transaction;
            if (parameters != null)
            {
                foreach (SqlParameter source in parameters)
                {
                    if (source == null) continue;
                    DbParameter target = cmd.CreateParameter();
                    target.ParameterName = source.ParameterName;
                    // A SqlClient target takes SqlDbType; any other provider gets the generic
                    // DbType instead.
                    if (target is SqlParameter sqlTarget) sqlTarget.SqlDbType = source.SqlDbType;
                    else target.DbType = source.DbType;
                    target.Direction = source.Direction;
                    // A Size of 0 or less is left unset, so the provider infers it.
                    if (source.Size > 0) target.Size = source.Size;
                    // Values the command writes back, such as output parameters, land on the copy
                    // and not on the caller's SqlParameter.
                    target.Value = source.Value;
                    cmd.Parameters.Add(target);
                }
            }
            return cmd;
        }

        /// <summary>
        /// 读出所有行；同名列像 SqlDataAdapter 一样改名为 Name1, Name2 ...
        /// </summary>
        private static DataTable Fill(DbDataReader reader)
        {
            DataTable table = new DataTable();
            bool first = true;
            while (reader.Read())
            {
                if (first)
                {
                    // The columns are built from the reader's schema when the first row arrives.
                    AddColumns(table, reader);
                    first = false;
                }
                object[] values = new object[reader.FieldCount];
                reader.GetValues(values);
                table.Rows.Add(values);
            }
            // With no rows, the loop never built columns, so an empty result still gets its schema
            // here.
            if (first) AddColumns(table, reader);
            return table;
        }

        private static void AddColumns(DataTable table, DbDataReader reader)
        {
            for (int i = 0; i < reader.FieldCount; i++)
            {
                string name = reader.GetName(i);
                // Columns without a name are called Column before duplicates are resolved.
                if (string.IsNullOrEmpty(name)) name = "Column";
                string unique = name;
                // Suffixes count up until a name is free: a third Id column, after Id and Id1,
                // becomes Id2.
                for (int n = 1; table.Columns.Contains(unique); n++) unique = name + n;
                table.Columns.Add(unique, reader.GetFieldType(i) ?? typeof(object));
            }
        }
    }
}
