using System;

namespace TortaVia.NetTrmp.Audit.IDAL
{
    /// <summary>
    /// 旧版审核接口：审核完成回调，取审核对象（新业务用 Audit.Model.IAuditable）
    /// </summary>
    public interface Auditable
    {
        /// <summary>
        /// 审核完成回调
        /// </summary>
        void OnAuditCompleted(Guid proj_id, Guid type_id);
        /// <summary>
        /// 取审核项目对应的业务数据
        /// </summary>
        TortaVia.NetTrmp.Audit.Model.AuditBase_Old GetAuditModel(Guid proj_id);
    }
}
