// Part of the SQL Server stand-in (see SqlServerOnSqliteFactory): a transaction of a TSqlConnection.
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace TortaVia.Stubs.SqlServerOnSqlite
{
    public sealed class TSqlTransaction : DbTransaction
    {
        internal TSqlTransaction(TSqlConnection connection, SqliteTransaction inner)
        {
            Owner = connection;
            Inner = inner;
        }

        internal SqliteTransaction Inner { get; }

        private TSqlConnection Owner { get; }

        /// <summary>
        /// Stays the owner after Commit or Rollback, unlike SqlTransaction, which then gives null.
        /// </summary>
        protected override DbConnection DbConnection => Owner;

        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;

        public override void Commit() => Inner.Commit();

        public override void Rollback() => Inner.Rollback();

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
