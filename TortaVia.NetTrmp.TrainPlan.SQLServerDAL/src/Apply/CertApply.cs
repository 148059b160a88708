/*
 * Stores certificate application entities in the tdTraMS_CertApply table using SQL Server text
 * commands, and picks the database connection on each call from a customer token. Add and Update
 * both take their parameters from GetModelPara, whose names match the fixed insert and update
 * statements, so the column lists in all three must stay in step. Delete removes one row by Id.
 * Search builds a filtered SELECT from whichever arguments are non-null and passes it, with its
 * parameters and the page info, through SqlHelper_Extend.DoPageInfo. It then runs the SQL that
 * comes back and maps the rows to the requested model type.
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
    /// Has no instance fields, so one instance can serve any number of calls; each call gets
    /// everything it needs from its arguments.
    /// </summary>
    public class CertApply : TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate.Apply.ICertApply
    {
   
        #region 构造函数
        public CertApply()
        { }
        #endregion 构造函数
        #region SQL语句

        /// <summary>
        /// The column order here and the parameter names must match those produced by GetModelPara,
        /// because both statements use the one array it builds.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_CertApply]([Id],[Name],[Reason],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[DeleteSign],[AuditState]) values (@Id,@Name,@Reason,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@DeleteSign,@AuditState)";
        /// <summary>
        /// Rewrites every non-key column from the model, including Creator and CreateTime, so a
        /// partly filled model clears the columns it leaves null (they go in as DBNull).
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_CertApply] set [Name]=@Name,[Reason]=@Reason,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[DeleteSign]=@DeleteSign,[AuditState]=@AuditState WHERE [Id]=@Id";
        #endregion SQL语句

        #region 对象实体绑定数据库

        /// <summary>
        /// 取得插入command参数
        /// </summary>
        /// <param name="model">这里是实体类model</param>
        /// <returns>command参数</returns>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply.CertApply model)
        {
            // Name, Reason, Creator, UpdateUser, UpdateTime and AuditState become DBNull when null.
            SqlParameter[] sps = { 
				       new SqlParameter("@Id", SqlDbType.UniqueIdentifier){ SqlValue=model.Id},
				       new SqlParameter("@Name", SqlDbType.NVarChar){ SqlValue=(object)model.Name??DBNull.Value},
				       new SqlParameter("@Reason", SqlDbType.NVarChar){ SqlValue=(object)model.Reason??DBNull.Value},
				       new SqlParameter("@Creator", SqlDbType.NVarChar){ SqlValue=(object)model.Creator??DBNull.Value},
				       new SqlParameter("@CreateTime", SqlDbType.DateTime){ SqlValue=model.CreateTime},
				       new SqlParameter("@UpdateUser", SqlDbType.NVarChar){ SqlValue=(object)model.UpdateUser??DBNull.Value},
				       new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue=(object)model.UpdateTime??DBNull.Value},
				       new SqlParameter("@DeleteSign", SqlDbType.Int){ SqlValue=model.DeleteSign},
				       new SqlParameter("@AuditState", SqlDbType.Int){ SqlValue=(object)model.AuditState??DBNull.Value}
					};
            return sps;
        }


        #endregion 对象实体绑定数据库

        #region 方法

        /// <summary>
        /// 新增操作
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply.CertApply model)
        {
            // GetModelPara builds a fresh parameter array on every call, since a SqlParameter can
            // belong to only one command's collection at a time; the result is true when at least
            // one row was inserted.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
		/// 更新一条数据
		/// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply.CertApply model)
        {
            // Rows are matched on model.Id, so if no row has that Id nothing changes and the
            // result is false.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 删除操作
        /// </summary>
        /// <param name="Id">Id</param>
        public bool Delete(string customerToken, Guid Id)
        {
            // Removes the row outright rather than setting DeleteSign, and returns false when no
            // row has this Id.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("DELETE FROM [tdTraMS_CertApply] WHERE ");
            strSql.Append(" [Id]=@Id ");
            SqlParameter[] param = new SqlParameter[]{
        	new SqlParameter("@Id",SqlDbType.UniqueIdentifier){ SqlValue=Id}			};
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), param, CommandType.Text) > 0;
        }

        /// <summary>
        /// 查询
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? Id, string Name, string Reason, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? DeleteSign, int? AuditState, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply.CertApply, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paralist = new List<SqlParameter>();
            // WHERE 1=1 lets every filter below begin with AND, whichever ones are present; if
            // every filter is null, the query selects all rows before paging.
            strSql.Append("SELECT * FROM [tdTraMS_CertApply] WHERE 1=1 ");

            // A null argument adds no condition, and a non-null one adds one clause and at most
            // one parameter, which keeps the SQL text and the parameter list in step.
            if (Id != null)
            {
                strSql.Append(" AND [Id] = @Id ");
                SqlParameter sqlparam = new SqlParameter("@Id", SqlDbType.UniqueIdentifier) { SqlValue = Id.Value };
                paralist.Add(sqlparam);
            }

            if (Name != null)
            {
                strSql.Append(" AND [Name] like @Name ");
                // Name is wrapped in % wildcards, so "Cert" matches "New Cert 01".
                SqlParameter sqlparam = new SqlParameter("@Name", SqlDbType.NVarChar) { SqlValue = '%' + Name + '%' };
                paralist.Add(sqlparam);
            }

            if (Reason != null)
            {
                // Reason, Creator and UpdateUser go to LIKE exactly as given, so they match whole
                // values unless the caller's text holds its own wildcards.
                strSql.Append(" AND [Reason] like @Reason ");
                SqlParameter sqlparam = new SqlParameter("@Reason", SqlDbType.NVarChar) { SqlValue = Reason };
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
                // Compares the full datetime for equality, so a date without the matching time of
                // day finds nothing.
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
                strSql.Append(" AND [DeleteSign] = @DeleteSign ");
                SqlParameter sqlparam = new SqlParameter("@DeleteSign", SqlDbType.Int) { SqlValue = DeleteSign.Value };
                paralist.Add(sqlparam);
            }

            if (AuditState != null)
            {

                // A value of 4 widens the filter to states 4 and 5 using literals and adds no
                // @AuditState parameter; any other value, such as 2, adds " AND [AuditState] =
                // @AuditState " with 2 bound to it.
                if(AuditState==4)
                {
                    strSql.Append(" AND ([AuditState] =4 or [AuditState]=5) ");
                }
                else
                {
                    strSql.Append(" AND [AuditState] = @AuditState ");
                    SqlParameter sqlparam = new SqlParameter("@AuditState", SqlDbType.Int) { SqlValue = AuditState.Value };
                    paralist.Add(sqlparam);
                }
               
            }

            SqlParameter[] param = paralist.ToArray();

            // DoPageInfo receives the helper, the built filter SQL, its parameters and pageInfo,
            // and returns the SQL text that is executed on the next line with the same parameter
            // array.
            string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, param, pageInfo);
            DataTable resTable = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, param, CommandType.Text);
            // Maps each result row to T, which must derive from the CertApply model and have a
            // parameterless constructor.
            return TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply.CertApply.DataTableToList<T>(resTable);
        }



        #endregion 方法



    }
}
