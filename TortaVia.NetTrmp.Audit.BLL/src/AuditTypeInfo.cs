/*
 * Business-layer pass-through that asks the IAuditTypeInfo data access for the ordered steps of an
 * audit type's flow in a given year, within the database chosen by the customer token.
 */
using System;
using System.Data;
using TortaVia.NetTrmp.Audit.DALFactory;
using TortaVia.NetTrmp.Audit.IDAL;

namespace TortaVia.NetTrmp.Audit.BLL
{
    /// <summary>
    /// 审核类型
    /// </summary>
    public static class AuditTypeInfo
    {
        private static readonly IAuditTypeInfo dal = DataAccess.CreatDalInstace<IAuditTypeInfo>();

        /// <summary>
        /// 审核类型在某年度的流程步骤（flow_id、step_id、action_id、action_name），按步骤顺序
        /// </summary>
        public static DataTable GetAuditStepByType(string customerToken, Guid auditTypeId, int yearInfo)
        {
            return dal.GetAuditStepByType(customerToken, auditTypeId, yearInfo);
        }
    }
}
