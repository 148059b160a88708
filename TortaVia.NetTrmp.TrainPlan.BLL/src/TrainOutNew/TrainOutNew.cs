/*
 * Business layer for external training records. CRUD and search calls go straight to one data
 * access instance, created when the class is first used. The audit workflow also uses this class:
 * both audit callbacks resolve a customer token from a company id, then load the record through
 * GetModel by its TrainSummary value. When an audit finishes, the record is published on a topic
 * exchange under a route key built from that token and one of its audit states.
 */
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainOutNew;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Common.BLL.Email;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew;
using Microsoft.Extensions.Configuration;
using StepResult = TortaVia.NetTrmp.Audit.Model.Constants.StepResult;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainOutNew
{
    public class TrainOutNew : IAuditable
    {
        /// <summary>
        /// The instance audit methods use this same static instance as the static calls.
        /// </summary>
        private static readonly ITrainOutNew dal = DataAccess.CreatDalInstace<ITrainOutNew>();
        #region  基本方法 

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutNew model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutNew model)
        {
            // The cached entry for this TrainOutId is removed before the write, so a later cached
            // read loads the updated row instead of the old copy.
            DeleteCache(customerToken, model.TrainOutId);
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid TrainOutId)
        {
            return dal.Delete(customerToken, TrainOutId);
        }
        public static TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutNew GetModel(string customerToken, Guid? TrainOutId = null, string CompanyId = null, Guid? TrainSummary = null)
        {
            // Arguments are positional: TrainOutId, CompanyId and TrainSummary fill their slots,
            // DelSign is fixed at 0 and the other slots stay null. The result is the first match,
            // or null when the search returns null or an empty list.
            return Search<TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutNew>(customerToken, TrainOutId, null, null, null, null, null, CompanyId, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, 0, null, TrainSummary)?.FirstOrDefault();
        }

        /// <summary>
        /// 从缓存中删除一条数据
        /// </summary>
        public static void DeleteCache(string customerToken, Guid TrainOutId)
        {
            // The key is built from TrainOutId alone; customerToken plays no part in it.
            var cacheKey = "TrainOutNewModel-" + TrainOutId;
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }
        public static List<T> Search<T>(string customerToken, Guid? TrainOutId=null, string Username = null, string Name = null, string Sex = null, string PositionRank = null, string JobTitle = null, string CompanyId = null, string ProjCompany = null, string ProjName = null, DateTime? BeginTime = null, DateTime? EndTime = null, decimal? CostBudgeting = null, int? OutTrainType = null, Guid? ProgrammeId = null, string UserType = null, int? TravelBusin = null, int? AuditState = null, int? PAuditState = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, Guid? ViewFormId = null,Guid? TrainSummary=null,PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutNew, new()
        {
            // Filters are forwarded by position, so their order must match the data access Search
            // signature.
            return dal.Search<T>(customerToken,TrainOutId, Username, Name, Sex, PositionRank, JobTitle, CompanyId, ProjCompany, ProjName, BeginTime, EndTime, CostBudgeting, OutTrainType, ProgrammeId, UserType, TravelBusin, AuditState, PAuditState, Creator, AddTime, UpdatePerson, UpdateTime, DelSign,TrainSummary, pageInfo);
        }
        #endregion 基本方法

        #region  拓展方法
        public static DataTable GetTrainOutList(string customerToken, IEnumerable<Guid> ProjIds)
        {
            return dal.GetTrainOutList(customerToken, ProjIds);
        }

        // 获取外出批次数（同类外出及非同类外出）
        public static DataTable GetStatisticsList(string customerToken, DateTime? BeginTime, DateTime? EndTime, string UserType)
        {
            return dal.GetStatisticsList(customerToken, BeginTime, EndTime, UserType);
        }
        #endregion 拓展方法

        #region 工作流Audit
        public IAuditBase GetAuditModel(Guid proj_id, string companyId)
        {
            // The token comes from the customer linked to companyId; when no customer is found it
            // is null and the lookup runs with a null token.
            var customerToken = NetTrmp.Common.BLL.Customer.GetRelatedCustomer(companyId)?.CustomerToken;
            // The fourth GetModel argument is TrainSummary, so proj_id is matched against
            // TrainSummary rather than TrainOutId.
            return GetModel(customerToken, null, null, proj_id);
        }

        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            var customerToken = NetTrmp.Common.BLL.Customer.GetRelatedCustomer(projCompany)?.CustomerToken;
            var model = GetModel(customerToken, null, null, proj_id);
            var pub = NetTrmpEnvironment.MessageQueue.CreatPublisher(new TortaVia.MessageQueue.PublishSetting<TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutNew>()
            {
                ExchangeType = TortaVia.MessageQueue.ExchangeTypeEnum.Topic,
                MessageTypeId = TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutNew.MessageTypeId
            });

            // When the loaded record carries a TrainSummary, PAuditState decides the route key;
            // otherwise AuditState does.
            if (model.TrainSummary != null)
            {
                // The key is the token, a dot, then the StepResult member name for the state. An
                // integer with no matching member renders as its digits, and a null token leaves
                // the key starting with the dot.
                var routeKey = customerToken + "." + ((StepResult)model.PAuditState).ToString();
                pub.MessagePublish(model, routeKey);
            }
            else
            {
                var routeKey = customerToken + "." + ((StepResult)model.AuditState).ToString();
                pub.MessagePublish(model, routeKey);
            }
        }
        #endregion
    }
}
