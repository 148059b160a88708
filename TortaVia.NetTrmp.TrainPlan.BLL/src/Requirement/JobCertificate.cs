/*
 * Forwards job-certificate adds, updates, deletes and searches to one data-access object, with
 * every call scoped by a customer token. GetModel takes the first Search match and can narrow it
 * by year and company. GetModelByCache stores found records in the in-process cache, which Update
 * and Delete do not touch. The audit callbacks map a company to a customer token, then either
 * return the cached record for review or publish its audit outcome on a topic exchange.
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
	/// 作业证件申领
	/// </summary>
	public class JobCertificate : Audit.Model.IAuditable
	{
		/// <summary>
		/// Created once by the factory on first use and shared by all methods here.
		/// </summary>
		private static readonly IJobCertificate dal = DataAccess.CreatDalInstace<IJobCertificate>();

		#region  BasicMethod
        
        ///<summary>
        /// 增加一条记录
        ///</summary>
        ///<param name="customerToken">Customer Token</param>
        ///<param name="model">实体</param>
		public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobCertificate model)
		{

            return dal.Add(customerToken, model);
		}

        ///<summary>
        /// 更新一条记录
        ///</summary>
        ///<param name="customerToken">Customer Token</param>
        ///<param name="model">实体</param>
		public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobCertificate model)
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
        public static TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobCertificate GetModel(string customerToken, System.Guid ID, int? YearInfo = null, string CompanyId = null)
        {

            // GetModelByCache calls this with the ID only, so its YearInfo and CompanyId never
            // reach this query.
            var list = Search<TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobCertificate>(customerToken, ID: ID, YearInfo: YearInfo, CompanyId: CompanyId);
            // Yields null for a null or empty list; otherwise returns the first match.
            return list?.FirstOrDefault();
        }

        /// <summary>
		/// 获得数据实体
		/// </summary>
        /// <param name="customerToken">Customer Token</param>
		public static TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobCertificate GetModelByCache(string customerToken, System.Guid ID, int? YearInfo = null, string CompanyId = null)
        {
            // The key holds the customer token and the ID; YearInfo and CompanyId passed here do not
            // affect the cache entry or the lookup.
            string CacheKey = "JobCertificateModel-" + customerToken + "-" + ID;
            var objModel = NetTrmpEnvironment.InProcessCache.Get(CacheKey) as TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobCertificate;
            if (objModel == null)
            {
                objModel = GetModel(customerToken, ID);
                // Null is not cached, so an ID with no record hits the store on every call.
                if (objModel != null) NetTrmpEnvironment.InProcessCache.Insert(CacheKey, objModel);
            }
            return objModel;
        }

        ///<summary>
        /// 指定条件查询
        ///</summary>
        ///<param name="customerToken">Customer Token</param>
        public static List<T> Search<T>(string customerToken, System.Guid? ID = null, int? YearInfo = null, string CompanyId = null, string DeviceName = null, int? GetCardNum = null, int? ReCardNum = null, System.Guid? ViewFormId = null, System.Guid? EditFormId = null, string ExtendData = null, int? AuditState = null, string Creator = null, DateTime? AddTime = null, DateTime? UpdateTime = null, string UpdatePerson = null, int? DelSIgn = null, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo = null)
          where T : TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobCertificate, new()
        {
            // Arguments go through by position, so this order must match IJobCertificate.Search.
            // CompanyId, DeviceName and the other adjacent strings would still compile if swapped.
            return dal.Search<T>(customerToken, ID, YearInfo, CompanyId, DeviceName, GetCardNum, ReCardNum, ViewFormId, EditFormId, ExtendData, AuditState, Creator, AddTime, UpdateTime, UpdatePerson, DelSIgn, pageInfo);
        }
        #endregion  BasicMethod


        #region IAuditable 成员
        /// <summary>
        /// Runs when a review ends. It maps the company to a token and reads the record from the
        /// store, not the cache, before publishing it.
        /// </summary>
        public void OnAuditCompleted(Guid proj_id, Guid type_id,string projCompany)
		{
            string customerToken = NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);
            TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobCertificate certificate = GetModel(customerToken, proj_id);
            Search<TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobCertificate>(customerToken, ID: certificate.ID).FirstOrDefault();
            // This publisher uses a topic exchange rather than fanout, with the model's message
            // type id, and a new one is made on each call.
            IPublisher<TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobCertificate> publish = NetTrmpEnvironment.MessageQueue.CreatPublisher<TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobCertificate>(new PublishSetting<TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobCertificate>()
            {
                ExchangeType = ExchangeTypeEnum.Topic,
                MessageTypeId = TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobCertificate.MessageTypeId
            });
            // The key is the ID, a dot, then AuditState cast to StepResult. string.Format prints
            // the enum member name, or the plain number when none matches. The certificate and its
            // AuditState must both be present, since they are dereferenced here.
            string routingKey = string.Format("{0}.{1}", certificate.ID, (Constants.StepResult)certificate.AuditState.Value);
            publish.MessagePublish(certificate, routingKey);
		}

		public TortaVia.NetTrmp.Audit.Model.IAuditBase GetAuditModel(Guid proj_id, string projCompany)
		{
            string customerToken = NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);
            // The record is served through the cache, so one changed after caching is returned in
            // its cached form.
            return JobCertificate.GetModelByCache(customerToken, proj_id);
		}
		#endregion IAuditable 成员
	}
}
