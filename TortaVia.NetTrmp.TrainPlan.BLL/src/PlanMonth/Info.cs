/*
 * Business rules for monthly training plan headers. Plain lookups, inserts, updates and deletes go
 * to one shared data-access object, and inserts also publish a topic message. Submission checks
 * follow a chain of summary nodes, where each node may point to a next node, to decide whether a
 * plan may be filled in, submitted or audited. When an audit completes, the audited header is
 * marked passed and its non-deleted detail rows are copied into a header for the next node, or
 * into a final header with company "0", which is created if needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.Model.PlanMonth;
using System.Data;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.Model.Summary;
using TortaVia.NetTrmp;
using TortaVia.Cache;



namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth
{
    /// <summary>
    /// Static methods carry the plan logic; the two instance methods only adapt audit callbacks to
    /// them by turning the project company into a customer token.
    /// </summary>
    public class Info: TortaVia.NetTrmp.Audit.Model.IAuditable
    {
        /// <summary>
        /// Created once when the type is first used and shared by every call and thread, so it must
        /// not hold per-call state.
        /// </summary>
        private static readonly TortaVia.NetTrmp.TrainPlan.IDAL.PlanMonth.IInfo dal = TortaVia.NetTrmp.TrainPlan.DALFactory.DataAccess.CreatDalInstace<TortaVia.NetTrmp.TrainPlan.IDAL.PlanMonth.IInfo>();

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        /// <param name="customerToken">用户身份令牌，标识公司、部门、员工及员工职务。</param>
        /// <returns>是否存在记录</returns>
        public static bool Exists(string customerToken, Guid PlanMonthID, int? YearInfo = null, int? MonthInfo = null)
        {
            return dal.Exists(customerToken, PlanMonthID, YearInfo, MonthInfo);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <param name="customerToken">用户身份令牌，标识公司、部门、员工及员工职务。</param>
        /// <returns>是否增加成功</returns>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Info model)
        {
            // The insert result is kept and returned after the message below is published.
            bool result = dal.Add(customerToken, model);

            //消息队列发布
            var publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<
                Model.PlanMonth.Info>(new MessageQueue.PublishSetting<Model.PlanMonth.Info>
                {
                    ExchangeType = MessageQueue.ExchangeTypeEnum.Topic,
                    MessageTypeId = Model.PlanMonth.Info.MessageTypeId
                });

            // Casting to the enums makes string.Format write member names rather than numbers, for
            // example "Add.<publish state name>.<audit state name>"; a value with no enum member
            // is written as its number. Subscribers bind to these topic keys, so changing the
            // shape breaks their filters.
            string routingKey = string.Format("Add.{0}.{1}", (Model.Enums.SumPublishState)model.SumPublishState, (Audit.Model.Constants.StepResult)model.AuditState);
            publisher.MessagePublish(model, routingKey);

            return result;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="customerToken">用户身份令牌，标识公司、部门、员工及员工职务。</param>
        /// <returns>是否更新成功</returns>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Info model)
        {
            // Entries cached by GetModelByCache are not removed here, so a cached copy keeps the
            // values it had when it was loaded.
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, Guid PlanMonthID, int? YearInfo = null, int? MonthInfo = null)
        {
            return dal.Delete(customerToken, PlanMonthID, YearInfo, MonthInfo);
        }

        /// <summary>
        /// 获取单条记录
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Info GetModel(string customerToken, Guid PlanMonthID, int? YearInfo = null, int? MonthInfo = null)
        {
            // Reuses Search with the id and the optional year and month as filters, and takes the
            // first row; null when nothing matches.
            var resultTypes = Search<TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Info>(customerToken, PlanMonthID: PlanMonthID, YearInfo: YearInfo, MonthInfo: MonthInfo);
            if (resultTypes.Length > 0) return resultTypes[0];
            return null;
        }

        /// <summary>
        /// 获取单条记录（缓存）
        /// </summary>
        public static Model.PlanMonth.Info GetModelByCache(string customerToken, Guid PlanMonthID, int? YearInfo = null, int? MonthInfo = null)
        {
            // The key holds only the token and the id, so YearInfo and MonthInfo do not split
            // entries: a later call with other year or month values gets the copy cached by an
            // earlier call.
            string sCacheKey = $"InfoModel-{customerToken}-{PlanMonthID}";
            var model = NetTrmpEnvironment.InProcessCache.Get(sCacheKey) as Model.PlanMonth.Info;

            if (model == null)
            {
                model = GetModel(customerToken, PlanMonthID, YearInfo, MonthInfo);
                // A null result is not cached, so a missing record is queried again on every call.
                if (model != null)
                {
                    NetTrmpEnvironment.InProcessCache.Insert(sCacheKey, model);
                }
            }

            return model;

        }


        /// <summary>
        /// 查询记录
        /// </summary>
        /// <param name="customerToken">用户身份令牌，标识公司、部门、员工及员工职务。</param>
        /// <returns>查询结果</returns>
        public static T[] Search<T>(string customerToken, Guid? PlanMonthID = null, Guid? LevelFlowID = null, Guid? LevelPlanID = null,
            string LevelPlan = null, string MoudleCode = null, int? YearInfo = null, int? MonthInfo = null, string CompanyID = null,
            string AccountNumber = null, int? AuditState = null, int? SumPublishState = null, string PublishPerson = null,
            string Creator = null, DateTime? AddTime = null, bool IsSearchUpdateTime = false, DateTime? UpdateTime = null, bool IsSearchUpdatePerson = false,
            string UpdatePerson = null, int? DelSign = null
            , NetTrmp.Common.Model.PageInfo pageInfo = null) where T : Model.PlanMonth.Info, new()
        {
            // Every filter and the paging object are passed in the same order; T must be the plan
            // model or a subclass with a parameterless constructor, so callers can pick a richer
            // row type.
            return dal.Search<T>(customerToken, PlanMonthID, LevelFlowID, LevelPlanID, LevelPlan, MoudleCode, YearInfo, MonthInfo, CompanyID,
                AccountNumber, AuditState, SumPublishState, PublishPerson, Creator, AddTime, IsSearchUpdateTime, UpdateTime, IsSearchUpdatePerson,
                UpdatePerson, DelSign, pageInfo);
        }

        /// <summary>
        /// 获取List结果集
        /// </summary>
        /// <param name="customerToken">用户身份令牌，标识公司、部门、员工及员工职务。</param>
        /// <returns>List结果集</returns>
        public static DataTable GetList(string customerToken, Guid? PlanMonthID = null, Guid? LevelFlowID = null, Guid? LevelPlanID = null,
            string LevelPlan = null, string MoudleCode = null, int? YearInfo = null, int? MonthInfo = null, string CompanyID = null,
            string AccountNumber = null, int? AuditState = null, int? SumPublishState = null, string PublishPerson = null,
            string Creator = null, DateTime? AddTime = null, bool IsSearchUpdateTime = false, DateTime? UpdateTime = null, bool IsSearchUpdatePerson = false,
            string UpdatePerson = null, int? DelSign = null
            , NetTrmp.Common.Model.PageInfo pageInfo = null)
        {
            // Same filters as Search, but rows come back as a DataTable instead of typed models.
            return dal.GetList(customerToken, PlanMonthID, LevelFlowID, LevelPlanID, LevelPlan, MoudleCode, YearInfo, MonthInfo, CompanyID,
                AccountNumber, AuditState, SumPublishState, PublishPerson, Creator, AddTime, IsSearchUpdateTime, UpdateTime, IsSearchUpdatePerson,
                UpdatePerson, DelSign, pageInfo);
        }

        /// <summary>
        /// 判断节点是否具有填报和提交的权限
        /// </summary>
        public static bool IsHasRightToFillOrToSubmit(string customerToken, Guid sumaryid, int SumPublishState, string sCurComapnyID, Guid gLevelTypeID, int iYearInfo, int iMonthInfo
            , out string sCurNodeName)
        {
            // Audit states that mean a node already holds an active plan: under audit, submitted
            // or passed.
            int[] typelist = { (int)Audit.Model.Constants.StepResult.Audit, (int)Audit.Model.Constants.StepResult.Submitted, (int)Audit.Model.Constants.StepResult.Pass };
            SummaryNode summaryNode;
            // In the published state the check starts at the node after sumaryid; otherwise it
            // starts at sumaryid itself.
            if (SumPublishState == (int)Model.Enums.SumPublishState.SumePublished)
            {
                SummaryNode currSumaryNode = TortaVia.NetTrmp.TrainPlan.BLL.Summary.SummaryNode.GetModelByCache(customerToken, sumaryid);
                // No next node means the end of the chain was reached without finding a blocking
                // plan, so the answer is yes with an empty node name.
                if (!currSumaryNode.NextSummaryNodeId.HasValue || currSumaryNode.NextSummaryNodeId == System.Guid.Empty) { sCurNodeName = string.Empty; return true; }

                summaryNode = TortaVia.NetTrmp.TrainPlan.BLL.Summary.SummaryNode.GetModelByCache(customerToken, (Guid)currSumaryNode.NextSummaryNodeId);
            }
            else
            {
                summaryNode = TortaVia.NetTrmp.TrainPlan.BLL.Summary.SummaryNode.GetModelByCache(customerToken, sumaryid);
            }

            // Plans at a node are filed under the company that node resolves to for the current
            // company, not under the current company itself.
            string sNodeCompanyID = TortaVia.NetTrmp.TrainPlan.BLL.Summary.SummaryNode.GetCurNodeNearestCompanyID(customerToken, sCurComapnyID, summaryNode.SummaryNodeId);
            // Looks for non-deleted, published plans at this node for the same level type, year,
            // month and resolved company whose audit state is in typelist.
            var list = Search<TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Info>(customerToken, LevelFlowID: summaryNode.SummaryNodeId, LevelPlanID: gLevelTypeID, YearInfo: iYearInfo, MonthInfo: iMonthInfo
                , CompanyID: sNodeCompanyID, SumPublishState: (int)Model.Enums.SumPublishState.SumePublished, DelSign: (int)Model.Enums.DelSignValue.Normal)
                .Where(pm => typelist.Contains(pm.AuditState));

            // The first node that holds such a plan blocks filling or submitting, and its name is
            // handed back for the message.
            if (list.Any())
            {
                sCurNodeName = summaryNode.SummaryNodeName;
                return false;
            }

            // Recursing with the published state moves one node further each time. Example: for
            // chain A→B→C starting unpublished at A, nodes A, B and C are checked in turn, and C
            // having no next node ends with true.
            return IsHasRightToFillOrToSubmit(customerToken, summaryNode.SummaryNodeId, (int)Model.Enums.SumPublishState.SumePublished, sCurComapnyID, gLevelTypeID, iYearInfo, iMonthInfo, out sCurNodeName);
        }

        public static bool VerifyDataWhenSumSubmit(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Info modelPM, out string sErrorMsg)
        {

            // Collects non-passed, non-deleted plans for the same year, month, module and level
            // type whose CompanyID equals this company or contains it followed by ":". For company
            // "12", both "12" and "12:5" match.
            IEnumerable<TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Info> list = Search<TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Info>(customerToken, YearInfo: modelPM.YearInfo, MonthInfo: modelPM.MonthInfo
                , MoudleCode: modelPM.MoudleCode, LevelPlanID: modelPM.LevelPlanID, DelSign: (int)Model.Enums.DelSignValue.Normal).Where(pm => ((pm.CompanyID.Contains(modelPM.CompanyID + ":") || pm.CompanyID.Equals(modelPM.CompanyID))
                   && pm.AuditState != (int)Audit.Model.Constants.StepResult.Pass));

            // The first check blocks submission while any matching unit has an unpublished plan
            // that is not yet passed.
            var Summarylist = list.Where(pm => pm.SumPublishState.Equals((int)Model.Enums.SumPublishState.SumeNoPublish));
            if (Summarylist.Any())
            {
                StringBuilder sb = new StringBuilder();
                foreach (TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Info planMonth in Summarylist)
                {
                    sb.AppendFormat("“{0}”、", Company.GetCompanyNameByID(planMonth.CompanyID));
                }
                // The loop ran at least once, so the builder ends with "、" and dropping its last
                // character removes only that separator.
                sErrorMsg = sb.ToString().Substring(0, sb.ToString().Length - 1) + "等单位已申报计划，但未审核通过！【详情请查看“各单位计划提交状态表”】" + "\n提交失败，请核实！";
                return false;
            }

            // new Guid() equals Guid.Empty; it stays empty when no node lists this plan's node as
            // its next one.
            Guid gPrevSummaryID = new Guid();
            // Finds the previous node in the chain, the one whose NextSummaryNodeId is this plan's
            // LevelFlowID; if several match, the first is used. int.Parse throws when MoudleCode
            // is not numeric.
            List<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode> snL = TortaVia.NetTrmp.TrainPlan.BLL.Summary.SummaryNode.Search<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode>(customerToken, NextSummaryNodeId: modelPM.LevelFlowID, MoudleCode: int.Parse(modelPM.MoudleCode), DelSign: 0);
            if (snL.Count > 0)
            {
                gPrevSummaryID = snL.First().SummaryNodeId;
            }
            // The second check blocks submission while the previous node still holds a published
            // plan for a matching company that has not passed audit.
            IEnumerable<TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Info> submittedPlans = list.Where(pm => (pm.LevelFlowID.Equals(gPrevSummaryID) && pm.SumPublishState.Equals((int)Model.Enums.SumPublishState.SumePublished)));
            if (submittedPlans.Any())
            {
                StringBuilder sb = new StringBuilder();
                foreach (TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Info planMonth in submittedPlans)
                {
                    sb.AppendFormat("“{0}”、", Company.GetCompanyNameByID(planMonth.CompanyID));
                }
                sErrorMsg = sb.ToString().Substring(0, sb.ToString().Length - 1) + "等单位已申报计划，但未审核通过！【详情请查看“各单位计划提交状态表”】" + "\n提交失败，请核实！";
                return false;
            }

            sErrorMsg = string.Empty;
            return true;
        }

        /// <summary>
        /// 检查计划是否可以审核
        /// </summary>
        public static bool CheckPlanMonthCanAudit(string customerToken, Guid PMID, out string Reason)
        {
            // Reason is set at the start so every return path leaves the out parameter assigned.
            Reason = string.Empty;
            // Only non-deleted detail rows of this plan are checked.
            var PMDList = TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth.Detail.Search<TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Detail>(customerToken, PlanMonthId: PMID, DelSign: 0);


            if (PMDList.Length == 0)
            {
                Reason = "没有具体的计划";
                return false;
            }

            // Groups details by their non-empty PlanYearDetailId and keeps groups with more than
            // one member, using the first member's name. Example: three details pointing at the
            // same yearly item produce one entry; details with no yearly item are ignored.
            var repeatClass = PMDList.Where(item => (item.PlanYearDetailId.HasValue && item.PlanYearDetailId.Value != System.Guid.Empty))
                .GroupBy(item => item.PlanYearDetailId.Value).Where(gro => gro.Count() > 1)
                .Select(gro => new { gro.First().ClassName, gro.First().ClassCode });

            if (repeatClass.Any())
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("计划");
                foreach (var Class in repeatClass)
                {
                    sb.Append("【").Append(Class.ClassName).Append("】");
                }
                sb.Append("有多个，请检查");
                Reason = sb.ToString();
                return false;
            }

            // Each detail is checked in turn, and the first that fails stops the loop with the
            // Reason set by the detail check.
            foreach (var item in PMDList)
            {
                if (!TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth.Detail.CheckDetailCanAudit(customerToken, item, out Reason))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 获取具体修改或者撤销计划，都定位到源计划项
        /// </summary>
        /// <returns>是发布中，就返回发布前的计划项</returns>
        public static bool GetRealDetailID(string customerToken, Guid OldDetailID, out string Reason, out TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Detail newPMD)
        {
            // An empty id is rejected without a database query.
            if (OldDetailID == Guid.Empty)
            {
                Reason = "记录不存在";
                newPMD = null;
                return false;
            }

            // Loads the combined view of the detail and its change record; DelSign 1 counts as
            // deleted.
            var detail = TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth.DetailAllInfo.Search<TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.DetailAllInfo>(customerToken, PMDID: OldDetailID).FirstOrDefault();
            if (detail == null || detail.DelSign == 1)
            {
                Reason = "记录不存在";
                newPMD = null;
                return false;
            }

            // A published item with a change record: type "M" (case-insensitive) is a modification
            // and is usable once its audit passed; any other type is handled as a cancellation.
            if (detail.PubID != null && detail.AMCID != null)
            {
                if (string.Equals(detail.AMCType, "M", StringComparison.OrdinalIgnoreCase))
                {
                    if (detail.AMCAuditState.Value == (int)Audit.Model.Constants.StepResult.Pass)
                    {
                        newPMD = detail;
                        Reason = string.Empty;
                        return true;
                    }
                    else
                    {
                        Reason = "修改尚未审核通过";
                        newPMD = null;
                        return false;
                    }
                }
                else//撤销
                {
                    // A cancellation never yields a usable item, whether it has already passed
                    // ("cancelled") or is still being audited ("cancelling").
                    if (detail.AMCAuditState.Value == (int)Audit.Model.Constants.StepResult.Pass)
                    {
                        Reason = "计划已取消";
                        newPMD = null;
                        return false;
                    }
                    else
                    {
                        Reason = "计划取消中";
                        newPMD = null;
                        return false;
                    }
                }
            }
            else
            {
                // A published item with no change record is used as it is.
                if (detail.PubID != null && detail.AMCID == null)
                {
                    newPMD = detail;
                    Reason = string.Empty;
                    return true;
                }
                else
                {
                    // An unpublished item is usable only through a passed change record of type
                    // "A" or "Cs"; records of those types that have not passed give the same "not
                    // yet approved" reason.
                    if (detail.AMCID != null && string.Equals(detail.AMCType, "A", StringComparison.OrdinalIgnoreCase))
                    {
                        if (detail.AMCAuditState.Value == (int)Audit.Model.Constants.StepResult.Pass)
                        {
                            newPMD = detail;
                            Reason = string.Empty;
                            return true;
                        }
                        else
                        {
                            Reason = "计划新增尚未审核通过";
                            newPMD = null;
                            return false;
                        }
                    }
                    else if (detail.AMCID != null && string.Equals(detail.AMCType, "Cs", StringComparison.OrdinalIgnoreCase))
                    {
                        if (detail.AMCAuditState.Value == (int)Audit.Model.Constants.StepResult.Pass)
                        {
                            newPMD = detail;
                            Reason = string.Empty;
                            return true;
                        }
                        else
                        {
                            Reason = "计划新增尚未审核通过";
                            newPMD = null;
                            return false;
                        }
                    }
                    else
                    {
                        // Any other combination, including an item with neither a publish id nor a
                        // change record, is reported as an unknown state.
                        Reason = "不明的计划状态";
                        newPMD = null;
                        return false;
                    }
                }
            }
           
        }

        /// <summary>
        /// Builds a fresh header in the unpublished, unaudited state (both set to 0) with a new id
        /// and the current local time, inserts it through Add so the insert message is published,
        /// and returns the header, or null when the insert reports failure.
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Info AddPlanMonthInfo(string customerToken, Guid gLevelFlowID, Guid gLevePlanID, string sMoudleCode,
            int iYearInfo, int iMonthInfo, string sCompanyID, string Username)
        {
            TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Info modelPM = new TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Info();
            modelPM.PlanMonthID = System.Guid.NewGuid();
            modelPM.LevelFlowID = gLevelFlowID;
            modelPM.LevelPlanID = gLevePlanID;
            var lt = TortaVia.NetTrmp.TrainPlan.BLL.Summary.LevelType.GetModelByCache(customerToken, gLevePlanID);
            // LevelPlan stays unset when the level type is not found in the cache.
            if (lt != null) modelPM.LevelPlan = lt.LevelTypeName;
            modelPM.MoudleCode = sMoudleCode;
            modelPM.YearInfo = iYearInfo;
            modelPM.AccountNumber = string.Empty;
            modelPM.MonthInfo = iMonthInfo;
            modelPM.CompanyID = sCompanyID;
            modelPM.AuditState = 0;
            modelPM.SumPublishState = 0;
            modelPM.PublishPerson = string.Empty;
            modelPM.Creator = Username;
            modelPM.AddTime = DateTime.Now;
            modelPM.DelSign = 0;


            if (Add(customerToken, modelPM))
            {
                return modelPM;
            }
            return null;
        }




        #region IAuditable 成员

        public void OnAuditCompleted(Guid proj_id, Guid type_id,string projCompany)
        {
            // The audit callback carries only a company, so the customer token is looked up from
            // it before the copy; the copy's result is discarded.
            string customerToken = TortaVia.NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);
            PlanMonth.Info.CopyDataByID(customerToken, proj_id);
        }

        public TortaVia.NetTrmp.Audit.Model.IAuditBase GetAuditModel(Guid proj_id,string projCompany)
        {
            string customerToken = TortaVia.NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);
            // Looks the header up by id alone, with no year or month filter; the result is null
            // when the id is unknown.
            return PlanMonth.Info.GetModel(customerToken, proj_id);
        }

        /// <summary>
        /// 复制计划
        /// </summary>
        public static bool CopyDataByID(string customerToken, Guid FID)
        {
            // An unknown id returns false without doing anything.
            var modelPM = PlanMonth.Info.GetModel(customerToken, FID);
            if (modelPM != null)
            {
                // The audited header is marked passed before its details are copied onward.
                if (modelPM.AuditState != (int)Audit.Model.Constants.StepResult.Pass)
                {
                    modelPM.AuditState = (int)Audit.Model.Constants.StepResult.Pass;
                    PlanMonth.Info.Update(customerToken, modelPM);
                }


                // Defaults describe the target header; sCompanyID stays empty unless a branch
                // below sets it.
                string sCompanyID = string.Empty;
                Guid gLevelFlowID = System.Guid.Empty;
                int iSumPublishState = (int)Model.Enums.SumPublishState.SumePublished, iAuditState = 0, gAuditTypeid = 0;
                // A zero audit type id means no audit flow is set up for this level, module and
                // company.
                TortaVia.NetTrmp.TrainPlan.BLL.Summary.MTC_Association.GetAuditTypeIDAndIsSummary(customerToken, modelPM.LevelPlanID, int.Parse(modelPM.MoudleCode), modelPM.CompanyID, out gAuditTypeid, null);

                // Without a flow, or at the last node of a published chain, the target is the
                // final record: company "0", no node, publish state 2 and audit state passed.
                if (gAuditTypeid == 0)//非流程部分不用审核，直接提交成功
                {
                    sCompanyID = "0";
                    gLevelFlowID = System.Guid.Empty;
                    iSumPublishState = 2;//计划提交
                    iAuditState = (int)Audit.Model.Constants.StepResult.Pass;
                }
                else
                {
                    // The plan's own node decides the next target.
                    SummaryNode sn = TortaVia.NetTrmp.TrainPlan.BLL.Summary.SummaryNode.GetModel(customerToken, modelPM.LevelFlowID);


                    if (modelPM.SumPublishState != (int)Model.Enums.SumPublishState.SumeNoPublish && (sn.NextSummaryNodeId == null || sn.NextSummaryNodeId == System.Guid.Empty))//上传审核完成且计划为上传
                    {
                        sCompanyID = "0";
                        gLevelFlowID = System.Guid.Empty;
                        iSumPublishState = 2;//计划提交
                        iAuditState = (int)Audit.Model.Constants.StepResult.Pass;
                    }
                    else
                    {
                        // A published plan moves to the next node, under the company that node
                        // resolves to; an unpublished plan is gathered at its own node, under that
                        // node's resolved company.
                        if (modelPM.SumPublishState != (int)Model.Enums.SumPublishState.SumeNoPublish)
                        {
                            sCompanyID = TortaVia.NetTrmp.TrainPlan.BLL.Summary.SummaryNode.GetCurNodeNearestCompanyID(customerToken, modelPM.CompanyID, sn.NextSummaryNodeId.Value);
                            gLevelFlowID = sn.NextSummaryNodeId.Value;
                        }
                        else
                        {
                            sCompanyID = TortaVia.NetTrmp.TrainPlan.BLL.Summary.SummaryNode.GetCurNodeNearestCompanyID(customerToken, modelPM.CompanyID, sn.SummaryNodeId);
                            gLevelFlowID = sn.SummaryNodeId;
                        }
                    }
                }

                // When no target company could be resolved, nothing is copied and false is
                // returned.
                if (!string.IsNullOrWhiteSpace(sCompanyID))
                {
                    bool bHasSuccess = false;
                    bool hasNodeinfo = false;
                    // An existing non-deleted header with the same period, company, node, level,
                    // state and module is reused, so plans from several units collect into one
                    // target header.
                    var modelnew = PlanMonth.Info.Search<TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Info>(customerToken
                        , YearInfo: modelPM.YearInfo, MonthInfo: modelPM.MonthInfo
                        , CompanyID: sCompanyID, LevelFlowID: gLevelFlowID, LevelPlanID: modelPM.LevelPlanID
                        , SumPublishState: iSumPublishState, MoudleCode: modelPM.MoudleCode, DelSign: (int)Model.Enums.DelSignValue.Normal);

                    TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Info modelPMNew;
                    if (modelnew.Any())
                    {
                        modelPMNew = modelnew.First();
                        hasNodeinfo = true;
                    }
                    else
                    {
                        // A new target copies level, module, period and creator from the source;
                        // its audit state is 0 for a node target and passed for the final record.
                        modelPMNew = new TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Info();
                        modelPMNew.PlanMonthID = System.Guid.NewGuid();
                        modelPMNew.AccountNumber = string.Empty;
                        modelPMNew.LevelFlowID = gLevelFlowID;
                        modelPMNew.LevelPlanID = modelPM.LevelPlanID;
                        modelPMNew.LevelPlan = modelPM.LevelPlan;
                        modelPMNew.MoudleCode = modelPM.MoudleCode;
                        modelPMNew.AddTime = DateTime.Now;
                        modelPMNew.AuditState = iAuditState;
                        modelPMNew.CompanyID = sCompanyID;
                        modelPMNew.Creator = modelPM.Creator;
                        modelPMNew.DelSign = 0;
                        modelPMNew.SumPublishState = iSumPublishState;
                        modelPMNew.YearInfo = modelPM.YearInfo;
                        modelPMNew.MonthInfo = modelPM.MonthInfo;
                        modelPMNew.PublishPerson = string.Empty;
                    }

                    // A reused header counts as success without an insert; a new one goes through
                    // Add, which also publishes the insert message.
                    if (hasNodeinfo)
                    {
                        bHasSuccess = true;
                    }
                    else
                    {
                        bHasSuccess = PlanMonth.Info.Add(customerToken, modelPMNew);
                    }

                    if (bHasSuccess)
                    {
                        Guid gNewDetailID;

                        // SrcID of each detail already in the target names the source detail it
                        // came from. Example: if source details d1, d2 and d3 exist and the target
                        // already holds a copy of d1, only d2 and d3 are copied, so repeated audit
                        // callbacks do not duplicate rows.
                        var oldpmdlist = TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth.Detail.Search<TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Detail>(customerToken, PlanMonthId: modelPMNew.PlanMonthID, DelSign: 0).Select(a => a.SrcID);
                        var pmdlist = TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth.Detail.Search<TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Detail>(customerToken, PlanMonthId: modelPM.PlanMonthID, DelSign: 0).Where(a => !oldpmdlist.Contains(a.PlanMonthDetailId));



                        foreach (var a in pmdlist)
                        {
                            // Each remaining detail is copied into the target with the target's
                            // publish state; the new detail id and the copy outcome are not used,
                            // and true is returned once the loop ends.
                            TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth.Detail.CopyDetail(customerToken, a.PlanMonthDetailId, modelPMNew.PlanMonthID, out gNewDetailID, iSumPublishState);
                        }
                        return true;
                    }
                    return false;
                }
                return false;
            }
            return false;
        }
        #endregion
    }
}
