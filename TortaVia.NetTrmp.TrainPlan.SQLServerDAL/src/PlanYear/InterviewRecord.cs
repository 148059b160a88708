/*
 * Reads and writes rows of the tdTraMS_InterviewRecord table in the SQL Server database that
 * DBConnection.GetSqlHelper resolves for a customer token, and each database call resolves its own
 * helper that way. Add and Update share one parameter builder, so the insert and update statements
 * bind the same eleven named values from a model. Delete sets DelSign to 1 and leaves the row in
 * place. Search builds a WHERE clause from whichever filters are supplied, passes it through the
 * paging helper and maps the resulting table to model objects. The class keeps no instance state,
 * and its SQL strings are static and read-only.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Data;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanYear
{
	/// <summary>
	/// SQLServerDAL InterviewRecord
	/// </summary>
	public class InterviewRecord : TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear.IInterviewRecord
	{
        #region 构造函数

        /// <summary>
        /// Holds no fields, so the instance carries nothing between calls; every method gets its
        /// database from the customerToken argument.
        /// </summary>
        public InterviewRecord()
        {
        }
        #endregion

        #region 增、删、改、SQL语句

        /// <summary>
        /// Columns and value placeholders pair up by position, while the values bind by their @
        /// names from GetModelPara, so a column added here needs a matching parameter there.
        /// </summary>
        public static readonly string insertsql =
		"insert into [tdTraMS_InterviewRecord]([InterviewId],[ClassName],[Remarks],[AuditState],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign],[PlanYearId],Appendix) values (@InterviewId,@ClassName,@Remarks,@AuditState,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign,@PlanYearId,@Appendix)";

        /// <summary>
        /// Rewrites every column except the key, Creator and AddTime included, so the model passed
        /// to Update must carry the stored values for any field meant to stay unchanged; the row is
        /// found by InterviewId alone.
        /// </summary>
        public static readonly string updatesql =
            "update [tdTraMS_InterviewRecord] set [ClassName]=@ClassName,[Remarks]=@Remarks,[AuditState]=@AuditState,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign,[PlanYearId]=@PlanYearId,Appendix=@Appendix where [InterviewId]=@InterviewId";

        /// <summary>
        /// Builds a new array on each call, so separate Add and Update calls never share parameter
        /// objects; Remarks, UpdateTime and UpdatePerson turn null into DBNull.Value so those
        /// columns receive SQL NULL.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.PlanYear.InterviewRecord model)
        {
            SqlParameter[] parameters = new SqlParameter[]{
					   new SqlParameter("@InterviewId", SqlDbType.UniqueIdentifier,16){SqlValue = model.InterviewId},
					   new SqlParameter("@ClassName", SqlDbType.VarChar,256){SqlValue = model.ClassName},
					   new SqlParameter("@Remarks", SqlDbType.VarChar,1024){SqlValue = model.Remarks??(object)DBNull.Value},
					   new SqlParameter("@AuditState", SqlDbType.Int,4){SqlValue = model.AuditState},
					   new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue = model.Creator},
					   new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue = model.AddTime},
					   new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue = model.UpdateTime??(object)DBNull.Value},
					   new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32){SqlValue = model.UpdatePerson??(object)DBNull.Value},
					   new SqlParameter("@DelSign", SqlDbType.Int,4){SqlValue = model.DelSign},
					   new SqlParameter("@PlanYearId", SqlDbType.UniqueIdentifier,16){SqlValue = model.PlanYearId},
					   new SqlParameter("@Appendix", SqlDbType.VarChar,1024){SqlValue = model.Appendix},
            };


            return parameters;
        }
        #endregion

        #region 公共方法

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string customerToken, Guid InterviewId)
        {
            // Counts rows by key alone, without regard to DelSign, so a record already marked by
            // Delete still counts as existing.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from [tdTraMS_InterviewRecord]");
            strSql.Append(" where  [InterviewId]=@InterviewId ");
            var list = new List<SqlParameter>();
            list.Add(new SqlParameter("@InterviewId", SqlDbType.UniqueIdentifier, 16) { Value = InterviewId});
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(),list.ToArray());
        }
        
        /// <summary>
        /// 增加一条
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.InterviewRecord model)
        {
            // True when the insert reports at least one affected row; exceptions thrown inside
            // ExecuteNonQuery are not caught here and are not turned into false.
            int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), System.Data.CommandType.Text);
            return rows > 0;
        }
        
        /// <summary>
        /// 修改一条
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.InterviewRecord model)
        {
            // An InterviewId with no matching row updates nothing and returns false; no row is
            // inserted in that case.
            int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), System.Data.CommandType.Text);
            return rows > 0;
        }
        
        /// <summary>
        /// 删除一条
        /// </summary>
        public bool Delete(string customerToken, Guid InterviewId)
        {
            StringBuilder strSql = new StringBuilder();
            // The row stays in the table with DelSign set to 1, so Search still returns it unless
            // the caller filters on a different DelSign value.
            strSql.Append("UPDATE  [tdTraMS_InterviewRecord]  SET DelSign= 1");
            strSql.Append(" where  [InterviewId]=@InterviewId ");
            var list = new List<SqlParameter>();
            list.Add(new SqlParameter("@InterviewId", SqlDbType.UniqueIdentifier, 16) { Value = InterviewId});
            int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), list.ToArray(), System.Data.CommandType.Text);
            // False means no row had that InterviewId; a row already marked deleted still matches
            // and returns true again.
            return rows > 0;
        }

        /// <summary>
        /// 查询记录
        /// </summary>
		public List<T> Search<T>(string customerToken, Guid? InterviewId, string ClassName, string Remarks, int? AuditState, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, Guid? PlanYearId, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.InterviewRecord, new()
		{
		    // The 1=1 base lets each optional filter below start with AND whether or not an
		    // earlier one was added; with no filters every row is returned, marked rows included,
		    // subject to paging.
		    StringBuilder strSql = new StringBuilder();
		    List<SqlParameter> list = new List<SqlParameter>();
            strSql.Append("select * FROM tdTraMS_InterviewRecord where 1=1 ");
            if (InterviewId.HasValue)
            {
                strSql.Append(" AND [InterviewId] = @InterviewId ");
                SqlParameter parameter = new SqlParameter("@InterviewId", SqlDbType.UniqueIdentifier, 16) {SqlValue = InterviewId.Value};
                    list.Add(parameter);
            }
            // ClassName is wrapped in % on both sides, so it matches as a substring: 'abc' finds
            // 'xabcy'. An empty string is skipped just like null.
            if (!string.IsNullOrEmpty(ClassName))
            {
                strSql.Append(" AND [ClassName] like '%'+@ClassName+'%' ");
                SqlParameter parameter = new SqlParameter("@ClassName", SqlDbType.VarChar, 256) {SqlValue = ClassName};
                    list.Add(parameter);
            }
            // Unlike ClassName, Remarks is checked only for null and used as the LIKE pattern as
            // given, so the caller supplies any wildcards; an empty string is not skipped and
            // still adds a clause.
            if (Remarks!=null)
            {
                strSql.Append(" AND [Remarks] like @Remarks ");
                SqlParameter parameter = new SqlParameter("@Remarks", SqlDbType.VarChar, 1024) {SqlValue = Remarks};
                    list.Add(parameter);
            }
            if (AuditState.HasValue)
            {
                strSql.Append(" AND [AuditState] = @AuditState ");
                SqlParameter parameter = new SqlParameter("@AuditState", SqlDbType.Int, 4) {SqlValue = AuditState.Value};
                    list.Add(parameter);
            }
            // Creator and UpdatePerson follow the Remarks rule: any non-null value becomes a LIKE
            // pattern without added wildcards.
            if (Creator!=null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.VarChar, 32) {SqlValue = Creator};
                    list.Add(parameter);
            }
            // AddTime and UpdateTime match by exact equality, so a date-only value finds only rows
            // stored at that exact midnight.
            if (AddTime.HasValue)
            {
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter parameter = new SqlParameter("@AddTime", SqlDbType.DateTime) {SqlValue = AddTime.Value};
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
            if (DelSign.HasValue)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter parameter = new SqlParameter("@DelSign", SqlDbType.Int, 4) {SqlValue = DelSign.Value};
                    list.Add(parameter);
            }
            if (PlanYearId.HasValue)
            {
                strSql.Append(" AND [PlanYearId] = @PlanYearId ");
                SqlParameter parameter = new SqlParameter("@PlanYearId", SqlDbType.UniqueIdentifier, 16) {SqlValue = PlanYearId.Value};
                    list.Add(parameter);
            }

		    // The text that runs is the one DoPageInfo returns for the filtered statement and
		    // pageInfo, executed with the filter parameters gathered above.
		    SqlParameter[] parameters = list.ToArray();
            var fullSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameters, pageInfo);
            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(fullSql, parameters, System.Data.CommandType.Text);
            // DataTableToList on the model maps the rows into T, which the constraint limits to
            // InterviewRecord or a subclass with a parameterless constructor.
            return TortaVia.NetTrmp.TrainPlan.Model.PlanYear.InterviewRecord.DataTableToList<T>(dt);
		}
		#endregion
	}
}
