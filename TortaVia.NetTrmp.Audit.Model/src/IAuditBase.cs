namespace TortaVia.NetTrmp.Audit.Model
{
    /// <summary>
    /// 可审核的业务数据：审核流程打开的查看页面及其数据
    /// </summary>
    public interface IAuditBase
    {
        /// <summary>
        /// 查看页面（.vue 路径）
        /// </summary>
        string View { get; }
        /// <summary>
        /// 传给查看页面的数据
        /// </summary>
        object VueViewData { get; }
        /// <summary>
        /// 预警链接
        /// </summary>
        string WarningUrl { get; }
    }
}
