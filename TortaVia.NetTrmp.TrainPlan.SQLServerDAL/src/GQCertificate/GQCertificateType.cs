/*
 * Reads and writes rows of the tdTraMS_GQCertificateType table on SQL Server, getting a SQL helper
 * from customerToken on every call. Add and Update share GetModelPara, which maps a model onto the
 * seven named parameters that insertsql and updatesql expect, so the column lists, the SQL text
 * and the parameter array have to change together. Delete removes one row by TypeId. Search builds
 * a WHERE clause from whichever filters are non-null, hands it with pageInfo to
 * SqlHelper_Extend.DoPageInfo, runs the SQL that comes back and turns the resulting table into a
 * list of T.
 */
using TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Utility.DataBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using TortaVia.Logger;
using GQCertificateTypeModel = TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateType;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.GQCertificate
{
    /// <summary>
    /// 数据访问类:GQCertificateType
    /// </summary>
    public class GQCertificateType : IGQCertificateType
    {
        #region  BasicMethod

        /// <summary>
        /// Every column, TypeId included, is written from the model, so the caller supplies the
        /// key; each @ name here must match one created in GetModelPara.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_GQCertificateType]([TypeId],[TypeName],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[DeleteSign]) values (@TypeId,@TypeName,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@DeleteSign)";
        /// <summary>
        /// Rewrites every non-key column, Creator and CreateTime included, so a model with a null
        /// Creator stores NULL over the existing value; the row is found only by TypeId.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_GQCertificateType] set [TypeName]=@TypeName,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[DeleteSign]=@DeleteSign WHERE [TypeId]=@TypeId";

        /// <summary>
        /// 获取实体的参数
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static SqlParameter[] GetModelPara(GQCertificateTypeModel model)
        {
            // A new array is built on every call, which keeps parameters unshared, as a
            // SqlParameter can belong to only one SqlParameterCollection. Null reference fields,
            // and UpdateTime when null, become DBNull so the column gets SQL NULL; TypeId,
            // CreateTime and DeleteSign are passed as they are.
            SqlParameter[] parameters = {
					new SqlParameter("@TypeId", SqlDbType.UniqueIdentifier,16){SqlValue = model.TypeId},
					new SqlParameter("@TypeName", SqlDbType.NVarChar,64){SqlValue = (object)model.TypeName??DBNull.Value},
					new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue = (object)model.Creator??DBNull.Value},
					new SqlParameter("@CreateTime", SqlDbType.DateTime){SqlValue = model.CreateTime},
					new SqlParameter("@UpdateUser", SqlDbType.VarChar,32){SqlValue = (object)model.UpdateUser??DBNull.Value},
					new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue = (object)model.UpdateTime??DBNull.Value},
					new SqlParameter("@DeleteSign", SqlDbType.Int,4){SqlValue = model.DeleteSign}};
            return parameters;
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, GQCertificateTypeModel model)
        {
            // True when the helper reports at least one affected row; exceptions from the helper
            // are not caught here and reach the caller.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, GQCertificateTypeModel model)
        {
            // Returns false when no row has the model's TypeId, because then zero rows are
            // affected.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid TypeId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("DELETE FROM [tdTraMS_GQCertificateType] WHERE  [TypeId]=@TypeId ");
            SqlParameter[] parameters = {
					new SqlParameter("@TypeId", SqlDbType.UniqueIdentifier,16){SqlValue = TypeId}
			};
            // The row is removed outright rather than flagged through DeleteSign; false means no
            // row matched the key.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters, CommandType.Text) > 0;
        }

        /// <summary>
        /// 搜索数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="TypeId">TypeId</param>
        /// <param name="TypeName">TypeName</param>
        /// <param name="Creator">创建人</param>
        /// <param name="CreateTime">创建时间</param>
        /// <param name="UpdateUser">修改人</param>
        /// <param name="UpdateTime">修改时间</param>
        /// <param name="DeleteSign">删除标志</param>
        /// <param name="pageInfo">分页信息</param>
        /// <returns></returns>
        public List<T> Search<T>(string customerToken, Guid? TypeId, string TypeName, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? DeleteSign, PageInfo pageInfo) where T : GQCertificateTypeModel, new()
        {
            // Each non-null filter appends one AND condition and one matching parameter, keeping
            // the SQL and the list in step; with every filter null the query selects all rows,
            // subject to pageInfo.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> list = new List<SqlParameter>();
            // 1=1 lets every filter below start with AND without checking whether it is the first
            // condition.
            strSql.Append("SELECT * FROM [tdTraMS_GQCertificateType] WHERE 1=1 ");
            if (TypeId != null)
            {
                strSql.Append(" AND [TypeId] = @TypeId ");
                SqlParameter parameter = new SqlParameter("@TypeId", SqlDbType.UniqueIdentifier, 16)
                {
                    SqlValue = TypeId.Value
                };
                list.Add(parameter);
            }
            // Only null skips this filter, so an empty string still adds LIKE '' and matches only
            // empty names. The value reaches LIKE unchanged, so partial matching needs the caller
            // to include %, e.g. "Safe%".
            if (TypeName != null)
            {
                strSql.Append(" AND [TypeName] like @TypeName ");
                SqlParameter parameter = new SqlParameter("@TypeName", SqlDbType.NVarChar, 64)
                {
                    SqlValue = TypeName
                };
                list.Add(parameter);
            }
            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.VarChar, 32)
                {
                    SqlValue = Creator
                };
                list.Add(parameter);
            }
            if (CreateTime != null)
            {
                strSql.Append(" AND [CreateTime] = @CreateTime ");
                SqlParameter parameter = new SqlParameter("@CreateTime", SqlDbType.DateTime)
                {
                    SqlValue = CreateTime.Value
                };
                list.Add(parameter);
            }
            if (UpdateUser != null)
            {
                strSql.Append(" AND [UpdateUser] like @UpdateUser ");
                SqlParameter parameter = new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32)
                {
                    SqlValue = UpdateUser
                };
                list.Add(parameter);
            }
            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime)
                {
                    SqlValue = UpdateTime.Value
                };
                list.Add(parameter);
            }
            if (DeleteSign != null)
            {
                strSql.Append(" AND [DeleteSign] = @DeleteSign ");
                SqlParameter parameter = new SqlParameter("@DeleteSign", SqlDbType.Int, 4)
                {
                    SqlValue = DeleteSign.Value
                };
                list.Add(parameter);
            }

            var parameters = list.ToArray();
            // DoPageInfo receives the base query, the parameter array and pageInfo; the SQL it
            // returns is what runs next, with the same parameters.
            var sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameters, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameters, CommandType.Text);
            // The rows come back as T objects through the model's DataTableToList.
            return GQCertificateTypeModel.DataTableToList<T>(dt);
        }
        #endregion
    }
}
