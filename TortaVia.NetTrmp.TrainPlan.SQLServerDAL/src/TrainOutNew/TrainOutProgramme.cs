/*
 * Data access for training programme records in tdTraMS_TrainOutProgramme, with each call opening
 * a connection chosen by the customer token. Add and Update share the two SQL strings and
 * GetModelPara, so the parameter names in both statements must match the names that method builds.
 * Delete only flags a row. Search and GetPlanData both add an AND clause and a matching parameter
 * for each supplied filter, then pass the text to SqlHelper_Extend.DoPageInfo with the page
 * settings. SaveUserCostData replaces a programme's people and cost rows with a single
 * multi-statement call.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainPlanNew;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using TrainOutProgrammeInfo = TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutProgramme;
using TrainOuUserInfoModel = TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOuUserInfo;
using TrainOutCostNewModel = TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutCostNew;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainOutNew
{
	public class TrainOutProgramme : ITrainOutProgramme
	{
		/// <summary>
		/// Column order here has no effect on binding, because values are matched to the @ names
		/// that GetModelPara produces.
		/// </summary>
		public readonly static string insertsql = "insert into [tdTraMS_TrainOutProgramme]([ProgrammeId],[PlanDetailId],[Company],[PlanTime],[PeopleCount],[Place],[Content],[CostBudgeting],[AuditState],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign],[ViewFormId],[EditFormId],[ExtendData]) values (@ProgrammeId,@PlanDetailId,@Company,@PlanTime,@PeopleCount,@Place,@Content,@CostBudgeting,@AuditState,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign,@ViewFormId,@EditFormId,@ExtendData)";
		/// <summary>
		/// Every column except the key is overwritten, including Creator and AddTime, so the caller
		/// must pass back the stored values for fields it does not mean to change.
		/// </summary>
		public readonly static string updatesql = "update [tdTraMS_TrainOutProgramme] set [PlanDetailId]=@PlanDetailId,[Company]=@Company,[PlanTime]=@PlanTime,[PeopleCount]=@PeopleCount,[Place]=@Place,[Content]=@Content,[CostBudgeting]=@CostBudgeting,[AuditState]=@AuditState,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData WHERE [ProgrammeId]=@ProgrammeId";
		/// <summary>
		/// Nullable model fields become DBNull.Value when they are empty, because a SqlParameter
		/// with a null value is not sent as SQL NULL. Non-nullable fields such as CostBudgeting,
		/// AuditState, DelSign and the form ids are passed through as they are.
		/// </summary>
		public static SqlParameter[] GetModelPara(TrainOutProgrammeInfo model)
		{
			SqlParameter[] parameters = {
				new SqlParameter("@ProgrammeId", SqlDbType.UniqueIdentifier){SqlValue=model.ProgrammeId},
				new SqlParameter("@PlanDetailId", SqlDbType.UniqueIdentifier){SqlValue=model.PlanDetailId},
				new SqlParameter("@Company", SqlDbType.VarChar){SqlValue=model.Company??(object)DBNull.Value},
				new SqlParameter("@PlanTime", SqlDbType.VarChar){SqlValue=model.PlanTime ?? (object)DBNull.Value},
				new SqlParameter("@PeopleCount", SqlDbType.Int){SqlValue=model.PeopleCount.HasValue?model.PeopleCount:(object)DBNull.Value},
				new SqlParameter("@Place", SqlDbType.VarChar){SqlValue=model.Place??(object)DBNull.Value},
				new SqlParameter("@Content", SqlDbType.VarChar){SqlValue=model.Content?? (object)DBNull.Value},
				new SqlParameter("@CostBudgeting", SqlDbType.Decimal){SqlValue=model.CostBudgeting},
				new SqlParameter("@AuditState", SqlDbType.Int){SqlValue=model.AuditState},
				new SqlParameter("@Creator", SqlDbType.VarChar){SqlValue=model.Creator},
				new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue=model.AddTime},
				new SqlParameter("@UpdatePerson", SqlDbType.VarChar){SqlValue=model.UpdatePerson??(object)DBNull.Value},
				new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue=model.UpdateTime.HasValue?model.UpdateTime:(object)DBNull.Value},
				new SqlParameter("@DelSign", SqlDbType.Int){SqlValue=model.DelSign},
				new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier){SqlValue=model.ViewFormId},
				new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier){SqlValue=model.EditFormId},
				new SqlParameter("@ExtendData", SqlDbType.VarChar){SqlValue=model.ExtendData??(object)DBNull.Value}
			};
			return parameters;
		}
		/// <summary>
		/// 添加一条培训方案信息
		/// </summary>
		/// <param name="model">培训方案信息</param>
		public bool Add(string customerToken, TrainOutProgrammeInfo model)
		{
			// The array from GetModelPara is typed as IList here and passed straight to
			// ExecuteNonQuery.
			IList<SqlParameter> paras = GetModelPara(model);
			var conn = DBConnection.GetSqlHelper(customerToken); //级联集团的连接器替换
			// The method returns true only when at least one row was inserted.
			return conn.ExecuteNonQuery(insertsql, paras) > 0;
		}
		/// <summary>
		/// 更新一条培训方案信息
		/// </summary>
		/// <param name="model">培训方案信息</param>	
		public bool Update(string customerToken,TrainOutProgrammeInfo model)
		{
			IList<SqlParameter> paras = GetModelPara(model);
			var conn = DBConnection.GetSqlHelper(customerToken); //级联集团的连接器替换
			// The method returns false when no row has the given ProgrammeId, because no row is
			// affected.
			return conn.ExecuteNonQuery(updatesql, paras) > 0;
		}

        /// <summary>
        /// 删除一条培训方案信息
        /// </summary>
        /// <param name="ProgrammeId">id</param>
        public bool Delete(string customerToken, Guid ProgrammeId)
        {
            // This is a soft delete: the row stays in the table with DelSign set to 1. Search
            // returns it unless the caller filters on DelSign.
            string sqlStr = "update  [tdTraMS_TrainOutProgramme]  set DelSign=1 WHERE  [ProgrammeId]=@ProgrammeId ";         
            SqlParameter[] parameters = new SqlParameter[]{
				     new SqlParameter("@ProgrammeId",SqlDbType.UniqueIdentifier){SqlValue=ProgrammeId	}
			     };
            StringBuilder strSql = new StringBuilder();
            strSql.Append(sqlStr);            
            var conn = DBConnection.GetSqlHelper(customerToken); //级联集团的连接器替换
            // The method returns true when a row with that id existed, even if it was already
            // flagged as deleted.
            return conn.ExecuteNonQuery(strSql.ToString(), parameters) > 0;
        }
		/// <summary>
		/// 分页查询
		/// </summary>
		public List<T> Search<T>(string customerToken, Guid? ProgrammeId, Guid? PlanDetailId, string Company, string PlanTime, int? PeopleCount, string Place, string Content, decimal? CostBudgeting, int? AuditState, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, PageInfo pageInfo) where T : TrainOutProgrammeInfo, new()
		{
			// The builder begins as the full SELECT, and each supplied filter adds to it. It is
			// then handed to DoPageInfo, which produces the final paged SQL.
			StringBuilder strWhere = new StringBuilder();
			List<SqlParameter> searchparas = new List<SqlParameter>() { };
			// The 1=1 term lets every optional filter below start with AND, whichever filters are
			// present.
			strWhere.Append("SELECT * FROM [tdTraMS_TrainOutProgramme] WHERE 1=1 ");
			// Only this filter also ignores Guid.Empty. The other Guid filters apply any non-null
			// value, including an empty Guid.
			if (ProgrammeId != null && ProgrammeId != Guid.Empty)
			{
				strWhere.Append(" AND [ProgrammeId] = @ProgrammeId ");
				SqlParameter para = new SqlParameter("@ProgrammeId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ProgrammeId.Value };
				searchparas.Add(para);
			}
			if (PlanDetailId != null)
			{
				strWhere.Append(" AND [PlanDetailId] = @PlanDetailId ");
				SqlParameter para = new SqlParameter("@PlanDetailId", SqlDbType.UniqueIdentifier, 16) { SqlValue = PlanDetailId.Value };
				searchparas.Add(para);
			}
			if (Company != null)
			{
				// The value is used as given, so the caller must add % wildcards for a partial
				// match. An empty string is not null, so it is still applied and matches only
				// empty values.
				strWhere.Append(" AND [Company] like @Company ");
				SqlParameter para = new SqlParameter("@Company", SqlDbType.VarChar, 126) { SqlValue =Company };
				searchparas.Add(para);
			}
			if (PlanTime != null)
			{
				strWhere.Append(" AND [PlanTime] like @PlanTime ");
				// The value is wrapped in wildcards around the 月 suffix. For example, PlanTime "3"
				// becomes "%3月%" and matches any PlanTime text containing "3月".
				SqlParameter para = new SqlParameter("@PlanTime", SqlDbType.VarChar, 126) { SqlValue = "%"+ PlanTime + "月%" };
				searchparas.Add(para);
			}
			if (PeopleCount != null)
			{
				strWhere.Append(" AND [PeopleCount] = @PeopleCount ");
				SqlParameter para = new SqlParameter("@PeopleCount", SqlDbType.Int, 4) { SqlValue = PeopleCount.Value };
				searchparas.Add(para);
			}
			if (Place != null)
			{
				strWhere.Append(" AND [Place] like @Place ");
				SqlParameter para = new SqlParameter("@Place", SqlDbType.VarChar, 256) { SqlValue = Place };
				searchparas.Add(para);
			}
			if (Content != null)
			{
				strWhere.Append(" AND [Content] like @Content ");
				SqlParameter para = new SqlParameter("@Content", SqlDbType.VarChar, 256) { SqlValue = Content };
				searchparas.Add(para);
			}
			if (CostBudgeting != null)
			{
				strWhere.Append(" AND [CostBudgeting] = @CostBudgeting ");
				SqlParameter para = new SqlParameter("@CostBudgeting", SqlDbType.Decimal, 9) { SqlValue = CostBudgeting.Value };
				searchparas.Add(para);
			}
			if (AuditState != null)
			{
				strWhere.Append(" AND [AuditState] = @AuditState ");
				SqlParameter para = new SqlParameter("@AuditState", SqlDbType.Int, 4) { SqlValue = AuditState.Value };
				searchparas.Add(para);
			}
			if (Creator != null)
			{
				strWhere.Append(" AND [Creator] like @Creator ");
				SqlParameter para = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
				searchparas.Add(para);
			}
			if (AddTime != null)
			{
				strWhere.Append(" AND [AddTime] = @AddTime ");
				SqlParameter para = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value };
				searchparas.Add(para);
			}
			if (UpdatePerson != null)
			{
				strWhere.Append(" AND [UpdatePerson] like @UpdatePerson ");
				SqlParameter para = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = UpdatePerson };
				searchparas.Add(para);
			}
			if (UpdateTime != null)
			{
				strWhere.Append(" AND [UpdateTime] = @UpdateTime ");
				SqlParameter para = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
				searchparas.Add(para);
			}
			if (DelSign != null)
			{
				strWhere.Append(" AND [DelSign] = @DelSign ");
				SqlParameter para = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign.Value };
				searchparas.Add(para);
			}
			if (ViewFormId != null)
			{
				strWhere.Append(" AND [ViewFormId] = @ViewFormId ");
				SqlParameter para = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ViewFormId.Value };
				searchparas.Add(para);
			}
			if (EditFormId != null)
			{
				strWhere.Append(" AND [EditFormId] = @EditFormId ");
				SqlParameter para = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16) { SqlValue = EditFormId.Value };
				searchparas.Add(para);
			}
			SqlParameter[] totalParameters = searchparas.ToArray();
			// The same parameter array goes to DoPageInfo and to the query, so any parameters the
			// paging step depends on must be in it.
			string finalSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strWhere, totalParameters, pageInfo);
			var conn = DBConnection.GetSqlHelper(customerToken);
			DataTable dt = conn.ExecuteDataTable(finalSql, totalParameters);
			// Rows are mapped into T through the model's DataTableToList. T can be the model type
			// or any subclass with a parameterless constructor.
			return TrainOutProgrammeInfo.DataTableToList<T>(dt);

		}




		/// <summary>
		/// This method returns a paged table of plan detail rows joined to their plan and to the
		/// plan's year record. PlanAuditState in the output is the year record's AuditState, or 0
		/// when there is none.
		/// </summary>
		public DataTable GetPlanData(string customerToken, string CompanyType
			 , Guid? LevelPlanId, int? YearInfo, int? PlanType, Guid? SrcId
			 , string ClassName, string FormType, int? PlanAuditState, string ChargerId
			, string companyId, PageInfo pageInfo)
		{
			StringBuilder strWhere = new StringBuilder();
			List<SqlParameter> searchparas = new List<SqlParameter>() { };
			strWhere.Append(@"select plans.Creator, detail.BusinessType,plans.PlanYearId,detail.OrderNum,detail.PlanDetailId,detail.ClassName,detail.FormType, detail.ClassCode,detail.ReportingUnitId,detail.PlanTime,plans.CompanyID,detail.PlanId,detail.CompanyType,detail.LevelPlanId,detail.yearInfo,detail.PlanType,plans.AuditState,plans.LevelFlowId,ISNULL(PlanId.AuditState ,0) AS PlanAuditState ,detail.SrcId
from tdTraMS_PlanDetail detail
left join tdTraMS_Plan plans on detail.PlanId = plans.PlanId
left join tdTraMS_PlanId planId on planId.PlanYearId = plans.PlanYearId
 WHERE 1 = 1  ");

			// Unlike Search, the string filters here use IsNullOrEmpty, so an empty string means
			// no filter.
			if (!string.IsNullOrEmpty(CompanyType))
			{
				strWhere.Append(" AND detail.[CompanyType] = @companyType ");
				SqlParameter para = new SqlParameter("@companyType", SqlDbType.VarChar, 32) { SqlValue = CompanyType };
				searchparas.Add(para);
			}
			if (LevelPlanId != null)
			{
				strWhere.Append(" AND detail.[LevelPlanId] = @levelPlanId ");
				SqlParameter para = new SqlParameter("@levelPlanId", SqlDbType.UniqueIdentifier, 16) { SqlValue = LevelPlanId };
				searchparas.Add(para);
			}
			if (YearInfo != null)
			{
				strWhere.Append(" AND detail.[yearInfo] = @yearInfo ");
				SqlParameter para = new SqlParameter("@yearInfo", SqlDbType.Int, 32) { SqlValue = YearInfo.Value };
				searchparas.Add(para);
			}
			// A PlanType of 2 adds no filter, so rows of every plan type are returned, just as
			// when PlanType is null.
			if (PlanType != null && PlanType != 2)
			{
				strWhere.Append(" AND detail.[PlanType] = @planType ");
				SqlParameter para = new SqlParameter("@PlanType", SqlDbType.Int, 32) { SqlValue = PlanType.Value };
				searchparas.Add(para);
			}

			if (SrcId != null)
			{
				strWhere.Append(" AND detail.[SrcId] = @SrcId ");
				SqlParameter para = new SqlParameter("@SrcId", SqlDbType.UniqueIdentifier, 16) { SqlValue = SrcId };
				searchparas.Add(para);
			}

			if (!string.IsNullOrEmpty(ClassName))
			{
				// LIKE uses the value as given, so wildcards must be included by the caller.
				strWhere.Append(" AND detail.[ClassName] like @ClassName ");
				SqlParameter para = new SqlParameter("@ClassName", SqlDbType.VarChar, 32) { SqlValue = ClassName };
				searchparas.Add(para);
			}

			if (!string.IsNullOrEmpty(FormType))
			{
				strWhere.Append(" AND detail.[FormType] = @FormType ");
				SqlParameter para = new SqlParameter("@FormType", SqlDbType.VarChar, 32) { SqlValue = FormType };
				searchparas.Add(para);

			}

			if (PlanAuditState != null)
			{
				strWhere.Append(" AND plans.AuditState = @PlanAuditState ");
				SqlParameter para = new SqlParameter("@PlanAuditState", SqlDbType.Int, 32) { SqlValue = PlanAuditState.Value };
				searchparas.Add(para);
			}

			//承办人
			if (!string.IsNullOrEmpty(ChargerId))
			{
				strWhere.Append(" AND detail.[ChargerId] like @ChargerId ");
				SqlParameter para = new SqlParameter("@ChargerId", SqlDbType.VarChar, 32) { SqlValue = ChargerId };
				searchparas.Add(para);
			}
			//限制单位的可见性

			if (!string.IsNullOrEmpty(companyId))
			{
				// This matches the company itself or any id that begins with it followed by a
				// colon. For example, "A1" matches "A1" and "A1:B7" but not "A10".
				strWhere.Append(@" AND (plans.CompanyID = @companyId or plans.CompanyID like @companyId + ':%') ");
				SqlParameter para = new SqlParameter("@companyId", SqlDbType.VarChar, 32) { SqlValue = companyId };
				searchparas.Add(para);
			}
			// This clause is always added. Because it tests plans.DelSign, a detail row with no
			// matching plan gets NULL there and is dropped, even though the join is a left join.
			strWhere.Append(@" AND (plans.DelSign = 0 and detail.DelSign =0 ) ");

			SqlParameter[] totalParameters = searchparas.ToArray();
			string finalSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strWhere, totalParameters, pageInfo);
			var conn = DBConnection.GetSqlHelper(customerToken);
			return conn.ExecuteDataTable(finalSql, totalParameters);
		}

		/// <summary>
		/// 保存培训方案的人员及支出预算数据
		/// </summary> 
		/// <param name="programme"></param>
		/// <param name="userInfo"></param>
		/// <param name="trainOutCost"></param>
		/// <returns></returns>
		public bool SaveUserCostData(string customerToken, TrainOutProgrammeInfo programme, List<TrainOuUserInfoModel> userInfo, List<TrainOutCostNewModel> trainOutCost)
		{
			// sqlList and paraList are parallel lists: the statement at each index runs with the
			// parameter array at the same index, so they must grow together.
			List<string> sqlList = new List<string>();
			List<SqlParameter[]> paraList = new List<SqlParameter[]>();
			//先检测是否有数据存在
			if (userInfo != null)
			{
				// One parameter array is shared by both deletes. This works because both
				// statements bind the same @programmeId value.
				SqlParameter[] sqlParameter = new SqlParameter[] {
					 new SqlParameter("@programmeId",SqlDbType.UniqueIdentifier,16)
				};
				sqlParameter[0].Value = programme.ProgrammeId;
				sqlList.Add("delete from tdTraMS_TrainOuUserInfo where ProgrammeId=@programmeId");  //人员删除方法
				paraList.Add(sqlParameter);

				// Cost rows are linked to the programme through their TrainOutEmpInfoId column,
				// which the cost loop below sets to the ProgrammeId.
				sqlList.Add("delete from tdTraMS_TrainOutCostNew where TrainOutEmpInfoId=@programmeId");    //人力资源培训支出预算删除方法
				paraList.Add(sqlParameter);

			}

			// 然后保存人员数据
			foreach (TrainOuUserInfoModel userInfoModel in userInfo)
			{
				// Each person gets a new key and inherits the programme's id and creator. Any ids
				// already on the incoming models are replaced, and the caller's objects are
				// changed in place.
				userInfoModel.TrainOutEmpInfoId = Guid.NewGuid();
				userInfoModel.ProgrammeId = programme.ProgrammeId;
				userInfoModel.Creator = programme.Creator;
				userInfoModel.AddTime = DateTime.Now;
				userInfoModel.DelSign = 0;
				sqlList.Add(TrainOuUserInfo.insertsql);
				paraList.Add(TrainOuUserInfo.GetModelPara(userInfoModel));
			}
			//然后保存人力资源培训支出预算数据
			foreach (TrainOutCostNewModel trainOutCosts in trainOutCost)
			{
				trainOutCosts.TrainOutCostId = Guid.NewGuid();
				// The programme id is stored in TrainOutEmpInfoId, so the delete above, which
				// matches on that column, removes these rows the next time the data is saved.
				trainOutCosts.TrainOutEmpInfoId = programme.ProgrammeId;
				trainOutCosts.Creator = programme.Creator;
				trainOutCosts.AddTime = DateTime.Now;
				trainOutCosts.DelSign = 0;
				sqlList.Add(TrainOutCostNew.insertsql);
				paraList.Add(TrainOutCostNew.GetModelPara(trainOutCosts));
			}
			var conn = DBConnection.GetSqlHelper(customerToken); //级联集团的连接器替换
			// All deletes and inserts are sent together through ExeMulitSqlWithTrans, in the order
			// they were added. Deletes come first, so the new rows are not removed by them.
			return SqlHelper_Extend.ExeMulitSqlWithTrans(conn, sqlList, paraList, false, null);
		}

	}
}
