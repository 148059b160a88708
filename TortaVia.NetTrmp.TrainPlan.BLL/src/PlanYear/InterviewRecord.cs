/*
 * Business layer for interview records. Create, update, delete and search calls go straight to a
 * data-access object, and the class takes part in auditing through IAuditable. For an audit it
 * resolves a customer token from a company id and loads the record. When the audit completes, it
 * publishes the reloaded record to a topic exchange under a routing key built from the token and
 * the audit result.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using Customer = TortaVia.NetTrmp.Common.BLL.Customer;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.Common.BLL;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanYear
{
    /// <summary>
    /// 访谈记录 业务层
    /// </summary>
    public class InterviewRecord : IAuditable
    {
        private static readonly IInterviewRecord dal = DataAccess.CreatDalInstace<IInterviewRecord>();

        public static bool Exists(string customerToken, Guid InterviewId)
        {
            return dal.Exists(customerToken, InterviewId);
        }

        public static bool Add(string customerToken, Model.PlanYear.InterviewRecord model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, Model.PlanYear.InterviewRecord model)
        {
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, Guid InterviewId)
        {
            return dal.Delete(customerToken, InterviewId);
        }

        public static Model.PlanYear.InterviewRecord GetModel(string customerToken, Guid InterviewId)
        {
            // Only records with DelSign 0 are returned. An unknown id, or a record with another
            // DelSign, gives null.
            var mlist = Search<Model.PlanYear.InterviewRecord>(customerToken, InterviewId: InterviewId, DelSign: 0);
            if (mlist.Count > 0) return mlist[0]; else return null;
        }

        public static List<T> Search<T>(string customerToken, Guid? InterviewId = null, string ClassName = null, 
                                        string Remarks = null, int? AuditState = null, string Creator = null, 
                                        DateTime? AddTime = null, DateTime? UpdateTime = null, string UpdatePerson = null, 
                                        int? DelSign = null, Guid? PlanYearId = null, 
                                        PageInfo pageInfo = null) where T: Model.PlanYear.InterviewRecord, new()
        {
            return dal.Search<T>(customerToken, InterviewId, ClassName, Remarks, AuditState, Creator, AddTime, UpdateTime, UpdatePerson, DelSign, PlanYearId, pageInfo);
        }

        public IAuditBase GetAuditModel(Guid proj_id, string companyId)
        {
            // A company with no related customer gives a null token, and that null is passed on to
            // GetModel.
            var customerToken = Customer.GetRelatedCustomer(companyId)?.CustomerToken;
            return GetModel(customerToken, proj_id);
        }

        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            var customerToken = Customer.GetRelatedCustomer(projCompany)?.CustomerToken;
            // The record must exist: if GetModel returns null, reading model.AuditState below
            // throws NullReferenceException.
            Model.PlanYear.InterviewRecord model = GetModel(customerToken, proj_id);
            // A new publisher is created on each completion.
            var refpub = NetTrmpEnvironment.MessageQueue.CreatPublisher<Model.PlanYear.InterviewRecord>(new PublishSetting<Model.PlanYear.InterviewRecord>()
            {
                ExchangeType = ExchangeTypeEnum.Topic,
                MessageTypeId = Model.PlanYear.InterviewRecord.MessageTypeId
            });
            // AuditState is cast to Constants.StepResult and its enum name is used, so the key
            // reads token.ResultName. A value with no named member gives its number instead.
            var routingKey = customerToken + "." + ((Constants.StepResult)model.AuditState).ToString();
            refpub.MessagePublish(model, routingKey);
        }
    }
}
