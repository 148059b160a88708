/*
 * Manages data access for preparation records of a training program: an existence check, add,
 * update, delete and a paged search. Each member takes customerToken first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess
{
    /// <summary>
    /// 数据访问接口:TrainingPreparedBy
    /// </summary>
    public interface ITrainingPreparedBy
    {
        bool Exists(string customerToken,Guid PreparedById, Guid? TrainingProgramId);
        bool Add(string customerToken,Model.ImplementProcess.TrainingPreparedBy model);
        bool Update(string customerToken,Model.ImplementProcess.TrainingPreparedBy model);
        bool Delete(string customerToken,Guid PreparedById, Guid? TrainingProgramId);
        /// <summary>
        /// IsComplete is typed as int?, not bool. ViewFormId, EditFormId and ExtendData appear as
        /// filters alongside the creator and update columns.
        /// </summary>
        List<T> Search<T>(string customerToken,Guid? PreparedById, Guid? TrainingProgramId, int? IsComplete, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, PageInfo pageInfo) where T :Model.ImplementProcess.TrainingPreparedBy,new();
    }
}
