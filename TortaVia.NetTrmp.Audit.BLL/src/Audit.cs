/*
 * Business-layer entry for pending audit tasks: it passes the customer token to the IAudit
 * data-access object, created once for the class, and returns that object's table unchanged.
 */
using System.Data;
using TortaVia.NetTrmp.Audit.DALFactory;
using TortaVia.NetTrmp.Audit.IDAL;

namespace TortaVia.NetTrmp.Audit.BLL
{
    /// <summary>
    /// 审核：待审核任务
    /// </summary>
    public static class Audit
    {
        private static readonly IAudit dal = DataAccess.CreatDalInstace<IAudit>();

        /// <summary>
        /// 客户的全部未办结待审核任务（table_name、emp_id、proj_id、proj_name、company_id、type_id、add_date）
        /// </summary>
        public static DataTable GetToAuditList(string customerToken)
        {
            return dal.GetToAuditList(customerToken);
        }
    }
}
