using System;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.Model.Common
{
    /// <summary>
    /// 历史流程模型
    /// </summary>
    public class WorkFlowModel
    {
        /// <summary>
        /// 当前轮信息
        /// </summary>
        public string RoundDataInfo { get; set; }
        /// <summary>
        /// 当前轮值
        /// </summary>
        public string RoundDataValue { get; set; }
        /// <summary>
        /// 总审批信息
        /// </summary>
        public string TotalInfo { get; set; }
        /// <summary>
        /// 当前审批状态
        /// </summary>
        public string CurShowStatus { get; set; }
        /// <summary>
        /// 审批状态
        /// </summary>
        public int AuditState { get; set; }
        /// <summary>
        /// 当前显示信息
        /// </summary>
        public string ShowInfo { get; set; }
        /// <summary>
        /// 显示当前那条线
        /// </summary>
        public Guid ProjID { get; set; }
        /// <summary>
        /// 当前月份信息
        /// </summary>
        public string monthinfo { get; set; }
        /// <summary>
        /// 数组类型对象
        /// </summary>
        public List<ObjectModel> ShowObject { get; set; }
    }
    /// <summary>
    /// One entry of WorkFlowModel.ShowObject. Unlike the entities above, it has no DataRow
    /// conversion, so it is filled directly by whatever builds WorkFlowModel.
    /// </summary>
    public class ObjectModel
    {
        /// <summary>
        /// 计划ID
        /// </summary>
        public Guid levelPlanId { get; set; }
        /// <summary>
        /// 计划名称
        /// </summary>
        public string levelPlanName { get; set; }
        /// <summary>
        /// 下达数
        /// </summary>
        public int totalNum { get; set; }
        /// <summary>
        /// 月份
        /// </summary>
        public int monthinfo { get; set; }
        /// <summary>
        /// 年份
        /// </summary>
        public int year { get; set; }
        //发布状态（0未地布 1已发布）
        public int pulishState { get; set; }
        //发布剩余
        public int publishLeft { get; set; }
    }
}
