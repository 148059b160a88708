/*
 * Offers static create, read, update, delete and search calls for special application
 * qualification requirements, passing a customer token through to a data-layer object. It adds a
 * cached single-record read and a DataTable lookup of companies by year. As an audit participant
 * it maps the company to a customer token and serves the audit side through the cache. On audit
 * completion it publishes the freshly loaded record to a topic exchange keyed by record ID and
 * audit result, under this type's own message type.
 */
using System;
using System.Data;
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
	/// 作业人员专用应用资格要求
	/// </summary>
	public class RequireSpecialApplication : IAuditable
	{
		/// <summary>
		/// Created once on first use and shared by every static method.
		/// </summary>
		private static readonly IRequireSpecialApplication dal = DALFactory.DataAccess.CreatDalInstace<IRequireSpecialApplication>();

		#region 常规操作
		public static bool Exists(string customerToken,Guid ID)
		{
			return dal.Exists(customerToken,ID);
		}

		public static bool Add(string customerToken,Model.Requirement.RequireSpecialApplication model)
		{
			return dal.Add(customerToken,model);
		}

		public static bool Update(string customerToken,Model.Requirement.RequireSpecialApplication model)
		{
			return dal.Update(customerToken,model);
		}

		public static bool Delete(string customerToken,Guid ID)
		{
			return dal.Delete(customerToken,ID);
		}
		
		public static Model.Requirement.RequireSpecialApplication GetModel(string customerToken,Guid ID)
		{
			// Filters on ID alone; FirstOrDefault gives null when no row matches.
			return Search<Model.Requirement.RequireSpecialApplication>( customerToken ,ID: ID).FirstOrDefault();
		}

		public static Model.Requirement.RequireSpecialApplication GetModelByCache(string customerToken,Guid ID)
		{
			// The key holds the customer token and the ID, so each customer has its own entry.
			string cacheKey = "RequireSpecialApplicationModel-" + customerToken + "-" + ID;
			var objModel = NetTrmpEnvironment.InProcessCache.Get(cacheKey) as Model.Requirement.RequireSpecialApplication;
			if (objModel == null)
			{
				objModel = GetModel(customerToken,ID);
				// Misses are not cached, so a missing ID is looked up again each time.
				if (objModel != null)
					NetTrmpEnvironment.InProcessCache.Insert(cacheKey, objModel);
			}
			return objModel;
		}

		public static T[] Search<T>(string customerToken,Guid? ID = null, string Company = null, int? Year = null, bool IsSearchCreator = false, string Creator = null, bool IsSearchAddDate = false, DateTime? AddDate = null, int? DelSign = null, bool IsSearchName = false, string Name = null, Guid? ViewFormId = null, Guid? EditFormId = null, string ExtendData = null, int? AuditState = null, PageInfo pageInfo = null)
			where T : Model.Requirement.RequireSpecialApplication, new()
		{		
			return dal.Search<T>(customerToken,ID,Company,Year,IsSearchCreator,Creator,IsSearchAddDate,AddDate,DelSign,IsSearchName,Name,ViewFormId,EditFormId,ExtendData,AuditState,pageInfo);
		}
		/// <summary>
		/// 获得二级单位
		/// </summary>
		/// <param name="customerToken"></param>
		/// <param name="year"></param>
		/// <param name="Company"></param>
		/// <returns></returns>
		public static DataTable GetCompany(string customerToken,int year,string Company)
		{
			// Year and company go to the data layer as given; the returned table's shape is set
			// there.
			return  dal.GetCompany(customerToken, year,Company);
		}
		#endregion


		public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
		{
			var customerToken = Customer.GetUserCustomerTokenByCompany(projCompany);
			// Read past the cache; the record must exist and have an AuditState, or the
			// routing-key line throws.
			var model = GetModel(customerToken,proj_id);

			var publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<Model.Requirement.RequireSpecialApplication>(new PublishSetting<Model.Requirement.RequireSpecialApplication>()
			{
				ExchangeType = ExchangeTypeEnum.Topic,
				MessageTypeId = Model.Requirement.RequireSpecialApplication.MessageTypeId,
			});

			// The enum cast makes the key end in the StepResult member name, or in the number if
			// no member has that value.
			var routingKey = $"{model.ID}.{(Constants.StepResult)model.AuditState.Value}";
			publisher.MessagePublish(model, routingKey);
		}
		public Audit.Model.IAuditBase GetAuditModel(Guid proj_id, string projCompany)
		{
			var customerToken = Customer.GetUserCustomerTokenByCompany(projCompany);
			return GetModelByCache(customerToken,proj_id);
		}
	}
}
