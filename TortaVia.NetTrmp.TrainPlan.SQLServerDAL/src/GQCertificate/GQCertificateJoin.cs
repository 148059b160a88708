/*
 * Reads and writes rows of the tdTraMS_GQCertificateJoin table through a SQL helper chosen by
 * customer token. Insert and update share one parameter builder, so both statements bind the same
 * nine named values from a model, while delete binds only the key. Search adds one AND condition
 * and one parameter for each filter the caller supplies. It passes that text and those parameters
 * to a paging helper, runs the SQL it returns, and maps the resulting table to a list of the
 * requested model type.
 */
using System; 
using System.Collections.Generic; 
using System.Text;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.GQCertificate
{
  /// <summary>
  /// 资格证项目-人员自动关联数据层 GQCertificateJoin
  /// </summary>
  public class GQCertificateJoin:IGQCertificateJoin
  {
        /// <summary>
        /// Values are matched to columns by parameter name, not position, so every name used here
        /// must appear in the array built by GetModelPara.
        /// </summary>
        public static readonly string insertsql =@"insert into [tdTraMS_GQCertificateJoin]([ID],[ProjectId],[ApplyType],[AuditState],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[DeleteSign]) values (@ID,@ProjectId,@ApplyType,@AuditState,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@DeleteSign)";
        /// <summary>
        /// Every column except ID is overwritten, including Creator and CreateTime, so the model
        /// must carry the values to keep; a null nullable field is written as NULL.
        /// </summary>
        public static readonly string updatesql =@"update [tdTraMS_GQCertificateJoin] set [ProjectId]=@ProjectId,[ApplyType]=@ApplyType,[AuditState]=@AuditState,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[DeleteSign]=@DeleteSign WHERE [ID]=@ID";  
        
		/// <summary>
		/// Builds the nine parameters used by both insertsql and updatesql. Nullable fields become
		/// DBNull.Value when null, so a missing value is stored as NULL, while ID, CreateTime and
		/// DeleteSign are bound directly.
		/// </summary>
		public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateJoin model)
        {
           SqlParameter[] parameters = {
            					new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16){SqlValue=model.ID},
					new SqlParameter("@ProjectId", SqlDbType.UniqueIdentifier,16){SqlValue=model.ProjectId== null ? DBNull.Value : (object)model.ProjectId},
					new SqlParameter("@ApplyType", SqlDbType.Int,4){SqlValue=model.ApplyType== null ? DBNull.Value : (object)model.ApplyType},
					new SqlParameter("@AuditState", SqlDbType.Int,4){SqlValue=model.AuditState== null ? DBNull.Value : (object)model.AuditState},
					new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue=model.Creator== null ? DBNull.Value : (object)model.Creator},
					new SqlParameter("@CreateTime", SqlDbType.DateTime){SqlValue=model.CreateTime},
					new SqlParameter("@UpdateUser", SqlDbType.VarChar,32){SqlValue=model.UpdateUser== null ? DBNull.Value : (object)model.UpdateUser},
					new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue=model.UpdateTime== null ? DBNull.Value : (object)model.UpdateTime},
					new SqlParameter("@DeleteSign", SqlDbType.Int,4){SqlValue=model.DeleteSign}
            };
            return parameters;
        }

        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateJoin model)
        {
             // Returns true when the helper reports at least one affected row.
             return (DBConnection.GetSqlHelper(customerToken) ).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }


        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateJoin model)
        {
             // A count of 0, which occurs when no row has the model's ID, yields false.
             return (DBConnection.GetSqlHelper(customerToken) ).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }
        public bool Delete(string customerToken, System.Guid ID)
        {
            // Removes the row outright whatever its DeleteSign value.
            string sqlstring = "DELETE FROM [tdTraMS_GQCertificateJoin] WHERE " + 
				" [ID]=@ID ";
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16){SqlValue = ID}					};
			
			return (DBConnection.GetSqlHelper(customerToken) ).ExecuteNonQuery(sqlstring, parameters, CommandType.Text) > 0;

        }
         public List<T> Search<T>(string customerToken, System.Guid? ID ,System.Guid? ProjectId ,System.Int32? ApplyType ,System.Int32? AuditState ,string Creator ,System.DateTime? CreateTime ,string UpdateUser ,System.DateTime? UpdateTime ,System.Int32? DeleteSign, PageInfo pageInfo ) where T : TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateJoin, new()
         {
            StringBuilder strSql = new StringBuilder();
            var param = new List<SqlParameter>();

            // WHERE 1=1 lets every later filter begin with AND no matter which filters come before
            // it.
            strSql.Append(@"SELECT * FROM [tdTraMS_GQCertificateJoin] WHERE 1=1 ");
			
		// Each non-null argument adds one condition and its parameter, and a null argument is left
		// out, so all nulls return every row subject to paging. Example: ProjectId=p and
		// DeleteSign=0 give WHERE 1=1 AND [ProjectId] = @ProjectId AND [DeleteSign] = @DeleteSign
		// with two parameters.
		if (ID.HasValue)
			{
				strSql.Append(" AND [ID] = @ID ");
              var	parameters = new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16){SqlValue = ID.Value};
                param.Add(parameters);
			}
		
		if (ProjectId.HasValue)
			{
				strSql.Append(" AND [ProjectId] = @ProjectId ");
              var	parameters = new SqlParameter("@ProjectId", SqlDbType.UniqueIdentifier,16){SqlValue = ProjectId.Value};
                param.Add(parameters);
			}
		
		if (ApplyType.HasValue)
			{
				strSql.Append(" AND [ApplyType] = @ApplyType ");
              var	parameters = new SqlParameter("@ApplyType", SqlDbType.Int,4){SqlValue = ApplyType.Value};
                param.Add(parameters);
			}
		
		if (AuditState.HasValue)
			{
				strSql.Append(" AND [AuditState] = @AuditState ");
              var	parameters = new SqlParameter("@AuditState", SqlDbType.Int,4){SqlValue = AuditState.Value};
                param.Add(parameters);
			}
		
		if (Creator != null)
			{
				// LIKE matches wildcards only if the caller includes them in the value; otherwise
				// it compares the whole string.
				strSql.Append(" AND [Creator] like @Creator ");
              var	parameters = new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue = Creator};
                param.Add(parameters);
			}
		
		if (CreateTime.HasValue)
			{
				// DateTime equality matches only a stored value with the same time down to its
				// stored precision.
				strSql.Append(" AND [CreateTime] = @CreateTime ");
              var	parameters = new SqlParameter("@CreateTime", SqlDbType.DateTime){SqlValue = CreateTime.Value};
                param.Add(parameters);
			}
		
		if (UpdateUser != null)
			{
				strSql.Append(" AND [UpdateUser] like @UpdateUser ");
              var	parameters = new SqlParameter("@UpdateUser", SqlDbType.VarChar,32){SqlValue = UpdateUser};
                param.Add(parameters);
			}
		
		if (UpdateTime.HasValue)
			{
				strSql.Append(" AND [UpdateTime] = @UpdateTime ");
              var	parameters = new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue = UpdateTime.Value};
                param.Add(parameters);
			}
		
		if (DeleteSign.HasValue)
			{
				strSql.Append(" AND [DeleteSign] = @DeleteSign ");
              var	parameters = new SqlParameter("@DeleteSign", SqlDbType.Int,4){SqlValue = DeleteSign.Value};
                param.Add(parameters);
			}
		
             // The same array is given to the paging helper and to the query, so the parameter
             // names inside the paged SQL are bound.
             SqlParameter[] parameter = param.ToArray();          
             string pagedSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken),strSql,parameter,pageInfo);


             DataTable dt = (DBConnection.GetSqlHelper(customerToken) ).ExecuteDataTable(pagedSql, parameter,CommandType.Text);
            // T must derive from GQCertificateJoin and have a parameterless constructor, as the
            // method's constraint requires, for the model helper to build each row.
            return TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateJoin.DataTableToList<T>(dt);
        }
    }
}
