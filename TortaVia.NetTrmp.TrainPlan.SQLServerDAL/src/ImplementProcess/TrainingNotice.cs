/*
 * Reads and writes training notice rows in tdTraMS_TrainingNotice and reads rows of
 * tdTraMS_TrainingNoticeQuota. Every method first turns the customerToken into a SQL helper
 * through DBConnection.GetSqlHelper, so the token picks the database each call runs against. Add
 * and Update share the static insertsql and updatesql strings and fill them from the one parameter
 * builder, GetModelPara, so the parameter names in those strings and in the builder must stay
 * matched. Exists and Delete match on the notice id, and on the program id too when one is given.
 * Search and GetTable build a WHERE clause from their non-null arguments, pass it through
 * SqlHelper_Extend.DoPageInfo, then run the returned SQL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using TrainingNoticeModel = TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNotice;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.ImplementProcess
{

    /// <summary>
    /// 通知单
    /// </summary>
    public class TrainingNotice : ITrainingNotice
    {
        #region 构造
        /// <summary>
        /// Instances hold no fields; the SQL text lives in static readonly strings, so the
        /// constructor has nothing to set up.
        /// </summary>
        public TrainingNotice()
        { }

        #endregion

        #region sql
        public static readonly string insertsql = "insert into [tdTraMS_TrainingNotice]([TrainingNoticeId],[TrainingProgramId],[Company],[AuditState],[TrainingPurpose],[TrainingContent],[TrainingObjectHead],[TrainingObjectTail],[TrainingTeachers],[TrainingTime],[TrainingLocation],[RegistrationInstructions],[ApplicationDepartment],[NoticeTime],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign],[ViewFormId],[EditFormId],[ExtendData]) values (@TrainingNoticeId,@TrainingProgramId,@Company,@AuditState,@TrainingPurpose,@TrainingContent,@TrainingObjectHead,@TrainingObjectTail,@TrainingTeachers,@TrainingTime,@TrainingLocation,@RegistrationInstructions,@ApplicationDepartment,@NoticeTime,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign,@ViewFormId,@EditFormId,@ExtendData)";
        /// <summary>
        /// Sets every column except the key, including Creator and AddTime, so an update overwrites
        /// them with whatever the model carries; when no row has the given TrainingNoticeId, zero
        /// rows change and Update returns false.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_TrainingNotice] set [TrainingProgramId]=@TrainingProgramId,[Company]=@Company,[AuditState]=@AuditState,[TrainingPurpose]=@TrainingPurpose,[TrainingContent]=@TrainingContent,[TrainingObjectHead]=@TrainingObjectHead,[TrainingObjectTail]=@TrainingObjectTail,[TrainingTeachers]=@TrainingTeachers,[TrainingTime]=@TrainingTime,[TrainingLocation]=@TrainingLocation,[RegistrationInstructions]=@RegistrationInstructions,[ApplicationDepartment]=@ApplicationDepartment,[NoticeTime]=@NoticeTime,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData where [TrainingNoticeId]=@TrainingNoticeId";

        #endregion

        #region private functions
		/// <summary>
		/// Maps each model property to one typed parameter. Text, NoticeTime, UpdatePerson,
		/// UpdateTime and ExtendData fall back to DBNull.Value when null, so they are stored as SQL
		/// NULL; the ids, Company, AuditState, Creator, AddTime and DelSign are assigned as they
		/// are. Because it reads the model's properties, a null model throws a
		/// NullReferenceException before any SQL runs.
		/// </summary>
		public static SqlParameter[] GetModelPara(TrainingNoticeModel model)
        {
			// A fresh array is built on every call, because one SqlParameter cannot belong to two
			// commands' parameter collections at once.
			return new SqlParameter[] {
			new SqlParameter("@TrainingNoticeId",SqlDbType.UniqueIdentifier,16){ SqlValue=model.TrainingNoticeId},
			new SqlParameter("@TrainingProgramId",SqlDbType.UniqueIdentifier,16){ SqlValue=model.TrainingProgramId},
			new SqlParameter("@Company",SqlDbType.VarChar,32){ SqlValue=model.Company},
			new SqlParameter("@AuditState",SqlDbType.Int,4){ SqlValue=model.AuditState},
			new SqlParameter("@TrainingPurpose",SqlDbType.NVarChar,520){ SqlValue=(object)model.TrainingPurpose??DBNull.Value},
			new SqlParameter("@TrainingContent",SqlDbType.NVarChar,520){ SqlValue=(object)model.TrainingContent??DBNull.Value},
			new SqlParameter("@TrainingObjectHead",SqlDbType.NVarChar,520){ SqlValue=(object)model.TrainingObjectHead??DBNull.Value},
			new SqlParameter("@TrainingObjectTail",SqlDbType.NVarChar,520){ SqlValue=(object)model.TrainingObjectTail??DBNull.Value},
			new SqlParameter("@TrainingTeachers",SqlDbType.NVarChar,520){ SqlValue=(object)model.TrainingTeachers??DBNull.Value},
			new SqlParameter("@TrainingTime",SqlDbType.NVarChar,520){ SqlValue=(object)model.TrainingTime??DBNull.Value},
			new SqlParameter("@TrainingLocation",SqlDbType.NVarChar,520){ SqlValue=(object)model.TrainingLocation??DBNull.Value},
			new SqlParameter("@RegistrationInstructions",SqlDbType.NVarChar,520){ SqlValue=(object)model.RegistrationInstructions??DBNull.Value},
			new SqlParameter("@ApplicationDepartment",SqlDbType.NVarChar,520){ SqlValue=(object)model.ApplicationDepartment??DBNull.Value},
			new SqlParameter("@NoticeTime",SqlDbType.DateTime){ SqlValue=(object)model.NoticeTime??DBNull.Value},
			new SqlParameter("@Creator",SqlDbType.VarChar,32){ SqlValue=model.Creator},
			new SqlParameter("@AddTime",SqlDbType.DateTime){ SqlValue=model.AddTime},
			new SqlParameter("@UpdatePerson",SqlDbType.VarChar,32){ SqlValue=(object)model.UpdatePerson??DBNull.Value},
			new SqlParameter("@UpdateTime",SqlDbType.DateTime){ SqlValue=(object)model.UpdateTime??DBNull.Value},
			new SqlParameter("@DelSign",SqlDbType.Int,4){ SqlValue=model.DelSign},
			new SqlParameter("@ViewFormId",SqlDbType.UniqueIdentifier,16){ SqlValue=model.ViewFormId},
		    new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16) { SqlValue = model.EditFormId },
			new SqlParameter("@ExtendData",SqlDbType.Xml,-1){ SqlValue=(object)model.ExtendData??DBNull.Value} };
        }

        #endregion

        #region  ITrainingNotice 成员

		/// <summary>
		/// Counts rows with the given notice id; when TrainingProgramId is given, a notice that
		/// exists under a different program counts as not found. The count query and its parameters
		/// go to SqlHelper_Extend.Exists, which produces the bool.
		/// </summary>
		public bool Exists(string customerToken, Guid TrainingNoticeId, Guid? TrainingProgramId)
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append("select count(1) from [tdTraMS_TrainingNotice]");
			strSql.Append(" where  [TrainingNoticeId]=@TrainingNoticeId ");
			var pars = new List<System.Data.SqlClient.SqlParameter>();
			pars.Add(new SqlParameter("@TrainingNoticeId", System.Data.SqlDbType.UniqueIdentifier,16)
			{
				Value = TrainingNoticeId
			});
			// With no program id, only the notice id filters the count, so any program matches.
			if (TrainingProgramId.HasValue)
			{
				strSql.Append(" AND [TrainingProgramId] = @TrainingProgramId ");
				pars.Add(new SqlParameter("@TrainingProgramId", System.Data.SqlDbType.UniqueIdentifier,16)
				{
					Value = TrainingProgramId.Value
				});
				}
 
			// The helper is resolved from customerToken on each call, so each call runs against
			// the database that token selects.
			return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken),strSql.ToString(), pars.ToArray());
		}

        /// <summary>
        /// Succeeds when ExecuteNonQuery reports at least one affected row; for example, one
        /// inserted row gives 1, and 0 &lt; 1 is true.
        /// </summary>
        public bool Add(string customerToken,TrainingNoticeModel model)
        {
            return 0 <DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text);
        }
		/// <summary>
		/// Works like Add but with updatesql; since updatesql matches only on the key, a model
		/// whose TrainingNoticeId has no row gives 0 affected rows and so false.
		/// </summary>
		public bool Update(string customerToken,TrainingNoticeModel model)
        {
            return 0 <DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text);
        }
		/// <summary>
		/// Removes the row outright rather than changing DelSign. When a program id is passed and
		/// does not match the notice's program, nothing is deleted and the result is false.
		/// </summary>
		public bool Delete(string customerToken,Guid TrainingNoticeId, Guid? TrainingProgramId)
        {
			StringBuilder strSql = new StringBuilder();
			strSql.Append("delete from [tdTraMS_TrainingNotice] ");
			strSql.Append(" where  [TrainingNoticeId]=@TrainingNoticeId ");
			var pars = new List<System.Data.SqlClient.SqlParameter>();
			pars.Add(new SqlParameter("@TrainingNoticeId", System.Data.SqlDbType.UniqueIdentifier,16)
			{
				Value = TrainingNoticeId
			});
			// Same optional narrowing as in Exists: with a null TrainingProgramId, the notice id
			// alone decides which row goes.
			if ( TrainingProgramId.HasValue)
			{
				strSql.Append(" AND [TrainingProgramId] = @TrainingProgramId ");
				pars.Add(new SqlParameter("@TrainingProgramId", System.Data.SqlDbType.UniqueIdentifier,16)
				{
					Value = TrainingProgramId.Value
				});
			}
 
			return 0 < DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), pars.ToArray(), CommandType.Text);
        }

		/// <summary>
		/// Each non-null argument appends one AND clause and one parameter; the leading where 1=1
		/// lets every clause start with AND, and with every filter null all rows come back, subject
		/// only to pageInfo. The query and the same parameter array go to DoPageInfo and then
		/// ExecuteDataTable, and DataTableToList&lt;T&gt; turns the rows into T objects, which is
		/// why T must derive from the model and have a parameterless constructor.
		/// </summary>
		public List<T> Search<T>(string customerToken, Guid? TrainingNoticeId, Guid? TrainingProgramId, string Company, int? AuditState, string TrainingPurpose, string TrainingContent, string TrainingObjectHead, string TrainingObjectTail, string TrainingTeachers, string TrainingTime, string TrainingLocation, string RegistrationInstructions, string ApplicationDepartment, DateTime? NoticeTime, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData,PageInfo pageInfo )where T: TrainingNoticeModel,new ()
        {
			StringBuilder strSql = new StringBuilder();
			List<SqlParameter> pars = new List<System.Data.SqlClient.SqlParameter>();

			strSql.Append("select * FROM tdTraMS_TrainingNotice where 1=1 ");

			if (TrainingNoticeId != null)
			{
				strSql.Append(" AND [TrainingNoticeId] = @TrainingNoticeId ");
				SqlParameter p_TrainingNoticeId = new SqlParameter("@TrainingNoticeId", System.Data.SqlDbType.UniqueIdentifier,16);
				p_TrainingNoticeId.SqlValue = TrainingNoticeId.Value;
				pars.Add(p_TrainingNoticeId);
			}
			if (TrainingProgramId != null)
			{
				strSql.Append(" AND [TrainingProgramId] = @TrainingProgramId ");
				SqlParameter p_TrainingProgramId = new SqlParameter("@TrainingProgramId", System.Data.SqlDbType.UniqueIdentifier,16);
				p_TrainingProgramId.SqlValue = TrainingProgramId.Value;
				pars.Add(p_TrainingProgramId);
			}
			if (Company != null)
			{
				// String filters use LIKE with the value as passed, so the caller supplies any %
				// wildcards; "Dept%" finds values starting with Dept, while "Dept" alone matches
				// the whole value. An empty string is not null and still adds a clause, which then
				// matches only empty values.
				strSql.Append(" AND [Company] like @Company ");
				SqlParameter p_Company = new SqlParameter("@Company", System.Data.SqlDbType.VarChar,32);
				p_Company.SqlValue = Company;
				pars.Add(p_Company);
			}
			if (AuditState != null)
			{
				strSql.Append(" AND [AuditState] = @AuditState ");
				SqlParameter p_AuditState = new SqlParameter("@AuditState", System.Data.SqlDbType.Int,4);
				p_AuditState.SqlValue = AuditState.Value;
				pars.Add(p_AuditState);
			}
			if (TrainingPurpose != null)
			{
				// Same LIKE rule as Company, but as nvarchar(520), so non-Latin text is sent as
				// Unicode.
				strSql.Append(" AND [TrainingPurpose] like @TrainingPurpose ");
				SqlParameter p_TrainingPurpose = new SqlParameter("@TrainingPurpose", System.Data.SqlDbType.NVarChar,520);
				p_TrainingPurpose.SqlValue = TrainingPurpose;
				pars.Add(p_TrainingPurpose);
			}
			if (TrainingContent != null)
			{
				strSql.Append(" AND [TrainingContent] like @TrainingContent ");
				SqlParameter p_TrainingContent = new SqlParameter("@TrainingContent", System.Data.SqlDbType.NVarChar,520);
				p_TrainingContent.SqlValue = TrainingContent;
				pars.Add(p_TrainingContent);
			}
			if (TrainingObjectHead != null)
			{
				strSql.Append(" AND [TrainingObjectHead] like @TrainingObjectHead ");
				SqlParameter p_TrainingObjectHead = new SqlParameter("@TrainingObjectHead", System.Data.SqlDbType.NVarChar,520);
				p_TrainingObjectHead.SqlValue = TrainingObjectHead;
				pars.Add(p_TrainingObjectHead);
			}
			if (TrainingObjectTail != null)
			{
				strSql.Append(" AND [TrainingObjectTail] like @TrainingObjectTail ");
				SqlParameter p_TrainingObjectTail = new SqlParameter("@TrainingObjectTail", System.Data.SqlDbType.NVarChar,520);
				p_TrainingObjectTail.SqlValue = TrainingObjectTail;
				pars.Add(p_TrainingObjectTail);
			}
			if (TrainingTeachers != null)
			{
				strSql.Append(" AND [TrainingTeachers] like @TrainingTeachers ");
				SqlParameter p_TrainingTeachers = new SqlParameter("@TrainingTeachers", System.Data.SqlDbType.NVarChar,520);
				p_TrainingTeachers.SqlValue = TrainingTeachers;
				pars.Add(p_TrainingTeachers);
			}
			if (TrainingTime != null)
			{
				strSql.Append(" AND [TrainingTime] like @TrainingTime ");
				SqlParameter p_TrainingTime = new SqlParameter("@TrainingTime", System.Data.SqlDbType.NVarChar,520);
				p_TrainingTime.SqlValue = TrainingTime;
				pars.Add(p_TrainingTime);
			}
			if (TrainingLocation != null)
			{
				strSql.Append(" AND [TrainingLocation] like @TrainingLocation ");
				SqlParameter p_TrainingLocation = new SqlParameter("@TrainingLocation", System.Data.SqlDbType.NVarChar,520);
				p_TrainingLocation.SqlValue = TrainingLocation;
				pars.Add(p_TrainingLocation);
			}
			if (RegistrationInstructions != null)
			{
				strSql.Append(" AND [RegistrationInstructions] like @RegistrationInstructions ");
				SqlParameter p_RegistrationInstructions = new SqlParameter("@RegistrationInstructions", System.Data.SqlDbType.NVarChar,520);
				p_RegistrationInstructions.SqlValue = RegistrationInstructions;
				pars.Add(p_RegistrationInstructions);
			}
			if (ApplicationDepartment != null)
			{
				strSql.Append(" AND [ApplicationDepartment] like @ApplicationDepartment ");
				SqlParameter p_ApplicationDepartment = new SqlParameter("@ApplicationDepartment", System.Data.SqlDbType.NVarChar,520);
				p_ApplicationDepartment.SqlValue = ApplicationDepartment;
				pars.Add(p_ApplicationDepartment);
			}
			if (NoticeTime != null)
			{
				// Exact equality on the full DateTime, so a date passed without its time part only
				// finds rows stored at midnight of that day.
				strSql.Append(" AND [NoticeTime] = @NoticeTime ");
				SqlParameter p_NoticeTime = new SqlParameter("@NoticeTime", System.Data.SqlDbType.DateTime);
				p_NoticeTime.SqlValue = NoticeTime.Value;
				pars.Add(p_NoticeTime);
			}
			if (Creator != null)
			{
				// Creator is a 32-character varchar filter with the same LIKE wildcard rule as
				// Company.
				strSql.Append(" AND [Creator] like @Creator ");
				SqlParameter p_Creator = new SqlParameter("@Creator", System.Data.SqlDbType.VarChar,32);
				p_Creator.SqlValue = Creator;
				pars.Add(p_Creator);
			}
			if (AddTime != null)
			{
				// Only the year of the AddTime argument is read; a non-null AddTime narrows rows to
				// those whose AddTime falls in that calendar year. The clause also has no leading space, so it relies on the
				// previous fragment ending in a space, which every appended fragment here does.
				strSql.Append("AND  YEAR(AddTime)= @AddTime");
				SqlParameter p_AddTime = new SqlParameter("@AddTime", System.Data.SqlDbType.Int);
				// AddTime.Value.Year is an int, matching the Int parameter type; passing the
				// DateTime itself would not compare with YEAR(), which returns an int.
				p_AddTime.SqlValue =  AddTime.Value.Year;
				pars.Add(p_AddTime);
			}
			if (UpdatePerson != null)
			{
				strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
				SqlParameter p_UpdatePerson = new SqlParameter("@UpdatePerson", System.Data.SqlDbType.VarChar,32);
				p_UpdatePerson.SqlValue = UpdatePerson;
				pars.Add(p_UpdatePerson);
			}
			if (UpdateTime != null)
			{
				// Like NoticeTime, this is an exact match down to the time part, not a same-day
				// test.
				strSql.Append(" AND [UpdateTime] = @UpdateTime ");
				SqlParameter p_UpdateTime = new SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime);
				p_UpdateTime.SqlValue = UpdateTime.Value;
				pars.Add(p_UpdateTime);
			}
			if (DelSign != null)
			{
				// Passing null for DelSign adds no clause, so rows with any DelSign value are
				// returned.
				strSql.Append(" AND [DelSign] = @DelSign ");
				SqlParameter p_DelSign = new SqlParameter("@DelSign", System.Data.SqlDbType.Int,4);
				p_DelSign.SqlValue = DelSign.Value;
				pars.Add(p_DelSign);
			}
			if (ViewFormId != null)
			{
				// Guid filters compare with =, as no pattern matching applies to uniqueidentifier.
				strSql.Append(" AND [ViewFormId] = @ViewFormId ");
				SqlParameter p_ViewFormId = new SqlParameter("@ViewFormId", System.Data.SqlDbType.UniqueIdentifier,16);
				p_ViewFormId.SqlValue = ViewFormId.Value;
				pars.Add(p_ViewFormId);
			}
			if (EditFormId != null)
			{
				strSql.Append(" AND [EditFormId] = @EditFormId ");
				SqlParameter p_EditFormId = new SqlParameter("@EditFormId", System.Data.SqlDbType.UniqueIdentifier, 16);
				p_EditFormId.SqlValue = EditFormId.Value;
				pars.Add(p_EditFormId);
			}
			if (!string.IsNullOrWhiteSpace(ExtendData))
			{
				// SQL Server rejects = on an xml column, so both sides are compared as
				// nvarchar(max) whenever ExtendData carries text.
				strSql.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");
				// Size -1 is the unbounded size used for xml. Unlike the other string filters, an
				// empty or whitespace-only ExtendData is skipped entirely rather than matched.
				SqlParameter p_ExtendData = new SqlParameter("@ExtendData", System.Data.SqlDbType.Xml,-1);
				p_ExtendData.SqlValue = ExtendData;
				pars.Add(p_ExtendData);
			}
			SqlParameter[] parsArr = pars.ToArray();
			string sqlStr = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parsArr, pageInfo);
			var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sqlStr, parsArr, CommandType.Text);

			return TrainingNoticeModel.DataTableToList<T>(dt);
		}

		/// <summary>
		/// 获取控制课时数
		/// </summary>
		/// <param name="customerToken"></param>
		/// <param name="TrainingNoticeId"></param>
		/// <returns></returns>
		public DataTable GetTable(string customerToken,Guid? TrainingNoticeId)
		{
			// Reads the quota table rather than the notice table and returns the raw DataTable
			// without mapping to a model; a null TrainingNoticeId returns every quota row.
			StringBuilder strSql = new StringBuilder();
			List<SqlParameter> pars = new List<System.Data.SqlClient.SqlParameter>();

			// The where 1=1 base lets the optional notice filter be appended with AND, as in
			// Search.
			strSql.Append("select * FROM tdTraMS_TrainingNoticeQuota where 1=1 ");

			if (TrainingNoticeId != null)
			{
				strSql.Append(" AND [TrainingNoticeId] = @TrainingNoticeId ");
				SqlParameter p_TrainingNoticeId = new SqlParameter("@TrainingNoticeId", System.Data.SqlDbType.UniqueIdentifier, 16);
				p_TrainingNoticeId.SqlValue = TrainingNoticeId.Value;
				pars.Add(p_TrainingNoticeId);
			}
			SqlParameter[] parsArr = pars.ToArray();
			// Goes through the same DoPageInfo step as Search, but with a null pageInfo.
			string sqlStr = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parsArr, null);
			return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sqlStr, parsArr, CommandType.Text);
		}

		#endregion
	}
}
