/*
 * Business layer for external training programmes. CRUD, search, plan data and combined
 * user-and-cost saves all go to one data access instance created for the class. GetModel takes the
 * first row of a Search with DelSign fixed at 0. The audit callbacks use GetModel to load the
 * programme by ProgrammeId, after resolving a customer token from a company id. When an audit
 * finishes, the programme is published on a topic exchange under a route key made of that token
 * and its AuditState.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainPlanNew;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Principal;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew;
using StepResult = TortaVia.NetTrmp.Audit.Model.Constants.StepResult;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainOutNew
{
    public class TrainOutProgramme : IAuditable
    {
        private static readonly ITrainOutProgramme dal = DataAccess.CreatDalInstace<ITrainOutProgramme>();
        #region  基本方法

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutProgramme model)
        {
            return dal.Add(customerToken, model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutProgramme model)
        {
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid ProgrammeId)
        {
            return dal.Delete(customerToken, ProgrammeId);
        }
        public static TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutProgramme GetModel(string customerToken, Guid? ProgrammeId = null, Guid? PlanDetailId = null)
        {
            // ProgrammeId and PlanDetailId are the only caller filters. The eleven nulls cover
            // Company through UpdateTime and the 0 fills DelSign, so the result is the first match
            // or null.
            return Search<TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutProgramme>(customerToken, ProgrammeId, PlanDetailId, null, null, null, null, null, null, null, null, null, null, null, 0)?.FirstOrDefault();
        }
        /// <summary>
        /// 从缓存中删除一条数据
        /// </summary>
        public static void DeleteCache(string customerToken, Guid ProgrammeId)
        {
            // Only ProgrammeId forms the key; customerToken is not used.
            var cacheKey = "TrainOutProgrammeModel-" + ProgrammeId;
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }
        public static List<T> Search<T>(string customerToken, Guid? ProgrammeId = null, Guid? PlanDetailId = null, string Company = null, string PlanTime = null, int? PeopleCount = null, string Place = null, string Content = null, decimal? CostBudgeting = null, int? AuditState = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, Guid? ViewFormId = null, Guid? EditFormId = null, string ExtendData = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutProgramme, new()
        {
            // Every filter, including ViewFormId, EditFormId and ExtendData, is forwarded by
            // position, so the order must match the data access Search.
            return dal.Search<T>(customerToken, ProgrammeId, PlanDetailId, Company, PlanTime, PeopleCount, Place, Content, CostBudgeting, AuditState, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, ViewFormId, EditFormId, ExtendData, pageInfo);
        }
        /// <summary>
        /// The plan query is handed straight to the data access layer, and paging comes in through
        /// pageInfo.
        /// </summary>
        public static DataTable GetPlanData(string customerToken, string CompanyType, Guid? LevelPlanId, int? YearInfo, int? PlanType, Guid? SrcId, string ClassName, string FormType, int? PlanAuditState, string ChargerId, string companyId, PageInfo pageInfo) => dal.GetPlanData(customerToken, CompanyType, LevelPlanId, YearInfo, PlanType, SrcId, ClassName, FormType, PlanAuditState, ChargerId, companyId, pageInfo);
        /// <summary>
        /// The programme, the participant list and the cost list all go to the data access layer in
        /// a single call, and its result is returned unchanged.
        /// </summary>
        public static bool SaveUserCostData(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutProgramme programme, List<TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOuUserInfo> userInfo, List<TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutCostNew> trainOutCost) => dal.SaveUserCostData(customerToken, programme, userInfo, trainOutCost);
        #endregion  基本方法

        #region 工作流Audit
        public IAuditBase GetAuditModel(Guid proj_id, string companyId)
        {
            // The token comes from the customer linked to companyId and is null when none is
            // found.
            var customerToken = NetTrmp.Common.BLL.Customer.GetRelatedCustomer(companyId)?.CustomerToken;
            // proj_id is read as ProgrammeId.
            return GetModel(customerToken, proj_id);
        }

        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            var customerToken = NetTrmp.Common.BLL.Customer.GetRelatedCustomer(projCompany)?.CustomerToken;
            var model = GetModel(customerToken, proj_id);
            var pub = NetTrmpEnvironment.MessageQueue.CreatPublisher(new TortaVia.MessageQueue.PublishSetting<TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutProgramme>()
            {
                ExchangeType = TortaVia.MessageQueue.ExchangeTypeEnum.Topic,
                MessageTypeId = TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutProgramme.MessageTypeId
            });

            // The route key is the token, a dot, then the StepResult member name of AuditState.
            // For example, token abc with a state whose member name is M gives abc.M, and a value
            // with no member renders as digits.
            var routeKey = customerToken + "." + ((StepResult)model.AuditState).ToString();
            // The model is published for every completed audit; the outcome is carried by the
            // key's second part and by the model itself.
            pub.MessagePublish(model, routeKey);
        }
        #endregion
    }
}
