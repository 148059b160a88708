namespace TortaVia.NetTrmp.Common.Enums.Permissions.NetPointTest
{
    public enum Permission
    {
        /// <summary>
        /// 闯关管理
        /// </summary>
        PointTestManage = 120001,
        /// <summary>
        /// 岗位系统闯关
        /// </summary>
        PositionResourcePointTest = 120002
    }
}
