/*
 * Covers data access for exams attached to a training program: add, update, delete and an
 * existence check by TrainingExamId, plus a paged search. Every member takes customerToken first.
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
    /// 数据访问接口:TrainingExam
    /// </summary>
    public interface ITrainingExam
    {
        bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingExam model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingExam model);
        bool Delete(string customerToken, System.Guid TrainingExamId);
        bool Exists(string customerToken, Guid TrainingExamId);
        /// <summary>
        /// Search filters on the exam's own Guid ExamId and on ExamName, alongside the program
        /// link. BeginTime and EndTime are each a single nullable DateTime argument.
        /// </summary>
        List<T> Search<T>(string customerToken,Guid? TrainingExamId,Guid? TrainingProgramId,Guid? ExamId,string ExamName,string ExamType,DateTime? BeginTime,DateTime? EndTime,string Remark,string Creator,DateTime? AddTime,string UpdatePerson,DateTime? UpdateTime,int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingExam,new();
    }
}
