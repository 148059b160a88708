/*
 * Reads and writes rows of the tdTraMS_TrainingPreparedBy table through a SQL helper fetched per
 * call from DBConnection by the customer token. Add and Update share one model-to-parameter
 * mapping, so their SQL text and GetModelPara must keep the same parameter names. Exists and
 * Delete match on PreparedById and, when given, TrainingProgramId as well. Search adds one AND
 * filter for each supplied argument, hands the query to the helper for paging, and maps the
 * resulting rows into instances of T. The only state held is the two static SQL strings.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Text;
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.ImplementProcess
{
	/// <summary>
	/// 被培训者[ITrainingPreparedBy]数据访问类[SQLServerDAL]
	/// </summary>
	public class TrainingPreparedBy : ITrainingPreparedBy
	{
	    #region 基本方法
		public TrainingPreparedBy()
		{}
		public static readonly string insertsql = @"insert into [tdTraMS_TrainingPreparedBy]([PreparedById],[TrainingProgramId],[IsComplete],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign],[ViewFormId],[EditFormId],[ExtendData]) values (@PreparedById,@TrainingProgramId,@IsComplete,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign,@ViewFormId,@EditFormId,@ExtendData)";
		/// <summary>
		/// PreparedById is the only key in the WHERE clause, so every row with that PreparedById is
		/// rewritten, including its TrainingProgramId, whatever program it belonged to before.
		/// </summary>
		public static readonly string updatesql = @"update [tdTraMS_TrainingPreparedBy] set [TrainingProgramId]=@TrainingProgramId,[IsComplete]=@IsComplete,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData where [PreparedById]=@PreparedById";
		
		/// <summary>
		/// 将传入的信息对象，转换成对应的SqlParameter[]数组
		/// </summary>
		/// <param name="model">被培训者信息对象</param>
		/// <returns>转换之后的SqlParameter[]数组</returns>
		public static SqlParameter[] GetModelPara(Model.ImplementProcess.TrainingPreparedBy model)
		{
			// Only UpdatePerson, UpdateTime and ExtendData turn a missing value into DBNull; every other field
			// goes to the database exactly as the model holds it.
			SqlParameter[] modelParameters = {
				new SqlParameter("@PreparedById", SqlDbType.UniqueIdentifier,16){SqlValue= model.PreparedById},
				new SqlParameter("@TrainingProgramId", SqlDbType.UniqueIdentifier,16){SqlValue= model.TrainingProgramId},
				new SqlParameter("@IsComplete", SqlDbType.Int,4){SqlValue= model.IsComplete},
				new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue= model.Creator},
				new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue= model.AddTime},
				new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32){SqlValue= (object)model.UpdatePerson??System.DBNull.Value},
				new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue= model.UpdateTime.HasValue ? (object)model.UpdateTime.Value : System.DBNull.Value},
				new SqlParameter("@DelSign", SqlDbType.Int,4){SqlValue= model.DelSign},
				new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier,16){SqlValue= model.ViewFormId},
				new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier,16){SqlValue= model.EditFormId},
				new SqlParameter("@ExtendData", SqlDbType.Xml,-1){SqlValue= (object)model.ExtendData??System.DBNull.Value}
			};
			// A new array is built on each call, so every command gets its own SqlParameter
			// objects; ADO.NET will not let one SqlParameter sit in two commands' collections at
			// once.
			return modelParameters;
		}

		/// <summary>
		/// 判断指定的被培训者（根据主键进行判断）是否已经存在
		/// </summary>
		/// <param name="customerToken">客户端身份辨识号</param>
		/// <returns>是否已经存在（true：已经存在   false：不存在）</returns>
		public bool Exists(string customerToken,Guid PreparedById, Guid? TrainingProgramId)
		{
			// Counts the matching rows, and the helper's Exists turns that count into the bool
			// returned.
			StringBuilder sbSearch = new StringBuilder();
			sbSearch.Append("select count(1) from [tdTraMS_TrainingPreparedBy]");
			sbSearch.Append(" where " );
			sbSearch.Append(" [PreparedById]=@PreparedById " );
			List<SqlParameter> parameters = new List<SqlParameter>();
			parameters.Add(new SqlParameter("@PreparedById",SqlDbType.UniqueIdentifier,16){Value= PreparedById});
			// When TrainingProgramId is null, the check matches the PreparedById under any
			// program; when it has a value, both ids must match.
			if(TrainingProgramId.HasValue) { 
				sbSearch.Append(" AND [TrainingProgramId] = @TrainingProgramId ");
				parameters.Add(new SqlParameter("@TrainingProgramId",SqlDbType.UniqueIdentifier,16){Value= TrainingProgramId.Value});
			}

			return DBConnection.GetSqlHelper(customerToken).Exists(sbSearch.ToString(), parameters.ToArray());
		}

		/// <summary>
		/// 增加一条指定的数据
		/// </summary>
		/// <param name="customerToken">客户端身份辨识号</param>
		/// <param name="model">被培训者信息对象</param>
		/// <returns>是否增加成功</returns>
		public bool Add(string customerToken,Model.ImplementProcess.TrainingPreparedBy model)
		{
			// True when the insert reports at least one affected row.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
		}

		/// <summary>
		/// 修改一条指定指定的数据
		/// </summary>
		/// <param name="customerToken">客户端身份辨识号</param>
		/// <param name="model">被培训者信息对象</param>
		/// <returns>是否修改成功</returns>
		public bool Update(string customerToken,Model.ImplementProcess.TrainingPreparedBy model)
		{
			// True when at least one row had this PreparedById; zero matches gives false, not an
			// insert.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
		}
		
		/// <summary>
		///  删除一条指定的数据
		/// </summary>
		/// <param name="customerToken">客户端身份辨识号</param>
		/// <returns>是否删除成功</returns>
		public bool Delete(string customerToken,Guid PreparedById, Guid? TrainingProgramId)
		{
			// Built the same way as the Exists query, so a null TrainingProgramId deletes every
			// row with this PreparedById, not just one.
			StringBuilder sbDelete = new StringBuilder();
			sbDelete.Append("delete from [tdTraMS_TrainingPreparedBy] ");
			sbDelete.Append(" where " );
			sbDelete.Append(" [PreparedById]=@PreparedById " );
			List<SqlParameter> parameters = new List<SqlParameter>();
			parameters.Add(new SqlParameter("@PreparedById",SqlDbType.UniqueIdentifier,16){Value= PreparedById});
			if(TrainingProgramId.HasValue) { 
				sbDelete.Append(" AND [TrainingProgramId] = @TrainingProgramId ");
				parameters.Add(new SqlParameter("@TrainingProgramId",SqlDbType.UniqueIdentifier,16){Value= TrainingProgramId.Value});
			}
			// True if one or more rows were removed.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sbDelete.ToString(), parameters.ToArray(), CommandType.Text) > 0;
		}
		#endregion

		#region 其他方法

		/// <summary>
		/// 按照参数获取符合条件的数据
		/// </summary>
		/// <param name="customerToken">客户端身份辨识号</param>
		/// <param name="PreparedById">被培训者训练ID</param> 
		/// <param name="TrainingProgramId">训练计划表主键ID</param> 
		/// <param name="IsComplete">被培训人员是否完成学习（0：训练未完成 99：训练已完成）</param> 
		/// <param name="Creator">座席工号</param> 
		/// <param name="AddTime">记录新增时间</param> 
		/// <param name="UpdatePerson">最后更新人ID</param> 
		/// <param name="UpdateTime">最后更新时间</param> 
		/// <param name="DelSign">记录删除标记（99：已删除）</param> 
		/// <param name="ViewFormId">详情页面模板ID</param> 
		/// <param name="EditFormId">编辑页面模板ID</param> 
		/// <param name="ExtendData">页面模板XML数据</param> 
		/// <param name="pageInfo">分页对象</param>
		/// <returns>符合条件的数据集合</returns>
		public List<T> Search<T>(string customerToken,Guid? PreparedById , Guid? TrainingProgramId , int? IsComplete , string Creator , DateTime? AddTime , string UpdatePerson , DateTime? UpdateTime , int? DelSign , Guid? ViewFormId , Guid? EditFormId , string ExtendData, PageInfo pageInfo)where T :Model.ImplementProcess.TrainingPreparedBy,new()
		{
			StringBuilder sbSearch = new StringBuilder();
			List<SqlParameter> parameters = new List<SqlParameter>();
			sbSearch.Append("select * FROM tdTraMS_TrainingPreparedBy where 1=1 ");
			if (PreparedById != null) {
				// The base query ends in "where 1=1" so that every optional filter can start with
				// AND. For example, PreparedById=g and IsComplete=99 with all else null gives "...
				// where 1=1 AND [PreparedById] = @PreparedById AND [IsComplete] = @IsComplete"
				// with two parameters.
				sbSearch.Append(" AND [PreparedById] = @PreparedById ");
				SqlParameter sqlParameter = new SqlParameter("@PreparedById",SqlDbType.UniqueIdentifier,16){SqlValue= (Guid)PreparedById};
				parameters.Add(sqlParameter);
			}
			if (TrainingProgramId != null) {
				sbSearch.Append(" AND [TrainingProgramId] = @TrainingProgramId ");
				SqlParameter sqlParameter = new SqlParameter("@TrainingProgramId",SqlDbType.UniqueIdentifier,16){SqlValue= (Guid)TrainingProgramId};
				parameters.Add(sqlParameter);
			}
			if (IsComplete != null) {
				sbSearch.Append(" AND [IsComplete] = @IsComplete ");
				// Compared by equality, so 0 or 99 picks rows in that single state.
				SqlParameter sqlParameter = new SqlParameter("@IsComplete",SqlDbType.Int,4){SqlValue= (int)IsComplete};
				parameters.Add(sqlParameter);
			}
			if (Creator != null) {
				// The value is passed unchanged and no wildcards are added, so the caller must
				// include % for partial matches; without % it matches the whole value, and any _
				// in it still acts as a one-character wildcard.
				sbSearch.Append(" AND [Creator] like @Creator ");
				SqlParameter sqlParameter = new SqlParameter("@Creator",SqlDbType.VarChar,32){SqlValue= Creator};
				parameters.Add(sqlParameter);
			}
			if (AddTime != null) {
				// Exact DateTime equality, so only rows stored with exactly this time match; there
				// is no date-range search here.
				sbSearch.Append(" AND [AddTime] = @AddTime ");
				SqlParameter sqlParameter = new SqlParameter("@AddTime",SqlDbType.DateTime){SqlValue= (DateTime)AddTime};
				parameters.Add(sqlParameter);
			}
			if (UpdatePerson != null) {
				// Same LIKE rule as Creator: wildcards come only from the caller's string.
				sbSearch.Append(" AND [UpdatePerson] like @UpdatePerson ");
				SqlParameter sqlParameter = new SqlParameter("@UpdatePerson",SqlDbType.VarChar,32){SqlValue= UpdatePerson};
				parameters.Add(sqlParameter);
			}
			if (UpdateTime != null) {
				sbSearch.Append(" AND [UpdateTime] = @UpdateTime ");
				SqlParameter sqlParameter = new SqlParameter("@UpdateTime",SqlDbType.DateTime){SqlValue= (DateTime)UpdateTime};
				parameters.Add(sqlParameter);
			}
			if (DelSign != null) {
				// A null DelSign applies no filter, so rows flagged 99 as deleted are returned
				// along with all others unless the caller passes a value.
				sbSearch.Append(" AND [DelSign] = @DelSign ");
				SqlParameter sqlParameter = new SqlParameter("@DelSign",SqlDbType.Int,4){SqlValue= (int)DelSign};
				parameters.Add(sqlParameter);
			}
			if (ViewFormId != null) {
				sbSearch.Append(" AND [ViewFormId] = @ViewFormId ");
				SqlParameter sqlParameter = new SqlParameter("@ViewFormId",SqlDbType.UniqueIdentifier,16){SqlValue= (Guid)ViewFormId};
				parameters.Add(sqlParameter);
			}
			if (EditFormId != null) {
				sbSearch.Append(" AND [EditFormId] = @EditFormId ");
				SqlParameter sqlParameter = new SqlParameter("@EditFormId",SqlDbType.UniqueIdentifier,16){SqlValue= (Guid)EditFormId};
				parameters.Add(sqlParameter);
			}
			if (!string.IsNullOrWhiteSpace(ExtendData)) {
				// SQL Server cannot compare xml values with =, so both sides are cast to
				// NVARCHAR(MAX) and compared as text. Unlike the other string filters, an empty or
				// whitespace-only ExtendData is skipped as if it were null.
				sbSearch.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");
				SqlParameter sqlParameter = new SqlParameter("@ExtendData",SqlDbType.Xml,-1){SqlValue= ExtendData};
				// The same parameter array goes to both the paging call and the query, so the
				// paged SQL that DoPageInfo returns must keep these @names.
				parameters.Add(sqlParameter);
			}

			SqlParameter[] parametersToArray = parameters.ToArray();
			string pageSearch = DBConnection.GetSqlHelper(customerToken).DoPageInfo(sbSearch, parametersToArray, pageInfo);
			System.Data.DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(pageSearch, parametersToArray, CommandType.Text);
			return Model.ImplementProcess.TrainingPreparedBy.DataTableToList<T>(dt);
		}

		#endregion
	}
}
