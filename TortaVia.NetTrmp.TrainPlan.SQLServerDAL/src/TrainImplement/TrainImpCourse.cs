/*
 * Reads and writes training-course rows in the tdTraMS_TrainImpCourse table through a SQL helper,
 * which each method gets again from the customer token on every call. Add and Update run fixed
 * statements and share GetModelPara, so both bind the same 24 named values taken from one model.
 * Delete removes a single row by its key. Search builds a filtered SELECT from whichever arguments
 * are non-null, passes it to SqlHelper_Extend.DoPageInfo, runs the text that call returns, and
 * turns the resulting table into a list of the caller's model type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Utility.DataBase;
using TortaVia.Logger;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainImplement
{
	public class TrainImpCourse : ITrainImpCourse
	{     
		/// <summary>
		/// Lists 24 columns, each with a matching @ name; every name must have a parameter in
		/// GetModelPara, or SQL Server rejects the statement because the variable is undeclared.
		/// </summary>
		public static readonly string insertsql = "insert into [tdTraMS_TrainImpCourse]([TrainCourseId],[TrainImpId],[CourseName],[BeginTime],[EndTime],[TeacherId],[TeacherName],[TeacherType],[CountClassHour],[Cost],[SourceRemuneration],[Remark],[Orders],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign],[Year],[CourseCourseware],WorkType,[TeacherTypeId],[TeacherLevelId],EvaluationScore) values (@TrainCourseId,@TrainImpId,@CourseName,@BeginTime,@EndTime,@TeacherId,@TeacherName,@TeacherType,@CountClassHour,@Cost,@SourceRemuneration,@Remark,@Orders,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign,@Year,@CourseCourseware,@WorkType,@TeacherTypeId,@TeacherLevelId,@EvaluationScore)";
		/// <summary>
		/// Overwrites every column except the key, including Creator and AddTime, so the model
		/// passed in must still hold the original values or they are replaced.
		/// </summary>
		public static readonly string updatesql = "update [tdTraMS_TrainImpCourse] set [TrainImpId]=@TrainImpId,[CourseName]=@CourseName,[BeginTime]=@BeginTime,[EndTime]=@EndTime,[TeacherId]=@TeacherId,[TeacherName]=@TeacherName,[TeacherType]=@TeacherType,[CountClassHour]=@CountClassHour,[Cost]=@Cost,[SourceRemuneration]=@SourceRemuneration,[Remark]=@Remark,[Orders]=@Orders,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign,[Year]=@Year,[CourseCourseware]=@CourseCourseware,WorkType=@WorkType,TeacherTypeId=@TeacherTypeId,TeacherLevelId=@TeacherLevelId,EvaluationScore=@EvaluationScore WHERE [TrainCourseId]=@TrainCourseId";
		
		
		/// <summary>
		/// Builds the one parameter set used by both insertsql and updatesql; a column added to
		/// either statement needs its parameter added here.
		/// </summary>
		public static SqlParameter[] GetModelPara(Model.TrainImplement.TrainImpCourse model)
		{
			// Nullable properties map to DBNull so the column is stored as NULL, except WorkType,
			// which falls back to 0; properties without a fallback (key, CourseName,
			// CountClassHour, Cost, SourceRemuneration, Orders, Creator, AddTime, DelSign, Year)
			// are bound as they are.
			SqlParameter[] sp = new SqlParameter[]{
					new SqlParameter("@TrainCourseId", SqlDbType.UniqueIdentifier,16){
						// The caller must set the key before Add, because the insert supplies
						// TrainCourseId itself rather than letting the database generate it.
						SqlValue =  model.TrainCourseId},
					new SqlParameter("@TrainImpId", SqlDbType.UniqueIdentifier,16){
						SqlValue =  model.TrainImpId},
					new SqlParameter("@CourseName", SqlDbType.NVarChar,218){
						SqlValue =  model.CourseName},
					new SqlParameter("@BeginTime", SqlDbType.DateTime){
						SqlValue =  model.BeginTime ?? (object)DBNull.Value},
					new SqlParameter("@EndTime", SqlDbType.DateTime){
						SqlValue =  model.EndTime ?? (object)DBNull.Value},
					new SqlParameter("@TeacherId", SqlDbType.NVarChar,64){
						SqlValue =  model.TeacherId ?? (object)DBNull.Value},
					new SqlParameter("@TeacherName", SqlDbType.NVarChar,64){
						SqlValue =  model.TeacherName ?? (object)DBNull.Value},
					new SqlParameter("@TeacherType", SqlDbType.Int,4){
						SqlValue =  model.TeacherType ?? (object)DBNull.Value},
					new SqlParameter("@CountClassHour", SqlDbType.Float,4){
						SqlValue =  model.CountClassHour},
					new SqlParameter("@Cost", SqlDbType.Float,4){
						SqlValue =  model.Cost},
					new SqlParameter("@SourceRemuneration", SqlDbType.NVarChar,16){
						SqlValue =  model.SourceRemuneration},
					new SqlParameter("@Remark", SqlDbType.NVarChar,256){
						SqlValue =  model.Remark ?? (object)DBNull.Value},
					new SqlParameter("@Orders", SqlDbType.Int,4){
						SqlValue =  model.Orders},
					new SqlParameter("@Creator", SqlDbType.VarChar,32){
						SqlValue =  model.Creator},
					new SqlParameter("@AddTime", SqlDbType.DateTime){
						SqlValue =  model.AddTime},
					new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32){
						SqlValue =  model.UpdatePerson ?? (object)DBNull.Value},
					new SqlParameter("@UpdateTime", SqlDbType.DateTime){
						SqlValue =  model.UpdateTime ?? (object)DBNull.Value},
					new SqlParameter("@DelSign", SqlDbType.Int,4){
						SqlValue =  model.DelSign},
					new SqlParameter("@Year", SqlDbType.Int,4){
						SqlValue =  model.Year},
					new SqlParameter("@CourseCourseware", SqlDbType.NVarChar,2048){
						SqlValue =  model.CourseCourseware ?? (object)DBNull.Value},
					new SqlParameter("@WorkType", SqlDbType.Int,4){
						SqlValue =  model.WorkType ?? 0},
					new SqlParameter("@TeacherTypeId", SqlDbType.UniqueIdentifier,16){
						SqlValue =  model.TeacherTypeId ?? (object)DBNull.Value},
					new SqlParameter("@TeacherLevelId", SqlDbType.UniqueIdentifier,16){
						SqlValue =  model.TeacherLevelId ?? (object)DBNull.Value},
					new SqlParameter("@EvaluationScore", SqlDbType.Float,4){
						SqlValue =  model.EvaluationScore ?? (object)DBNull.Value},
			};
			// SqlClient binds text-command parameters by name, so the order of this array need not
			// follow the column order in the statements.
			return sp;
		}
		
		 	//Add
		public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpCourse model)
		{
			// Returns true when the insert reports at least one affected row.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model),CommandType.Text)>0;
		}
		
		//Update
		public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpCourse model)
		{
            // Returns false when no row has the model's TrainCourseId; the method does not fall
            // back to an insert.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model),CommandType.Text)>0;
		}
		
        //Delete		
        public bool Delete(string customerToken, Guid TrainCourseId)
        {
            StringBuilder strSql = new StringBuilder();
			// Removes the row outright and does not change DelSign.
			strSql.Append("DELETE FROM [tdTraMS_TrainImpCourse] WHERE  [TrainCourseId]=@TrainCourseId ");
			SqlParameter[] paras = new SqlParameter[] {
					new SqlParameter("@TrainCourseId", SqlDbType.UniqueIdentifier,16){SqlValue =  TrainCourseId},
			};
            // Returns false when no row matched, for example when the key was already deleted.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), paras, CommandType.Text) > 0;
        }
		
	    //Search
        public List<T> Search<T>(string customerToken,
			Guid? TrainCourseId,
			Guid? TrainImpId,
			string CourseName,
			DateTime? BeginTime,
			DateTime? EndTime,
			string TeacherId,
			string TeacherName,
			int? TeacherType,
			decimal? CountClassHour,
			decimal? Cost,
			string Remark,
			int? Orders,
			string Creator,
			DateTime? AddTime,
			string UpdatePerson,
			DateTime? UpdateTime,
			int? DelSign,
            PageInfo pageInfo
			) where T : Model.TrainImplement.TrainImpCourse, new()
        {
            // Each non-null argument adds one AND clause and one parameter with the same name, so
            // the SQL text and the parameter list stay in step.
            StringBuilder strSql = new StringBuilder();
			var parasList = new List<SqlParameter>();
			// WHERE 1=1 lets every optional clause begin with AND whether or not any clause came
			// before it.
			strSql.Append("SELECT * FROM [tdTraMS_TrainImpCourse] WHERE 1=1 ");           
			if (TrainCourseId != null){
				strSql.Append(" AND [TrainCourseId] = @TrainCourseId ");
				 SqlParameter para = new SqlParameter("@TrainCourseId", SqlDbType.UniqueIdentifier,16){SqlValue =   TrainCourseId.Value};
				 parasList.Add(para);}
            if (TrainImpId != null){
				strSql.Append(" AND [TrainImpId] = @TrainImpId ");
				 SqlParameter para = new SqlParameter("@TrainImpId", SqlDbType.UniqueIdentifier,16){SqlValue =   TrainImpId.Value};
				 parasList.Add(para);}
            // Text filters use LIKE without adding wildcards, so the caller supplies them:
            // "Safety%" matches names starting with Safety, while "Safety" alone behaves as an
            // exact match. An empty string is not null, so it still adds a clause that matches
            // only empty values.
            if (CourseName != null){
				strSql.Append(" AND [CourseName] like @CourseName ");
				 SqlParameter para = new SqlParameter("@CourseName", SqlDbType.NVarChar,218){SqlValue =   CourseName};
				 parasList.Add(para);}
            // Date filters test exact equality, so a value with a time part matches only rows
            // stored at that same instant.
            if (BeginTime != null){
				strSql.Append(" AND [BeginTime] = @BeginTime ");
				 SqlParameter para = new SqlParameter("@BeginTime", SqlDbType.DateTime){SqlValue =   BeginTime.Value};
				 parasList.Add(para);}
            if (EndTime != null){
				strSql.Append(" AND [EndTime] = @EndTime ");
				 SqlParameter para = new SqlParameter("@EndTime", SqlDbType.DateTime){SqlValue =   EndTime.Value};
				 parasList.Add(para);}
            if (TeacherId != null){
				strSql.Append(" AND [TeacherId] like @TeacherId ");
				 SqlParameter para = new SqlParameter("@TeacherId", SqlDbType.VarChar,64){SqlValue =   TeacherId};
				 parasList.Add(para);}
            if (TeacherName != null){
				strSql.Append(" AND [TeacherName] like @TeacherName ");
				 SqlParameter para = new SqlParameter("@TeacherName", SqlDbType.NVarChar,64){SqlValue =   TeacherName};
				 parasList.Add(para);}
            if (TeacherType != null){
				strSql.Append(" AND [TeacherType] = @TeacherType ");
				 SqlParameter para = new SqlParameter("@TeacherType", SqlDbType.Int,4){SqlValue =   TeacherType.Value};
				 parasList.Add(para);}
            // The decimal argument is bound as Float and compared with =.
            if (CountClassHour != null){
				strSql.Append(" AND [CountClassHour] = @CountClassHour ");
				 SqlParameter para = new SqlParameter("@CountClassHour", SqlDbType.Float,4){SqlValue =   CountClassHour.Value};
				 parasList.Add(para);}
            if (Cost != null){
				strSql.Append(" AND [Cost] = @Cost ");
				 SqlParameter para = new SqlParameter("@Cost", SqlDbType.Float,4){SqlValue =   Cost.Value};
				 parasList.Add(para);}
            if (Remark != null){
				strSql.Append(" AND [Remark] like @Remark ");
				 SqlParameter para = new SqlParameter("@Remark", SqlDbType.NVarChar,256){SqlValue =   Remark};
				 parasList.Add(para);}
            // SourceRemuneration, Year, CourseCourseware, WorkType, TeacherTypeId, TeacherLevelId
            // and EvaluationScore have no filter argument here, so Search cannot narrow by them.
            if (Orders != null){
				strSql.Append(" AND [Orders] = @Orders ");
				 SqlParameter para = new SqlParameter("@Orders", SqlDbType.Int,4){SqlValue =   Orders.Value};
				 parasList.Add(para);}
            if (Creator != null){
				strSql.Append(" AND [Creator] like @Creator ");
				 SqlParameter para = new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue =   Creator};
				 parasList.Add(para);}
            if (AddTime != null){
				strSql.Append(" AND [AddTime] = @AddTime ");
				 SqlParameter para = new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue =   AddTime.Value};
				 parasList.Add(para);}
            if (UpdatePerson != null){
				strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
				 SqlParameter para = new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32){SqlValue =   UpdatePerson};
				 parasList.Add(para);}
            if (UpdateTime != null){
				strSql.Append(" AND [UpdateTime] = @UpdateTime ");
				 SqlParameter para = new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue =   UpdateTime.Value};
				 parasList.Add(para);}
            // With DelSign null, no clause is added and rows are returned whatever their DelSign
            // value.
            if (DelSign != null){
				strSql.Append(" AND [DelSign] = @DelSign ");
				 SqlParameter para = new SqlParameter("@DelSign", SqlDbType.Int,4){SqlValue =   DelSign.Value};
				 parasList.Add(para);}
			// The same parameter array goes to the paging helper and to the query, so both see the
			// same filter values.
			SqlParameter[] paras = parasList.ToArray();  
            // The statement actually run is the text DoPageInfo returns, not strSql, so whatever
            // paging it applies from pageInfo decides which rows come back.
            string strSqlCount = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, paras, pageInfo);            
            // A second helper is fetched with the same token to run the returned text with the
            // filter parameters.
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlCount, paras, CommandType.Text);   
            // Rows are converted through the model's DataTableToList into the caller's subtype T,
            // which the new() constraint lets that method create.
            return Model.TrainImplement.TrainImpCourse.DataTableToList<T>(dt);
        }
    }
}
