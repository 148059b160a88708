using System;

namespace TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.Overview
{
    /// <summary>
    /// Filter values for the overview search. Only planState and checkState have non-zero defaults;
    /// every other member is null or 0 until set.
    /// </summary>
    public class Query
    {
        public string Moudle { get; set; }
        /// <summary>
        /// Nullable so that an absent level can be told apart from a set one.
        /// </summary>
        public Guid? projectLevel { get; set; }
        public int year { get; set; }
        /// <summary>
        /// 计划开始时间
        /// </summary>
        public string planTime { get; set; }
        /// <summary>
        /// 1集团级2部门级3班组级
        /// </summary>
        public int planType { get; set; }
        /// <summary>
        /// 认证培训和非认证培训
        /// </summary>
        public string planFormType { get; set; }
        /// <summary>
        /// 指定、社会化
        /// </summary>
        public string planworkType { get; set; }
        /// <summary>
        /// 上岗取证、复训取证、专项取证、技能等级取证
        /// </summary>
        public string trainMethods { get; set; }
        /// <summary>
        /// 在线与面授
        /// </summary>
        public string teachingform { get; set; }
        /// <summary>
        /// 计划进度
        /// </summary>
        public int planState { get; set; }=10;
        /// <summary>
        /// 作业状态
        /// </summary>
        public int checkState { get; set; } = 10;
        public string lastAuditTime { get; set; }
        /// <summary>
        /// Array of time strings; null when not supplied.
        /// </summary>
        public string[] actualTime { get; set; }
        public string ProgramState { get; set; }
    }
}
