using TortaVia.MessageQueue;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using Customer = TortaVia.NetTrmp.Common.BLL.Customer;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using System;
using System.Collections.Generic;


namespace TortaVia.NetTrmp.TrainPlan.BLL.Requirement
{
	/// <summary>
	///<para>业务逻辑类  </para>
	/// </summary>
	public class RequireTextbookDevelopment : IAuditable
	{
		#region 方法，属性

		/// <summary>
		/// The DAL is static and created once, while the class itself is instantiated so it can be
		/// registered as an IAuditable.
		/// </summary>
		private static readonly IDAL.Requirement.IRequireTextbookDevelopment dal = DALFactory.DataAccess.CreatDalInstace<IDAL.Requirement.IRequireTextbookDevelopment>();
        
		/// <summary>
        /// 是否存在该记录
        /// </summary>
        /// <param name="customerToken">customerToken</param>
        public static bool Exists(string customerToken, Guid ID,string Company=null)
		{
			// Company narrows the check when given; left null, only the ID and customer decide the
			// result.
			return dal.Exists(customerToken, ID, Company);
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		/// <param name="customerToken">customerToken</param>
		public static bool Add(string customerToken, Model.Requirement.RequireTextbookDevelopment model)
		{
			return dal.Add(customerToken, model);
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		/// <param name="customerToken">customerToken</param>
		public static bool Update(string customerToken, Model.Requirement.RequireTextbookDevelopment model)
		{
			return dal.Update(customerToken, model);
		}

		/// <summary>
        /// 删除一条数据
        /// </summary>
        /// <param name="customerToken">customerToken</param>
        public static bool Delete(string customerToken, Guid ID,string Company=null)
		{
			// Company is passed through to the DAL as an extra condition on the delete; null
			// leaves the delete keyed by ID and customer.
			return dal.Delete(customerToken, ID, Company);
		}

		/// <summary>
        /// 得到一个对象实体
        /// </summary>
        /// <param name="customerToken">customerToken</param>
		public static Model.Requirement.RequireTextbookDevelopment GetModel(string customerToken, Guid ID ,string Company = null)
		{
			// Unlike the other requirement types, Search here returns a List, so emptiness is
			// tested with Count.
			List<Model.Requirement.RequireTextbookDevelopment> m = Search<Model.Requirement.RequireTextbookDevelopment>(customerToken, ID: ID, Company: Company);
			if (m.Count > 0) return m[0];
			else return null;
		}

		/// <summary>
		/// 得到一个对象实体，从缓存中
		/// </summary>
		/// <param name="customerToken">customerToken</param>
        public static Model.Requirement.RequireTextbookDevelopment GetModelByCache(string customerToken, Guid ID,string Company = null)
		{
			// Customer and Company are part of the key, so each combination of customer,
			// Company and ID is cached separately with its own filter applied.
			string CacheKey = "RequireTextbookDevelopmentModel-" + customerToken + "-" + Company + "-" + ID;
			Model.Requirement.RequireTextbookDevelopment objModel = NetTrmpEnvironment.InProcessCache.Get(CacheKey) as Model.Requirement.RequireTextbookDevelopment;
			if (objModel == null)
			{
				objModel = GetModel(customerToken, ID, Company);
				if (objModel != null)
				{
					// Only found records are stored; nothing in this class evicts them after
					// Update or Delete.
					Cache.ICacheExtend.Insert(NetTrmpEnvironment.InProcessCache, CacheKey, objModel);
				}
			}
			return objModel;
		}

		/// <summary>
        /// 根据条件查询，返回T[]，该方法会在数据库中执行查询
        /// </summary>
        /// <param name="customerToken">客户编码</param>
        /// <param name="ID">主键ID</param>
        /// <param name="Company">年份</param>
        /// <param name="CompanyName">申报部门</param>
        /// <param name="TextbookName">教材名称</param>
        /// <param name="Content">培训内容</param>
        /// <param name="Suitable">适用对象</param>
        /// <param name="TextbookFormat">教材形式（纸质教材或电子教材）</param>
        /// <param name="DevelopmentTime">编写或开发时间（上半年或下半年）</param>
        /// <param name="DevelopmentForm">开发形式（自主开发/合作开发）</param>
        /// <param name="YearInfo">年份</param>
        /// <param name="Popularize">是否可推广（1推广2不可推广）</param>
        /// <param name="LeadDepartment">牵头单位</param>
        /// <param name="EditorInChief">主编</param>
        /// <param name="ParticipatingUnit">参与编写单位（限该年度教材开发参与单位）</param>
        /// <param name="AuditState">审核状态（1通过2未提交）</param>
        /// <param name="Creator">创建人</param>
        /// <param name="AddTime">创建时间</param>
        /// <param name="UpdatePerson">更新人</param>
        /// <param name="UpdateTime">更新时间</param>
        /// <param name="DelSign">是否删除（0否1是）</param>
        /// <param name="ViewFormId">查看表单ID</param>
        /// <param name="EditFormId">新增编辑表单ID</param>
        /// <param name="ExtendData">扩展的数据</param>
        /// <param name="IsTextbooks">指示是否进行CompanyName的搜索</param>
        /// <param name="SrchText">查询的关键词</param>
        /// <param name="pageInfo">分页对象，包含此次查询的导航信息</param>
		public static List<T> Search<T>(string customerToken, Guid? ID = null, string Company = null, string CompanyName = null, string TextbookName = null, string Content = null, string Suitable = null, string TextbookFormat = null, string DevelopmentTime = null, string DevelopmentForm = null, int? YearInfo = null, int? Popularize = null, string LeadDepartment = null, string EditorInChief = null, string ParticipatingUnit = null, int? AuditState = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, Guid? ViewFormId = null, Guid? EditFormId = null, string ExtendData = null, bool IsTextbooks = false, string SrchText = null, PageInfo pageInfo = null) where T : Model.Requirement.RequireTextbookDevelopment, new()
		{
			// IsTextbooks and SrchText are passed along with the field filters; how they combine
			// is decided by the DAL.
			return dal.Search<T>(customerToken, ID, Company, CompanyName, TextbookName, Content, Suitable, TextbookFormat, DevelopmentTime, DevelopmentForm, YearInfo, Popularize, LeadDepartment, EditorInChief, ParticipatingUnit, AuditState, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, ViewFormId, EditFormId, ExtendData, IsTextbooks, SrchText, pageInfo);
		}

		#endregion

		#region IAuditable接口实现

		/// <summary>
		/// 获得审核状态
		/// </summary>
		/// <param name="proj_id">项目Id</param>
		/// <param name="companyId">项目申报公司Id</param>
		/// <returns>当前审核状态</returns>
		public IAuditBase GetAuditModel(Guid proj_id, string companyId)
		{
			// If the company has no related customer, the null-conditional yields a null token,
			// which is still passed on to the lookup.
			string customerToken = Customer.GetRelatedCustomer(companyId)?.CustomerToken;
			return GetModel(customerToken, proj_id);
		}

		/// <summary>
		/// 领域模型审核完成后回调
		/// </summary>
		/// <param name="proj_id">领域模型ID</param>
		/// <param name="type_id">领域模型对应的TaskID</param>
		/// <param name="projCompany">项目申报公司</param>
		public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
		{
			// The customer is resolved from the declaring company, because the audit callback
			// supplies no token.
			string customerToken = Customer.GetRelatedCustomer(projCompany)?.CustomerToken;
			// GetModel returns null when the record is not found; the AuditState read below then
			// throws a NullReferenceException.
			Model.Requirement.RequireTextbookDevelopment requireTextbookDevelopment = GetModel(customerToken, proj_id);
			// A topic exchange lets subscribers filter by customer or by result through wildcard
			// routing keys.
			var publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<Model.Requirement.RequireTextbookDevelopment>(new PublishSetting<Model.Requirement.RequireTextbookDevelopment>
			{
				ExchangeType = ExchangeTypeEnum.Topic,
				MessageTypeId = Model.Requirement.RequireTextbookDevelopment.MessageTypeId
			});

			//发送消息的routingkey：客户编码+"."+审批状态
			var routingkey = customerToken + "." + ((Audit.Model.Constants.StepResult)requireTextbookDevelopment.AuditState).ToString();
			// For example, token "abc" with a state that casts to a member named Pass gives
			// routing key "abc.Pass". A state with no matching enum member gives its number
			// instead.
			publisher.MessagePublish(requireTextbookDevelopment, routingkey);
		}
		#endregion
	}
}
