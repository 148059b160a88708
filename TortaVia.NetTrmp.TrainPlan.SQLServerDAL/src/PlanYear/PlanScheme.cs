/*
 * Reads and writes rows of tdTraMS_PlanScheme in the SQL Server database that
 * DBConnection.GetSqlHelper resolves for a customer token. Add and Update bind the same thirteen
 * named values from one builder, and the row is keyed by PlanSchemeId. Delete issues a real
 * DELETE, so a removed scheme no longer appears in any later search, whatever DelSign filter is
 * used. Search appends one AND clause per supplied filter to a 1=1 base, hands the statement and
 * pageInfo to the paging helper, runs the result and maps the table to model objects.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

using TortaVia.NetTrmp.Common.SQLServerDAL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanYear
{
	/// <summary>
	/// SQLServerDAL PlanScheme
	/// </summary>
	public class PlanScheme : IPlanScheme
	{
        #region 增、删、改、SQL语句

        /// <summary>
        /// Placeholders bind by name to GetModelPara, so the column order here need not follow the
        /// parameter array, but every @ name used here must appear there.
        /// </summary>
        public static readonly string insertsql =
                "insert into [tdTraMS_PlanScheme]([PlanSchemeId],[LevelFlowId],[LevelPlanId],[LevelPlan],[MoudleCode],[YearInfo],[CompanyID],[AuditState],[Creator],[AddTime],[DelSign],[UpdateTime],[UpdatePerson]) values (@PlanSchemeId,@LevelFlowId,@LevelPlanId,@LevelPlan,@MoudleCode,@YearInfo,@CompanyID,@AuditState,@Creator,@AddTime,@DelSign,@UpdateTime,@UpdatePerson)";

        /// <summary>
        /// Overwrites all twelve non-key columns from the model, Creator, AddTime and DelSign
        /// included, so fields left at their defaults in the model replace the stored values.
        /// </summary>
        public static readonly string updatesql =
            "update [tdTraMS_PlanScheme] set [LevelFlowId]=@LevelFlowId,[LevelPlanId]=@LevelPlanId,[LevelPlan]=@LevelPlan,[MoudleCode]=@MoudleCode,[YearInfo]=@YearInfo,[CompanyID]=@CompanyID,[AuditState]=@AuditState,[Creator]=@Creator,[AddTime]=@AddTime,[DelSign]=@DelSign,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson WHERE [PlanSchemeId]=@PlanSchemeId";

        /// <summary>
        /// The VarChar parameters carry no size, so SqlClient infers each size from its value; only
        /// UpdateTime and UpdatePerson map null to DBNull.Value.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanScheme model)
        {
            SqlParameter[] parameters = new SqlParameter[]{
					   new SqlParameter("@PlanSchemeId", SqlDbType.UniqueIdentifier){SqlValue = model.PlanSchemeId},
					   new SqlParameter("@LevelFlowId", SqlDbType.UniqueIdentifier){SqlValue = model.LevelFlowId},
					   new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier){SqlValue = model.LevelPlanId},
					   new SqlParameter("@LevelPlan", SqlDbType.VarChar){SqlValue = model.LevelPlan},
					   new SqlParameter("@MoudleCode", SqlDbType.VarChar){SqlValue = model.MoudleCode},
					   new SqlParameter("@YearInfo", SqlDbType.Int){SqlValue = model.YearInfo},
					   new SqlParameter("@CompanyID", SqlDbType.VarChar){SqlValue = model.CompanyID},
					   new SqlParameter("@AuditState", SqlDbType.Int){SqlValue = model.AuditState},
					   new SqlParameter("@Creator", SqlDbType.VarChar){SqlValue = model.Creator},
					   new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue = model.AddTime},
					   new SqlParameter("@DelSign", SqlDbType.Int){SqlValue = model.DelSign},
					   new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue = model.UpdateTime??(object)DBNull.Value},
					   new SqlParameter("@UpdatePerson", SqlDbType.VarChar){SqlValue = model.UpdatePerson??(object)DBNull.Value},
            };


            return parameters;
        }
        #endregion
        
        #region 公共方法

        /// <summary>
        /// 增加一条
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanScheme model)
        {
            // True when the insert reports an affected row; exceptions thrown inside
            // ExecuteNonQuery pass through uncaught.
            int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), System.Data.CommandType.Text);
            return rows > 0;
        }
        
        /// <summary>
        /// 修改一条
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanScheme model)
        {
            // A PlanSchemeId with no matching row gives zero affected rows and false; nothing is
            // inserted.
            int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql,GetModelPara(model), System.Data.CommandType.Text);
            return rows > 0;
        }
        
        /// <summary>
        /// 删除一条
        /// </summary>
        public bool Delete(string customerToken, Guid PlanSchemeId)
        {
            // Removes the row outright, unlike the DelSign flag that Update and Search carry; a
            // second call with the same id finds nothing and returns false.
            var strSql = "DELETE FROM [tdTraMS_PlanScheme] WHERE  [PlanSchemeId]=@PlanSchemeId ";
			SqlParameter[] list ={
					new SqlParameter("@PlanSchemeId", SqlDbType.UniqueIdentifier){SqlValue = PlanSchemeId},
			};

            int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql, list, System.Data.CommandType.Text);
            return rows > 0;
        }

        /// <summary>
        /// 查询记录
        /// </summary>
		public List<T> Search<T>(string customerToken, Guid? PlanSchemeId, Guid? LevelFlowId, Guid? LevelPlanId, string LevelPlan, string MoudleCode, int? YearInfo, string CompanyID, int? AuditState, string Creator, DateTime? AddTime, int? DelSign, DateTime? UpdateTime, string UpdatePerson, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanScheme, new()
		{
		    StringBuilder strSql = new StringBuilder();
		    List<SqlParameter> list = new List<SqlParameter>();
		    // The 1=1 base lets each supplied filter start with AND; with none supplied every row
		    // is returned, subject to paging.
		    strSql.Append("SELECT * FROM [tdTraMS_PlanScheme] WHERE 1=1 ");
            if (PlanSchemeId.HasValue)
            {
                strSql.Append(" AND [PlanSchemeId] = @PlanSchemeId ");
                SqlParameter parameter = new SqlParameter("@PlanSchemeId", SqlDbType.UniqueIdentifier, 16) {SqlValue = PlanSchemeId.Value};
                    list.Add(parameter);
            }
            // Guid filters compare for exact equality; a null argument skips the clause, so null
            // never searches for NULL columns.
            if (LevelFlowId.HasValue)
            {
                strSql.Append(" AND [LevelFlowId] = @LevelFlowId ");
                SqlParameter parameter = new SqlParameter("@LevelFlowId", SqlDbType.UniqueIdentifier, 16) {SqlValue = LevelFlowId.Value};
                    list.Add(parameter);
            }
            if (LevelPlanId.HasValue)
            {
                strSql.Append(" AND [LevelPlanId] = @LevelPlanId ");
                SqlParameter parameter = new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier, 16) {SqlValue = LevelPlanId.Value};
                    list.Add(parameter);
            }
            // Non-null text filters use LIKE with the value as the pattern and no added wildcards,
            // so 'A' matches only 'A', and a substring search needs '%A%' from the caller; an
            // empty string still adds a clause.
            if (LevelPlan!=null)
            {
                strSql.Append(" AND [LevelPlan] like @LevelPlan ");
                // The parameter size is inferred from the LevelPlan filter, so the whole value is
                // compared.
                SqlParameter parameter = new SqlParameter("@LevelPlan", SqlDbType.VarChar) {SqlValue = LevelPlan};
                    list.Add(parameter);
            }
            if (MoudleCode!=null)
            {
                // MoudleCode, CompanyID, Creator and UpdatePerson declare a size of 32, so a
                // pattern longer than 32 characters is sent cut to its first 32.
                strSql.Append(" AND [MoudleCode] like @MoudleCode ");
                SqlParameter parameter = new SqlParameter("@MoudleCode", SqlDbType.VarChar, 32) {SqlValue = MoudleCode};
                    list.Add(parameter);
            }
            // YearInfo, AuditState and DelSign compare for equality only, so a range such as
            // several years needs separate calls.
            if (YearInfo.HasValue)
            {
                strSql.Append(" AND [YearInfo] = @YearInfo ");
                SqlParameter parameter = new SqlParameter("@YearInfo", SqlDbType.Int, 4) {SqlValue = YearInfo.Value};
                    list.Add(parameter);
            }
            if (CompanyID!=null)
            {
                strSql.Append(" AND [CompanyID] like @CompanyID ");
                SqlParameter parameter = new SqlParameter("@CompanyID", SqlDbType.VarChar, 32) {SqlValue = CompanyID};
                    list.Add(parameter);
            }
            if (AuditState.HasValue)
            {
                strSql.Append(" AND [AuditState] = @AuditState ");
                SqlParameter parameter = new SqlParameter("@AuditState", SqlDbType.Int, 4) {SqlValue = AuditState.Value};
                    list.Add(parameter);
            }
            if (Creator!=null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.VarChar, 32) {SqlValue = Creator};
                    list.Add(parameter);
            }
            // AddTime and UpdateTime must equal the stored DateTime exactly, including the time of
            // day.
            if (AddTime.HasValue)
            {
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter parameter = new SqlParameter("@AddTime", SqlDbType.DateTime) {SqlValue = AddTime.Value};
                    list.Add(parameter);
            }
            if (DelSign.HasValue)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter parameter = new SqlParameter("@DelSign", SqlDbType.Int, 4) {SqlValue = DelSign.Value};
                    list.Add(parameter);
            }
            if (UpdateTime.HasValue)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime) {SqlValue = UpdateTime.Value};
                    list.Add(parameter);
            }
            if (UpdatePerson!=null)
            {
                strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter parameter = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) {SqlValue = UpdatePerson};
                    list.Add(parameter);
            }

		    SqlParameter[] parameters = list.ToArray();
            // The executed text is what DoPageInfo returns for the filtered statement and
            // pageInfo, run with the filter parameters gathered above; the helper is resolved from
            // the customer token for each call.
            var fullSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameters, pageInfo);
            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(fullSql, parameters, System.Data.CommandType.Text);
            // DataTableToList on the model maps each row into T, which the constraint limits to
            // PlanScheme or a subclass with a parameterless constructor.
            return TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanScheme.DataTableToList<T>(dt);
		}
		#endregion
    }
}
