/*
 * Business layer for training implementation records (实施): each static method passes work to one
 * shared data-access object and keeps an in-process cache under "InfoModel-{token}-{ImpId}" in
 * step, with GetModelByCache filling it and Update and Delete removing the entry before they
 * write. GetImpID looks up the live record for a plan-month detail and, if there is none, builds a
 * new header with one period per term. It saves the header, the periods, the copied plan costs and
 * students in that order, and deletes the header again if any later step fails. The class is
 * instantiable only for the audit interface: GetAuditModel supplies the record, and
 * OnAuditCompleted marks it and its periods approved.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TortaVia.NetTrmp.TrainPlan.Model.Implement;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Enums;
using TortaVia.NetTrmp.TrainPlan.Model.PlanMonth;
using System.Data;
using TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth;
using TortaVia.Utility.StringHelper;
using TortaVia.Cache;
using System.Configuration;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Implement
{
/// <summary>
  /// 实施方案
  /// </summary>
  public class Info: TortaVia.NetTrmp.Audit.Model.IAuditable
  {
    #region 初始化数据库操作类
    /// <summary>
    /// Created once when the type is first used and shared by every static method here, so all
    /// calls go through the same data-access instance.
    /// </summary>
    private static readonly IDAL.Implement.IInfo dal = DALFactory.DataAccess.CreatDalInstace<IDAL.Implement.IInfo>();
    #endregion

    #region 新增
    public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Implement.Info model)
    {
      return dal.Add(customerToken, model);
    }
    #endregion

    #region 更新
    public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Implement.Info model)
    {
      // The cached copy is dropped before the write, so the next GetModelByCache call reloads the
      // record from the data layer.
      DeleteCache(customerToken, model.ImpId);  // 删除缓存
      return dal.Update(customerToken, model);
    }
    #endregion

    #region 删除
    public static bool Delete(string customerToken, Guid ImpId)
    {
      DeleteCache(customerToken, ImpId);  // 删除缓存
      return dal.Delete(customerToken, ImpId);
    }
    #endregion

    #region 根据条件对象获取数据
    /// <summary>
    /// 根据条件查询
    /// </summary>
    /// <param name="customerToken"></param>
    /// <param name="ImpId">为空则不作为条件</param>
    /// <returns></returns>
    public static TortaVia.NetTrmp.TrainPlan.Model.Implement.Info GetModel(string customerToken, Guid ImpId, Guid? PMID = null)
    {
      // Queries by ImpId and the optional PMID and returns the first row, or null when nothing
      // matches.
      return Search<TortaVia.NetTrmp.TrainPlan.Model.Implement.Info>(customerToken, ImpId, PMID)?.FirstOrDefault();
    }

    /// <summary>
    /// 删除缓存
    /// </summary>
    /// <param name="customerToken"></param>
    /// <param name="ImpId"></param>
    public static void DeleteCache(string customerToken, Guid ImpId)
    {
      // This format must match GetModelByCache; for example token "abc" with some ImpId gives
      // "InfoModel-abc-" followed by that Guid.
      string cacheKey = string.Format("InfoModel-{0}-{1}", customerToken, ImpId);
      NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
    }

    /// <summary>
    /// 根据条件对象获取数据 缓存
    /// </summary>
    /// <param name="customerToken"></param>
    /// <param name="ImpId">为空则不作为条件</param>
    /// <returns></returns>
    public static TortaVia.NetTrmp.TrainPlan.Model.Implement.Info GetModelByCache(string customerToken, Guid ImpId, Guid? PMID = null)
    {
      string cacheKey = string.Format("InfoModel-{0}-{1}", customerToken, ImpId);
      // On a miss GetModel runs and its result is stored under the key. The key holds only the
      // token and ImpId, so a later call with a different PMID gets the entry that is already
      // cached.
      return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => GetModel(customerToken, ImpId, PMID));
    }

    /// <summary>
    /// 根据条件进行查询
    /// </summary>
    /// <param name="customerToken"></param>
    /// <returns></returns>
    public static List<T> Search<T>(string customerToken, Guid? ImpId = null, Guid? PMID = null, string AccountNumber = null, Guid? SatifyTableId = null, Int32? AssessSwitch = null, Int32? AuditState = null, Int32? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.Implement.Info, new()
    {
      // Every argument is passed through as given; per the doc comments, a null value is not used
      // as a filter.
      return dal.Search<T>(customerToken, ImpId, PMID, AccountNumber, SatifyTableId, AssessSwitch, AuditState, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, pageInfo);
    }

    /// <summary>
    /// 获取所有的已审批实施Id
    /// </summary>
    /// <param name="customerToken"></param>
    /// <param name="planMonthDetailIds"></param>
    /// <returns></returns>
    public static List<Guid> GetAgreeImpIds(string customerToken, List<Guid> planMonthDetailIds)
    {
      var ids = new List<Guid>();
      // A null or empty id list returns an empty list without querying.
      if (planMonthDetailIds != null
        && planMonthDetailIds.Count > 0)
      {
        DataTable dt = dal.GetAgreeImpIds(customerToken, planMonthDetailIds);
        if (dt != null
          && dt.Rows.Count > 0)
        {
          // Takes the ImpId column of every returned row; rows come back in the order the data
          // table holds them.
          ids.AddRange(dt.AsEnumerable().Select(m => m.Field<Guid>("ImpId")));
        }
      }
      return ids;
    }
    #endregion

    /// <summary>
    /// 实施批次2.0
    /// </summary>
    /// <param name="customerToken"></param>
    /// <param name="ImpID"></param>
    /// <param name="PID"></param>
    /// <returns></returns>
    public static TortaVia.NetTrmp.TrainPlan.Model.Implement.Info GetModelByImpIDANDPid(string customerToken,Guid ImpID,Guid? PID = null)
    {
      List<TortaVia.NetTrmp.TrainPlan.Model.Implement.Info> modelImp = Search<TortaVia.NetTrmp.TrainPlan.Model.Implement.Info>(customerToken, ImpID, PID);
      // Returns the first match, or null when the search finds none.
      if (modelImp.Count > 0)
        return modelImp[0];
      else
        return null;
    }

    /// <summary>
    /// 实施批次2.0
    /// 通过计划Detail获取实施批次
    /// </summary>
    /// <param name="PlanMonthDetailID"></param>
    /// <returns></returns>
    public static TortaVia.NetTrmp.TrainPlan.Model.Implement.Info GetModelByPID(string customerToken, Guid PlanMonthDetailID)
    {
      // The final 0 is the DeleteSign filter, so only live records are found; one soft-deleted by
      // DeleteTran (DeleteSign 1) is skipped, and GetImpID would then create a fresh record.
      return Search<TortaVia.NetTrmp.TrainPlan.Model.Implement.Info>(customerToken, null, PlanMonthDetailID, null, null, null, null, 0).FirstOrDefault();
    }

    /// <summary>
    /// 获取实施批次ID
    /// </summary>
    /// <param name="PlanMonthDetailID"></param>
    /// <returns></returns>
    public static bool GetImpID(string customerToken, Guid PlanMonthDetailID, TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Detail UseDetail, out TortaVia.NetTrmp.TrainPlan.Model.Implement.Info modelImp)
    {
      //先获取当前培训计划是否存在实施 是则返回ModelImp 否则新增一条实施信息。
      modelImp = GetModelByPID(customerToken, PlanMonthDetailID);
      // A new record is built only when no live one exists; otherwise the existing one is handed
      // back through modelImp.
      if (modelImp == null)
      {
        string TeachForm = TortaVia.Utility.StringHelper.Common.SplitString(UseDetail.TeachForm, '|', true, true)[0];
        // AssessSwitch is 1 only when Assessment equals 1, so Assessment 2 gives 0. Guid.Parse
        // throws if the SatifyTableId app setting is missing or is not a Guid.
        modelImp = new TortaVia.NetTrmp.TrainPlan.Model.Implement.Info()
        {
          AccountNumber = string.Empty,
          AssessSwitch = UseDetail.Assessment == 1 ? 1 : 0,
          SatifyTableId = Guid.Parse(ConfigurationManager.AppSettings["SatifyTableId"]),
          AuditState = 0,
          ImpId = Guid.NewGuid(),
          PMID = PlanMonthDetailID,
          DeleteSign = 0,
          CreateTime = DateTime.Now,
          Creator = ""
        };

        List<TortaVia.NetTrmp.TrainPlan.Model.Implement.Period> listImoPeriod = new List<TortaVia.NetTrmp.TrainPlan.Model.Implement.Period>(); //方案期数
        // Nothing is added to this list, so Student.SaveList receives an empty list.
        List<TortaVia.NetTrmp.TrainPlan.Model.Implement.Student> students = new List<TortaVia.NetTrmp.TrainPlan.Model.Implement.Student>(); //学员

        // One period per term, numbered from 1: CountTerm 3 gives PeriodNum 1, 2, 3, and a count
        // of zero gives none. Each period copies the header's ImpId, AssessSwitch and
        // SatifyTableId.
        for (int i = 0; i < UseDetail.CountTerm; i++)
        {
          var m = new TortaVia.NetTrmp.TrainPlan.Model.Implement.Period()
          {
            ImpId = modelImp.ImpId,
            PeriodId = Guid.NewGuid(),
            PeriodNum = i + 1,
            AuditState = 0,
            StudyClassID = Guid.Empty,
            StudyClassPeriod = 0,
            AssessSwitch = modelImp.AssessSwitch,
            SatifyTableId = modelImp.SatifyTableId,
            CreateTime = DateTime.Now,
            Creator = "",
            DeleteSign = 0

          };
          listImoPeriod.Add(m);
        }


        // The steps short-circuit in this order. If a later one fails, the header record is
        // removed again while false is returned, and modelImp still holds the new record.
        if (Add(customerToken, modelImp))
        {
          // Plan costs are copied from the plan-month origin detail under the TrainPlan module to
          // the Implement module under the new ImpId, with the same year on both sides.
          if (TortaVia.NetTrmp.TrainPlan.BLL.Implement.Period.SaveList(customerToken, modelImp.ImpId, listImoPeriod)
            && PlanCost.Helper.CopyPlanCost(customerToken, UseDetail.YearInfo, MoudleId.TrainPlan, UseDetail.PlanMonthDetailOriginId, UseDetail.YearInfo, MoudleId.Implement, modelImp.ImpId) //复制计划费用
            && Student.SaveList(customerToken, modelImp.ImpId, students)
            )
          {
            return true;
          }
          // Delete also removes the cache entry for the new ImpId before the data-layer delete.
          Delete(customerToken, modelImp.ImpId);
        }
        return false;
      }
      else
      {
        // An existing live record counts as success and is already in modelImp.
        return true;
      }
    }

    /// <summary>
    /// 删除并发事务
    ///  根据计划详情id删除对应实施
    /// </summary>
    /// <param name="errorMessage"></param>
    /// <returns></returns>
    public static bool DeleteTran(string customerToken, Guid planMonthDetailID, string operateUser, out string errorMessage)
    {
      // Starts empty so a successful call leaves no message.
      errorMessage = string.Empty;
      TortaVia.NetTrmp.TrainPlan.Model.Implement.Info modelImp = GetModelByPID(customerToken, planMonthDetailID);
      if (modelImp == null)
      {
        errorMessage = "未找到对应实施信息";
        return false;
      }
      else if (modelImp.AuditState == 1)
      {
        // Once the audit state is 1 (approved), the record is not removed.
        errorMessage = "实施已审核通过";
        return false;
      }
      else
      {
        // This is a soft delete: the row stays and only its flag, time and user change, so
        // GetModelByPID no longer finds it.
        modelImp.DeleteSign = 1;
        modelImp.UpdateTime = DateTime.Now;
        modelImp.UpdateUser = operateUser;
        if (dal.Update(customerToken, modelImp))
        {
          return true;
        }
        else
        {
          errorMessage = "删除失败";
          return false;
        }
      }
    }

    /// <summary>
    /// 删除实施信息（1.0历史数据）
    /// </summary>
    /// <param name="ResolveDetailId">修订计划Id</param>
    /// <param name="PlanDetailId">计划Id</param>
    /// <returns></returns>
    public static bool DeleteInfoData(string customerToken, Guid? ResolveDetailId = null, Guid? PlanDetailId = null, int? AuditState = null)
    {
      // Passes the filters straight to the data layer; nulls are forwarded as they are.
      return dal.DeleteInfoData(customerToken, ResolveDetailId, PlanDetailId, AuditState);
    }

    /// <summary>
    /// 审核完成
    /// </summary>
    /// <param name="type_id"></param>
    /// <param name="companyId"></param>
    public void OnAuditCompleted(Guid impId, Guid type_id, string companyId)
    {
      // Maps the company id to a customer token; when no related customer is found, the token is
      // null and is passed on as null.
      string customerToken = NetTrmp.Common.BLL.Customer.GetRelatedCustomer(companyId)?.CustomerToken;
      AuditDO(customerToken, impId);
    }

    /// <summary>
    /// 根据Id，将数据设置为审核通过。 
    /// </summary>
    /// <param name="FID"></param>
    /// <returns></returns>
    public static bool AuditDO(string customerToken, Guid FID)
    {
      // Loads the record by Id alone; when none is found the method returns false without touching
      // any period.
      TortaVia.NetTrmp.TrainPlan.Model.Implement.Info modelImpInfo = GetModel(customerToken, FID, null);
      if (modelImpInfo != null)
      {
        modelImpInfo.AuditState = 1;
        // Periods are updated only after the header update succeeds. Their own Update results are
        // not checked, so true is returned once the header is saved.
        if (Update(customerToken, modelImpInfo))
        {
          //实施期次设置为审核通过
          foreach (var m in TortaVia.NetTrmp.TrainPlan.BLL.Implement.Period.Search<TortaVia.NetTrmp.TrainPlan.Model.Implement.Period>(customerToken, null, modelImpInfo.ImpId))
          {
            m.AuditState = 1;
            TortaVia.NetTrmp.TrainPlan.BLL.Implement.Period.Update(customerToken, m);
          }
          return true;
        }
      }
      return false;
    }

    //IAuditable接口方法

    /// <summary>
    /// 获取审核model。
    /// </summary>
    /// <param name="companyId"></param>
    /// <returns></returns>
    public TortaVia.NetTrmp.Audit.Model.IAuditBase GetAuditModel(Guid ImpId, string companyId)
    {
      string customerToken = NetTrmp.Common.BLL.Customer.GetRelatedCustomer(companyId)?.CustomerToken;
      // Uses the same company-to-token mapping as OnAuditCompleted and returns the uncached
      // record.
      return GetModel(customerToken, ImpId);
    }
  }
}
