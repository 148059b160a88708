/*
 * Business layer for employee salary records. It gives static add, update, delete, existence and
 * search calls that pass straight to a data-access object, plus a cached single-record lookup. It
 * also takes part in auditing through IAuditable: it supplies the record being audited and, once
 * an audit finishes, publishes the updated record to the message queue. Both audit callbacks first
 * turn the project's company into a tenant token, which every data call takes as its first
 * argument.
 */
using System;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp40;
using TortaVia.NetTrmp.TrainPlan.BLL.Common;

using TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement;
using TortaVia.NetTrmp.TrainPlan.Model.Cost;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.Logger;
using TortaVia.Cache;
using Customer = TortaVia.NetTrmp.Common.BLL.Customer;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Cost
{
    /// <summary>
    /// 员工工资。 
    /// </summary>
    public class Salary : IAuditable
    {
        /// <summary>
        /// A single data-access instance is created once, by the factory, and shared by all static
        /// methods.
        /// </summary>
        private static readonly ISalary dal = DataAccess.CreatDalInstace<ISalary>();

        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public static bool Exists(string customerToken, Guid ID)
        {
            return dal.Exists(customerToken, ID);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Cost.Salary model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>Update
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Cost.Salary model)
        {
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid ID)
        {
            return dal.Delete(customerToken, ID);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.Cost.Salary GetModel(string customerToken, Guid ID)
        {
            // Single lookup goes through Search filtered by ID. It returns the first match, or
            // null when nothing matches.
            var result = Search<TortaVia.NetTrmp.TrainPlan.Model.Cost.Salary>(customerToken, ID);
            return result.Length > 0 ? result[0] : null;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.Cost.Salary GetModelByCache(string customerToken, Guid ID)
        {
            // The cache key is built from the ID alone, for example "SalaryModel-" followed by the
            // GUID text.
            string cacheKey = "SalaryModel-" + ID;
            var objModel = NetTrmpEnvironment.InProcessCache.Get(cacheKey) as TortaVia.NetTrmp.TrainPlan.Model.Cost.Salary;

            // Only found records are cached, so a missing ID goes back to the database on every
            // call.
            if (objModel == null)
            {
                objModel = GetModel(customerToken, ID);
                if (objModel != null)
                {
                    // A cached record is not refreshed by Update or Delete in this class. Later
                    // reads may return the stored copy.
                    NetTrmpEnvironment.InProcessCache.Insert(cacheKey,objModel);
                }
            }
            return objModel;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public static T[] Search<T>(string customerToken, Guid? ID = null, string ProjType = null, string Company = null, string CompanyName = null, DateTime? RegistTime = null, bool IsSearchCost = false, decimal? Cost = null, bool IsSearchPeopleType = false, string PeopleType = null, bool IsSearchApplyUsername = false, string ApplyUsername = null, bool IsSearchApplyName = false, string ApplyName = null, bool IsSearchContent = false, string Content = null, bool IsSearchAuditState = false, int? AuditState = null, string Creator = null, Nullable<DateTime> AddTime = null, bool IsSearchUpdateTime = false, Nullable<DateTime> UpdateTime = null, bool IsSearchUpdatePerson = false, string UpdatePerson = null, int? DelSign = null, Nullable<Guid> ViewFormId = null, Nullable<Guid> EditFormId = null, bool IsSearchExtendData = false, string ExtendData = null, bool IsSearchProjName = false, string ProjName = null, int? Year = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.Cost.Salary, new()
        {
            // Passes every filter through unchanged. Each IsSearch flag sits before the value it
            // pairs with, in the order the data layer expects.
            return dal.Search<T>(customerToken, ID, ProjType, Company, CompanyName, RegistTime, IsSearchCost, Cost, IsSearchPeopleType, PeopleType, IsSearchApplyUsername, ApplyUsername, IsSearchApplyName, ApplyName, IsSearchContent, Content, IsSearchAuditState, AuditState, Creator, AddTime, IsSearchUpdateTime, UpdateTime, IsSearchUpdatePerson, UpdatePerson, DelSign, ViewFormId, EditFormId, IsSearchExtendData, ExtendData, IsSearchProjName, ProjName, Year, pageInfo);
        }

        #endregion BasicMethod

        #region IAuditable 成员

        /// <summary>
        /// 审核后续处理
        /// </summary>
        /// <param name="proj_id"></param>
        /// <param name="type_id"></param>
        /// <param name="projCompany">项目所属公司</param>
        public void OnAuditCompleted(Guid proj_id, Guid type_id,string projCompany)
        {
            // 获取租户
            string customerToken = Customer.GetUserCustomerTokenByCompany(projCompany);

            // Reloads the record straight from the data layer rather than from the cache, so the
            // published message carries the audit state as currently stored.
            TortaVia.NetTrmp.TrainPlan.Model.Cost.Salary Model = GetModel(customerToken, proj_id);
            // The publisher sends on a topic exchange, tagged with the Salary message type id.
            var pub = NetTrmpEnvironment.MessageQueue.CreatPublisher<TortaVia.NetTrmp.TrainPlan.Model.Cost.Salary>(new TortaVia.MessageQueue.PublishSetting<TortaVia.NetTrmp.TrainPlan.Model.Cost.Salary>()
            {
                ExchangeType = TortaVia.MessageQueue.ExchangeTypeEnum.Topic,
                MessageTypeId = TortaVia.NetTrmp.TrainPlan.Model.Cost.Salary.MessageTypeId
            });

            // The routing key is "<record ID>.<audit result>". The stored audit state is cast to
            // Constants.StepResult, and an enum formats as its member name when the value is
            // defined, or as the number otherwise.
            string routingKey = string.Format("{0}.{1}", Model.ID, (Constants.StepResult)Model.AuditState.Value);
            pub.MessagePublish(Model, routingKey);
        }

        /// <summary>
        /// 获取审核项目的实体
        /// </summary>
        /// <param name="proj_id"></param>
        /// <param name="projCompany">项目所属公司</param>
        /// <returns></returns>
        public IAuditBase GetAuditModel(Guid proj_id, string projCompany)
        {
            // 获取租户
            string customerToken = Customer.GetUserCustomerTokenByCompany(projCompany);

            // Uses the cached lookup, so it can return a copy stored before the latest change.
            return GetModelByCache(customerToken, proj_id);
        }
        #endregion
    }
}
