using System;

namespace TortaVia.NetTrmp.Evaluation.Model.Satisfaction
{
    /// <summary>
    /// 满意度统计的一项：某满意度类型、某教师的总分与答卷人数
    /// </summary>
    public class SumData
    {
        /// <summary>满意度类型ID</summary>
        public Guid SatifyTypeID { get; set; }
        /// <summary>教师</summary>
        public string TeacherId { get; set; }
        /// <summary>总分</summary>
        public decimal SumScore { get; set; }
        /// <summary>答卷人数</summary>
        public int UserCount { get; set; }
    }
}
