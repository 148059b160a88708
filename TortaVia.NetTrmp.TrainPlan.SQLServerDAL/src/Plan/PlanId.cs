/*
 * Reads and writes rows of the tdTraMS_PlanId table for the plan model, each call getting its
 * database helper from DBConnection by the customer token it is given. Add and Update share one
 * parameter builder, so the placeholder names in both SQL strings must match the fourteen
 * parameters it makes. Exists and Delete narrow a PlanYearId match with optional extra columns,
 * while Search builds an open filter from any supplied values, hands it to the paging helper and
 * maps the result rows into the caller's model type.
 */
using TortaVia.Logger;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Plan;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Plan
{
    /// <summary>
    /// Holds no instance state, so one instance can serve many calls; every query text is built or
    /// chosen per call.
    /// </summary>
    public class PlanId : IPlanId
    {
		//插入数据
		public static readonly string insertsql = "insert into [tdTraMS_PlanId]([PlanYearId],[MoudleCode],[YearInfo],[CompanyID],[Creator],AuditState,SumPublishState,[AddTime],[UpdateTime],[UpdatePerson],[DelSign],[LevelPlan],[LevelPlanId],LevelFlowId) values (@PlanYearId,@MoudleCode,@YearInfo,@CompanyID,@Creator,@AuditState,@SumPublishState,@AddTime,@UpdateTime,@UpdatePerson,@DelSign,@LevelPlan,@LevelPlanId,@LevelFlowId)";
		
		//更新数据
		public static readonly string updatesql = "update [tdTraMS_PlanId] set [MoudleCode]=@MoudleCode,[YearInfo]=@YearInfo,[CompanyID]=@CompanyID,[Creator]=@Creator,[AddTime]=@AddTime,AuditState=@AuditState,SumPublishState=@SumPublishState,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign,[LevelPlan]=@LevelPlan,[LevelPlanId]=@LevelPlanId,LevelFlowId=@LevelFlowId where [PlanYearId]=@PlanYearId";
		
        public PlanId()
        {}
       
        /// <summary>
        /// Builds the fourteen parameters used by both insertsql and updatesql. A nullable
        /// UpdateTime and a null UpdatePerson are sent as DBNull.Value. Every other value is passed
        /// straight from the model.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId model)
        {           
            SqlParameter[] spa = 
            {   
                new SqlParameter("@PlanYearId", SqlDbType.UniqueIdentifier,16) {SqlValue = model.PlanYearId},

                new SqlParameter("@MoudleCode", SqlDbType.VarChar,32) {SqlValue = model.MoudleCode},

                new SqlParameter("@YearInfo", SqlDbType.Int,4) {SqlValue = model.YearInfo},

                new SqlParameter("@CompanyID", SqlDbType.VarChar,32) {SqlValue = model.CompanyID},

                new SqlParameter("@Creator", SqlDbType.VarChar,32) {SqlValue = model.Creator},
                new SqlParameter("@AuditState", SqlDbType.Int,4) {SqlValue = model.AuditState},

                new SqlParameter("@SumPublishState", SqlDbType.Int,4) {SqlValue = model.SumPublishState},

                new SqlParameter("@AddTime", SqlDbType.DateTime) {SqlValue = model.AddTime},

                new SqlParameter("@UpdateTime", SqlDbType.DateTime) {SqlValue = model.UpdateTime.HasValue ? model.UpdateTime.Value : (object)DBNull.Value},

                new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32) {SqlValue = model.UpdatePerson ?? (object)DBNull.Value},

                new SqlParameter("@DelSign", SqlDbType.Int,4) {SqlValue = model.DelSign},

                new SqlParameter("@LevelPlan", SqlDbType.VarChar,16) {SqlValue = model.LevelPlan},

                new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier,16) {SqlValue = model.LevelPlanId},

                new SqlParameter("@LevelFlowId", SqlDbType.UniqueIdentifier,16) {SqlValue = model.LevelFlowId},              
            };
            // A new array is made on each call, so no parameter object is shared between commands.
            return spa;
        }

        /// <summary>
        /// 判断是否存在
        /// </summary>
        public bool Exists(string customerToken, Guid PlanYearId, string MoudleCode, int? YearInfo, string CompanyID)
        {
			// Counts rows with the given PlanYearId, and each other filter is added only when it
			// has content. For example, with MoudleCode "  ", a YearInfo value and CompanyID null,
			// only the YearInfo condition is appended, giving two parameters.
			StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from [tdTraMS_PlanId]");
            strSql.Append(" where  [PlanYearId]=@PlanYearId ");
			List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@PlanYearId", SqlDbType.UniqueIdentifier,16) { Value = PlanYearId });

            // Blank or whitespace-only strings are treated like null here and add no condition,
            // unlike Search, which filters on any non-null string.
            if (!string.IsNullOrWhiteSpace(MoudleCode))
            {
                strSql.Append(" AND [MoudleCode] = @MoudleCode ");
                parameters.Add(new SqlParameter("@MoudleCode", SqlDbType.VarChar, 32) { Value = MoudleCode });
            }
            if (YearInfo.HasValue)
            {
                strSql.Append(" AND [YearInfo] = @YearInfo ");
                parameters.Add(new SqlParameter("@YearInfo", SqlDbType.Int, 4) { Value = YearInfo.Value });
            }
            if (!string.IsNullOrWhiteSpace(CompanyID))
            {
                strSql.Append(" AND [CompanyID] = @CompanyID ");
                parameters.Add(new SqlParameter("@CompanyID", SqlDbType.VarChar, 32) { Value = CompanyID });
            }
            // The text and parameters are passed to SqlHelper_Extend.Exists, which supplies the
            // boolean result.
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), parameters.ToArray());
        }
		
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId model)
        {
			// Returns true when at least one row was inserted.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId model)
        {
			// Matches on PlanYearId alone. It returns false when no row has that id, and nothing
			// is inserted in that case.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 删除一条数据
        ///</summary>
        public bool Delete(string customerToken, Guid PlanYearId, string MoudleCode, int? YearInfo, string CompanyID)
        {
			// With only PlanYearId supplied, every row carrying that id is removed, whatever its
			// other columns hold. The filters follow the same blank-string rule as Exists.
			StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_PlanId] ");
            strSql.Append(" where  [PlanYearId]=@PlanYearId ");
			List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@PlanYearId", SqlDbType.UniqueIdentifier,16) { Value = PlanYearId });

            if (!string.IsNullOrWhiteSpace(MoudleCode))
            {
                strSql.Append(" AND [MoudleCode] = @MoudleCode ");
                parameters.Add(new SqlParameter("@MoudleCode", SqlDbType.VarChar, 32) { Value = MoudleCode });
            }
            if (YearInfo.HasValue)
            {
                strSql.Append(" AND [YearInfo] = @YearInfo ");
                parameters.Add(new SqlParameter("@YearInfo", SqlDbType.Int, 4) { Value = YearInfo.Value });
            }
            if (!string.IsNullOrWhiteSpace(CompanyID))
            {
                strSql.Append(" AND [CompanyID] = @CompanyID ");
                parameters.Add(new SqlParameter("@CompanyID", SqlDbType.VarChar, 32) { Value = CompanyID });
            }
            // Returns true if any row was deleted, so deleting an absent row yields false rather
            // than an error.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters.ToArray(), CommandType.Text) > 0;
        }

        /// <summary>
        /// Each null argument adds no condition, so calling with all nulls selects the whole table,
        /// subject to pageInfo. T must derive from the plan model so that DataTableToList can fill
        /// it.
        /// </summary>
        public List<T> Search<T>(string customerToken
				, Guid? PlanYearId
				, string MoudleCode
				, int? YearInfo
				, string CompanyID
				, string Creator
				, DateTime? AddTime
				, DateTime? UpdateTime
				, string UpdatePerson
				, int? DelSign
				, string LevelPlan
				, Guid? LevelPlanId
                , Guid? LevelFlowId
                , int? AuditState
                ,PageInfo pageInfo
			) where T : TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId, new()
        {
            StringBuilder sqlStr = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();
            // The always-true "1=1" lets every optional condition below start with AND, whichever
            // of them is present.
            sqlStr.Append("select * FROM tdTraMS_PlanId where 1=1 ");


            #region sqlwhere

            if (PlanYearId.HasValue)
            {
                sqlStr.Append(" AND [PlanYearId] = @PlanYearId ");
                SqlParameter parameter = new SqlParameter("@PlanYearId", SqlDbType.UniqueIdentifier,16) {SqlValue = PlanYearId.Value };
                parameters.Add(parameter);
            }

            // String filters use LIKE with the value exactly as given, and no wildcards are added.
            // A caller wanting a partial match must include % itself, and an empty string matches
            // only empty values.
            if (MoudleCode != null)
            {
                sqlStr.Append(" AND [MoudleCode] like @MoudleCode ");
                SqlParameter parameter = new SqlParameter("@MoudleCode", SqlDbType.VarChar,32) {SqlValue = MoudleCode };
                parameters.Add(parameter);
            }

            if (YearInfo.HasValue)
            {
                sqlStr.Append(" AND [YearInfo] = @YearInfo ");
                SqlParameter parameter = new SqlParameter("@YearInfo", SqlDbType.Int,4) {SqlValue = YearInfo.Value };
                parameters.Add(parameter);
            }

            if (CompanyID != null)
            {
                sqlStr.Append(" AND [CompanyID] like @CompanyID ");
                SqlParameter parameter = new SqlParameter("@CompanyID", SqlDbType.VarChar,32) {SqlValue = CompanyID };
                parameters.Add(parameter);
            }

            if (Creator != null)
            {
                sqlStr.Append(" AND [Creator] like @Creator ");
                SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.VarChar,32) {SqlValue = Creator };
                parameters.Add(parameter);
            }

            // Time filters compare with equality, so a row is returned only when its stored
            // DateTime equals the argument exactly.
            if (AddTime.HasValue)
            {
                sqlStr.Append(" AND [AddTime] = @AddTime ");
                SqlParameter parameter = new SqlParameter("@AddTime", SqlDbType.DateTime) {SqlValue = AddTime.Value };
                parameters.Add(parameter);
            }

            if (UpdateTime.HasValue)
            {
                sqlStr.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime) {SqlValue = UpdateTime.Value };
                parameters.Add(parameter);
            }

            if (UpdatePerson != null)
            {
                sqlStr.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter parameter = new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32) {SqlValue = UpdatePerson };
                parameters.Add(parameter);
            }

            if (DelSign.HasValue)
            {
                sqlStr.Append(" AND [DelSign] = @DelSign ");
                SqlParameter parameter = new SqlParameter("@DelSign", SqlDbType.Int,4) {SqlValue = DelSign.Value };
                parameters.Add(parameter);
            }

            if (LevelPlan != null)
            {
                sqlStr.Append(" AND [LevelPlan] like @LevelPlan ");
                SqlParameter parameter = new SqlParameter("@LevelPlan", SqlDbType.VarChar,16) {SqlValue = LevelPlan };
                parameters.Add(parameter);
            }

            if (LevelPlanId.HasValue)
            {
                sqlStr.Append(" AND [LevelPlanId] = @LevelPlanId ");
                SqlParameter parameter = new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier,16) {SqlValue = LevelPlanId.Value };
                parameters.Add(parameter);
            }

            if (LevelFlowId.HasValue)
            {
                sqlStr.Append(" AND [LevelFlowId] = @LevelFlowId ");
                SqlParameter parameter = new SqlParameter("@LevelFlowId", SqlDbType.UniqueIdentifier,16) {SqlValue = LevelFlowId.Value };
                parameters.Add(parameter);
            }
            if (AuditState.HasValue)
            {
                sqlStr.Append(" AND [AuditState] = @AuditState ");
                SqlParameter parameter = new SqlParameter("@AuditState", SqlDbType.Int, 16) { SqlValue = AuditState.Value };
                parameters.Add(parameter);
            }
            #endregion
            // The same parameter array goes to the paging helper and to the final execution, so
            // the SQL text returned by DoPageInfo must use only these placeholder names.
            SqlParameter[] parametersArray = parameters.ToArray();

            // DoPageInfo takes the filter text and pageInfo and returns the SQL that is actually
            // run. sqlStr itself is not executed.
            string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), sqlStr, parametersArray, pageInfo);

            // A helper is fetched again from DBConnection with the same customer token, rather
            // than reusing the one passed to DoPageInfo.
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parametersArray, CommandType.Text);

            // The rows are converted by the model's static DataTableToList into a list of T, and
            // that list is returned.
            return TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId.DataTableToList<T>(dt);
        }
    }
}
