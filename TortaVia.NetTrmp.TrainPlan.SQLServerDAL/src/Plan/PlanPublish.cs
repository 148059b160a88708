/*
 * Stores and searches yearly publish records in tdTraMS_PlanPublish, in the database that
 * customerToken selects. Add and Update share the parameter array from GetModelPara, and Delete
 * works on ID alone. Search builds exact-match filters on a "1=1" base, runs the SQL that
 * DoPageInfo returns and maps the rows to the caller's model type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Plan
{
    /// <summary>
    /// 年度计划发布（BLL 直接使用，无接口）
    /// </summary>
    public class PlanPublish
    {
        public static readonly string insertsql = "insert into [tdTraMS_PlanPublish]([ID],[YearInfo],[AuditState],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[DelSign]) values (@ID,@YearInfo,@AuditState,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@DelSign)";

        /// <summary>
        /// Overwrites every column except ID, so a model with, for example, a null CreateTime
        /// clears that column rather than keeping its old value.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_PlanPublish] set [YearInfo]=@YearInfo,[AuditState]=@AuditState,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign where [ID]=@ID";

        /// <summary>
        /// Every value except ID passes through "?? DBNull.Value", so a null property writes NULL
        /// on both insert and update.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanPublish model)
        {
            return new SqlParameter[]
            {
                new SqlParameter("@ID", SqlDbType.UniqueIdentifier) { SqlValue = model.ID },
                new SqlParameter("@YearInfo", SqlDbType.Int) { SqlValue = (object)model.YearInfo ?? DBNull.Value },
                new SqlParameter("@AuditState", SqlDbType.Int) { SqlValue = (object)model.AuditState ?? DBNull.Value },
                new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = (object)model.Creator ?? DBNull.Value },
                new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = (object)model.CreateTime ?? DBNull.Value },
                new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32) { SqlValue = (object)model.UpdateUser ?? DBNull.Value },
                new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = (object)model.UpdateTime ?? DBNull.Value },
                new SqlParameter("@DelSign", SqlDbType.Int) { SqlValue = (object)model.DelSign ?? DBNull.Value },
            };
        }

        /// <summary>
        /// True when the insert reports at least one affected row.
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanPublish model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
        }

        /// <summary>
        /// False when no record has model.ID, since then no row is affected.
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanPublish model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
        }

        /// <summary>
        /// Removes the row outright rather than setting DelSign, and returns false when no row has
        /// that ID.
        /// </summary>
        public bool Delete(string customerToken, Guid ID)
        {
            var paras = new[] { new SqlParameter("@ID", SqlDbType.UniqueIdentifier) { Value = ID } };
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery("delete from [tdTraMS_PlanPublish] where [ID]=@ID", paras) > 0;
        }

        /// <summary>
        /// Each non-null argument adds one equality test. Creator and UpdateUser are compared
        /// exactly, unlike the LIKE tests in PlanModify. With every argument null, all records are
        /// listed, subject to pageInfo.
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? ID, int? YearInfo, int? AuditState, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanPublish, new()
        {
            var builder = new StringBuilder("select * from [tdTraMS_PlanPublish] where 1=1 ");
            var paraList = new List<SqlParameter>();
            // Uses the column name as the parameter name, so each column can appear only once.
            void Eq(string column, SqlDbType type, object value)
            {
                builder.Append(" AND [" + column + "]=@" + column + " ");
                paraList.Add(new SqlParameter("@" + column, type) { SqlValue = value });
            }
            if (ID != null) Eq("ID", SqlDbType.UniqueIdentifier, ID.Value);
            if (YearInfo != null) Eq("YearInfo", SqlDbType.Int, YearInfo.Value);
            if (AuditState != null) Eq("AuditState", SqlDbType.Int, AuditState.Value);
            if (Creator != null) Eq("Creator", SqlDbType.VarChar, Creator);
            if (CreateTime != null) Eq("CreateTime", SqlDbType.DateTime, CreateTime.Value);
            if (UpdateUser != null) Eq("UpdateUser", SqlDbType.VarChar, UpdateUser);
            if (UpdateTime != null) Eq("UpdateTime", SqlDbType.DateTime, UpdateTime.Value);
            if (DelSign != null) Eq("DelSign", SqlDbType.Int, DelSign.Value);
            // The same array goes to DoPageInfo and to the run, so both see the same parameters.
            var paras = paraList.ToArray();
            var helper = DBConnection.GetSqlHelper(customerToken);
            var sql = helper.DoPageInfo(builder, paras, pageInfo);
            return TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanPublish.DataTableToList<T>(helper.ExecuteDataTable(sql, paras));
        }
    }
}
