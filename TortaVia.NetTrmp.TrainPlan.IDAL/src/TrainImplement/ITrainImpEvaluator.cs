/*
 * Data-access contract for TrainImpEvaluator rows, aliased as TrainImpEvaluatorModel. Exists and
 * Delete take the evaluator id together with an optional TrainImpId, while DeleteAll takes only an
 * impId.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.CustomerForm.Model;
using System.Linq;
using TrainImpEvaluatorModel = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpEvaluator;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement
{
    /// <summary>
    /// 数据访问接口:TrainImpEvaluator
    /// </summary>
    public interface ITrainImpEvaluator
    {
        bool Exists(string customerToken, Guid TrainEvaluatorId, Guid? TrainImpId);
        bool Add(string customerToken, TrainImpEvaluatorModel model);
        bool Update(string customerToken, TrainImpEvaluatorModel model);
        bool Delete(string customerToken, Guid TrainEvaluatorId, Guid? TrainImpId);
        /// <summary>
        /// Adds RealIDCard, Sex, Job and WorkType to the StudentId, StudentName, CompanyId,
        /// CompanyName and Source filters it shares with ITrainImpStudent.Search.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? TrainEvaluatorId, Guid? TrainImpId, string StudentId, string StudentName, string CompanyId, string CompanyName, string RealIDCard, string Sex, string Job, string WorkType, int? Source, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TrainImpEvaluatorModel, new();
        bool DeleteAll(string customerToken, Guid impId);
    }
}
