/*
 * Reads and writes rows of the tdTraMS_PlanYear table through the SqlHelper that DBConnection
 * returns for a customer token. Add and Update share one parameter builder, GetModelPara, so both
 * statements bind the same sixteen named values, and Update uses @PlanYearId only in its WHERE
 * clause. Delete does not remove the row: it sets DelSign to 1 and stamps the update fields.
 * Search adds one parameterised condition for each filter that has a value, passes the query to
 * DoPageInfo for paging, and maps the returned table to model objects.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanYear
{
    public class PlanYear : IPlanYear
    {
        /// <summary>
        /// Builds the shared parameter array for insertsql and updatesql from every column of the
        /// model. Parameters are bound by name, so their order here does not need to match the
        /// column order in either statement.
        /// </summary>
        public static SqlParameter[] GetModelPara(TrainPlan.Model.PlanYear.PlanYear model)
        {
            // AccountNumber, PublishPerson, UpdateTime and UpdatePerson are turned into DBNull
            // when they are null. ADO.NET does not send a parameter whose value is null, and the
            // command then fails because the parameter was not supplied. The other values are
            // passed as they are.
            SqlParameter[] parameters = {
                new SqlParameter("@PlanYearId",SqlDbType.UniqueIdentifier){ SqlValue= model.PlanYearId},
		        new SqlParameter("@LevelFlowId",SqlDbType.UniqueIdentifier){ SqlValue= model.LevelFlowId},
		        new SqlParameter("@LevelPlanId",SqlDbType.UniqueIdentifier){ SqlValue= model.LevelPlanId},
		        new SqlParameter("@LevelPlan",SqlDbType.VarChar){ SqlValue= model.LevelPlan},
		        new SqlParameter("@MoudleCode",SqlDbType.VarChar){ SqlValue= model.MoudleCode},
		        new SqlParameter("@YearInfo",SqlDbType.Int){ SqlValue= model.YearInfo},
		        new SqlParameter("@CompanyID",SqlDbType.VarChar){ SqlValue= model.CompanyID},
		        new SqlParameter("@AccountNumber",SqlDbType.VarChar){ SqlValue= (Object)model.AccountNumber??DBNull.Value},
		        new SqlParameter("@AuditState",SqlDbType.Int){ SqlValue= model.AuditState},
                new SqlParameter("@SumPublishState",SqlDbType.Int){ SqlValue= model.SumPublishState},
                new SqlParameter("@PublishPerson",SqlDbType.VarChar){ SqlValue= (Object)model.PublishPerson??DBNull.Value},
                new SqlParameter("@Creator",SqlDbType.VarChar){ SqlValue= model.Creator},
                new SqlParameter("@AddTime",SqlDbType.DateTime){ SqlValue= model.AddTime},
                new SqlParameter("@UpdateTime",SqlDbType.DateTime){ SqlValue= model.UpdateTime??(Object)DBNull.Value},
                new SqlParameter("@UpdatePerson",SqlDbType.VarChar){ SqlValue= (Object)model.UpdatePerson??DBNull.Value},
                new SqlParameter("@DelSign",SqlDbType.Int){ SqlValue= model.DelSign}
			};
            return parameters;
        }
        /// <summary>
        /// Returns true when the insert affects at least one row. Any error raised by
        /// ExecuteNonQuery goes to the caller unchanged.
        /// </summary>
        public bool Add(string customerToken, TrainPlan.Model.PlanYear.PlanYear model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// Overwrites every column, including Creator and AddTime, of the row whose PlanYearId
        /// matches the model. The caller must therefore pass a fully loaded model. It returns false
        /// when no row has that id.
        /// </summary>
        public bool Update(string customerToken, TrainPlan.Model.PlanYear.PlanYear model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        public static readonly string insertsql = "insert into [tdTraMS_PlanYear]([PlanYearId],[LevelFlowId],[LevelPlanId],[LevelPlan],[MoudleCode],[YearInfo],[CompanyID],[AccountNumber],[AuditState],[SumPublishState],[PublishPerson],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign]) values (@PlanYearId,@LevelFlowId,@LevelPlanId,@LevelPlan,@MoudleCode,@YearInfo,@CompanyID,@AccountNumber,@AuditState,@SumPublishState,@PublishPerson,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign)";
        public static readonly string updatesql = "update [tdTraMS_PlanYear] set [LevelFlowId]=@LevelFlowId,[LevelPlanId]=@LevelPlanId,[LevelPlan]=@LevelPlan,[MoudleCode]=@MoudleCode,[YearInfo]=@YearInfo,[CompanyID]=@CompanyID,[AccountNumber]=@AccountNumber,[AuditState]=@AuditState,[SumPublishState]=@SumPublishState,[PublishPerson]=@PublishPerson,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign WHERE [PlanYearId]=@PlanYearId";

        /// <summary>
        /// Performs a soft delete by setting DelSign to 1 rather than removing the row. It records
        /// who made the change and returns false when no row has the given id.
        /// </summary>
        public bool Delete(string customerToken, Guid PlanYearId, string curUsername)
        {
            StringBuilder strSql = new StringBuilder();
            // getdate() takes the timestamp from the database server's clock, not from the
            // application's clock.
            strSql.Append("update [tdTraMS_PlanYear] set DelSign=1,UpdateTime=getdate(),UpdatePerson=@CurUsername ");
            strSql.Append(" where  [PlanYearId]=@ID ");
            List<SqlParameter> listParam = new List<SqlParameter>();
            listParam.Add(new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16));
            listParam.Add(new SqlParameter("@CurUsername", SqlDbType.VarChar, 32));
            // The values are assigned by list index, so index 0 must stay @ID and index 1 must
            // stay @CurUsername, in the order they were added above.
            listParam[0].Value = PlanYearId;
            listParam[1].Value = curUsername;
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), listParam.ToArray(), CommandType.Text) > 0;
        }
        /// <summary>
        /// Each filter argument that has a value adds one AND condition and one parameter. Null
        /// arguments leave that column unfiltered, so with every filter null the query returns all
        /// rows, subject only to paging.
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? PlanYearId, Guid? LevelFlowId, Guid? LevelPlanId, string LevelPlan, string MoudleCode, int? YearInfo, string CompanyID, string AccountNumber, int? AuditState, int? SumPublishState, string PublishPerson, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, PageInfo pageInfo)
            where T : TrainPlan.Model.PlanYear.PlanYear, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> listParam = new List<SqlParameter>();
            // WHERE 1=1 lets every optional condition begin with AND, whichever filters come
            // first. For example, YearInfo = 5 and AuditState = 1 give "WHERE 1=1 AND [YearInfo] =
            // @YearInfo AND [AuditState] = @AuditState" with two parameters.
            strSql.Append("SELECT * FROM [tdTraMS_PlanYear] WHERE 1=1 ");
            if (PlanYearId != null)
            {
                strSql.Append(" AND [PlanYearId] = @PlanYearId ");
                SqlParameter pSearchValue = new SqlParameter("@PlanYearId", SqlDbType.UniqueIdentifier, 16) { SqlValue = PlanYearId.Value };
                listParam.Add(pSearchValue);
            }
            if (LevelFlowId != null)
            {
                strSql.Append(" AND [LevelFlowId] = @LevelFlowId ");
                SqlParameter pSearchValue = new SqlParameter("@LevelFlowId", SqlDbType.UniqueIdentifier, 16) { SqlValue = LevelFlowId.Value };
                listParam.Add(pSearchValue);
            }
            if (LevelPlanId != null)
            {
                strSql.Append(" AND [LevelPlanId] = @LevelPlanId ");
                SqlParameter pSearchValue = new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier, 16) { SqlValue = LevelPlanId.Value };
                listParam.Add(pSearchValue);
            }
            // LevelPlan is tested only for null, so an empty string still adds "like ''". That
            // condition matches only rows whose LevelPlan is empty.
            if (LevelPlan != null)
            {
                // LIKE receives the caller's text unchanged, so the caller must include any %
                // wildcards. Without wildcards the condition behaves like equality.
                strSql.Append(" AND [LevelPlan] like @LevelPlan ");
                SqlParameter pSearchValue = new SqlParameter("@LevelPlan", SqlDbType.VarChar, 16) { SqlValue = LevelPlan };
                listParam.Add(pSearchValue);
            }
            // MoudleCode is skipped when it is null or empty, unlike the string filters around it,
            // which are skipped only when null.
            if (!String.IsNullOrEmpty(MoudleCode))
            {
                strSql.Append(" AND [MoudleCode] like @MoudleCode ");
                SqlParameter pSearchValue = new SqlParameter("@MoudleCode", SqlDbType.VarChar, 32) { SqlValue = MoudleCode };
                listParam.Add(pSearchValue);
            }
            if (YearInfo != null)
            {
                strSql.Append(" AND [YearInfo] = @YearInfo ");
                SqlParameter pSearchValue = new SqlParameter("@YearInfo", SqlDbType.Int, 4) { SqlValue = YearInfo.Value };
                listParam.Add(pSearchValue);
            }
            if (CompanyID != null)
            {
                // The second condition appends '%', so the value acts as a prefix. For example,
                // "01" matches both "01" and "0102".
                strSql.Append(" AND ([CompanyID] like @CompanyID  or  [CompanyID] like @CompanyID+'%') ");
                SqlParameter pSearchValue = new SqlParameter("@CompanyID", SqlDbType.VarChar, 32) { SqlValue = CompanyID };
                listParam.Add(pSearchValue);
            }
            if (AccountNumber != null)
            {
                strSql.Append(" AND [AccountNumber] like @AccountNumber ");
                SqlParameter pSearchValue = new SqlParameter("@AccountNumber", SqlDbType.VarChar, 64) { SqlValue = AccountNumber };
                listParam.Add(pSearchValue);
            }
            if (AuditState != null)
            {
                strSql.Append(" AND [AuditState] = @AuditState ");
                SqlParameter pSearchValue = new SqlParameter("@AuditState", SqlDbType.Int, 4) { SqlValue = AuditState.Value };
                listParam.Add(pSearchValue);
            }
            if (SumPublishState != null)
            {
                strSql.Append(" AND [SumPublishState] = @SumPublishState ");
                SqlParameter pSearchValue = new SqlParameter("@SumPublishState", SqlDbType.Int, 4) { SqlValue = SumPublishState.Value };
                listParam.Add(pSearchValue);
            }
            if (PublishPerson != null)
            {
                strSql.Append(" AND [PublishPerson] like @PublishPerson ");
                SqlParameter pSearchValue = new SqlParameter("@PublishPerson", SqlDbType.VarChar, 32) { SqlValue = PublishPerson };
                listParam.Add(pSearchValue);
            }
            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter pSearchValue = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                listParam.Add(pSearchValue);
            }
            if (AddTime != null)
            {
                // AddTime and UpdateTime are compared for exact equality, so only rows stored with
                // that exact timestamp match.
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter pSearchValue = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value };
                listParam.Add(pSearchValue);
            }
            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter pSearchValue = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                listParam.Add(pSearchValue);
            }
            if (UpdatePerson != null)
            {
                strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter pSearchValue = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = UpdatePerson };
                listParam.Add(pSearchValue);
            }
            // When DelSign is null, rows are returned whatever their DelSign value, including rows
            // that Delete has marked with 1.
            if (DelSign != null)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter pSearchValue = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign.Value };
                listParam.Add(pSearchValue);
            }
            SqlParameter[] parameters = listParam.ToArray();
            // DoPageInfo turns the filter query and pageInfo into the SQL that is run. The same
            // parameter array is then passed to ExecuteDataTable with that SQL.
            string strSearchSql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, parameters, pageInfo);
            DataTable searchDt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSearchSql, parameters, CommandType.Text);
            // The model's DataTableToList converts the rows of the result table into the list of T
            // that is returned.
            return TrainPlan.Model.PlanYear.PlanYear.DataTableToList<T>(searchDt);
        }
    }
}
