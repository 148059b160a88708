/*
 * Business layer for training evaluation records, plus their audit hook. The static members send
 * every call to one shared DAL instance. Single reads take the first row of Search, the cached
 * read keeps non-null results in an in-process cache, and GetTrainingEvaluation picks the first
 * evaluation linked to a monthly training. Through IAuditable the audit module passes a project id
 * and a company; the company becomes a customer token, and the evaluation is loaded with it. On
 * completion the evaluation is published to a topic exchange, with a key made of the token and the
 * audit result.
 */
using TortaVia.Cache;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using Customer = TortaVia.NetTrmp.Common.BLL.Customer;
using System;
using System.Collections.Generic;
using static TortaVia.NetTrmp.Audit.Model.Constants;
using TrainingEvaluationModel = TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingEvaluation;
namespace TortaVia.NetTrmp.TrainPlan.BLL.MonthlyTraining
{
    /// <summary>
    /// The class is not static because IAuditable needs instance methods. It keeps no instance
    /// state.
    /// </summary>
    public class TrainingEvaluation : IAuditable
	{
        /// <summary>
        /// The factory builds this instance once, and every member shares it.
        /// </summary>
        private static readonly TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining.ITrainingEvaluation dal = TortaVia.NetTrmp.TrainPlan.DALFactory.DataAccess.CreatDalInstace<TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining.ITrainingEvaluation>();

        public static bool Exists(string customerToken, Guid EvaluationId, Guid? MonthlyTrainingId = null)
        {
            return dal.Exists(customerToken, EvaluationId, MonthlyTrainingId);
        }

        public static bool Add(string customerToken, TrainingEvaluationModel model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, TrainingEvaluationModel model)
        {
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, Guid EvaluationId, Guid? MonthlyTrainingId = null)
        {
            return dal.Delete(customerToken, EvaluationId, MonthlyTrainingId);
        }

        public static TrainingEvaluationModel GetModel(string customerToken, Guid EvaluationId, Guid? MonthlyTrainingId = null)
        {
            // The positional arguments land on EvaluationId and MonthlyTrainingId in that order;
            // all other filters stay null.
            var list = Search<TrainingEvaluationModel>(customerToken, EvaluationId, MonthlyTrainingId);
            // Returns the first match, or null.
            return list.Count > 0 ? list[0] : null;
        }

        public static TrainingEvaluationModel GetModelByCache(string customerToken, Guid EvaluationId, Guid? MonthlyTrainingId = null)
        {
            // The key holds only EvaluationId, so MonthlyTrainingId matters only on a miss.
            string cacheKey = "TrainingEvaluationModel-" + EvaluationId.ToString();
            var model = NetTrmpEnvironment.InProcessCache.Get(cacheKey) as TrainingEvaluationModel;
            if (model == null)
            {
                model = GetModel(customerToken, EvaluationId, MonthlyTrainingId);
                // Only non-null results are stored. Update and Delete do not touch the entry.
                if (model != null)
                    NetTrmpEnvironment.InProcessCache.Insert(cacheKey, model);
            }
            return model;
        }

        public static List<T> Search<T>(string customerToken, Guid? EvaluationId = null, Guid? MonthlyTrainingId = null, decimal? AddPoints = null, string AddPointsReasons = null, decimal? Deduction = null, string DeductionReasons = null, decimal? Score = null, string Company = null, int? AuditState = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, PageInfo pageInfo = null) where T : TrainingEvaluationModel, new()
        {
            // This is a pure pass-through in the DAL's argument order.
            return dal.Search<T>(customerToken, EvaluationId, MonthlyTrainingId, AddPoints, AddPointsReasons, Deduction, DeductionReasons, Score, Company, AuditState, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
        }

        public static TrainingEvaluationModel GetTrainingEvaluation(string customerToken, Guid? monthlyTrainingId = null, int? delSign = null, PageInfo pageInfo = null)
        {
            // Filters by monthly training and delete sign instead of evaluation id, giving the
            // first evaluation linked to that training. Either filter stays null when it is
            // omitted.
            var list = Search<TrainingEvaluationModel>(customerToken, MonthlyTrainingId: monthlyTrainingId, DelSign: delSign);
            // Null when the training has no matching evaluation.
            return list.Count > 0 ? list[0] : null;
        }

        public IAuditBase GetAuditModel(Guid proj_id, string companyId)
        {
            // proj_id is used as the EvaluationId. A company with no related customer gives a null
            // token.
            var customer = Customer.GetRelatedCustomer(companyId)?.CustomerToken;
            return GetModel(customer, proj_id);
        }

        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            var customer = Customer.GetRelatedCustomer(projCompany)?.CustomerToken;
            // The evaluation is reloaded so the published message holds its stored AuditState.
            var model = GetModel(customer, proj_id);
            var publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<TrainingEvaluationModel>(new PublishSetting<TrainingEvaluationModel>
            {
                ExchangeType = ExchangeTypeEnum.Topic,
                MessageTypeId = TrainingEvaluationModel.MessageTypeId,
            });
            // The key is the token and the StepResult name, for example abc.M. A state with no
            // enum member shows as its number.
            string routingKey = $"{customer}.{(StepResult)model.AuditState}";
            publisher.MessagePublish(model, routingKey);
        }
    }
}
