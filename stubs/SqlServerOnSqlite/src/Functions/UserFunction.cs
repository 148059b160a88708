// Part of the SQL Server stand-in (see SqlServerOnSqliteFactory): tsql_function('name', args...), the
// call of a function made by CREATE FUNCTION (see TSqlFunction); the body runs on the calling
// statement's connection through TSqlBatch.
using Mono.Data.Sqlite;

namespace TortaVia.Stubs.SqlServerOnSqlite.Functions
{
    [SqliteFunction(Name = "tsql_function", Arguments = -1, FuncType = FunctionType.Scalar)]
    internal sealed class UserFunction : SqliteFunction
    {
        public override object Invoke(object[] args) => TSqlBatch.Call(args);
    }
}
