/*
 * Carries a class-hour or fee change for one project and year. SumCost adds the third tuple
 * element of every CourseData entry to BookCost and RestsCost. For example, entries (1, 10, 500)
 * and (2, 8, 400) with BookCost 100 and RestsCost 50 give 1050. A null CourseData makes SumCost
 * throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Message
{
    public class ClassHourOrCostChange
    {
        public string CustomerToken { get; set; }

        public int Year { get; set; }

        public System.Guid ProjId { get; set; }

        public int? ChangePeriod { get; set; }

        /// <summary>
        /// 列表第1个元素为届别，第2个元素为课程上限，第三个元素为课时费
        /// </summary>
        public List<(int PeriodNum, decimal hours, decimal tIBudget)> CourseData { get; set; }

        /// <summary>
        /// 费用
        /// </summary>
        public decimal BookCost { get; set; }

        /// <summary>
        /// 费用
        /// </summary>
        public decimal RestsCost { get; set; }

        /// <summary>
        /// 总费用
        /// </summary>
        public decimal SumCost => this.CourseData.Sum(a => a.Item3) + this.BookCost + this.RestsCost;

        /// <summary>
        /// Computed once at type initialization from the namespace-qualified type name.
        /// </summary>
        public static string MessageTypeId { get; } = typeof(ClassHourOrCostChange).FullName;
    }
}
