/*
 * Wraps the plan-publish data layer with an in-process cache keyed by type name and ID, and plugs
 * the record into the audit flow. Reads go through GetModel, which caches the first Search hit,
 * while Update and Delete evict that entry before writing so the next read reloads it. When an
 * audit finishes, OnAuditCompleted reloads the record and publishes it to a topic exchange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Web;
using TortaVia.Cache;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.SQLServerDAL;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using TortaVia.NetTrmp.TrainPlan.BLL;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using PlanPublishModel = TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanPublish;
using PlanPublishDal = TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Plan.PlanPublish;
using Customer = TortaVia.NetTrmp.Common.BLL.Customer;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Plan
{
	public class PlanPublish : IAuditable
	{
		/// <summary>
		/// One shared data-access instance used by every static method.
		/// </summary>
		private static readonly PlanPublishDal dal = new PlanPublishDal();

		public static bool Add(string customerToken, PlanPublishModel model)
		{
			return dal.Add(customerToken, model);
		}

		public static bool Update(string customerToken, PlanPublishModel model)
		{
			// Evicted first so a later GetModel does not return the pre-update copy.
			DeleteCache(model.ID);
			return dal.Update(customerToken, model);
		}

		public static bool Delete(string customerToken, Guid ID)
		{
			DeleteCache(ID);
			return dal.Delete(customerToken, ID);
		}

		public static PlanPublishModel GetModel(string customerToken, Guid ID)
		{
			// The key is the model type's full name plus the ID; DeleteCache builds the same
			// string, so the two must stay in sync.
			string key = $"{typeof(PlanPublishModel).FullName}-{ID}";
			return NetTrmpEnvironment.InProcessCache.GetOrAddCache<PlanPublishModel>(key, delegate
			{
				// On a cache miss, Search is filtered by ID alone and the first row is kept, or
				// null when the list is null or empty.
				List<PlanPublishModel> obj = Search<PlanPublishModel>(customerToken, ID);
				return (obj != null) ? obj.FirstOrDefault() : null;
			});
		}

		public static void DeleteCache(Guid ID)
		{
			string key = $"{typeof(PlanPublishModel).FullName}-{ID}";
			NetTrmpEnvironment.InProcessCache.Remove(key);
		}

		public static List<T> Search<T>(string customerToken, Guid? ID = null, int? YearInfo = null, int? AuditState = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, int? DelSign = null, PageInfo pageInfo = null) where T : PlanPublishModel, new()
		{
			return dal.Search<T>(customerToken, ID, YearInfo, AuditState, Creator, CreateTime, UpdateUser, UpdateTime, DelSign, pageInfo);
		}

		public IAuditBase GetAuditModel(Guid proj_id, string projCompany)
		{
			// The audit side names the record's company, so that company's customer token is
			// resolved before loading.
			string userCustomerTokenByCompany = Customer.GetUserCustomerTokenByCompany(projCompany);
			return GetModel(userCustomerTokenByCompany, proj_id);
		}

		public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
		{
			string userCustomerTokenByCompany = Customer.GetUserCustomerTokenByCompany(projCompany);
			PlanPublishModel model = GetModel(userCustomerTokenByCompany, proj_id);
			IPublisher<PlanPublishModel> publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher(new PublishSetting<PlanPublishModel>
			{
				ExchangeType = ExchangeTypeEnum.Topic,
				MessageTypeId = PlanPublishModel.MessageTypeId
			});
			// The routing key is the record ID, a dot, then the audit state cast to
			// Constants.StepResult, so topic subscribers can bind on one record or on one outcome;
			// AuditState must have a value or Value throws.
			string routingKey = $"{model.ID}.{(Constants.StepResult)model.AuditState.Value}";
			publisher.MessagePublish(model, routingKey);
		}
	}
}
