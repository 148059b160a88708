/*
 * Message carrying the totals of one satisfaction survey, one SumData entry for each satisfaction
 * type and teacher, sent when the statistics have been calculated.
 */
using System;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.Evaluation.Model.Satisfaction
{
    /// <summary>
    /// 消息：一次满意度调查的统计结果已算出
    /// </summary>
    public class CalculateResultOkMessage
    {
        /// <summary>
        /// Computed once per type from the full type name, so renaming or moving the class changes
        /// the identifier that publishers and consumers use.
        /// </summary>
        public static string MessageTypeId { get; } = typeof(CalculateResultOkMessage).FullName;

        /// <summary>发起调查的机构ID</summary>
        public string CompnyId { get; set; }
        /// <summary>项目ID（培训实施ID）</summary>
        public string ProjID { get; set; }
        /// <summary>项目ID2（培训的期次ID）</summary>
        public string Proj2ID { get; set; }
        /// <summary>满意度表ID</summary>
        public Guid? SatifyTableID { get; set; }
        /// <summary>统计数据</summary>
        public List<SumData> SumData { get; set; }
    }
}
