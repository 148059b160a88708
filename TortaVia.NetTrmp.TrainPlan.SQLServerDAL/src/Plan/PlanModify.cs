/*
 * Reads and writes plan-modify records in the tdTraMS_PlanModify table of the database that
 * customerToken selects. Add and Update send the same parameter array from GetModelPara, so the
 * two SQL texts and that array must agree on parameter names. Search and PlanModifyList each start
 * a "1=1" query and add their own AddTime test. They then pass the builder and parameter list to
 * Query, which appends the other filters, runs the SQL that DoPageInfo returns and maps the rows
 * to the caller's model type. Delete works per plan item, not per record.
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
    /// 调整记录
    /// </summary>
    public class PlanModify : TortaVia.NetTrmp.TrainPlan.IDAL.Plan.IPlanModify
    {
        /// <summary>
        /// Writes all twelve columns. Every placeholder needs a parameter of the same name in
        /// GetModelPara, or SQL Server rejects the batch for an undeclared variable.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_PlanModify]([PlanModifyId],[PlanDetailId],[Reason],[AuditState],[Creator],[AddTime],[DelSign],[UpdateTime],[UpdatePerson],[BusinessType],[LevelPlanId],[PlanType]) values (@PlanModifyId,@PlanDetailId,@Reason,@AuditState,@Creator,@AddTime,@DelSign,@UpdateTime,@UpdatePerson,@BusinessType,@LevelPlanId,@PlanType)";

        /// <summary>
        /// BusinessType is written only on insert, as in PlanClear.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_PlanModify] set [PlanDetailId]=@PlanDetailId,[Reason]=@Reason,[AuditState]=@AuditState,[Creator]=@Creator,[AddTime]=@AddTime,[DelSign]=@DelSign,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[LevelPlanId]=@LevelPlanId,[PlanType]=@PlanType where [PlanModifyId]=@PlanModifyId";

        /// <summary>
        /// Builds one parameter per column, shared by insertsql and updatesql. Reference and
        /// nullable values that are null go out as DBNull, so the column gets NULL. PlanModifyId,
        /// PlanDetailId, AuditState, AddTime and DelSign are assigned as they are. The sizes set
        /// here are 1024 characters for Reason, 32 for Creator and UpdatePerson, and 64 for
        /// BusinessType.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanModify model)
        {
            return new SqlParameter[]
            {
                new SqlParameter("@PlanModifyId", SqlDbType.UniqueIdentifier) { SqlValue = model.PlanModifyId },
                new SqlParameter("@PlanDetailId", SqlDbType.UniqueIdentifier) { SqlValue = model.PlanDetailId },
                new SqlParameter("@Reason", SqlDbType.NVarChar, 1024) { SqlValue = (object)model.Reason ?? DBNull.Value },
                new SqlParameter("@AuditState", SqlDbType.Int) { SqlValue = model.AuditState },
                new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = (object)model.Creator ?? DBNull.Value },
                new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = model.AddTime },
                new SqlParameter("@DelSign", SqlDbType.Int) { SqlValue = model.DelSign },
                new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = (object)model.UpdateTime ?? DBNull.Value },
                new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = (object)model.UpdatePerson ?? DBNull.Value },
                new SqlParameter("@BusinessType", SqlDbType.NVarChar, 64) { SqlValue = (object)model.BusinessType ?? DBNull.Value },
                new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier) { SqlValue = (object)model.LevelPlanId ?? DBNull.Value },
                new SqlParameter("@PlanType", SqlDbType.Int) { SqlValue = (object)model.PlanType ?? DBNull.Value },
            };
        }

        /// <summary>
        /// Runs a count query through the helper's Exists. When PlanDetailId is given, a record
        /// that has this id but a different plan item counts 0.
        /// </summary>
        public bool Exists(string customerToken, Guid PlanModifyId, Guid? PlanDetailId)
        {
            var builder = new StringBuilder("select count(1) from [tdTraMS_PlanModify] where [PlanModifyId]=@PlanModifyId ");
            var list = new List<SqlParameter> { new SqlParameter("@PlanModifyId", SqlDbType.UniqueIdentifier) { Value = PlanModifyId } };
            // A null PlanDetailId checks PlanModifyId alone.
            if (PlanDetailId != null)
            {
                builder.Append(" AND [PlanDetailId]=@PlanDetailId ");
                list.Add(new SqlParameter("@PlanDetailId", SqlDbType.UniqueIdentifier) { Value = PlanDetailId.Value });
            }
            return DBConnection.GetSqlHelper(customerToken).Exists(builder.ToString(), list.ToArray());
        }

        /// <summary>
        /// True when the insert reports at least one affected row.
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanModify model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
        }

        /// <summary>
        /// Matches on PlanModifyId and overwrites every column except BusinessType. Returns false
        /// when no record has that id, since then no row is affected.
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanModify model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
        }

        /// <summary>
        /// 删除该计划明细的调整记录
        /// </summary>
        public bool Delete(string customerToken, Guid PlanDetailId)
        {
            // Removes every modify record of the plan item in one statement, and returns false
            // when the item had none.
            var paras = new[] { new SqlParameter("@PlanDetailId", SqlDbType.UniqueIdentifier) { Value = PlanDetailId } };
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery("delete from [tdTraMS_PlanModify] where [PlanDetailId]=@PlanDetailId", paras) > 0;
        }

        /// <summary>
        /// Exact-time search: a given AddTime must equal the stored DateTime value, so a date with
        /// no time part finds only records stored at midnight. PlanModifyList is the variant that
        /// matches a whole day.
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? PlanModifyId, Guid? PlanDetailId, string Reason, int? AuditState, string Creator, DateTime? AddTime, int? DelSign, DateTime? UpdateTime, string UpdatePerson, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanModify, new()
        {
            // The "1=1" lets every later filter begin with AND whether or not another filter came
            // before it.
            var builder = new StringBuilder("select * from [tdTraMS_PlanModify] where 1=1 ");
            var paraList = new List<SqlParameter>();
            if (AddTime != null)
            {
                builder.Append(" AND [AddTime]=@AddTime ");
                paraList.Add(new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value });
            }
            // AddTime is not passed on, because its test is already in the builder.
            return Query<T>(customerToken, builder, paraList, PlanModifyId, PlanDetailId, Reason, AuditState, Creator, DelSign, UpdateTime, UpdatePerson, pageInfo);
        }

        /// <summary>
        /// 调整记录列表：AddTime 为日期文本（yyyy-MM-dd），匹配当天的记录
        /// </summary>
        public List<T> PlanModifyList<T>(string customerToken, Guid? PlanModifyId, Guid? PlanDetailId, string Reason, int? AuditState, string Creator, string AddTime, int? DelSign, DateTime? UpdateTime, string UpdatePerson, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanModify, new()
        {
            var builder = new StringBuilder("select * from [tdTraMS_PlanModify] where 1=1 ");
            var paraList = new List<SqlParameter>();
            // Null or empty text adds no date filter.
            if (!string.IsNullOrEmpty(AddTime))
            {
                // Style 120 renders the stored time as yyyy-mm-dd hh:mi:ss, and varchar(10) keeps
                // only the date part. Text in the yyyy-MM-dd form therefore matches any time on
                // that day, while other forms, such as a month without its leading zero, match
                // nothing.
                builder.Append(" AND convert(varchar(10),[AddTime],120)=@AddTime ");
                paraList.Add(new SqlParameter("@AddTime", SqlDbType.VarChar, 10) { SqlValue = AddTime });
            }
            return Query<T>(customerToken, builder, paraList, PlanModifyId, PlanDetailId, Reason, AuditState, Creator, DelSign, UpdateTime, UpdatePerson, pageInfo);
        }

        /// <summary>
        /// Appends the filters shared by Search and PlanModifyList to the builder and list those
        /// methods began, then runs the paged query. Reason, Creator and UpdatePerson use LIKE with
        /// the value as given, so without % they match only the whole text, and any % or _ inside
        /// acts as a wildcard. An empty string is not null, so it still adds a filter.
        /// </summary>
        private static List<T> Query<T>(string customerToken, StringBuilder builder, List<SqlParameter> paraList, Guid? PlanModifyId, Guid? PlanDetailId, string Reason, int? AuditState, string Creator, int? DelSign, DateTime? UpdateTime, string UpdatePerson, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanModify, new()
        {
            // Names the parameter after its column. Each column is filtered at most once per call,
            // and AddTime never reaches here, so no parameter name repeats.
            void Filter(string column, string op, SqlDbType type, object value)
            {
                builder.Append(" AND [" + column + "] " + op + " @" + column + " ");
                paraList.Add(new SqlParameter("@" + column, type) { SqlValue = value });
            }
            if (PlanModifyId != null) Filter("PlanModifyId", "=", SqlDbType.UniqueIdentifier, PlanModifyId.Value);
            if (PlanDetailId != null) Filter("PlanDetailId", "=", SqlDbType.UniqueIdentifier, PlanDetailId.Value);
            if (Reason != null) Filter("Reason", "like", SqlDbType.NVarChar, Reason);
            if (AuditState != null) Filter("AuditState", "=", SqlDbType.Int, AuditState.Value);
            if (Creator != null) Filter("Creator", "like", SqlDbType.VarChar, Creator);
            if (DelSign != null) Filter("DelSign", "=", SqlDbType.Int, DelSign.Value);
            if (UpdateTime != null) Filter("UpdateTime", "=", SqlDbType.DateTime, UpdateTime.Value);
            if (UpdatePerson != null) Filter("UpdatePerson", "like", SqlDbType.VarChar, UpdatePerson);
            // Built once and passed both to DoPageInfo and to ExecuteDataTable, so the paged SQL
            // and its run see the same parameters.
            var paras = paraList.ToArray();
            var helper = DBConnection.GetSqlHelper(customerToken);
            var sql = helper.DoPageInfo(builder, paras, pageInfo);
            return TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanModify.DataTableToList<T>(helper.ExecuteDataTable(sql, paras));
        }
    }
}
