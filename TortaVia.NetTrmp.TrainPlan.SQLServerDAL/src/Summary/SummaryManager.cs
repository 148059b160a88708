/*
 * Reads and writes rows of tdTraMS_SummaryManager, each linking a summary level to a user and a
 * company, through parameterized SQL text. Every method gets a helper from
 * DBConnection.GetSqlHelper using the customer token, so each call runs against that customer's
 * database and no connection state is held between calls. Add and Update share the two static SQL
 * strings and GetModelPara, so the parameter names there must match both statements. Search builds
 * an optional filter and hands it to the paging helper. GetEmpIDs joins to tdTraMS_SummaryLevel,
 * and AddEmpRange replaces one level and creator's company rows in a single batch.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Summary;
using TortaVia.NetTrmp.TrainPlan.Model.Summary;
using TortaVia.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Summary
{
    /// <summary>
    /// 考核人配置数据层实现
    /// </summary>
    public class SummaryManager : ISummaryManager
    {
        #region //公共变量
        #region 新增SQL
        /// <summary>
        /// 新增SQL
        /// </summary>
        public static readonly string insertsql = "insert into " +
                                                 "[tdTraMS_SummaryManager]" +
                                                 "([SummaryManagerId],[SummaryLevelId],[Username],[CompanyId],[AddTime],[Creator],[UpdateTime],[UpdatePerson],[DelSign])" +
                                                 " values (@SummaryManagerId,@SummaryLevelId,@Username,@CompanyId,@AddTime,@Creator,@UpdateTime,@UpdatePerson,@DelSign)";
        #endregion
        #region 更新SQL
        /// <summary>
        /// 更新SQL
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_SummaryManager]" +
                                                 " set [SummaryLevelId]=@SummaryLevelId,[Username]=@Username,[CompanyId]=@CompanyId,[AddTime]=@AddTime,[Creator]=@Creator,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign" +
                                                 " WHERE [SummaryManagerId]=@SummaryManagerId";
        #endregion
        #endregion
        #region Model转换成数据库参数
        /// <summary>
        /// Model转换成数据库参数
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        public static SqlParameter[] GetModelPara(Model.Summary.SummaryManager model)
        {
            // Nullable model values (SummaryLevelId, CompanyId, UpdateTime, UpdatePerson) become
            // DBNull.Value so the column is written as SQL NULL. Username, Creator, AddTime and
            // DelSign are passed as they are.
            SqlParameter[] parameters =
            {
				new SqlParameter("@SummaryManagerId", SqlDbType.UniqueIdentifier){ SqlValue = model.SummaryManagerId },
				new SqlParameter("@SummaryLevelId", SqlDbType.UniqueIdentifier){ SqlValue = model.SummaryLevelId.HasValue ? model.SummaryLevelId.Value : (object)DBNull.Value },
				new SqlParameter("@Username", SqlDbType.VarChar){ SqlValue =  model.Username  },
				new SqlParameter("@CompanyId", SqlDbType.VarChar){ SqlValue = model.CompanyId ?? (object)DBNull.Value },
				new SqlParameter("@AddTime", SqlDbType.DateTime){ SqlValue = model.AddTime },
				new SqlParameter("@Creator", SqlDbType.VarChar){ SqlValue =  model.Creator  },
				new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue = model.UpdateTime.HasValue ? model.UpdateTime.Value : (object)DBNull.Value },
				new SqlParameter("@UpdatePerson", SqlDbType.VarChar){ SqlValue = model.UpdatePerson ?? (object)DBNull.Value },
				new SqlParameter("@DelSign", SqlDbType.Int){ SqlValue = model.DelSign }
			};
            // The array's parameter names cover every placeholder in both insertsql and updatesql,
            // so one array serves both statements.
            return parameters;
        }
        #endregion
        #region //增加
        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="model">模型</param>
        /// <returns></returns>
        public bool Add(string customerToken, Model.Summary.SummaryManager model)
        {
            // Returns true when at least one row was inserted.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }
        #endregion
        #region //更新
        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="model">模型</param>
        /// <returns></returns>
        public bool Update(string customerToken, Model.Summary.SummaryManager model)
        {
            // Update writes every column, including AddTime and Creator, so the model must carry
            // their stored values or they are overwritten. The method returns false when no row
            // has the model's SummaryManagerId.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }
        #endregion
        #region //删除
        /// <summary>
        /// 考核人配置删除
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="SummaryManagerId">SummaryManagerId</param>
        /// <returns></returns>
        public bool Delete(string customerToken,Guid SummaryManagerId)
        {
            // This is a physical delete of the row; DelSign is not used here.
            string strSql = "DELETE FROM [tdTraMS_SummaryManager]" +
                            " WHERE  [SummaryManagerId]=@SummaryManagerId ";
            SqlParameter[] sps = new SqlParameter[1];
            // The id is sent as a typed uniqueidentifier parameter rather than being placed into
            // the SQL text.
            sps[0] = new SqlParameter("@SummaryManagerId", SqlDbType.UniqueIdentifier) { SqlValue = SummaryManagerId };
            // Returns false when no row with that id existed.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql, sps, CommandType.Text) > 0;
        }
        #endregion
        #region 搜索
        /// <summary>
        /// 搜索
        /// </summary>
        /// <returns></returns>
        public List<T> Search<T>(string customerToken,
                                    Nullable<Guid> SummaryManagerId, 
                                    Nullable<Guid> SummaryLevelId, 
                                    string Username, 
                                    string CompanyId, 
                                    Nullable<DateTime> AddTime, 
                                    string Creator, 
                                    Nullable<DateTime> UpdateTime, 
                                    string UpdatePerson, 
                                    Nullable<int> DelSign, 
                                    PageInfo pageInfo) where T : Model.Summary.SummaryManager, new()
        {

            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> parameter = new List<SqlParameter>();
            // WHERE 1=1 lets every optional filter below begin with " AND " without checking
            // whether it is the first condition.
            strSql.Append("SELECT * FROM [tdTraMS_SummaryManager] WHERE 1=1 ");
            // Each argument left null adds no condition. For example, Username "zh%" with DelSign
            // 0 gives "... WHERE 1=1 AND [Username] like @Username AND [DelSign] = @DelSign".
            if (SummaryManagerId != null)
            {
                strSql.Append(" AND [SummaryManagerId] = @SummaryManagerId ");
                SqlParameter pt = new SqlParameter("@SummaryManagerId", SqlDbType.UniqueIdentifier, 16) { SqlValue = SummaryManagerId.Value };
                parameter.Add(pt);
            }  
            if (SummaryLevelId != null)
            {
                strSql.Append(" AND [SummaryLevelId] = @SummaryLevelId ");
                SqlParameter pt = new SqlParameter("@SummaryLevelId", SqlDbType.UniqueIdentifier, 16) { SqlValue = SummaryLevelId.Value };
                parameter.Add(pt);
            }  
            // String filters test against null, not emptiness, so an empty string still adds a
            // condition. LIKE is used without added wildcards, so any % or _ pattern must come in
            // the caller's value.
            if (Username != null)
            {
                strSql.Append(" AND [Username] like @Username ");
                SqlParameter pt = new SqlParameter("@Username", SqlDbType.VarChar, 64) { SqlValue = Username };
                parameter.Add(pt);
            }  
            if (CompanyId != null)
            {
                strSql.Append(" AND [CompanyId] like @CompanyId ");
                SqlParameter pt = new SqlParameter("@CompanyId", SqlDbType.VarChar, 256) { SqlValue = CompanyId };
                parameter.Add(pt);
            }  
            // AddTime and UpdateTime are compared with equality, so only rows with that exact
            // stored datetime match.
            if (AddTime != null)
            {
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter pt = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value };
                parameter.Add(pt);
            }  
            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter pt = new SqlParameter("@Creator", SqlDbType.VarChar, 64) { SqlValue = Creator };
                parameter.Add(pt);
            }  
            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter pt = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                parameter.Add(pt);
            }  
            if (UpdatePerson != null)
            {
                strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter pt = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 64) { SqlValue = UpdatePerson };
                parameter.Add(pt);
            }  
            if (DelSign != null)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter pt = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign.Value };
                parameter.Add(pt);
            }  
            // The same array is given to both the paging step and the final query, so the paged
            // SQL text must still use these parameter names.
            SqlParameter[] arrParameter = parameter.ToArray();
            // DoPageInfo receives the filtered query, its parameters and pageInfo, and returns the
            // SQL text that is actually run.
            var strNewSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, arrParameter, pageInfo);
            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strNewSql, arrParameter, CommandType.Text);
            // Rows are mapped to T by DataTableToList. The constraint on T allows a subtype of the
            // model to be returned.
            return Model.Summary.SummaryManager.DataTableToList<T>(dt);
        }
        #endregion
        #region 获取考核人ID
        /// <summary>
        /// 获取考核人ID
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="gSummary_node_id">节点ID</param>
        /// <param name="gLeveltype_id">层级ID</param>
        /// <param name="sCompany_id">分公司ID</param>
        /// <returns></returns>
        public DataTable GetEmpIDs(string customerToken, Guid gSummary_node_id, Guid gLeveltype_id, string sCompany_id)
        {
            StringBuilder strSql = new StringBuilder();
            // Only Username is selected, taken from manager rows whose level belongs to the given
            // summary node.
            strSql.Append("select a.Username from tdTraMS_SummaryManager a inner join tdTraMS_SummaryLevel b on a.SummaryLevelId=b.SummaryLevelId");
            // The node filter is on the joined level row; LevelTypeId and CompanyId are matched
            // together with it, so every condition must hold.
            strSql.Append(" where  b.SummaryNodeId=@summary_node_id and LevelTypeId=@leveltype_id and CompanyId=@company_id");
            SqlParameter[] parameters = {
					new SqlParameter("@summary_node_id", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@leveltype_id", SqlDbType.UniqueIdentifier,16),
			new SqlParameter("@company_id", SqlDbType.VarChar,32)};
            // Values are assigned by array position, which must follow the declaration order of
            // @summary_node_id, @leveltype_id, @company_id.
            parameters[0].Value = gSummary_node_id;
            parameters[1].Value = gLeveltype_id;
            parameters[2].Value = sCompany_id;
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), parameters, CommandType.Text);
        }
        #endregion
        /// <summary>
        /// 查询是否已经有考核人
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="summary_level_id"></param>
        /// <param name="emp_id"></param>
        /// <returns></returns>
        public bool HasManager(string customerToken, Guid summary_level_id, string emp_id)
        {

            // Matches on Creator, the column AddEmpRange fills with emp_id, for the given level;
            // the count query is then passed to SqlHelper_Extend.Exists.
            string str = $"select count(1) from tdTraMS_SummaryManager where [SummaryLevelId]=@SummaryLevelId and [Creator]=@emp_id";
            SqlParameter[] paras = new SqlParameter[] { new SqlParameter("@SummaryLevelId", summary_level_id), new SqlParameter("@emp_id", emp_id) };
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), str, paras);

        }
        /// <summary>
        /// 批量新增
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="summary_level_id"></param>
        /// <param name="emp_id"></param>
        /// <param name="companies"></param>
        /// <returns></returns>
        public bool AddEmpRange(string customerToken, Guid summary_level_id, string emp_id, string companies)
        {
            // A null or empty list of companies returns false before anything is deleted, so
            // existing rows stay.
            if (string.IsNullOrEmpty(companies))
                return false;
            List<SqlParameter[]> list = new List<SqlParameter[]>();
            // companies is '|'-separated and empty pieces are dropped; for example "A|B||C" yields
            // A, B, C.
            var companyIds = companies.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            // A string made only of separators, such as "||", also returns false without touching
            // the table.
            if (companyIds.Length < 1)
            {
                return false;
            }
            List<string> sqlList = new List<string>();
            // The delete comes first in the batch, so the inserts below replace the level and
            // creator's previous company rows instead of adding to them.
            sqlList.Add("delete tdTraMS_SummaryManager where SummaryLevelId=@SummaryLevelId and Creator=@Creator");
            // list holds one parameter array per statement, in the same order as sqlList; the two
            // lists are paired by index.
            list.Add(new SqlParameter[]
            {
                new SqlParameter {ParameterName = "@SummaryLevelId",SqlDbType = SqlDbType.UniqueIdentifier,SqlValue = summary_level_id },
                new SqlParameter {ParameterName = "@Creator",SqlDbType = SqlDbType.NVarChar,SqlValue = emp_id}
            });
            foreach (var item in companyIds)
            {
                // Each company adds one insert with a key from newid(). For "A|B||C" the batch is
                // one delete plus three inserts. Columns not listed, such as AddTime, UpdateTime
                // and DelSign, take their column defaults or NULL.
                sqlList.Add("insert into tdTraMS_SummaryManager (SummaryManagerId,SummaryLevelId,Creator,CompanyId,Username) values(newid(),@SummaryLevelId,@Creator,@CompanyId,@Username)");
                list.Add(new SqlParameter[]
                   {
                   new SqlParameter {ParameterName = "@SummaryLevelId",SqlDbType = SqlDbType.UniqueIdentifier,SqlValue = summary_level_id },
                   new SqlParameter {ParameterName = "@Creator",SqlDbType = SqlDbType.NVarChar,SqlValue = emp_id ?? (object)DBNull.Value},
                   new SqlParameter {ParameterName = "@Username",SqlDbType = SqlDbType.NVarChar,SqlValue = emp_id ?? (object)DBNull.Value },
                   new SqlParameter {ParameterName = "@CompanyId",SqlDbType = SqlDbType.NVarChar,SqlValue = item }
                   });
            }
            // The statement list and the parameter list go to ExeMulitSqlWithTrans together, and
            // its result is returned.
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqlList, list);
        }

    }
}
