/*
 * Business layer for received class data, the rows that link an implementation record and period
 * to a study class and its period number. Each static method delegates to one shared data-access
 * object. A per-record in-process cache entry keyed by token and RelationID is filled by
 * GetModelByCache and removed by Update and Delete before they write.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TortaVia.NetTrmp.TrainPlan.Model.Implement;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Cache;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Implement
{
/// <summary>
  /// 接收班级数据
  /// </summary>
  public static class ReceiveClassData
  {
    #region 初始化数据库操作类
    /// <summary>
    /// Created once and shared by all methods of this class.
    /// </summary>
    private static readonly IDAL.Implement.IReceiveClassData dal = DALFactory.DataAccess.CreatDalInstace<IDAL.Implement.IReceiveClassData>();
    #endregion

    #region 新增
    public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Implement.ReceiveClassData model)
    {
      return dal.Add(customerToken, model);
    }
    #endregion

    #region 更新
    public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Implement.ReceiveClassData model)
    {
      // Removes the cached copy before writing, so GetModelByCache reloads the updated row
      // afterwards.
      DeleteCache(customerToken, model.RelationID);  // 删除缓存
      return dal.Update(customerToken, model);
    }
    #endregion

    #region 删除
    public static bool Delete(string customerToken, Guid RelationID)
    {
      // The cache entry goes first, so a cached read cannot return the row once it is deleted.
      DeleteCache(customerToken, RelationID);  // 删除缓存
      return dal.Delete(customerToken, RelationID);
    }
    #endregion

    #region 根据条件对象获取数据

    /// <summary>
    /// 根据条件查询
    /// </summary>
    /// <param name="customerToken"></param>
    /// <param name="RelationID">为空则不作为条件</param>
    /// <returns></returns>
    public static TortaVia.NetTrmp.TrainPlan.Model.Implement.ReceiveClassData GetModel(string customerToken, Guid RelationID)
    {
      // Only RelationID is used as a filter here; returns the first match or null.
      return Search<TortaVia.NetTrmp.TrainPlan.Model.Implement.ReceiveClassData>(customerToken, RelationID)?.FirstOrDefault();
    }

    /// <summary>
    /// 删除缓存
    /// </summary>
    /// <param name="customerToken"></param>
    /// <param name="RelationID"></param>
    public static void DeleteCache(string customerToken, Guid RelationID)
    {
      // Same key format as GetModelByCache, for example "ReceiveClassDataModel-" followed by the
      // token, a dash and the RelationID.
      string cacheKey = string.Format("ReceiveClassDataModel-{0}-{1}", customerToken, RelationID);
      NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
    }

    /// <summary>
    /// 根据条件对象获取数据 缓存
    /// </summary>
    /// <param name="customerToken"></param>
    /// <param name="RelationID">为空则不作为条件</param>
    /// <returns></returns>
    public static TortaVia.NetTrmp.TrainPlan.Model.Implement.ReceiveClassData GetModelByCache(string customerToken, Guid RelationID)
    {
      string cacheKey = string.Format("ReceiveClassDataModel-{0}-{1}", customerToken, RelationID);
      // On a miss GetModel loads the row and the result is stored under the key.
      return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => GetModel(customerToken, RelationID));
    }

    /// <summary>
    /// 根据条件进行查询
    /// </summary>
    /// <param name="customerToken"></param>
    /// <returns></returns>
    public static List<T> Search<T>(string customerToken, Guid? RelationID = null, Guid? ImpID = null, Guid? ImpPeriodID = null, Int32? ImpPeriodNum = null, Guid? StudyClassID = null, Int32? StudyClassPeriodNum = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.Implement.ReceiveClassData, new()
    {
      // Parameters are forwarded in the same order; a null leaves that column unfiltered.
      return dal.Search<T>(customerToken, RelationID, ImpID, ImpPeriodID, ImpPeriodNum, StudyClassID, StudyClassPeriodNum,pageInfo);
    }
    #endregion
  }
}
