/*
 * SQL Server implementation of IAuditProc over the Audit_Proc table. All three queries share one
 * column list and run through the per-customer SqlHelper from DBConnection. GetListByProj maps
 * rows to models, while GetList and GetStepInfo return the raw DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using TortaVia.NetTrmp.Audit.IDAL;

namespace TortaVia.NetTrmp.Audit.SQLServerDAL
{
    /// <summary>
    /// 数据访问类：审核过程（Audit_Proc）
    /// </summary>
    public class AuditProc : IAuditProc
    {
        /// <summary>
        /// Shared select list, so the DataTable methods return the same columns that the mapping in
        /// GetListByProj reads by name.
        /// </summary>
        private const string Columns = "[proc_id],[proj_id],[flow_id],[step_id],[step_emp_id],[step_result],[step_note],[step_time]";

        public List<Model.AuditProc> GetListByProj(string customerToken, Guid projId)
        {
            var table = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(
                "SELECT " + Columns + " FROM [Audit_Proc] WHERE [proj_id]=@proj_id ORDER BY [step_time]",
                new[] { new SqlParameter("@proj_id", SqlDbType.UniqueIdentifier) { Value = projId } });
            // proc_id and proj_id are read as non-nullable Guids and so must be present. Null
            // flow_id or step_id becomes Guid.Empty. step_result goes through Convert.ToInt32, so
            // any integer column type works, and DBNull is kept as null.
            return table.AsEnumerable().Select(row => new Model.AuditProc
            {
                ProcId = row.Field<Guid>("proc_id"),
                ProjId = row.Field<Guid>("proj_id"),
                FlowId = row.Field<Guid?>("flow_id") ?? Guid.Empty,
                StepId = row.Field<Guid?>("step_id") ?? Guid.Empty,
                StepEmpId = row.Field<string>("step_emp_id"),
                StepResult = row["step_result"] == DBNull.Value ? (int?)null : Convert.ToInt32(row["step_result"]),
                StepNote = row.Field<string>("step_note"),
                StepTime = row.Field<DateTime?>("step_time"),
            }).ToList();
        }

        /// <summary>
        /// 按调用方给的条件（strWhere 为 SQL 条件文本）取审核过程
        /// </summary>
        public DataTable GetList(string customerToken, string strWhere)
        {
            string sql = "SELECT " + Columns + " FROM [Audit_Proc]";
            // A null, empty or whitespace condition returns every row of the table, in no
            // specified order.
            if (!string.IsNullOrWhiteSpace(strWhere)) sql += " WHERE " + strWhere;
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql);
        }

        public DataTable GetStepInfo(string customerToken, Guid projId, Guid flowId, Guid stepId)
        {
            // All three IDs are sent as uniqueidentifier parameters, and several reviewers on the
            // same step come back ordered by step time.
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(
                "SELECT " + Columns + " FROM [Audit_Proc] WHERE [proj_id]=@proj_id AND [flow_id]=@flow_id AND [step_id]=@step_id ORDER BY [step_time]",
                new[]
                {
                    new SqlParameter("@proj_id", SqlDbType.UniqueIdentifier) { Value = projId },
                    new SqlParameter("@flow_id", SqlDbType.UniqueIdentifier) { Value = flowId },
                    new SqlParameter("@step_id", SqlDbType.UniqueIdentifier) { Value = stepId },
                });
        }
    }
}
