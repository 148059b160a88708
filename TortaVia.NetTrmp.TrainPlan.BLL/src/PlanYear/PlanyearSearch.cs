/*
 * Defines two result-row shapes holding only auto-properties, with no logic: a per-plan row that
 * also carries the CustomerFormBase members, and a per-company row that adds planCount and
 * cancelPlanPercent but has no plan name or person names.
 */
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.BLL
{
    /// <summary>
    /// 年度计划查询统计的结果行（ExportPlanYear / ExportPlanYearCompany 导出的数据）
    /// </summary>
    public class PlanyearSearch
    {
        /// <summary>
        /// 单个年度计划的统计行；计划表单字段按 XML 节点名取值
        /// </summary>
        public class planYearTable : CustomerFormBase
        {
            public string planYearName { get; set; }
            public string companyName { get; set; }
            public string PlanChargerName { get; set; }
            public string ClassManagerName { get; set; }
            public int countTerm { get; set; }
            public int completePlanStages { get; set; }
            /// <summary>
            /// Stored as a string, not a number, so its format is set by whatever code fills it,
            /// and sorting or summing it needs parsing first.
            /// </summary>
            public string completePlanPercent { get; set; }
            public int maxCountTraine { get; set; }
            public int trainUserCount { get; set; }
            /// <summary>
            /// These three are decimal while the counts above are int, so fractional values are
            /// kept.
            /// </summary>
            public decimal countClassHour { get; set; }
            public decimal trainClassCount { get; set; }
            public decimal budgetCost { get; set; }
        }

        /// <summary>
        /// 按单位汇总的统计行
        /// </summary>
        public class planYearTableGroup
        {
            public string companyName { get; set; }
            public int planCount { get; set; }
            public int countTerm { get; set; }
            public int completePlanStages { get; set; }
            public string completePlanPercent { get; set; }
            /// <summary>
            /// Like completePlanPercent, this is text, not a number.
            /// </summary>
            public string cancelPlanPercent { get; set; }
            public int maxCountTraine { get; set; }
            public int trainUserCount { get; set; }
            public decimal countClassHour { get; set; }
            public decimal trainClassCount { get; set; }
            public decimal budgetCost { get; set; }
        }
    }
}
