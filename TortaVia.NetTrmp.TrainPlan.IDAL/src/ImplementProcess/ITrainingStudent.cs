/*
 * Declares data access for students enrolled in a training program: add, update, delete and
 * existence check keyed by TrainingStudentId, a paged search, and StudentDelete as a second delete
 * path. Every member takes customerToken first.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess
{
    /// <summary>
    /// 数据访问接口:TrainingStudent（培训学员）
    /// </summary>
    public interface ITrainingStudent
    {
        bool Exists(string customerToken, Guid TrainingStudentId);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingStudent model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingStudent model);
        bool Delete(string customerToken, Guid TrainingStudentId);
        /// <summary>
        /// On top of per-column filters such as RealIDCard and Source, Search adds a free
        /// searchText filter just before PageInfo.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? TrainingStudentId, Guid? TrainingProgramId, string StudentId, string StudentName, string Company, string CompanyName, string RealIDCard, string Sex, string Job, string WorkType, int? Source, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, string searchText, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingStudent, new();
        /// <summary>
        /// StudentDelete takes nullable student and program ids plus Source. The signature
        /// therefore allows a delete by program and source without naming one student.
        /// </summary>
        bool StudentDelete(string customerToken, Guid? trainingStudentId, Guid? trainingProgramId, int? source);
    }
}
