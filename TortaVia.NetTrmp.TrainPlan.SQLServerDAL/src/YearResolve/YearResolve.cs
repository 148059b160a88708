/*
 * Reads and writes rows of the tdTraMS_YearResolve table and runs related plan-detail queries,
 * with every call opening its helper through DBConnection.GetSqlHelper for the given customer
 * token. Add and Update share the two SQL strings and GetModelPara, so a column change has to be
 * made in all three places. The query methods build their SQL step by step, adding an AND clause
 * and a matching named parameter only for each filter the caller supplies. Results come back as
 * booleans from affected-row counts, as counts, as a raw DataTable, or as typed lists made by the
 * models' DataTableToList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.YearResolve
{
	/// <summary>
	/// [tdTraMS_YearResolve]数据访问类:YearResolve
	/// </summary>
	public class YearResolve : IDAL.YearResolve.IYearResolve
	{
		/// <summary>
		/// Parameters are bound by name, so the order of the columns here only has to agree with
		/// the VALUES list, not with GetModelPara.
		/// </summary>
		public static readonly string insertsql = "insert into [tdTraMS_YearResolve]([PlanResolveId],[PlanDetailId],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign],[ChanrgerId],[PeriodNum],OrderNumber) values (@PlanResolveId,@PlanDetailId,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign,@ChanrgerId,@PeriodNum,@OrderNumber)";
		/// <summary>
		/// PlanResolveId is the key in the WHERE clause and is never changed by an update; every
		/// other column, including AddTime and Creator, is overwritten with the model's values.
		/// </summary>
		public static readonly string updatesql = "update [tdTraMS_YearResolve] set [PlanDetailId]=@PlanDetailId,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign,[ChanrgerId]=@ChanrgerId,PeriodNum=@PeriodNum,OrderNumber=@OrderNumber where [PlanResolveId]=@PlanResolveId";

		public YearResolve()
		{ }
		#region  BasicMethod
		/// <summary>
		/// Builds the full parameter set used by both insertsql and updatesql. The nullable
		/// UpdateTime and OrderNumber, and the reference-typed UpdatePerson and ChanrgerId, become
		/// DBNull.Value when they are empty, so those columns are written as NULL. All other fields
		/// are passed through as they are.
		/// </summary>
		public static SqlParameter[] GetModelPara(Model.YearResolve.YearResolve model)
		{
			SqlParameter[] parameters = {
					new SqlParameter("@PlanResolveId", SqlDbType.UniqueIdentifier,16){SqlValue=model.PlanResolveId},
					new SqlParameter("@PlanDetailId", SqlDbType.UniqueIdentifier,16){SqlValue=model.PlanDetailId},
					new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue=model.Creator},
					new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue=model.AddTime},
					new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue=model.UpdateTime.HasValue?(object)model.UpdateTime.GetValueOrDefault():DBNull.Value},
					new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32){SqlValue=(object)model.UpdatePerson??DBNull.Value},
					new SqlParameter("@DelSign", SqlDbType.Int,4){SqlValue=model.DelSign},
					new SqlParameter("@ChanrgerId", SqlDbType.VarChar,32){SqlValue=(object)model.ChanrgerId??DBNull.Value},
					new SqlParameter("@PeriodNum", SqlDbType.Int,4){SqlValue=model.PeriodNum},
					new SqlParameter("@OrderNumber", SqlDbType.Int,4){SqlValue=model.OrderNumber.HasValue?(object)model.OrderNumber.GetValueOrDefault():DBNull.Value}};

			return parameters;
		}

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(string customerToken, Guid PlanResolveId, Guid? PlanDetailId)
		{
			// Matches on PlanResolveId alone, or on the pair when PlanDetailId is given, so a null
			// PlanDetailId makes the check wider.
			StringBuilder strSql = new StringBuilder();
			strSql.Append("select count(1) from [tdTraMS_YearResolve]");
			strSql.Append(" where  [PlanResolveId]=@PlanResolveId ");
			List<SqlParameter> parms = new List<SqlParameter>();
			parms.Add(new SqlParameter("@PlanResolveId", SqlDbType.UniqueIdentifier, 16) { Value = PlanResolveId });
			if (PlanDetailId.HasValue)
			{
				strSql.Append(" AND [PlanDetailId] = @PlanDetailId ");
				parms.Add(new SqlParameter("@PlanDetailId", SqlDbType.UniqueIdentifier, 16) { Value = PlanDetailId.Value });
			}
			return DBConnection.GetSqlHelper(customerToken).Exists(strSql.ToString(), parms.ToArray());
		}
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Add(string customerToken, Model.YearResolve.YearResolve model)
		{
			var db = DBConnection.GetSqlHelper(customerToken);
			// Reports success as at least one affected row, so a statement that inserts nothing
			// gives false rather than an exception.
			return db.ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(string customerToken, Model.YearResolve.YearResolve model)
		{
			var db = DBConnection.GetSqlHelper(customerToken);
			// A model whose PlanResolveId matches no row affects zero rows and yields false.
			return db.ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(string customerToken, Guid PlanResolveId, Guid? PlanDetailId)
		{

			// Uses the same key rules as Exists: with PlanDetailId null, every row with that
			// PlanResolveId is deleted whatever its detail.
			StringBuilder strSql = new StringBuilder();
			strSql.Append("delete from [tdTraMS_YearResolve] ");
			strSql.Append(" where  [PlanResolveId]=@PlanResolveId ");
			List<SqlParameter> parms = new List<SqlParameter>();
			parms.Add(new SqlParameter("@PlanResolveId", SqlDbType.UniqueIdentifier, 16) { Value = PlanResolveId });
			if (PlanDetailId.HasValue)
			{
				strSql.Append(" AND [PlanDetailId] = @PlanDetailId ");
				parms.Add(new SqlParameter("@PlanDetailId", SqlDbType.UniqueIdentifier, 16) { Value = PlanDetailId.Value });
			}
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parms.ToArray(), CommandType.Text) > 0;
		}


		/// <summary>
		/// 查询数据
		/// </summary>
		public List<T> Search<T>(string customerToken, Guid? PlanResolveId, Guid? PlanDetailId, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, string ChanrgerId, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo) where T : Model.YearResolve.YearResolve, new()
		{
			StringBuilder strSql = new StringBuilder();
			List<SqlParameter> sqlParams = new List<SqlParameter>();
			// The constant 1=1 lets each optional filter below start with AND whether or not an
			// earlier one was added.
			strSql.Append("select * FROM tdTraMS_YearResolve where 1=1 ");
			if (PlanResolveId.HasValue)
			{
				strSql.Append(" AND [PlanResolveId] = @PlanResolveId ");
				SqlParameter temp = new SqlParameter("@PlanResolveId", SqlDbType.UniqueIdentifier, 16) { SqlValue = PlanResolveId.Value };
				sqlParams.Add(temp);
			}
			if (PlanDetailId.HasValue)
			{
				strSql.Append(" AND [PlanDetailId] = @PlanDetailId ");
				SqlParameter temp = new SqlParameter("@PlanDetailId", SqlDbType.UniqueIdentifier, 16) { SqlValue = PlanDetailId.Value };
				sqlParams.Add(temp);
			}
			// The value goes to LIKE unchanged and no wildcards are added, so a caller must supply
			// % itself; without it, the match is exact apart from LIKE's own special characters.
			if (Creator != null)
			{
				strSql.Append(" AND [Creator] like @Creator ");
				SqlParameter temp = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
				sqlParams.Add(temp);
			}
			if (AddTime.HasValue)
			{
				strSql.Append(" AND [AddTime] = @AddTime ");
				SqlParameter temp = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value };
				sqlParams.Add(temp);
			}
			if (UpdateTime.HasValue)
			{
				strSql.Append(" AND [UpdateTime] = @UpdateTime ");
				SqlParameter temp = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
				sqlParams.Add(temp);
			}
			if (UpdatePerson != null)
			{
				strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
				SqlParameter temp = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = UpdatePerson };
				sqlParams.Add(temp);
			}
			if (DelSign.HasValue)
			{
				strSql.Append(" AND [DelSign] = @DelSign ");
				SqlParameter temp = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign.Value };
				sqlParams.Add(temp);
			}
			if (ChanrgerId != null)
			{
				strSql.Append(" AND [ChanrgerId] like @ChanrgerId ");
				SqlParameter temp = new SqlParameter("@ChanrgerId", SqlDbType.VarChar, 32) { SqlValue = ChanrgerId };
				sqlParams.Add(temp);
			}
			// The same parameter array is used both for the paging rewrite and for running the SQL
			// that DoPageInfo returns, so that SQL must keep the parameter names added above.
			var paras = sqlParams.ToArray();
			var sql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, paras, pageInfo);
			var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, paras, CommandType.Text);
			return Model.YearResolve.YearResolve.DataTableToList<T>(dt);
		}
		/// <summary>
		/// 获取明细数量
		/// </summary>
		public int GetResolveCount(string customerToken, Guid PlanDetailId)
		{
			StringBuilder strSql = new StringBuilder();
			// Counts undeleted tdTraMS_YearResolveDetail rows whose parent resolve row belongs to
			// the given plan detail. Filtering on resolve.PlanDetailId in the WHERE drops detail
			// rows with no matching parent, so the left join acts like an inner join.
			strSql.Append(@"select  count(1)   from tdTraMS_YearResolveDetail detail  left join tdTraMS_YearResolve resolve on detail.PlanResolveId=resolve.PlanResolveId where detail.DelSign=0 ");
			strSql.Append(" and resolve.PlanDetailId=@PlanDetailId ");
			List<SqlParameter> parms = new List<SqlParameter>();
			parms.Add(new SqlParameter("@PlanDetailId", SqlDbType.UniqueIdentifier, 16) { Value = PlanDetailId });
			// The cast relies on COUNT returning an int scalar.
			return (int)DBConnection.GetSqlHelper(customerToken).ExecuteScalar(strSql.ToString(), parms);
		}
		/// <summary>
		/// 获取年度解析数据，排除已审核通过的清除计划
		/// </summary>
		public List<T> GetResolveData<T>(string customerToken, Guid? PlanDetailId, Guid? LevelPlanId, string MoudleCode, int? YearInfo, int? AuditState, int? PlanType, string TrainType, string SearchText, string CompanyID, Guid? SrcId=default) where T : Model.Plan.PlanDetail, new()
		{
			StringBuilder strSql = new StringBuilder();
			List<SqlParameter> sqlParams = new List<SqlParameter>();
			// Returns plan details with their plan's modify audit state and the first and second
			// TeacherSource nodes of the ExtendData XML as TeacherSourceA and TeacherSourceB.
			// Details whose PlanDetailId appears in an undeleted tdTraMS_PlanClear row with
			// AuditState 1 are always left out.
			strSql.Append($@"select modifys.AuditState as ModifysAuditState,detail.*,detail.ExtendData.value(' (/root/TeacherSource)[1] ', ' nvarchar(1024) ') as TeacherSourceA,
 detail.ExtendData.value(' (/root/TeacherSource)[2] ', ' nvarchar(1024) ') as TeacherSourceB from tdTraMS_PlanDetail detail  left join tdTraMS_Plan plans on       detail.PlanId = plans.PlanId
  left join tdTraMS_PlanModify modifys on modifys.PlanDetailId=detail.PlanDetailId  and modifys.DelSign=0
  where detail.PlanDetailId  not in (select PlanDetailId from tdTraMS_PlanClear where AuditState = 1 and DelSign=0)  ");
			if (AuditState.HasValue)
			{
				strSql.Append(" AND plans.[AuditState] = @AuditState ");
				SqlParameter temp = new SqlParameter("@AuditState", SqlDbType.Int, 16) { SqlValue = AuditState.Value };
				sqlParams.Add(temp);
			}
			if (PlanDetailId.HasValue)
			{
				strSql.Append(" AND detail.[PlanDetailId] = @PlanDetailId ");
				SqlParameter temp = new SqlParameter("@PlanDetailId", SqlDbType.UniqueIdentifier, 16) { SqlValue = PlanDetailId.Value };
				sqlParams.Add(temp);
			}
			// Guid.Empty is treated the same as no value, so it never adds a filter.
			if (LevelPlanId.HasValue && LevelPlanId.Value != Guid.Empty)
			{
				strSql.Append(" AND plans.[LevelPlanId] = @LevelPlanId ");
				SqlParameter temp = new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier, 16) { SqlValue = LevelPlanId.Value };
				sqlParams.Add(temp);
			}
			// The fixed literal compared here is a sentinel meaning no module filter, in the same
			// way as an empty string.
			if (!string.IsNullOrEmpty(MoudleCode) && MoudleCode != "全部")
			{
				strSql.Append(" AND plans.[MoudleCode] = @MoudleCode ");
				SqlParameter temp = new SqlParameter("@MoudleCode", SqlDbType.VarChar, 32) { SqlValue = MoudleCode };
				sqlParams.Add(temp);
			}
			if (YearInfo.HasValue)
			{
				strSql.Append(" AND plans.[YearInfo] = @YearInfo ");
				SqlParameter temp = new SqlParameter("@YearInfo", SqlDbType.Int, 32) { SqlValue = YearInfo.Value };
				sqlParams.Add(temp);
			}
			// -1 is a sentinel for any plan type.
			if (PlanType.HasValue && PlanType != -1)
			{
				strSql.Append(" AND detail.[PlanType] = @PlanType ");
				SqlParameter temp = new SqlParameter("@PlanType", SqlDbType.Int, 32) { SqlValue = PlanType.Value };
				sqlParams.Add(temp);
			}
			if (!string.IsNullOrEmpty(TrainType))
			{
				// This one literal adds a fixed, unparameterised condition that keeps rows with
				// TrainType other than '1' and a FormType other than the given literal. Any other
				// non-empty value is matched exactly.
				if (TrainType == "分散培训")
				{
					strSql.Append(" AND [TrainType] !='1' and FormType!='装置外出培训'  ");
				}
				else
				{
					strSql.Append(" AND [TrainType] = @TrainType ");
					SqlParameter temp = new SqlParameter("@TrainType", SqlDbType.NVarChar, 64) { SqlValue = TrainType };
					sqlParams.Add(temp);
				}
			}
			if (!string.IsNullOrEmpty(SearchText))
			{
				strSql.Append(" AND detail.[ClassName] like @SearchText ");
				// The text is wrapped in % on both sides, so "abc" matches any ClassName that
				// contains abc.
				SqlParameter temp = new SqlParameter("@SearchText", SqlDbType.VarChar, 32) { SqlValue = "%" + SearchText + "%" };
				sqlParams.Add(temp);
			}
			if (CompanyID != null)
			{
				// For one fixed customer token, the unit match uses detail.HostUnitId; otherwise
				// it uses plans.CompanyID. In both cases the value matches exactly or as a prefix
				// followed by a colon, so "A01" matches "A01" and "A01:B7" but not "A012".
				if (customerToken == "nettrmp.app.customer.miralix")
				{
					strSql.Append(" AND (detail.HostUnitId = @CompanyID or detail.HostUnitId like @CompanyID+':%') ");
				}
				else
				{
					strSql.Append(" AND (plans.CompanyID = @CompanyID or plans.CompanyID like @CompanyID+':%') ");
				}
				SqlParameter temp = new SqlParameter("@CompanyID", SqlDbType.VarChar, 32) { SqlValue = CompanyID };
				sqlParams.Add(temp);
			}
			if (SrcId.HasValue)
			{
				strSql.Append(" AND detail.[SrcId] = @SrcId ");
				SqlParameter temp = new SqlParameter("@SrcId", SqlDbType.UniqueIdentifier, 32) { SqlValue =SrcId.Value };
				sqlParams.Add(temp);
			}
			// Requiring plans.DelSign=0 in the WHERE drops details with no plan row, because the
			// left-joined column is NULL for them.
			strSql.Append(" AND detail.[DelSign] =0 and plans.DelSign=0");
			var paras = sqlParams.ToArray();
			var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), paras, CommandType.Text);
			return Model.Plan.PlanDetail.DataTableToList<T>(dt);
		}


		/// <summary>
		/// 检查该项目是否预排的次数是否已够
		/// </summary>
		public DataTable CheckAutomatic(string customerToken, string[] PlanDetailId,int CountTerm)
		{
			
			
			StringBuilder strSql = new StringBuilder();
			List<SqlParameter> parms = new List<SqlParameter>();
			// For each plan detail, PeriodNum is its configured CountTerm minus the number of
			// resolve-detail rows found through its resolve rows. For example, CountTerm 5 with 3
			// such rows gives 2.
			strSql.Append(@"select planDetail.ClassName, planDetail.CountTerm, planDetail.PlanDetailId,planDetail.CountTerm-ISNULL(COUNT(yearResolvedetail.PlanResolveId) ,0) AS PeriodNum  from
 tdTraMS_PlanDetail planDetail  left join tdTraMS_YearResolve resolve on planDetail.PlanDetailId=resolve.PlanDetailId 
left  join tdTraMS_YearResolveDetail yearResolvedetail  on resolve.PlanResolveId=yearResolvedetail.PlanResolveId 


 group by  planDetail.ClassName, planDetail.CountTerm, planDetail.PlanDetailId, planDetail.DelSign ,resolve.DelSign,yearResolvedetail.DelSign
having 
  planDetail.DelSign=0 and resolve.DelSign=0  ");
			// The IDs are put into the SQL text as a list from the helper's GetSqlInValues rather
			// than as parameters.
			var listInValues = DBConnection.GetSqlHelper(customerToken).GetSqlInValues(PlanDetailId);
			strSql.Append($" and planDetail.PlanDetailId  in ({listInValues})");
			//能核定的次数=设置的发布次数-已有发布计划个数
			SqlParameter countTermPara = new SqlParameter("@CountTerm", SqlDbType.Int, 16) { SqlValue = CountTerm };
			// Keeps only groups whose remaining count is below the argument. With PeriodNum 2 and
			// CountTerm 3, the row is returned. ISNULL lets groups with no resolve-detail rows
			// pass the DelSign test.
			strSql.Append(" and (planDetail.CountTerm-ISNULL(COUNT(yearResolvedetail.PlanResolveId) ,0)  )<@CountTerm AND ISNULL(yearResolvedetail.DelSign,0) =0");
			parms.Add(countTermPara);
			var paras = parms.ToArray();
			return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), paras, CommandType.Text);
		}


		/// <summary>
		/// 查询当前最大编号
		/// </summary>
		public int? GetResolveOrderNumber(string customerToken)
		{
			StringBuilder strSql = new StringBuilder();
			// Takes the highest OrderNumber among undeleted rows. ISNULL maps a NULL OrderNumber
			// to 0 in the result.
			strSql.Append($@"SELECT top 1 ISNULL(OrderNumber,0) AS  OrderNumber   FROM tdTraMS_YearResolve where DelSign=0 order by  OrderNumber  desc ");
			
			// Convert.ToInt32 turns a null scalar into 0, so an empty table gives 0 and never a
			// null int?.
			return  Convert.ToInt32(DBConnection.GetSqlHelper(customerToken).ExecuteScalar(strSql.ToString()));
	
		}
		#endregion  BasicMethod
		#region  ExtensionMethod

		#endregion  ExtensionMethod
	}
}
