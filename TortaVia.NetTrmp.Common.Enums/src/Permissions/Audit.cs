namespace TortaVia.NetTrmp.Common.Enums.Permissions
{
    public enum Audit
    {
        /// <summary>
        /// 审核类型管理
        /// </summary>
        AuditTypeManage = 60001,
        /// <summary>
        /// 审核操作管理
        /// </summary>
        AuditActionManage = 60002,
        /// <summary>
        /// 审核角色管理
        /// </summary>
        AuditRoleManage = 60003,

        /// <summary>
        /// 审核流程管理
        /// </summary>
        AuditFlowManage = 60004,

        /// <summary>
        /// 类型流程(本审核模块数据将不再通过审核人员查询)
        /// </summary>
        AuditTypeFlowConfig = 60550101
    }
}
