namespace TortaVia.NetTrmp.Common.Enums.Permissions.PositionResource
{
    /// <summary>
    /// 岗位资源管理
    /// </summary>
    public enum Permission
    {

        /// <summary>
        /// 备件管理
        /// </summary>
        EquipmentManage = 205,

        /// <summary>
        /// 岗位设置
        /// </summary>
        PositionInfoManage = 200,
        /// <summary>
        /// 岗位人员分配
        /// </summary>
        PositionUserManage = 201,
        /// <summary>
        /// 岗位结构
        /// </summary>
        PositionKnowledgeStructure = 202,
        /// <summary>
        /// 知识通用模板
        /// </summary>
        PositionKnowledgeCommonTemplate = 203,

        /// <summary>
        /// 知识专用模板
        /// </summary>
        PositionKnowledgeSpecialTemplate = 206,
        /// <summary>
        ///  知识系统内容
        /// </summary>
        PositionKnowledgeSystem = 204,
        /// <summary>
        /// App端设备选择权限
        /// </summary>
        AppSelectDevice= 207,

        /// <summary>
        /// 知识通用平台模板
        /// </summary>
        PositionKnowledgePlatformCommonTemplate = 208,

        /// <summary>
        ///知识系统平台授权
        /// </summary>
        PositionKnowledgePlatformAuthorization = 209
    }
}
