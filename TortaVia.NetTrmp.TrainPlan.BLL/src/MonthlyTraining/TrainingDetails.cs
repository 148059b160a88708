/*
 * Business layer for training detail records, and the audit hook that reports their outcome. The
 * static members send every call to one shared DAL instance. Single reads take the first row of
 * Search, and the cached read puts an in-process cache in front. Instances serve the audit module
 * through IAuditable: it hands over a project id and a company, the company is mapped to a
 * customer token, and the record is loaded with that token. When an audit completes, the record is
 * reloaded and published on a topic exchange, keyed by customer and audit result.
 */
using TortaVia.Cache;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using static TortaVia.NetTrmp.Audit.Model.Constants;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using Customer = TortaVia.NetTrmp.Common.BLL.Customer;
using System;
using System.Collections.Generic;
using TrainingDetailsModel = TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingDetails;
namespace TortaVia.NetTrmp.TrainPlan.BLL.MonthlyTraining
{
	/// <summary>
	/// The class is not static because IAuditable needs instance methods. Instances hold no state
	/// of their own and only call the static members.
	/// </summary>
	public class TrainingDetails : IAuditable
	{
	    private static readonly TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining.ITrainingDetails dal = TortaVia.NetTrmp.TrainPlan.DALFactory.DataAccess.CreatDalInstace<TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining.ITrainingDetails>();

        public static bool Exists(string customerToken, Guid TrainingId, Guid? MonthlyTrainingId = null, Guid? DeviceId = null, string Company = null, int? YearInfo = null)
        {
            return dal.Exists(customerToken, TrainingId, MonthlyTrainingId, DeviceId, Company, YearInfo);
        }

        public static bool Add(string customerToken, TrainingDetailsModel model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, TrainingDetailsModel model)
        {
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, Guid TrainingId, Guid? MonthlyTrainingId = null, Guid? DeviceId = null, string Company = null, int? YearInfo = null)
        {
            return dal.Delete(customerToken, TrainingId, MonthlyTrainingId, DeviceId, Company, YearInfo);
        }

        public static TrainingDetailsModel GetModel(string customerToken, Guid TrainingId, Guid? MonthlyTrainingId = null, Guid? DeviceId = null, string Company = null, int? YearInfo = null)
        {
            // TrainingId goes in positionally, and only the keys given here are passed as filters;
            // every other filter stays null.
            var list = Search<TrainingDetailsModel>(customerToken, TrainingId, MonthlyTrainingId: MonthlyTrainingId, DeviceId: DeviceId, Company: Company, YearInfo: YearInfo);
            // Returns the first match, or null when nothing matches.
            return list.Count > 0 ? list[0] : null;
        }

        public static TrainingDetailsModel GetModelByCache(string customerToken, Guid TrainingId, Guid? MonthlyTrainingId = null, Guid? DeviceId = null, string Company = null, int? YearInfo = null)
        {
            // The key holds only TrainingId, so the other keys matter only on a miss. A hit is
            // returned whatever keys accompany it.
            string cacheKey = "TrainingDetailsModel-" + TrainingId.ToString();
            var model = NetTrmpEnvironment.InProcessCache.Get(cacheKey) as TrainingDetailsModel;
            if (model == null)
            {
                model = GetModel(customerToken, TrainingId, MonthlyTrainingId, DeviceId, Company, YearInfo);
                // A null result is not cached. Update and Delete do not touch this entry.
                if (model != null)
                    NetTrmpEnvironment.InProcessCache.Insert(cacheKey, model);
            }
            return model;
        }

        public static List<T> Search<T>(string customerToken, Guid? TrainingId = null, string TrainingName = null, Guid? MonthlyTrainingId = null, Guid? DeviceId = null, string DeviceName = null, string TrainingCompany = null, string TrainingCompanyName = null, string Company = null, string CompanyName = null, DateTime? TrainingTime = null, DateTime? BeginTime = null, DateTime? EndTime = null, int? OnSiteTracking = null, string TrainingObject = null, string TrainingContent = null, string TrainingPurpose = null, string TrainingRequirements = null, string Remark = null, string DevelopmentForm = null, string PrincipalId = null, string PrincipalName = null, int? YearInfo = null, int? MonthInfo = null, int? ParticipantsNum = null, int? AuditState = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, Guid? ViewFormId = null, Guid? EditFormId = null, string ExtendData = null, PageInfo pageInfo = null) where T : TrainingDetailsModel, new()
        {
            // This is a pure pass-through, and the argument order must match the DAL exactly.
            return dal.Search<T>(customerToken, TrainingId, TrainingName, MonthlyTrainingId, DeviceId, DeviceName, TrainingCompany, TrainingCompanyName, Company, CompanyName, TrainingTime, BeginTime, EndTime, OnSiteTracking, TrainingObject, TrainingContent, TrainingPurpose, TrainingRequirements, Remark, DevelopmentForm, PrincipalId, PrincipalName, YearInfo, MonthInfo, ParticipantsNum, AuditState, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, ViewFormId, EditFormId, ExtendData, pageInfo);
        }

        /// <summary>
        /// proj_id is used as the TrainingId. If no customer is related to companyId, the
        /// null-conditional yields a null token and the lookup runs with that null.
        /// </summary>
        public IAuditBase GetAuditModel(Guid proj_id, string companyId)
        {
            var customer = Customer.GetRelatedCustomer(companyId)?.CustomerToken;
            // The model type serves as IAuditBase directly; the result is null when no detail
            // matches.
            return GetModel(customer, proj_id);
        }

        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            var customer = Customer.GetRelatedCustomer(projCompany)?.CustomerToken;
            // The record is reloaded so the message carries the state as stored at completion,
            // including AuditState.
            var model = GetModel(customer, proj_id);
            // A new publisher is created on each completion. A topic exchange lets consumers bind
            // with patterns on the token and result parts of the routing key.
            var publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<TrainingDetailsModel>(new PublishSetting<TrainingDetailsModel>
            {
                ExchangeType = ExchangeTypeEnum.Topic,
                MessageTypeId = TrainingDetailsModel.MessageTypeId,
            });
            // AuditState is cast to StepResult, so the key carries the enum member name; a value
            // with no member falls back to its number. For token abc and a state mapping to member
            // M, the key is abc.M.
            string routingKey = $"{customer}.{(StepResult)model.AuditState}";
            publisher.MessagePublish(model, routingKey);
        }
	}
}
