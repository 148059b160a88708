/*
 * Builds the step-by-step progress timeline for one yearly or monthly training plan as a list of
 * PlanTrackModel nodes. Both public entry points first load every version of the plan detail that
 * shares one origin id and turn the parent plans into a common Plan shape. They then assemble the
 * nodes in a fixed order: the submission node, any summary nodes, publish, cancel or change, and
 * then the linked-month node (yearly) or the implementation node (monthly). A single orderNumber
 * counter is passed by ref through the helpers so the nodes come out numbered in sequence.
 * Finally, each node's IsFinish is derived from its sub-steps, and SetFinishNode marks one node as
 * open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.BLL.Permission;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth;
using TortaVia.NetTrmp.TrainPlan.BLL.PlanYear;
using TortaVia.NetTrmp.TrainPlan.BLL.Summary;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using TortaVia.NetTrmp.TrainPlan.Model.Summary;
using PlanYearDetail = TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Common
{
    /// <summary>
    /// Stateless helper class: every member is static, and all data is read through the
    /// customerToken passed into each call.
    /// </summary>
    public class PlanTrack
    {
        /// <summary>
        /// Returns null and sets ErrorMsg when the detail or its own plan version cannot be found;
        /// otherwise it sets ErrorMsg to empty. trackTitle is overwritten as soon as the detail is
        /// found.
        /// </summary>
        public static List<PlanTrackModel> GetPlanYearTrackData(string customerToken, string companyId, Guid planYearDetailId, out string ErrorMsg, ref string trackTitle)
        {
            // The detail named by planYearDetailId fixes the title, the origin id used to collect
            // all versions, and the version whose plan supplies the module code, level and year.
            var planYearDetail = BLL.PlanYear.PlanYearDetail.GetModel(customerToken, planYearDetailId);
            if (planYearDetail == null)
            {
                ErrorMsg = "未找到对应的年度计划详细信息";
                return null;
            }

            var planTracks = new List<PlanTrackModel>();
            var publishTrack = new PlanTrackModel();
            var clearTrack = new PlanTrackModel();
            var monthReleaseTrack = new PlanTrackModel();

            trackTitle = "\"" + planYearDetail.ClassName + "\"年度计划跟踪";

            //取出年度计划历史版本的计划详细
            var planYearVersionDetails = BLL.PlanYear.PlanYearDetail.Search<PlanYearDetail>(customerToken, PlanYearDetailOriginId: planYearDetail.PlanYearDetailOriginId).OrderBy(m => m.SumPublishState).ToList();
            //取出历史版本的年度计划，取出lambda表达式后面的对象，其他的从父表中取
            var planYears = planYearVersionDetails.Select(detail => BLL.PlanYear.PlanYear.GetModel(customerToken, detail.PlanYearId)).Where(year => year != null).ToList();
            //取出对应的计划年度版本信息
            var planYear = planYears.Find(planyear => planyear.PlanYearId == planYearDetail.PlanYearId);
            // The requested detail's own plan must be among the loaded versions, because its
            // module code, level plan and year drive every later lookup.
            if (planYear == null)
            {
                ErrorMsg = "未找到对应的年度计划信息";
                return null;
            }
            // MoudleCode is stored as text; int.Parse throws if it is not a valid integer.
            var moudleCode = int.Parse(planYear.MoudleCode);
            var levelTypeId = planYear.LevelPlanId;
            var yearInfo = planYear.YearInfo;
            var plans = new List<Plan>();
            // Projects the yearly versions into the same Plan shape that the monthly path builds,
            // so GetFirstAddTrack and GetSummaryTrackData serve both paths.
            plans.AddRange(planYears.Select(planYear => new Plan { PlanId = planYear.PlanYearId, LevelPlanId = planYear.LevelPlanId, LevelFlowId = planYear.LevelFlowId, SumPublishState = planYear.SumPublishState, PublishPerson = planYear.PublishPerson, AddTime = planYear.AddTime }));
            //取出已发布的年度计划详细
            var publishPlanYearDetail = planYearVersionDetails.Find(detail => detail.SumPublishState >= 2);
            // The versions are sorted by SumPublishState ascending, so this picks the lowest-state
            // version whose state is at least 2. Its publish record decides whether the publish
            // node is finished.
            var publishPlanYear = publishPlanYearDetail != null ? BLL.PlanYear.PlanYearPublish.Search<Model.PlanYear.PlanYearPublish>(customerToken, PlanYearDetailId: publishPlanYearDetail.PlanYearDetailId).FirstOrDefault() : null;


            publishTrack = GetPublishTrackData(publishPlanYear != null, publishPlanYear?.AddTime, publishPlanYear?.Creator, customerToken, "year", companyId);//制定计划发布
            clearTrack = GetPlanYearClearTrack(customerToken, companyId, publishPlanYear, publishPlanYearDetail, moudleCode);
            // Months are linked by the published detail's id, so with no published version this
            // passes null and the node is left unfinished.
            monthReleaseTrack = GetReleateMonthTrackData(customerToken, publishPlanYearDetail?.PlanYearDetailId);

            // Operation records are fetched by origin id, so records from every version of this
            // detail appear in the submission and summary nodes.
            var operationRecords = OperationRecord.Search<Model.Common.OperationRecord>(customerToken, null, null, null, planYearDetail.PlanYearDetailOriginId);            
            int orderNumber = 0;
            // GetFirstAddTrack consumes number 0 and advances the counter. Summary nodes then take
            // the following numbers. For example, with a submission node and two summary nodes
            // they get 0, 1 and 2, and the counter ends at 3.
            var addTrack = GetFirstAddTrack(customerToken, companyId, plans, operationRecords, yearInfo, moudleCode, levelTypeId, out var isNeedSummary, orderNumber: ref orderNumber);
            if (addTrack != null)
            {
                planTracks.Add(addTrack);
            }
            if (isNeedSummary == 1)//需要汇总
            {
                planTracks.AddRange(GetSummaryTrackData(customerToken, moudleCode, yearInfo, levelTypeId, plans, operationRecords, ref orderNumber));
            }
            // The publish node takes the current counter without incrementing, because every
            // earlier helper already advanced it past its last node. In the example above, publish
            // is 3, cancel is 4 and the month node is 5; with no submission node, publish is 0.
            publishTrack.OrderNumber = orderNumber;
            planTracks.Add(publishTrack);
            // The cancel node is added only when it has sub-steps. A cancel record whose level has
            // no configured audit type yields an empty list, so that node is left out.
            if (clearTrack.SubTracks.Count > 0)
            {
                clearTrack.OrderNumber = ++orderNumber;
                planTracks.Add(clearTrack);
            }           
            monthReleaseTrack.OrderNumber = ++orderNumber;
            planTracks.Add(monthReleaseTrack);

            //计算当前进行中的节点
            foreach (var track in planTracks)
            {
                // The month-link node is skipped because its finish state comes from whether
                // linked monthly details exist. Its SubTracks list is always empty, so the general
                // rule below would always reset it to false.
                if (track.StepName != "关联月度计划")
                {
                    track.IsFinish = track.SubTracks != null && track.SubTracks.Count > 0 && !track.SubTracks.Any(m => !m.IsFinish);
                }
            }
            // Must run after the IsFinish pass, since it searches for the last finished node.
            SetFinishNode(planTracks);
            ErrorMsg = "";
            return planTracks;
        }

        /// <summary>
        /// 找出最后一个完成的节点加1，表示该节点正在进行中；若没有一个节点完成则默认第一个进行中；若已经全部完成则最后一个节点默认进行中。
        /// </summary>
        /// <param name="planTracks"></param>
        private static void SetFinishNode(List<PlanTrackModel> planTracks)
        {
            // Example: finish flags [true, true, false, false] give index 1, so node 2 is opened.
            // No finished node opens the first one, and all finished opens the last.
            var index = planTracks.FindLastIndex(m => m.IsFinish);
            if (index == -1)
            {
                // The list is never empty here, since both public callers always add the publish
                // node before calling.
                planTracks.FirstOrDefault().IsOpen = true;
            }
            else if (index + 1 >= planTracks.Count)
            {
                planTracks.LastOrDefault().IsOpen = true;
            }
            else
            {
                // When the node after the last finished one is a cancel-type step, checked by a
                // substring of its name, the last finished node is opened instead.
                PlanTrackModel model = planTracks[index + 1];
                if (model.StepName.Contains("取消")&&(model.SubTracks != null || model.SubTracks.Count==0))
                {
                    model = planTracks[index];
                }
                model.IsOpen = true;
            }
        }

        /// <summary>
        /// Mirrors GetPlanYearTrackData for monthly plans, ending with the implementation node
        /// instead of the linked-month node. It uses the same null and ErrorMsg contract.
        /// </summary>
        public static List<PlanTrackModel> GetPlanMonthTrackData(string customerToken, string companyId, Guid planMonthDetailId, out string ErrorMsg, ref string trackTitle)
        {
            var planTracks = new List<PlanTrackModel>();
            var publishTrack = new PlanTrackModel();
            var clearTrack = new PlanTrackModel();
            var implementTrack = new PlanTrackModel();
            var operationRecords = new List<Model.Common.OperationRecord>();

            // The requested monthly detail fixes the title and the origin id used below to gather
            // all versions.
            var planMonthDetail = TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth.Detail.GetModel(customerToken, planMonthDetailId);
            if (planMonthDetail == null)
            {
                ErrorMsg = "未找到对应的月度计划详细信息";
                return null;
            }

            trackTitle = "\"" + planMonthDetail.ClassName + "\"月度计划跟踪";

            //取出月度计划历史版本的计划详细
            var planMonthVersionDetails = BLL.PlanMonth.Detail.Search<Model.PlanMonth.Detail>(customerToken, PlanMonthDetailOriginId:planMonthDetail.PlanMonthDetailOriginId).Where(detail=>detail.PlanMonthId!=Guid.Empty).OrderBy(m => m.SumPublishState).ToList();
            //取出历史版本的月度计划，取出lambda表达式后面的对象，其他的从父表中取
            var planMonths = new List<Model.PlanMonth.Info>();
            // Loads each version's parent monthly plan one by one and drops ids that return no
            // plan. Versions with an empty PlanMonthId were already filtered out above.
            planMonthVersionDetails.ForEach(detail =>
            {
                var model = BLL.PlanMonth.Info.GetModel(customerToken, detail.PlanMonthId);
                if (model != null)
                {
                    planMonths.Add(model);
                }
            });

            //取出对应的计划月度版本信息
            var planMonth = planMonths.Find(planMonth => planMonth.PlanMonthID == planMonthDetail.PlanMonthId);
            if (planMonth == null)
            {
                ErrorMsg = "未找到对应的月度计划信息";
                return null;
            }
            // Same text-to-integer conversion as the yearly path; it throws on a non-numeric
            // module code.
            var moudleCode = int.Parse(planMonth.MoudleCode);
            var levelTypeId = planMonth.LevelPlanID;
            var yearInfo = planMonth.YearInfo;
            var plans = new List<Plan>();
            // Same projection as the yearly path, mapping the monthly plan fields into Plan.
            plans.AddRange(planMonths.Select(planYear => new Plan { PlanId = planYear.PlanMonthID, LevelPlanId = planYear.LevelPlanID, LevelFlowId = planYear.LevelFlowID, SumPublishState = planYear.SumPublishState, PublishPerson = planYear.PublishPerson, AddTime = planYear.AddTime }));
            //取出已发布的月度计划详细
            var publishPlanMonthDetail = planMonthVersionDetails.Find(detail => detail.SumPublishState >= 2);
            // The lowest-state detail with SumPublishState of 2 or more counts as the published
            // version, and its first publish record is used.
            var publishPlanMonth = publishPlanMonthDetail != null ? BLL.PlanMonth.Publish.Search<Model.PlanMonth.Publish>(customerToken, PlanMonthDetailId: publishPlanMonthDetail.PlanMonthDetailId).FirstOrDefault() : null;

            publishTrack = GetPublishTrackData(publishPlanMonth != null, publishPlanMonth?.AddTime, publishPlanMonth?.Creator, customerToken, "month", companyId);
            clearTrack = GetPlanMonthClearTrack(customerToken, companyId, publishPlanMonth, publishPlanMonthDetail, moudleCode);
            // Implementation is looked up against the published version only, so an unpublished
            // plan yields an unfinished node.
            implementTrack = GetPlanImplementInfo(customerToken, companyId, publishPlanMonthDetail);

            // The version list cannot be empty here, because planMonth was found among plans
            // loaded from it. All versions share the origin id used for the search.
            operationRecords = OperationRecord.Search<Model.Common.OperationRecord>(customerToken, null, null, null, planMonthVersionDetails[0].PlanMonthDetailOriginId);
            int orderNumber = 0;
            // The numbering and node order from here on match the yearly path.
            var addTrack = GetFirstAddTrack(customerToken, companyId, plans, operationRecords, yearInfo, moudleCode, levelTypeId, out var isNeedSummary, orderNumber: ref orderNumber);
            if (addTrack != null)
            {
                planTracks.Add(addTrack);
            }
            if (isNeedSummary == 1)//需要汇总
            {
                planTracks.AddRange(GetSummaryTrackData(customerToken, moudleCode, yearInfo, levelTypeId, plans, operationRecords, ref orderNumber));
            }
            // The publish node reuses the counter value already advanced past the last submission
            // or summary node.
            publishTrack.OrderNumber = orderNumber;
            planTracks.Add(publishTrack);
            // As in the yearly path, a cancel or change node without audit sub-steps is omitted.
            if (clearTrack.SubTracks.Count>0)
            {
                clearTrack.OrderNumber = ++orderNumber;
                planTracks.Add(clearTrack);
            }        
            implementTrack.OrderNumber = ++orderNumber;
            planTracks.Add(implementTrack);
            //计算当前进行中的节点
            foreach (var track in planTracks)
            {
                // Applied to every node, including implementation. An implementation record whose
                // level has no audit type therefore ends unfinished, because its sub-step list
                // stays empty.
                track.IsFinish = track.SubTracks != null && track.SubTracks.Count > 0 && !track.SubTracks.Any(m => !m.IsFinish);
            }
            SetFinishNode(planTracks);
            ErrorMsg = "";
            return planTracks;
        }

        /// <summary>
        /// Builds the implementation node for the published monthly version. The node is finished
        /// when an implementation record exists, and carries the audit steps of that record when an
        /// audit type is configured.
        /// </summary>
        private static PlanTrackModel GetPlanImplementInfo(string customerToken, string companyId, Model.PlanMonth.Detail publishPlanMonthDetail)
        {
            var track = new PlanTrackModel
            {
                StepName = "计划实施登记",
                OrderNumber = 0,
                IsFinish = false
            };
            if (publishPlanMonthDetail != null)
            {
                // Implementation records are matched on PMID against the published monthly detail
                // id; only the first match is used.
                var info = BLL.Implement.Info.Search<Model.Implement.Info>(customerToken, PMID: publishPlanMonthDetail.PlanMonthDetailId)
                               .FirstOrDefault();
                if (info != null)
                {
                    track.IsFinish = true;
                    track.FinishTime = info.CreateTime;
                    track.ProjId = info.ImpId;
                    // The audit type is resolved with the implementation module id and the
                    // detail's company type; the summary flag output is discarded.
                    var auditTypeId = TortaVia.NetTrmp.TrainPlan.BLL.Summary.MTC_Association.GetAuditTypeIDAndIsSummary(customerToken, publishPlanMonthDetail.LevelPlanId, (int)Model.Enums.MoudleId.Implement, companyId, out _, publishPlanMonthDetail.CompanyType);
                    if (auditTypeId != Guid.Empty)
                    {
                        track.SubTracks = GetAuditTrackData(customerToken, auditTypeId, publishPlanMonthDetail.YearInfo, info.ImpId, null);
                    }
                }
            }
            // Guarantees a non-null sub-step list for callers that read it, whether or not a
            // record or audit type was found.
            if (track.SubTracks == null)
            {
                track.SubTracks = new List<PlanTrackModel>();
            }
            return track;
        }

        /// <summary>
        /// Builds the cancel-or-change node for a published monthly plan. It starts unfinished with
        /// an empty sub-step list and fills in data only when a change record exists for the
        /// published detail.
        /// </summary>
        private static PlanTrackModel GetPlanMonthClearTrack(string customerToken, string companyId, Model.PlanMonth.Publish publishPlanMonth, Model.PlanMonth.Detail publishPlanMonthDetail, int moudleCode, int orderNumber = 0)
        {
            var planClearTrack = new PlanTrackModel
            {
                OrderNumber = orderNumber,
                StepName = "计划取消/变更",
                IsFinish = false,
                FinishTime = null,
                People = null,
                SubTracks = new List<PlanTrackModel>()
            };
            // Without a publish record there can be no change record to show, so the empty node is
            // returned.
            if (publishPlanMonth != null)
            {
                var clear = BLL.PlanMonth.AMCInfo.Search<Model.PlanMonth.AMCInfo>(customerToken, PlanMonthDetailId: publishPlanMonth.PlanMonthDetailId).FirstOrDefault();
                if(clear != null)
                {
                    // publishPlanMonthDetail is read here without a null check. Both come from the
                    // same published detail in the caller, so it is non-null whenever
                    // publishPlanMonth is.
                    var auditTypeId = TortaVia.NetTrmp.TrainPlan.BLL.Summary.MTC_Association.GetAuditTypeIDAndIsSummary(customerToken, publishPlanMonthDetail.LevelPlanId, moudleCode, companyId, out _, null);
                    planClearTrack.IsFinish = true;
                    planClearTrack.FinishTime = clear.AddTime;
                    planClearTrack.People = GetPeopleBaseInfo(TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(clear.Creator));
                    if (auditTypeId != Guid.Empty)
                    {
                        // Audit steps are looked up against the change record's own id, not the
                        // plan's.
                        planClearTrack.SubTracks.AddRange(GetAuditTrackData(customerToken, auditTypeId, publishPlanMonthDetail.YearInfo, clear.AddModifyCancelId, null));
                    }
                }

            }
            return planClearTrack;
        }

        /// <summary>
        /// Yearly counterpart of GetPlanMonthClearTrack. It reads the yearly clear record and uses
        /// its id as the audit project id.
        /// </summary>
        private static PlanTrackModel GetPlanYearClearTrack(string customerToken, string companyId, Model.PlanYear.PlanYearPublish publishPlan, Model.PlanYear.PlanYearDetail publishPlanDetail, int moudleCode, int orderNumber = 0)
        {
            var planClearTrack = new PlanTrackModel
            {
                OrderNumber = orderNumber,
                StepName = "计划取消",
                IsFinish = false,
                FinishTime = null,
                People = null,
                SubTracks = new List<PlanTrackModel>()
            };
            if (publishPlan != null)
            {
                // Only the first clear record for the published detail is used.
                var clear = BLL.PlanYear.PlanYearClear.Search<Model.PlanYear.PlanYearClear>(customerToken, PlanYearDetailId: publishPlan.PlanYearDetailId)
            .FirstOrDefault();
                if (clear != null)
                {
                    var auditTypeId = TortaVia.NetTrmp.TrainPlan.BLL.Summary.MTC_Association.GetAuditTypeIDAndIsSummary(customerToken, publishPlanDetail.LevelPlanId, moudleCode, companyId, out _, null);
                    planClearTrack.IsFinish = true;
                    planClearTrack.FinishTime = clear.AddTime;
                    planClearTrack.People = GetPeopleBaseInfo(TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(clear.Creator));
                    if (auditTypeId != Guid.Empty)
                    {
                        // Audit steps are keyed by the clear record id, so their progress is
                        // separate from the submission audit.
                        planClearTrack.SubTracks.AddRange(GetAuditTrackData(customerToken, auditTypeId, publishPlanDetail.YearInfo, clear.PlanYearClearId, null));
                    }
                }

            }

            return planClearTrack;
        }

        /// <summary>
        /// 获取初始新增节点
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="companyId"></param>
        /// <param name="plans"></param>
        /// <param name="operationRecords"></param>
        /// <param name="yearInfo"></param>
        /// <param name="moudleCode"></param>
        /// <param name="levelTypeId"></param>
        /// <param name="isNeedSummary"></param>
        /// <param name="orderNumber"></param>
        /// <returns></returns>
        private static PlanTrackModel GetFirstAddTrack(string customerToken, string companyId, List<Plan> plans, List<Model.Common.OperationRecord> operationRecords, int yearInfo, int moudleCode, Guid levelTypeId, out int isNeedSummary, ref int orderNumber)
        {
            // The submission node reflects the version still in draft state 0. Plans keep the
            // version order sorted by publish state, so this is the first such version.
            var firstPlan = plans.Find(plan => plan.SumPublishState == 0);
            // This call runs before the null return so that the out parameter isNeedSummary is
            // always assigned, even when no draft version exists.
            var auditTypeId = TortaVia.NetTrmp.TrainPlan.BLL.Summary.MTC_Association.GetAuditTypeIDAndIsSummary(customerToken, levelTypeId, moudleCode, companyId, out isNeedSummary, null);

            if (firstPlan == null)
            {
                return null;
            }

            // IsFinish is always true at this point, since a null firstPlan has already returned.
            var addTrack = new PlanTrackModel
            {
                OrderNumber = orderNumber,
                StepName = "计划申报",
                IsFinish = firstPlan != null,
                FinishTime = firstPlan?.AddTime,
                People = GetPeopleBaseInfo(TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(firstPlan?.Creator)),
                SubTracks = new List<PlanTrackModel>()
            };
            if (auditTypeId != Guid.Empty)//有配置了审核
            {
                addTrack.SubTracks.AddRange(GetAuditTrackData(customerToken, auditTypeId, yearInfo, firstPlan?.PlanId, operationRecords));
            }
            // Advances the shared counter only when a node was actually produced; a null return
            // leaves it unchanged.
            orderNumber = orderNumber + 1;
            return addTrack;
        }

        /// <summary>
        /// Produces one node per summary node configured for the module, numbered consecutively
        /// from the incoming counter. The counter ends one past the last node.
        /// </summary>
        private static List<PlanTrackModel> GetSummaryTrackData(string customerToken, int moudleCode, int yearInfo, Guid levelTypeId, List<Plan> plans, List<Model.Common.OperationRecord> operationRecords, ref int orderNumber)
        {
            var listPlanTracks = new List<PlanTrackModel>();
            // A null or empty node array yields an empty list and leaves the counter unchanged.
            var nodes = OrderedSummaryNode.GetOrderedNodesUnderModule(customerToken, moudleCode);

            if (nodes != null && nodes.Length > 0)
            {
                foreach (var node in nodes)
                {
                    var track = new PlanTrackModel
                    {
                        OrderNumber = orderNumber,
                        StepName = node.SummaryNodeName,
                        IsFinish = false,
                        SubTracks = new List<PlanTrackModel>()
                    };

                    // Sub-steps are numbered from 0 within each node. Operation records come
                    // first, and the audit steps continue from the count they reach.
                    int subOrderNumber = 0;
                    if (operationRecords != null)
                    {
                        var nodeRecords = operationRecords.Where(m => m.StepId == node.SummaryNodeId);
                        foreach (var item in nodeRecords)
                        {
                            track.SubTracks.Add(new PlanTrackModel
                            {
                                OrderNumber = subOrderNumber,
                                StepName = item.Msg,
                                IsFinish = true,
                                FinishTime = item.AddTime,
                                People = GetPeopleBaseInfo(TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(item.Creator))
                            });
                            subOrderNumber++;
                        }
                    }

                    //是否已经汇总
                    var firstPlan = plans.Find(m => m.LevelFlowId == node.SummaryNodeId && m.SumPublishState != 0);

                    // The audit type is looked up per summary node and level. When it is set, the
                    // audit steps run against the version already summarized at this node, or
                    // against no project when none has been.
                    var auditTypeId = BLL.Summary.SummaryLevel.GetAuditTypeID(customerToken, node.SummaryNodeId, levelTypeId);
                    if (auditTypeId != Guid.Empty)//有设置审核，则查询配置的审核步骤和当前情况
                    {
                        // When firstPlan is null, GetAuditTrackData receives null, and its lookups
                        // then use Guid.Empty.
                        track.SubTracks.AddRange(GetAuditTrackData(customerToken, auditTypeId, yearInfo, firstPlan?.PlanId, operationRecords, subOrderNumber));
                    }
                    listPlanTracks.Add(track);
                    // Advanced once per node, so the caller's publish node takes the next free
                    // number.
                    orderNumber = orderNumber + 1;

                }
            }
            return listPlanTracks;
        }

        /// <summary>
        /// Returns a submission entry followed by, for each configured audit step, any matching
        /// operation records, then the recorded results or a single unfinished placeholder.
        /// Numbering starts at the given orderNumber.
        /// </summary>
        private static List<PlanTrackModel> GetAuditTrackData(string customerToken, Guid auditTypeId, int yearInfo, Guid? projId, List<Model.Common.OperationRecord> operationRecords, int orderNumber = 0)
        {
            var trackModels = new List<PlanTrackModel>();
            // A null projId becomes Guid.Empty, so the submission entry is unfinished unless a
            // project exists under that id.
            var auditProj = TortaVia.NetTrmp.Audit.BLL.AuditProj.GetModel(customerToken, projId.GetValueOrDefault());
            // Always the first entry, finished exactly when an audit project exists; its person is
            // the project's adding employee.
            trackModels.Add(new PlanTrackModel
            {
                OrderNumber = orderNumber,
                StepName = "计划负责人提交审核",
                IsFinish = auditProj != null,
                FinishTime = auditProj?.AddDate,
                People = auditProj == null ? null : GetPeopleBaseInfo(TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(auditProj.AddEmpId)),//由计划管理员提交
                SubTracks = null
            });
            orderNumber++;
            // Each step row is read from the flow_id, step_id, action_id and action_name columns
            // of the returned table.
            var steps = TortaVia.NetTrmp.Audit.BLL.AuditTypeInfo.GetAuditStepByType(customerToken, auditTypeId, yearInfo).AsEnumerable()
                .Select(m => new { flowId = m.Field<Guid>("flow_id"), stepId = m.Field<Guid>("step_id"), actionId = m.Field<Guid>("action_id"), actionName = m.Field<string>("action_name") }).ToList();

            // All audit results for the project are fetched once and then filtered per step inside
            // the loop.
            var audits = TortaVia.NetTrmp.Audit.BLL.AuditProc.GetAuditResult(customerToken, projId.GetValueOrDefault());
            foreach (var step in steps)
            {
                // Operation records tied to a step are listed before that step's audit results.
                if (operationRecords != null && operationRecords.Count > 0)
                {
                    //操作记录
                    var records = operationRecords.Where(m => m.StepId == step.stepId);
                    foreach (var item in records)
                    {
                        trackModels.Add(new PlanTrackModel
                        {
                            OrderNumber = orderNumber,
                            StepName = item.Msg,
                            IsFinish = true,
                            FinishTime = item.AddTime,
                            People = GetPeopleBaseInfo(TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(item.Creator))
                        });
                        orderNumber++;
                    }
                }

                // Each step can have several results; they are shown in time order.
                var proc = audits.Where(m => m.StepId == step.stepId).OrderBy(m => m.StepTime).ToList();
                if (proc != null && proc.Count > 0)
                {
                    foreach (var p in proc)
                    {
                        // The name combines the step's action with the localized result in
                        // brackets. IsVeto is set when the result equals the veto value.
                        trackModels.Add(new PlanTrackModel
                        {
                            OrderNumber = orderNumber,
                            StepName = step.actionName + "【" + Constants.GetStepRsltLocalString((Constants.StepResult)p.StepResult.Value) + "】",
                            IsFinish = true,
                            IsVeto = p.StepResult.GetValueOrDefault() == ((int)Constants.StepResult.veto),
                            FinishTime = p.StepTime,
                            People = GetPeopleBaseInfo(TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(p.StepEmpId))
                        });
                        orderNumber++;
                    }
                }
                else
                {
                    // A step with no result yet appears once as an unfinished entry named after
                    // its action.
                    trackModels.Add(new PlanTrackModel
                    {
                        OrderNumber = orderNumber,
                        StepName = step.actionName ?? "",
                        IsFinish = false,
                    });
                }
                orderNumber++;

            }

            return trackModels;
        }

        /// <summary>
        /// Builds the publish node. When published, it holds one finished sub-step; otherwise it
        /// has no sub-steps and its Description names the users who may publish.
        /// </summary>
        private static PlanTrackModel GetPublishTrackData(bool isPublish, DateTime? publishTime, string creator, string customerToken, string type, string companyId)
        {
            // type chooses between the yearly and monthly publish permissions below; any value
            // other than "year" is treated as monthly.
            var track = new PlanTrackModel { OrderNumber = 0, StepName = "计划发布", IsFinish = isPublish, FinishTime = publishTime, People = GetPeopleBaseInfo(TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(creator)), SubTracks = new List<PlanTrackModel>(), Description = "" };
            if (isPublish)
            {
                track.SubTracks.Add(new PlanTrackModel { StepName = "计划发布成功", IsFinish = isPublish, FinishTime = publishTime, People = GetPeopleBaseInfo(TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(creator)) });
            }
            // Only reached when unpublished, because a published plan always has one sub-step.
            if (track.SubTracks.Count == 0)
            {
                int functionId = 0;
                if (type == "year")
                {
                    functionId = (int)Model.Enums.PermissionTraMS.PlanYearPublish;
                }
                else
                {
                    functionId = (int)Model.Enums.PermissionTraMS.PlanMonthPublish;
                }
                // The customer's company id, followed by a colon, forms the scope passed to the
                // permission lookup.
                var companyCode = TortaVia.NetTrmp.Common.BLL.Customer.Search<TortaVia.NetTrmp.Common.Model.Customer>(customerToken: customerToken).FirstOrDefault().CustomerCompanyId;
                // Returns rows with a Username column for every user holding the chosen publish
                // permission.
                var rows = Permissions.GetUserNameByPermissionId(functionId, $"{companyCode}:").AsEnumerable();
                string names = "";
                int index = 0;
                foreach (var row in rows)
                {
                    var people = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(row.Field<string>("Username"));
                    // A user is listed only when their company string is a substring of companyId.
                    // Names are joined with commas, for example "A,B" for two matches.
                    if (companyId.Contains(people.Company))
                    {
                        if (index == 0)
                        {
                            names += people.Name;
                        }
                        else
                        {
                            names = names + "," + people.Name;
                        }
                        index++;
                    }
                }
                track.Description = $"待 {names} 发布";
            }
            return track;
        }

        /// <summary>
        /// projId is the published yearly detail id. Monthly details linked to it mark this node
        /// finished and are attached for display.
        /// </summary>
        private static PlanTrackModel GetReleateMonthTrackData(string customerToken, Guid? projId)
        {
            List<Model.PlanMonth.Detail> planMonthDetails = null;
            // With no published yearly version, nothing is searched and the node stays unfinished.
            if (projId.HasValue)
            {
                planMonthDetails = BLL.PlanMonth.Detail.Search<Model.PlanMonth.Detail>(customerToken, null, null, true, PlanYearDetailId: projId).ToList();
            }
            // IsFinish is true only when at least one linked monthly detail was found.
            var track = new PlanTrackModel
            {
                StepName = "关联月度计划",
                OrderNumber = 0,
                IsFinish = planMonthDetails != null && planMonthDetails.Count > 0,
                FinishTime = null,
                SubTracks = new List<PlanTrackModel>(),
                planMonthDetails = new List<Model.PlanMonth.Detail>()
            };
            if (track.IsFinish)
            {
                track.planMonthDetails.AddRange(planMonthDetails);
            }
            // An empty list is replaced by null, so consumers see either linked details or
            // nothing.
            if (track.planMonthDetails.Count == 0)
            {
                track.planMonthDetails = null;
            }
            else
            {
                // The node is also opened here, independently of SetFinishNode, which may open
                // another node too.
                track.IsFinish = true;
                track.IsOpen = true;
            }
            return track;
        }

        /// <summary>
        /// Returns null for a null person. Otherwise it returns an anonymous object with only the
        /// username, name, company and telephone fields.
        /// </summary>
        private static object GetPeopleBaseInfo(TortaVia.NetTrmp.Common.Model.People people)
        {
            if (people == null)
            {
                return null;
            }
            // Typed as object, so only these four properties are exposed to consumers of the track
            // model.
            return new
            {
                people.Username,
                people.Name,
                people.Company,
                people.RealTelephone,
            };
        }
    }
}
