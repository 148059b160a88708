/*
 * Reads and writes rows of the tdTraMS_PlanMonthInfo table, getting a SQL helper for each call
 * from DBConnection.GetSqlHelper by the caller's customerToken. Add and Update run the two static
 * statements with the full parameter set built by GetModelPara. Exists and Delete match on
 * PlanMonthID and, when given, year and month. Search and GetList build the same optional AND
 * filters, let the helper's DoPageInfo rewrite the query for paging, then return typed models or
 * the raw DataTable. The class has no instance state, only the two static SQL strings.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.PlanMonth;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
using TortaVia.Utility.DataBase;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanMonth
{
	/// <summary>
	/// 数据访问：月度计划信息表
	/// </summary>
	public class Info : IDAL.PlanMonth.IInfo
	{
		public Info()
		{
		}
		#region  ExtensionMethod


		public static readonly string insertsql="insert into [tdTraMS_PlanMonthInfo]([PlanMonthID],[LevelFlowID],[LevelPlanID],[LevelPlan],[MoudleCode],[YearInfo],[MonthInfo],[CompanyID],[AccountNumber],[AuditState],[SumPublishState],[PublishPerson],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign]) values (@PlanMonthID,@LevelFlowID,@LevelPlanID,@LevelPlan,@MoudleCode,@YearInfo,@MonthInfo,@CompanyID,@AccountNumber,@AuditState,@SumPublishState,@PublishPerson,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign)";
		/// <summary>
		/// Keyed on PlanMonthID and overwrites every other column, including AddTime and Creator,
		/// so the model passed in must carry the values to keep, not only the changed ones.
		/// </summary>
		public static readonly string updatesql="update [tdTraMS_PlanMonthInfo] set [LevelFlowID]=@LevelFlowID,[LevelPlanID]=@LevelPlanID,[LevelPlan]=@LevelPlan,[MoudleCode]=@MoudleCode,[YearInfo]=@YearInfo,[MonthInfo]=@MonthInfo,[CompanyID]=@CompanyID,[AccountNumber]=@AccountNumber,[AuditState]=@AuditState,[SumPublishState]=@SumPublishState,[PublishPerson]=@PublishPerson,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign where [PlanMonthID]=@PlanMonthID";

        public static SqlParameter[] GetModelPara(Model.PlanMonth.Info model)
        {
            // The sizes cap what is sent: SqlClient cuts a longer string to the parameter's Size,
            // so a 20-character LevelPlan would reach the table as its first 16.
            SqlParameter[] parameters = {
					new SqlParameter("@PlanMonthID", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@LevelFlowID", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@LevelPlanID", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@LevelPlan", SqlDbType.VarChar,16),
					new SqlParameter("@MoudleCode", SqlDbType.VarChar,32),
					new SqlParameter("@YearInfo", SqlDbType.Int,4),
					new SqlParameter("@MonthInfo", SqlDbType.Int,4),
					new SqlParameter("@CompanyID", SqlDbType.VarChar,32),
					new SqlParameter("@AccountNumber", SqlDbType.VarChar,64),
					new SqlParameter("@AuditState", SqlDbType.Int,4),
					new SqlParameter("@SumPublishState", SqlDbType.Int,4),
					new SqlParameter("@PublishPerson", SqlDbType.NVarChar,32),
					new SqlParameter("@Creator", SqlDbType.VarChar,32),
					new SqlParameter("@AddTime", SqlDbType.DateTime),
					new SqlParameter("@UpdateTime", SqlDbType.DateTime),
					new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32),
					new SqlParameter("@DelSign", SqlDbType.Int,4)};

				// The indexes below depend on the declaration order above; a new column must be
				// added at the same position in both places, or values land in the wrong
				// parameters.
				parameters[0].Value = model.PlanMonthID;
				parameters[1].Value = model.LevelFlowID;
				parameters[2].Value = model.LevelPlanID;
				parameters[3].Value = model.LevelPlan;
				parameters[4].Value = model.MoudleCode;
				parameters[5].Value = model.YearInfo;
				parameters[6].Value = model.MonthInfo;
				parameters[7].Value = model.CompanyID;
				parameters[8].Value = model.AccountNumber;
				parameters[9].Value = model.AuditState;
				parameters[10].Value = model.SumPublishState;
				parameters[11].Value = model.PublishPerson;
				parameters[12].Value = model.Creator;
				parameters[13].Value = model.AddTime;

				// A parameter whose Value is a C# null counts as not supplied and the command
				// fails, so a missing UpdateTime has to be sent as DBNull to store NULL.
				if (!model.UpdateTime.HasValue)
					parameters[14].Value = DBNull.Value;
				else
					parameters[14].Value = model.UpdateTime;

				// Empty or whitespace-only names are stored as NULL, e.g. "  " becomes NULL; this
				// matches the "is null" branch of the UpdatePerson filter in Search and GetList.
				if (string.IsNullOrWhiteSpace(model.UpdatePerson))
					parameters[15].Value = DBNull.Value;
				else
					parameters[15].Value = model.UpdatePerson;

				parameters[16].Value = model.DelSign;
            return parameters;
        }
        #endregion  ExtensionMethod

        #region  BasicMethod
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string customerToken, Guid PlanMonthID,int? YearInfo,int? MonthInfo)
        {
            // Counts rows and lets the helper's Exists turn the count query into the boolean
            // answer.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from [tdTraMS_PlanMonthInfo]");
			strSql.Append(" where  [PlanMonthID]=@PlanMonthID ");
			List<SqlParameter> SqlParamList = new List<SqlParameter>();
			SqlParamList.Add(new SqlParameter("@PlanMonthID", SqlDbType.UniqueIdentifier,16));
			// The parameter just added is always the last in the list, so Count-1 addresses it
			// without keeping a separate variable.
			SqlParamList[SqlParamList.Count-1].Value = PlanMonthID;
			// Without a year or month only the ID is matched; each supplied value narrows the
			// match to rows that also carry that year or month.
			if (YearInfo.HasValue)
			{
				strSql.Append(" AND [YearInfo] = @YearInfo ");
				SqlParamList.Add(new SqlParameter("@YearInfo", SqlDbType.Int,4));
				SqlParamList[SqlParamList.Count - 1].Value = YearInfo.Value;
			}
			if (MonthInfo.HasValue)
			{
				strSql.Append(" AND [MonthInfo] = @MonthInfo ");
				SqlParamList.Add(new SqlParameter("@MonthInfo", SqlDbType.Int,4));
				SqlParamList[SqlParamList.Count - 1].Value = MonthInfo.Value;
			}
            return DBConnection.GetSqlHelper(customerToken).Exists(strSql.ToString(), SqlParamList.ToArray());
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, Model.PlanMonth.Info model)
        {
            // True when the insert affected at least one row; database errors such as a duplicate
            // PlanMonthID surface from the helper rather than as false.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, Model.PlanMonth.Info model)
        {
            // Returns false when no row has the model's PlanMonthID, since zero rows are then
            // affected.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid PlanMonthID,int? YearInfo,int? MonthInfo)
        {
            // Removes the rows outright instead of setting DelSign; the filter is built exactly as
            // in Exists.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_PlanMonthInfo] ");
            strSql.Append(" where  [PlanMonthID]=@PlanMonthID ");
			List<SqlParameter> SqlParamList = new List<SqlParameter>();
			SqlParamList.Add(new SqlParameter("@PlanMonthID", SqlDbType.UniqueIdentifier,16));
			SqlParamList[SqlParamList.Count-1].Value = PlanMonthID;
			if (YearInfo.HasValue)
			{
				strSql.Append(" AND [YearInfo] = @YearInfo ");
				SqlParamList.Add(new SqlParameter("@YearInfo", SqlDbType.Int,4));
				SqlParamList[SqlParamList.Count - 1].Value = YearInfo.Value;
			}
			if (MonthInfo.HasValue)
			{
				strSql.Append(" AND [MonthInfo] = @MonthInfo ");
				SqlParamList.Add(new SqlParameter("@MonthInfo", SqlDbType.Int,4));
				SqlParamList[SqlParamList.Count - 1].Value = MonthInfo.Value;
			}
            // True when at least one row was deleted, so a PlanMonthID that is already gone gives
            // false.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), SqlParamList.ToArray(), CommandType.Text) > 0;
        }

        /// <summary>
        /// 查询多条数据
        /// </summary>
        public T[] Search<T>(string customerToken, Guid? PlanMonthID,
            Guid? LevelFlowID,Guid? LevelPlanID,string LevelPlan,string MoudleCode,int? YearInfo,int? MonthInfo,string CompanyID,string AccountNumber,int? AuditState,int? SumPublishState,string PublishPerson,string Creator,DateTime? AddTime,
			bool IsSearchUpdateTime, DateTime? UpdateTime,bool IsSearchUpdatePerson, string UpdatePerson, int? DelSign, PageInfo pageInfo) where T : Model.PlanMonth.Info, new()

        {
            // The SQL and its parameter list grow together: each supplied filter appends one AND
            // clause and, where it needs one, one parameter.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> SqlParamList = new List<SqlParameter>();

            // "where 1=1" is always true, so every optional filter can start with AND whether or
            // not any filter comes before it.
            strSql.Append("select [PlanMonthID],[LevelFlowID],[LevelPlanID],[LevelPlan],[MoudleCode],[YearInfo],[MonthInfo],[CompanyID],[AccountNumber],[AuditState],[SumPublishState],[PublishPerson],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign] FROM tdTraMS_PlanMonthInfo where 1=1 ");

            // Nullable and string filters are skipped when null, or for strings empty or
            // whitespace-only; with no filters at all, every row is returned, subject to paging.
            if (PlanMonthID.HasValue)
            {
                strSql.Append(" AND [PlanMonthID] = @PlanMonthID ");
                SqlParameter p = new SqlParameter("@PlanMonthID", SqlDbType.UniqueIdentifier,16);
				p.Value = PlanMonthID;
                SqlParamList.Add(p);
            }
            if (LevelFlowID.HasValue)
            {
                strSql.Append(" AND [LevelFlowID] = @LevelFlowID ");
                SqlParameter p = new SqlParameter("@LevelFlowID", SqlDbType.UniqueIdentifier,16);
                p.Value = LevelFlowID;
                SqlParamList.Add(p);
            }
            if (LevelPlanID.HasValue)
            {
                strSql.Append(" AND [LevelPlanID] = @LevelPlanID ");
                SqlParameter p = new SqlParameter("@LevelPlanID", SqlDbType.UniqueIdentifier,16);
                p.Value = LevelPlanID;
                SqlParamList.Add(p);
            }
            // The value goes to LIKE unchanged, with no % added, so a caller must include
            // wildcards for a partial match; "AB" alone matches only "AB".
            if (!string.IsNullOrWhiteSpace(LevelPlan))
            {
                strSql.Append(" AND [LevelPlan] like @LevelPlan ");
                SqlParameter p = new SqlParameter("@LevelPlan", SqlDbType.VarChar,16);
				p.Value = LevelPlan;
                SqlParamList.Add(p);
            }
            if (!string.IsNullOrWhiteSpace(MoudleCode))
            {
                strSql.Append(" AND [MoudleCode] like @MoudleCode ");
                SqlParameter p = new SqlParameter("@MoudleCode", SqlDbType.VarChar,32);
				p.Value = MoudleCode;
                SqlParamList.Add(p);
            }
            if (YearInfo.HasValue)
            {
                strSql.Append(" AND [YearInfo] = @YearInfo ");
                SqlParameter p = new SqlParameter("@YearInfo", SqlDbType.Int,4);
                p.Value = YearInfo;
                SqlParamList.Add(p);
            }
            if (MonthInfo.HasValue)
            {
                strSql.Append(" AND [MonthInfo] = @MonthInfo ");
                SqlParameter p = new SqlParameter("@MonthInfo", SqlDbType.Int,4);
                p.Value = MonthInfo;
                SqlParamList.Add(p);
            }
            if (!string.IsNullOrWhiteSpace(CompanyID))
            {
                // Matches the exact company or any value that starts with it followed by a colon:
                // "A1" matches "A1" and "A1:B2" but not "A12". GetList uses a plain LIKE instead.
                strSql.Append(" AND (CompanyID = @CompanyID or CompanyID like @CompanyID+':%')");
                SqlParameter p = new SqlParameter("@CompanyID", SqlDbType.VarChar,32);
                p.Value = CompanyID;
                SqlParamList.Add(p);
            }
            if (!string.IsNullOrWhiteSpace(AccountNumber))
            {
                strSql.Append(" AND [AccountNumber] like @AccountNumber ");
                SqlParameter p = new SqlParameter("@AccountNumber", SqlDbType.VarChar,64);
				p.Value = AccountNumber;
                SqlParamList.Add(p);
            }
            if (AuditState.HasValue)
            {
                strSql.Append(" AND [AuditState] = @AuditState ");
                SqlParameter p = new SqlParameter("@AuditState", SqlDbType.Int,4);
                p.Value = AuditState;
                SqlParamList.Add(p);
            }
            if (SumPublishState.HasValue)
            {
                strSql.Append(" AND [SumPublishState] = @SumPublishState ");
                SqlParameter p = new SqlParameter("@SumPublishState", SqlDbType.Int,4);
                p.Value = SumPublishState;
                SqlParamList.Add(p);
            }
            if (!string.IsNullOrWhiteSpace(PublishPerson))
            {
                strSql.Append(" AND [PublishPerson] like @PublishPerson ");
                SqlParameter p = new SqlParameter("@PublishPerson", SqlDbType.NVarChar,32);
				p.Value = PublishPerson;
                SqlParamList.Add(p);
            }
            if (!string.IsNullOrWhiteSpace(Creator))
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter p = new SqlParameter("@Creator", SqlDbType.VarChar,32);
				p.Value = Creator;
                SqlParamList.Add(p);
            }
            // Equality on a datetime, so only rows stored with exactly this time match.
            if (AddTime.HasValue)
            {
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter p = new SqlParameter("@AddTime", SqlDbType.DateTime);
                p.Value = AddTime;
                SqlParamList.Add(p);
            }
            // The flag separates "no filter" from "filter on NULL": with the flag set and no
            // UpdateTime given, only rows never updated are returned.
            if (IsSearchUpdateTime)
            {
                if (UpdateTime.HasValue)
                {
                    strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                    SqlParameter p = new SqlParameter("@UpdateTime", SqlDbType.DateTime);
                    p.Value = UpdateTime;
                    SqlParamList.Add(p);
                }
                else
                {
                    strSql.Append(" AND [UpdateTime] is null ");
                }
            }
            // With the flag set, a blank UpdatePerson selects rows where the column is NULL, which
            // is how GetModelPara stores blank names.
            if (IsSearchUpdatePerson)
            {
                if (string.IsNullOrWhiteSpace(UpdatePerson))
                {
                    strSql.Append(" AND [UpdatePerson] is null ");
                }
                else
                {
                    strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                    SqlParameter p = new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32);
                    p.Value = UpdatePerson;
                    SqlParamList.Add(p);
                }
            }
            // Without a DelSign value, rows with any DelSign are returned.
            if (DelSign.HasValue)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter p = new SqlParameter("@DelSign", SqlDbType.Int,4);
                p.Value = DelSign;
                SqlParamList.Add(p);
            }

            // The same parameter array goes to DoPageInfo and to the execution, so the SQL that
            // DoPageInfo returns must use only these parameter names.
            var parameters = SqlParamList.ToArray();
            var newsql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, parameters, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(newsql, parameters, CommandType.Text);
            // Each row becomes a T through DataTableToArray; the constraint requires T to derive
            // from the model type and to have a parameterless constructor.
            return Model.PlanMonth.Info.DataTableToArray<T>(dt);
        }


        /// <summary>
        /// Uses the same filters and paging as Search but returns the DataTable itself, and
        /// CompanyID is matched by a plain LIKE instead of the exact-or-colon-prefix rule.
        /// </summary>
        public DataTable GetList(string customerToken, Guid? PlanMonthID,
            Guid? LevelFlowID,Guid? LevelPlanID,string LevelPlan,string MoudleCode,int? YearInfo,int? MonthInfo,string CompanyID,string AccountNumber,int? AuditState,int? SumPublishState,string PublishPerson,string Creator,DateTime? AddTime,
		   bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson, string UpdatePerson, int? DelSign, PageInfo pageInfo)
        {
			StringBuilder strSql = new StringBuilder();
			List<SqlParameter> SqlParamList = new List<SqlParameter>();

			// There is no space after 1=1, which is fine because each appended clause begins with
			// a space.
			strSql.Append("select [PlanMonthID],[LevelFlowID],[LevelPlanID],[LevelPlan],[MoudleCode],[YearInfo],[MonthInfo],[CompanyID],[AccountNumber],[AuditState],[SumPublishState],[PublishPerson],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign] FROM tdTraMS_PlanMonthInfo where 1=1");

			if (PlanMonthID.HasValue)
			{
			    strSql.Append(" AND [PlanMonthID] = @PlanMonthID ");
			    SqlParameter p = new SqlParameter("@PlanMonthID", SqlDbType.UniqueIdentifier,16);
				p.Value = PlanMonthID;
			    SqlParamList.Add(p);
			}
			if (LevelFlowID.HasValue)
			{
			    strSql.Append(" AND [LevelFlowID] = @LevelFlowID ");
			    SqlParameter p = new SqlParameter("@LevelFlowID", SqlDbType.UniqueIdentifier,16);
				p.Value = LevelFlowID;
			    SqlParamList.Add(p);
			}
			if (LevelPlanID.HasValue)
			{
			    strSql.Append(" AND [LevelPlanID] = @LevelPlanID ");
			    SqlParameter p = new SqlParameter("@LevelPlanID", SqlDbType.UniqueIdentifier,16);
				p.Value = LevelPlanID;
			    SqlParamList.Add(p);
			}
			if (!string.IsNullOrWhiteSpace(LevelPlan))
			{
				strSql.Append(" AND [LevelPlan] like @LevelPlan ");
				SqlParameter p = new SqlParameter("@LevelPlan", SqlDbType.VarChar,16);
				p.Value = LevelPlan;
				SqlParamList.Add(p);
			}
			if (!string.IsNullOrWhiteSpace(MoudleCode))
			{
				strSql.Append(" AND [MoudleCode] like @MoudleCode ");
				SqlParameter p = new SqlParameter("@MoudleCode", SqlDbType.VarChar,32);
				p.Value = MoudleCode;
				SqlParamList.Add(p);
			}
			if (YearInfo.HasValue)
			{
			    strSql.Append(" AND [YearInfo] = @YearInfo ");
			    SqlParameter p = new SqlParameter("@YearInfo", SqlDbType.Int,4);
				p.Value = YearInfo;
			    SqlParamList.Add(p);
			}
			if (MonthInfo.HasValue)
			{
			    strSql.Append(" AND [MonthInfo] = @MonthInfo ");
			    SqlParameter p = new SqlParameter("@MonthInfo", SqlDbType.Int,4);
				p.Value = MonthInfo;
			    SqlParamList.Add(p);
			}
			// Plain LIKE, so "A1" matches "A1:B2" only if the caller passes a wildcard such as
			// "A1%", which would also match "A12".
			if (!string.IsNullOrWhiteSpace(CompanyID))
			{
			    strSql.Append(" AND [CompanyID] like @CompanyID ");
			    SqlParameter p = new SqlParameter("@CompanyID", SqlDbType.VarChar,32);
				p.Value = CompanyID;
			    SqlParamList.Add(p);
			}	
			if (!string.IsNullOrWhiteSpace(AccountNumber))
			{
			    strSql.Append(" AND [AccountNumber] like @AccountNumber ");
			    SqlParameter p = new SqlParameter("@AccountNumber", SqlDbType.VarChar,64);
				p.Value = AccountNumber;
			    SqlParamList.Add(p);
			}
			if (AuditState.HasValue)
			{
			    strSql.Append(" AND [AuditState] = @AuditState ");
			    SqlParameter p = new SqlParameter("@AuditState", SqlDbType.Int,4);
				p.Value = AuditState;
			    SqlParamList.Add(p);
			}
			if (SumPublishState.HasValue)
			{
			    strSql.Append(" AND [SumPublishState] = @SumPublishState ");
			    SqlParameter p = new SqlParameter("@SumPublishState", SqlDbType.Int,4);
				p.Value = SumPublishState;
			    SqlParamList.Add(p);
			}
			if (!string.IsNullOrWhiteSpace(PublishPerson))
			{
				strSql.Append(" AND [PublishPerson] like @PublishPerson ");
				SqlParameter p = new SqlParameter("@PublishPerson", SqlDbType.NVarChar,32);
				p.Value = PublishPerson;
				SqlParamList.Add(p);
			}
			if (!string.IsNullOrWhiteSpace(Creator))
			{
				strSql.Append(" AND [Creator] like @Creator ");
				SqlParameter p = new SqlParameter("@Creator", SqlDbType.VarChar,32);
				p.Value = Creator;
				SqlParamList.Add(p);
			}
			if (AddTime.HasValue)
			{
			    strSql.Append(" AND [AddTime] = @AddTime ");
			    SqlParameter p = new SqlParameter("@AddTime", SqlDbType.DateTime);
				p.Value = AddTime;
			    SqlParamList.Add(p);
            }
            // Same three-way choice as in Search: no flag means no filter, the flag plus a value
            // means equality, and the flag without a value means IS NULL.
            if (IsSearchUpdateTime)
            {
                if (UpdateTime.HasValue)
                {
                    strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                    SqlParameter p = new SqlParameter("@UpdateTime", SqlDbType.DateTime);
                    p.Value = UpdateTime;
                    SqlParamList.Add(p);
                }
                else
                {
                    strSql.Append(" AND [UpdateTime] is null ");
                }
            }
            // A blank UpdatePerson with the flag set means IS NULL, matching the DBNull that
            // GetModelPara writes for blank names.
            if (IsSearchUpdatePerson)
            {
                if (string.IsNullOrWhiteSpace(UpdatePerson))
                {
                    strSql.Append(" AND [UpdatePerson] is null ");
                }
                else
                {
                    strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                    SqlParameter p = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32);
                    p.Value = UpdatePerson;
                    SqlParamList.Add(p);
                }
            }
            if (DelSign.HasValue)
			{
			    strSql.Append(" AND [DelSign] = @DelSign ");
			    SqlParameter p = new SqlParameter("@DelSign", SqlDbType.Int,4);
				p.Value = DelSign;
			    SqlParamList.Add(p);
			}
            // Each call to GetSqlHelper takes the same customerToken, so both steps run against
            // the same customer's database.
            var parameters = SqlParamList.ToArray();
            // Paging is left entirely to the helper; this method only runs the SQL it returns,
            // with the unchanged parameters.
            var newsql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, parameters, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(newsql, parameters, CommandType.Text);
        }

        #endregion  BasicMethod
    }
}
