using TortaVia.Office.Excel;
using System;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanYear
{
    /// <summary>
    /// 人员培训
    /// </summary>
    public class TrainImplementModel
    {
        /// <summary>
        /// 年度计划
        /// </summary>
        public string TrainingProgramName { get; set; }
        /// <summary>
        /// 所属计划
        /// </summary>
        public string ClassName { get; set; }
        /// <summary>
        /// 状态 //待培训/已完成
        /// </summary>
        public int AuditState { get; set; }
        /// <summary>
        /// 班主任
        /// </summary>
        public string ClassManagerName { get; set; }
        /// <summary>
        /// 候训开始时间
        /// </summary>
        public DateTime BeginTime { get; set; }
        /// <summary>
        /// 候训结束时间
        /// </summary>
        public DateTime EndTime { get; set; }
        /// <summary>
        /// 培训地点
        /// </summary>
        public string TrainingLocation { get; set; }

    }
}
