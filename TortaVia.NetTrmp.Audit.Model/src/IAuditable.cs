using System;

namespace TortaVia.NetTrmp.Audit.Model
{
    /// <summary>
    /// 参与审核流程的业务：取审核对象，审核完成回调
    /// </summary>
    public interface IAuditable
    {
        /// <summary>
        /// 取审核项目对应的业务数据
        /// </summary>
        IAuditBase GetAuditModel(Guid proj_id, string projCompany);
        /// <summary>
        /// 审核完成回调
        /// </summary>
        void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany);
    }
}
