/*
 * Declares data access for training-out records: basic create, read, update and delete, inserts
 * that take a record with its attendees and certificates in one call, and reporting queries that
 * return DataTable results. Every method takes the customer token first. The reporting methods
 * from TrainingNumberData through ActuallyGoOut share one signature: a company id, an optional
 * begin and end time, and paging. Because those methods return DataTable rather than models,
 * callers read their columns by name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut
{
    /// <summary>
    /// 数据访问接口:TrainOut
    /// </summary>
    public interface ITrainOut
    {
        /// <summary>
        /// Exists and Delete both take a CompanyId along with TrainOutId, so a record is addressed
        /// by the pair, not by the Guid alone.
        /// </summary>
        bool Exists(string customerToken, Guid TrainOutId, string CompanyId);
        bool Add(string customerToken, Model.TrainOut.TrainOut model);
        bool Update(string customerToken, Model.TrainOut.TrainOut model);
        bool Delete(string customerToken, Guid TrainOutId, string CompanyId);
        /// <summary>
        /// No parameter here has a default value, so every caller must supply all filters, using
        /// null for any it does not need. BeginTime/EndTime are separate parameters from
        /// beginTimeInfo/endTimeInfo.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? TrainOutId, string CompanyId, string CompanyName, string ProjName, string ProjContent, DateTime? BeginTime, DateTime? EndTime, string TrainingLocation, decimal? CostBudgeting, string TravelType, int? AuditState, int? IsInnerOrOut, int? YearInfo, int? MonthInfo, int? IsNeedGetCertificate, int? PeopleLimitNum, string Remark, int? FiledStatus, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, int? isAnalysis, DateTime? beginTimeInfo, DateTime? endTimeInfo, string SrchText, Guid? ViewFormId, Guid? EditFormId, string ExtendData, string CompanyTypeCode, Guid? CurrencyId, PageInfo pageInfo) where T : Model.TrainOut.TrainOut, new();
        /// <summary>
        /// The training-time bounds here are strings, unlike the DateTime? bounds that Search
        /// takes.
        /// </summary>
        DataTable GetTrainOutSearch(string customerToken, string SrchText, string CompanyId, int? FiledStatus, int? IsInnerOrOut, string ApplicationStatus, string BeginTrainingTime, string EndTrainingTime, string IsApplication, string CreatorInfo, string Username, int? DelSign, int? TrainOutStatus, PageInfo pageInfo);
        /// <summary>
        /// Takes one record with its employee and certificate lists and returns a single bool for
        /// the whole set.
        /// </summary>
        bool InsertTrainOutData(string customerToken, Model.TrainOut.TrainOut trainoutModel, List<Model.TrainOut.TrainOutEmpInfo> empinfoList, List<Model.TrainOut.TrainOutCertificate> certificateList);
        /// <summary>
        /// Adds employees under an existing TrainOutId. The current user's name is passed
        /// explicitly rather than taken from the models.
        /// </summary>
        bool InsertEmpInfo(string customerToken, List<Model.TrainOut.TrainOutEmpInfo> empinfoList, Guid TrainOutId, string sCurUserName);
        DataTable GetActualCost(string customerToken, Guid TrainOutId, PageInfo pageInfo);
        DataTable GetValidTrainByDate(string customerToken, DateTime Begin, DateTime End);
        /// <summary>
        /// This and the next five queries share this parameter list, so one filter set can feed all
        /// six reports.
        /// </summary>
        DataTable TrainingNumberData(string customerToken, string companyId, DateTime? beginTime, DateTime? endTime, PageInfo pageInfo);
        DataTable InternalTrainers(string customerToken, string companyId, DateTime? beginTime, DateTime? endTime, PageInfo pageInfo);
        DataTable TrainingPersonnel(string customerToken, string companyId, DateTime? beginTime, DateTime? endTime, PageInfo pageInfo);
        DataTable InternalActualCost(string customerToken, string companyId, DateTime? beginTime, DateTime? endTime, PageInfo pageInfo);
        DataTable ActualGoingOutCost(string customerToken, string companyId, DateTime? beginTime, DateTime? endTime, PageInfo pageInfo);
        DataTable ActuallyGoOut(string customerToken, string companyId, DateTime? beginTime, DateTime? endTime, PageInfo pageInfo);
        /// <summary>
        /// Adds year, statistics type, teacher type and audit state filters to the company and time
        /// filters that the other reports take.
        /// </summary>
        DataTable GetSourceTeachers(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, PageInfo pageInfo);
        /// <summary>
        /// isInnerOrOut and both times are non-nullable here, so unlike the report queries every
        /// call must give a concrete range.
        /// </summary>
        DataTable GetOutUserList(string customerToken, string userName,string companyId, int isInnerOrOut, DateTime beginTime, DateTime endTime, PageInfo pageInfo);
        /// <summary>
        /// Takes a list of records, unlike InsertTrainOutData, which takes a single record with
        /// certificates.
        /// </summary>
        bool InsertTrainOut(string customerToken, List<Model.TrainOut.TrainOut> trainoutModel, List<Model.TrainOut.TrainOutEmpInfo> empinfoList);
    }
}
