/*
 * Business layer for the periods (期次) of an implementation record: static methods delegate to one
 * shared data-access object and keep the cache entry "PeriodModel-{token}-{PeriodId}" in step,
 * which GetModelByCache fills and Update and Delete remove. GetUsePMDByPeriodID walks from a
 * period to its implementation record and then to the plan-month detail it belongs to. That walk
 * is cached per period id under a separate key. Info.GetImpID creates periods in bulk through
 * SaveList, and Info.AuditDO marks them approved through Search and Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TortaVia.NetTrmp.TrainPlan.Model.Implement;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth;
using TortaVia.Cache;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Implement
{
/// <summary>
  /// 实施期数实体
  /// </summary>
  public static class Period
  {
    #region 初始化数据库操作类
    /// <summary>
    /// One instance is shared by every static method of this class.
    /// </summary>
    private static readonly IDAL.Implement.IPeriod dal = DALFactory.DataAccess.CreatDalInstace<IDAL.Implement.IPeriod>();
    #endregion

    #region 新增
    public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Implement.Period model)
    {
      return dal.Add(customerToken, model);
    }
    #endregion

    #region 更新
    public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Implement.Period model)
    {
      // Dropping the cached copy first makes the next cached read go back to the data layer.
      DeleteCache(customerToken, model.PeriodId);  // 删除缓存
      return dal.Update(customerToken, model);
    }
    #endregion

    #region 删除
    public static bool Delete(string customerToken, Guid PeriodId)
    {
      DeleteCache(customerToken, PeriodId);  // 删除缓存
      return dal.Delete(customerToken, PeriodId);
    }
    #endregion

    #region 根据条件对象获取数据

    /// <summary>
    /// 根据条件查询
    /// </summary>
    /// <param name="customerToken"></param>
    /// <param name="PeriodId">为空则不作为条件</param>
    /// <returns></returns>
    public static TortaVia.NetTrmp.TrainPlan.Model.Implement.Period GetModel(string customerToken, Guid PeriodId, Guid? ImpId = null)
    {
      // Filters by PeriodId and the optional ImpId and returns the first match or null.
      return Search<TortaVia.NetTrmp.TrainPlan.Model.Implement.Period>(customerToken, PeriodId, ImpId)?.FirstOrDefault();
    }

    /// <summary>
    /// 删除缓存
    /// </summary>
    /// <param name="customerToken"></param>
    /// <param name="PeriodId"></param>
    public static void DeleteCache(string customerToken, Guid PeriodId)
    {
      // Must use the same format as GetModelByCache, or the stale entry would stay.
      string cacheKey = string.Format("PeriodModel-{0}-{1}", customerToken, PeriodId);
      NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
    }

    /// <summary>
    /// 根据条件对象获取数据 缓存
    /// </summary>
    /// <param name="customerToken"></param>
    /// <param name="PeriodId">为空则不作为条件</param>
    /// <returns></returns>
    public static TortaVia.NetTrmp.TrainPlan.Model.Implement.Period GetModelByCache(string customerToken, Guid PeriodId, Guid? ImpId = null)
    {
      string cacheKey = string.Format("PeriodModel-{0}-{1}", customerToken, PeriodId);
      // The key holds only the token and PeriodId, so the ImpId passed on a miss does not separate
      // entries.
      return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => GetModel(customerToken, PeriodId, ImpId));
    }

    /// <summary>
    /// 根据条件进行查询
    /// </summary>
    /// <param name="customerToken"></param>
    /// <returns></returns>
    public static List<T> Search<T>(string customerToken, Guid? PeriodId = null, Guid? ImpId = null, Int32? PeriodNum = null, Guid? StudyClassID = null, Int32? StudyClassPeriod = null, int? StudyClassIsAssess = null, Guid? SatifyTableId = null, Int32? AssessSwitch = null, Int32? AuditState = null, Int32? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, decimal? CountClassHour = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.Implement.Period, new()
    {
      // Arguments are forwarded in order; a null argument is not a condition.
      return dal.Search<T>(customerToken, PeriodId, ImpId, PeriodNum, StudyClassID, StudyClassPeriod, StudyClassIsAssess, SatifyTableId, AssessSwitch, AuditState, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, CountClassHour, pageInfo);
    }

    /// <summary>
    /// 批次期次总数
    /// </summary>
    /// <param name="customerToken"></param>
    /// <param name="impId"></param>
    /// <param name="periodId"></param>
    /// <returns></returns>
    public static int GetCount(string customerToken, Guid impId, Guid? periodId = null)
    {
      // With periodId null this counts all periods of impId, so a record created with CountTerm 3
      // gives 3.
      return Search<TortaVia.NetTrmp.TrainPlan.Model.Implement.Period>(customerToken, periodId, impId).Count();
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static bool SaveList(string customerToken, Guid ImpId, List<TortaVia.NetTrmp.TrainPlan.Model.Implement.Period> data)
    {
      // The data layer saves the whole list for ImpId in one call and reports a single success
      // flag.
      return dal.SaveList(customerToken, ImpId, data);
    }


    /// <summary>
    /// 根据实施详情ID 获取计划详情。
    /// 实施2.0 期次
    /// </summary>
    /// <returns></returns>
    public static TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Detail GetUsePMDByPeriodID(string customerToken, Guid PeriodID)
    {
      const string session_Key = "TraMS-ImpPeriod_UsePMD-Link";//当期次任务
      // The key is the constant prefix followed by the period Guid.
      string temp_load_Key = session_Key + PeriodID.ToString();
      var UseDetail = NetTrmpEnvironment.InProcessCache.Get(temp_load_Key) as TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Detail;
      if (UseDetail == null)
      {
        // Period, then its implementation record by ImpId, then the real plan-month detail through
        // that record's PMID.
        var period = GetModel(customerToken, PeriodID);
        var imp = TortaVia.NetTrmp.TrainPlan.BLL.Implement.Info.GetModelByImpIDANDPid(customerToken, period.ImpId);
        // When no detail is resolved, null is returned and nothing is cached, so the next call
        // tries again.
        if (!TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth.Info.GetRealDetailID(customerToken, imp.PMID, out string s, out UseDetail))
          return null;
        // Only a resolved detail is stored, so later calls for this period skip the three lookups.
        TortaVia.Cache.ICacheExtend.Insert(NetTrmpEnvironment.InProcessCache, temp_load_Key, UseDetail);
      }
      return UseDetail;
    }

    /// <summary>
    /// 获取总课时
    /// </summary>
    /// <param name="customerToken"></param>
    /// <param name="impIds"></param>
    /// <returns></returns>
    public static decimal GetTotalClassHour(string customerToken, List<Guid> impIds)
    {
      // The sum over all given implementation ids is computed by the data layer.
      return dal.GetTotalClassHour(customerToken, impIds);
    }

    #endregion
  }
}
