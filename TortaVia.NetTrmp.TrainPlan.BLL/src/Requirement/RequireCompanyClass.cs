/*
 * Offers static create, read, update, delete and search calls for company training requirements.
 * Each call passes a customer token through to a data-layer object, and an in-process cache sits
 * in front of single-record reads. Reads flow GetModelByCache, GetModel, Search, then the data
 * layer, and Update drops the cached copy after a successful write. On audit completion the record
 * is reloaded and published to a topic exchange under its ID and audit result.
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
	/// 对公司的培训技能要求
	/// </summary>
	public class RequireCompanyClass : IAuditable
	{
		/// <summary>
		/// Created once on first use and shared by every static method.
		/// </summary>
		private static readonly IRequireCompanyClass dal = DALFactory.DataAccess.CreatDalInstace<IRequireCompanyClass>();

		#region 常规操作
		public static bool Exists(string customerToken,Guid ID)
		{
			return dal.Exists(customerToken,ID);
		}

		public static bool Add(string customerToken,Model.Requirement.RequireCompanyClass model)
		{
			return dal.Add(customerToken,model);
		}

		public static bool Update(string customerToken,Model.Requirement.RequireCompanyClass model)
		{
			var result = dal.Update(customerToken,model);
			// Uses the same key as GetModelByCache, so the next cached read reloads the saved row;
			// a failed update leaves the cache untouched.
			if (result)
				NetTrmpEnvironment.InProcessCache.Remove("RequireCompanyClassModel-" + customerToken + "-" + model.ID);
			return result;
		}

		public static bool Delete(string customerToken,Guid ID)
		{
			return dal.Delete(customerToken,ID);
		}
		
		public static Model.Requirement.RequireCompanyClass GetModel(string customerToken,Guid ID)
		{
			// Only ID is filtered; FirstOrDefault yields null when no row matches.
			return Search<Model.Requirement.RequireCompanyClass>( customerToken ,ID: ID).FirstOrDefault();
		}

		public static Model.Requirement.RequireCompanyClass GetModelByCache(string customerToken,Guid ID)
		{
			// The key holds the customer token and the ID, so each customer has its own entry.
			string cacheKey = "RequireCompanyClassModel-" + customerToken + "-" + ID;
			var objModel = NetTrmpEnvironment.InProcessCache.Get(cacheKey) as Model.Requirement.RequireCompanyClass;
			if (objModel == null)
			{
				objModel = GetModel(customerToken,ID);
				// Null is not stored, so an unknown ID reaches the data layer on every call.
				if (objModel != null)
					NetTrmpEnvironment.InProcessCache.Insert(cacheKey, objModel);
			}
			return objModel;
		}

		/// <summary>
		/// Forwards every argument unchanged and in the same order.
		/// </summary>
		public static T[] Search<T>(string customerToken,Guid? ID = null, string ProjectName = null, int? YearInfo = null, string Company = null, int? TrainNum = null, bool IsSearchTrainObject = false, string TrainObject = null, Guid? ViewFormId = null, Guid? EditFormId = null, bool IsSearchExtendData = false, string ExtendData = null, bool IsSearchAuditState = false, int? AuditState = null, string Creator = null, DateTime? AddTime = null, bool IsSearchUpdateTime = false, DateTime? UpdateTime = null, bool IsSearchUpdatePerson = false, string UpdatePerson = null, int? DelSign = null, bool IsSearchTargetCompany = false, string TargetCompany = null, PageInfo pageInfo = null)
			where T : Model.Requirement.RequireCompanyClass, new()
		{		
			return dal.Search<T>(customerToken,ID,ProjectName,YearInfo,Company,TrainNum,IsSearchTrainObject,TrainObject,ViewFormId,EditFormId,IsSearchExtendData,ExtendData,IsSearchAuditState,AuditState,Creator,AddTime,IsSearchUpdateTime,UpdateTime,IsSearchUpdatePerson,UpdatePerson,DelSign,IsSearchTargetCompany,TargetCompany,pageInfo);
		}

		#endregion

		public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
		{
			var customerToken = Customer.GetUserCustomerTokenByCompany(projCompany);
			// Read past the cache; the record must exist and carry an AuditState, or the
			// routing-key line throws.
			var model = GetModel(customerToken,proj_id);

			var publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<Model.Requirement.RequireCompanyClass>(new PublishSetting<Model.Requirement.RequireCompanyClass>()
			{
				ExchangeType = ExchangeTypeEnum.Topic,
				MessageTypeId = Model.Requirement.RequireSkillLevel.MessageTypeId,
			});

			// Casting to the enum prints the member name, or the bare number if StepResult has no
			// such value, so the key reads record ID, a dot, then that name.
			var routingKey = $"{model.ID}.{(Constants.StepResult)model.AuditState.Value}";
			publisher.MessagePublish(model, routingKey);
		}
		public Audit.Model.IAuditBase GetAuditModel(Guid proj_id, string projCompany)
		{
			var customerToken = Customer.GetUserCustomerTokenByCompany(projCompany);
			// Reads through the cache, which Update clears, so the audit side sees the saved model.
			return GetModelByCache(customerToken,proj_id);
		}
	}
}
