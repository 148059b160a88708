namespace TortaVia.NetTrmp.Common.Model.Permission
{
    /// <summary>
    /// 权限项（表 tdcom_Permission）：ClassOrder 为模块内排序，Class 为 "模块_名称"
    /// </summary>
    public class PermissionInfo
    {
        /// <summary>权限ID</summary>
        public int PermissionID { get; set; }
        /// <summary>所属系统</summary>
        public int SystemId { get; set; }
        /// <summary>分类（"模块_名称"）</summary>
        public string Class { get; set; }
        /// <summary>分类排序</summary>
        public int ClassOrder { get; set; }
        /// <summary>说明</summary>
        public string Description { get; set; }
    }
}
