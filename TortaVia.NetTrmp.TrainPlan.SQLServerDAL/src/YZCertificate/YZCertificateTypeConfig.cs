/*
 * Stores and reads certificate type settings in the tdTraMS_YZCertificateTypeConfig table, for the
 * tenant chosen by customerToken. Add and Update both bind the same parameter array from
 * GetModelPara to the fixed insert or update text, so its parameter names must cover every
 * placeholder in both statements. Delete removes one row by ID. Search builds a filtered SELECT,
 * hands it with its parameters to the paging helper, runs the paged text with the same parameters
 * and maps the rows into the requested model type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.YZCertificate;
using ConfigModel = TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateTypeConfig;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.YZCertificate
{
    /// <summary>
    /// 数据访问类:YZCertificateTypeConfig（证书设置，表 tdTraMS_YZCertificateTypeConfig）
    /// </summary>
    public class YZCertificateTypeConfig : IYZCertificateTypeConfig
    {
        /// <summary>
        /// Every column is written, so the model must supply ID and the values that GetModelPara
        /// does not turn into DBNull.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_YZCertificateTypeConfig]([ID],[TypeState],[TypeName],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime]) values (@ID,@TypeState,@TypeName,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime)";
        /// <summary>
        /// Matches on ID and overwrites all other columns, Creator and CreateTime included, with
        /// the model's values.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_YZCertificateTypeConfig] set [TypeState]=@TypeState,[TypeName]=@TypeName,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime where [ID]=@ID";

        /// <summary>
        /// TypeState, TypeName, Creator, UpdateUser and UpdateTime become DBNull when null, while
        /// ID, DeleteSign and CreateTime are passed as they are.
        /// </summary>
        public static SqlParameter[] GetModelPara(ConfigModel model)
        {
            return new[]
            {
                new SqlParameter("@ID", SqlDbType.UniqueIdentifier) { SqlValue = model.ID },
                new SqlParameter("@TypeState", SqlDbType.Int) { SqlValue = (object)model.TypeState ?? DBNull.Value },
                new SqlParameter("@TypeName", SqlDbType.NVarChar) { SqlValue = (object)model.TypeName ?? DBNull.Value },
                new SqlParameter("@DeleteSign", SqlDbType.Int) { SqlValue = model.DeleteSign },
                new SqlParameter("@Creator", SqlDbType.VarChar) { SqlValue = (object)model.Creator ?? DBNull.Value },
                new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = model.CreateTime },
                new SqlParameter("@UpdateUser", SqlDbType.VarChar) { SqlValue = (object)model.UpdateUser ?? DBNull.Value },
                new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = (object)model.UpdateTime ?? DBNull.Value },
            };
        }

        public bool Add(string customerToken, ConfigModel model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
        }

        public bool Update(string customerToken, ConfigModel model)
        {
            // Returns false when no row has the model's ID.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
        }

        public bool Delete(string customerToken, Guid ID)
        {
            var paras = new[] { new SqlParameter("@ID", SqlDbType.UniqueIdentifier) { SqlValue = ID } };
            // This is a physical delete that ignores DeleteSign, and it returns false when no row
            // has that ID.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery("DELETE FROM [tdTraMS_YZCertificateTypeConfig] WHERE [ID]=@ID", paras) > 0;
        }

        public List<T> Search<T>(string customerToken, Guid? ID, int? TypeState, string TypeName, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : ConfigModel, new()
        {
            var strSql = new StringBuilder("SELECT * FROM [tdTraMS_YZCertificateTypeConfig] WHERE 1=1 ");
            var sp = new List<SqlParameter>();
            // A null argument means no filter; strings compare with like as passed (no % added).
            void Filter(string column, string op, SqlDbType type, object value)
            {
                // Column is only ever one of the fixed literals below, and the placeholder reuses
                // it, so for TypeName the text becomes " AND [TypeName] like @TypeName " and the
                // parameter is named @TypeName.
                strSql.Append($" AND [{column}] {op} @{column} ");
                sp.Add(new SqlParameter("@" + column, type) { SqlValue = value });
            }
            if (ID != null) Filter("ID", "=", SqlDbType.UniqueIdentifier, ID.Value);
            if (TypeState != null) Filter("TypeState", "=", SqlDbType.Int, TypeState.Value);
            if (TypeName != null) Filter("TypeName", "like", SqlDbType.NVarChar, TypeName);
            if (DeleteSign != null) Filter("DeleteSign", "=", SqlDbType.Int, DeleteSign.Value);
            if (Creator != null) Filter("Creator", "like", SqlDbType.VarChar, Creator);
            if (CreateTime != null) Filter("CreateTime", "=", SqlDbType.DateTime, CreateTime.Value);
            if (UpdateUser != null) Filter("UpdateUser", "like", SqlDbType.VarChar, UpdateUser);
            if (UpdateTime != null) Filter("UpdateTime", "=", SqlDbType.DateTime, UpdateTime.Value);
            var spAry = sp.ToArray();
            var helper = DBConnection.GetSqlHelper(customerToken);
            // The same array goes to paging and to execution, and one helper serves both, so the
            // paged text may use only the placeholders added above.
            string sql = SqlHelper_Extend.DoPageInfo(helper, strSql, spAry, pageInfo);
            return ConfigModel.DataTableToList<T>(helper.ExecuteDataTable(sql, spAry));
        }
    }
}
