/*
 * Business-layer access to training notice records. Each method passes the customer token to a
 * data-access instance created once by DataAccess, and an in-process cache sits in front of
 * single-record reads. GetModel and GetProgramIdModel reduce Search results to their first row.
 * GetModelByCache stores GetModel's result under a notice-ID key, which Update and Delete remove
 * after their database call. Through IAuditable, the class also loads a notice for the audit
 * module and, when an audit completes, publishes the notice with a routing key built from customer
 * token and audit state.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using static TortaVia.NetTrmp.Audit.Model.Constants;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess
{
    public class TrainingNotice : IAuditable
    {
        /// <summary>
        /// Created once per process and shared by all static methods and instances.
        /// </summary>
        private static readonly ITrainingNotice dal = DataAccess.CreatDalInstace<ITrainingNotice>();

        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public static bool Exists(string customerToken, Guid TrainingNoticeId, Guid? TrainingProgramId = null)
        {

            return dal.Exists(customerToken, TrainingNoticeId, TrainingProgramId);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNotice model)
        {

            return dal.Add(customerToken, model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNotice model)
        {

            bool result = dal.Update(customerToken, model);
            // The cache entry is removed after the database update whatever its result, so the
            // next GetModelByCache reloads the notice.
            NetTrmpEnvironment.InProcessCache.Remove("TrainingNoticeModel-" + model.TrainingNoticeId.ToString());
            return result;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid TrainingNoticeId, Guid? TrainingProgramId = null)
        {

            bool result = dal.Delete(customerToken, TrainingNoticeId, TrainingProgramId);
            // As in Update, the entry is removed whether or not the delete succeeded.
            NetTrmpEnvironment.InProcessCache.Remove("TrainingNoticeModel-" + TrainingNoticeId.ToString());
            return result;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNotice GetModel(string customerToken, Guid TrainingNoticeId, Guid? TrainingProgramId = null)
        {

            // When TrainingProgramId is given it is passed as a filter as well. With several
            // matches the first row from the data layer wins, and an empty result gives null.
            var model = Search<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNotice>(customerToken: customerToken,
            TrainingNoticeId: TrainingNoticeId,
            TrainingProgramId: TrainingProgramId);
            if (model.Count > 0)
                return model[0];
            else
                return null;
        }

        /// <summary>
        /// 得到一个对象实体,从缓存中
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNotice GetModelByCache(string customerToken, Guid TrainingNoticeId, Guid? TrainingProgramId = null)
        {

            // The cache key depends only on the notice ID, so a different TrainingProgramId filter
            // still returns whatever entry is cached. Update and Delete remove the entry, so the
            // next read loads the notice again.
            string CacheKey = "TrainingNoticeModel-" + TrainingNoticeId.ToString();
            var objModel = NetTrmpEnvironment.InProcessCache.Get(CacheKey) as TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNotice;
            if (objModel == null)
            {
                objModel = TrainingNotice.GetModel(customerToken, TrainingNoticeId, TrainingProgramId);
                // A null result is not cached, so lookups of a missing notice go to the data layer
                // every time.
                if (objModel != null)
                {
                    NetTrmpEnvironment.InProcessCache.Insert(CacheKey, objModel);
                }
            }
            return objModel;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public static List<T> Search<T>(string customerToken, Guid? TrainingNoticeId = null, Guid? TrainingProgramId = null, string Company = null, int? AuditState = null, string TrainingPurpose = null, string TrainingContent = null, string TrainingObjectHead = null, string TrainingObjectTail = null, string TrainingTeachers = null, string TrainingTime = null, string TrainingLocation = null, string RegistrationInstructions = null, string ApplicationDepartment = null, DateTime? NoticeTime = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, Guid? ViewFormId = null, Guid? EditFormId = null, string ExtendData = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNotice, new()
        {
            // Every filter is forwarded by name, so reordering this method's parameters cannot
            // shift a value into the wrong data-layer parameter.
            return dal.Search<T>(customerToken: customerToken,
                TrainingNoticeId: TrainingNoticeId,
                TrainingProgramId: TrainingProgramId,
                Company: Company,
                AuditState: AuditState,
                TrainingPurpose: TrainingPurpose,
                TrainingContent: TrainingContent,
                TrainingObjectHead: TrainingObjectHead,
                TrainingObjectTail: TrainingObjectTail,
                TrainingTeachers: TrainingTeachers,
                TrainingTime: TrainingTime,
                TrainingLocation: TrainingLocation,
                RegistrationInstructions: RegistrationInstructions,
                ApplicationDepartment: ApplicationDepartment,
                NoticeTime: NoticeTime,
                Creator: Creator,
                AddTime: AddTime,
                UpdatePerson: UpdatePerson,
                UpdateTime: UpdateTime,
                DelSign: DelSign,
                ViewFormId: ViewFormId,
                EditFormId: EditFormId,
                ExtendData: ExtendData,
                pageInfo: pageInfo
                );
        }

        public static DataTable GetTable(string customerToken, Guid? TrainingNoticeId)
        {
            // Returns the data layer's DataTable for the notice ID unchanged; a null ID is passed
            // through as is.
            return dal.GetTable(customerToken, TrainingNoticeId);
        }

        /// <summary>
        /// 获得最新的记录
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNotice GetProgramIdModel(string customerToken, Guid TrainingProgramId, int DelSign)
        {
            //通知
            var model = Search<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNotice>(customerToken: customerToken,
            TrainingProgramId: TrainingProgramId,
            DelSign: DelSign);
            // Which notice comes first, and so counts as the latest, depends on the order in which
            // dal.Search returns rows for the program and DelSign.
            if (model.Count() > 0)
                return model[0];
            else
                return null;
        }
        #endregion  BasicMethod

        #region 实现接口IAuditable

        public IAuditBase GetAuditModel(Guid proj_id, string companyId)
        {
            // Resolves the customer token from the company ID; with no related customer the token
            // is null and GetModel is still called with it.
            var c = TortaVia.NetTrmp.Common.BLL.Customer.GetRelatedCustomer(companyId);
            string customerToken = c?.CustomerToken;
            return GetModel(customerToken, proj_id);
        }

        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            var c = TortaVia.NetTrmp.Common.BLL.Customer.GetRelatedCustomer(projCompany);
            string customerToken = c?.CustomerToken;

            // The notice must exist, since model.AuditState is read to build the routing key.
            TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNotice model = TrainingNotice.GetModel(customerToken, proj_id);

            // A publisher is created on each call with a topic exchange type and the notice
            // model's MessageTypeId.
            var publisher = NetTrmpEnvironment.MessageQueue
                .CreatPublisher<NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNotice>(new MessageQueue.PublishSetting<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNotice>()
                {
                    ExchangeType = MessageQueue.ExchangeTypeEnum.Topic,
                    MessageTypeId = NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNotice.MessageTypeId
                });

            // The key is the customer token, a dot and the StepResult member name for the audit
            // state: token "t1" with a state cast to member X gives "t1.X". An undefined value
            // prints as its number, and a null token leaves the key starting with the dot.
            string routingKey = $"{customerToken}.{(StepResult)model.AuditState}";
            publisher.MessagePublish(model, routingKey);
        }
        #endregion
    }
}
