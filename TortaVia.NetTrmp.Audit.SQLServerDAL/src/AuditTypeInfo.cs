/*
 * Reads an audit type's configured flow for one year by joining Audit_Flow to its Audit_Step rows
 * and, where one exists, to each step's Audit_Action name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Audit.IDAL;

namespace TortaVia.NetTrmp.Audit.SQLServerDAL
{
    /// <summary>
    /// 数据访问类：审核类型的流程配置（Audit_Flow 某类型某年度的流程，Audit_Step 其步骤，Audit_Action 步骤的动作）
    /// </summary>
    public class AuditTypeInfo : IAuditTypeInfo
    {
        /// <summary>
        /// 审核类型在某年度流程的各步骤（flow_id、step_id、action_id、action_name），按步骤顺序
        /// </summary>
        public DataTable GetAuditStepByType(string customerToken, Guid typeId, int yearInfo)
        {
            // The inner join drops flows with no steps, and the left join keeps steps whose action
            // row is missing, with a null action_name. If several flows match the type and year,
            // their steps are merged and sorted by step_order.
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(
                "SELECT f.[flow_id],s.[step_id],s.[action_id],a.[action_name] FROM [Audit_Flow] f "
                + "INNER JOIN [Audit_Step] s ON s.[flow_id]=f.[flow_id] LEFT JOIN [Audit_Action] a ON a.[action_id]=s.[action_id] "
                + "WHERE f.[type_id]=@type_id AND f.[year_info]=@year_info ORDER BY s.[step_order]",
                new[]
                {
                    new SqlParameter("@type_id", SqlDbType.UniqueIdentifier) { Value = typeId },
                    new SqlParameter("@year_info", SqlDbType.Int) { Value = yearInfo },
                });
        }
    }
}
