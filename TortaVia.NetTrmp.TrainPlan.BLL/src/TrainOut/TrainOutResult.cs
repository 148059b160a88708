/*
 * Handles the outcome records of course participants. Static methods pass each call with its
 * customer token to one data-access object from the factory, and GetModel and GetModelByCache
 * build on Search by result id. As an IAuditable, an instance supplies the audit module with a
 * result by project id, resolving the customer token from the company id first. A combined insert
 * of a result with its certificates and cost details, and a cost query, are also passed straight
 * through.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainOut
{
    /// <summary>
    /// TrainOutResult
    /// </summary>
    public class TrainOutResult : IAuditable
    {
        /// <summary>
        /// Created once when the class is first used and shared by all calls, static and instance
        /// alike.
        /// </summary>
        private static readonly ITrainOutResult dal = TortaVia.NetTrmp.TrainPlan.DALFactory.DataAccess.CreatDalInstace<ITrainOutResult>();
        #region 基础方法
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public static bool Exists(string customerToken, Guid TrainOutResultId)
        {
            return dal.Exists(customerToken, TrainOutResultId);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutResult model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutResult model)
        {
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid TrainOutResultId)
        {
            return dal.Delete(customerToken, TrainOutResultId);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutResult GetModel(string customerToken, Guid TrainOutResultId)
        {
            // Only the result id is set; every other filter and pageInfo are null, so the search
            // is unpaged.
            var rst = Search<TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutResult>(customerToken, TrainOutResultId, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
            // The first match is returned when several come back; an empty list gives null.
            if (rst.Count > 0) return rst[0];
            else return null;
        }

        /// <summary>
        /// 缓存获取一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutResult GetModelByCache(string customerToken, Guid TrainOutResultId)
        {
            // The key holds only the result id, so one cached entry serves every token that asks
            // for that id; on a miss the loader runs with the token of that call.
            string CacheKey = "TrainOutResultModel-" + TrainOutResultId;
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(CacheKey, (key) => GetModel(customerToken, TrainOutResultId));
        }

        /// <summary>
        /// 搜索
        /// </summary>
        public static List<T> Search<T>(string customerToken, Guid? TrainOutResultId = null, Guid? TrainOutEmpInfoId = null, int? HasGetCertificate = null, string ResultNote = null, string TravelType = null, int? AuditState = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, Guid? ViewFormId = null, Guid? EditFormId = null, string ExtendData = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutResult, new()
        {
            return dal.Search<T>(customerToken, TrainOutResultId, TrainOutEmpInfoId, HasGetCertificate, ResultNote, TravelType, AuditState, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, ViewFormId, EditFormId, ExtendData, pageInfo);
        }
        #endregion

        /// <summary>
        /// 新增参培学员结果以及证书和费用明细
        /// </summary>
        /// <param name="resultModel">参培结果对象</param>
        /// <param name="certificateModelList">参培证书信息集合</param>
        /// <param name="sCurUsername">操作者工号</param>
        /// <returns></returns>
        public static bool InsertDataMuliTran(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutResult resultModel, List<Model.TrainOut.TrainOutCertificate> certificateModelList, List<Model.TrainOut.TrainOutCost> costDetailModelList, string sCurUsername, out TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutResult resultModelPost)
        {
            // resultModelPost is set by the data layer and reaches the caller through the out
            // parameter.
            return dal.InsertDataMuliTran(customerToken, resultModel, certificateModelList, costDetailModelList, sCurUsername, out resultModelPost);
        }

        /// <summary>
        /// AuditState defaults to true and is forwarded as a bool, unlike the int AuditState filter
        /// of Search.
        /// </summary>
        public static DataTable GetResultCost(string customerToken, bool AuditState = true, PageInfo pageInfo = null)
        {
            return dal.GetResultCost(customerToken, AuditState, pageInfo);
        }

        #region 审核回调实现
        public IAuditBase GetAuditModel(Guid proj_id, string companyId)
        {
            // If no customer is related to the company, the null-conditional yields a null token,
            // which is passed on to GetModel unchanged.
            var CustomerToken = NetTrmp.Common.BLL.Customer.GetRelatedCustomer(companyId)?.CustomerToken;
            // proj_id is used as the result id.
            return TrainOutResult.GetModel(CustomerToken, proj_id);
        }

        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
        }
        #endregion
    }
}
