/*
 * Exposes the participant records of an external training course as static methods that hand every
 * call, with its customer token, to one data-access object made by the factory. GetModel is built
 * on Search with only the record id and optional company set, and returns the first match or null.
 * GetModelByCache puts GetModel behind the in-process cache. The remaining query and batch methods
 * pass their arguments straight through to the same object.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainOut
{
    /// <summary>
    /// TrainOutEmpInfo
    /// </summary>
    public static class TrainOutEmpInfo
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by every call; if the factory
        /// throws here, each later use of the class fails with a type-initialization error.
        /// </summary>
        private static readonly ITrainOutEmpInfo dal = TortaVia.NetTrmp.TrainPlan.DALFactory.DataAccess.CreatDalInstace<ITrainOutEmpInfo>();

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public static bool Exists(string customerToken, Guid TrainOutEmpInfoId, string CompanyId = null)
        {
            return dal.Exists(customerToken, TrainOutEmpInfoId, CompanyId);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutEmpInfo model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutEmpInfo model)
        {
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid? TrainOutEmpInfoId = null, string CompanyId = null, Guid? TrainOutId = null)
        {
            // Every filter is optional and forwarded as given, so which rows are removed depends
            // on which of the record id, company and course arguments are non-null.
            return dal.Delete(customerToken, TrainOutEmpInfoId, CompanyId, TrainOutId);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutEmpInfo GetModel(string customerToken, Guid TrainOutEmpInfoId, string CompanyId = null)
        {
            // Only the record id and company are set; pageInfo stays null so the search is
            // unpaged, and every other filter is passed as null.
            var rst = Search<TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutEmpInfo>(customerToken, TrainOutEmpInfoId, null, null, CompanyId, null, null, null, null, null, null, null, null, null, null, null);
            // If several rows match, the first one in the order the data layer returns is used; an
            // empty list gives null.
            if (rst.Count > 0) return rst[0];
            else return null;
        }

        /// <summary>
        /// 缓存获取一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutEmpInfo GetModelByCache(string customerToken, Guid TrainOutEmpInfoId, string CompanyId = null)
        {
            // The cache key holds the token, company and record id, so a cached entry is reused
            // only by callers passing the same token and company.
            string CacheKey = "TrainOutEmpInfoModel-" + customerToken + "|" + CompanyId + "|" + TrainOutEmpInfoId;
            // The loader runs only on a cache miss, and its token and company come from the first
            // caller for that key.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(CacheKey, (key) => GetModel(customerToken, TrainOutEmpInfoId, CompanyId));
        }

        /// <summary>
        /// 搜索
        /// </summary>
        public static List<T> Search<T>(string customerToken, Guid? TrainOutEmpInfoId = null, Guid? TrainOutId = null, string Username = null, string CompanyId = null, string JobTitle = null, string Phone = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, Guid? ViewFormId = null, Guid? EditFormId = null, string ExtendData = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutEmpInfo, new()
        {
            // The new() constraint lets the data layer build rows as a subtype of the participant
            // model; every argument goes through in the same order.
            return dal.Search<T>(customerToken, TrainOutEmpInfoId, TrainOutId, Username, CompanyId, JobTitle, Phone, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, ViewFormId, EditFormId, ExtendData, pageInfo);
        }


        /// <summary>
        /// 获得自己参与的参培课程
        /// </summary>
        public static DataTable GetMyJoinedTrainoutInfo(string customerToken, string userName = null, string srchText = null, int? yearInfo = null, bool? resultAudit = null, Guid? trainOutId = null, PageInfo pageInfo = null)
        {
            return dal.GetMyJoinedTrainoutInfo(customerToken, userName, srchText, yearInfo, resultAudit, trainOutId, pageInfo);
        }

        /// <summary>
        /// 新增参培学员
        /// </summary>
        /// <param name="empInfoList">参培对象</param>
        /// <param name="IfDelete">是否删除原有记录,默认true</param>
        /// <returns></returns>
        public static bool InsertDataTran(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutEmpInfo> empInfoList, bool IfDelete = true)
        {
            // IfDelete defaults to true and is forwarded unchanged; what it removes is decided by
            // the data layer.
            return dal.InsertDataTran(customerToken, empInfoList, IfDelete);
        }

        public static DataTable GetResultSituation(string customerToken, Guid TrainOutId, int AuditState, PageInfo pageInfo = null)
        {
            return dal.GetResultSituation(customerToken, TrainOutId, AuditState, pageInfo);
        }
        public static DataTable GetOutTrainNum(string customerToken, string Username, List<string> ids)
        {
            return dal.GetOutTrainNum(customerToken, Username, ids);
        }

    }
}
