/*
 * Offers static create, read, update, delete and search calls for service-length and skill-level
 * requirements, passing a customer token through to a data-layer object, with an in-process cache
 * for single-record reads. As an audit participant it resolves a customer token from the company
 * and serves the audit side through the cache. When an audit completes, it reloads the record and
 * publishes it to a topic exchange keyed by work type and audit result.
 */
using System;
using System.Linq;
using TortaVia.Cache;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using Customer = TortaVia.NetTrmp.Common.BLL.Customer;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.IDAL.Requirement;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Requirement
{
	/// <summary>
	/// 工龄和技能等级要求
	/// </summary>
	public class RequireSkillLevel : IAuditable
	{
		/// <summary>
		/// Created once on first use and shared by every static method.
		/// </summary>
		private static readonly IRequireSkillLevel dal = DALFactory.DataAccess.CreatDalInstace<IRequireSkillLevel>();

		#region 常规操作
		public static bool Exists(string customerToken,Guid ID)
		{
			return dal.Exists(customerToken,ID);
		}

		public static bool Add(string customerToken,Model.Requirement.RequireSkillLevel model)
		{
			return dal.Add(customerToken,model);
		}

		public static bool Update(string customerToken,Model.Requirement.RequireSkillLevel model)
		{
			return dal.Update(customerToken,model);
		}

		public static bool Delete(string customerToken,Guid ID)
		{
			return dal.Delete(customerToken,ID);
		}
		
		public static Model.Requirement.RequireSkillLevel GetModel(string customerToken,Guid ID)
		{
			// Only ID is filtered; null comes back when no row matches.
			return Search<Model.Requirement.RequireSkillLevel>( customerToken ,ID: ID).FirstOrDefault();
		}

		public static Model.Requirement.RequireSkillLevel GetModelByCache(string customerToken,Guid ID)
		{
			// The key holds the customer token and the ID, so each customer has its own entry.
			string cacheKey = "RequireSkillLevelModel-" + customerToken + "-" + ID;
			var objModel = NetTrmpEnvironment.InProcessCache.Get(cacheKey) as Model.Requirement.RequireSkillLevel;
			if (objModel == null)
			{
				objModel = GetModel(customerToken,ID);
				// A miss on the data layer is not cached, so it repeats on the next call.
				if (objModel != null)
					NetTrmpEnvironment.InProcessCache.Insert(cacheKey, objModel);
			}
			return objModel;
		}

		public static T[] Search<T>(string customerToken,Guid? ID = null, string Company = null, string CompanyName = null, bool IsSearchWorkType = false, string WorkType = null, bool IsSearchRemark = false, string Remark = null, bool IsSearchAuditState = false, int? AuditState = null, bool IsSearchCreator = false, string Creator = null, bool IsSearchAddDate = false, DateTime? AddDate = null, int? DelSign = null, int? Year = null, Guid? ViewFormId = null, Guid? EditFormId = null, string ExtendData = null, PageInfo pageInfo = null)
			where T : Model.Requirement.RequireSkillLevel, new()
		{		
			return dal.Search<T>(customerToken,ID,Company,CompanyName,IsSearchWorkType,WorkType,IsSearchRemark,Remark,IsSearchAuditState,AuditState,IsSearchCreator,Creator,IsSearchAddDate,AddDate,DelSign,Year,ViewFormId,EditFormId,ExtendData,pageInfo);
		}

		#endregion

		public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
		{
			var customerToken = Customer.GetUserCustomerTokenByCompany(projCompany);
			// GetModel bypasses the cache, so the published model is the one in storage; a missing
			// record or an empty AuditState throws below.
			var model = GetModel(customerToken,proj_id);

			var publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<Model.Requirement.RequireSkillLevel>(new PublishSetting<Model.Requirement.RequireSkillLevel>()
			{
				ExchangeType = ExchangeTypeEnum.Topic,
				MessageTypeId = Model.Requirement.RequireSkillLevel.MessageTypeId,
			});

			// The first word of the topic key is WorkType, not the ID. A null WorkType prints as
			// empty, so the key then starts with a dot, and the enum cast prints the member name,
			// or the number when that value is undefined.
			var routingKey = $"{model.WorkType}.{(Constants.StepResult)model.AuditState.Value}";
			publisher.MessagePublish(model, routingKey);
		}
		public Audit.Model.IAuditBase GetAuditModel(Guid proj_id, string projCompany)
		{
			var customerToken = Customer.GetUserCustomerTokenByCompany(projCompany);
			// Returns null when the record is neither cached nor found.
			return GetModelByCache(customerToken,proj_id);
		}
	}
}
