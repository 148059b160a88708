/*
 * Declares data access for training notices. It offers an existence check, add, update and delete,
 * a paged search over the notice columns, and GetTable, which returns a DataTable instead of typed
 * models. The TrainingNoticeModel alias names the model type used by Add, Update and the Search
 * constraint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using TrainingNoticeModel = TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNotice;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess
{
    /// <summary>
    /// 数据访问接口:TrainingNotice
    /// </summary>
    public interface ITrainingNotice
    {
        /// <summary>
        /// Exists, like Delete, takes a required notice Guid together with a nullable
        /// TrainingProgramId, so callers may pass null for the program.
        /// </summary>
        bool Exists(string customerToken, Guid TrainingNoticeId, Guid? TrainingProgramId);
        bool Add(string customerToken,TrainingNoticeModel model);
        bool Update(string customerToken,TrainingNoticeModel model);
        bool Delete(string customerToken,Guid TrainingNoticeId, Guid? TrainingProgramId);
        List<T> Search<T>(string customerToken, Guid? TrainingNoticeId, Guid? TrainingProgramId, string Company, int? AuditState, string TrainingPurpose, string TrainingContent, string TrainingObjectHead, string TrainingObjectTail, string TrainingTeachers, string TrainingTime, string TrainingLocation, string RegistrationInstructions, string ApplicationDepartment, DateTime? NoticeTime, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData,PageInfo pageInfo) where T: TrainingNoticeModel,new ();
        DataTable GetTable(string customerToken,Guid? TrainingNoticeId);
    }
}
