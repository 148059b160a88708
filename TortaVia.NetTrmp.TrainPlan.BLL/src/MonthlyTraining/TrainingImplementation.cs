/*
 * Reads and writes implementation records through a data access object, and takes part in auditing
 * through IAuditable. Single-record reads run Search and take its first row, and GetModelByCache
 * keeps non-null results in an in-process cache keyed by ImplementationId. The audit hooks look up
 * the customer token from a company ID, load the record by its ID, and on completion publish it to
 * a message queue. The routing key for that message is built from the customer token and the audit
 * state.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining;
using TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining;
using System;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.BLL.MonthlyTraining
{
    public class TrainingImplementation:IAuditable
    {
        /// <summary>
        /// The data access object is created once, when the type is first used, and every static
        /// method shares it.
        /// </summary>
        private static readonly ITrainingImplementation dal = DataAccess.CreatDalInstace<ITrainingImplementation>();
        //是否存在 TrainingImplementation
        public static bool Exists(string customerToken, Guid ImplementationId, Guid? MonthlyTrainingId = null, int? YearInfo = null, int? MonthInfo = null)
        {
            return dal.Exists(customerToken, ImplementationId, MonthlyTrainingId, YearInfo , MonthInfo );
        }
        //添加 TrainingImplementation
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingImplementation model)
        {
           return dal.Add(customerToken, model);
        }
        //更新 TrainingImplementation
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingImplementation model)
        {
            return dal.Update(customerToken, model);
        }

        //s删除 TrainingImplementation
        public static  bool Delete(string customerToken, Guid ImplementationId, Guid? MonthlyTrainingId = null, int? YearInfo = null, int? MonthInfo = null)
        {
            return dal.Delete(customerToken, ImplementationId, MonthlyTrainingId, YearInfo , MonthInfo );
        }
        //得到 TrainingImplementation 对象实体  
        public static TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingImplementation GetModel(string customerToken, Guid ImplementationId, Guid? MonthlyTrainingId = null, int? YearInfo = null, int? MonthInfo = null)
        {
            // ImplementationId, MonthlyTrainingId, YearInfo and MonthInfo go into their positional
            // slots; the other filters are null. If several rows match, which one is returned
            // depends on the row order the data access layer gives.
            List<TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingImplementation> TrainingImplementations = Search<TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingImplementation>(customerToken, new Guid?(ImplementationId), MonthlyTrainingId, null, null, null, null, YearInfo, MonthInfo, null, null, null, null, null, null, null, null, null, null);
            if (TrainingImplementations.Count > 0)
                return TrainingImplementations[0];
            else
                return null;
        }
        //得到 TrainingImplementation对象实体，缓存使用  
        public static TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingImplementation GetModelByCache(string customerToken, Guid ImplementationId, Guid? MonthlyTrainingId = null, int? YearInfo = null, int? MonthInfo = null)
        {

            // The key holds only ImplementationId, so a cached record is returned whatever
            // MonthlyTrainingId, YearInfo or MonthInfo the caller passes. Null results are never
            // cached, so a missing record is queried again on every call.
            string CacheKey = "TrainingImplementationModel-" + ImplementationId;
            TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingImplementation model = NetTrmpEnvironment.InProcessCache.Get(CacheKey) as TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingImplementation;
            if (model == null)
            {
                model = GetModel(customerToken, ImplementationId, MonthlyTrainingId, YearInfo, MonthInfo);
                if (model != null)
                    NetTrmpEnvironment.InProcessCache.Insert(CacheKey, model);
            }
            return model;
        }

        //Search TrainingImplementation 数据集。 
        public static List<T> Search<T>(string customerToken, Guid? ImplementationId = null, Guid? MonthlyTrainingId = null, DateTime? BeginTime = null, DateTime? EndTime = null, 
            string TrackingSituation = null, string ImplementationEvaluation = null, int? YearInfo = null, int? MonthInfo = null, int? ParticipantsNum = null, int? AuditState = null, string Creator = null, 
            DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, Guid? ViewFormId = null, Guid? EditFormId = null, string ExtendData = null,
            PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingImplementation, new()
        {
            // Arguments are forwarded in this exact order, so the data access signature must match
            // position by position. Reordering a parameter here without changing it there would
            // send values to the wrong filters.
            return dal.Search<T>(customerToken, ImplementationId, MonthlyTrainingId, BeginTime, EndTime , TrackingSituation, ImplementationEvaluation, YearInfo, MonthInfo , ParticipantsNum, AuditState, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, ViewFormId , EditFormId, ExtendData, pageInfo);
        }
        /// <summary>
        /// 根据月度培训计划master的ID获取模型对象
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="monthlyTrainingId"></param>
        /// <param name="delSign"></param>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        public static TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingImplementation GetTrainingImplementation(string customerToken, Guid? monthlyTrainingId = null,int? delSign = null, PageInfo pageInfo = null)
        {
            // Filters only by monthlyTrainingId and delSign and returns the first match, or null
            // when there is none.
            List<TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingImplementation> models = Search<TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingImplementation>(customerToken, null, monthlyTrainingId, null, null,  null, null, null, null, null, null, null, null, null, null, delSign, null, null,null,  null);
            if (models.Count > 0)
                return models[0];
            else
                return null;
        }
        #region IAuditable 实现方法
        /// <summary>
        /// 获取模型
        /// </summary>
        /// <param name="proj_id"></param>
        /// <param name="companyId">企业Id,可以为projId所属企业Id，或projId所属企业的关联企业Id</param>
        /// <returns></returns>
        public IAuditBase GetAuditModel(Guid proj_id, string companyId)
        {
            // If no related customer is found, customerToken becomes null and is passed on to
            // GetModel as is.
            var customer = NetTrmp.Common.BLL.Customer.GetRelatedCustomer(companyId);
            string customerToken = customer?.CustomerToken;
            // The audit's project ID is used as the ImplementationId to load.
            return GetModel(customerToken, proj_id);
        }

        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            // The record is reloaded here, so the message carries the AuditState stored when the
            // audit completes.
            var customer = NetTrmp.Common.BLL.Customer.GetRelatedCustomer(projCompany);
            string customerToken = customer?.CustomerToken;
            var implementation = GetModel(customerToken, proj_id);
             
            //向消息队列发送已审核通过的实施情况模块成功的消息
            var proj_publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingImplementation>(new TortaVia.MessageQueue.PublishSetting<TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingImplementation>()
            {
                ExchangeType = TortaVia.MessageQueue.ExchangeTypeEnum.Topic,
                MessageTypeId = TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingImplementation.MessageTypeId
            });
            // The key is the token, a dot, then the StepResult member name for AuditState. For
            // example, token "T" and a state whose member is named "X" give "T.X". If the value
            // has no named member, ToString yields the number instead.
            var _routingkey = customerToken + "." + ((Constants.StepResult)implementation.AuditState).ToString();
            proj_publisher.MessagePublish(implementation, _routingkey);
        }
        #endregion
    }
}
