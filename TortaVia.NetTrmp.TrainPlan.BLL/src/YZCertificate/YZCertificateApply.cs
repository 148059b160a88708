/*
 * Business-layer access to certificate application records. Add, update, delete and search go to a
 * DAL object from the factory, and single records can also be read through an in-process cache.
 * The cache key is built from ApplyID alone. DeleteCache rebuilds that key, and Update and Delete
 * call it before writing, so a later cached read reloads from the database. GetModel searches by
 * ApplyID with DeleteSign 0 and returns the first match or null.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.YZCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.YZCertificate;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using YZCertificateApplyModel = TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateApply;

namespace TortaVia.NetTrmp.TrainPlan.BLL.YZCertificate
{
    /// <summary>
    /// Holds no state apart from the shared DAL instance and the process-wide cache.
    /// </summary>
    public static class YZCertificateApply
    {
        #region 变量
        /// <summary>
        /// Created once, when the class is first used, and shared by every call.
        /// </summary>
        private static readonly IYZCertificateApply dal = DataAccess.CreatDalInstace<IYZCertificateApply>();
        #endregion

        #region 函数
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="customerToken">单位口令</param>
        /// <param name="model">实体</param>
        /// <returns>操作是否成功</returns>
        public static bool Add(string customerToken, YZCertificateApplyModel model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="customerToken">单位口令</param>
        /// <param name="model">实体</param>
        /// <returns>操作是否成功</returns>
        public static bool Update(string customerToken, YZCertificateApplyModel model)
        {
            // The cache entry is removed before the database update runs, whether or not the
            // update succeeds.
            DeleteCache(customerToken, model.ApplyID);
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="customerToken">单位口令</param>
        /// <param name="ApplyID">主键</param>
        /// <returns>操作是否成功</returns>
        public static bool Delete(string customerToken, Guid ApplyID)
        {
            // Same ordering as Update: the entry is evicted first, then the row is deleted.
            DeleteCache(customerToken, ApplyID);
            return dal.Delete(customerToken, ApplyID);
        }

        /// <summary>
        /// 获取实体对象
        /// </summary>
        /// <param name="customerToken">单位口令</param>
        /// <param name="ApplyID">主键</param>
        /// <returns>实体对象</returns>
        public static YZCertificateApplyModel GetModel(string customerToken, Guid ApplyID, bool isWhole)
        {
            // DeleteSign 0 limits the search to rows not marked deleted, where 1 means deleted
            // according to the Search parameter docs. The ?. and FirstOrDefault turn a null or
            // empty result into null.
            return Search<YZCertificateApplyModel>(customerToken, ApplyID, DeleteSign: 0, isWhole: isWhole)?.FirstOrDefault();
        }

        /// <summary>
        /// 删除实体缓存
        /// </summary>
        /// <param name="customerToken">单位口令</param>
        /// <param name="ApplyID">主键</param>
        public static void DeleteCache(string customerToken, Guid ApplyID)
        {
            // The key is ApplyID alone. It must stay identical to the key in GetModelByCache, or
            // eviction will no longer reach cached entries.
            string CacheKey = "YZCertificateApplyModel-" + ApplyID;
            NetTrmpEnvironment.InProcessCache.Remove(CacheKey);
        }

        /// <summary>
        /// 获得实体缓存
        /// </summary>
        /// <param name="customerToken">单位口令</param>
        /// <param name="ApplyID">主键</param>
        /// <returns>实体对象</returns>
        public static YZCertificateApplyModel GetModelByCache(string customerToken, Guid ApplyID, bool isWhole)
        {
            string CacheKey = "YZCertificateApplyModel-" + ApplyID;
            // isWhole only affects the load on a cache miss. A cache hit returns whatever model
            // was stored, loaded with the isWhole of the miss that filled it.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(CacheKey, key => GetModel(customerToken, ApplyID, isWhole));
        }


        /// <summary>
        /// 获取实体列表
        /// </summary>
        /// <param name="customerToken">单位口令</param>
        /// <param name="pageInfo">分页信息</param>
        /// <param name="ApplyID">主键</param>
        /// <param name="Year">年份</param>
        /// <param name="CompanyId">单位</param>
        /// <param name="ClassName">姓名</param>
        /// <param name="UsageForm">用途形式</param>
        /// <param name="Username">执业证书类别</param>
        /// <param name="JobId">职务等级</param>
        /// <param name="ExamResult">考试结果</param>
        /// <param name="CertificateID">证书编号</param>
        /// <param name="SendDate">送报日期</param>
        /// <param name="ResitDate">补考日期</param>
        /// <param name="InitialDate">补办日期</param>
        /// <param name="DueDate">到期日期</param>
        /// <param name="RecheckDate">复审日期</param>
        /// <param name="ButlerCompanyId">管家单位</param>
        /// <param name="CognizanceType">执业证书类型</param>
        /// <param name="Remark">备注</param>
        /// <param name="ViewFormId">查看窗体模板ID</param>
        /// <param name="EditFormId">编辑窗体模板ID</param>
        /// <param name="ExtendData">扩展数据</param>
        /// <param name="DeleteSign">是否删除 1=删除0=未删除</param>
        /// <param name="Creator">创建人</param>
        /// <param name="CreateTime">创建时间</param>
        /// <param name="UpdateUser">更新人</param>
        /// <param name="UpdateTime">更新时间</param>
        /// <param name="ApplyType">申办类型</param>
        /// <returns>实体列表</returns>
        public static List<T> Search<T>(string customerToken, Guid? ApplyID = null, int? Year = null, string CompanyId = null, string ClassName = null, string UsageForm = null, string Username = null, Guid? JobId = null, int? ExamResult = null, string CertificateID = null
            , DateTime? SendDate = null, DateTime? ResitDate = null, DateTime? InitialDate = null, DateTime? DueDate = null, DateTime? RecheckDate = null, string ButlerCompanyId = null, string CognizanceType = null, string Remark = null, Guid? ViewFormId = null, Guid? EditFormId = null
            , string ExtendData = null, int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, string ApplyType = null, int? isOverdue = null, string Category = null, bool isWhole = true, PageInfo pageInfo = null) where T : YZCertificateApplyModel, new()
        {
            // Passes every filter through in declared order. isWhole defaults to true here, while
            // GetModel always passes its own value.
            return dal.Search<T>(customerToken, ApplyID, Year, CompanyId, ClassName, UsageForm, Username, JobId, ExamResult, CertificateID
            , SendDate, ResitDate, InitialDate, DueDate, RecheckDate, ButlerCompanyId, CognizanceType, Remark, ViewFormId, EditFormId
            , ExtendData, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, ApplyType, isOverdue, Category, isWhole, pageInfo);
        }

        #endregion
    }
}
