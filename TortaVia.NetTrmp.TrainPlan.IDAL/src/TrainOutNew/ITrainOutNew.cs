/*
 * Declares data access for training-out applications. Besides add, update, delete and a typed
 * search, it has two DataTable queries: one fetches applications by a set of ids, the other groups
 * counts by outing type within an optional date range and user type. Every method starts with the
 * customer token.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainOutNew
{
    /// <summary>
    /// 数据访问接口:TrainOutNew（培训外出申请）
    /// </summary>
    public interface ITrainOutNew
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutNew model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutNew model);
        bool Delete(string customerToken, Guid TrainOutId);
        /// <summary>
        /// Both AuditState and PAuditState are separate filters. TrainSummary is a Guid?, so it
        /// filters by an id rather than by text.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? TrainOutId, string Username, string Name, string Sex, string PositionRank, string JobTitle, string CompanyId, string ProjCompany, string ProjName, DateTime? BeginTime, DateTime? EndTime, decimal? CostBudgeting, int? OutTrainType, Guid? ProgrammeId, string UserType, int? TravelBusin, int? AuditState, int? PAuditState, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? TrainSummary, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutNew, new();
        /// <summary>取指定外出申请（未删除）</summary>
        DataTable GetTrainOutList(string customerToken, IEnumerable<Guid> ProjIds);
        /// <summary>按外出类型统计外出批次数</summary>
        DataTable GetStatisticsList(string customerToken, DateTime? BeginTime, DateTime? EndTime, string UserType);
    }
}
