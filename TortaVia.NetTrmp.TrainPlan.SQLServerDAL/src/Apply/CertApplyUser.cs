/*
 * Reads and writes rows of the tdTraMS_CertApplyUser table through the SQL helper that
 * DBConnection returns for each customerToken. Add and Update send fixed statements whose
 * parameters all come from GetModelPara, while Delete binds only the Id. Search builds a WHERE
 * clause from whichever filters the caller supplies, passes it and its parameters through
 * SqlHelper_Extend.DoPageInfo, and maps the resulting rows to a list of T.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate.Apply;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply;
using CertApplyUserModel = TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply.CertApplyUser;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Apply
{
    /// <summary>
    /// 人员申请表 - 数据访问层
    /// </summary>
    public class CertApplyUser : ICertApplyUser
    {
        /// <summary>
        /// 插入SQL
        /// </summary>
        public static readonly string insertsql = @"insert into [tdTraMS_CertApplyUser]([Id],[WorkId],[WorkTypeId],[UserName],[RealName],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[DeleteSign]) values (@Id,@WorkId,@WorkTypeId,@UserName,@RealName,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@DeleteSign)";

        /// <summary>
        /// 更新SQL
        /// </summary>
        public static readonly string updatesql = @"update [tdTraMS_CertApplyUser] set [WorkId]=@WorkId,[WorkTypeId]=@WorkTypeId,[UserName]=@UserName,[RealName]=@RealName,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[DeleteSign]=@DeleteSign WHERE [Id]=@Id";

        /// <summary>
        /// 参数赋值
        /// </summary>
        /// <param name="model">Model</param>
        public static SqlParameter[] GetModelPara(CertApplyUserModel model)
        {
            // Parameter names match both insertsql and updatesql, so one array serves both
            // statements. In updatesql @Id is used only in the WHERE clause, so the model's Id
            // picks the row to change. Creator, UpdateUser and UpdateTime become DBNull.Value when
            // null; the other fields are passed as they are.
            SqlParameter[] parameters = new SqlParameter[]
            {
                    new SqlParameter("@Id", SqlDbType.UniqueIdentifier){ SqlValue = model.Id } ,
                    new SqlParameter("@WorkId", SqlDbType.UniqueIdentifier){ SqlValue = model.WorkId } ,
                    new SqlParameter("@WorkTypeId", SqlDbType.UniqueIdentifier){ SqlValue = model.WorkTypeId } ,
                    new SqlParameter("@UserName", SqlDbType.NVarChar){ SqlValue = model.UserName } ,
                    new SqlParameter("@RealName", SqlDbType.NVarChar){ SqlValue = model.RealName } ,
                    new SqlParameter("@Creator", SqlDbType.NVarChar){ SqlValue = (object)model.Creator ?? DBNull.Value } ,
                    new SqlParameter("@CreateTime", SqlDbType.DateTime){ SqlValue = model.CreateTime } ,
                    new SqlParameter("@UpdateUser", SqlDbType.NVarChar){ SqlValue = (object)model.UpdateUser ?? DBNull.Value } ,
                    new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue = (object)model.UpdateTime ?? DBNull.Value } ,
                    new SqlParameter("@DeleteSign", SqlDbType.NVarChar){ SqlValue = model.DeleteSign }
            };
            // A new array is built on each call, so no caller shares SqlParameter objects with
            // another command.
            return parameters;
        }

        /// <summary>
        /// 增加人员申请表
        /// </summary>
        /// <param name="model">人员申请表</param>
        public bool Add(string customerToken, CertApplyUserModel model)
        {
            // True when at least one row was inserted.
            var result = DBConnection
                    .GetSqlHelper(customerToken)
                    .ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
            // Exceptions from the helper, such as a duplicate Id, are not caught here and reach
            // the caller.
            return result;
        }

        /// <summary>
        /// 修改人员申请表
        /// </summary>
        /// <param name="model">人员申请表</param>
        public bool Update(string customerToken, CertApplyUserModel model)
        {
            // False when no row has the model's Id, since updatesql changes nothing in that case.
            // Every column is overwritten, so fields left unset on the model are written as they
            // stand.
            var result = DBConnection
                    .GetSqlHelper(customerToken)
                    .ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
            // As with Add, database errors are not caught.
            return result;
        }

        /// <summary>
        /// 删除人员申请表
        /// </summary>
        /// <param name="Id">人员申请表ID</param>
        public bool Delete(string customerToken, Guid Id)
        {
            // Removes the row itself rather than setting DeleteSign.
            string strSql = @"DELETE FROM [tdTraMS_CertApplyUser] WHERE  [Id]=@Id ";
            SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@Id", SqlDbType.UniqueIdentifier) { SqlValue = Id } };

            // False when no row had this Id.
            return DBConnection
                    .GetSqlHelper(customerToken)
                    .ExecuteNonQuery(strSql, parameters, CommandType.Text) > 0;
        }

        /// <summary>
        /// 查询符合条件的内容，如果检索条件全部为空，则返回全集数据
        /// </summary>
        /// <param name="Id">人员申请表ID，非必需类型字段</param>
        /// <param name="WorkId">施工上限ID，非必需类型字段</param>
        /// <param name="WorkTypeId">作业类型ID，非必需类型字段</param>
        /// <param name="UserName">合同人员ID，非必需类型字段</param>
        /// <param name="RealName">姓名，非必需类型字段</param>
        /// <param name="Creator">创建人，非必需类型字段</param>
        /// <param name="CreateTime">创建时间，非必需类型字段</param>
        /// <param name="UpdateUser">修改人，非必需类型字段</param>
        /// <param name="UpdateTime">修改时间，非必需类型字段</param>
        /// <param name="DeleteSign">是否已删除：0-未删除、1-删除，非必需类型字段</param>
        /// <param name="pageInfo">分页对象</param>
        /// <typeparam name="T">类型</typeparam>
        public List<T> Search<T>(string customerToken, Guid? Id, Guid? WorkId, Guid? WorkTypeId, string UserName, string RealName, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? DeleteSign, PageInfo pageInfo)
            where T : CertApplyUserModel, new()
        {
            // The query text and its parameter list grow in step: each filter that applies adds
            // one AND clause and the parameter it names.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();
            // "WHERE 1=1" lets every optional filter below begin with AND, whether or not an
            // earlier one was added. With no filters, all rows are selected.
            strSql.Append("SELECT * FROM [tdTraMS_CertApplyUser] WHERE 1=1 ");

            if (Id.HasValue)
            {
                strSql.Append(" AND [Id] = @Id ");
                var Id_param = new SqlParameter("@Id", SqlDbType.UniqueIdentifier) { SqlValue = Id.Value };
                parameters.Add(Id_param);
            }

            if (WorkId.HasValue && WorkId != Guid.Empty)
            {
                strSql.Append(" AND [WorkId] = @WorkId ");
                var WorkId_param = new SqlParameter("@WorkId", SqlDbType.UniqueIdentifier) { SqlValue = WorkId.Value };
                parameters.Add(WorkId_param);
            }

            if (WorkTypeId.HasValue && WorkTypeId != Guid.Empty)
            {
                strSql.Append(" AND [WorkTypeId] = @WorkTypeId ");
                var WorkTypeId_param = new SqlParameter("@WorkTypeId", SqlDbType.UniqueIdentifier) { SqlValue = WorkTypeId.Value };
                parameters.Add(WorkTypeId_param);
            }

            // A null string skips this filter. LIKE uses the value as the pattern as given, with
            // no wildcards added, so "Li%" matches names that start with "Li" and "Li" alone
            // matches only exact values.
            if (UserName != null)
            {
                strSql.Append(" AND [UserName] like @UserName ");
                var UserName_param = new SqlParameter("@UserName", SqlDbType.NVarChar) { SqlValue = UserName };
                parameters.Add(UserName_param);
            }

            if (RealName != null)
            {
                strSql.Append(" AND [RealName] like @RealName ");
                var RealName_param = new SqlParameter("@RealName", SqlDbType.NVarChar) { SqlValue = RealName };
                parameters.Add(RealName_param);
            }

            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                var Creator_param = new SqlParameter("@Creator", SqlDbType.NVarChar) { SqlValue = Creator };
                parameters.Add(Creator_param);
            }

            // Matches an exact DateTime, so a date with no time part finds only rows stored at
            // midnight.
            if (CreateTime.HasValue)
            {
                strSql.Append(" AND [CreateTime] = @CreateTime ");
                var CreateTime_param = new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = CreateTime.Value };
                parameters.Add(CreateTime_param);
            }

            if (UpdateUser != null)
            {
                strSql.Append(" AND [UpdateUser] like @UpdateUser ");
                var UpdateUser_param = new SqlParameter("@UpdateUser", SqlDbType.NVarChar) { SqlValue = UpdateUser };
                parameters.Add(UpdateUser_param);
            }

            if (UpdateTime.HasValue)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                var UpdateTime_param = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                parameters.Add(UpdateTime_param);
            }

            // DeleteSign is bound as Int here, while GetModelPara binds it as NVarChar.
            if (DeleteSign.HasValue)
            {
                strSql.Append(" AND [DeleteSign] = @DeleteSign ");
                var DeleteSign_param = new SqlParameter("@DeleteSign", SqlDbType.Int) { SqlValue = DeleteSign.Value };
                parameters.Add(DeleteSign_param);
            }


            // One array is built so that DoPageInfo and the command that runs receive the same
            // parameters.
            SqlParameter[] parameterArray = parameters.ToArray();
            // DoPageInfo receives the filtered query, its parameters and pageInfo. The text it
            // returns, not strSql, is what runs.
            string thisSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameterArray, pageInfo);
            // A second helper is fetched with the same token to run the statement.
            var dt = DBConnection
                    .GetSqlHelper(customerToken)
                    .ExecuteDataTable(thisSql, parameterArray, CommandType.Text);
            // T must derive from the model and have a parameterless constructor, so the row
            // mapping can create each item.
            return CertApplyUserModel.DataTableToList<T>(dt);
        }
    }

}
