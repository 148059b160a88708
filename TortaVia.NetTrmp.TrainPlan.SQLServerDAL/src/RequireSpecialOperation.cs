/*
 * Reads and writes rows of the tdTraMS_RequireSpecialOperation table, using the database
 * connection that DBConnection returns for a customer token. Add and Update share GetModelPara,
 * which fills the named parameters of the fixed insert and update statements from a model and
 * sends blank or null optional values as database NULL. Exists and Delete target one row by its
 * Guid key. Search builds a filtered select from the arguments that are set, passes it with
 * pageInfo to SqlHelper_Extend.DoPageInfo, runs the SQL that comes back and turns the resulting
 * table into model objects.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Requirement;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using TortaVia.Utility.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL
{
    public class RequireSpecialOperation : IRequireSpecialOperation
    {
        #region Common Function

        /// <summary>
        /// The parameter names here must match the ones created in GetModelPara; the caller
        /// supplies ID, since the statement does not generate it.
        /// </summary>
        public static readonly string insertsql = @"insert into [tdTraMS_RequireSpecialOperation]([ID],[Name],[Creator],[AddDate],[DelSign],[OrderNum],[Year]) values (@ID,@Name,@Creator,@AddDate,@DelSign,@OrderNum,@Year)";
        /// <summary>
        /// ID appears only in the where clause, so an update never changes a row's key.
        /// </summary>
        public static readonly string updatesql = @"update [tdTraMS_RequireSpecialOperation] set [Name]=@Name,[Creator]=@Creator,[AddDate]=@AddDate,[DelSign]=@DelSign,[OrderNum]=@OrderNum,[Year]=@Year where [ID]=@ID";

        public RequireSpecialOperation()
        {
        }

        /// <summary>
        /// 组装RequireSpecialOperation的model成SQL语句的参数
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialOperation model)
        {
            // The assignments below use array indexes, so the order of this array must stay in
            // step with them.
            SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@Name", SqlDbType.VarChar,32),
					new SqlParameter("@Creator", SqlDbType.VarChar,32),
					new SqlParameter("@AddDate", SqlDbType.DateTime),
					new SqlParameter("@DelSign", SqlDbType.Int,4),
					new SqlParameter("@OrderNum", SqlDbType.Int,4),
					new SqlParameter("@Year", SqlDbType.Int,4)};
            parameters[0].Value = model.ID;
            parameters[1].Value = model.Name;
            // A Creator that is empty or only whitespace is stored as NULL. For example, a Creator
            // of "  " saves NULL, and Search finds that row when IsSearchCreator is true and
            // Creator is blank.
            if (string.IsNullOrWhiteSpace(model.Creator)) parameters[2].Value = DBNull.Value; else parameters[2].Value = model.Creator;
            // Missing optional values become DBNull.Value, because ADO.NET treats a parameter
            // whose Value is null as not supplied.
            if (model.AddDate == null) parameters[3].Value = DBNull.Value; else parameters[3].Value = model.AddDate;
            parameters[4].Value = model.DelSign;
            if (model.OrderNum == null) parameters[5].Value = DBNull.Value; else parameters[5].Value = model.OrderNum;
            if (model.Year == null) parameters[6].Value = DBNull.Value; else parameters[6].Value = model.Year;

            return parameters;
        }
        #endregion  

        #region 基本方法 | 重载方法

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string customerToken, Guid ID)
        {
            StringBuilder strSql = new StringBuilder();
            // count(1) counts the rows with this key, and SqlHelper_Extend.Exists turns that count
            // into the boolean result.
            strSql.Append("select count(1) from [tdTraMS_RequireSpecialOperation]");
            strSql.Append(" where  [ID]=@ID ");
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16)); paras[paras.Count - 1].Value = ID;
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), paras.ToArray());
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialOperation model)
        {
            // Returns true when at least one row was inserted; any exception from executing the
            // statement is not caught here and reaches the caller.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialOperation model)
        {
            // Returns false rather than throwing when no row has the model's ID, because zero
            // affected rows fails the > 0 test.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_RequireSpecialOperation] ");
            strSql.Append(" where  [ID]=@ID ");
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16)); paras[paras.Count - 1].Value = ID;
            // Deleting an ID that is not present returns false.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), paras.ToArray(), CommandType.Text) > 0;
        }
        /// <summary>
        /// 搜索
        /// </summary>
        public T[] Search<T>(string customerToken, Guid? ID,
            string Name,
            bool IsSearchCreator,
            string Creator,
            bool IsSearchAddDate,
            DateTime? AddDate,
            int? DelSign,
            bool IsSearchOrderNum,
            int? OrderNum,
            int? Year,
            PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialOperation, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paras = new List<SqlParameter>();
            // The constant condition 1=1 lets each optional filter below be appended as " AND ..."
            // whether or not an earlier filter was added.
            strSql.Append(@"select [ID],[Name],[Creator],[AddDate],[DelSign],[OrderNum],[Year] FROM tdTraMS_RequireSpecialOperation where 1=1 ");
            if (ID != null) { strSql.Append(" AND [ID] = @ID "); SqlParameter sqlPara = new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16); sqlPara.Value = ID; paras.Add(sqlPara); }
            // Name is compared with like using the value as given, so it matches exactly unless
            // the caller includes wildcards.
            if (!string.IsNullOrWhiteSpace(Name)) { strSql.Append(" AND [Name] like @Name "); SqlParameter sqlPara = new SqlParameter("@Name", SqlDbType.VarChar, 32); sqlPara.Value = Name; paras.Add(sqlPara); }

            // A flag and its value give three cases. If the flag is false, the value is ignored.
            // If the flag is true and the value is blank, the column must be NULL. If the flag is
            // true and the value has text, the column must match with like. For example,
            // IsSearchCreator true with Creator null appends " AND [Creator] is null ".
            if (IsSearchCreator && string.IsNullOrWhiteSpace(Creator))
                strSql.Append(" AND [Creator] is null ");
            else if (IsSearchCreator && !string.IsNullOrWhiteSpace(Creator))
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter sqlPara = new SqlParameter("@Creator", SqlDbType.VarChar, 32);
                sqlPara.Value = Creator;
                paras.Add(sqlPara);
            }

            // AddDate follows the same three cases, but only a null date selects the is null
            // branch, and a date that is set must match exactly.
            if (IsSearchAddDate && AddDate != null)
            {
                strSql.Append(" AND [AddDate] = @AddDate ");
                SqlParameter sqlPara = new SqlParameter("@AddDate", SqlDbType.DateTime);
                sqlPara.Value = AddDate;
                paras.Add(sqlPara);
            }
            else if (IsSearchAddDate && AddDate == null)
                strSql.Append(" AND [AddDate] is null ");
            // DelSign and Year filter only when they have a value, and they cannot ask for NULL.
            if (DelSign != null) { strSql.Append(" AND [DelSign] = @DelSign "); SqlParameter sqlPara = new SqlParameter("@DelSign", SqlDbType.Int, 4); sqlPara.Value = DelSign; paras.Add(sqlPara); }

            if (IsSearchOrderNum && OrderNum != null)
            {
                strSql.Append(" AND [OrderNum] = @OrderNum ");
                SqlParameter sqlPara = new SqlParameter("@OrderNum", SqlDbType.Int, 4);
                sqlPara.Value = OrderNum;
                paras.Add(sqlPara);
            }
            else if (IsSearchOrderNum && OrderNum == null)
                strSql.Append(" AND [OrderNum] is null ");
            if (Year != null) { strSql.Append(" AND [Year] = @Year "); SqlParameter sqlPara = new SqlParameter("@Year", SqlDbType.Int, 4); sqlPara.Value = Year; paras.Add(sqlPara); }

            // The paging helper and the final query share one parameter array, so the SQL that
            // DoPageInfo returns must keep the parameter names added above.
            SqlParameter[] paraarr = paras.ToArray();
            string doresult = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, paraarr, pageInfo);

            // The SQL returned by DoPageInfo runs here, not strSql itself; DataTableToArray then
            // maps the rows into T instances.
            DataTable datatable = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(doresult, paraarr, CommandType.Text); 
            return TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialOperation.DataTableToArray<T>(datatable);
        }
        #endregion
    }
}
