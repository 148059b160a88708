/*
 * Reads and writes rows of the tdTraMS_PlanClear table through the SQL helper that DBConnection
 * returns for each customer token. A single record is checked, inserted, updated or deleted by its
 * PlanClearId. Insert and update share one parameter set built from the model. The search methods
 * add a WHERE condition and a parameter for each filter the caller supplies, then run the query
 * paged by PageInfo. GetClear joins plan details to their plans and to any clear record, so
 * callers can see each approved detail and whether it has been cleared.
 */
using System;
using System.Collections.Generic;
using TortaVia.Utility.DataBase;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Plan
{
    /// <summary>
    /// Holds no state of its own; every method resolves a fresh SQL helper from the customer token
    /// it is given, so one instance can serve any customer.
    /// </summary>
    public class PlanClear : TortaVia.NetTrmp.TrainPlan.IDAL.Plan.IPlanClear
    {
		#region  BasicMethod

		/// <summary>
		/// Inserts all thirteen columns. Every one of them is filled from the parameters that
		/// GetModelPara builds.
		/// </summary>
		public static readonly string insertsql = "insert into [tdTraMS_PlanClear](" +
		"[PlanClearId],[PlanDetailId],[Reason],[AuditState],[Creator],[AddTime],[DelSign],[UpdateTime],[UpdatePerson],BusinessType,LevelPlanId,PlanType,PlanModifyId) values (" +
		"@PlanClearId,@PlanDetailId,@Reason,@AuditState,@Creator,@AddTime,@DelSign,@UpdateTime,@UpdatePerson,@BusinessType,@LevelPlanId,@PlanType,@PlanModifyId)";

		/// <summary>
		/// Updates every column except PlanClearId, which selects the row, and BusinessType, which
		/// keeps its stored value even though its parameter is supplied.
		/// </summary>
		public static readonly string updatesql = "update [tdTraMS_PlanClear] set " +
			"[PlanDetailId]=@PlanDetailId," +
			"[Reason]=@Reason," +
			"[AuditState]=@AuditState," +
			"[Creator]=@Creator," +
			"[AddTime]=@AddTime," +
			"[DelSign]=@DelSign," +
			"[UpdateTime]=@UpdateTime," +
			"[UpdatePerson]=@UpdatePerson,LevelPlanId=@LevelPlanId,PlanType=@PlanType,PlanModifyId=@PlanModifyId where [PlanClearId]=@PlanClearId";


		/// <summary>
		/// Nullable model members (UpdateTime, LevelPlanId, PlanType, PlanModifyId) and the
		/// reference-typed UpdatePerson and BusinessType become DBNull when empty, so the columns
		/// are written as SQL NULL. The remaining members are passed as they are. Both insertsql
		/// and updatesql consume this one array.
		/// </summary>
		public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanClear model)
		{
			return new SqlParameter[]{
						new SqlParameter("@PlanClearId",SqlDbType.UniqueIdentifier,16){SqlValue=model.PlanClearId},
						new SqlParameter("@PlanDetailId",SqlDbType.UniqueIdentifier,16){SqlValue=model.PlanDetailId},
						new SqlParameter("@Reason",SqlDbType.NVarChar,1024){SqlValue=model.Reason},
						new SqlParameter("@AuditState",SqlDbType.Int,4){SqlValue=model.AuditState},
						new SqlParameter("@Creator",SqlDbType.VarChar,32){SqlValue=model.Creator},
						new SqlParameter("@AddTime",SqlDbType.DateTime){SqlValue=model.AddTime},
						new SqlParameter("@DelSign",SqlDbType.Int,4){SqlValue=model.DelSign},
						new SqlParameter("@UpdateTime",SqlDbType.DateTime){SqlValue=model.UpdateTime.HasValue?(object)model.UpdateTime.Value:DBNull.Value},
						new SqlParameter("@UpdatePerson",SqlDbType.VarChar,32){SqlValue=model.UpdatePerson ?? (object)DBNull.Value},
                        new SqlParameter("@BusinessType", SqlDbType.NVarChar, 64){SqlValue=model.BusinessType ?? (object)DBNull.Value},
                        new SqlParameter("@LevelPlanId",SqlDbType.UniqueIdentifier,16){SqlValue = model.LevelPlanId.HasValue?(object)model.LevelPlanId.Value:DBNull.Value},
                        new SqlParameter("@PlanType",SqlDbType.Int,4){SqlValue = model.PlanType.HasValue?(object)model.PlanType.Value:DBNull.Value},
                        new SqlParameter("@PlanModifyId",SqlDbType.UniqueIdentifier,16){SqlValue=model.PlanModifyId.HasValue?(object)model.PlanModifyId.Value:DBNull.Value},
            };
		}

        /// <summary>
        /// Counts rows with the given PlanClearId and passes the count query to the helper's
        /// Exists. When PlanDetailId is supplied, the row must also belong to that detail.
        /// </summary>
        public bool Exists(string customerToken, Guid PlanClearId, Guid? PlanDetailId)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select count(1) from [tdTraMS_PlanClear]");
            builder.Append(" where  [PlanClearId]=@PlanClearId ");
            List<SqlParameter> list = new List<SqlParameter>();
            list.Add(new SqlParameter("@PlanClearId", SqlDbType.UniqueIdentifier, 16) { Value = PlanClearId });
            // A null PlanDetailId adds no condition, so the check then matches on the id alone.
            if (PlanDetailId != null)
            {
                builder.Append(" AND [PlanDetailId] = @PlanDetailId ");
                list.Add(new SqlParameter("@PlanDetailId", SqlDbType.UniqueIdentifier, 16) { Value = PlanDetailId.Value });
            }
            return DBConnection.GetSqlHelper(customerToken).Exists(builder.ToString(), list.ToArray());
        }



		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanClear model)
		{
			// Returns true when the insert reports at least one affected row.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanClear model)
		{
			// Returns false when no row has the model's PlanClearId, because zero rows are
			// affected.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(string customerToken, Guid PlanClearId, Guid? PlanDetailId)
		{
			// The single delete statement goes through the helper's multi-statement transactional
			// runner, so the SQL and parameter lists must stay in step, one parameter list per
			// statement. PlanDetailId does not take part in the statement.
			List<string> sqlList = new List<string>();
			List<IList<SqlParameter>> paraList = new List<IList<SqlParameter>>();
			var paras = new SqlParameter[]
			{
			   new SqlParameter("@PlanClearId",SqlDbType.UniqueIdentifier,16)	   
			};
			paras[0].Value =  PlanClearId ;
			sqlList.Add("delete   from  [tdTraMS_PlanClear] where [PlanClearId] = @PlanClearId" );
			paraList.Add(paras);
			return DBConnection.GetSqlHelper(customerToken).ExeMulitSqlWithTrans(sqlList, paraList, false);
		 }


		/// <summary>
		/// 根据参数搜索
		/// </summary>
		public List<T> Search<T>(string customerToken, Guid? PlanClearId, Guid? PlanDetailId, string Reason, int? AuditState, string Creator, DateTime? AddTime, int? DelSign, DateTime? UpdateTime, string UpdatePerson, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanClear, new()
		{
			var builder = new StringBuilder();
			var paraList = new List<SqlParameter>();
			// The "where 1=1" lets every optional filter below start with " AND " whatever the set
			// of filters supplied.
			builder.Append("select * FROM " + "tdTraMS_PlanClear" + " where 1=1 ");
			if (PlanClearId != null)
			{
				builder.Append(" AND [PlanClearId] = @PlanClearId ");
				var para = new SqlParameter("@PlanClearId", SqlDbType.UniqueIdentifier, 16) { SqlValue = PlanClearId.Value };
				paraList.Add(para);
			}
			if (PlanDetailId != null)
			{
				builder.Append(" AND [PlanDetailId] = @PlanDetailId ");
				var para = new SqlParameter("@PlanDetailId", SqlDbType.UniqueIdentifier, 16) { SqlValue = PlanDetailId.Value };
				paraList.Add(para);
			}
			// String filters use LIKE with the caller's value unchanged. No wildcards are added,
			// so a value without % or _ behaves like an equality match, and the caller must supply
			// any wildcards.
			if (Reason != null)
			{
				builder.Append(" AND [Reason] like @Reason ");
				var para = new SqlParameter("@Reason", SqlDbType.NVarChar, 1024) { SqlValue = Reason };
				paraList.Add(para);
			}
			if (AuditState != null)
			{
				builder.Append(" AND [AuditState] = @AuditState ");
				var para = new SqlParameter("@AuditState", SqlDbType.Int, 4) { SqlValue = AuditState.Value };
				paraList.Add(para);
			}
			if (Creator != null)
			{
				builder.Append(" AND [Creator] like @Creator ");
				var para = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
				paraList.Add(para);
			}
			// AddTime matches only an exact timestamp here; SearchClear filters by a whole year
			// instead.
			if (AddTime != null)
			{
				builder.Append(" AND [AddTime] = @AddTime ");
				var para = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value };
				paraList.Add(para);
			}
			if (DelSign != null)
			{
				builder.Append(" AND [DelSign] = @DelSign ");
				var para = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign.Value };
				paraList.Add(para);
			}
			if (UpdateTime != null)
			{
				builder.Append(" AND [UpdateTime] = @UpdateTime ");
				var para = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
				paraList.Add(para);
			}
			if (UpdatePerson != null)
			{
				builder.Append(" AND [UpdatePerson] like @UpdatePerson ");
				var para = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = UpdatePerson };
				paraList.Add(para);
			}
			// The same parameter array is used both for building the paged SQL and for running it,
			// so its names must match the placeholders appended above.
			var paras = paraList.ToArray();
			// DoPageInfo receives the filtered query with pageInfo and returns the SQL that is
			// actually executed. The rows are then mapped into T by the model's DataTableToList.
			var sql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(builder, paras, pageInfo);
			var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, paras);
			return TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanClear.DataTableToList<T>(dt);
		}


        /// <summary>
        /// 根据参数搜索
        /// </summary>
        public List<T> SearchClear<T>(string customerToken, Guid? PlanClearId, Guid? PlanDetailId, string Reason, int? AuditState, string Creator, string AddTime, int? DelSign, DateTime? UpdateTime, string UpdatePerson, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanClear, new()
        {
            var builder = new StringBuilder();
            var paraList = new List<SqlParameter>();
            builder.Append("select * FROM " + "tdTraMS_PlanClear" + " where 1=1 ");
            if (PlanClearId != null)
            {
                builder.Append(" AND [PlanClearId] = @PlanClearId ");
                var para = new SqlParameter("@PlanClearId", SqlDbType.UniqueIdentifier, 16) { SqlValue = PlanClearId.Value };
                paraList.Add(para);
            }
            if (PlanDetailId != null)
            {
                builder.Append(" AND [PlanDetailId] = @PlanDetailId ");
                var para = new SqlParameter("@PlanDetailId", SqlDbType.UniqueIdentifier, 16) { SqlValue = PlanDetailId.Value };
                paraList.Add(para);
            }
            if (Reason != null)
            {
                builder.Append(" AND [Reason] like @Reason ");
                var para = new SqlParameter("@Reason", SqlDbType.NVarChar, 1024) { SqlValue = Reason };
                paraList.Add(para);
            }
            if (AuditState != null)
            {
                builder.Append(" AND [AuditState] = @AuditState ");
                var para = new SqlParameter("@AuditState", SqlDbType.Int, 4) { SqlValue = AuditState.Value };
                paraList.Add(para);
            }
            if (Creator != null)
            {
                builder.Append(" AND [Creator] like @Creator ");
                var para = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                paraList.Add(para);
            }
            // A null or empty year adds no date condition.
            if (!string.IsNullOrEmpty(AddTime))
            {
                builder.Append(" AND [AddTime] >= @StateTime  and AddTime<=@EndTime");

                // The bounds are built as text and sent as VarChar, leaving SQL Server to convert
                // them when comparing with the AddTime column. For example, a year YYYY gives
                // YYYY-1-1 00:00:00 through YYYY-12-31 23:59:59, both ends inclusive.
                var beginTime = AddTime + "-1-1 00:00:00";
                var endTime = AddTime + "-12-31 23:59:59";
                var para = new SqlParameter("@StateTime", SqlDbType.VarChar, 32) { SqlValue = beginTime };
                var endTimePara = new SqlParameter("@EndTime", SqlDbType.VarChar, 32) { SqlValue = endTime };
                paraList.Add(para);
                paraList.Add(endTimePara);
            }
            if (DelSign != null)
            {
                builder.Append(" AND [DelSign] = @DelSign ");
                var para = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign.Value };
                paraList.Add(para);
            }
            if (UpdateTime != null)
            {
                builder.Append(" AND [UpdateTime] = @UpdateTime ");
                var para = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                paraList.Add(para);
            }
            if (UpdatePerson != null)
            {
                builder.Append(" AND [UpdatePerson] like @UpdatePerson ");
                var para = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = UpdatePerson };
                paraList.Add(para);
            }
            var paras = paraList.ToArray();
            var sql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(builder, paras, pageInfo);
            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, paras);
            return TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanClear.DataTableToList<T>(dt);
        }
        #endregion  BasicMethod
        #region 销点接口
        /// <summary>
        /// Returns a paged DataTable of plan details along with their plan and any clear record,
        /// for the clearing screen. Each filter is optional, and several take a sentinel that means
        /// "no filter".
        /// </summary>
        public DataTable GetClear(string customerToken, string searchText, string CompanyType, Guid? LevelPlanId, int? YearInfo, int? PlanType, Guid? SrcId, string companyID, PageInfo pageInfo)
        {
            var builder = new StringBuilder();
            List<SqlParameter> list = new List<SqlParameter>();

            // The clear table is left-joined, so details with no clear record still appear; their
            // PlanClearId and AuditState are NULL and ClearsDelSign reads 0 through ISNULL. The
            // tdTraMS_PlanId join adds no selected columns.
            builder.Append("select detail.ChargerId,detail.AddTime,ISNULL(clears.DelSign,0) as  ClearsDelSign,clears.PlanClearId, clears.AuditState as AuditState,detail.PlanDetailId,plans.PlanId, detail.ClassName,detail.ClassCode,detail.HostUnitId, detail.PlanTime, detail.PlanType, detail.SrcId from tdTraMS_PlanDetail detail left join\r\ntdTraMS_Plan plans on detail.PlanId = plans.PlanId left join tdTraMS_PlanId planid on planid.PlanYearId = plans.PlanYearId\r\n        left join tdTraMS_PlanClear clears  on clears.PlanDetailId = detail.PlanDetailId where 1=1 ");
            
            
            // The search text is wrapped in % so it matches anywhere in the class name. For
            // example, "abc" becomes "%abc%".
            if (searchText != null && !string.IsNullOrEmpty(searchText))
            {
                builder.Append(" AND detail.ClassName  like @searchText ");
                var para = new SqlParameter("@searchText", SqlDbType.VarChar, 256) { SqlValue = "%"+searchText+"%" };
                list.Add(para);
            }
            // Unlike searchText, CompanyType gets no wildcards, so it matches only what the
            // caller's pattern allows.
            if (CompanyType != null && !string.IsNullOrEmpty(CompanyType))
            {
                builder.Append(" AND detail.CompanyType like @CompanyType ");
                var para = new SqlParameter("@CompanyType", SqlDbType.VarChar, 32) { SqlValue = CompanyType };
                list.Add(para);
            }
            // Guid.Empty is treated the same as null, so no LevelPlanId filter is added.
            if (LevelPlanId != null && LevelPlanId != Guid.Empty)
            {
                builder.Append(" AND detail.[LevelPlanId] = @LevelPlanId ");
                var para = new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier, 16) { SqlValue = LevelPlanId.Value };
                list.Add(para);
            }
            // A year of 0 means "any year".
            if (YearInfo != null && YearInfo != 0)
            {
                builder.Append(" AND detail.[YearInfo] = @YearInfo ");
                var para = new SqlParameter("@YearInfo", SqlDbType.Int, 4) { SqlValue = YearInfo.Value };
                list.Add(para);
            }
            // A PlanType of -1 means "any type".
            if (PlanType != null && PlanType != -1)
            {
                builder.Append(" AND detail.[PlanType] = @PlanType ");
                var para = new SqlParameter("@PlanType", SqlDbType.Int, 4) { SqlValue = PlanType.Value };
                list.Add(para);
            }
            if (SrcId != null)
            {
                builder.Append(" AND detail.[SrcId] = @SrcId ");
                var para = new SqlParameter("@SrcId", SqlDbType.UniqueIdentifier, 16) { SqlValue = SrcId.Value };
                list.Add(para);
            }
            // Requests made with that one specific customer token skip the company filter and see
            // all companies.
            if (!string.IsNullOrEmpty(companyID) && customerToken != "nettrmp.app.customer.lanvivo")
            {
                // Matches the company itself or any id that starts with it followed by a colon.
                // For example, "A1" matches "A1" and "A1:B2" but not "A12".
                builder.Append(" AND (plans.[CompanyID] = @CompanyID  or plans.[CompanyID] like  @CompanyID+':%') ");
                SqlParameter para = new SqlParameter("@CompanyID", SqlDbType.VarChar, 32) { SqlValue = companyID };
                list.Add(para);
            }
            // Always applied. Only undeleted details are returned, and because plans.AuditState
            // must equal 1, details whose plan is missing or not at AuditState 1 are dropped
            // despite the left join.
            builder.Append("  and detail.DelSign=0 and plans.AuditState=1");

            SqlParameter[] paras = list.ToArray();
            // Paging works as in Search, but the raw DataTable is returned without mapping to a
            // model.
            string sql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(builder, paras, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, paras, CommandType.Text);
        }
        #endregion 销点接口
    }
}
