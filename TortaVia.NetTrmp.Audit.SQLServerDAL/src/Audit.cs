/*
 * Reads pending audit tasks from the customer's database in one query: each project still under
 * audit is joined to its Audit_Proc rows on the project's current step.
 */
using System.Data;
using TortaVia.NetTrmp.Audit.IDAL;

namespace TortaVia.NetTrmp.Audit.SQLServerDAL
{
    /// <summary>
    /// 数据访问类：审核（待审核任务）
    /// </summary>
    public class Audit : IAudit
    {
        /// <summary>
        /// 待审核任务：审核中/已提交（audit_state 4、5）的项目在其当前步骤上尚无结果（step_result 为 NULL）的审核人，
        /// 每个项目每个审核人一行，按提交时间排序
        /// </summary>
        public DataTable GetToAuditList(string customerToken)
        {
            // Joining on step_id keeps only reviewers of the current step, so a project with two
            // unanswered reviewers yields two rows.
            string strSql = "SELECT p.[table_name],c.[step_emp_id] AS [emp_id],p.[proj_id],p.[proj_name],p.[company_id],p.[type_id],p.[add_date] "
                          + "FROM [Audit_Proj] p INNER JOIN [Audit_Proc] c ON c.[proj_id]=p.[proj_id] AND c.[step_id]=p.[step_id] "
                          + "WHERE c.[step_result] IS NULL AND p.[audit_state] IN (4,5) ORDER BY p.[add_date]";
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql);
        }
    }
}
