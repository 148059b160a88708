/*
 * Reads and writes rows of tdTraMS_PlanMonthAMCInfo with parameterized SQL, on a helper that
 * DBConnection returns for the given customerToken. Insert and update share one parameter builder,
 * GetModelPara, whose names match the placeholders in both statement strings. Exists and Delete
 * key on AddModifyCancelId and can also narrow by PlanMonthDetailId. GetList builds a filtered
 * select, and Search turns its result into typed models. GetAMCPlanIds returns the type of each
 * live record for a set of plan month detail ids. The class holds no state besides the two static
 * statement strings, so calls need no particular order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanMonth;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanMonth
{
    /// <summary>
    /// 数据访问类:AMCInfo（月度计划增删改撤记录，表 tdTraMS_PlanMonthAMCInfo）
    /// </summary>
    public class AMCInfo : IAMCInfo
    {
        /// <summary>
        /// The insert writes all thirteen columns, including the key AddModifyCancelId. Nothing
        /// here generates that key, so the model must carry it before Add.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_PlanMonthAMCInfo]([AddModifyCancelId],[PlanMonthDetailId],[AccountNumber],[Reason],[AddModifyCancelType],[Company],[ApplyNumber],[AuditState],[Creator],[AddTime],[DelSign],[UpdateTime],[UpdatePerson]) values (@AddModifyCancelId,@PlanMonthDetailId,@AccountNumber,@Reason,@AddModifyCancelType,@Company,@ApplyNumber,@AuditState,@Creator,@AddTime,@DelSign,@UpdateTime,@UpdatePerson)";
        /// <summary>
        /// Every column but the key is set from the model. A model whose text fields are null
        /// therefore clears those columns to NULL rather than keeping the stored values.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_PlanMonthAMCInfo] set [PlanMonthDetailId]=@PlanMonthDetailId,[AccountNumber]=@AccountNumber,[Reason]=@Reason,[AddModifyCancelType]=@AddModifyCancelType,[Company]=@Company,[ApplyNumber]=@ApplyNumber,[AuditState]=@AuditState,[Creator]=@Creator,[AddTime]=@AddTime,[DelSign]=@DelSign,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson where [AddModifyCancelId]=@AddModifyCancelId";

        /// <summary>
        /// Text fields and UpdateTime that are null are sent as DBNull, so they land as NULL in the
        /// table. The two ids, AuditState, AddTime and DelSign are passed without any null check.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCInfo model)
        {
            // Parameters bind by name, so the order of this array does not have to follow the
            // column order of either statement.
            return new[]
            {
                new SqlParameter("@AddModifyCancelId", SqlDbType.UniqueIdentifier) { SqlValue = model.AddModifyCancelId },
                new SqlParameter("@PlanMonthDetailId", SqlDbType.UniqueIdentifier) { SqlValue = model.PlanMonthDetailId },
                new SqlParameter("@AccountNumber", SqlDbType.VarChar) { SqlValue = (object)model.AccountNumber ?? DBNull.Value },
                new SqlParameter("@Reason", SqlDbType.NVarChar) { SqlValue = (object)model.Reason ?? DBNull.Value },
                new SqlParameter("@AddModifyCancelType", SqlDbType.VarChar) { SqlValue = (object)model.AddModifyCancelType ?? DBNull.Value },
                new SqlParameter("@Company", SqlDbType.VarChar) { SqlValue = (object)model.Company ?? DBNull.Value },
                new SqlParameter("@ApplyNumber", SqlDbType.VarChar) { SqlValue = (object)model.ApplyNumber ?? DBNull.Value },
                new SqlParameter("@AuditState", SqlDbType.Int) { SqlValue = model.AuditState },
                new SqlParameter("@Creator", SqlDbType.VarChar) { SqlValue = (object)model.Creator ?? DBNull.Value },
                new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = model.AddTime },
                new SqlParameter("@DelSign", SqlDbType.Int) { SqlValue = model.DelSign },
                new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = (object)model.UpdateTime ?? DBNull.Value },
                new SqlParameter("@UpdatePerson", SqlDbType.VarChar) { SqlValue = (object)model.UpdatePerson ?? DBNull.Value },
            };
        }

        /// <summary>
        /// Counts rows with the given key. When PlanMonthDetailId has a value, the row must also
        /// belong to that detail, so a key stored under another detail gives false.
        /// </summary>
        public bool Exists(string customerToken, Guid AddModifyCancelId, Guid? PlanMonthDetailId)
        {
            // The trailing space in the base text lets the optional AND clause be appended
            // straight after it.
            var strSql = new StringBuilder("select count(1) from [tdTraMS_PlanMonthAMCInfo] where [AddModifyCancelId]=@AddModifyCancelId ");
            var sp = new List<SqlParameter> { new SqlParameter("@AddModifyCancelId", SqlDbType.UniqueIdentifier) { SqlValue = AddModifyCancelId } };
            if (PlanMonthDetailId.HasValue)
            {
                strSql.Append(" AND [PlanMonthDetailId]=@PlanMonthDetailId ");
                sp.Add(new SqlParameter("@PlanMonthDetailId", SqlDbType.UniqueIdentifier) { SqlValue = PlanMonthDetailId.Value });
            }
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), sp.ToArray());
        }

        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCInfo model)
        {
            // ExecuteNonQuery returns the number of affected rows, so one inserted row gives true.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
        }

        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCInfo model)
        {
            // The update matches on AddModifyCancelId alone. If no row has that key, no row
            // changes and the result is false.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
        }

        public bool Delete(string customerToken, Guid AddModifyCancelId, Guid? PlanMonthDetailId)
        {
            // Removes the row outright rather than setting DelSign, so GetAMCPlanIds, which reads
            // only DelSign=0 rows, no longer sees it.
            var strSql = new StringBuilder("delete from [tdTraMS_PlanMonthAMCInfo] where [AddModifyCancelId]=@AddModifyCancelId ");
            var sp = new List<SqlParameter> { new SqlParameter("@AddModifyCancelId", SqlDbType.UniqueIdentifier) { SqlValue = AddModifyCancelId } };
            if (PlanMonthDetailId.HasValue)
            {
                strSql.Append(" AND [PlanMonthDetailId]=@PlanMonthDetailId ");
                sp.Add(new SqlParameter("@PlanMonthDetailId", SqlDbType.UniqueIdentifier) { SqlValue = PlanMonthDetailId.Value });
            }
            // Gives false when the key is missing or the optional detail id does not match the
            // row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), sp.ToArray()) > 0;
        }

        public T[] Search<T>(string customerToken, Guid? AddModifyCancelId, Guid? PlanMonthDetailId, string AccountNumber, string Reason,
            string AddModifyCancelType, string Company, string ApplyNumber, int? AuditState, string Creator, DateTime? AddTime,
            int? DelSign, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson, string UpdatePerson, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCInfo, new()
        {
            // Passes every filter to GetList unchanged, then only converts the resulting table
            // into an array of T.
            var dt = GetList(customerToken, AddModifyCancelId, PlanMonthDetailId, AccountNumber, Reason, AddModifyCancelType, Company, ApplyNumber,
                AuditState, Creator, AddTime, DelSign, IsSearchUpdateTime, UpdateTime, IsSearchUpdatePerson, UpdatePerson, pageInfo);
            return TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCInfo.DataTableToArray<T>(dt);
        }

        public DataTable GetList(string customerToken, Guid? AddModifyCancelId, Guid? PlanMonthDetailId, string AccountNumber, string Reason,
            string AddModifyCancelType, string Company, string ApplyNumber, int? AuditState, string Creator, DateTime? AddTime,
            int? DelSign, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson, string UpdatePerson, PageInfo pageInfo)
        {
            // The "where 1=1" lets each optional filter begin with AND, whichever of them are
            // present.
            var strSql = new StringBuilder("select * from [tdTraMS_PlanMonthAMCInfo] where 1=1 ");
            var sp = new List<SqlParameter>();
            // A null argument means no filter; strings compare with like as passed (no % added).
            void Filter(string column, string op, SqlDbType type, object value)
            {
                // The column name also serves as the parameter name. For example,
                // Filter("Company", "like", ...) appends " AND [Company] like @Company ". Each
                // column is filtered at most once, so the names never clash.
                strSql.Append($" AND [{column}] {op} @{column} ");
                sp.Add(new SqlParameter("@" + column, type) { SqlValue = value });
            }
            if (AddModifyCancelId != null) Filter("AddModifyCancelId", "=", SqlDbType.UniqueIdentifier, AddModifyCancelId.Value);
            if (PlanMonthDetailId != null) Filter("PlanMonthDetailId", "=", SqlDbType.UniqueIdentifier, PlanMonthDetailId.Value);
            if (AccountNumber != null) Filter("AccountNumber", "like", SqlDbType.VarChar, AccountNumber);
            if (Reason != null) Filter("Reason", "like", SqlDbType.NVarChar, Reason);
            // AddModifyCancelType is matched with =, while the other text columns use like.
            if (AddModifyCancelType != null) Filter("AddModifyCancelType", "=", SqlDbType.VarChar, AddModifyCancelType);
            if (Company != null) Filter("Company", "like", SqlDbType.VarChar, Company);
            if (ApplyNumber != null) Filter("ApplyNumber", "like", SqlDbType.VarChar, ApplyNumber);
            if (AuditState != null) Filter("AuditState", "=", SqlDbType.Int, AuditState.Value);
            if (Creator != null) Filter("Creator", "like", SqlDbType.VarChar, Creator);
            if (AddTime != null) Filter("AddTime", "=", SqlDbType.DateTime, AddTime.Value);
            if (DelSign != null) Filter("DelSign", "=", SqlDbType.Int, DelSign.Value);
            // The IsSearch flags turn the filter on; a null value then looks for null.
            if (IsSearchUpdateTime)
            {
                if (UpdateTime != null) Filter("UpdateTime", "=", SqlDbType.DateTime, UpdateTime.Value);
                else strSql.Append(" AND [UpdateTime] is null ");
            }
            if (IsSearchUpdatePerson)
            {
                if (UpdatePerson != null) Filter("UpdatePerson", "like", SqlDbType.VarChar, UpdatePerson);
                else strSql.Append(" AND [UpdatePerson] is null ");
            }
            var spAry = sp.ToArray();
            var helper = DBConnection.GetSqlHelper(customerToken);
            // DoPageInfo produces the final statement from strSql and pageInfo. The same spAry is
            // then bound to that statement on the same helper.
            string sql = SqlHelper_Extend.DoPageInfo(helper, strSql, spAry, pageInfo);
            return helper.ExecuteDataTable(sql, spAry);
        }

        public DataTable GetAMCPlanIds(string customerToken, List<Guid> planMonthDetailIds)
        {
            // One parameter is made per id, named @id0, @id1 and so on. With two ids, the clause
            // reads "in (@id0,@id1)".
            var names = new List<string>();
            var sp = new List<SqlParameter>();
            for (int i = 0; i < planMonthDetailIds.Count; i++)
            {
                names.Add("@id" + i);
                sp.Add(new SqlParameter("@id" + i, SqlDbType.UniqueIdentifier) { SqlValue = planMonthDetailIds[i] });
            }
            // Only rows with DelSign=0 are returned, and only the detail id and type columns. A
            // detail with several live records yields several rows.
            string sql = "select [PlanMonthDetailId],[AddModifyCancelType] from [tdTraMS_PlanMonthAMCInfo] where [DelSign]=0 and [PlanMonthDetailId] in (" + string.Join(",", names) + ")";
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, sp.ToArray());
        }
    }
}
