/*
 * Stores, changes, removes and searches external-teacher cost rows in the table
 * tdTraMS_PlanCost_ExTeacherUse. Every public method first resolves a SQL helper from the caller's
 * customerToken with DBConnection.GetSqlHelper, then runs parameterised text commands through it.
 * Add, Update and AddList share the static insertsql and updatesql strings and the GetModelPara
 * builder, so one parameter set serves both insert and update. Search builds its WHERE clause from
 * whichever filters are supplied, lets the helper wrap it for paging, and maps the returned table
 * to typed models.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;

using TortaVia.NetTrmp.TrainPlan.Model.PlanCost;
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanCost
{
	/// <summary>
	/// 说明：外聘教师费用表
	/// </summary>
	public class ExTeacherUse : IDAL.PlanCost.IExTeacherUse
	{
		public static readonly string insertsql = "insert into [tdTraMS_PlanCost_ExTeacherUse]([Id],[Year],[ProjType],[ProjId],[TeacherId],[TeacherName],[CompanyId],[TrainTimeB],[TrainTimeE],[ClassHour],[ClassCost],[PayType],[IsCopy],[AuditState],[Remark],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime]) values (@Id,@Year,@ProjType,@ProjId,@TeacherId,@TeacherName,@CompanyId,@TrainTimeB,@TrainTimeE,@ClassHour,@ClassCost,@PayType,@IsCopy,@AuditState,@Remark,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime)";

		public static readonly string updatesql = "update [tdTraMS_PlanCost_ExTeacherUse] set [Year]=@Year,[ProjType]=@ProjType,[ProjId]=@ProjId,[TeacherId]=@TeacherId,[TeacherName]=@TeacherName,[CompanyId]=@CompanyId,[TrainTimeB]=@TrainTimeB,[TrainTimeE]=@TrainTimeE,[ClassHour]=@ClassHour,[ClassCost]=@ClassCost,[PayType]=@PayType,[IsCopy]=@IsCopy,[AuditState]=@AuditState,[Remark]=@Remark,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime WHERE [Id]=@Id";

		#region  BasicMethod
		#region 构造SqlParameter
		/// <summary>
		/// 构造SqlParameter,此方法提供给model序列化对象分解复用使用，其他地方不要调用
		/// </summary>
		/// <param name="model">对象</param>
		/// <returns>SqlParameter[]</returns>
		public static SqlParameter[] GetModelPara(Model.PlanCost.ExTeacherUse model)
		{
			// For optional fields, the (object) cast boxes a null value to null, so ?? turns it
			// into DBNull.Value and the column is written as SQL NULL. Fields without ?? are
			// passed as they stand.
			SqlParameter[] parameters = {						
				new SqlParameter("@Id", SqlDbType.UniqueIdentifier)
				{
					SqlValue = model.Id
				},
				new SqlParameter("@Year", SqlDbType.Int)
				{
					SqlValue = model.Year
				},
				new SqlParameter("@ProjType", SqlDbType.Int)
				{
					SqlValue = model.ProjType
				},
				new SqlParameter("@ProjId", SqlDbType.UniqueIdentifier)
				{
					SqlValue = model.ProjId
				},
				new SqlParameter("@TeacherId", SqlDbType.UniqueIdentifier)
				{
					SqlValue = model.TeacherId
				},
				new SqlParameter("@TeacherName", SqlDbType.NVarChar)
				{
					SqlValue = model.TeacherName
				},
				new SqlParameter("@CompanyId", SqlDbType.NVarChar)
				{
					SqlValue = model.CompanyId
				},
				new SqlParameter("@TrainTimeB", SqlDbType.DateTime)
				{
					SqlValue = (object)model.TrainTimeB ?? DBNull.Value
				},
				new SqlParameter("@TrainTimeE", SqlDbType.DateTime)
				{
					SqlValue = (object)model.TrainTimeE ?? DBNull.Value
				},
				new SqlParameter("@ClassHour", SqlDbType.Decimal)
				{
					SqlValue = (object)model.ClassHour ?? DBNull.Value
				},
				new SqlParameter("@ClassCost", SqlDbType.Decimal)
				{
					SqlValue = (object)model.ClassCost ?? DBNull.Value
				},
				new SqlParameter("@PayType", SqlDbType.Int)
				{
					SqlValue = (object)model.PayType ?? DBNull.Value
				},
				new SqlParameter("@IsCopy", SqlDbType.Int)
				{
					SqlValue = model.IsCopy
				},
				new SqlParameter("@AuditState", SqlDbType.Int)
				{
					SqlValue = model.AuditState
				},
				new SqlParameter("@Remark", SqlDbType.NVarChar)
				{
					SqlValue = (object)model.Remark ?? DBNull.Value
				},
				new SqlParameter("@DeleteSign", SqlDbType.Int)
				{
					SqlValue = model.DeleteSign
				},
				new SqlParameter("@Creator", SqlDbType.VarChar)
				{
					SqlValue = model.Creator
				},
				new SqlParameter("@CreateTime", SqlDbType.DateTime)
				{
					SqlValue = model.CreateTime
				},
				new SqlParameter("@UpdateUser", SqlDbType.VarChar)
				{
					SqlValue = (object)model.UpdateUser ?? DBNull.Value
				},
				new SqlParameter("@UpdateTime", SqlDbType.DateTime)
				{
					SqlValue = (object)model.UpdateTime ?? DBNull.Value
				}
};
			// A new array is built on each call, so the same parameters are never attached to two
			// commands; AddList depends on this.
			return parameters;
		}
		#endregion

		#region Add
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Add(string customerToken, Model.PlanCost.ExTeacherUse model)
		{
            // Returns true when the insert affected at least one row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
		}
		#endregion

		#region Update
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(string customerToken, Model.PlanCost.ExTeacherUse model)
		{
			// Returns false when no row has the model's Id, because zero rows are affected.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
		}
		#endregion

		#region Delete
		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(string customerToken,Guid Id)
		{
			StringBuilder strSql = new StringBuilder();
			// This is a physical DELETE of the row; it does not set the DeleteSign column.
			strSql.Append("DELETE FROM [tdTraMS_PlanCost_ExTeacherUse] WHERE ");
			strSql.Append(" [Id]=@Id ");
			SqlParameter[] parameters = {
				new SqlParameter("@Id", SqlDbType.UniqueIdentifier)
				{
					SqlValue = Id
				}
};
            // True when a row with that Id existed and was removed; an unknown Id gives false.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters, CommandType.Text) > 0;
		}
		#endregion

		#region 查询数据
		/// <summary>
		/// 查询泛型列表数据
		/// </summary>
		/// <typeparam name="T">泛型类型</typeparam>
		/// <param name="Id">主键</param>
        /// <param name="Year">预算年度</param>
        /// <param name="ProjType">所属立项类型</param>
        /// <param name="ProjId">所属立项主键</param>
        /// <param name="TeacherId">教师ID</param>
        /// <param name="TeacherName">教师姓名（前台展示使用）</param>
        /// <param name="CompanyId">教师所在单位ID（前台展示使用）</param>
        /// <param name="TrainTimeB">培训开始日期</param>
        /// <param name="TrainTimeE">培训结束日期</param>
        /// <param name="ClassHour">课时费</param>
        /// <param name="ClassCost">课时标准</param>
        /// <param name="PayType">讲课类型</param>
        /// <param name="IsCopy">是否复制前一年数据</param>
        /// <param name="AuditState">审核状态</param>
        /// <param name="Remark">备注</param>
        /// <param name="DeleteSign">删除标记</param>
        /// <param name="Creator">创建人</param>
        /// <param name="CreateTime">创建时间</param>
        /// <param name="UpdateUser">修改人</param>
        /// <param name="UpdateTime">修改时间</param>
		/// <returns>T</returns>
		public List<T> Search<T>(string customerToken, Guid? Id, int? Year, int? ProjType, Guid? ProjId, Guid? TeacherId, string TeacherName, string CompanyId, DateTime? TrainTimeB, DateTime? TrainTimeE, decimal? ClassHour, decimal? ClassCost, int? PayType, int? IsCopy, int? AuditState, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : Model.PlanCost.ExTeacherUse, new() 	 
		{
			// Each argument left null, whether a nullable value or a string, adds no filter for
			// its column; with every filter null, the query selects the whole table, paged by
			// pageInfo.
			StringBuilder strSql = new StringBuilder();
			List<SqlParameter> listParam = new List<SqlParameter>();
			// The constant 1=1 lets every optional filter below start with AND, without tracking
			// which condition comes first.
			strSql.Append("SELECT * FROM [tdTraMS_PlanCost_ExTeacherUse] WHERE 1=1 ");
			if (Id.HasValue)
			{
				// Each block appends its condition and adds the matching parameter together, so
				// the SQL text and the parameter list always stay in step.
				strSql.Append(" AND [Id] = @Id ");
				SqlParameter paramId = new SqlParameter("@Id", SqlDbType.UniqueIdentifier, 16)
				{
					SqlValue = Id.Value
				};
				listParam.Add(paramId);
			}
			if (Year.HasValue)
			{
				strSql.Append(" AND [Year] = @Year ");
				SqlParameter paramYear = new SqlParameter("@Year", SqlDbType.Int, 4)
				{
					SqlValue = Year.Value
				};
				listParam.Add(paramYear);
			}
			if (ProjType.HasValue)
			{
				strSql.Append(" AND [ProjType] = @ProjType ");
				SqlParameter paramProjType = new SqlParameter("@ProjType", SqlDbType.Int, 4)
				{
					SqlValue = ProjType.Value
				};
				listParam.Add(paramProjType);
			}
			if (ProjId.HasValue)
			{
				strSql.Append(" AND [ProjId] = @ProjId ");
				SqlParameter paramProjId = new SqlParameter("@ProjId", SqlDbType.UniqueIdentifier, 16)
				{
					SqlValue = ProjId.Value
				};
				listParam.Add(paramProjId);
			}
			if (TeacherId.HasValue)
			{
				strSql.Append(" AND [TeacherId] = @TeacherId ");
				SqlParameter paramTeacherId = new SqlParameter("@TeacherId", SqlDbType.UniqueIdentifier, 16)
				{
					SqlValue = TeacherId.Value
				};
				listParam.Add(paramTeacherId);
			}
			if (TeacherName != null)
			{
				// String filters use LIKE with the value passed unchanged, so no wildcards are
				// added here; for example, "ab" matches only "ab", while the caller must pass
				// "ab%" to match values that start with it.
				strSql.Append(" AND [TeacherName] like @TeacherName ");
				SqlParameter paramTeacherName = new SqlParameter("@TeacherName", SqlDbType.NVarChar, 32)
				{
					SqlValue = TeacherName
				};
				listParam.Add(paramTeacherName);
			}
			if (CompanyId != null)
			{
				strSql.Append(" AND [CompanyId] like @CompanyId ");
				SqlParameter paramCompanyId = new SqlParameter("@CompanyId", SqlDbType.NVarChar, 56)
				{
					SqlValue = CompanyId
				};
				listParam.Add(paramCompanyId);
			}
			if (TrainTimeB.HasValue)
			{
				// Uses exact equality, so the time part must match too; a date at midnight finds
				// only rows stored at exactly midnight.
				strSql.Append(" AND [TrainTimeB] = @TrainTimeB ");
				SqlParameter paramTrainTimeB = new SqlParameter("@TrainTimeB", SqlDbType.DateTime)
				{
					SqlValue = TrainTimeB.Value
				};
				listParam.Add(paramTrainTimeB);
			}
			if (TrainTimeE.HasValue)
			{
				strSql.Append(" AND [TrainTimeE] = @TrainTimeE ");
				SqlParameter paramTrainTimeE = new SqlParameter("@TrainTimeE", SqlDbType.DateTime)
				{
					SqlValue = TrainTimeE.Value
				};
				listParam.Add(paramTrainTimeE);
			}
			if (ClassHour.HasValue)
			{
				// Decimal filters are also exact equality, so a value must match the stored
				// decimal exactly to return a row.
				strSql.Append(" AND [ClassHour] = @ClassHour ");
				SqlParameter paramClassHour = new SqlParameter("@ClassHour", SqlDbType.Decimal, 5)
				{
					SqlValue = ClassHour.Value
				};
				listParam.Add(paramClassHour);
			}
			if (ClassCost.HasValue)
			{
				strSql.Append(" AND [ClassCost] = @ClassCost ");
				SqlParameter paramClassCost = new SqlParameter("@ClassCost", SqlDbType.Decimal, 5)
				{
					SqlValue = ClassCost.Value
				};
				listParam.Add(paramClassCost);
			}
			if (PayType.HasValue)
			{
				strSql.Append(" AND [PayType] = @PayType ");
				SqlParameter paramPayType = new SqlParameter("@PayType", SqlDbType.Int, 4)
				{
					SqlValue = PayType.Value
				};
				listParam.Add(paramPayType);
			}
			if (IsCopy.HasValue)
			{
				strSql.Append(" AND [IsCopy] = @IsCopy ");
				SqlParameter paramIsCopy = new SqlParameter("@IsCopy", SqlDbType.Int, 4)
				{
					SqlValue = IsCopy.Value
				};
				listParam.Add(paramIsCopy);
			}
			if (AuditState.HasValue)
			{
				strSql.Append(" AND [AuditState] = @AuditState ");
				SqlParameter paramAuditState = new SqlParameter("@AuditState", SqlDbType.Int, 4)
				{
					SqlValue = AuditState.Value
				};
				listParam.Add(paramAuditState);
			}
			if (Remark != null)
			{
				strSql.Append(" AND [Remark] like @Remark ");
				SqlParameter paramRemark = new SqlParameter("@Remark", SqlDbType.NVarChar, 128)
				{
					SqlValue = Remark
				};
				listParam.Add(paramRemark);
			}
			if (DeleteSign.HasValue)
			{
				strSql.Append(" AND [DeleteSign] = @DeleteSign ");
				SqlParameter paramDeleteSign = new SqlParameter("@DeleteSign", SqlDbType.Int, 4)
				{
					SqlValue = DeleteSign.Value
				};
				listParam.Add(paramDeleteSign);
			}
			if (Creator != null)
			{
				strSql.Append(" AND [Creator] like @Creator ");
				SqlParameter paramCreator = new SqlParameter("@Creator", SqlDbType.VarChar, 32)
				{
					SqlValue = Creator
				};
				listParam.Add(paramCreator);
			}
			if (CreateTime.HasValue)
			{
				strSql.Append(" AND [CreateTime] = @CreateTime ");
				SqlParameter paramCreateTime = new SqlParameter("@CreateTime", SqlDbType.DateTime)
				{
					SqlValue = CreateTime.Value
				};
				listParam.Add(paramCreateTime);
			}
			if (UpdateUser != null)
			{
				strSql.Append(" AND [UpdateUser] like @UpdateUser ");
				SqlParameter paramUpdateUser = new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32)
				{
					SqlValue = UpdateUser
				};
				listParam.Add(paramUpdateUser);
			}
			if (UpdateTime.HasValue)
			{
				strSql.Append(" AND [UpdateTime] = @UpdateTime ");
				SqlParameter paramUpdateTime = new SqlParameter("@UpdateTime", SqlDbType.DateTime)
				{
					SqlValue = UpdateTime.Value
				};
				listParam.Add(paramUpdateTime);
			}

			// The same array goes to both DoPageInfo and the execution call, so the paged text it
			// returns must keep referring to these parameter names.
			SqlParameter[] param = listParam.ToArray();

			// DoPageInfo receives the built WHERE query and pageInfo and returns the command text
			// that is actually run.
			string commandText = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, param, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(commandText, param, CommandType.Text);
			// Converts each returned row into a T through the model's DataTableToList.
			return Model.PlanCost.ExTeacherUse.DataTableToList<T>(dt);
		}
		#endregion

		#region 批量插入量表数据
		/// <summary>
		/// 批量插入量表数据（事务）
		/// </summary>
		/// <param name="customerToken"></param>
		/// <param name="exTeacherUses"></param>
		/// <returns></returns>
		public bool AddList(string customerToken, List<Model.PlanCost.ExTeacherUse> exTeacherUses)
		{
			// These two lists are parallel: the SQL string at each index runs with the parameter
			// array at the same index.
			List<string> list = new List<string>();
			List<SqlParameter[]> listPars = new List<SqlParameter[]>();
			foreach (Model.PlanCost.ExTeacherUse item in exTeacherUses)
			{
				list.Add(insertsql);
				// GetModelPara is called once per item, so each statement gets its own fresh
				// parameter objects; an ADO.NET parameter can belong to only one command's
				// collection at a time.
				listPars.Add(GetModelPara(item));
			}
			// The helper's bool result is returned as is. An empty input list passes two empty
			// lists, and the outcome for that case is decided by the helper.
			return DBConnection.GetSqlHelper(customerToken).ExeMulitSqlWithTrans(list, listPars);
		}
		#endregion
		#endregion  BasicMethod
	}
}
