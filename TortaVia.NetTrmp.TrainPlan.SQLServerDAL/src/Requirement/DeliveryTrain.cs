/*
 * Reads and writes rows of the tdTraMS_Require_DeliveryTrain table: insert, full update, hard
 * delete by ID, and a filtered, paged search. Add and Update run fixed SQL statements with one
 * shared parameter array from GetModelPara, so both statements and that array must use the same
 * parameter names. Every method gets its SqlHelper from DBConnection using the customerToken, so
 * the token decides which database each call hits. Search builds a WHERE clause only from the
 * filters that are supplied, lets SqlHelper_Extend.DoPageInfo apply pageInfo to it, and maps the
 * resulting DataTable to model objects.
 */
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using TortaVia.Utility.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Requirement
{
    /// <summary>
    /// Holds no instance state; the only shared data are the two static SQL strings, and each call
    /// resolves its own helper from the token.
    /// </summary>
    public class DeliveryTrain : IDAL.Requirement.IDeliveryTrain
    {
        /// <summary>
        /// Lists 18 columns, each bound by name to a parameter from GetModelPara, so adding a
        /// column means changing both this string and that array; [Join] is bracketed because JOIN
        /// is a reserved word.
        /// </summary>
        public static  readonly string insertsql = "insert into [tdTraMS_Require_DeliveryTrain]([ID],[YearInfo],[ProjectName],[Company],[TrainNum],[Join],[TrainType],[Cost],[Remark],[ViewFormId],[EditFormId],[ExtendData],[AuditState],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign]) values (@ID,@YearInfo,@ProjectName,@Company,@TrainNum,@Join,@TrainType,@Cost,@Remark,@ViewFormId,@EditFormId,@ExtendData,@AuditState,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign)";

        /// <summary>
        /// Overwrites every column except ID, including Creator and AddTime, so the model passed to
        /// Update must carry the stored creator and add time or those values are replaced.
        /// </summary>
        public static  readonly string updatesql = "update [tdTraMS_Require_DeliveryTrain] set [ProjectName]=@ProjectName,[Company]=@Company,[TrainNum]=@TrainNum,[Join]=@Join,[TrainType]=@TrainType,[Cost]=@Cost,[Remark]=@Remark,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData,[AuditState]=@AuditState,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign,[YearInfo]=@YearInfo WHERE [ID]=@ID";

        /// <summary>
        ///  获取参数
        /// </summary>        
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Requirement.DeliveryTrain model)
        {
            // Parameters are bound by name, so their order here need not follow either statement;
            // nullable members are mapped to DBNull.Value so a null becomes SQL NULL in the
            // column.
            SqlParameter[] parameters = {        
                    
                    new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16){SqlValue=model.ID},
                    new SqlParameter("@ProjectName", SqlDbType.NVarChar,64){SqlValue=model.ProjectName},
                    new SqlParameter("@Company", SqlDbType.VarChar,32){SqlValue=model.Company},
                    new SqlParameter("@TrainNum", SqlDbType.Int,4){SqlValue=model.TrainNum},
                    new SqlParameter("@Join", SqlDbType.NVarChar,32){SqlValue= model.Join??(object)DBNull.Value},
                    new SqlParameter("@TrainType", SqlDbType.VarChar,16){SqlValue= model.TrainType??(object)DBNull.Value},
                    new SqlParameter("@Cost", SqlDbType.Decimal,16){SqlValue=model.Cost},
                    new SqlParameter("@Remark", SqlDbType.NVarChar,256){SqlValue= model.Remark??(object)DBNull.Value},
                    new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier,16){SqlValue=model.ViewFormId},
                    new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier,16){SqlValue=model.EditFormId},
                    new SqlParameter("@ExtendData", SqlDbType.Text){SqlValue= model.ExtendData??(object)DBNull.Value},
                    new SqlParameter("@AuditState", SqlDbType.Int,4){SqlValue= model.AuditState??(object)DBNull.Value},
                    new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue=model.Creator},
                    new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue=model.AddTime},
                    new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue= model.UpdateTime??(object)DBNull.Value},
                    new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32){SqlValue= model.UpdatePerson??(object)DBNull.Value},
                    new SqlParameter("@DelSign", SqlDbType.Int,4){SqlValue=model.DelSign},
                    new SqlParameter("@YearInfo", SqlDbType.Int,4){SqlValue=model.YearInfo},
			};
            return parameters;
        }
                /// <summary>
        /// 创建
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.DeliveryTrain model)
        {

            // ExecuteNonQuery returns the affected row count, so this is true once the row is
            // inserted; a fresh parameter array is built for each call.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
        }
        
        /// <summary>
        /// 根据Key更新
        /// </summary> 
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.DeliveryTrain model)
        {

            // Returns false when no row has the model's ID, which lets callers tell a missing
            // record from a successful update.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
        }
        

        /// <summary>
        /// 根据Key删除
        /// </summary>
        public bool Delete(string customerToken, Guid ID)
        {
			// Removes the row outright rather than setting DelSign, so rows deleted here cannot be
			// found by a DelSign filter in Search.
			string delsql = "DELETE FROM [tdTraMS_Require_DeliveryTrain] WHERE  [ID]=@ID ";
			SqlParameter[] parameters = {
			            new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16){SqlValue=ID},
			};
				// False when no row had this ID.
				return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(delsql,parameters)>0;
        }
        

        /// <summary>
        /// 根据条件查找集合
        /// </summary>
        public List<T> Search<T>(string customerToken,  Guid? ID,  string ProjectName,  string CompanyId,  int? TrainNum,  string Join,  string TrainType,  decimal? Cost,  string Remark,  Guid? ViewFormId,  Guid? EditFormId,  string ExtendData,  int? AuditState,  string Creator,  DateTime? AddTime,  DateTime? UpdateTime,  string UpdatePerson,  int? DelSign, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo, int? YearInfo)
            where T : TortaVia.NetTrmp.TrainPlan.Model.Requirement.DeliveryTrain, new()
        {
            // Every filter that is null, or has no value, is skipped, so a call with all filters
            // null returns the whole table, subject only to paging.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paralist = new List<SqlParameter>();
            // WHERE 1=1 lets each filter below start with AND without tracking whether it is the
            // first condition.
            strSql.Append("SELECT * FROM [tdTraMS_Require_DeliveryTrain] WHERE 1=1 ");
			if (ID.HasValue)
			{
				strSql.Append(" AND [ID] = @ID ");
			        SqlParameter parameterID = new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16){SqlValue=ID.Value}; 
			        paralist.Add(parameterID); 
			}
			if (ProjectName != null)
			{
				// LIKE uses the caller's text as the pattern with no wildcards added, so a partial
				// match needs % supplied by the caller; without them only the exact text matches,
				// apart from any _ or [ in it.
				strSql.Append(" AND [ProjectName] like @ProjectName ");
			        SqlParameter parameterProjectName = new SqlParameter("@ProjectName", SqlDbType.NVarChar,64){SqlValue=ProjectName}; 
			        paralist.Add(parameterProjectName); 
			}
			if (CompanyId != null)
			{
				// Matches a Company equal to the id or starting with the id and a colon; for
				// CompanyId "A1" this finds "A1" and "A1:x" but not "A12".
				strSql.Append(" AND ([Company]=@CompanyId or [Company] like @CompanyId+':%') ");
			        SqlParameter parameterCompanyId = new SqlParameter("@CompanyId", SqlDbType.VarChar,32){SqlValue=CompanyId}; 
			        paralist.Add(parameterCompanyId); 
			}
			if (TrainNum.HasValue)
			{
				// Whole-value filters such as this one use =, unlike the string filters, which use
				// LIKE.
				strSql.Append(" AND [TrainNum] = @TrainNum ");
			        SqlParameter parameterTrainNum = new SqlParameter("@TrainNum", SqlDbType.Int,4){SqlValue=TrainNum.Value}; 
			        paralist.Add(parameterTrainNum); 
			}
			if (Join != null)
			{
				strSql.Append(" AND [Join] like @Join ");
			        SqlParameter parameterJoin = new SqlParameter("@Join", SqlDbType.NVarChar,32){SqlValue=Join}; 
			        paralist.Add(parameterJoin); 
			}
			if (TrainType != null)
			{
				strSql.Append(" AND [TrainType] like @TrainType ");
			        SqlParameter parameterTrainType = new SqlParameter("@TrainType", SqlDbType.VarChar,32){SqlValue=TrainType}; 
			        paralist.Add(parameterTrainType); 
			}
			if (Cost.HasValue)
			{
				// Exact decimal equality; there is no range form of this filter.
				strSql.Append(" AND [Cost] = @Cost ");
			        SqlParameter parameterCost = new SqlParameter("@Cost", SqlDbType.Decimal){SqlValue=Cost.Value}; 
			        paralist.Add(parameterCost); 
			}
			if (Remark != null)
			{
				strSql.Append(" AND [Remark] like @Remark ");
			        SqlParameter parameterRemark = new SqlParameter("@Remark", SqlDbType.NVarChar,256){SqlValue=Remark}; 
			        paralist.Add(parameterRemark); 
			}
			if (ViewFormId.HasValue)
			{
				strSql.Append(" AND [ViewFormId] = @ViewFormId ");
			        SqlParameter parameterViewFormId = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier,16){SqlValue=ViewFormId.Value}; 
			        paralist.Add(parameterViewFormId); 
			}
			if (EditFormId.HasValue)
			{
				strSql.Append(" AND [EditFormId] = @EditFormId ");
			        SqlParameter parameterEditFormId = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier,16){SqlValue=EditFormId.Value}; 
			        paralist.Add(parameterEditFormId); 
			}
			if (ExtendData != null)
			{
				// ExtendData is sent as Text, matching how GetModelPara writes it.
				strSql.Append(" AND [ExtendData] like @ExtendData ");
			        SqlParameter parameterExtendData = new SqlParameter("@ExtendData", SqlDbType.Text){SqlValue=ExtendData}; 
			        paralist.Add(parameterExtendData); 
			}
			if (AuditState.HasValue)
			{
				strSql.Append(" AND [AuditState] = @AuditState ");
			        SqlParameter parameterAuditState = new SqlParameter("@AuditState", SqlDbType.Int,4){SqlValue=AuditState.Value}; 
			        paralist.Add(parameterAuditState); 
			}
			if (Creator != null)
			{
				strSql.Append(" AND [Creator] like @Creator ");
			        SqlParameter parameterCreator = new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue=Creator}; 
			        paralist.Add(parameterCreator); 
			}
			if (AddTime.HasValue)
			{
				// The two time filters use exact equality, so a row only matches when its stored
				// DateTime is identical to the value given, not merely the same day.
				strSql.Append(" AND [AddTime] = @AddTime ");
			        SqlParameter parameterAddTime = new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue=AddTime.Value}; 
			        paralist.Add(parameterAddTime); 
			}
			if (UpdateTime.HasValue)
			{
				strSql.Append(" AND [UpdateTime] = @UpdateTime ");
			        SqlParameter parameterUpdateTime = new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue=UpdateTime.Value}; 
			        paralist.Add(parameterUpdateTime); 
			}
			if (UpdatePerson != null)
			{
				strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
			        SqlParameter parameterUpdatePerson = new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32){SqlValue=UpdatePerson}; 
			        paralist.Add(parameterUpdatePerson); 
			}
			// DelSign is never filtered by default, so callers must pass it to exclude rows marked
			// by that column.
			if (DelSign.HasValue)
			{
				strSql.Append(" AND [DelSign] = @DelSign ");
			        SqlParameter parameterDelSign = new SqlParameter("@DelSign", SqlDbType.Int,4){SqlValue=DelSign.Value}; 
			        paralist.Add(parameterDelSign); 
			}
						if (YearInfo.HasValue)
			{
				strSql.Append(" AND [YearInfo] = @YearInfo ");
			        SqlParameter parameterYearInfo = new SqlParameter("@YearInfo", SqlDbType.Int,4){SqlValue=YearInfo.Value}; 
			        paralist.Add(parameterYearInfo); 
			}
			// The same array is given to both calls below, so the SQL they run must use only the
			// parameters that were added here.
			SqlParameter[] param = paralist.ToArray();
            // DoPageInfo receives the helper, the filter SQL and pageInfo, and returns the SQL
            // that is actually executed next.
            string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, param, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, param);
            // The constraint on T (a DeliveryTrain subtype with a parameterless constructor) lets
            // DataTableToList create one T per row.
            return TortaVia.NetTrmp.TrainPlan.Model.Requirement.DeliveryTrain.DataTableToList<T>(dt);
        }
    }
}
