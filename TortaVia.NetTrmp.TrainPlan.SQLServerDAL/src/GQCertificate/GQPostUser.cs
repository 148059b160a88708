/*
 * Reads and writes rows of the tdTraMS_GQPostUser table for the GQPostUser model, each row
 * carrying a project ID, a type, a username, a year and audit fields. GetModelPara turns one model
 * into the eight named parameters that SqlInsert and SqlUpdate both use, so Add and Update differ
 * only in which statement they run. Search builds a WHERE clause from whichever filters are
 * supplied and hands the query to SqlHelper_Extend.DoPageInfo for paging. It then maps each
 * returned row into a new T. Every operation gets its SQL helper from the customer token passed
 * in.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.Utility.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.GQCertificate
{
    /// <summary>
    /// 人岗绑定
    /// </summary>
    public class GQPostUser
    {
		/// <summary>
		/// The column list and the VALUES list follow the same order, and the parameter names must
		/// match the ones GetModelPara creates.
		/// </summary>
		public static string SqlInsert { get; } = "INSERT INTO [tdTraMS_GQPostUser]([ID],[ProjID],[Type],[Username],[DeleteSign],[Creator],[CreateTime],[Year]) VALUES (@ID,@ProjID,@Type,@Username,@DeleteSign,@Creator,@CreateTime,@Year)";
        /// <summary>
        /// The row is matched by ID, and every column is overwritten from the model, so the caller
        /// must pass a fully loaded model rather than only the changed fields.
        /// </summary>
        public static string SqlUpdate { get; } = "UPDATE [tdTraMS_GQPostUser] SET [ID]=@ID,[ProjID]=@ProjID,[Type]=@Type,[Username]=@Username,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[Year]=@Year WHERE [ID]=@ID";
        /// <summary>
        /// Builds one typed parameter per column, taking each value straight from the model's
        /// property, so the same list can feed either statement.
        /// </summary>
        public static List<SqlParameter> GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQPostUser model)
        {
            return new List<SqlParameter>() {
                new SqlParameter("@ID", SqlDbType.UniqueIdentifier){ SqlValue=model.ID},
                new SqlParameter("@ProjID", SqlDbType.UniqueIdentifier){ SqlValue=model.ProjID},
                new SqlParameter("@Type", SqlDbType.Int){ SqlValue=model.Type},
                new SqlParameter("@Username", SqlDbType.NVarChar){ SqlValue=model.Username},
                new SqlParameter("@Creator", SqlDbType.NVarChar){ SqlValue=model.Creator},
                new SqlParameter("@CreateTime", SqlDbType.DateTime){ SqlValue=model.CreateTime},
                new SqlParameter("@DeleteSign", SqlDbType.Int){ SqlValue=model.DeleteSign},
                new SqlParameter("@Year", SqlDbType.Int){ SqlValue=model.Year}};
        }
        #region 实体方法
        /// <summary>
        /// 新增数据实体
        /// <param name="model">实体对象</param>
        /// <returns>bool</returns>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQPostUser model)
        {
            List<SqlParameter> paras = GetModelPara(model);
            // ExecuteNonQuery returns the number of affected rows, and the method reports success
            // when that count is above zero.
            int rowcount = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(SqlInsert, paras, CommandType.Text);
            return rowcount > 0;
        }
        /// <summary>
        /// 更新数据实体
        /// <param name="model">实体对象</param>
        /// <returns>bool</returns>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQPostUser model)
        {
            List<SqlParameter> paras = GetModelPara(model);
            // If no row has model.ID, the WHERE matches nothing and the count is 0, so the method
            // returns false instead of inserting.
            int rowcount = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(SqlUpdate, paras, CommandType.Text);
            return rowcount > 0;
        }

        /// <summary>
        /// 查询返回简单实体
        /// <param name="ID">主键</param>
        /// <param name="ProjID">允许为null</param>
        /// <param name="Username">用户账号</param>
        /// <returns>T(Model)</returns>
        public List<T> Search<T>(string customerToken,
            Guid? ID,
            Guid? ProjID,
            int? Type,
            string Username,
            int? DeleteSign,
            string Creator,
            DateTime? CreateTime,
            int? Year,
            PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQPostUser, new()
        {
            // Conditions and parameters are collected in pairs, one pair per supplied filter, so
            // every @name in the text has a matching parameter.
            List<string> colStr = new List<string>();
            List<SqlParameter> lstParams = new List<SqlParameter>();
            // Each nullable filter is skipped when null, and each one that is present becomes an
            // exact equality test.
            if (ID != null)
            {
                colStr.Add("[ID]=@ID");
                lstParams.Add(new SqlParameter("@ID", SqlDbType.UniqueIdentifier) { SqlValue = ID });
            }
            if (ProjID != null)
            {
                colStr.Add("[ProjID]=@ProjID");
                lstParams.Add(new SqlParameter("@ProjID", SqlDbType.UniqueIdentifier) { SqlValue = ProjID });
            }
            if (Type != null)
            {
                colStr.Add("[Type]=@Type");
                lstParams.Add(new SqlParameter("@Type", SqlDbType.Int) { SqlValue = Type });
            }
            // Strings are skipped when null or empty, so an empty Username or Creator does not
            // filter at all.
            if (!string.IsNullOrEmpty(Username))
            {
                colStr.Add("[Username]=@Username");
                lstParams.Add(new SqlParameter("@Username", SqlDbType.VarChar) { SqlValue = Username });
            }
            if (DeleteSign != null)
            {
                colStr.Add("[DeleteSign]=@DeleteSign");
                lstParams.Add(new SqlParameter("@DeleteSign", SqlDbType.Int) { SqlValue = DeleteSign });
            }
            if (!string.IsNullOrEmpty(Creator))
            {
                colStr.Add("[Creator]=@Creator");
                lstParams.Add(new SqlParameter("@Creator", SqlDbType.VarChar) { SqlValue = Creator });
            }
            if (CreateTime != null)
            {
                colStr.Add("[CreateTime]=@CreateTime");
                lstParams.Add(new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = CreateTime });
            }
            if (Year != null)
            {
                colStr.Add("[Year]=@Year");
                lstParams.Add(new SqlParameter("@Year", SqlDbType.Char) { SqlValue = Year });
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT * FROM [tdTraMS_GQPostUser]");
            // WHERE is added only when at least one filter exists. With every filter null, the
            // query selects all rows of the table, subject to paging.
            if (colStr.Count > 0)
            {
                strSql.Append(" WHERE ");
                // Example: given ProjID and Year only, the text becomes "SELECT * FROM
                // [tdTraMS_GQPostUser] WHERE [ProjID]=@ProjID AND [Year]=@Year".
                strSql.Append(string.Join(" AND ", colStr));
            }
            SqlParameter[] parameters = lstParams.ToArray();

            // The paging helper receives the builder, the parameters and pageInfo, and returns the
            // SQL text that is run next with the same parameter array.
            string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameters, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameters, CommandType.Text);

            // Each row becomes a new T filled column by column. Year is the only column read as
            // int?, so a NULL year maps to null, while the other value columns are read as
            // non-nullable types.
            return dt.AsEnumerable().Select(a =>
            {
                T model = new T();
                model.ID = a.Field<Guid>("ID");
                model.Type = a.Field<int>("Type");
                model.ProjID = a.Field<Guid>("ProjID");
                model.CreateTime = a.Field<DateTime>("CreateTime");
                model.Creator = a.Field<string>("Creator");
                model.DeleteSign = a.Field<int>("DeleteSign");
                model.Username = a.Field<string>("Username");
                model.Year = a.Field<int?>("Year");
                return model;
            }).ToList();
        }
        #endregion
    }
}
