namespace TortaVia.NetTrmp.Common.Enums.Permissions
{
    /// <summary>
    /// 模拟机App权限
    /// </summary>
    public enum SimAppPermisson
    {
        /// <summary>
        /// 管理App设备
        /// </summary>
        ManageAppEquip=150001
    }
}
