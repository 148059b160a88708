using System.Data;

namespace TortaVia.NetTrmp.Audit.IDAL
{
    /// <summary>
    /// 接口层：审核
    /// </summary>
    public interface IAudit
    {
        /// <summary>
        /// 待审核列表（列：table_name, emp_id, proj_id, proj_name, company_id, type_id, add_date）
        /// </summary>
        DataTable GetToAuditList(string customerToken);
    }
}
