namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// 模块类型
    /// </summary>
     public enum ModuleType
    {
         /// <summary>
         /// 平台管理
         /// </summary>
         PlatManage = 10,
         /// <summary>
         /// 培训计划
         /// </summary>
         TrainPlanManage = 20
    }
}
