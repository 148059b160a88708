/*
 * Business-layer access to conversion records, which also take part in the audit workflow.
 * Single-record lookups go through Search with DelSign 0. GetModelByCache caches the result under
 * a key made from the conversion id alone, and Update and Delete remove that key before calling
 * the data layer. When an audit ends, the record is reloaded and published to the message queue
 * with a routing key built from the customer token and the audit result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.Cache;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using static TortaVia.NetTrmp.Audit.Model.Constants;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using Customer = TortaVia.NetTrmp.Common.BLL.Customer;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainOut
{
	///<summary>
	/// TrainOutConversion
	///</summary>
	public class TrainOutConversion : IAuditable
    {
        /// <summary>
        /// Created once by the data-access factory on first use of the class and shared by all
        /// static and instance methods.
        /// </summary>
        private static readonly ITrainOutConversion dal = DataAccess.CreatDalInstace<ITrainOutConversion>();

		///<summary>
		/// 增加一条数据
		///</summary>
		public static bool Add(string customerToken,Model.TrainOut.TrainOutConversion model)
		{
			// Adding does not touch the cache, since a new id cannot already have an entry built
			// from a successful lookup.
			return dal.Add(customerToken,model);
		}

		///<summary>
		/// 更新一条数据
		///</summary>
		public static bool Update(string customerToken,Model.TrainOut.TrainOutConversion model)
		{
            // The entry is removed before the update runs, so the next cached read calls GetModel
            // again. The removal happens even if the update then fails.
            DeleteCache(customerToken, model.ConversionId);
            return dal.Update(customerToken,model);
		}

		///<summary>
		/// 删除一条数据
		///</summary>
		public static bool Delete(string customerToken,Guid ConversionId)
		{
            // The cache entry is dropped first, then the record is deleted, with the same order as
            // in Update.
            DeleteCache(customerToken, ConversionId);
            return dal.Delete(customerToken,ConversionId);
		}
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public static Model.TrainOut.TrainOutConversion GetModel(string customerToken,Guid ConversionId)
        {

            // DelSign 0 limits the search to rows carrying that flag, and the first match or null
            // is returned. The ?. also covers a null list from Search.
            return Search<Model.TrainOut.TrainOutConversion>(customerToken, ConversionId, DelSign: 0)?.FirstOrDefault();
		}

        /// <summary>
        /// 删除线程池中缓存的数据
        /// </summary>
        public static void DeleteCache(string customerToken, Guid ConversionId)
        {
            // The key is built from the conversion id only, and customerToken plays no part in it.
            // One entry is therefore shared across customers, and one removal clears it for all of
            // them.
            string cacheKey = "TrainOutConversionModel-" + ConversionId;
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }
        /// <summary>
		/// 得到线程池中缓存的数据
		/// </summary>
        public static Model.TrainOut.TrainOutConversion GetModelByCache(string customerToken,Guid ConversionId)
        {

            // This must build exactly the same key as DeleteCache, or Update and Delete would not
            // clear the cached entry.
            string cacheKey = "TrainOutConversionModel-" + ConversionId;
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => GetModel(customerToken,ConversionId));

        }

        ///<summary>
        /// 列出全表记录
        ///</summary>
        public static List<T> Search<T>(string customerToken, Guid? ConversionId = null, string Sketch = null, int? AuditState = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, Guid? TrainOutEmpInfoId = null,PageInfo pageInfo=null) where T : Model.TrainOut.TrainOutConversion, new()
        {
            // Filters left null are forwarded as null; TrainOutEmpInfoId lets callers find
            // conversions for one employee record.
            return dal.Search<T>(customerToken, ConversionId, Sketch, AuditState, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, TrainOutEmpInfoId, pageInfo);
        }

        #region 审批流接口实现

        /// <summary>
        /// 返回审计模型
        /// </summary>
        /// <param name="proj_id"></param>
        /// <param name="companyId"></param>
        /// <returns></returns>
        public IAuditBase GetAuditModel(Guid proj_id, string companyId)
        {
            // The company is mapped to its customer; an unknown company gives a null token that is
            // still passed on.
            var customerToken = Customer.GetRelatedCustomer(companyId)?.CustomerToken;

            // Goes through GetModel, so a record whose DelSign is not 0 is returned as null.
            return GetModel(customerToken,proj_id);
        }
        /// <summary>
        /// 审核完成时，发送审计结果到MQ
        /// </summary>
        /// <param name="proj_id">业务Id</param>
        /// <param name="type_id">审计流类型Id</param>
        /// <param name="projCompany">项目公司</param>
        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            var customerToken = Customer.GetRelatedCustomer(projCompany)?.CustomerToken;
            // The record is reloaded directly, bypassing the cache, so the published AuditState is
            // the stored one.
            var model = GetModel(customerToken,proj_id);

            // Unlike TrainOut, this publisher is set up for a fanout exchange, with the conversion
            // model's MessageTypeId.
            var publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<Model.TrainOut.TrainOutConversion>(new PublishSetting<Model.TrainOut.TrainOutConversion>
            {
                ExchangeType = ExchangeTypeEnum.Fanout,
                MessageTypeId = Model.TrainOut.TrainOutConversion.MessageTypeId
            });
            // Uses the same key format as TrainOut: the token, a dot, and the StepResult name for
            // AuditState, or its number if no member matches.
            var routingKey = customerToken+"."+((StepResult)model.AuditState);
            publisher.MessagePublish(model, routingKey);
        }
        #endregion
    }
}
