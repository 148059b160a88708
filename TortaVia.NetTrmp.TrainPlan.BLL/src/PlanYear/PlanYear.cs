/*
 * Business rules for yearly plan records. Static methods wrap a data-access object from a factory
 * and add an in-process cache keyed by plan id. Each add also publishes a topic message. The fill
 * and submit checks walk a chain of summary nodes through their next-node links, and GetPlanYearId
 * and IsCanAddPlanYear use those checks to decide whether AddPlanYearInfo may create a new plan.
 * When an audit completes, OnAuditCompleted resolves a customer token from the company, and
 * CopyDataByID copies the plan, its details and their time rows to the target summary level
 * through CopyDetail. Update and Delete clear the cache entry before writing, so the next
 * GetModelByCache call reloads from the store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using TortaVia.Cache;

using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;

using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using static TortaVia.NetTrmp.Audit.Model.Constants;

using TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear;
using TortaVia.NetTrmp.TrainPlan.Model.Enums;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanYear
{
    /// <summary>
    /// 年度计划 
    /// </summary>
    public class PlanYear : IAuditable
    {
        /// <summary>
        /// Created once for the type and shared by every static method, so all reads and writes in
        /// this class go through the same data-access instance.
        /// </summary>
        static readonly IPlanYear dal = TortaVia.NetTrmp.TrainPlan.DALFactory.DataAccess.CreatDalInstace<IPlanYear>();

        #region 基本方法
        /// <summary>
        /// 增加
        /// </summary>
        public static bool Add(string customerToken, NetTrmp.TrainPlan.Model.PlanYear.PlanYear model)
        {
            // The record is stored first. The message is then published without looking at
            // retValue, and the stored result is what the caller gets back.
            var retValue = dal.Add(customerToken, model);
            var Publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<NetTrmp.TrainPlan.Model.PlanYear.PlanYear>(new TortaVia.MessageQueue.PublishSetting<NetTrmp.TrainPlan.Model.PlanYear.PlanYear>()
            {
                ExchangeType = MessageQueue.ExchangeTypeEnum.Topic,
                MessageTypeId = NetTrmp.TrainPlan.Model.PlanYear.PlanYear.MessageTypeId
            });
            // The two int states are cast to their enums, so the routing key carries member names,
            // e.g. "Add.<SumPublishState name>.<StepResult name>". A value that matches no enum
            // member appears as its digits instead.
            var routingKey = $"Add.{(SumPublishState)model.SumPublishState}.{(StepResult)model.AuditState}";
            Publisher.MessagePublish(model, routingKey);
            return retValue;
        }
        /// <summary>
        /// 更新
        /// </summary>
        public static bool Update(string customerToken, NetTrmp.TrainPlan.Model.PlanYear.PlanYear model)
        {
            // Removing the cache entry first means a later GetModelByCache call reloads the record
            // from the store instead of returning the copy cached before the update.
            DeleteCache(customerToken, model.PlanYearId);
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除
        /// </summary>
        public static bool Delete(string customerToken, Guid PlanYearId, string curUsername)
        {
            // The cache entry is cleared before the delete so cached reads stop returning this id.
            DeleteCache(customerToken, PlanYearId);
            return dal.Delete(customerToken, PlanYearId, curUsername);
        }

        /// <summary>
        /// 获得数据实体
        /// </summary>
        public static NetTrmp.TrainPlan.Model.PlanYear.PlanYear GetModel(string customerToken, Guid PlanYearId, Guid? LevelPlanId = null,
            string MoudleCode = null,
            int? YearInfo = null,
            string CompanyID = null)
        {
            // PlanYearId is always sent as a filter, and the optional arguments only narrow the
            // match further. The first hit is returned, or null when nothing matches or the search
            // yields null.
            var retValue = Search<NetTrmp.TrainPlan.Model.PlanYear.PlanYear>(customerToken, PlanYearId: PlanYearId,
                LevelPlanId: LevelPlanId,
                MoudleCode: MoudleCode,
                YearInfo: YearInfo,
                CompanyID: CompanyID)?.FirstOrDefault();
            return retValue;
        }

        /// <summary>
        /// The key depends only on the plan id and must stay identical to the one built in
        /// GetModelByCache, or removals would miss the cached entry. customerToken takes no part in
        /// it.
        /// </summary>
        public static void DeleteCache(string customerToken, Guid PlanYearId)
        {
            string key = "PlanYearModel-" + PlanYearId.ToString();
            NetTrmpEnvironment.InProcessCache.Remove(key);
        }
        /// <summary>
        /// 获得Model(用缓存机制)
        /// </summary>
        public static NetTrmp.TrainPlan.Model.PlanYear.PlanYear GetModelByCache(string customerToken, Guid PlanYearId, Guid? LevelPlanId = null,
            string MoudleCode = null,
            int? YearInfo = null,
            string CompanyID = null)
        {
            // Only PlanYearId forms the key. The other filters affect only the load on a cache
            // miss, and later calls with different filters get whatever entry was stored first.
            string key = "PlanYearModel-" + PlanYearId.ToString();
            // On a miss the factory runs GetModel and its result is stored under the key. On a hit
            // the store is not queried at all.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, (cacheKey) => GetModel(customerToken, PlanYearId, LevelPlanId, MoudleCode, YearInfo, CompanyID));
        }

        /// <summary>
        /// Forwards every filter to the data layer in a fixed order. T must be a PlanYear type with
        /// a parameterless constructor so the data layer can create instances of it.
        /// </summary>
        public static List<T> Search<T>(string customerToken,
           Guid? PlanYearId = null,
           Guid? LevelFlowId = null,
           Guid? LevelPlanId = null,
           string LevelPlan = null,
           string MoudleCode = null,
           int? YearInfo = null,
           string CompanyID = null,
           string AccountNumber = null,
           int? AuditState = null,
           int? SumPublishState = null,
           string PublishPerson = null,
           string Creator = null,
           DateTime? AddTime = null,
           DateTime? UpdateTime = null,
           string UpdatePerson = null,
           int? DelSign = null,
           TortaVia.NetTrmp.Common.Model.PageInfo pageInfo = null) where T : NetTrmp.TrainPlan.Model.PlanYear.PlanYear, new()
        {
            return dal.Search<T>(customerToken, PlanYearId, LevelFlowId, LevelPlanId, LevelPlan, MoudleCode, YearInfo, CompanyID, AccountNumber, AuditState, SumPublishState, PublishPerson, Creator, AddTime, UpdateTime, UpdatePerson, DelSign, pageInfo);
        }
        #endregion
        #region 业务方法
        /// <summary>
        /// 是否拥有当前模块当前登录单位的填报或提交权限
        /// </summary>
        /// <param name="sumaryid">当前概要节点ID</param>
        /// <param name="SumPublishState">当初填报或提交（1提交（转发），0填报）</param>
        /// <param name="gLevelTypeID">当前计划级别ID</param>
        /// <param name="iYearInfo">当前对应的年份</param>
        /// <param name="sCurNodeName">当前未完成的节点名字</param>
        public static bool IsHasRightToFillOrToSubmit(string customerToken, Guid sumaryid, int SumPublishState, string sCurComapnyID, Guid gLevelTypeID, int iYearInfo, out string sCurNodeName)
        {
            // With SumPublishState 1 the check moves to the next node in the chain, and with 0 it
            // checks the given node itself. A node with no next node ends the walk with true and
            // an empty name.
            NetTrmp.TrainPlan.Model.Summary.SummaryNode modelSummaryNode;
            if (SumPublishState == 1)
            {
                NetTrmp.TrainPlan.Model.Summary.SummaryNode modelSummaryNodeThis = TortaVia.NetTrmp.TrainPlan.BLL.Summary.SummaryNode.GetModelByCache(customerToken, sumaryid);
                if (modelSummaryNodeThis.NextSummaryNodeId == null || modelSummaryNodeThis.NextSummaryNodeId == Guid.Empty)
                {
                    sCurNodeName = string.Empty;
                    return true;
                }
                else
                    modelSummaryNode = TortaVia.NetTrmp.TrainPlan.BLL.Summary.SummaryNode.GetModelByCache(customerToken, modelSummaryNodeThis.NextSummaryNodeId.Value);
            }
            else
            {
                modelSummaryNode = TortaVia.NetTrmp.TrainPlan.BLL.Summary.SummaryNode.GetModelByCache(customerToken, sumaryid);
            }
            // The blocking search below uses the company that the summary layer reports as nearest
            // for this node, not sCurComapnyID itself.
            string sCompanyById_NearestNode = TortaVia.NetTrmp.TrainPlan.BLL.Summary.SummaryNode.GetCurNodeNearestCompanyID(customerToken, sCurComapnyID, modelSummaryNode.SummaryNodeId);
            // A non-deleted, submitted plan at this node with audit state 1, 4 or 5 counts as
            // finished and blocks further filling. Its node name is then returned with false.
            if (Search<NetTrmp.TrainPlan.Model.PlanYear.PlanYear>(customerToken, LevelFlowId: modelSummaryNode.SummaryNodeId, LevelPlanId: gLevelTypeID, YearInfo: iYearInfo, CompanyID: sCompanyById_NearestNode, SumPublishState: 1, DelSign:0)
                .Where(py => py.AuditState.Equals(1) || py.AuditState.Equals(5)||py.AuditState.Equals(4)).Any())
            {
                sCurNodeName = modelSummaryNode.SummaryNodeName;
                return false;
            }
            else
            {
                // With no blocking plan here, the check recurses with state 1 and moves one node
                // forward. Example: for chain A→B→C called with (A,0), it checks A, then B, then
                // C, and the call (C,1) returns true because C has no next node.
                return IsHasRightToFillOrToSubmit(customerToken, modelSummaryNode.SummaryNodeId, 1, sCurComapnyID, gLevelTypeID, iYearInfo, out sCurNodeName);
            }
        }

        /// <summary>
        /// 验证本单位的计划是否完全提交到上图概要
        /// </summary>
        /// <returns>正确结果</returns>
        public static bool VerifyDataWhenSumSubmit(string customerToken, NetTrmp.TrainPlan.Model.PlanYear.PlanYear modelPY, out string sErrorMsg)
        {
            //判断计划是否完整
            var listpycNextSummaryNodeForHadPlanYear = Search<NetTrmp.TrainPlan.Model.PlanYear.PlanYear>(customerToken, YearInfo: modelPY.YearInfo, MoudleCode: modelPY.MoudleCode, LevelPlanId: modelPY.LevelPlanId, DelSign: 0);

            // Keeps plans whose CompanyID equals this plan's company or contains it followed by a
            // colon anywhere in the string, and whose audit state is not Submitted. Example: for
            // company "12", both "12" and "12:5" match.
            IEnumerable<NetTrmp.TrainPlan.Model.PlanYear.PlanYear> result = listpycNextSummaryNodeForHadPlanYear.Where(py => (py.CompanyID.Contains(modelPY.CompanyID + ":") || py.CompanyID.Equals(modelPY.CompanyID)) && py.AuditState != (int)StepResult.Submitted);
            // Of those plans, the ones still at SumPublishState 0 have been filled but not
            // submitted.
            IEnumerable<NetTrmp.TrainPlan.Model.PlanYear.PlanYear> unsubmittedPlans = result.Where(py => py.SumPublishState.Equals(0));
            if (unsubmittedPlans.Count() > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach (NetTrmp.TrainPlan.Model.PlanYear.PlanYear py in unsubmittedPlans)
                {
                    sb.AppendFormat("“{0}”、", TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameByID(py.CompanyID));
                }
                // Each name is appended with a trailing "、". The Substring call drops the last
                // separator, which is always present because the loop ran at least once.
                sErrorMsg = sb.ToString().Substring(0, sb.ToString().Length - 1) + "等单位已申报计划，但未审核通过！【详情请查看“各单位计划提交状态表”】\n提交失败，请核实！";
                return false;
            }
            else
            {
                //上一概要的ID
                Guid gPrevSummaryID = Guid.Empty;

                // The first summary node whose next node is this plan's flow is taken as the
                // previous summary; if none is found the id stays Guid.Empty. int.Parse throws
                // when MoudleCode is not numeric.
                List<NetTrmp.TrainPlan.Model.Summary.SummaryNode> listsn = TortaVia.NetTrmp.TrainPlan.BLL.Summary.SummaryNode.Search<NetTrmp.TrainPlan.Model.Summary.SummaryNode>(customerToken, NextSummaryNodeId : modelPY.LevelFlowId,  MoudleCode: int.Parse(modelPY.MoudleCode), DelSign: 0);//串标志-上图
                // When no node points to this plan's flow, gPrevSummaryID stays Guid.Empty, and
                // the next filter then matches only plans whose LevelFlowId is empty.
                if (listsn.Count > 0)
                    gPrevSummaryID = listsn.First().SummaryNodeId;

                //条件:上一个概要的Id、已提交(1)
                IEnumerable<NetTrmp.TrainPlan.Model.PlanYear.PlanYear> submittedPlans = result.Where(py => py.LevelFlowId.Equals(gPrevSummaryID) && py.SumPublishState.Equals(1));
                // Second blocking case: plans at the previous summary node that were submitted
                // (state 1) but are not in the Submitted audit state.
                if (submittedPlans.Count() > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (NetTrmp.TrainPlan.Model.PlanYear.PlanYear py in submittedPlans)
                    {
                        sb.AppendFormat("“{0}”、", TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameByID(py.CompanyID));
                    }
                    // The same message is built as in the first case, again with the trailing
                    // separator removed.
                    sErrorMsg = sb.ToString().Substring(0, sb.ToString().Length - 1) + "等单位已申报计划，但未审核通过！【详情请查看“各单位计划提交状态表”】\n提交失败，请核实！";
                    return false;
                }
            }

            // Both checks found nothing, so submission may go ahead with an empty message.
            sErrorMsg = string.Empty;
            return true;
        }

        /// <summary>
        /// 获取PlanYear的Id,输出错误信息
        /// </summary>
        /// <remarks>如果没有PlanYear,则创建PlanYear</remarks>
        /// <returns>如果没有PlanYear和创建失败,则返回Guid.Empty</returns>
        public static Guid GetPlanYearId(string customerToken, int moudleCode, NetTrmp.TrainPlan.Model.Summary.LevelType levelPlan, int yearInfo,
   string companyID, string username, out string error)
        {
            // An existing unsubmitted, non-deleted plan for exactly this company, module, level
            // and year is reused, and the first match wins. A new plan is created only when none
            // exists.
            var pycL = Search<NetTrmp.TrainPlan.Model.PlanYear.PlanYear>(customerToken, LevelPlanId: levelPlan.LevelTypeId, MoudleCode: moudleCode.ToString(), YearInfo: yearInfo, CompanyID: companyID, SumPublishState: 0, DelSign:0).ToList();
            if (pycL.Count > 0)
            {
                error = "";
                return pycL.First().PlanYearId;
            }
            else
            {
                string addPrompt;
                Guid planYearId, firstSummaryNodeId;
                string errorMsg;
                // On success, firstSummaryNodeId becomes the new plan's LevelFlowId. It is
                // Guid.Empty when no summary chain is configured.
                if (IsCanAddPlanYear(customerToken, yearInfo, levelPlan.LevelTypeId, moudleCode, companyID, out firstSummaryNodeId, out errorMsg))
                {
                    AddPlanYearInfo(customerToken, firstSummaryNodeId, levelPlan.LevelTypeId, levelPlan.LevelTypeName, moudleCode.ToString(), yearInfo, companyID, username, out addPrompt, out planYearId);
                    // AddPlanYearInfo always sets planYearId, even when the add fails, so the
                    // prompt text, not the id, decides success.
                    if (string.IsNullOrWhiteSpace(addPrompt))
                    {
                        error = "";
                        return planYearId;
                    }
                    else
                    {
                        error = addPrompt;
                        return Guid.Empty;
                    }
                }
                else
                {
                    // Creation was refused, so the caller gets Guid.Empty and the reason from
                    // IsCanAddPlanYear.
                    error = errorMsg;
                    return Guid.Empty;
                }
            }
        }

        /// <summary>
        /// 是否可以新增计划
        /// </summary>
        public static bool IsCanAddPlanYear(string customerToken, int yearInfo, Guid levelTypeId, int moudleType, string companyId, out Guid firstSummaryNodeId, out string errorMsg)
        {
            //如果未配置概要,直接添加
            TortaVia.NetTrmp.TrainPlan.BLL.Summary.OrderedSummaryNode orderedSN;
            string addPrompt;
            Guid LevelType2Id;
            // The outcome of ValidateSummaryInfo decides everything below. When it fails, its
            // prompt is passed back as errorMsg.
            if (Utility.ValidateSummaryInfo(customerToken, levelTypeId, moudleType, companyId, out LevelType2Id, out orderedSN, out addPrompt))
            {
                if (orderedSN != null)
                {
                    // The first ordered node is the start of the chain. First() throws if
                    // OrderedNodes is empty.
                    firstSummaryNodeId = orderedSN.OrderedNodes.First().SummaryNodeId;
                    string sCurNodeName;
                    // Passing state 0 makes the walk begin by checking the first node itself, then
                    // every later node in the chain.
                    if (IsHasRightToFillOrToSubmit(customerToken, firstSummaryNodeId, 0, companyId, levelTypeId, yearInfo, out sCurNodeName))
                    {
                        errorMsg = "";
                        return true;
                    }
                    else
                    {
                        // sCurNodeName names the node where a finished plan was found.
                        errorMsg = "当前级别的年度计划【" + sCurNodeName + "】已完成，无法再次填报！";
                        return false;
                    }
                }
                else
                {
                    // Without a summary chain, the plan is allowed and gets no flow node.
                    firstSummaryNodeId = Guid.Empty;
                    errorMsg = "";
                    return true;
                }
            }
            else
            {
                firstSummaryNodeId = Guid.Empty;
                errorMsg = addPrompt;
                return false;
            }
        }

        /// <summary>
        /// 新增计划的信息
        /// </summary>
        public static void AddPlanYearInfo(string customerToken, Guid gLevelFlowID, Guid gLevePlanID, string levelTypeName, string sMoudleCode, int iYearInfo, string sCompanyID, string username, out string addPrompt, out Guid planYearId)
        {
            // An empty prompt means success. It is replaced only when Add fails.
            addPrompt = string.Empty;

            NetTrmp.TrainPlan.Model.PlanYear.PlanYear modelPlanYear = new NetTrmp.TrainPlan.Model.PlanYear.PlanYear();
            modelPlanYear.PlanYearId = Guid.NewGuid();
            modelPlanYear.LevelFlowId = gLevelFlowID;
            modelPlanYear.LevelPlanId = gLevePlanID;
            // The level type is loaded only to test that it exists. LevelPlan takes the passed
            // name only when it does, and otherwise keeps the model's default.
            NetTrmp.TrainPlan.Model.Summary.LevelType mLevelType = TortaVia.NetTrmp.TrainPlan.BLL.Summary.LevelType.GetModelByCache(customerToken, gLevePlanID);
            if (mLevelType != null)
                modelPlanYear.LevelPlan = levelTypeName;
            modelPlanYear.MoudleCode = sMoudleCode;
            modelPlanYear.YearInfo = iYearInfo;
            modelPlanYear.CompanyID = sCompanyID;
            // A new plan starts not audited, not submitted and not deleted.
            modelPlanYear.AuditState = 0;//初始化状态
            modelPlanYear.SumPublishState = 0;
            modelPlanYear.Creator = username;
            modelPlanYear.AddTime = System.DateTime.Now;
            modelPlanYear.DelSign = 0;
            // The id is handed out before Add runs, so the caller receives it even if the add
            // fails.
            planYearId = modelPlanYear.PlanYearId;
            // Add stores the plan and also publishes the Add message.
            if (!Add(customerToken, modelPlanYear))
            {
                addPrompt = "【" + iYearInfo.ToString() + "】年度计划添加失败，请联系管理员或重新操作！";
            }
        }
        #region 审计
        /// <summary>
        /// Audit callback: the customer token is looked up from the project's company, and the
        /// audited plan is copied upward.
        /// </summary>
        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            string sCustomerToken = NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);
            CopyDataByID(sCustomerToken, proj_id);
        }
        /// <summary>
        /// 发起计划后复制概要中数据到上图概要中
        /// </summary>
        /// <param name="FID">当前复制概要计划的Id</param>
        public static bool CopyDataByID(string customerToken, Guid FID)
        {
            // Loads the audited plan. When it is not found, nothing is copied and false is
            // returned.
            NetTrmp.TrainPlan.Model.PlanYear.PlanYear modelCopy = GetModel(customerToken, FID);
            if (modelCopy != null)
            {
               // 判断当前计划支队审批或部门审批

                int iAuditTypeID=0;
                // iAuditTypeID is filled by the summary association lookup. int.Parse throws when
                // MoudleCode is not numeric.
                Summary.MTC_Association.GetAuditTypeIDAndIsSummary(customerToken, modelCopy.LevelPlanId, int.Parse( modelCopy.MoudleCode),modelCopy.CompanyID,out iAuditTypeID);
                if (iAuditTypeID == 0)//支队下达 跳过上图
                {

            // 创建Model
                    Guid planYearId = Guid.NewGuid();
                    // In this branch the copy keeps the source's company and flow node and is
                    // marked summary-submitted and Submitted.
                    int sumed=(int)SumPublishState.SummarySubmitted;


                    if (Add(customerToken, new NetTrmp.TrainPlan.Model.PlanYear.PlanYear()
                    {
                        PlanYearId = planYearId,
                        LevelFlowId = modelCopy.LevelFlowId,
                        LevelPlanId = modelCopy.LevelPlanId,
                        LevelPlan = modelCopy.LevelPlan,
                        MoudleCode = modelCopy.MoudleCode,
                        AddTime = System.DateTime.Now,
                        AuditState = (int)StepResult.Submitted,
                        CompanyID = modelCopy.CompanyID,
                        Creator = modelCopy.Creator,
                        DelSign = 0,
                        SumPublishState = sumed,
                        YearInfo = modelCopy.YearInfo

                    }))
                    {
                        // 复制计划详细(复制量、时间)
                        CopyDetail(customerToken, planYearId, modelCopy.PlanYearId, sumed);
                    }
                    // True is returned whatever Add returned. Details are copied only when the add
                    // succeeded.
                    return true;

                }
                else
                {

                // This id is used only if no matching target plan exists and a new one has to be
                // created.
                Guid guidSummaryNodeId = Guid.NewGuid();
                //获取上一概要
                NetTrmp.TrainPlan.Model.Summary.SummaryNode modelCurSummaryNode = TortaVia.NetTrmp.TrainPlan.BLL.Summary.SummaryNode.GetModel(customerToken, modelCopy.LevelFlowId);
                string sCompanyById = string.Empty;
                Guid summaryNodeID=Guid.Empty;
                SumPublishState sumState = SumPublishState.SummaryNotSubmit;
                StepResult recState = StepResult.NoSubmit;
                // A submitted source whose node has no next node ends the chain. The target then
                // uses company "0", an empty node and the success and Submitted states.
                if (modelCopy.SumPublishState != 0 && (modelCurSummaryNode.NextSummaryNodeId == null || modelCurSummaryNode.NextSummaryNodeId == Guid.Empty))
                {
                    sCompanyById = "0";//为0标志当前计划所有流程走完，针对的上图而言
                    summaryNodeID = Guid.Empty;
                    sumState = SumPublishState.SummarySuccess;
                    recState = StepResult.Submitted;
                }
                else
                {
                    //当前上图还有下一概要
                    if (modelCopy.SumPublishState == 0)//只存在填报
                    {
                        // A plan that is only filled is copied to the same node, under the nearest
                        // company for that node.
                        sCompanyById = TortaVia.NetTrmp.TrainPlan.BLL.Summary.SummaryNode.GetCurNodeNearestCompanyID(customerToken, modelCopy.CompanyID, modelCurSummaryNode.SummaryNodeId);//拿到最近的上报单位ID
                        summaryNodeID = modelCurSummaryNode.SummaryNodeId;
                    }
                    else//填报后提交了
                    {
                        // A submitted plan moves to the next node, under the nearest company found
                        // for that node.
                        sCompanyById = TortaVia.NetTrmp.TrainPlan.BLL.Summary.SummaryNode.GetCurNodeNearestCompanyID(customerToken, modelCopy.CompanyID, modelCurSummaryNode.NextSummaryNodeId.Value);//拿到最近的上报单位ID
                        summaryNodeID = modelCurSummaryNode.NextSummaryNodeId.Value;
                     }
                }

                // A blank company id means there is no target, so nothing is copied and false is
                // returned.
                if (!string.IsNullOrWhiteSpace(sCompanyById))
                {
                    bool yes = false;
                    bool isHasRightToSubmit = false;
                    // Looks for an existing target plan with the same keys and any audit state, so
                    // a repeat copy reuses that plan instead of adding another.
                    List<NetTrmp.TrainPlan.Model.PlanYear.PlanYear> list = Search<NetTrmp.TrainPlan.Model.PlanYear.PlanYear>(customerToken, YearInfo: modelCopy.YearInfo, CompanyID: sCompanyById, SumPublishState: (int)sumState, LevelFlowId: summaryNodeID, LevelPlanId: modelCopy.LevelPlanId, MoudleCode: modelCopy.MoudleCode, DelSign: 0, AuditState: null);//串标志-上图  目的查看是否存在相同的数据
                    NetTrmp.TrainPlan.Model.PlanYear.PlanYear modelPy;
                    if (list.Count() > 0)
                    {
                        modelPy = list.First();
                        isHasRightToSubmit = true;
                    }
                    else
                    {
                        modelPy = new NetTrmp.TrainPlan.Model.PlanYear.PlanYear()
                        {
                            PlanYearId = guidSummaryNodeId,
                            LevelFlowId = summaryNodeID,//上一概要节点ID
                            LevelPlanId = modelCopy.LevelPlanId,
                            LevelPlan = modelCopy.LevelPlan,
                            MoudleCode = modelCopy.MoudleCode,
                            AddTime = System.DateTime.Now,
                            AuditState = (int)recState,//初始化状态
                            CompanyID = sCompanyById,//最近的拥有上图权限
                            Creator = modelCopy.Creator,
                            DelSign = 0,
                            SumPublishState = (int)sumState,
                            YearInfo = modelCopy.YearInfo
                        };
                    }
                    // An existing target counts as success without a new insert, and details are
                    // then copied into that plan.
                    if (isHasRightToSubmit)
                    {
                        yes = true;
                    }
                    else
                    {
                        // Only a newly built target is stored, which also publishes its Add
                        // message.
                        yes = Add(customerToken, modelPy);
                    }
                    if (yes)
                    {
                        //添加新的概要数据
                        CopyDetail(customerToken, modelPy.PlanYearId, modelCopy.PlanYearId, (int)sumState);
                        return true;
                    }
                    else
                        return false;

                }
                else
                    return false;
                 

                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 发起计划后 将必要的数据复制到上图概要
        /// </summary>
        /// <param name="CopyModelID"></param>
        /// <param name="ModelPYID"></param>
        /// <param name="sumPublishState"></param>
        private static void CopyDetail(string customerToken, Guid CopyModelID, Guid ModelPYID, int sumPublishState)
        {
            //串标志-上图
            List<NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail> list = PlanYearDetail.Search<NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail>(customerToken, null, null, ModelPYID, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, 0);
            // Each source detail object is reused as a new record under the target plan, with
            // fresh ids and states reset.
            foreach (NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail pyd in list)
            {
                // The old id is saved in SrcId before it is overwritten. It is needed afterwards
                // to find this detail's time rows.
                pyd.SrcId = pyd.PlanYearDetailId;
                //设置Guid
                pyd.PlanYearDetailId = System.Guid.NewGuid();
                pyd.PlanYearId = CopyModelID;
                pyd.SumPublishState = sumPublishState;
                // The copied detail starts with PlanLife and RecitifyState at 0, and the update
                // fields are cleared.
                pyd.PlanLife = 0;
                pyd.RecitifyState = 0;
                pyd.AddTime = System.DateTime.Now;
                pyd.UpdatePerson = null;
                pyd.UpdateTime = null;
                if (PlanYearDetail.Add(customerToken, pyd))
                {
                    //串标志-上图
                    List<NetTrmp.TrainPlan.Model.PlanYear.PlanYearTimes> listPyt = PlanYearTimes.Search<NetTrmp.TrainPlan.Model.PlanYear.PlanYearTimes>(customerToken, null, pyd.SrcId, null, null, null);
                    // Time rows of the source detail are found through SrcId, given new ids and
                    // attached to the new detail. This happens only when the detail insert
                    // succeeded.
                    foreach (NetTrmp.TrainPlan.Model.PlanYear.PlanYearTimes pyt in listPyt)
                    {
                        pyt.PlanYearTimeId = System.Guid.NewGuid();
                        pyt.PlanYearDetailId = pyd.PlanYearDetailId;
                        PlanYearTimes.Add(customerToken, pyt);
                    }
                }
            }
        }
        /// <summary>
        /// 获取模块模型
        /// </summary>
        /// <param name="proj_id"></param>
        /// <param name="projCompany"></param>
        /// <returns></returns>
        public IAuditBase GetAuditModel(Guid proj_id, string projCompany)
        {
            // The model comes through the cache, so an entry cached earlier for this id is
            // returned without querying the store.
            string sCustomerToken = NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);
            return GetModelByCache(sCustomerToken, proj_id);
        }

        #endregion
        #endregion
    }
}
