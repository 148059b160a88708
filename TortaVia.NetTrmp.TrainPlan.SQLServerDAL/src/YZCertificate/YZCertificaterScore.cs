/*
 * Stores and reads certificate score deductions tied to an application in the
 * tdTraMS_YZCertificaterScore table, for the tenant chosen by customerToken. GetModelPara supplies
 * one parameter set that both the insert and the update statements consume, so its names must
 * cover every placeholder in each. Delete removes one row by ID. Search appends one AND clause and
 * one matching parameter for each non-null filter, passes both to the paging helper, executes the
 * paged text with the same parameters and converts the rows into T, which must derive from the
 * score model and have a parameterless constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.YZCertificate;
using ScoreModel = TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificaterScore;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.YZCertificate
{
    /// <summary>
    /// 数据访问类:YZCertificaterScore（取证档案-证书扣分，表 tdTraMS_YZCertificaterScore）
    /// </summary>
    public class YZCertificaterScore : IYZCertificaterScore
    {
        /// <summary>
        /// Every column is inserted, so ID, DeleteSign and CreateTime must be filled by the model;
        /// the other values may be null and are stored as SQL NULL.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_YZCertificaterScore]([ID],[ApplyId],[ModuleName],[Score],[NumModule],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime]) values (@ID,@ApplyId,@ModuleName,@Score,@NumModule,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime)";
        /// <summary>
        /// Rows are matched on ID only, and all other columns, including Creator and CreateTime,
        /// are replaced; the result is false when the ID is absent.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_YZCertificaterScore] set [ApplyId]=@ApplyId,[ModuleName]=@ModuleName,[Score]=@Score,[NumModule]=@NumModule,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime where [ID]=@ID";

        public static SqlParameter[] GetModelPara(ScoreModel model)
        {
            return new[]
            {
                new SqlParameter("@ID", SqlDbType.UniqueIdentifier) { SqlValue = model.ID },
                new SqlParameter("@ApplyId", SqlDbType.UniqueIdentifier) { SqlValue = (object)model.ApplyId ?? DBNull.Value },
                new SqlParameter("@ModuleName", SqlDbType.NVarChar) { SqlValue = (object)model.ModuleName ?? DBNull.Value },
                new SqlParameter("@Score", SqlDbType.Decimal) { SqlValue = (object)model.Score ?? DBNull.Value },
                new SqlParameter("@NumModule", SqlDbType.Int) { SqlValue = (object)model.NumModule ?? DBNull.Value },
                new SqlParameter("@DeleteSign", SqlDbType.Int) { SqlValue = model.DeleteSign },
                new SqlParameter("@Creator", SqlDbType.VarChar) { SqlValue = (object)model.Creator ?? DBNull.Value },
                new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = model.CreateTime },
                new SqlParameter("@UpdateUser", SqlDbType.VarChar) { SqlValue = (object)model.UpdateUser ?? DBNull.Value },
                new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = (object)model.UpdateTime ?? DBNull.Value },
            };
        }

        public bool Add(string customerToken, ScoreModel model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
        }

        public bool Update(string customerToken, ScoreModel model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
        }

        public bool Delete(string customerToken, Guid ID)
        {
            var paras = new[] { new SqlParameter("@ID", SqlDbType.UniqueIdentifier) { SqlValue = ID } };
            // Removes the row outright, whatever its DeleteSign value.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery("DELETE FROM [tdTraMS_YZCertificaterScore] WHERE [ID]=@ID", paras) > 0;
        }

        public List<T> Search<T>(string customerToken, Guid? ID, Guid? ApplyId, string ModuleName, decimal? Score, int? NumModule, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : ScoreModel, new()
        {
            var strSql = new StringBuilder("SELECT * FROM [tdTraMS_YZCertificaterScore] WHERE 1=1 ");
            var sp = new List<SqlParameter>();
            // A null argument means no filter; strings compare with like as passed (no % added).
            void Filter(string column, string op, SqlDbType type, object value)
            {
                // Starting from "WHERE 1=1" lets each filter add " AND ..." without checking
                // whether it is the first, and with no filters every row comes back, subject only
                // to paging.
                strSql.Append($" AND [{column}] {op} @{column} ");
                sp.Add(new SqlParameter("@" + column, type) { SqlValue = value });
            }
            if (ID != null) Filter("ID", "=", SqlDbType.UniqueIdentifier, ID.Value);
            if (ApplyId != null) Filter("ApplyId", "=", SqlDbType.UniqueIdentifier, ApplyId.Value);
            if (ModuleName != null) Filter("ModuleName", "like", SqlDbType.NVarChar, ModuleName);
            // Score is compared with exact decimal equality, so 1.5 matches a stored 1.50 but not
            // 1.49.
            if (Score != null) Filter("Score", "=", SqlDbType.Decimal, Score.Value);
            if (NumModule != null) Filter("NumModule", "=", SqlDbType.Int, NumModule.Value);
            if (DeleteSign != null) Filter("DeleteSign", "=", SqlDbType.Int, DeleteSign.Value);
            // As with ModuleName and UpdateUser, a value without % or _ acts as an exact match, so
            // pass "%abc%" to match part of it.
            if (Creator != null) Filter("Creator", "like", SqlDbType.VarChar, Creator);
            if (CreateTime != null) Filter("CreateTime", "=", SqlDbType.DateTime, CreateTime.Value);
            if (UpdateUser != null) Filter("UpdateUser", "like", SqlDbType.VarChar, UpdateUser);
            if (UpdateTime != null) Filter("UpdateTime", "=", SqlDbType.DateTime, UpdateTime.Value);
            var spAry = sp.ToArray();
            var helper = DBConnection.GetSqlHelper(customerToken);
            // The paged text must reuse the placeholders in spAry, since the same array is
            // executed next on the same helper.
            string sql = SqlHelper_Extend.DoPageInfo(helper, strSql, spAry, pageInfo);
            return ScoreModel.DataTableToList<T>(helper.ExecuteDataTable(sql, spAry));
        }
    }
}
