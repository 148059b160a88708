/*
 * Static data access for training plan records, plus the audit callbacks. The basic methods
 * forward to one IPlan data-access instance. GetModel takes the first Search result, and
 * GetModelByCache keeps that result in the in-process cache by plan id. When an audit completes,
 * OnAuditCompleted resolves the customer token from a company id. It then gives the plan's first
 * detail a class code, links the plan to its module's summary node, saves both, and publishes the
 * plan on a topic exchange.
 */
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.IDAL.Plan;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Cache;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Plan
{
    /// <summary>
    /// 培训计划信息表
    /// </summary>
    public class Plan : Audit.Model.IAuditable
    {
        /// <summary>
        /// Created once and shared by every static method and the audit callbacks.
        /// </summary>
        private static readonly IPlan dal = DataAccess.CreatDalInstace<IPlan>();
        #region  BasicMethod
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public static bool Exists(string customerToken, Guid PlanId, Guid? LevelPlanId = null, string MoudleCode = null, int? YearInfo = null, string CompanyID = null)
        {
            return dal.Exists(customerToken, PlanId, LevelPlanId, MoudleCode, YearInfo, CompanyID);
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan model)
        {
            return dal.Add(customerToken, model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan model)
        {
            return dal.Update(customerToken, model);
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid PlanId, Guid? LevelPlanId = null, string MoudleCode = null, int? YearInfo = null, string CompanyID = null)
        {
            return dal.Delete(customerToken, PlanId, LevelPlanId, MoudleCode, YearInfo, CompanyID);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan GetModel(string customerToken,Guid PlanId, Guid? LevelPlanId = null, string MoudleCode = null, int? YearInfo = null, string CompanyID = null)
        {

            // Always searches with CompanyBool true. An empty result gives null rather than an
            // exception.
            var values = Search<TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan>(customerToken, PlanId, LevelPlanId: LevelPlanId, MoudleCode: MoudleCode, YearInfo: YearInfo, CompanyID: CompanyID, CompanyBool: true);

            if (values.Count > 0)
                return values[0];
            else
                return null;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan GetModelByCache(string customerToken, Guid PlanId, Guid? LevelPlanId = null, string MoudleCode = null, int? YearInfo = null, string CompanyID = null)
        {
            // The key holds only PlanId, e.g. "PlanModel-" followed by the guid. GetModel runs
            // only when nothing is cached under that key, so the other filters affect only the
            // first load.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache($"PlanModel-{PlanId}", key => GetModel(customerToken, PlanId, LevelPlanId, MoudleCode, YearInfo, CompanyID));
        }

        /// <summary>
        /// Passes every filter to the data-access instance unchanged. T must be the plan model or a
        /// subclass with a parameterless constructor.
        /// </summary>
        public static List<T> Search<T>(string customerToken, Guid? PlanId = null, Guid? LevelFlowId = null, Guid? LevelPlanId = null, string LevelPlan = null, string MoudleCode = null, int? YearInfo = null, string CompanyID = null, string AccountNumber = null, int? AuditState = null, int? SumPublishState = null, string PublishPerson = null, string Creator = null, DateTime? AddTime = null, DateTime? UpdateTime = null, string UpdatePerson = null, int? DelSign = null, Guid? PlanYearId = null, bool CompanyBool = true, Guid? PlanSummaryId = null, string SummaryStage = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan, new()
        {
            return dal.Search<T>(customerToken, PlanId, LevelFlowId, LevelPlanId, LevelPlan, MoudleCode, YearInfo, CompanyID, AccountNumber, AuditState, SumPublishState, PublishPerson, Creator, AddTime, UpdateTime, UpdatePerson, DelSign, PlanYearId, CompanyBool, PlanSummaryId, SummaryStage, pageInfo);
        }



        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        /// <param name="proj_id">要求是fs_proj的proj_id</param>
        /// <param name="companyId">接收实体的单位ID</param>
        /// <returns>接口对象实体</returns>
        public TortaVia.NetTrmp.Audit.Model.IAuditBase GetAuditModel(Guid proj_id, string companyId)
        {
            // When no customer is related to the company, the token is null and is passed on as
            // null.
            var customerToken = NetTrmp.Common.BLL.Customer.GetRelatedCustomer(companyId)?.CustomerToken;
            return GetModel(customerToken, proj_id);
        }

        /// <summary>
        /// 审核完成
        /// </summary>
        /// <param name="proj_id">要求是fs_proj的proj_id</param>
        /// <param name="type_id">流程区分Id</param>
        /// <param name="projCompany">所在公司</param>
        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            var customerToken = NetTrmp.Common.BLL.Customer.GetRelatedCustomer(projCompany)?.CustomerToken;
            // Loaded before any changes. Its AuditState builds the routing key, and this object is
            // what gets published.
            var model = GetModel(customerToken, proj_id);

            var publisher = NetTrmp.NetTrmpEnvironment.MessageQueue.CreatPublisher<TrainPlan.Model.Plan.Plan>(new MessageQueue.PublishSetting<TrainPlan.Model.Plan.Plan>
            {
                ExchangeType = MessageQueue.ExchangeTypeEnum.Topic,
                MessageTypeId =TrainPlan.Model.Plan.Plan.MessageTypeId,
            });

            // The key is the token, a dot, and the StepResult name. An AuditState with no matching
            // enum member prints as its number, e.g. "t.5".
            var routingKey = customerToken + "." + ((Audit.Model.Constants.StepResult)model.AuditState).ToString();
            // Only the plan's first detail receives a class code.
            var planDetail = TortaVia.NetTrmp.TrainPlan.BLL.Plan.PlanDetail.Search<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail>(customerToken, PlanId: model.PlanId)?.FirstOrDefault();


            // A null detail or any PlanType other than 1 skips code assignment.
            if (planDetail?.PlanType == 1)
            {
                if (customerToken == "nettrmp.app.customer.braratia")
                {
                    // For this customer, a result of 1 builds the code with GetClassCode. Any
                    // other value becomes the code as text, e.g. 7 gives "7". Other customers get
                    // the code from GetCurrencyCode, using company type and order number.
                    int planOderOver = TortaVia.NetTrmp.TrainPlan.BLL.Plan.PlanDetail.GetPlanOrder(customerToken, planDetail.BusinessType, planDetail.YearInfo);
                    if (planOderOver == 1)
                    {
                        planDetail.ClassCode = PlanDetail.GetClassCode(planDetail.BusinessType, planDetail.YearInfo, planOderOver);
                    }
                    else
                    {
                        planDetail.ClassCode = planOderOver.ToString();
                    }
                }
                else
                {
                    planDetail.ClassCode = TortaVia.NetTrmp.TrainPlan.BLL.Plan.PlanDetail.GetCurrencyCode(customerToken, planDetail.CompanyType, planDetail.OrderNum, planDetail);
                }
            }

            // Written back whatever the PlanType.
            TortaVia.NetTrmp.TrainPlan.BLL.Plan.PlanDetail.Update(customerToken, planDetail);


            var PlanInfo = Plan.GetModel(customerToken, proj_id);
            if (PlanInfo != null)
            {

                // MoudleCode must parse as an integer for the summary node lookup.
                int moudleCode = Convert.ToInt32(PlanInfo.MoudleCode);
                //为计划添加层级
                var summaryModel = TortaVia.NetTrmp.TrainPlan.BLL.Summary.SummaryNode.Search<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode>(customerToken, null, null, null, null, moudleCode)?.FirstOrDefault();
                if (summaryModel != null)
                {
                    // Replaces the empty LevelFlowId the import set, using the first summary node
                    // found for the module.
                    PlanInfo.LevelFlowId = summaryModel.SummaryNodeId;
                }
            }
            // The plan is saved before publishing. The message carries model from the start of the
            // method, not PlanInfo.
            Plan.Update(customerToken, PlanInfo);
            publisher.MessagePublish(model, routingKey);
        }
        #endregion  BasicMethod
    }
}
