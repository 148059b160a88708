/*
 * Builds and runs single-table SQL for one table whose first column is the key. Insert and Update
 * build their statement text from the column list and take parameters from the caller. Where, Like
 * and LikeAny add conditions and their parameters to instance state, and SoftDeleteWhere,
 * DeleteWhere, Any and Query then use that state, so one instance serves one chain of conditions.
 * SoftDelete and Exists add a key condition to the same state before running.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL
{
    /// <summary>
    /// 单表的增删改查：insert/update 语句由列名生成，查询条件逐个追加（值为 null 的条件不参与），全部用参数。
    /// 供 MonthlyTraining、TrainImplement、TrainOut、TrainOutNew 下按同一模式写成的数据访问类使用。
    /// </summary>
    internal sealed class TableAccess
    {
        /// <summary>
        /// Conditions build up across calls and are never cleared, so reusing an instance for a
        /// second query ANDs the old conditions into it.
        /// </summary>
        private readonly string table;
        private readonly string[] columns;
        private readonly StringBuilder sql;
        /// <summary>
        /// Kept in step with sql: each condition text added there has its parameter added here.
        /// </summary>
        private readonly List<SqlParameter> parameters = new List<SqlParameter>();

        /// <param name="table">表名</param>
        /// <param name="columns">列名，第一个为主键</param>
        public TableAccess(string table, params string[] columns)
        {
            this.table = table;
            this.columns = columns;
            sql = new StringBuilder(" WHERE 1=1 ");
        }

        /// <summary>
        /// Prefixes the name with '@' and turns null into DBNull.Value; passing a column name gives
        /// the parameter name that Insert and Update expect.
        /// </summary>
        public static SqlParameter P(string name, SqlDbType type, object value)
        {
            return new SqlParameter("@" + name, type) { SqlValue = value ?? DBNull.Value };
        }

        /// <summary>插入一行（参数名与列名相同）</summary>
        public bool Insert(string customerToken, SqlParameter[] paras)
        {
            // Placeholders are "@" + column in column order, so paras must contain one parameter
            // per column with exactly those names.
            string text = "insert into [" + table + "](" + string.Join(",", columns.Select(c => "[" + c + "]")) + ") values (" + string.Join(",", columns.Select(c => "@" + c)) + ")";
            return Execute(customerToken, text, paras);
        }

        /// <summary>按主键更新全部列</summary>
        public bool Update(string customerToken, SqlParameter[] paras)
        {
            // columns[0] goes only into the WHERE and the remaining columns are all set, so a
            // parameter left out of paras fails the statement rather than keeping the old value.
            string text = "update [" + table + "] set " + string.Join(",", columns.Skip(1).Select(c => "[" + c + "]=@" + c)) + " where [" + columns[0] + "]=@" + columns[0];
            return Execute(customerToken, text, paras);
        }

        /// <summary>按主键逻辑删除（DelSign=1）</summary>
        public bool SoftDelete(string customerToken, Guid id)
        {
            // Adds a key condition to this instance, so any conditions added earlier also apply to
            // the soft delete.
            return Where(columns[0], id, SqlDbType.UniqueIdentifier).SoftDeleteWhere(customerToken);
        }

        /// <summary>逻辑删除满足已追加条件的行</summary>
        public bool SoftDeleteWhere(string customerToken)
        {
            // Affects every row matching the conditions added so far; with none, "WHERE 1=1"
            // matches the whole table.
            return Execute(customerToken, "update [" + table + "] set [DelSign]=1" + sql, parameters.ToArray());
        }

        /// <summary>物理删除满足已追加条件的行</summary>
        public bool DeleteWhere(string customerToken)
        {
            return Execute(customerToken, "delete from [" + table + "]" + sql, parameters.ToArray());
        }

        /// <summary>按主键判断是否存在（未删除）</summary>
        public bool Exists(string customerToken, Guid id)
        {
            return Where(columns[0], id, SqlDbType.UniqueIdentifier).Any(customerToken);
        }

        /// <summary>是否有满足已追加条件的未删除行</summary>
        public bool Any(string customerToken)
        {
            // Adds DelSign=0, so rows that were soft deleted do not count; a count above zero
            // gives true.
            object n = DBConnection.GetSqlHelper(customerToken).ExecuteScalar("select count(1) from [" + table + "]" + sql + " AND [DelSign]=0", parameters.ToArray());
            return Convert.ToInt32(n) > 0;
        }

        public static bool Execute(string customerToken, string text, params SqlParameter[] paras)
        {
            // True when at least one row was affected.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(text, paras, CommandType.Text) > 0;
        }

        /// <summary>追加条件 [column] op @column；value 为 null 时不追加</summary>
        public TableAccess Where(string column, object value, SqlDbType type, string op = "=")
        {
            if (value == null) return this;
            // Numbering by the current parameter count keeps names unique, so one column can be
            // filtered twice: Where("AddTime", a, t, ">=") and then Where("AddTime", b, t, "<")
            // produce @AddTime0 and @AddTime1.
            string name = column + parameters.Count;
            sql.Append(" AND [" + column + "] " + op + " @" + name + " ");
            parameters.Add(P(name, type, value));
            return this;
        }

        /// <summary>追加 like 条件（通配符由调用方给出）</summary>
        public TableAccess Like(string column, string value)
        {
            return Where(column, value, SqlDbType.NVarChar, "like");
        }

        /// <summary>追加 ([c1] like @p or [c2] like @p ...) 条件，value 两边加 %；value 为空时不追加</summary>
        public TableAccess LikeAny(string value, params string[] cols)
        {
            if (string.IsNullOrEmpty(value)) return this;
            string name = "text" + parameters.Count;
            // One parameter is shared by all the ORed columns: value "ab" with cols A and B gives
            // "AND ([A] like @text0 or [B] like @text0)" with @text0 = "%ab%".
            sql.Append(" AND (" + string.Join(" or ", cols.Select(c => "[" + c + "] like @" + name)) + ") ");
            parameters.Add(P(name, SqlDbType.NVarChar, "%" + value + "%"));
            return this;
        }

        /// <summary>执行查询，按 pageInfo 分页排序</summary>
        public DataTable Query(string customerToken, PageInfo pageInfo)
        {
            var helper = DBConnection.GetSqlHelper(customerToken);
            SqlParameter[] paras = parameters.ToArray();
            // The same array goes to the paging step and to the query, so the paged text has to
            // keep the @names added by Where and LikeAny.
            return helper.ExecuteDataTable(SqlHelper_Extend.DoPageInfo(helper, "SELECT * FROM [" + table + "]" + sql, paras, pageInfo), paras, CommandType.Text);
        }
    }
}
