namespace TortaVia.NetTrmp.TrainPlan.Model.Plan
{
    /// <summary>
    /// Per-project plan counts split by state; the class itself does not enforce that Planned plus
    /// Unplanned equals PlanCount.
    /// </summary>
    public class ProgramStatistics
    {
        /// <summary>
        /// 培训项目名称  
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 单位名称
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// 单位类型
        /// </summary>
        public string CompanyTypeCode { get; set; }

        /// <summary>
        /// 项目级别
        /// </summary>
        public string Projectlevel { get; set; }

        /// <summary>
        /// 计划数
        /// </summary>
        public int PlanCount { get; set; }
        /// <summary>
        /// 已计划
        /// </summary>
        public int Planned { get; set; }
        /// <summary>
        /// 未计划
        /// </summary>
        public int Unplanned { get; set; }
        /// <summary>
        /// 计划转年
        /// </summary>
        public int Transfer { get; set; }
        /// <summary>
        /// 待处理
        /// </summary>
        public int TreatAudit { get; set; }
        /// <summary>
        /// 计划退回
        /// </summary>
        public int Returned { get; set; }
        /// <summary>
        /// 已调整
        /// </summary>
        public int Changed { get; set; }
        /// <summary>
        /// 已撤销
        /// </summary>
        public int Canceled { get; set; }



        /// <summary>
        /// 重点项目数
        /// </summary>
        public int KeyProjects { get; set; }
        /// <summary>
        /// 非重点项目数
        /// </summary>
        public int NonKeyProjects { get; set; }
    }
}
