// Part of the SQL Server stand-in (see SqlServerOnSqliteFactory): a command whose T-SQL batch runs
// through TSqlBatch; results are read completely and handed out as a DataTableReader.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Mono.Data.Sqlite;

namespace TortaVia.Stubs.SqlServerOnSqlite
{
    /// <summary>
    /// Runs the whole batch through TSqlBatch on each execute and hands out buffered results;
    /// unlike SqlCommand, Cancel and Prepare do nothing, CommandTimeout and the reader's
    /// CommandBehavior are ignored, and only CommandType.Text runs.
    /// </summary>
    public sealed class TSqlCommand : DbCommand
    {
        private readonly SqliteCommand holder = new SqliteCommand();

        public override string CommandText { get; set; } = string.Empty;

        public override int CommandTimeout { get; set; } = 30;

        public override CommandType CommandType { get; set; } = CommandType.Text;

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection { get; set; }

        protected override DbParameterCollection DbParameterCollection => holder.Parameters;

        protected override DbTransaction DbTransaction { get; set; }

        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter() => new SqliteParameter();

        private TSqlBatch Run()
        {
            if (CommandType != CommandType.Text) throw new TSqlException("Only CommandType.Text is supported");
            var connection = DbConnection as TSqlConnection ?? throw new InvalidOperationException("Connection is not a TSqlConnection");
            if (connection.State != ConnectionState.Open) throw new InvalidOperationException("The connection is not open.");
            var batch = new TSqlBatch(connection.Inner, (DbTransaction as TSqlTransaction)?.Inner,
                holder.Parameters.Cast<DbParameter>().Select(p => new KeyValuePair<string, object>(p.ParameterName, p.Value)),
                connection.SchemaOf, connection.Functions);
            batch.Run(CommandText);
            return batch;
        }

        public override int ExecuteNonQuery() => Run().RowsAffected;

        public override object ExecuteScalar()
        {
            DataTable first = Run().Results.FirstOrDefault();
            return first == null || first.Rows.Count == 0 || first.Columns.Count == 0 ? null : first.Rows[0][0];
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            List<DataTable> results = Run().Results;
            return new DataTableReader(results.Count == 0 ? new[] { new DataTable() } : results.ToArray());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) holder.Dispose();
            base.Dispose(disposing);
        }
    }
}
