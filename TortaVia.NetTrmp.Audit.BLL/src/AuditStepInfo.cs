/*
 * Exposes a project's audit records on one step through the same IAuditProc data access that
 * AuditProc uses, filtered by project, flow and step.
 */
using System;
using System.Data;
using TortaVia.NetTrmp.Audit.DALFactory;
using TortaVia.NetTrmp.Audit.IDAL;

namespace TortaVia.NetTrmp.Audit.BLL
{
    /// <summary>
    /// 审核步骤上的审核情况
    /// </summary>
    public static class AuditStepInfo
    {
        private static readonly IAuditProc dal = DataAccess.CreatDalInstace<IAuditProc>();

        /// <summary>
        /// 审核项目在某流程某步骤上的审核记录（step_emp_id、step_result、step_note、step_time 等）
        /// </summary>
        public static DataTable GetStepInfo(string customerToken, Guid projId, Guid flowId, Guid stepId)
        {
            return dal.GetStepInfo(customerToken, projId, flowId, stepId);
        }
    }
}
