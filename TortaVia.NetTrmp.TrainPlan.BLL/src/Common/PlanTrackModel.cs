using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.TrainPlan.Model.PlanMonth;
using System;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Common
{
    /// <summary>
    /// One step in a plan's progress tree. SubTracks may hold child steps of the same type, so a
    /// track can nest to any depth and null means no children.
    /// </summary>
    public class PlanTrackModel
    {
        /// <summary>
        /// 序号
        /// </summary>
        /// <value>The order number.</value>
        public Int32 OrderNumber { get; set; }

        /// <summary>
        /// 步骤名称
        /// </summary>
        /// <value>The name of the step.</value>
        public string StepName { get; set; }
        /// <summary>
        /// 是否完成
        /// </summary>
        /// <value><c>true</c> if this instance is finish; otherwise, <c>false</c>.</value>
        public bool IsFinish { get; set; }
        /// <summary>
        /// 是否审核打开
        /// </summary>
        public Boolean IsOpen { get; set; } = false;

        /// <summary>
        /// 是否打回
        /// </summary>
        public Boolean IsVeto { get; set; } = false;

        /// <summary>
        /// 完成时间
        /// </summary>
        /// <value>The finish time.</value>
        public DateTime? FinishTime { get; set; }

        /// <summary>
        /// 完成人
        /// </summary>
        /// <value>The people.</value>
        public object People { get; set; }

        /// <summary>
        /// 子集关联的数据
        /// </summary>
        /// <value>The sub tracks.</value>
        public List<PlanTrackModel> SubTracks { get; set; }

        /// <value>The proj id.</value>
        public Guid? ProjId { set; get; }

        /// <summary>
        /// 月计划详情
        /// </summary>
        public List<Detail> planMonthDetails { set; get; }

        /// <summary>
        /// 审核记录
        /// </summary>
        public string Description { get; set; }
    }
}
