/*
 * Stores, updates, deletes and queries rows of the tdTraMS_TrainImpAssess table by running SQL
 * text on a helper obtained for each call from DBConnection.GetSqlHelper with the caller's
 * customerToken. Add and Update share GetModelPara, which builds one parameter for each of the
 * thirteen columns, because the insert and update statements use the same parameter names. Delete
 * removes one row by AssessId. Search builds a WHERE clause from the filters that are non-null,
 * passes it to the helper's DoPageInfo with the PageInfo, and maps the returned DataTable to a
 * typed list. The class holds no state beyond the two static SQL strings.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Utility.DataBase;
using TortaVia.Logger;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainImplement
{
    /// <summary>
    /// 培训实施评估表
    /// </summary>
    /// <remarks>
    /// 详细信息,请查阅<see cref="TrainImpAssess">培训实施评估表</see>类.
    /// </remarks>
    public class TrainImpAssess:ITrainImpAssess
    {
		
		/// <summary>
		/// 保存 评估表Id 的新增Sql.
		/// </summary>
        #region
        public static readonly string insertsql = "insert into [tdTraMS_TrainImpAssess]([AssessId],[ImpId],[Suggest],[ExistProblem],[Summary],[ViewFormId],[EditFormId],[ExtendData],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime]) values (@AssessId,@ImpId,@Suggest,@ExistProblem,@Summary,@ViewFormId,@EditFormId,@ExtendData,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime)";
		#endregion
        /// <summary>
        /// 保存 评估表Id 的更新Sql.
        /// </summary>
        #region
        public static readonly string updatesql = "update [tdTraMS_TrainImpAssess] set [ImpId]=@ImpId,[Suggest]=@Suggest,[ExistProblem]=@ExistProblem,[Summary]=@Summary,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime WHERE [AssessId]=@AssessId";
        #endregion
		
		/// <summary>
		/// 生成 培训实施评估表 用的  <see cref="System.Data.SqlClient.SqlParameter">SqlParameter</see>参数数组
		/// </summary>
		/// <param name="model">实例化了的 <see cref="TrainImpAssess">培训实施评估表</see> 类.</param>
		/// <returns><see cref="SqlParameter">SqlParameter</see>[] 类型的参数数组</returns>
		public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpAssess model)
        {
            // Each string parameter has a fixed Size. SqlClient sends at most Size characters of
            // an input string: 1024 for Suggest and ExistProblem, 4096 for Summary, 32 for Creator
            // and UpdateUser. These are VarChar, not NVarChar, so the text goes to the server as
            // non-Unicode. Suggest, ExistProblem, Summary, ExtendData, Creator, UpdateUser and
            // UpdateTime are mapped to DBNull when null.
            SqlParameter[] parameters ={
                new SqlParameter("@AssessId",SqlDbType.UniqueIdentifier,16){SqlValue=model.AssessId},			    
				new SqlParameter("@ImpId",SqlDbType.UniqueIdentifier,16){SqlValue=model.ImpId},			    
				new SqlParameter("@Suggest",SqlDbType.VarChar,1024){SqlValue=(object)model.Suggest??DBNull.Value},			 
				new SqlParameter("@ExistProblem",SqlDbType.VarChar,1024){SqlValue=(object)model.ExistProblem??DBNull.Value},			 
				new SqlParameter("@Summary",SqlDbType.VarChar,4096){SqlValue=(object)model.Summary??DBNull.Value},			 
				new SqlParameter("@ViewFormId",SqlDbType.UniqueIdentifier,16){SqlValue=model.ViewFormId},			    
				new SqlParameter("@EditFormId",SqlDbType.UniqueIdentifier,16){SqlValue=model.EditFormId},			    
				new SqlParameter("@ExtendData",SqlDbType.Text){SqlValue=(object)model.ExtendData??DBNull.Value},			 
				new SqlParameter("@DeleteSign",SqlDbType.Int,4){SqlValue=model.DeleteSign},			    
				new SqlParameter("@Creator",SqlDbType.VarChar,32){SqlValue=(object)model.Creator??DBNull.Value},			 
				new SqlParameter("@CreateTime",SqlDbType.DateTime){SqlValue=model.CreateTime},			    
				new SqlParameter("@UpdateUser",SqlDbType.VarChar,32){SqlValue=(object)model.UpdateUser??DBNull.Value},			 
				new SqlParameter("@UpdateTime",SqlDbType.DateTime){SqlValue=(object)model.UpdateTime??DBNull.Value},			 
            };
            return parameters;
        }
		
		/// <summary>
		/// 新增一个 培训实施评估表 类实例
		/// </summary>
		/// <remarks>
		/// 新增的 <see cref="TrainImpAssess">培训实施评估表</see> 类实例详情请查阅 <see cref="TrainImpAssess">培训实施评估表</see> .
		/// </remarks>
        /// <param name="customerToken">私有云标识</param>
		/// <param name="model">已实例化了待新增数据的 <see cref="TrainImpAssess">培训实施评估表</see> 类</param>
		/// <returns>新增操作的结果</returns>
		public  bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpAssess model)
		{
	        // Returns true when the helper reports at least one affected row. The insert writes a
	        // single row with every column taken from the model, so the caller supplies AssessId,
	        // CreateTime and the other key values.
	        return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;   
		}
		
		/// <summary>
		/// 更新一个 培训实施评估表 类实例
		/// </summary>
		/// <remarks> 
		/// 更新 <see cref="TrainImpAssess">培训实施评估表</see>  类实例的详情请查阅 <see cref="TrainImpAssess">培训实施评估表</see> .
		/// </remarks>
        /// <param name="customerToken">私有云标识</param>
		/// <param name="model">已实例化了待更新数据的 <see cref="TrainImpAssess">培训实施评估表</see> 类</param>
		/// <returns>更新操作的结果</returns>
		public  bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpAssess model)
		{
	        // The update sets every column except AssessId from the model, including Creator and
	        // CreateTime. A caller that changes only some fields must load the row first and pass
	        // its original values back, or those fields are overwritten. The result is false when
	        // no row matches AssessId.
	        return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;   
		}
        
        /// <summary>
        /// 删除一个 培训实施评估表 类实例。
        /// </summary>
        /// <param name="customerToken">私有云标识</param>
        /// <param name="AssessId">主键.</param>
        /// <remarks>
        /// 删除的培训实施评估表信息包括 <see cref="System.Guid">System.Guid</see> , 具体删除的内容请查阅 <see cref="TrainImpAssess">培训实施评估表</see> 类.
        /// </remarks>
        /// <returns>删除操作是否成功</returns>
        public bool Delete(string customerToken,System.Guid AssessId)
        {
            var sqlBuilder = new StringBuilder();
            // This is a physical DELETE of the row, and DeleteSign is neither read nor set here.
            // The builder holds a single fixed clause.
            sqlBuilder.Append("DELETE FROM [tdTraMS_TrainImpAssess] WHERE  [AssessId]=@AssessId ");
            var parameter = new SqlParameter[]{
				new SqlParameter("@AssessId",SqlDbType.UniqueIdentifier,16){SqlValue=AssessId}
			};

			// True when a row with that AssessId existed and was removed, false when none matched.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sqlBuilder.ToString(), parameter, CommandType.Text) > 0;
		}
		
		/// <summary>
		/// 获取 培訓實施評估表 数据,以列表方式呈现
		/// </summary>
		/// <remarks>
		/// 返回类型请查阅 <see cref="System.Collections.Generic.List{TModel}">List</see> &lt;<see cref="TrainImpAssess">培训实施评估表</see>> 类.
		/// </remarks>
        /// <param name="customerToken">私有云标识</param>
		/// <param name="AssessId">評估表Id.</param>
		/// <param name="ImpId">实施Id.</param>
		/// <param name="Suggest">意见与建议.</param>
		/// <param name="ExistProblem">实施过程中存在的问题.</param>
		/// <param name="Summary">总结.</param>
		/// <param name="ViewFormId">查看表单标识Id.</param>
		/// <param name="EditFormId">编辑表单标识Id.</param>
		/// <param name="ExtendData">扩展数据.</param>
		/// <param name="DeleteSign">删除标识.</param>
		/// <param name="Creator">创建人.</param>
		/// <param name="CreateTime">创建时间.</param>
		/// <param name="UpdateUser">修改人.</param>
		/// <param name="UpdateTime">修改时间.</param>
		/// <param name="pageInfo"><see cref="PageInfo">分页</see>.</param>
		/// <returns>数据查询的结果集合</returns>
        public List<T> Search<T>(string customerToken,System.Guid? AssessId,System.Guid? ImpId,string Suggest,string ExistProblem,string Summary,System.Guid? ViewFormId,System.Guid? EditFormId,string ExtendData,int? DeleteSign,string Creator,System.DateTime? CreateTime,string UpdateUser,System.DateTime? UpdateTime, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpAssess, new()
		{
            var sqlBuilder = new StringBuilder();
			var parameterList = new List<SqlParameter>();
            
            // WHERE 1=1 is always true, so each filter below can be appended with a leading AND,
            // whichever of them are present. When every filter is null the query selects the whole
            // table, limited only by the paging applied later.
            sqlBuilder.Append("SELECT * FROM [tdTraMS_TrainImpAssess] WHERE 1=1 ");
            
            // A null argument means no filter on that column. For example, AssessId set and
            // DeleteSign 0 with all else null gives AND [AssessId] = @AssessId AND [DeleteSign] =
            // @DeleteSign, with two parameters.
            if (AssessId != null) 
            {
                 sqlBuilder.Append(" AND [AssessId] = @AssessId ");
                 var parameter = new SqlParameter("@AssessId", SqlDbType.UniqueIdentifier, 16) { SqlValue = AssessId.Value };
                 parameterList.Add(parameter);
            }
            if (ImpId != null) 
            {
                 sqlBuilder.Append(" AND [ImpId] = @ImpId ");
                 var parameter = new SqlParameter("@ImpId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ImpId.Value };
                 parameterList.Add(parameter);
            }
            if (Suggest != null) 
            {
                 // String filters use LIKE with the value exactly as given, and no wildcards are
                 // added. A caller wanting partial matches passes them in: "%late%" matches any
                 // suggestion containing late, while "late" matches only the whole text late. An
                 // empty string still counts as a filter, and rows whose column is NULL never
                 // match a LIKE filter.
                 sqlBuilder.Append(" AND [Suggest] like @Suggest ");
                 var parameter = new SqlParameter("@Suggest", SqlDbType.VarChar, 1024) { SqlValue = Suggest };
                 parameterList.Add(parameter);
            }
            if (ExistProblem != null) 
            {
                 sqlBuilder.Append(" AND [ExistProblem] like @ExistProblem ");
                 var parameter = new SqlParameter("@ExistProblem", SqlDbType.VarChar, 1024) { SqlValue = ExistProblem };
                 parameterList.Add(parameter);
            }
            if (Summary != null) 
            {
                 sqlBuilder.Append(" AND [Summary] like @Summary ");
                 // The Summary filter parameter has size 4096, so a pattern longer than that is
                 // cut to 4096 characters before it reaches the server.
                 var parameter = new SqlParameter("@Summary", SqlDbType.VarChar, 4096) { SqlValue = Summary };
                 parameterList.Add(parameter);
            }
            if (ViewFormId != null) 
            {
                 sqlBuilder.Append(" AND [ViewFormId] = @ViewFormId ");
                 var parameter = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ViewFormId.Value };
                 parameterList.Add(parameter);
            }
            if (EditFormId != null) 
            {
                 sqlBuilder.Append(" AND [EditFormId] = @EditFormId ");
                 var parameter = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16) { SqlValue = EditFormId.Value };
                 parameterList.Add(parameter);
            }
            if (DeleteSign != null) 
            {
                 // DeleteSign is matched exactly. Rows with any DeleteSign value are returned
                 // unless the caller passes one.
                 sqlBuilder.Append(" AND [DeleteSign] = @DeleteSign ");
                 var parameter = new SqlParameter("@DeleteSign", SqlDbType.Int, 4) { SqlValue = DeleteSign.Value };
                 parameterList.Add(parameter);
            }
            if (Creator != null) 
            {
                 sqlBuilder.Append(" AND [Creator] like @Creator ");
                 var parameter = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                 parameterList.Add(parameter);
            }
            if (CreateTime != null) 
            {
                 // Date filters compare with =, so they match only rows whose stored value equals
                 // the argument to DateTime precision. An argument with only a date part matches
                 // rows stored at exactly midnight of that day.
                 sqlBuilder.Append(" AND [CreateTime] = @CreateTime ");
                 var parameter = new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = CreateTime.Value };
                 parameterList.Add(parameter);
            }
            if (UpdateUser != null) 
            {
                 sqlBuilder.Append(" AND [UpdateUser] like @UpdateUser ");
                 var parameter = new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32) { SqlValue = UpdateUser };
                 parameterList.Add(parameter);
            }
            if (UpdateTime != null) 
            {
                 sqlBuilder.Append(" AND [UpdateTime] = @UpdateTime ");
                 var parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                 parameterList.Add(parameter);
            }
            
            // The same array goes to DoPageInfo and to ExecuteDataTable, so the SQL text returned
            // by DoPageInfo runs with the filter values bound by their @names.
            var parameters = parameterList.ToArray();
            // DoPageInfo receives the builder and the PageInfo and returns the SQL text that is
            // actually executed, so all filters must be appended before this call.
            var sql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(sqlBuilder, parameters, pageInfo);
			var ds = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameters, CommandType.Text);
			
            // The model's static DataTableToList turns the rows into T. The constraint on T
            // requires a subclass of the model with a parameterless constructor.
            return TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpAssess.DataTableToList<T>(ds);
		}
	}
	
}
