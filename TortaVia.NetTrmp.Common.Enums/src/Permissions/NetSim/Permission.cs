using System;

namespace TortaVia.NetTrmp.Common.Enums.Permissions.NetSim
{
    /// <summary>
    /// 网络仿真权限
    /// 范围 10000 ～ 19999
    /// </summary>
    public enum Permission
    {
        /// <summary>
        /// 公用模拟机管理
        /// </summary>
        publicSimManage = 10006,

        /// <summary>
        /// 开始演练总是允许
        /// </summary>
        StartTeacherAllowed = 21,

        /// <summary>
        /// 禁止学员使用
        /// </summary>
        [Obsolete("不再控制这个部分内容！", true)]
        StartStudentForbidden = 22,

        /// <summary>
        /// 模拟机管理
        /// </summary>
        EquipManage = 23,

        /// <summary>
        /// 模拟机权限分配
        /// </summary>
        EquipPermissionAssign = 24,

        /// <summary>
        /// 学员作业状态
        /// </summary>
        ExtendWorkInfoManagement = 10005,

        /// <summary>
        /// 仿真考试管理
        /// </summary>
        SimExamManage = 98,

        /// <summary>
        /// 仿真考试文档管理
        /// </summary>
        SimExamFileManage = 10001,

        /// <summary>
        /// 系统监控词典
        /// </summary>
        Monitoring = 106,

        /// <summary>
        /// 模拟机查询统计
        /// </summary>
        SearchStatistics = 29,


        /// <summary>
        /// 岗位系统模拟机
        /// </summary>
        PositionResourceSystemEquip = 10003,
        /// <summary>
        /// 岗位公共库模拟机
        /// </summary>
        PositionResourceCommonLibEquip = 10004
    }
}
