/*
 * Forwards job-application existence checks, adds, updates, deletes and searches to one
 * data-access object, with every call scoped by a customer token. Reads by ID take the first
 * Search match, and GetModelByCache keeps found records in the in-process cache under a key built
 * from the token and the ID. Update removes that key after a successful write, so the next cached
 * read reloads the record. The audit callbacks map a company to its token, then either serve the
 * cached record to the review or publish its audit outcome to the message queue.
 */
using System;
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
	/// 作业申请
	/// </summary>
	public class JobApplication : Audit.Model.IAuditable
	{
		/// <summary>
		/// Made once by the factory when the type is first used; all static methods and audit
		/// callbacks share it.
		/// </summary>
		private static readonly IJobApplication dal = DataAccess.CreatDalInstace<IJobApplication>();

		#region  BasicMethod

		/// <summary>
		/// 是否存在该记录
		/// </summary>
        /// <param name="customerToken">Customer Token</param>
		public static bool Exists(string customerToken, System.Guid ID)
		{
			return dal.Exists(customerToken, ID);
		}

        ///<summary>
        /// 增加一条记录
        ///</summary>
        ///<param name="customerToken">Customer Token</param>
        ///<param name="model">实体</param>
		public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobApplication model)
		{

			return dal.Add(customerToken, model);
		}

        ///<summary>
        /// 更新一条记录
        ///</summary>
        ///<param name="customerToken">Customer Token</param>
        ///<param name="model">实体</param>
		public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobApplication model)
		{

			bool updated = dal.Update(customerToken, model);
			// The entry is cleared only when the store reports success, so after a failed update
			// the cached copy still matches the store. The key must stay identical to the one in
			// GetModelByCache, e.g. "JobApplication-t1-" followed by the ID.
			if (updated) NetTrmpEnvironment.InProcessCache.Remove("JobApplication-" + customerToken + "-" + model.ID);
			return updated;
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
        public static TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobApplication GetModel(string customerToken, System.Guid ID)
        {
            // Only ID is given, so all IsSearch flags stay false and every other filter stays
            // null.
            TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobApplication[] models = JobApplication.Search<TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobApplication>(customerToken, ID: ID);
            // An empty result gives null; with several matches the first one is used.
            if (models.Length > 0) return models[0];
            return null;
        }

        ///<summary>
        /// 获得数据实体
        ///</summary>
        ///<param name="customerToken">Customer Token</param>
        public static TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobApplication GetModelByCache(string customerToken, System.Guid ID)
		{
			// The key holds the customer token and the ID, so each tenant has its own entry.
			string CacheKey = "JobApplication-" + customerToken + "-" + ID;
			TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobApplication objModel = NetTrmpEnvironment.InProcessCache.Get(CacheKey) as TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobApplication;
			if (objModel == null)
			{
				objModel = JobApplication.GetModel(customerToken, ID);
				// Null is never inserted, so a missing ID is looked up in the store on each call.
				if (objModel != null) NetTrmpEnvironment.InProcessCache.Insert(CacheKey, objModel);
			}
            return objModel;
        }

        ///<summary>
        /// 指定条件查询
        ///</summary>
        ///<param name="customerToken">Customer Token</param>
        public static T[] Search<T>(string customerToken, System.Guid? ID = null, string Company = null, string CompanyName = null, bool IsSearchProjectType = false, string ProjectType = null, bool IsSearchRemark = false, string Remark = null, bool IsSearchAuditState = false, int? AuditState = null, bool IsSearchCreator = false, string Creator = null, bool IsSearchAddDate = false, DateTime? AddDate = null, int? DelSign = null, bool IsSearchExtendData = false, string ExtendData = null, bool IsSearchYear = false, int? Year = null, System.Guid? ViewFormId = null, System.Guid? EditFormId = null, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo = null)
          where T : TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobApplication, new()
        {
            // Arguments go through by position, so this order must match IJobApplication.Search.
            // Company and CompanyName are both strings, so a mismatch there would still compile.
            return dal.Search<T>(customerToken, ID, Company, CompanyName, IsSearchProjectType, ProjectType, IsSearchRemark, Remark, IsSearchAuditState, AuditState, IsSearchCreator, Creator, IsSearchAddDate, AddDate, DelSign, IsSearchExtendData, ExtendData, IsSearchYear, Year, ViewFormId, EditFormId, pageInfo);
        }
		#endregion  BasicMethod


		#region IAuditable 成员
		/// <summary>
		/// Runs when a review of the record finishes. The company becomes a customer token, and the
		/// record is read from the store, not the cache, then published with its audit state.
		/// </summary>
		public void OnAuditCompleted(Guid proj_id, Guid type_id,string projCompany)
		{
            string customerToken = NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);
            TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobApplication apl = GetModel(customerToken, proj_id);
            TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobApplication equip = JobApplication.Search<TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobApplication>(customerToken, ID: apl.ID).FirstOrDefault();
            // A new publisher is made on each call, on a fanout exchange and tagged with the
            // model's message type id.
            IPublisher<TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobApplication> publish = NetTrmpEnvironment.MessageQueue.CreatPublisher<TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobApplication>(new PublishSetting<TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobApplication>()
            {
                ExchangeType = ExchangeTypeEnum.Fanout,
                MessageTypeId = TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobApplication.MessageTypeId
            });
            // The key is the ID, a dot, then AuditState cast to StepResult. string.Format prints
            // the member name, or the number when no member matches, e.g. state 2 with no member
            // gives "<ID>.2". The record and its AuditState must exist, since both are
            // dereferenced.
            string routingKey = string.Format("{0}.{1}", apl.ID, (Constants.StepResult)apl.AuditState.Value);
            publish.MessagePublish(apl, routingKey);
		}

		/// <summary>
		/// Served from the cache, which Update clears, so the review sees the saved record.
		/// </summary>
		public TortaVia.NetTrmp.Audit.Model.IAuditBase GetAuditModel(Guid proj_id, string projCompany)
		{
            string customerToken = NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);
            return GetModelByCache(customerToken, proj_id);
        }

		#endregion IAuditable 成员

	}
}
