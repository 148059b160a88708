/*
 * Stores, updates, deletes and queries rows of tdTraMS_Summary_TypeTeacher by running SQL text on
 * a helper fetched from DBConnection.GetSqlHelper for the given customerToken. Add and Update both
 * bind the eleven parameters from GetModelPara, since their statements use the same placeholders.
 * Delete works on PlanTypeId rather than on TypeTeacherId, which is what Update matches on. Search
 * builds a filtered, paged SELECT and converts the resulting DataTable to a typed list. No
 * instance state is kept, and each call does its own helper lookup.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainingSummary;
using TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Utility.DataBase;
using TortaVia.Logger;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainingSummary
{
    /// <summary>
    /// 计划类型教员视图
    /// </summary>
    /// <remarks>
    /// 详细信息,请查阅<see cref="TypeTeacher">计划类型教员视图</see>类.
    /// </remarks>
    public class TypeTeacher:ITypeTeacher
    {
		
		/// <summary>
		/// 保存 計劃類型ID 的新增Sql.
		/// </summary>
        #region
        public static readonly string insertsql = "insert into [tdTraMS_Summary_TypeTeacher]([TypeTeacherId],[PlanTypeId],[TeacherId],[TeacherName],[OrderNum],[YearInfo],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign]) values (@TypeTeacherId,@PlanTypeId,@TeacherId,@TeacherName,@OrderNum,@YearInfo,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign)";
		#endregion
        /// <summary>
        /// 保存 計劃類型ID 的更新Sql.
        /// </summary>
        #region
        public static readonly string updatesql = "update [tdTraMS_Summary_TypeTeacher] set [PlanTypeId]=@PlanTypeId,[TeacherId]=@TeacherId,[TeacherName]=@TeacherName,[OrderNum]=@OrderNum,[YearInfo]=@YearInfo,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign WHERE [TypeTeacherId]=@TypeTeacherId";
        #endregion
		
		/// <summary>
		/// 生成 計劃類型教員視图 用的  <see cref="System.Data.SqlClient.SqlParameter">SqlParameter</see>参数数组
		/// </summary>
		/// <param name="model">实例化了的 <see cref="TypeTeacher">计划类型教员视图</see> 类.</param>
		/// <returns><see cref="SqlParameter">SqlParameter</see>[] 类型的参数数组</returns>
		public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.TypeTeacher model)
        {
            // Unlike the assessment table's parameters, these carry no Size, so for NVarChar
            // SqlClient takes the length from the value itself and sends Unicode text. Only
            // UpdatePerson and UpdateTime are mapped to DBNull when null. TeacherId, TeacherName
            // and Creator are assigned directly, so Add and Update expect them to be set.
            SqlParameter[] parameters ={
                new SqlParameter("@TypeTeacherId",SqlDbType.UniqueIdentifier){SqlValue=model.TypeTeacherId},			    
				new SqlParameter("@PlanTypeId",SqlDbType.UniqueIdentifier){SqlValue=model.PlanTypeId},			    
				new SqlParameter("@TeacherId",SqlDbType.NVarChar){SqlValue=model.TeacherId},			    
				new SqlParameter("@TeacherName",SqlDbType.NVarChar){SqlValue=model.TeacherName},			    
				new SqlParameter("@OrderNum",SqlDbType.Int){SqlValue=model.OrderNum},			    
				new SqlParameter("@YearInfo",SqlDbType.Int){SqlValue=model.YearInfo},			    
				new SqlParameter("@Creator",SqlDbType.NVarChar){SqlValue=model.Creator},			    
				new SqlParameter("@AddTime",SqlDbType.DateTime){SqlValue=model.AddTime},			    
				new SqlParameter("@UpdatePerson",SqlDbType.NVarChar){SqlValue=(object)model.UpdatePerson??DBNull.Value},			 
				new SqlParameter("@UpdateTime",SqlDbType.DateTime){SqlValue=(object)model.UpdateTime??DBNull.Value},			 
				new SqlParameter("@DelSign",SqlDbType.Int){SqlValue=model.DelSign},			    
            };
            return parameters;
        }
		
		/// <summary>
		/// 新增一个 計劃類型教員視图 类实例
		/// </summary>
		/// <remarks>
		/// 新增的 <see cref="TypeTeacher">计划类型教员视图</see> 类实例详情请查阅 <see cref="TypeTeacher">计划类型教员视图</see> .
		/// </remarks>
        /// <param name="customerToken">私有云标识</param>
		/// <param name="model">已实例化了待新增数据的 <see cref="TypeTeacher">计划类型教员视图</see> 类</param>
		/// <returns>新增操作的结果</returns>
		public  bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.TypeTeacher model)
		{
	        // Inserts one row from the model, keys included, and returns true when the helper
	        // reports at least one affected row.
	        return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;   
		}
		
		/// <summary>
		/// 更新一个 計劃類型教員視图 类实例
		/// </summary>
		/// <remarks> 
		/// 更新 <see cref="TypeTeacher">计划类型教员视图</see>  类实例的详情请查阅 <see cref="TypeTeacher">计划类型教员视图</see> .
		/// </remarks>
        /// <param name="customerToken">私有云标识</param>
		/// <param name="model">已实例化了待更新数据的 <see cref="TypeTeacher">计划类型教员视图</see> 类</param>
		/// <returns>更新操作的结果</returns>
		public  bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.TypeTeacher model)
		{
	        // The WHERE clause matches on TypeTeacherId, so only that one row is overwritten with
	        // this model's values, including PlanTypeId and the teacher fields. The result is true
	        // when the row changed, and false when no row has that TypeTeacherId.
	        return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;   
		}
        
        /// <summary>
        /// 删除一个 計劃類型教員視图 类实例。
        /// </summary>
        /// <param name="customerToken">私有云标识</param>
        /// <param name="PlanTypeId">主键.</param>
        /// <remarks>
        /// 删除的计划类型教员视图信息包括 <see cref="System.Guid">System.Guid</see> , 具体删除的内容请查阅 <see cref="TypeTeacher">计划类型教员视图</see> 类.
        /// </remarks>
        /// <returns>删除操作是否成功</returns>
        public bool Delete(string customerToken,System.Guid PlanTypeId)
        {
            var sqlBuilder = new StringBuilder();
            // The filter is PlanTypeId, not TypeTeacherId, so every row with that plan type is
            // removed in one statement. This is a physical DELETE, and DelSign is left untouched.
            sqlBuilder.Append("DELETE FROM [tdTraMS_Summary_TypeTeacher] WHERE  [PlanTypeId]=@PlanTypeId ");
            var parameter = new SqlParameter[]{
				new SqlParameter("@PlanTypeId",SqlDbType.UniqueIdentifier){SqlValue=PlanTypeId}
			};

			// True when at least one row was removed. A plan type with three rows loses all three
			// and still returns just true.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sqlBuilder.ToString(), parameter, CommandType.Text) > 0;
		}
		
		/// <summary>
		/// 获取 計劃類型教員視圖 数据,以列表方式呈现
		/// </summary>
		/// <remarks>
		/// 返回类型请查阅 <see cref="System.Collections.Generic.List{TModel}">List</see> &lt;<see cref="TypeTeacher">计划类型教员视图</see>> 类.
		/// </remarks>
        /// <param name="customerToken">私有云标识</param>
		/// <param name="TypeTeacherId">类型教員主鍵.</param>
		/// <param name="PlanTypeId">計划类型Id.</param>
		/// <param name="TeacherId">教员Id.</param>
		/// <param name="TeacherName">教员姓名.</param>
		/// <param name="OrderNum">排序.</param>
		/// <param name="YearInfo">年份.</param>
		/// <param name="Creator">登记人.</param>
		/// <param name="AddTime">登记时间.</param>
		/// <param name="UpdatePerson">维护人.</param>
		/// <param name="UpdateTime">维护时间.</param>
		/// <param name="DelSign">是否已删除.</param>
		/// <param name="pageInfo"><see cref="PageInfo">分页</see>.</param>
		/// <returns>数据查询的结果集合</returns>
        public List<T> Search<T>(string customerToken,System.Guid? TypeTeacherId,System.Guid? PlanTypeId,string TeacherId,string TeacherName,int? OrderNum,int? YearInfo,string Creator,System.DateTime? AddTime,string UpdatePerson,System.DateTime? UpdateTime,int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.TypeTeacher, new()
		{
            var sqlBuilder = new StringBuilder();
			var parameterList = new List<SqlParameter>();
            
            // WHERE 1=1 lets each present filter be appended with AND. When every argument is null
            // the whole table is selected, limited only by paging.
            sqlBuilder.Append("SELECT * FROM [tdTraMS_Summary_TypeTeacher] WHERE 1=1 ");
            
            // Each nullable argument adds one clause and one parameter only when it has a value.
            // For example, PlanTypeId plus YearInfo gives AND [PlanTypeId] = @PlanTypeId AND
            // [YearInfo] = @YearInfo and a two-element parameter array.
            if (TypeTeacherId != null) 
            {
                 sqlBuilder.Append(" AND [TypeTeacherId] = @TypeTeacherId ");
                 var parameter = new SqlParameter("@TypeTeacherId", SqlDbType.UniqueIdentifier, 16) { SqlValue = TypeTeacherId.Value };
                 parameterList.Add(parameter);
            }
            if (PlanTypeId != null) 
            {
                 sqlBuilder.Append(" AND [PlanTypeId] = @PlanTypeId ");
                 var parameter = new SqlParameter("@PlanTypeId", SqlDbType.UniqueIdentifier, 16) { SqlValue = PlanTypeId.Value };
                 parameterList.Add(parameter);
            }
            if (TeacherId != null) 
            {
                 // TeacherId is a string here and is also compared with LIKE, so an id containing
                 // % or _ acts as a pattern.
                 sqlBuilder.Append(" AND [TeacherId] like @TeacherId ");
                 // Search parameters do have sizes: 128 characters for the teacher fields and 64
                 // for Creator and UpdatePerson. A longer filter string is cut to that length when
                 // it is sent.
                 var parameter = new SqlParameter("@TeacherId", SqlDbType.NVarChar, 128) { SqlValue = TeacherId };
                 parameterList.Add(parameter);
            }
            if (TeacherName != null) 
            {
                 // Text filters use LIKE on the value as passed, with no wildcards added. "Wang%"
                 // finds names starting with Wang, and "Wang" finds only an exact Wang. Rows whose
                 // column is NULL never match a LIKE filter.
                 sqlBuilder.Append(" AND [TeacherName] like @TeacherName ");
                 var parameter = new SqlParameter("@TeacherName", SqlDbType.NVarChar, 128) { SqlValue = TeacherName };
                 parameterList.Add(parameter);
            }
            if (OrderNum != null) 
            {
                 sqlBuilder.Append(" AND [OrderNum] = @OrderNum ");
                 var parameter = new SqlParameter("@OrderNum", SqlDbType.Int, 4) { SqlValue = OrderNum.Value };
                 parameterList.Add(parameter);
            }
            if (YearInfo != null) 
            {
                 sqlBuilder.Append(" AND [YearInfo] = @YearInfo ");
                 var parameter = new SqlParameter("@YearInfo", SqlDbType.Int, 4) { SqlValue = YearInfo.Value };
                 parameterList.Add(parameter);
            }
            if (Creator != null) 
            {
                 sqlBuilder.Append(" AND [Creator] like @Creator ");
                 var parameter = new SqlParameter("@Creator", SqlDbType.NVarChar, 64) { SqlValue = Creator };
                 parameterList.Add(parameter);
            }
            if (AddTime != null) 
            {
                 // AddTime and UpdateTime use =, so they match only rows stored at that exact
                 // DateTime. An argument with only a date part matches rows stored at midnight.
                 sqlBuilder.Append(" AND [AddTime] = @AddTime ");
                 var parameter = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value };
                 parameterList.Add(parameter);
            }
            if (UpdatePerson != null) 
            {
                 sqlBuilder.Append(" AND [UpdatePerson] like @UpdatePerson ");
                 var parameter = new SqlParameter("@UpdatePerson", SqlDbType.NVarChar, 64) { SqlValue = UpdatePerson };
                 parameterList.Add(parameter);
            }
            if (UpdateTime != null) 
            {
                 sqlBuilder.Append(" AND [UpdateTime] = @UpdateTime ");
                 var parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                 parameterList.Add(parameter);
            }
            if (DelSign != null) 
            {
                 // Rows are not excluded by DelSign by default, so rows with any DelSign value
                 // come back unless the caller passes one.
                 sqlBuilder.Append(" AND [DelSign] = @DelSign ");
                 var parameter = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign.Value };
                 parameterList.Add(parameter);
            }
            
            // One array serves both helper calls, so the SQL returned by DoPageInfo runs with the
            // filter values bound by name.
            var parameters = parameterList.ToArray();
            // DoPageInfo must see the finished builder, because clauses appended after it would
            // not reach the returned SQL string.
            var sql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(sqlBuilder, parameters, pageInfo);
			var ds = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameters, CommandType.Text);
			
            // The TypeTeacher model's static DataTableToList does the conversion to List<T>.
            return TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.TypeTeacher.DataTableToList<T>(ds);
		}
		
	}
	
}
