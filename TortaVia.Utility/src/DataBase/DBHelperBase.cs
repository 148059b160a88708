/*
 * Abstract base for database helpers, generic over command, connection, parameter and adapter
 * types; the shown signatures use only the parameter type.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace TortaVia.Utility.DataBase
{
    /// <summary>
    /// 数据库访问帮助类的基类（按命令、连接、参数、适配器类型区分数据库）；SqlHelper 是它的 SQL Server 版本
    /// </summary>
    public abstract class DBHelperBase<TCommand, TConnection, TParameter, TDataAdapter>
    {
        /// <summary>
        /// The defaults let a caller pass just the SQL text.
        /// </summary>
        public abstract int ExecuteNonQuery(string sql, IEnumerable<TParameter> parameters = null, CommandType commandType = CommandType.Text, DbTransaction transaction = null);

        public abstract DataTable ExecuteDataTable(string sql, IEnumerable<TParameter> parameters = null, CommandType commandType = CommandType.Text, DbTransaction transaction = null);
    }
}
