/*
 * Declares the data-access contract for plan stage records, which
 * IApplicationInfo.AddTrinAppernticeInfo also receives as an array.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Apprentice
{
    /// <summary>
    /// 数据访问接口:PlanInfo（导师带徒培养计划阶段）
    /// </summary>
    public interface IPlanInfo
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.PlanInfo model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.PlanInfo model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// Search covers the stage Number, its time window, examining score, IFQualified and both
        /// appraisal scores. MasterID here is a string, while the other IDs are Guids.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ID, Guid? ApplicationID, int? Number, DateTime? TimeStart, DateTime? TimeEnd, string Content, string Standard, string Examining, decimal? ExaminingScore, int? IFQualified, string MasterAppraise, decimal? MasterAppraiseScore, string AppernticeAppraise, decimal? AppernticeAppraiseScore, string MasterID, string Remark, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Apprentice.PlanInfo, new();
    }
}
