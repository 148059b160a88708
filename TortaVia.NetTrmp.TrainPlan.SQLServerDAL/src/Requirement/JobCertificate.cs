/*
 * Stores and queries job certificate requirement rows in the tdTraMS_Require_JobCertificate table,
 * on the SQL Server database that the customer token picks for each call. Add and Update share one
 * parameter builder, whose sixteen named parameters fill the placeholders of both fixed
 * statements. Delete and Search build their own parameters. Search builds a WHERE clause from
 * whichever filters are given and passes it with the page info to the paging helper. It then runs
 * the SQL text that comes back and maps the rows to the caller's model type.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Requirement;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using System.Collections.Generic;


namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Requirement
{
    /// <summary>
    /// The class holds no instance fields, so each method gets its SQL helper from the token it is
    /// given and no state carries over between calls.
    /// </summary>
    public class JobCertificate : IJobCertificate
    {
        #region SqlCommnd

        /// <summary>
        /// Inserts every column from the model as one row. The placeholders must keep the names
        /// GetModelPara builds, because parameters bind by name, not by position.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_Require_JobCertificate]([ID],[YearInfo],[Company],[DeviceName],[GetCardNum],[ReCardNum],[ViewFormId],[EditFormId],[ExtendData],[AuditState],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign],[Remark]) values (@ID,@YearInfo,@Company,@DeviceName,@GetCardNum,@ReCardNum,@ViewFormId,@EditFormId,@ExtendData,@AuditState,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign,@Remark)";
        public static readonly string updatesql = "update [tdTraMS_Require_JobCertificate] set [YearInfo]=@YearInfo,[Company]=@Company,[DeviceName]=@DeviceName,[GetCardNum]=@GetCardNum,[ReCardNum]=@ReCardNum,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData,[AuditState]=@AuditState,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign,[Remark]=@Remark WHERE [ID]=@ID";

        #endregion

        
        #region SqlParameter
        
        /// <summary>
        /// Builds the one parameter set used by both Add and Update. DeviceName, ExtendData,
        /// AuditState, UpdateTime, UpdatePerson and Remark fall back to DBNull when null. The other
        /// values are passed as they stand, so the model must carry values that the table's columns
        /// accept for them.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobCertificate model)
        {



            // The types and sizes declared here have to stay in step with the table's column
            // definitions, for example Company at 32 characters and Remark at 256.
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16){SqlValue=model.ID},
					new SqlParameter("@YearInfo", SqlDbType.Int,4){SqlValue=model.YearInfo},
					new SqlParameter("@Company", SqlDbType.VarChar,32){SqlValue=model.Company},
					new SqlParameter("@DeviceName", SqlDbType.NVarChar,128){SqlValue=(object)model.DeviceName??DBNull.Value},
					new SqlParameter("@GetCardNum", SqlDbType.Int,4){SqlValue=model.GetCardNum},
					new SqlParameter("@ReCardNum", SqlDbType.Int,4){SqlValue=model.ReCardNum},
					new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier,16){SqlValue=model.ViewFormId},
					new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier,16){SqlValue=model.EditFormId},
					new SqlParameter("@ExtendData", SqlDbType.Text){SqlValue=(object)model.ExtendData??DBNull.Value},
					new SqlParameter("@AuditState", SqlDbType.Int,4){SqlValue=(object)model.AuditState??DBNull.Value},
					new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue=model.Creator},
					new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue=model.AddTime},
					new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue=(object)model.UpdateTime??DBNull.Value},
					new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32){SqlValue=(object)model.UpdatePerson??DBNull.Value},
					new SqlParameter("@DelSign", SqlDbType.Int,4){SqlValue=model.DelSign},
					new SqlParameter("@Remark", SqlDbType.NVarChar,256){SqlValue=(object)model.Remark??DBNull.Value}			};



            // A new array is built on every call, so Add and Update never share SqlParameter
            // objects between two commands.
            return parameters;
        }

        #endregion
        
        #region Add

        /// <summary>
        /// Returns true when the insert reports at least one affected row.
        /// </summary>
        public bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobCertificate model)
        {
	        return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text)>0;
        }
        #endregion
        
        #region Update

        /// <summary>
        /// The match is on model.ID alone. When no row has that ID, nothing changes and the method
        /// returns false; it does not insert a row.
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobCertificate model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text)>0;
        }

        #endregion
        
        #region Delete

        /// <summary>
        /// Removes the row itself with a DELETE rather than setting DelSign. Returns false when no
        /// row has the given ID.
        /// </summary>
        public bool Delete(string customerToken,Guid ID)
        {
            var strsql = @"DELETE FROM [tdTraMS_Require_JobCertificate] WHERE  [ID]=@ID ";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16){SqlValue=ID}			};

            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strsql, parameters, CommandType.Text) > 0;
        }

        #endregion
        
        
        #region Search

        

        /// <summary>
        /// Each filter argument that is null, or for DeviceName empty, is left out of the WHERE
        /// clause, so passing all nulls lists the whole table one page at a time. Text filters
        /// other than CompanyId use like with the value exactly as given. Callers must add their
        /// own % wildcards; without them, like works as an equality test.
        /// </summary>
        public List<T> Search<T>(string customerToken,Guid? ID, int? YearInfo, string CompanyId, string DeviceName, int? GetCardNum, int? ReCardNum, Guid? ViewFormId, Guid? EditFormId, string ExtendData, int? AuditState, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSIgn, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobCertificate, new()
        {

            var strsql = new StringBuilder();
            var sp = new List<SqlParameter>();
                         // The 1=1 lets every optional filter below start with AND, whichever
                         // filters come before it.
                         strsql.Append(@"SELECT * FROM [tdTraMS_Require_JobCertificate] WHERE 1=1 ");


                        if (ID.HasValue)
                        {
                            strsql.Append(" AND [ID] = @ID ");
        					var parameter = new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16){SqlValue =ID.Value};
        				                            sp.Add(parameter);
                        }
                        if (YearInfo.HasValue)
                        {
                            strsql.Append(" AND [YearInfo] = @YearInfo ");
        					var parameter = new SqlParameter("@YearInfo", SqlDbType.Int,4){SqlValue =YearInfo.Value};
        				                            sp.Add(parameter);
                        }
                        // Matches the company itself and any value that starts with it followed by
                        // a colon. For example, CompanyId "A1" matches "A1" and "A1:B2" but not
                        // "A10". Only null skips this filter, so an empty string keeps it and
                        // matches an empty Company or one that begins with a colon.
                        if (CompanyId != null)
                        {
                            strsql.Append(" AND ([Company]=@CompanyId or [Company] like @CompanyId+':%') ");
        					var parameter = new SqlParameter("@CompanyId", SqlDbType.VarChar,32){SqlValue =CompanyId};
        				                            sp.Add(parameter);
                        }
                        // Unlike the other string filters, an empty DeviceName is treated as no
                        // filter at all.
                        if (!string.IsNullOrEmpty(DeviceName))
                        {
                            strsql.Append(" AND [DeviceName] like @DeviceName ");
        					var parameter = new SqlParameter("@DeviceName", SqlDbType.NVarChar,128){SqlValue =DeviceName};
        				                            sp.Add(parameter);
                        }
                        if (GetCardNum.HasValue)
                        {
                            strsql.Append(" AND [GetCardNum] = @GetCardNum ");
        					var parameter = new SqlParameter("@GetCardNum", SqlDbType.Int,4){SqlValue =GetCardNum.Value};
        				                            sp.Add(parameter);
                        }
                        if (ReCardNum.HasValue)
                        {
                            strsql.Append(" AND [ReCardNum] = @ReCardNum ");
        					var parameter = new SqlParameter("@ReCardNum", SqlDbType.Int,4){SqlValue =ReCardNum.Value};
        				                            sp.Add(parameter);
                        }
                        if (ViewFormId.HasValue)
                        {
                            strsql.Append(" AND [ViewFormId] = @ViewFormId ");
        					var parameter = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier,16){SqlValue =ViewFormId.Value};
        				                            sp.Add(parameter);
                        }
                        if (EditFormId.HasValue)
                        {
                            strsql.Append(" AND [EditFormId] = @EditFormId ");
        					var parameter = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier,16){SqlValue =EditFormId.Value};
        				                            sp.Add(parameter);
                        }
                        // ExtendData is sent as Text and compared with like, so an empty string
                        // here still adds the filter and matches only empty values.
                        if (ExtendData != null)
                        {
                            strsql.Append(" AND [ExtendData] like @ExtendData ");
        					var parameter = new SqlParameter("@ExtendData", SqlDbType.Text){SqlValue =ExtendData};
        				                            sp.Add(parameter);
                        }
                        if (AuditState.HasValue)
                        {
                            strsql.Append(" AND [AuditState] = @AuditState ");
        					var parameter = new SqlParameter("@AuditState", SqlDbType.Int,4){SqlValue =AuditState.Value};
        				                            sp.Add(parameter);
                        }
                        if (Creator != null)
                        {
                            strsql.Append(" AND [Creator] like @Creator ");
        					var parameter = new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue =Creator};
        				                            sp.Add(parameter);
                        }
                        // AddTime is compared for exact equality, so a date with no time part only
                        // matches rows stored at midnight. UpdateTime below follows the same rule.
                        if (AddTime.HasValue)
                        {
                            strsql.Append(" AND [AddTime] = @AddTime ");
        					var parameter = new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue =AddTime.Value};
        				                            sp.Add(parameter);
                        }
                        if (UpdateTime.HasValue)
                        {
                            strsql.Append(" AND [UpdateTime] = @UpdateTime ");
        					var parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue =UpdateTime.Value};
        				                            sp.Add(parameter);
                        }
                        if (UpdatePerson != null)
                        {
                            strsql.Append(" AND [UpdatePerson] like @UpdatePerson ");
        					var parameter = new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32){SqlValue =UpdatePerson};
        				                            sp.Add(parameter);
                        }
                        // DelSign is an ordinary optional filter. Rows come back whatever their
                        // DelSign unless the caller passes a value.
                        if (DelSIgn.HasValue)
                        {
                            strsql.Append(" AND [DelSign] = @DelSign ");
        					var parameter = new SqlParameter("@DelSign", SqlDbType.Int,4){SqlValue =DelSIgn.Value};
        				                            sp.Add(parameter);
                        }
			// The same parameter array goes to the paging helper and then to the query it returns,
			// so the paged SQL must keep these parameter names.
			var listPara = sp.ToArray();
            // The helper receives the builder, the parameters and the page info, and returns the
            // SQL text that is actually run. Whatever it adds for paging is decided there.
            var paginfosql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strsql, listPara, pageInfo);
            var searchDt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(paginfosql, listPara, CommandType.Text);
            // Rows become T through the model's own static converter, so T is the model type or a
            // subclass with a parameterless constructor, as the constraint requires.
            return TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobCertificate.DataTableToList<T>(searchDt);
			
        }
		
		
		#endregion
		
		
	}
}
