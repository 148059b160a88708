namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanYear
{
    /// <summary>
    /// Holds plan statistics for one named row. GL, CZ and JS are three plan groups, each with a
    /// plan count, a term count and a headcount. The Total_ fields hold the same three measures and
    /// are filled by the caller, not derived here.
    /// </summary>
    public class GetPlanningModel
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        ///  刚性计划数量
        /// </summary>
        public int GL_PlanCount { get; set; }
        /// <summary>
        /// 刚性计划次数
        /// </summary>
        public int GL_CountTerm { get; set; }
        /// <summary>
        /// 刚性计划人数
        /// </summary>
        public int GL_Number { get; set; }
        /// <summary>
        /// 公司计划数量
        /// </summary>
        public int CZ_PlanCount { get; set; }
        /// <summary>
        /// 公司计划次数
        /// </summary>
        public int CZ_CountTerm { get; set; }
        /// <summary>
        /// 公司计划人数
        /// </summary>
        public int CZ_Number { get; set; }

        /// <summary>
        /// 基层计划数量
        /// </summary>
        public int JS_PlanCount { get; set; }
        /// <summary>
        /// 基层计划次数
        /// </summary>
        public int JS_CountTerm { get; set; }
        /// <summary>
        /// 基层计划人数
        /// </summary>
        public int JS_Number { get; set; }
        /// <summary>
        /// 统计数量
        /// </summary>
        public int Total_PlanCount { get; set; }
        /// <summary>
        /// 统计次数
        /// </summary>
        public int Total_CountTerm { get; set; }
        /// <summary>
        /// 统计人数
        /// </summary>
        public int Total_Number { get; set; }
    }
}
