/*
 * Business-layer wrapper for plan adjustment records (PlanModify): basic reads and writes go to a
 * shared IPlanModify data-access object, with an optional in-process cache for single reads. When
 * an adjustment's audit completes, the year-resolve header of the adjusted plan detail takes the
 * detail's new term count. If the count shrank, the surplus resolve periods are deleted from the
 * highest PeriodNum down, together with each period's student applications, training program and
 * implementation info. The adjustment is then published to a topic exchange under a routing key
 * made of the customer token and the audit state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.Init;
using TortaVia.Cache;
using TortaVia.Logger;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.YearResolve;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.Plan;
using TortaVia.NetTrmp.TrainPlan.Model.Implement;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using TortaVia.NetTrmp.TrainPlan.Model.YearResolve;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Plan
{
    /// <summary>
    /// 调整记录
    /// </summary>
    public class PlanModify : IAuditable
    {
        /// <summary>
        /// Created once per type and shared by all static methods.
        /// </summary>
        private static readonly IPlanModify dal = DALFactory.DataAccess.CreatDalInstace<IPlanModify>();
        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public static bool Exists(string customerToken, Guid PlanModifyId, Guid? PlanDetailId = null)
        {
            return dal.Exists(customerToken, PlanModifyId, PlanDetailId);
        }


        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanModify model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanModify model)
        {
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, Guid PlanDetailId)
        {
            // Deletion is keyed by a plan detail id, not by the adjustment's own id.
            return dal.Delete(customerToken, PlanDetailId);
        }


        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanModify GetModel(string customerToken, Guid? PlanModifyId = null, Guid? PlanDetailId = null)
        {
            // Only non-deleted rows are returned; with both ids null, DelSign is the only filter
            // and the first row the data layer returns is used.
            var model = Search<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanModify>(customerToken, PlanModifyId: PlanModifyId, PlanDetailId: PlanDetailId, DelSign: 0);
            if (model.Count > 0) return model[0];
            else return null;
        }


        /// <summary>
        /// 得到一个对象实体（带缓存）
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanModify GetModelByCache(string customerToken, Guid PlanModifyId, Guid? PlanDetailId = null)
        {
            // Only the adjustment id forms the key, so the PlanDetailId passed on later calls does
            // not change which cached entry is returned.
            string key = "PlanModifyModel-" + PlanModifyId;
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, k => GetModel(customerToken, PlanModifyId, PlanDetailId));
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public static List<T> Search<T>(string customerToken, Guid? PlanModifyId = null, Guid? PlanDetailId = null, string Reason = null, int? AuditState = null, string Creator = null,
            DateTime? AddTime = null, int? DelSign = null, DateTime? UpdateTime = null, string UpdatePerson = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanModify, new()
        {
            return dal.Search<T>(customerToken, PlanModifyId: PlanModifyId, PlanDetailId: PlanDetailId, Reason: Reason, AuditState: AuditState, Creator: Creator, AddTime: AddTime, DelSign: DelSign, UpdateTime: UpdateTime, UpdatePerson: UpdatePerson, pageInfo: pageInfo);
        }

        /// <summary>
        /// 调整记录列表
        /// </summary>
        public static List<T> PlanModifyList<T>(string customerToken, Guid? PlanModifyId = null, Guid? PlanDetailId = null, string Reason = null, int? AuditState = null, string Creator = null,
            string AddTime = null, int? DelSign = null, DateTime? UpdateTime = null, string UpdatePerson = null,
            PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanModify, new()
        {
            // Unlike Search, this passes AddTime as a string.
            return dal.PlanModifyList<T>(customerToken, PlanModifyId: PlanModifyId, PlanDetailId: PlanDetailId, Reason: Reason, AuditState: AuditState, Creator: Creator, AddTime: AddTime, DelSign: DelSign, UpdateTime: UpdateTime, UpdatePerson: UpdatePerson, pageInfo: pageInfo);
        }

        #endregion  BasicMethod
        public IAuditBase GetAuditModel(Guid proj_id, string companyId)
        {
            var customerToken = TortaVia.NetTrmp.Common.BLL.Customer.GetRelatedCustomer(companyId)?.CustomerToken;
            return GetModel(customerToken, proj_id);
        }

        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            var customerToken = TortaVia.NetTrmp.Common.BLL.Customer.GetRelatedCustomer(projCompany)?.CustomerToken;
            // proj_id is the adjustment id; the token comes from the company's related customer
            // and is null when none is found.
            var planModify = PlanModify.GetModel(customerToken, proj_id);
            var publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanModify>(new PublishSetting<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanModify>() { ExchangeType = ExchangeTypeEnum.Topic, MessageTypeId = TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanModify.MessageTypeId });
            string routekey = $"{customerToken}.{(TortaVia.NetTrmp.Audit.Model.Constants.StepResult)planModify.AuditState}";

            // The adjusted plan detail supplies the new term count, CountTerm, used below.
            var planDetail = PlanDetail.Search<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail>(customerToken, PlanDetailId: planModify.PlanDetailId, DelSign: 0).FirstOrDefault();

            // 修改计划原有的期次
            var yearResolve = YearResolve.YearResolve.Search<TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolve>(customerToken, PlanDetailId: planModify.PlanDetailId, DelSign: 0).FirstOrDefault();
            if (yearResolve != null)
            {
                var yearResolveDetails = YearResolve.YearResolveDetail.Search<TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolveDetail>(customerToken, PlanResolveId: yearResolve.PlanResolveId, DelSign: 0);
                // Counted through the resolve header before it changes, this is the number of
                // periods that exist now.
                var modifyResolveCount = yearResolveDetails.Count;

                // The header always takes the new term count; when the count stays the same or
                // grows, no detail rows are added or removed here.
                yearResolve.PeriodNum = planDetail.CountTerm;
                yearResolve.PlanDetailId = planDetail.PlanDetailId;
                YearResolve.YearResolve.Update(customerToken, yearResolve);

                if (modifyResolveCount > planDetail.CountTerm)   // 调整/新增后的期数小于原来的期数
                {
                    // For example, 5 existing periods and a CountTerm of 3 give a modifyCount of
                    // 2, so the two periods with the highest PeriodNum values are removed.
                    var modifyCount = modifyResolveCount - planDetail.CountTerm;
                    // The periods are read again by plan detail id and reduced to each period's id
                    // and number, so they can be picked by number.
                    var detailPeriods = YearResolve.YearResolveDetail.GetResolveInfo(customerToken, planDetail.PlanDetailId).AsEnumerable().Select(a => new { ResolveDetailId = a.Field<Guid>("ResolveDetailId"), PeriodNum = a.Field<int>("PeriodNum") }).ToList();

                    // Nothing is removed when this list is empty or already holds exactly
                    // CountTerm periods.
                    if (detailPeriods.Count != 0 && detailPeriods.Count() != planDetail.CountTerm)
                    {
                        for (int i = 0; i < modifyCount; i++)
                        {
                            // Each pass re-sorts the remaining list and takes the period with the
                            // highest PeriodNum; the break stops the loop if the list runs out
                            // before modifyCount is reached.
                            var orderedDetailPeriods = detailPeriods.OrderByDescending(a => a.PeriodNum).FirstOrDefault();
                            if (orderedDetailPeriods == null) break;
                            detailPeriods.Remove(orderedDetailPeriods);
                            YearResolve.YearResolveDetail.Delete(customerToken, orderedDetailPeriods.ResolveDetailId);

                            // The training program is looked up before its data is deleted,
                            // because its TrainingProgramId is needed to remove the student
                            // applications.
                            var model = TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.TrainingProgram.GetModel(customerToken, ResolveDetailId: orderedDetailPeriods.ResolveDetailId);
                            if (model != null)
                            {
                                TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.StuApply.DeleteStuApply(customerToken, model.TrainingProgramId);
                            }
                            // Program data and implementation info tied to the removed period are
                            // deleted by the same ResolveDetailId.
                            TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.TrainingProgram.DeleteProgramData(customerToken, ResolveDetailId: orderedDetailPeriods.ResolveDetailId);
                            TortaVia.NetTrmp.TrainPlan.BLL.Implement.Info.DeleteInfoData(customerToken, ResolveDetailId: orderedDetailPeriods.ResolveDetailId);
                        }
                    }
                }
            }

            // The adjustment is published whether or not a resolve header was found, after any
            // period cleanup.
            publisher.MessagePublish(planModify, routekey);
        }
 
    }
}
