/*
 * Data-access contract for TrainImpExam rows, keyed by TrainExamId and linked to an implementation
 * by TrainImpId and to an exam by ExamId.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.CustomerForm.Model;
using System.Linq;
using TrainImpExamModel = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExam;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement
{
    /// <summary>
    /// 数据访问接口:TrainImpExam
    /// </summary>
    public interface ITrainImpExam
    {
        bool Add(string customerToken,TrainImpExamModel model);
        bool Update(string customerToken,TrainImpExamModel model);
        bool Delete(string customerToken,Guid TrainExamId);
        /// <summary>
        /// ExamType is a string filter, and BeginTime and EndTime are DateTime? filters.
        /// ITrainImpExamScore rows carry a TrainExamId that matches this key.
        /// </summary>
        List<T> Search<T>(string customerToken,Guid? TrainExamId,Guid? TrainImpId,Guid? ExamId,string ExamName,string ExamType,DateTime? BeginTime,DateTime? EndTime,string Remark,string Creator,DateTime? AddTime,string UpdatePerson,DateTime? UpdateTime,int? DelSign, PageInfo pageInfo) where T : TrainImpExamModel, new();
    }
}
