/*
 * Handles data access for the detail rows of a monthly training: an existence check, add, update,
 * delete and a long paged search. The TrainingDetailsModel alias names the model used by Add,
 * Update and the Search constraint. Every member takes customerToken first.
 */
using TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TrainingDetailsModel = TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingDetails;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining
{
    /// <summary>
    /// 数据访问接口:TrainingDetails
    /// </summary>
    public interface ITrainingDetails
    {
        /// <summary>
        /// Exists and Delete share the same argument list: a required TrainingId, then optional
        /// MonthlyTrainingId, DeviceId, Company and YearInfo, in that order.
        /// </summary>
        bool Exists(string customerToken,Guid TrainingId,Guid? MonthlyTrainingId,Guid? DeviceId,string Company,int? YearInfo);
        bool Add(string customerToken,TrainingDetailsModel model);
        bool Update(string customerToken,TrainingDetailsModel model);
        bool Delete(string customerToken,Guid TrainingId,Guid? MonthlyTrainingId,Guid? DeviceId,string Company,int? YearInfo);
        /// <summary>
        /// Search has separate TrainingCompany and Company filters, each paired with a name filter.
        /// OnSiteTracking and AuditState are int? filters.
        /// </summary>
        List<T> Search<T>(string customerToken,Guid? TrainingId,string TrainingName,Guid? MonthlyTrainingId,Guid? DeviceId,string DeviceName,string TrainingCompany,string TrainingCompanyName,string Company,string CompanyName,DateTime? TrainingTime,DateTime? BeginTime,DateTime? EndTime,int? OnSiteTracking,string TrainingObject,string TrainingContent,string TrainingPurpose,string TrainingRequirements,string Remark,string DevelopmentForm,string PrincipalId,string PrincipalName,int? YearInfo,int? MonthInfo,int? ParticipantsNum,int? AuditState,string Creator,DateTime? AddTime,string UpdatePerson,DateTime? UpdateTime,int? DelSign,Guid? ViewFormId,Guid? EditFormId,string ExtendData, PageInfo pageInfo) where T : TrainingDetailsModel, new();
    }
}
