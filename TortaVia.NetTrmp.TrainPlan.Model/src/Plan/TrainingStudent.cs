using System;

namespace TortaVia.NetTrmp.TrainPlan.Model.Plan
{
    /// <summary>
    /// One trainee attached to a plan; Year and Months are plain ints, so 0 means not set.
    /// </summary>
    public class TrainingStudent
    {
        /// <summary>
        /// ID, 主键
        /// </summary>
        public Guid StudentId { get; set; }
        /// <summary>
        /// 计划ID
        /// </summary>
        public Guid PlanId { get; set; }
        /// <summary>
        /// 学员账号
        /// </summary>
        public string Username { get; set; }
        /// <summary>
        /// 学员姓名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 学员来源[培训学员来源KEY]
        /// </summary>
        public int Source { get; set; }
        /// <summary>
        /// 计划年份
        /// </summary>
        public int Year { get; set; }
        /// <summary>
        /// 计划月份
        /// </summary>
        public int Months { get; set; }
    }
}
