/*
 * Supplies data access for records of how a monthly training was carried out. It declares add,
 * update, existence check and delete keyed by ImplementationId, with optional MonthlyTrainingId,
 * year and month, and a paged search. Every member takes customerToken first.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining
{
    /// <summary>
    /// 数据访问接口:TrainingImplementation（月月练兵实施情况）
    /// </summary>
    public interface ITrainingImplementation
    {
        /// <summary>
        /// Exists and Delete take the same four key and scope arguments in the same order.
        /// </summary>
        bool Exists(string customerToken, Guid ImplementationId, Guid? MonthlyTrainingId, int? YearInfo, int? MonthInfo);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingImplementation model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingImplementation model);
        bool Delete(string customerToken, Guid ImplementationId, Guid? MonthlyTrainingId, int? YearInfo, int? MonthInfo);
        /// <summary>
        /// Search adds ParticipantsNum, AuditState and the form ids to the time, tracking and
        /// evaluation text filters.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ImplementationId, Guid? MonthlyTrainingId, DateTime? BeginTime, DateTime? EndTime, string TrackingSituation, string ImplementationEvaluation, int? YearInfo, int? MonthInfo, int? ParticipantsNum, int? AuditState, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingImplementation, new();
    }
}
