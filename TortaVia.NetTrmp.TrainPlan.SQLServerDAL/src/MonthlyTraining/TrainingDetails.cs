/*
 * Stores, updates, deletes and searches monthly training detail rows in the
 * tdTraMS_TrainingDetails table of SQL Server. Every call takes a customerToken and passes it to
 * DBConnection.GetSqlHelper to pick the helper that runs the SQL. Add and Update share one
 * parameter array built by GetModelPara, so the two fixed SQL strings and that builder must use
 * the same @names. Exists, Delete and Search build their WHERE text and parameter list step by
 * step, adding a clause and a matching parameter only for filters that are supplied. Search then
 * hands its builder and parameters to a paging helper before running the query and mapping rows to
 * models.
 */
using TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining;
using TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using TortaVia.Utility.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TrainingDetailsModel = TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingDetails;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.MonthlyTraining
{
    /// <summary>
    /// 数据访问类:月度练训情况明细
    /// </summary>
    public class TrainingDetails : ITrainingDetails
    {
    	#region 构造函数
    	
        public TrainingDetails()
		{
		}
		
		#endregion  
		
		#region 方法
		
		public static readonly string insertsql = "insert into [tdTraMS_TrainingDetails]([TrainingId],[TrainingName],[MonthlyTrainingId],[DeviceId],[DeviceName],[TrainingCompany],[TrainingCompanyName],[Company],[CompanyName],[TrainingTime],[BeginTime],[EndTime],[OnSiteTracking],[TrainingObject],[TrainingContent],[TrainingPurpose],[TrainingRequirements],[Remark],[DevelopmentForm],[PrincipalId],[PrincipalName],[YearInfo],[MonthInfo],[ParticipantsNum],[AuditState],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign],[ViewFormId],[EditFormId],[ExtendData]) "
                                                + "values (@TrainingId,@TrainingName,@MonthlyTrainingId,@DeviceId,@DeviceName,@TrainingCompany,@TrainingCompanyName,@Company,@CompanyName,@TrainingTime,@BeginTime,@EndTime,@OnSiteTracking,@TrainingObject,@TrainingContent,@TrainingPurpose,@TrainingRequirements,@Remark,@DevelopmentForm,@PrincipalId,@PrincipalName,@YearInfo,@MonthInfo,@ParticipantsNum,@AuditState,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign,@ViewFormId,@EditFormId,@ExtendData)";
		
		/// <summary>
		/// Rewrites every column except TrainingId, which only picks the row, so callers must pass
		/// a fully filled model: Creator, AddTime and any other field left at its default is
		/// written over the stored value.
		/// </summary>
		public static readonly string updatesql = "update [tdTraMS_TrainingDetails] set [TrainingName]=@TrainingName,[MonthlyTrainingId]=@MonthlyTrainingId,[DeviceId]=@DeviceId,[DeviceName]=@DeviceName,[TrainingCompany]=@TrainingCompany,[TrainingCompanyName]=@TrainingCompanyName,[Company]=@Company,[CompanyName]=@CompanyName,[TrainingTime]=@TrainingTime,[BeginTime]=@BeginTime,[EndTime]=@EndTime,[OnSiteTracking]=@OnSiteTracking,[TrainingObject]=@TrainingObject,[TrainingContent]=@TrainingContent,[TrainingPurpose]=@TrainingPurpose,[TrainingRequirements]=@TrainingRequirements,[Remark]=@Remark,[DevelopmentForm]=@DevelopmentForm,[PrincipalId]=@PrincipalId,[PrincipalName]=@PrincipalName,[YearInfo]=@YearInfo,[MonthInfo]=@MonthInfo,[ParticipantsNum]=@ParticipantsNum,[AuditState]=@AuditState,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData where [TrainingId]=@TrainingId";

		/// <summary>
        /// 构建参数
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static SqlParameter[] GetModelPara(TrainingDetailsModel model)
        {
            // The same array serves insertsql and updatesql, which bind by @name, so the order
            // here does not matter but each name must appear in both SQL strings. Nullable and
            // optional text fields go through ?? (object)DBNull.Value so a C# null is sent as SQL
            // NULL; the fields without that fallback are the ones the table is expected to fill in
            // every row. Sizes follow the column types, e.g. 128 for TrainingName and -1 for the
            // XML ExtendData column, which means no length limit.
            SqlParameter[] paras = new SqlParameter[]
            {
                 new SqlParameter("@TrainingId", SqlDbType.UniqueIdentifier, 16) {SqlValue = model.TrainingId},
		 new SqlParameter("@TrainingName", SqlDbType.NVarChar, 128) {SqlValue = model.TrainingName ?? (object)DBNull.Value},
		 new SqlParameter("@MonthlyTrainingId", SqlDbType.UniqueIdentifier, 16) {SqlValue = model.MonthlyTrainingId},
		 new SqlParameter("@DeviceId", SqlDbType.UniqueIdentifier, 16) {SqlValue = model.DeviceId},
		 new SqlParameter("@DeviceName", SqlDbType.NVarChar, 64) {SqlValue = model.DeviceName},
		 new SqlParameter("@TrainingCompany", SqlDbType.VarChar, 32) {SqlValue = model.TrainingCompany},
		 new SqlParameter("@TrainingCompanyName", SqlDbType.NVarChar, 64) {SqlValue = model.TrainingCompanyName},
		 new SqlParameter("@Company", SqlDbType.VarChar, 32) {SqlValue = model.Company},
		 new SqlParameter("@CompanyName", SqlDbType.NVarChar, 64) {SqlValue = model.CompanyName},
		 new SqlParameter("@TrainingTime", SqlDbType.DateTime) {SqlValue = model.TrainingTime},
		 new SqlParameter("@BeginTime", SqlDbType.DateTime) {SqlValue = model.BeginTime},
		 new SqlParameter("@EndTime", SqlDbType.DateTime) {SqlValue = model.EndTime},
		 new SqlParameter("@OnSiteTracking", SqlDbType.Int, 4) {SqlValue = model.OnSiteTracking ?? (object)DBNull.Value},
		 new SqlParameter("@TrainingObject", SqlDbType.NVarChar, 128) {SqlValue = model.TrainingObject ?? (object)DBNull.Value},
		 new SqlParameter("@TrainingContent", SqlDbType.NVarChar, 256) {SqlValue = model.TrainingContent ?? (object)DBNull.Value},
		 new SqlParameter("@TrainingPurpose", SqlDbType.NVarChar, 256) {SqlValue = model.TrainingPurpose ?? (object)DBNull.Value},
		 new SqlParameter("@TrainingRequirements", SqlDbType.NVarChar, 256) {SqlValue = model.TrainingRequirements ?? (object)DBNull.Value},
		 new SqlParameter("@Remark", SqlDbType.NVarChar, 256) {SqlValue = model.Remark ?? (object)DBNull.Value},
		 new SqlParameter("@DevelopmentForm", SqlDbType.NVarChar, 64) {SqlValue = model.DevelopmentForm ?? (object)DBNull.Value},
		 new SqlParameter("@PrincipalId", SqlDbType.VarChar, 32) {SqlValue = model.PrincipalId},
		 new SqlParameter("@PrincipalName", SqlDbType.NVarChar, 64) {SqlValue = model.PrincipalName},
		 new SqlParameter("@YearInfo", SqlDbType.Int, 4) {SqlValue = model.YearInfo},
		 new SqlParameter("@MonthInfo", SqlDbType.Int, 4) {SqlValue = model.MonthInfo},
		 new SqlParameter("@ParticipantsNum", SqlDbType.Int, 4) {SqlValue = model.ParticipantsNum ?? (object)DBNull.Value},
		 new SqlParameter("@AuditState", SqlDbType.Int, 4) {SqlValue = model.AuditState},
		 new SqlParameter("@Creator", SqlDbType.VarChar, 32) {SqlValue = model.Creator},
		 new SqlParameter("@AddTime", SqlDbType.DateTime) {SqlValue = model.AddTime},
		 new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) {SqlValue = model.UpdatePerson ?? (object)DBNull.Value},
		 new SqlParameter("@UpdateTime", SqlDbType.DateTime) {SqlValue = model.UpdateTime ?? (object)DBNull.Value},
		 new SqlParameter("@DelSign", SqlDbType.Int, 4) {SqlValue = model.DelSign},
		 new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16) {SqlValue = model.ViewFormId},
		 new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16) {SqlValue = model.EditFormId},
		 new SqlParameter("@ExtendData", SqlDbType.Xml, -1) {SqlValue = model.ExtendData ?? (object)DBNull.Value}
               
            };

            // A new array is built on each call, so parameters are never shared between commands
            // run by Add and Update.
            return paras;
        }

        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string customerToken,Guid TrainingId,Guid? MonthlyTrainingId,Guid? DeviceId,string Company,int? YearInfo)
		{
			// TrainingId is always part of the filter; the other four are extra conditions that
			// can only narrow the match further.
			StringBuilder strSql=new StringBuilder();
            strSql.Append("select count(1) from [tdTraMS_TrainingDetails]");
            strSql.Append(" where  [TrainingId]=@TrainingId ");
			var ls = new List<SqlParameter>();
			ls.Add(new SqlParameter("@TrainingId", SqlDbType.UniqueIdentifier, 16) { Value = TrainingId });

			// A null MonthlyTrainingId, DeviceId or YearInfo, or a Company that is null, empty or
			// only whitespace, adds no clause at all, so that field is not checked.
			if (MonthlyTrainingId != null)
			{
				strSql.Append(" AND [MonthlyTrainingId] = @MonthlyTrainingId ");
				ls.Add(new SqlParameter("@MonthlyTrainingId", SqlDbType.UniqueIdentifier, 16) { Value = (Guid)MonthlyTrainingId });
			}
			if (DeviceId != null)
			{
				strSql.Append(" AND [DeviceId] = @DeviceId ");
				ls.Add(new SqlParameter("@DeviceId", SqlDbType.UniqueIdentifier, 16) { Value = (Guid)DeviceId });
			}
			// For example, with MonthlyTrainingId set and Company "  ", the SQL ends with
			// [TrainingId]=@TrainingId AND [MonthlyTrainingId] = @MonthlyTrainingId and two
			// parameters are sent.
			if (!string.IsNullOrWhiteSpace(Company))
			{
				strSql.Append(" AND [Company] = @Company ");
				ls.Add(new SqlParameter("@Company", SqlDbType.VarChar, 32) { Value = Company });
			}
			if (YearInfo != null)
			{
				strSql.Append(" AND [YearInfo] = @YearInfo ");
				ls.Add(new SqlParameter("@YearInfo", SqlDbType.Int, 4) { Value = (int)YearInfo });
			}

            // The count(1) text and its parameters go to SqlHelper_Extend.Exists together with the
            // helper for this customer, and its answer is returned as is.
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), ls.ToArray());
		}

  
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken,TrainingDetailsModel model)
        {
            // Returns true when the insert reports at least one affected row; a row count of zero
            // gives false.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary> 
        public bool Update(string customerToken,TrainingDetailsModel model)
        {
            // Gives false when no row has this TrainingId, since the WHERE clause then matches
            // nothing and zero rows are reported.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken,Guid TrainingId,Guid? MonthlyTrainingId,Guid? DeviceId,string Company,int? YearInfo)
		{
			// The row is removed with DELETE rather than by setting DelSign, so it is gone from
			// the table after this call.
			StringBuilder strSql=new StringBuilder();
            strSql.Append("delete from [tdTraMS_TrainingDetails] ");
            strSql.Append(" where  [TrainingId]=@TrainingId ");
			var ls = new List<SqlParameter>();
			ls.Add(new SqlParameter("@TrainingId", SqlDbType.UniqueIdentifier, 16) { Value = TrainingId });

			// The optional filters follow the same rules as in Exists: null values and a blank
			// Company add nothing, so passing only TrainingId deletes every row with that
			// TrainingId.
			if (MonthlyTrainingId != null)
			{
				strSql.Append(" AND [MonthlyTrainingId] = @MonthlyTrainingId ");
				ls.Add(new SqlParameter("@MonthlyTrainingId", SqlDbType.UniqueIdentifier, 16) { Value = (Guid)MonthlyTrainingId });
			}
			if (DeviceId != null)
			{
				strSql.Append(" AND [DeviceId] = @DeviceId ");
				ls.Add(new SqlParameter("@DeviceId", SqlDbType.UniqueIdentifier, 16) { Value = (Guid)DeviceId });
			}
			if (!string.IsNullOrWhiteSpace(Company))
			{
				strSql.Append(" AND [Company] = @Company ");
				ls.Add(new SqlParameter("@Company", SqlDbType.VarChar, 32) { Value = Company });
			}
			if (YearInfo != null)
			{
				strSql.Append(" AND [YearInfo] = @YearInfo ");
				ls.Add(new SqlParameter("@YearInfo", SqlDbType.Int, 4) { Value = (int)YearInfo });
			}

            // True when at least one row was removed; a TrainingId that matches nothing gives
            // false and no error.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), ls.ToArray(), CommandType.Text) > 0;
		}
		
		
        /// <summary>
        /// 条件搜索
        /// </summary>      
        public List<T> Search<T>(string customerToken,Guid? TrainingId,string TrainingName,Guid? MonthlyTrainingId,Guid? DeviceId,string DeviceName,string TrainingCompany,string TrainingCompanyName,string Company,string CompanyName,DateTime? TrainingTime,DateTime? BeginTime,DateTime? EndTime,int? OnSiteTracking,string TrainingObject,string TrainingContent,string TrainingPurpose,string TrainingRequirements,string Remark,string DevelopmentForm,string PrincipalId,string PrincipalName,int? YearInfo,int? MonthInfo,int? ParticipantsNum,int? AuditState,string Creator,DateTime? AddTime,string UpdatePerson,DateTime? UpdateTime,int? DelSign,Guid? ViewFormId,Guid? EditFormId,string ExtendData, PageInfo pageInfo) where T : TrainingDetailsModel, new()
        {
            // Each filter argument left null is skipped, so a call with every filter null returns
            // all rows of the table, subject only to pageInfo.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> tmpList = new List<SqlParameter>();
            // The fixed 1=1 condition lets every optional clause below start with AND, whatever
            // mix of filters is given.
            strSql.Append("select * FROM tdTraMS_TrainingDetails where 1=1 ");
			if (TrainingId != null)
			{
				strSql.Append(" AND [TrainingId] = @TrainingId ");
				var  para = new SqlParameter("@TrainingId", SqlDbType.UniqueIdentifier, 16) {SqlValue = TrainingId.Value};
				tmpList.Add(para); 
			}
			// TrainingName is matched with = while most other text filters use LIKE. Any non-null
			// string, even an empty one, adds a clause, so "" only matches rows whose value is an
			// empty string.
			if(TrainingName != null)
			{
				strSql.Append(" AND [TrainingName] = @TrainingName ");
				var  para = new SqlParameter("@TrainingName", SqlDbType.NVarChar, 128) {SqlValue = TrainingName};
				tmpList.Add(para); 
			}
			if (MonthlyTrainingId != null)
			{
				strSql.Append(" AND [MonthlyTrainingId] = @MonthlyTrainingId ");
				var  para = new SqlParameter("@MonthlyTrainingId", SqlDbType.UniqueIdentifier, 16) {SqlValue = MonthlyTrainingId.Value};
				tmpList.Add(para); 
			}
			if (DeviceId != null)
			{
				strSql.Append(" AND [DeviceId] = @DeviceId ");
				var  para = new SqlParameter("@DeviceId", SqlDbType.UniqueIdentifier, 16) {SqlValue = DeviceId.Value};
				tmpList.Add(para); 
			}
			// LIKE is used with the caller's text as given, with no wildcards added here:
			// DeviceName "pump%" matches names that start with pump, while "pump" matches only
			// that exact name.
			if(DeviceName != null)
			{
				strSql.Append(" AND [DeviceName] like @DeviceName ");
				var  para = new SqlParameter("@DeviceName", SqlDbType.NVarChar, 64) {SqlValue = DeviceName};
				tmpList.Add(para); 
			}
			if(TrainingCompany != null)
			{
				strSql.Append(" AND [TrainingCompany] like @TrainingCompany ");
				var  para = new SqlParameter("@TrainingCompany", SqlDbType.VarChar, 32) {SqlValue = TrainingCompany};
				tmpList.Add(para); 
			}
			if(TrainingCompanyName != null)
			{
				strSql.Append(" AND [TrainingCompanyName] like @TrainingCompanyName ");
				var  para = new SqlParameter("@TrainingCompanyName", SqlDbType.NVarChar, 64) {SqlValue = TrainingCompanyName};
				tmpList.Add(para); 
			}
			if(Company != null)
			{
				strSql.Append(" AND [Company] like @Company ");
				var  para = new SqlParameter("@Company", SqlDbType.VarChar, 32) {SqlValue = Company};
				tmpList.Add(para); 
			}
			if(CompanyName != null)
			{
				strSql.Append(" AND [CompanyName] like @CompanyName ");
				var  para = new SqlParameter("@CompanyName", SqlDbType.NVarChar, 64) {SqlValue = CompanyName};
				tmpList.Add(para); 
			}
			// Date and time filters use =, so they match only rows stored with exactly that
			// DateTime value, down to the time part.
			if (TrainingTime != null)
			{
				strSql.Append(" AND [TrainingTime] = @TrainingTime ");
				var  para = new SqlParameter("@TrainingTime", SqlDbType.DateTime) {SqlValue = TrainingTime.Value};
				tmpList.Add(para); 
			}
			if (BeginTime != null)
			{
				strSql.Append(" AND [BeginTime] = @BeginTime ");
				var  para = new SqlParameter("@BeginTime", SqlDbType.DateTime) {SqlValue = BeginTime.Value};
				tmpList.Add(para); 
			}
			if (EndTime != null)
			{
				strSql.Append(" AND [EndTime] = @EndTime ");
				var  para = new SqlParameter("@EndTime", SqlDbType.DateTime) {SqlValue = EndTime.Value};
				tmpList.Add(para); 
			}
			// Integer and GUID filters such as OnSiteTracking, YearInfo, MonthInfo, AuditState and
			// DelSign are compared with =; passing DelSign 0 is a real filter, not the same as
			// passing null.
			if (OnSiteTracking != null)
			{
				strSql.Append(" AND [OnSiteTracking] = @OnSiteTracking ");
				var  para = new SqlParameter("@OnSiteTracking", SqlDbType.Int, 4) {SqlValue = OnSiteTracking.Value};
				tmpList.Add(para); 
			}
			if(TrainingObject != null)
			{
				strSql.Append(" AND [TrainingObject] like @TrainingObject ");
				var  para = new SqlParameter("@TrainingObject", SqlDbType.NVarChar, 128) {SqlValue = TrainingObject};
				tmpList.Add(para); 
			}
			if(TrainingContent != null)
			{
				strSql.Append(" AND [TrainingContent] like @TrainingContent ");
				var  para = new SqlParameter("@TrainingContent", SqlDbType.NVarChar, 256) {SqlValue = TrainingContent};
				tmpList.Add(para); 
			}
			if(TrainingPurpose != null)
			{
				strSql.Append(" AND [TrainingPurpose] like @TrainingPurpose ");
				var  para = new SqlParameter("@TrainingPurpose", SqlDbType.NVarChar, 256) {SqlValue = TrainingPurpose};
				tmpList.Add(para); 
			}
			if(TrainingRequirements != null)
			{
				strSql.Append(" AND [TrainingRequirements] like @TrainingRequirements ");
				var  para = new SqlParameter("@TrainingRequirements", SqlDbType.NVarChar, 256) {SqlValue = TrainingRequirements};
				tmpList.Add(para); 
			}
			if(Remark != null)
			{
				strSql.Append(" AND [Remark] like @Remark ");
				var  para = new SqlParameter("@Remark", SqlDbType.NVarChar, 256) {SqlValue = Remark};
				tmpList.Add(para); 
			}
			if(DevelopmentForm != null)
			{
				strSql.Append(" AND [DevelopmentForm] like @DevelopmentForm ");
				var  para = new SqlParameter("@DevelopmentForm", SqlDbType.NVarChar, 64) {SqlValue = DevelopmentForm};
				tmpList.Add(para); 
			}
			if(PrincipalId != null)
			{
				strSql.Append(" AND [PrincipalId] like @PrincipalId ");
				var  para = new SqlParameter("@PrincipalId", SqlDbType.VarChar, 32) {SqlValue = PrincipalId};
				tmpList.Add(para); 
			}
			if(PrincipalName != null)
			{
				strSql.Append(" AND [PrincipalName] like @PrincipalName ");
				var  para = new SqlParameter("@PrincipalName", SqlDbType.NVarChar, 64) {SqlValue = PrincipalName};
				tmpList.Add(para); 
			}
			if (YearInfo != null)
			{
				strSql.Append(" AND [YearInfo] = @YearInfo ");
				var  para = new SqlParameter("@YearInfo", SqlDbType.Int, 4) {SqlValue = YearInfo.Value};
				tmpList.Add(para); 
			}
			if (MonthInfo != null)
			{
				strSql.Append(" AND [MonthInfo] = @MonthInfo ");
				var  para = new SqlParameter("@MonthInfo", SqlDbType.Int, 4) {SqlValue = MonthInfo.Value};
				tmpList.Add(para); 
			}
			if (ParticipantsNum != null)
			{
				strSql.Append(" AND [ParticipantsNum] = @ParticipantsNum ");
				var  para = new SqlParameter("@ParticipantsNum", SqlDbType.Int, 4) {SqlValue = ParticipantsNum.Value};
				tmpList.Add(para); 
			}
			if (AuditState != null)
			{
				strSql.Append(" AND [AuditState] = @AuditState ");
				var  para = new SqlParameter("@AuditState", SqlDbType.Int, 4) {SqlValue = AuditState.Value};
				tmpList.Add(para); 
			}
			// Creator and UpdatePerson use LIKE like the other text fields, so a % in the argument
			// widens the match.
			if(Creator != null)
			{
				strSql.Append(" AND [Creator] like @Creator ");
				var  para = new SqlParameter("@Creator", SqlDbType.VarChar, 32) {SqlValue = Creator};
				tmpList.Add(para); 
			}
			if (AddTime != null)
			{
				strSql.Append(" AND [AddTime] = @AddTime ");
				var  para = new SqlParameter("@AddTime", SqlDbType.DateTime) {SqlValue = AddTime.Value};
				tmpList.Add(para); 
			}
			if(UpdatePerson != null)
			{
				strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
				var  para = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) {SqlValue = UpdatePerson};
				tmpList.Add(para); 
			}
			if (UpdateTime != null)
			{
				strSql.Append(" AND [UpdateTime] = @UpdateTime ");
				var  para = new SqlParameter("@UpdateTime", SqlDbType.DateTime) {SqlValue = UpdateTime.Value};
				tmpList.Add(para); 
			}
			if (DelSign != null)
			{
				strSql.Append(" AND [DelSign] = @DelSign ");
				var  para = new SqlParameter("@DelSign", SqlDbType.Int, 4) {SqlValue = DelSign.Value};
				tmpList.Add(para); 
			}
			if (ViewFormId != null)
			{
				strSql.Append(" AND [ViewFormId] = @ViewFormId ");
				var  para = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16) {SqlValue = ViewFormId.Value};
				tmpList.Add(para); 
			}
			if (EditFormId != null)
			{
				strSql.Append(" AND [EditFormId] = @EditFormId ");
				var  para = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16) {SqlValue = EditFormId.Value};
				tmpList.Add(para); 
			}
			// Unlike the other text filters, ExtendData is skipped when empty or only whitespace,
			// not only when null.
			if (!string.IsNullOrWhiteSpace(ExtendData))
			{
				// SQL Server cannot compare xml values with =, so both sides are cast to
				// NVARCHAR(MAX) and compared as text; two XML values that differ only in
				// formatting may then not match.
				strSql.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");
				var  para = new SqlParameter("@ExtendData", SqlDbType.Xml, -1) {SqlValue = ExtendData};
				tmpList.Add(para); 
			}
			
            // The same array is passed both to the paging helper and to the final query, so the
            // @names it builds must all appear in the SQL that DoPageInfo returns.
            var ps = tmpList.ToArray();
            
            // DoPageInfo gets the helper for this customer, the filter SQL, its parameters and
            // pageInfo, and returns the SQL text that is then run.
            var sql_pageinfo = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken),strSql, ps, pageInfo);
            // The query runs as plain text with the filter parameters and yields one DataTable of
            // the matching rows.
            var ds = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql_pageinfo, ps, CommandType.Text);
            // Rows are turned into T by the model's DataTableToList; the new() constraint on T
            // lets a T instance be created for each row.
            return TrainingDetailsModel.DataTableToList<T>(ds); 
        }
		
        #endregion   
        #endregion

    }
}
