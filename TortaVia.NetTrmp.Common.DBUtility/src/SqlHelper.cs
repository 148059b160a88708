/*
 * Entry point to the main database. It reads the connection string from the platform settings on
 * every call and builds a fresh TortaVia.Utility.DataBase.SqlHelper for it, so a changed setting
 * applies from the next call onward. Each method forwards its arguments unchanged to that helper.
 * The two paging-text methods instead call SqlHelper_Extend, which does not use a connection
 * string.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Setting.Connection;

namespace TortaVia.NetTrmp.Common.DBUtility
{
    /// <summary>
    /// 主数据库（平台配置 connection/MainDatabase.json）的数据访问帮助类。
    /// 每次调用按当前配置取连接字符串，交给 TortaVia.Utility.DataBase.SqlHelper 执行。
    /// </summary>
    public static class SqlHelper
    {
        /// <summary>
        /// 主数据库连接字符串
        /// </summary>
        public static string CONN_STRING => NetTrmpEnvironment.Setting.Connection.MainDatabase.GetConnectionString();

        /// <summary>
        /// A new instance is created on every access, so no state carries between calls.
        /// </summary>
        private static TortaVia.Utility.DataBase.SqlHelper Helper => new TortaVia.Utility.DataBase.SqlHelper(CONN_STRING);

        /// <summary>
        /// Returns the helper's count of affected rows; callers here treat &gt; 0 as success.
        /// </summary>
        public static int ExecuteNonQuery(string sql, IEnumerable<SqlParameter> parameters = null, CommandType commandType = CommandType.Text, DbTransaction transaction = null)
        {
            return Helper.ExecuteNonQuery(sql, parameters, commandType, transaction);
        }

        public static object ExecuteScalar(string sql, IEnumerable<SqlParameter> parameters = null, CommandType commandType = CommandType.Text, DbTransaction transaction = null)
        {
            // Callers such as PeopleRange.GetRange check the result for both null and DBNull.
            return Helper.ExecuteScalar(sql, parameters, commandType, transaction);
        }

        public static DataTable ExecuteDataTable(string sql, IEnumerable<SqlParameter> parameters = null, CommandType commandType = CommandType.Text, DbTransaction transaction = null)
        {
            return Helper.ExecuteDataTable(sql, parameters, commandType, transaction);
        }

        public static bool Exists(string sql, IEnumerable<SqlParameter> parameters = null)
        {
            return Helper.Exists(sql, parameters);
        }

        /// <summary>
        /// The whole batch and its optional parameter lists are forwarded unchanged.
        /// </summary>
        public static bool ExeMulitSqlWithTrans(IEnumerable<string> sqls, IEnumerable<IEnumerable<SqlParameter>> parameters = null, bool sameSql = false, DbTransaction transaction = null)
        {
            return Helper.ExeMulitSqlWithTrans(sqls, parameters, sameSql, transaction);
        }

        /// <summary>
        /// Returns SQL text to run with the same parameters, as PeopleRange.Search does.
        /// </summary>
        public static string DoPageInfo(string sql, SqlParameter[] parameters, PageInfo pageInfo)
        {
            return Helper.DoPageInfo(sql, parameters, pageInfo);
        }

        /// <summary>
        /// Same as the string overload, for callers that built their SQL in a StringBuilder.
        /// </summary>
        public static string DoPageInfo(StringBuilder sql, SqlParameter[] parameters, PageInfo pageInfo)
        {
            return Helper.DoPageInfo(sql, parameters, pageInfo);
        }

        public static void GetCountInfo(string sql, PageInfo pageInfo, SqlParameter[] parameters = null)
        {
            Helper.GetCountInfo(sql, pageInfo, parameters);
        }

        /// <summary>
        /// 分页语句；parameters 不参与语句构造，保留与 GetCountInfo 相同的调用形式
        /// </summary>
        public static string PreparePageCommand(string sql, PageInfo pageInfo, SqlParameter[] parameters = null)
        {
            // Goes to SqlHelper_Extend instead of Helper, so no connection string is read.
            return SqlHelper_Extend.PreparePageCommand(sql, pageInfo);
        }

        public static string AppendSortString(string sql, PageInfo pageInfo)
        {
            return SqlHelper_Extend.AppendSortString(sql, pageInfo);
        }
    }
}
