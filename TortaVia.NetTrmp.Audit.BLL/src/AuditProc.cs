/*
 * Business-layer wrappers over the IAuditProc data access for audit-process records. Each method
 * passes the customer token, which selects that customer's database, and its filter straight to
 * the shared static dal, then returns the result without further processing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Audit.DALFactory;
using TortaVia.NetTrmp.Audit.IDAL;

namespace TortaVia.NetTrmp.Audit.BLL
{
    /// <summary>
    /// 审核过程
    /// </summary>
    public static class AuditProc
    {
        private static readonly IAuditProc dal = DataAccess.CreatDalInstace<IAuditProc>();

        /// <summary>
        /// 审核项目的全部审核结果，按审核时间排序
        /// </summary>
        public static List<Model.AuditProc> GetAuditResult(string customerToken, Guid projId)
        {
            return dal.GetListByProj(customerToken, projId);
        }

        /// <summary>
        /// 按条件（SQL 条件文本，列 proj_id、flow_id、step_id、step_emp_id、step_result、step_note、step_time）取审核过程
        /// </summary>
        public static DataTable GetList(string customerToken, string strWhere)
        {
            return dal.GetList(customerToken, strWhere);
        }
    }
}
