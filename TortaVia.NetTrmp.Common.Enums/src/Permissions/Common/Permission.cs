namespace TortaVia.NetTrmp.Common.Enums.Permissions.Common
{
    /// <summary>
    /// 公共模块权限
    /// </summary>
    public enum Permission
    {
        /// <summary>
        /// 角色管理
        /// </summary>
        PermissionRoleManage = 31,
        /// <summary>
        /// 权限分配
        /// </summary>
        PermissionAssign = 99,
        /// <summary>
        /// 用户管理范围
        /// </summary>
        PermissionUserRange = 39,
        /// <summary>
        ///  用户添加、用户导入
        /// </summary>
        UserAddAndImport = 33,
        /// <summary>
        /// 用户导出
        /// </summary>
        UserExport = 34,
        /// <summary>
        /// 用户修改
        /// </summary>
        UserModify = 35,
        /// <summary>
        /// 用户企业修改
        /// </summary>
        UserModifyCompany = 36,
        /// <summary>
        /// 用户删除、用户审核
        /// </summary>
        UserDeleteAndAudit = 38,
        /// <summary>
        /// 用户查询条件
        /// </summary>
        UserSearch = 40,
        /// <summary>
        /// 用户调动管理
        /// </summary>
        UserMoveManage = 37,
        /// <summary>
        /// 用户组管理
        /// </summary>
        UserGroupManage = 121,

        /// <summary>
        /// 用户类型管理权限
        /// </summary>
        UserJobLevel = 120,

        /// <summary>
        /// 企业管理
        /// </summary>
        CompanyManage = 30,
        /// <summary>
        /// 查看禁用企业
        /// </summary>
        CompanyDisabledVisible = 32,

        /// <summary>
        /// 用户标签
        /// </summary>
        TagManage=207,

        /// <summary>
        /// 通知公告制作
        /// </summary>
        InfoBulletinCreate = 48,
        /// <summary>
        /// 通知公告管理
        /// </summary>
        InfoBulletinManage = 49,
        /// <summary>
        /// 站内消息制作
        /// </summary>
        InfoNoticeCreate = 50,
        /// <summary>
        /// 站内消息管理
        /// </summary>
        InfoNoticeManage = 51,
		/// <summary>
        /// 通知公告审批
        /// </summary>
        InfoBulletinAudit = 118,
        /// <summary>
        /// 站内消息审批
        /// </summary>
        InfoNoticeAudit = 119,
        /// <summary>
        /// 图片新闻管理
        /// </summary>
        InfoPictureNewsManage = 97,
        /// <summary>
        /// 新闻滚动
        /// </summary>
        InfoNewsProgramManage = 57,

        /// <summary>
        /// 需求维度管理
        /// </summary>
        IntegralRequire=123,

        /// <summary>
        /// 系统参数配置
        /// </summary>
        SystemConfigManage = 56,
        /// <summary>
        /// 密码策略管理
        /// </summary>
        PasswordStrategyManage = 1000,
        /// <summary>
        /// 资源下载制作
        /// </summary>
        DownloadCreate = 53,
        /// <summary>
        /// 资源下载管理
        /// </summary>
        DownloadManage = 54,
        /// <summary>
        /// 资源下载分类维护
        /// </summary>
        DownloadCategoryManage = 52,
        /// <summary>
        /// 教师类别管理
        /// </summary>
        TeacherCategoryManage = 12,
        /// <summary>
        /// 教师信息管理
        /// </summary>
        TeacherManage = 13,
        /// <summary>
        /// 查看系统安全日志
        /// </summary>
        LogSecurityView = 41,
        /// <summary>
        /// 清空系统安全日志
        /// </summary>
        LogSecurityClear = 42,
        /// <summary>
        /// 查看登录日志
        /// </summary>
        LogLoginView = 43,
        /// <summary>
        /// 清空登录日志
        /// </summary>
        LogLoginClear = 44,
        /// <summary>
        /// 管理在线用户
        /// </summary>
        LogOnlineManage = 45,
        /// <summary>
        /// 手动推送
        /// </summary>
        ActivePush = 125,
        /// <summary>
        /// 手动设置奖励
        /// </summary>
        ActiveBonus = 124,

        /// <summary>
        /// 手动发放红包
        /// </summary>
        ActivePocket=130,
        /// <summary>
        /// 积分排行
        /// </summary>
        IntegralRank = 81,
        /// <summary>
        /// 周期积分
        /// </summary>
        PeriodIntegral = 82,
        /// <summary>
        /// 明细积分查询
        /// </summary>
        IntegralSearch =83,

        /// <summary>
        /// 课程闯关反馈
        /// </summary>
        CourseCoupleBack=129,
        /// <summary>
        /// 题目排错反馈
        /// </summary>
        TmCoupleBack=128,
        /// <summary>
        /// 系统意见反馈
        /// </summary>
        SystemCoupleBack=127
    }
}
