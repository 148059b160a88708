/*
 * Stores certificate application records in the tdTraMS_CertApplyRecord table; each record holds
 * WorkId, WorkTypeId and ProjId keys, a user name and real name, a State value and audit columns.
 * GetModelPara supplies the parameters for both the fixed insert and the fixed update statement,
 * so its names and the two column lists must stay in step. Delete runs a direct DELETE. Search
 * appends one condition for each non-null argument, then passes the SQL, its parameters and the
 * page info to SqlHelper_Extend.DoPageInfo and maps the rows it gets back to the requested type.
 * Every method resolves its connection from the customer token on each call and keeps nothing
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply;
using TortaVia.NetTrmp.Common.Model;
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Apply
{
    /// <summary>
    /// Has no instance fields; all input arrives as method arguments, so one instance can be shared
    /// across calls.
    /// </summary>
    public class CertApplyRecord : TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate.Apply.ICertApplyRecord
    {
   
        #region 构造函数
        public CertApplyRecord()
        { }
        #endregion 构造函数
        #region SQL语句

        /// <summary>
        /// Lists twelve columns, which match one for one the twelve parameters that GetModelPara
        /// creates.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_CertApplyRecord]([Id],[WorkId],[WorkTypeId],[ProjId],[UserName],[RealName],[State],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[DeleteSign]) values (@Id,@WorkId,@WorkTypeId,@ProjId,@UserName,@RealName,@State,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@DeleteSign)";
        /// <summary>
        /// Overwrites all eleven non-key columns for the row whose Id matches, so the model must
        /// carry every value that should be kept, including Creator and CreateTime.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_CertApplyRecord] set [WorkId]=@WorkId,[WorkTypeId]=@WorkTypeId,[ProjId]=@ProjId,[UserName]=@UserName,[RealName]=@RealName,[State]=@State,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[DeleteSign]=@DeleteSign WHERE [Id]=@Id";
        #endregion SQL语句

        #region 对象实体绑定数据库

        /// <summary>
        /// 取得插入command参数
        /// </summary>
        /// <param name="model">这里是实体类model</param>
        /// <returns>command参数</returns>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply.CertApplyRecord model)
        {
            // Only Creator, UpdateUser and UpdateTime fall back to DBNull here; every other value
            // is passed exactly as the model holds it.
            SqlParameter[] sps = { 
				       new SqlParameter("@Id", SqlDbType.UniqueIdentifier){ SqlValue=model.Id},
				       new SqlParameter("@WorkId", SqlDbType.UniqueIdentifier){ SqlValue=model.WorkId},
				       new SqlParameter("@WorkTypeId", SqlDbType.UniqueIdentifier){ SqlValue=model.WorkTypeId},
				       new SqlParameter("@ProjId", SqlDbType.UniqueIdentifier){ SqlValue=model.ProjId},
				       new SqlParameter("@UserName", SqlDbType.NVarChar){ SqlValue=model.UserName},
				       new SqlParameter("@RealName", SqlDbType.NVarChar){ SqlValue=model.RealName},
				       new SqlParameter("@State", SqlDbType.Int){ SqlValue=model.State},
				       new SqlParameter("@Creator", SqlDbType.NVarChar){ SqlValue=(object)model.Creator??DBNull.Value},
				       new SqlParameter("@CreateTime", SqlDbType.DateTime){ SqlValue=model.CreateTime},
				       new SqlParameter("@UpdateUser", SqlDbType.NVarChar){ SqlValue=(object)model.UpdateUser??DBNull.Value},
				       new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue=(object)model.UpdateTime??DBNull.Value},
				       new SqlParameter("@DeleteSign", SqlDbType.NVarChar){ SqlValue=model.DeleteSign}
					};
            return sps;
        }


        #endregion 对象实体绑定数据库

        #region 方法

        /// <summary>
        /// 新增操作
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply.CertApplyRecord model)
        {
            // A new parameter array is built for each call, because one SqlParameter cannot sit in
            // two commands at once; the result is true when at least one row was inserted.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
		/// 更新一条数据
		/// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply.CertApplyRecord model)
        {
            // Returns false when no row has model.Id, and no row is created in that case.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 删除操作
        /// </summary>
        /// <param name="Id">Id</param>
        public bool Delete(string customerToken, Guid Id)
        {
            // The Guid is compared with ProjId rather than Id, so one call removes every record
            // that carries that ProjId, and the result is true when at least one was removed.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("DELETE FROM [tdTraMS_CertApplyRecord] WHERE ");
            strSql.Append(" [ProjId]=@Id ");
            SqlParameter[] param = new SqlParameter[]{
        	new SqlParameter("@Id",SqlDbType.UniqueIdentifier){ SqlValue=Id}			};
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), param, CommandType.Text) > 0;
        }

        /// <summary>
        /// 查询
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? Id, Guid? WorkId, Guid? WorkTypeId, Guid? ProjId, string UserName, string RealName, int? State, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? DeleteSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply.CertApplyRecord, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paralist = new List<SqlParameter>();
            // WHERE 1=1 lets each optional clause below start with AND; if every filter is null,
            // every row is selected before paging.
            strSql.Append("SELECT * FROM [tdTraMS_CertApplyRecord] WHERE 1=1 ");

            // A null argument adds nothing, and a non-null one adds exactly one clause and one
            // matching parameter, so names in the SQL and the list always correspond.
            if (Id != null)
            {
                strSql.Append(" AND [Id] = @Id ");
                SqlParameter sqlparam = new SqlParameter("@Id", SqlDbType.UniqueIdentifier) { SqlValue = Id.Value };
                paralist.Add(sqlparam);
            }

            if (WorkId != null)
            {
                strSql.Append(" AND [WorkId] = @WorkId ");
                SqlParameter sqlparam = new SqlParameter("@WorkId", SqlDbType.UniqueIdentifier) { SqlValue = WorkId.Value };
                paralist.Add(sqlparam);
            }

            if (WorkTypeId != null)
            {
                strSql.Append(" AND [WorkTypeId] = @WorkTypeId ");
                SqlParameter sqlparam = new SqlParameter("@WorkTypeId", SqlDbType.UniqueIdentifier) { SqlValue = WorkTypeId.Value };
                paralist.Add(sqlparam);
            }

            if (ProjId != null)
            {
                strSql.Append(" AND [ProjId] like @ProjId ");
                SqlParameter sqlparam = new SqlParameter("@ProjId", SqlDbType.UniqueIdentifier) { SqlValue = ProjId };
                paralist.Add(sqlparam);
            }

            if (UserName != null)
            {
                // UserName, RealName, Creator and UpdateUser are passed to LIKE without added
                // wildcards, so a caller who wants a substring match must include them, for
                // example "%li%".
                strSql.Append(" AND [UserName] like @UserName ");
                SqlParameter sqlparam = new SqlParameter("@UserName", SqlDbType.NVarChar) { SqlValue = UserName };
                paralist.Add(sqlparam);
            }

            if (RealName != null)
            {
                strSql.Append(" AND [RealName] like @RealName ");
                SqlParameter sqlparam = new SqlParameter("@RealName", SqlDbType.NVarChar) { SqlValue = RealName };
                paralist.Add(sqlparam);
            }

            if (State != null)
            {
                // State is matched for plain equality, with no grouping of values.
                strSql.Append(" AND [State] = @State ");
                SqlParameter sqlparam = new SqlParameter("@State", SqlDbType.Int) { SqlValue = State.Value };
                paralist.Add(sqlparam);
            }

            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter sqlparam = new SqlParameter("@Creator", SqlDbType.NVarChar) { SqlValue = Creator };
                paralist.Add(sqlparam);
            }

            if (CreateTime != null)
            {
                // The whole datetime must be equal, time of day included, for a row to match.
                strSql.Append(" AND [CreateTime] = @CreateTime ");
                SqlParameter sqlparam = new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = CreateTime.Value };
                paralist.Add(sqlparam);
            }

            if (UpdateUser != null)
            {
                strSql.Append(" AND [UpdateUser] like @UpdateUser ");
                SqlParameter sqlparam = new SqlParameter("@UpdateUser", SqlDbType.NVarChar) { SqlValue = UpdateUser };
                paralist.Add(sqlparam);
            }

            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter sqlparam = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                paralist.Add(sqlparam);
            }

            if (DeleteSign != null)
            {
                // DeleteSign is filtered only when the caller passes it; when it is null, rows are
                // returned whatever that column holds.
                strSql.Append(" AND [DeleteSign] = @DeleteSign ");
                SqlParameter sqlparam = new SqlParameter("@DeleteSign", SqlDbType.Int) { SqlValue = DeleteSign.Value };
                paralist.Add(sqlparam);
            }


            // The array is built once and used both for the paging step and for the query that
            // step returns.
            SqlParameter[] param = paralist.ToArray();

            // DoPageInfo takes the helper, the filter SQL, its parameters and pageInfo, and
            // returns the SQL text that is then executed.
            string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, param, pageInfo);
            DataTable resTable = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, param, CommandType.Text);
            // Converts each row into T, which must derive from the CertApplyRecord model and have
            // a parameterless constructor.
            return TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply.CertApplyRecord.DataTableToList<T>(resTable);
        }



        #endregion 方法



    }
}
