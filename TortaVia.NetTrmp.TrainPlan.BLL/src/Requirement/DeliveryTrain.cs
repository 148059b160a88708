/*
 * Passes delivery-train records between callers and one data-access object, with every call scoped
 * by a customer token. Reads by ID go through Search, and GetModelByCache keeps found records in
 * the in-process cache. Update and Delete leave that cache alone, so a caller who changes a record
 * calls DeleteCache before the next cached read. The audit callbacks map a company to its token,
 * then either serve the cached record or publish its audit outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using TortaVia.NetTrmp.TrainPlan.IDAL.Requirement;
using TortaVia.NetTrmp.TrainPlan.DALFactory;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Requirement
{
	/// <summary>
	/// 交付列车
	/// </summary>
	public class DeliveryTrain : Audit.Model.IAuditable
	{
		/// <summary>
		/// Built once by the factory on first use of the type and shared by every method here.
		/// </summary>
		private static readonly IDeliveryTrain dal = DataAccess.CreatDalInstace<IDeliveryTrain>();

		#region  BasicMethod
        ///<summary>
        /// 增加一条记录
        ///</summary>
        ///<param name="customerToken">Customer Token</param>
        ///<param name="model">实体</param>
		public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.DeliveryTrain model)
		{

            return dal.Add(customerToken, model);
		}

        ///<summary>
        /// 获得数据实体
        ///</summary>
        ///<param name="customerToken">Customer Token</param>
        public static TortaVia.NetTrmp.TrainPlan.Model.Requirement.DeliveryTrain GetModelByCache(string customerToken, System.Guid ID, int? YearInfo = null, string CompanyId = null)
		{
			// The key holds only the token and the ID, e.g. token "t1" and ID g give
			// "DeliveryTrainModel-t1-g". YearInfo and CompanyId have no effect on the key or on
			// the lookup.
			string CacheKey = "DeliveryTrainModel-" + customerToken + "-" + ID;
            var objModel = NetTrmpEnvironment.InProcessCache.Get(CacheKey) as TortaVia.NetTrmp.TrainPlan.Model.Requirement.DeliveryTrain;
            if (objModel == null)
            {
                objModel = GetModel(customerToken, ID);
                // Null results are not stored, so an ID with no record is queried again on every
                // call.
                if (objModel != null) NetTrmpEnvironment.InProcessCache.Insert(CacheKey, objModel);
            }
            return objModel;
        }

        ///<summary>
        /// 更新一条记录
        ///</summary>
        ///<param name="customerToken">Customer Token</param>
        ///<param name="model">实体</param>
		public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.DeliveryTrain model)
		{

			return dal.Update(customerToken, model);
		}

        ///<summary>
        /// 删除一条记录
        ///</summary>
        ///<param name="customerToken">Customer Token</param>
        public static bool Delete(string customerToken, System.Guid ID)
		{
			return dal.Delete(customerToken, ID);
		}

        ///<summary>
        /// 查询单个实体
        ///</summary>
        ///<param name="customerToken">Customer Token</param>
        public static TortaVia.NetTrmp.TrainPlan.Model.Requirement.DeliveryTrain GetModel(string customerToken, System.Guid ID)
        {

            var list = Search<TortaVia.NetTrmp.TrainPlan.Model.Requirement.DeliveryTrain>(customerToken, ID: ID);
            // The null-conditional covers a null list and FirstOrDefault covers an empty one; both
            // yield null.
            return list?.FirstOrDefault();
        }

        /// <summary>
		/// 删除缓存
		/// </summary>
        public static void DeleteCache(string customerToken, System.Guid ID)
        {
            // This must match the key format in GetModelByCache, or the entry is not removed.
            string CacheKey = "DeliveryTrainModel-" + customerToken + "-" + ID;
            NetTrmpEnvironment.InProcessCache.Remove(CacheKey);
        }

        ///<summary>
        /// 指定条件查询
        ///</summary>
        ///<param name="customerToken">Customer Token</param>
        public static List<T> Search<T>(string customerToken, System.Guid? ID = null, string ProjectName = null, string CompanyId = null, int? TrainNum = null, string Join = null, string TrainType = null, decimal? Cost = null, string Remark = null, System.Guid? ViewFormId = null, System.Guid? EditFormId = null, string ExtendData = null, int? AuditState = null, string Creator = null, DateTime? AddTime = null, DateTime? UpdateTime = null, string UpdatePerson = null, int? DelSign = null, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo = null, int? YearInfo = null)
          where T : TortaVia.NetTrmp.TrainPlan.Model.Requirement.DeliveryTrain, new()
        {
            // Arguments go through by position, so any change to this parameter list needs the
            // same order in IDeliveryTrain.Search.
            return dal.Search<T>(customerToken, ID, ProjectName, CompanyId, TrainNum, Join, TrainType, Cost, Remark, ViewFormId, EditFormId, ExtendData, AuditState, Creator, AddTime, UpdateTime, UpdatePerson, DelSign, pageInfo, YearInfo);
        }
        #endregion  BasicMethod


        #region IAuditable 成员
        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            string customerToken = NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);
            // The record is read straight from the store rather than the cache, so a stale cached
            // copy does not feed the message.
            TortaVia.NetTrmp.TrainPlan.Model.Requirement.DeliveryTrain deliveryTrain = GetModel(customerToken, proj_id);

            // A new publisher is created on each call, on a fanout exchange with the model's
            // message type id.
            IPublisher<TortaVia.NetTrmp.TrainPlan.Model.Requirement.DeliveryTrain> publish = NetTrmpEnvironment.MessageQueue.CreatPublisher<TortaVia.NetTrmp.TrainPlan.Model.Requirement.DeliveryTrain>(new PublishSetting<TortaVia.NetTrmp.TrainPlan.Model.Requirement.DeliveryTrain>()
            {
                ExchangeType = ExchangeTypeEnum.Fanout,
                MessageTypeId = TortaVia.NetTrmp.TrainPlan.Model.Requirement.DeliveryTrain.MessageTypeId
            });
            // The key is the ID, a dot, then AuditState cast to StepResult. string.Format writes
            // that as the member name, or as the number if no member has that value. The record
            // must exist and have an AuditState, since both are dereferenced here.
            string routingKey = string.Format("{0}.{1}", deliveryTrain.ID, (Constants.StepResult)deliveryTrain.AuditState.Value);
            publish.MessagePublish(deliveryTrain, routingKey);
        }

        public TortaVia.NetTrmp.Audit.Model.IAuditBase GetAuditModel(Guid proj_id, string projCompany)
        {
            string customerToken = NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);
            return GetModelByCache(customerToken, proj_id);
        }

        #endregion IAuditable 成员

    }
}
