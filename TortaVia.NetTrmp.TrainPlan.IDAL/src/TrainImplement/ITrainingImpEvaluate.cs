/*
 * Declares the data-access operations for training class evaluation records: add, update and
 * delete return a bool, and a generic search fills a list of the evaluation model or a subtype.
 * Each method starts with a customer token.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using TrainingImpEvaluateModel = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainingImpEvaluate;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement
{
    /// <summary>
    /// 数据访问接口:TrainingImpEvaluate（培训班评估）
    /// </summary>
    public interface ITrainingImpEvaluate
    {
        bool Add(string customerToken, TrainingImpEvaluateModel model);
        bool Update(string customerToken, TrainingImpEvaluateModel model);
        bool Delete(string customerToken, Guid TrainEvaluateId);
        /// <summary>
        /// Evaluation rows are looked up here by TrainImpId and EvaluateId, as well as by the
        /// record's own key.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? TrainEvaluateId, Guid? TrainImpId, Guid? EvaluateId, string Remark, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TrainingImpEvaluateModel, new();
    }
}
