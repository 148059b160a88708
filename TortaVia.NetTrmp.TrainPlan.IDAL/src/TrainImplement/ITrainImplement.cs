/*
 * Data-access contract for TrainImplement records. Besides CRUD and searches, AddTran takes an
 * implementation together with its course, exam, student, cost, evaluate and exam-score lists.
 * DeleteTran takes an impId, DeleteTrainImplement takes a PlanDetailId, and two sum methods total
 * class hours over a set of plan detail ids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;
using TrainImplementModel = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImplement;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement
{
    /// <summary>
    /// 数据访问接口:TrainImplement（培训实施）
    /// </summary>
    public interface ITrainImplement
    {
        bool Add(string customerToken, TrainImplementModel model);
        bool Update(string customerToken, TrainImplementModel model);
        bool Delete(string customerToken, Guid ImpId);
        /// <summary>
        /// CompanyID, SatifyTableTime, TrainingClassId and TrainingClassName sit alongside the
        /// plan, cost and audit filters. The same set reappears in GetStudentImplement.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ImpId, Guid? TrainProgramId, Guid? PlanDetailId, decimal? Cost, decimal? CountClassHour, decimal? ScorePercentage, int? AssessSwitch, Guid? EvaluationId, int? IsEvaluation, int? AuditState, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, string CompanyID, DateTime? SatifyTableTime, Guid? TrainingClassId, string TrainingClassName, PageInfo pageInfo) where T : TrainImplementModel, new();
        /// <summary>获取当年全部的培训实施</summary>
        List<TrainImplementModel> Search(string customerToken, int YearInfo);
        /// <summary>
        /// moudleCode is a string here, whereas ISummaryNode takes module codes as int.
        /// levelPlanId, yearInfo and planTypes are nullable.
        /// </summary>
        DataTable GetList(string customerToken, string applyId, string searchText, string moudleCode, Guid? levelPlanId, int? yearInfo, int? planTypes);
        /// <summary>
        /// Takes the same parameters as GetList plus a List&lt;Guid&gt; named TrainingNoticeData.
        /// </summary>
        DataTable LANVIVOGetTrainingNoticeList(string customerToken, string applyId, string searchText, string moudleCode, Guid? levelPlanId, int? yearInfo, int? planTypes, List<Guid> TrainingNoticeData);
        /// <summary>在一个事务中写入培训实施及其附属信息</summary>
        bool AddTran(string customerToken, TrainImplementModel implementInfo, List<TrainImpCourse> courseList, List<TrainImpExam> examList, List<TrainImpStudent> studentList, List<TrainingImpCost> costList, List<TrainingImpEvaluate> evaluateList, List<TrainImpExamScore> impExamScore);
        /// <summary>
        /// isTrainingClass is a required bool, so every caller must choose a value when deleting by
        /// impId.
        /// </summary>
        bool DeleteTran(string customerToken, Guid impId, bool isTrainingClass);
        bool DeleteTrainImplement(string customerToken, Guid PlanDetailId);
        /// <summary>
        /// GetSumClassHour and GetSumProgramClassHour both take a Guid array of plan detail ids and
        /// return a single decimal.
        /// </summary>
        decimal GetSumClassHour(string customerToken, Guid[] PlanDetailId);
        decimal GetSumProgramClassHour(string customerToken, Guid[] PlanDetailId);
        /// <summary>
        /// Takes the Search filter set plus ApplyId, PlanTime and YearInfo, has no PageInfo, and
        /// returns a DataTable instead of typed models.
        /// </summary>
        DataTable GetStudentImplement(string customerToken, Guid? ImpId, Guid? TrainProgramId, string ApplyId, Guid? PlanDetailId, decimal? Cost, decimal? CountClassHour, decimal? ScorePercentage, int? AssessSwitch, Guid? EvaluationId, int? IsEvaluation, int? AuditState, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, string CompanyId, DateTime? SatifyTableTime, Guid? TrainingClassId, string TrainingClassName, string PlanTime, int? YearInfo);
    }
}
