/*
 * Defines data access for people taking part in monthly training: add, update, existence check and
 * delete keyed by ParticipantsId, with optional ProjId and Source, and a paged search. Every
 * member takes customerToken first.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining
{
    /// <summary>
    /// 数据访问接口:TrainingParticipants（月月练兵参培人员）
    /// </summary>
    public interface ITrainingParticipants
    {
        /// <summary>
        /// Exists and Delete take the required ParticipantsId plus nullable ProjId and Source, in
        /// that order. Search accepts the same ProjId and Source pair.
        /// </summary>
        bool Exists(string customerToken, Guid ParticipantsId, Guid? ProjId, int? Source);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants model);
        bool Delete(string customerToken, Guid ParticipantsId, Guid? ProjId, int? Source);
        List<T> Search<T>(string customerToken, Guid? ParticipantsId, string StudentId, string StudentName, string Company, string CompanyName, DateTime? TrainingTime, decimal? Score, Guid? ProjId, int? Source, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants, new();
    }
}
