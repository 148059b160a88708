/*
 * Exposes static pass-through operations over year plan resolve detail records. Each method
 * forwards the customer token and its arguments to a single data-access object, which is created
 * once when the class is first used. GetModel runs Search with DelSign 0 and returns the first
 * match or null. GetModelByCache wraps GetModel in the in-process cache. The remaining methods
 * leave filtering, grouping, counting and batch saving entirely to the data layer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.TrainPlan.IDAL.YearResolve;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp;
using TortaVia.Cache;
namespace TortaVia.NetTrmp.TrainPlan.BLL.YearResolve
{
	/// <summary>
    ///<para> Description：YearResolveDetail </para> 
	///</summary>
    public static class YearResolveDetail
    {
        /// <summary>
        /// The factory creates this instance once for the class, and every method below shares it.
        /// </summary>
        private readonly static IYearResolveDetail dal = TortaVia.NetTrmp.TrainPlan.DALFactory.DataAccess.CreatDalInstace<IYearResolveDetail>();

		#region 公共方法
		
		/// <summary>
        /// 判断对象是否存在
        /// </summary>
        /// <param name="ResolveDetailId">主键</param>
        /// <param name="PlanResolveId">关联计划编制</param>
		public static bool Exists(string customerToken,Guid ResolveDetailId, Guid? PlanResolveId = null)
        {  
            // PlanResolveId is optional, and null is passed through unchanged to the data layer.
            return dal.Exists(customerToken,ResolveDetailId, PlanResolveId);
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
		public static bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolveDetail model)
        {
            // The returned bool is whatever the data layer reports for the insert.
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
		public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolveDetail model)
        {
			return dal.Update(customerToken,model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <param name="ResolveDetailId">主键</param>
        /// <param name="PlanResolveId">关联计划编制</param>
		public static bool Delete(string customerToken,Guid? ResolveDetailId=null, Guid? PlanResolveId=null)
        {
			// Both keys are optional and default to null. Which rows are removed when one or both
			// are null is decided by the data layer.
			return dal.Delete(customerToken,ResolveDetailId, PlanResolveId);
        }

		/// <summary>
        /// 得到一条数据
        /// </summary>
        /// <param name="ResolveDetailId">主键</param>
        /// <param name="PlanResolveId">关联计划编制</param>
		public static TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolveDetail GetModel(string customerToken,Guid? ResolveDetailId=null, Guid? PlanResolveId=null)
        {
            // DelSign 0 limits the lookup to records with that flag. The first element is taken no
            // matter how many records match.
            var list = Search<TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolveDetail>(customerToken, ResolveDetailId, PlanResolveId, DelSign: 0);
            // An empty result yields null, so callers must check for null before using the model.
            if (list.Count > 0)
                return list[0];
            else
                return null;
        }


        /// <summary>
        /// 得到缓存中一条数据
        /// </summary>
        /// <param name="ResolveDetailId">主键</param>
        /// <param name="PlanResolveId">关联计划编制</param>
        public static TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolveDetail GetModelByCache(string customerToken, Guid ResolveDetailId, Guid? PlanResolveId = null)
        {
            // The key is built from ResolveDetailId alone. A later call with a different
            // PlanResolveId therefore gets back whatever entry was cached under that id.
            string CacheKey = "YearResolveDetailModel-" + ResolveDetailId;
            // When the key is absent, the cache calls the factory, which runs GetModel and so
            // queries with DelSign 0.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache<TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolveDetail>(CacheKey, key => GetModel(customerToken, ResolveDetailId,PlanResolveId));
        }

        
        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="ResolveDetailId">主键</param>
        /// <param name="PlanResolveId">关联计划编制</param>
        /// <param name="Creator">创建人</param>
        /// <param name="AddTime">创建时间</param>
        /// <param name="UpdateTime">最后更新时间</param>
        /// <param name="UpdatePerson">更新人</param>
        /// <param name="ChanrgerId">负责人</param>
        /// <param name="AuditState">审批状态</param>
        /// <param name="TrainObject">培训对象</param>
        /// <param name="StartDate">开始时间</param>
        /// <param name="EndDate">结束时间</param>
        /// <param name="ClassManagerId">班主任（负责人）</param>
        /// <param name="TrainTarger">培训目标</param>
        /// <param name="HostUnitId">主办单位</param>
        /// <param name="TrainName">培训名称</param>
        /// <param name="ApplyId">报名截止时间</param>
        /// <param name="AppyTel">报名联系电话</param>
        /// <param name="PeriodNum">学时</param>
        /// <param name="ViewFormId">预览格式</param>
        /// <param name="EditFormId">编辑格式</param>
        /// <param name="ExtendData">扩展字段</param>
        /// <param name="pageInfo">分页相关信息,pageIndex>0 则启用分页查询, 如果OrderByType为Specified，则pagModel.OrderField生效[pagModel的排序属性值为字段名，多个用逗号分开(pagModel.OrderField = "Id,Name;"),R_C_MODULE表要多加[MODULE_ID] 字段]  
        /// </param>
		public static List<T> Search<T>(string customerToken, Guid? ResolveDetailId = null, Guid? PlanResolveId = null, string Creator = null, DateTime? AddTime = null, DateTime? UpdateTime = null, string UpdatePerson = null, int? DelSign = null, string ChanrgerId = null, int? AuditState = null, string TrainObject = null, DateTime? StartDate = null, DateTime? EndDate = null, string ClassManagerId = null, string TrainTarger = null, string HostUnitId = null, string TrainName = null, string ApplyId = null, string AppyTel = null, int? PeriodNum = null, Guid? ViewFormId = null, Guid? EditFormId = null, string ExtendData = null, PageInfo pageInfo = null)  where T : TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolveDetail, new()
        {
                        
            // Every filter defaults to null and is passed on in the same order. T must derive from
            // the detail model and have a parameterless constructor.
            return dal.Search<T>(customerToken, ResolveDetailId, PlanResolveId, Creator, AddTime, UpdateTime, UpdatePerson, DelSign, ChanrgerId, AuditState, TrainObject, StartDate, EndDate, ClassManagerId, TrainTarger, HostUnitId, TrainName, ApplyId, AppyTel, PeriodNum, ViewFormId, EditFormId, ExtendData, pageInfo);
        }
		#endregion 公共方法

        #region 扩展方法
        /// <summary>
        /// 年度计划分解明细的对应年度计划明细的分解数量
        /// </summary>
        /// <param name="PlanDetailId">计划明细ID</param>
        /// <returns></returns>
        public static int GetResolvePlanCount(string customerToken, Guid PlanDetailId)
        {
            // Forwards to the data layer, which counts the resolve details tied to one plan detail
            // id.
            return dal.GetResolvePlanCount(customerToken,PlanDetailId);
        }

        /// <summary>
        ///年度计划分解按名称职务级别分组后信息
        /// </summary>
        /// <returns></returns>
        public static DataTable GetGroupResolvePlan(string customerToken)
        {
            // The grouped DataTable comes straight from the data layer, with no further shaping
            // here.
            return dal.GetGroupResolvePlan(customerToken);
        }

        /// <summary>
        ///获取对应电子卡的信息
        /// </summary>
        /// <returns></returns>
        public static DataTable GetResolveInfo(string customerToken, Guid? DetailId)
        {
            // DetailId may be null and is passed on as given.
            return dal.GetResolveInfo(customerToken, DetailId);
        }

        /// <summary>
        /// 根据名称获取列表
        /// </summary>
        /// <param name="professionalName"></param>
        /// <returns></returns>
        public static DataTable GetListByCardType(string customerToken, string professionalName)
        {
            // The name is passed to the data layer as given, without trimming or validation.
            return dal.GetListByCardType(customerToken, professionalName);
        }

        /// <summary>
        /// 保存自动分解计划
        /// </summary>
        /// <param name="Listresolves">年度计划分解对象</param>
        /// <param name="ListresolveDetails">年度计划分解详细对象</param>
        /// <returns></returns>
        public static bool SaveAutomaticDecom(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolve> Listresolves, List<TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolveDetail> ListresolveDetails)
        {
            // Both lists go to the data layer in a single call, which reports success or failure
            // as one bool.
            return dal.SaveAutomaticDecom(customerToken, Listresolves, ListresolveDetails);
        }

        /// <summary>
        /// 判断计划所属的年度计划是否已经分解 已分解则审批状态设置为 已分解
        /// </summary>
        /// <param name="arrId">年度计划ID</param>
        /// <returns>分解的人数</returns>
        public static int GetPlanDetailIdCountTerm(string customerToken, Guid[] arrId)
        {
            // The id array is passed on whole, and the returned count is taken directly from the
            // data layer.
            return dal.GetPlanDetailIdCountTerm(customerToken, arrId);
        }
        #endregion

    }
}
