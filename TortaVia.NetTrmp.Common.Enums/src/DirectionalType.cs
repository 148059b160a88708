namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// 定向类型
    /// </summary>
    public enum DirectionalType
    {
        /// <summary>
        /// 无效类型
        /// </summary>
        InValid = -1,
        /// <summary>
        /// 按企业进行定向
        /// </summary>
        Company = 0,
        /// <summary>
        /// 按人员进行定向
        /// </summary>
        People = 1,
        /// <summary>
        /// 公用课程
        /// </summary>
        Public = 2,
        /// <summary>
        /// 私有,由创建课程的人自已选
        /// </summary>
        Privary = 3,
        /// <summary>
        /// 按IP定向
        /// </summary>
        IP = 4,
        /// <summary>
        /// 按企业（当前所属企业）
        /// </summary>
        CompanyCurrentUser = 5,

        /// <summary>
        /// 角色组进行定向
        /// </summary>
        RoleGroup = 6,

        /// <summary>
        /// 模拟机类型
        /// </summary>
        MSType = 7,

        /// <summary>
        /// 岗位
        /// </summary>
        Position = 8,

        /// <summary>
        /// 用户类型
        /// </summary>
        JobLevel = 9,

        /// <summary>
        /// 用户标签
        /// </summary>
        Tag = 10
    }
}
