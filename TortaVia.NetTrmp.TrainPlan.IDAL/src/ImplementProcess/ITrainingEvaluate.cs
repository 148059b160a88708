/*
 * Provides data access for the evaluation entries of a training program, keyed by
 * TrainingEvaluateId. It offers add, update, delete, an existence check and a paged search, and
 * each member receives customerToken first.
 */
using System;
using System.Data;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using TortaVia.NetTrmp.Common.Model;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess
{
    /// <summary>
    /// 数据访问接口:TrainingEvaluate
    /// </summary>
    public interface ITrainingEvaluate
    {
        bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingEvaluate model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingEvaluate model);
        bool Delete(string customerToken, System.Guid TrainingEvaluateId);
        bool Exists(string customerToken, Guid TrainingEvaluateId);
        /// <summary>
        /// EvaluateId is a string filter, while TrainingEvaluateId and TrainingProgramId are
        /// nullable Guids. T must derive from the TrainingEvaluate model and have a parameterless
        /// constructor.
        /// </summary>
        List<T> Search<T>(string customerToken,Guid? TrainingEvaluateId,Guid? TrainingProgramId,string EvaluateId,string Remark,string Creator,DateTime? AddTime,string UpdatePerson,DateTime? UpdateTime,int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingEvaluate,new();
    }
}
