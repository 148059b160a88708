/*
 * Business-layer wrapper for plan-year records (the PlanId model). Every data call goes to one
 * shared IPlanId data-access object, and single-record reads can come from the in-process cache
 * under "PlanIdModel-" plus the plan-year id, a key that Update and Delete evict. Two checks
 * support the submission flow: one blocks a summary submit while a plan under a level has details
 * but is not in AuditState 1, and the other validates the summary tree before a plan is added. As
 * an IAuditable, it loads the audited record and, once the audit completes, rewrites the ClassCode
 * of approved plan details before publishing the plan record to a topic exchange.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using TortaVia.Cache;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using static TortaVia.NetTrmp.Audit.Model.Constants;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.BLL.Summary;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.Plan;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using TortaVia.NetTrmp.TrainPlan.Model.Implement;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using TortaVia.NetTrmp.TrainPlan.Model.Summary;
using TortaVia.NetTrmp.TrainPlan.Model.YearResolve;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Plan
{
    /// <summary>
    ///计划单
    /// </summary>
    public class PlanId : IAuditable
    {
        /// <summary>
        /// Created once when the type is initialised and shared by every static method; the
        /// instance audit callbacks reach it through GetModel.
        /// </summary>
        private static readonly IPlanId dal = DALFactory.DataAccess.CreatDalInstace<IPlanId>();
        #region  BasicMethod

        /// <summary>
        ///添加计划单前是否已存在
        /// </summary>
        public static bool Exists(string customerToken, Guid PlanYearId, string MoudleCode = null, int? YearInfo = null, string CompanyID = null)
        {
            return dal.Exists(customerToken, PlanYearId, MoudleCode, YearInfo, CompanyID);
        }

        /// <summary>
        ///增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        ///更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId model)
        {
            bool result = dal.Update(customerToken, model);
            // The cache entry is removed after the write whatever its result, so the next
            // GetModelByCache call reloads the record instead of returning the copy from before
            // the update.
            NetTrmpEnvironment.InProcessCache.Remove("PlanIdModel-" + model.PlanYearId);
            return result;
        }

        public static bool Delete(string customerToken, Guid PlanYearId, string MoudleCode = null, int? YearInfo = null, string CompanyID = null)
        {
            bool result = dal.Delete(customerToken, PlanYearId, MoudleCode, YearInfo, CompanyID);
            // Eviction uses only the plan-year id, the same key GetModelByCache builds, so the
            // other filter arguments play no part in it.
            NetTrmpEnvironment.InProcessCache.Remove("PlanIdModel-" + PlanYearId);
            return result;
        }


        /// <summary>
        ///得到一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId GetModel(string customerToken, Guid PlanYearId, string MoudleCode = null, int? YearInfo = null, string CompanyID = null)
        {
            // No DelSign filter is passed, so this uses the first row the data layer returns for
            // these filters, and returns null when none match.
            var model = Search<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId>(customerToken, PlanYearId: PlanYearId, MoudleCode: MoudleCode, YearInfo: YearInfo, CompanyID: CompanyID);
            if (model.Count > 0) return model[0];
            else return null;
        }


        /// <summary>
        ///得到一个对象实体（带缓存）
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId GetModelByCache(string customerToken, Guid PlanYearId, string MoudleCode = null, int? YearInfo = null, string CompanyID = null)
        {
            // The key holds only the plan-year id, so a later call with the same id but different
            // MoudleCode, YearInfo or CompanyID values gets the entry cached by the first call.
            string key = "PlanIdModel-" + PlanYearId;
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, k => GetModel(customerToken, PlanYearId, MoudleCode, YearInfo, CompanyID));
        }


        public static List<T> Search<T>(string customerToken, Guid? PlanYearId = null, string MoudleCode = null, int? YearInfo = null, string CompanyID = null,
            string Creator = null, DateTime? AddTime = null, DateTime? UpdateTime = null, string UpdatePerson = null, int? DelSign = null, string LevelPlan = null, Guid? LevelPlanId = null, Guid? LevelFlowId = null, int? AuditState = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId, new()
        {
            return dal.Search<T>(customerToken, PlanYearId: PlanYearId, MoudleCode: MoudleCode, YearInfo: YearInfo, CompanyID: CompanyID, Creator: Creator, AddTime: AddTime, UpdateTime: UpdateTime, UpdatePerson: UpdatePerson, DelSign: DelSign, LevelPlan: LevelPlan, LevelPlanId: LevelPlanId, LevelFlowId: LevelFlowId, AuditState: AuditState, pageInfo: pageInfo);
        }
        #endregion  BasicMethod

        #region  ExtensionMethod
        /// <summary>
        /// 判断各计划是否达到汇总人汇总要求
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="companyType"></param>
        /// <param name="levelPlanId"></param>
        /// <param name="yearInfo"></param>
        /// <param name="sErrorMsg"></param>
        /// <returns></returns>
        public static bool VerifyDataWhenSumSubmit(string customerToken, string companyType, Guid levelPlanId, int yearInfo, out string sErrorMsg)
        {
            sErrorMsg = string.Empty;
            // Loads the non-deleted plans whose LevelPlan is the given company type, under the
            // given level plan and year.
            var planList = Plan.Search<TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan>(customerToken, LevelPlan: companyType, LevelPlanId: levelPlanId, YearInfo: yearInfo, DelSign: 0);
            if (planList.Count > 0)
            {
                StringBuilder companyName = new StringBuilder();
                foreach (var plan in planList)
                {
                    if (plan.AuditState != 1)
                    {
                        var planDetails = PlanDetail.Search<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail>(customerToken, PlanId: plan.PlanId);

                        if (planDetails.Count > 0)
                        {
                            // The unit name comes from the first detail row's ClassName, wrapped
                            // in quotes and followed by a 、 separator; for example, a unit named A
                            // is appended as “A”、.
                            companyName.AppendFormat("“{0}”、", planDetails[0].ClassName);
                        }
                        // The method returns as soon as one name has been appended, so the message
                        // names a single unit, while an unapproved plan with no details adds
                        // nothing and the loop goes on.
                        if (companyName.Length > 0)
                        {
                            // Substring(0, Length - 1) drops the trailing separator.
                            sErrorMsg = companyName.ToString().Substring(0, companyName.ToString().Length - 1) + "等单位已申报计划，但未审核通过！【详情请查看“各计划提交状态表”】\n提交失败，请核实！";
                            return false;
                        }
                    }
                }
            }
            sErrorMsg = string.Empty;
            return true;
        }

        /// <summary>
        /// 云计划新增时候验证数据
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="levelTypeId"></param>
        /// <param name="moudleType"></param>
        /// <param name="companyId"></param>
        /// <param name="firstSummaryNodeId"></param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        public static bool IsCanAddPlan(string customerToken, int yearInfo, Guid levelTypeId, int moudleType, string companyId, out Guid firstSummaryNodeId, out string errorMsg)
        {
            #region 汇总树验证部分
            bool flag = true;
            // The summary tree is validated first; on failure its message is returned unchanged
            // and the out node id is Guid.Empty.
            if (!Utility.ValidateSummaryInfo(customerToken, levelTypeId, moudleType, companyId, out Guid companyTypeId, out OrderedSummaryNode orderedSummaryNode, out string errorInfomation))
            {
                firstSummaryNodeId = Guid.Empty;
                errorMsg = errorInfomation;
                flag = false;
            }
            else
            {
                if (orderedSummaryNode != null)
                {
                    // The right to fill or submit is checked against the first node of the ordered
                    // summary chain, with 0 as the third argument.
                    firstSummaryNodeId = orderedSummaryNode.OrderedNodes.First().SummaryNodeId;
                    string errorMassage;
                    if (PlanYear.PlanYear.IsHasRightToFillOrToSubmit(customerToken, firstSummaryNodeId, 0, companyId, levelTypeId, yearInfo, out errorMassage))
                    {
                        errorMsg = "";
                        flag = true;
                    }
                    else
                    {
                        // The name reported by the right check is placed in a message saying this
                        // level's yearly plan is finished and cannot be filled again.
                        errorMsg = "当前级别的年度计划【" + errorMassage + "】已完成，无法再次填报！";
                        flag = false;
                    }
                }
                else
                {
                    // With no ordered summary chain there is nothing to check, so adding is
                    // allowed and the out id stays Guid.Empty.
                    firstSummaryNodeId = Guid.Empty;
                    errorMsg = "";
                    flag = true;
                }
            }
            #endregion                     

            return flag;
        }
        #endregion

        public IAuditBase GetAuditModel(Guid proj_id, string companyId)
        {
            // The customer token is resolved from the company id. When no related customer is
            // found, the token is null and proj_id is still looked up as a plan-year id.
            var customerToken = TortaVia.NetTrmp.Common.BLL.Customer.GetRelatedCustomer(companyId)?.CustomerToken;
            return GetModel(customerToken, proj_id);
        }

        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            var customerToken = TortaVia.NetTrmp.Common.BLL.Customer.GetRelatedCustomer(projCompany)?.CustomerToken;
            var plan = GetModel(customerToken, proj_id);
            // The publisher targets a topic exchange tagged with the model's message type id, so
            // subscribers can filter on the routing key built below.
            var publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId>(new PublishSetting<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId>() { ExchangeType = ExchangeTypeEnum.Topic, MessageTypeId = TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId.MessageTypeId });
            // The routing key is the customer token, a dot, and the audit state cast to
            // StepResult; an enum prints as its member name, or as the plain number when no member
            // has that value.
            string routekey = $"{customerToken}.{(TortaVia.NetTrmp.Audit.Model.Constants.StepResult)plan.AuditState}";

            // All detail rows of this plan year come back as a DataTable, which ToTableList
            // reduces to the few fields used here.
            var planDeailtList = PlanDetail.GetPlanData(customerToken, null, null, null, null, false, planYearId: proj_id);

            // 这里的意思是通过顺序设置主键，该过程必须按照顺序，不然主键设置就不正确，所以要预先排序
            var planDetailTableList = ToTableList(planDeailtList, customerToken).OrderByDescending(a => a.OrderNum).Where(a => a.AuditState == 1).ToList();
            // Only details in AuditState 1 are renumbered, highest OrderNum first; a null OrderNum
            // sorts last in descending order.
            foreach (var item in planDetailTableList)
            {
                // The order number is read separately for each item inside the loop, after the
                // updates for earlier items have been written, using the item's business type and
                // year.
                var orderNum = PlanDetail.GetPlanOrder(customerToken, item.BusinessType, item.YearInfo);
                var model = PlanDetail.GetModel(customerToken, item.PlanDetailId);
                if (model != null)
                {
                    if (orderNum == 1)
                    {
                        // Order 1 takes its class code from GetClassCode; any other order number
                        // becomes the class code as plain text, so 3 gives "3".
                        model.ClassCode = PlanDetail.GetClassCode(item.BusinessType, item.YearInfo, orderNum);
                    }
                    else
                    {
                        model.ClassCode = orderNum.ToString();
                    }
                }
                PlanDetail.Update(customerToken, model);
            }
            publisher.MessagePublish(plan, routekey);
        }

        #region 施工代码
        /// <summary>
        /// Only the id, year, business type, order number and audit state are copied. All other
        /// PlanDetail fields keep their defaults.
        /// </summary>
        public List<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail> ToTableList(System.Data.DataTable data, string customerToken)
        {
            List<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail> modelList = new List<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail>();
            foreach (System.Data.DataRow dr in data.Rows)
            {
                TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail model = new TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail();

                // Field<T> with a non-nullable type throws when the column holds DBNull, so
                // PlanDetailId, YearInfo and AuditState must be present, and only OrderNum may be
                // null.
                model.PlanDetailId = dr.Field<Guid>("PlanDetailId");
                model.YearInfo = dr.Field<int>("YearInfo");
                model.BusinessType = dr.Field<string>("BusinessType");
                model.OrderNum = dr.Field<int?>("OrderNum");
                model.AuditState = dr.Field<int>("AuditState");

                modelList.Add(model);
            }
            return modelList;
        }
        #endregion
    }
}
