/*
 * Handles course-wide result records in the same pattern. Static methods forward each call with
 * its customer token to a data-access object from the factory, with an optional TrainOutId
 * narrowing Exists, Delete and GetModel. GetModel takes the first Search match for a record id and
 * course, and GetModelByCache caches it per token, id and course. The IAuditable members resolve a
 * token from the company id and load the record by project id. ResultUpdate walks a course's
 * participants with DelSign 0 and sets audit state 1 on each one's first result with DelSign 0.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainOut
{
    /// <summary>
    /// TrainOutWholeResult
    /// </summary>
    public class TrainOutWholeResult : IAuditable
    {
        /// <summary>
        /// One shared instance, created when the class is first used.
        /// </summary>
        private static readonly ITrainOutWholeResult dal = TortaVia.NetTrmp.TrainPlan.DALFactory.DataAccess.CreatDalInstace<ITrainOutWholeResult>();
        #region 基础方法
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public static bool Exists(string customerToken, Guid WholeResultId, Guid? TrainOutId = null)
        {
            // TrainOutId is optional; null is forwarded as is.
            return dal.Exists(customerToken, WholeResultId, TrainOutId);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutWholeResult model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutWholeResult model)
        {
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid WholeResultId, Guid? TrainOutId = null)
        {
            return dal.Delete(customerToken, WholeResultId, TrainOutId);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutWholeResult GetModel(string customerToken, Guid WholeResultId, Guid? TrainOutId = null)
        {
            // The six filters after TrainOutId and pageInfo are null, so the search is unpaged.
            var rst = Search<TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutWholeResult>(customerToken, WholeResultId, TrainOutId, null, null, null, null, null, null, null);
            // The first match is returned when several come back; an empty list gives null.
            if (rst.Count > 0) return rst[0];
            else return null;
        }

        /// <summary>
        /// 缓存获取一个对象实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutWholeResult GetModelByCache(string customerToken, Guid WholeResultId, Guid? TrainOutId = null)
        {
            // The key includes the customer token and TrainOutId, so each tenant and course filter
            // is cached separately.
            string CacheKey = "TrainOutWholeResultModel-" + customerToken + "-" + WholeResultId + "-" + TrainOutId;
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(CacheKey, (key) => GetModel(customerToken, WholeResultId, TrainOutId));
        }

        /// <summary>
        /// 搜索
        /// </summary>
        public static List<T> Search<T>(string customerToken, Guid? WholeResultId = null, Guid? TrainOutId = null,  int? AuditState = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutWholeResult, new()
        {
            return dal.Search<T>(customerToken, WholeResultId, TrainOutId,  AuditState, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
        }
        #endregion

        #region 审核回调实现
        public IAuditBase GetAuditModel(Guid proj_id, string companyId)
        {
            var CustomerToken = NetTrmp.Common.BLL.Customer.GetRelatedCustomer(companyId)?.CustomerToken;
            // proj_id is the record id and TrainOutId is left null, so no course filter is given;
            // a null token from the line above is passed on unchanged.
            return TrainOutWholeResult.GetModel(CustomerToken, proj_id);
        }

        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            // A missing customer gives a null token through the null-conditional, which GetModel
            // receives as is.
            var CustomerToken = NetTrmp.Common.BLL.Customer.GetRelatedCustomer(projCompany)?.CustomerToken;
            TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutWholeResult model = TrainOutWholeResult.GetModel(CustomerToken, proj_id);
        }
        #endregion

        /// <summary>
        /// Loads the course's participants, drops those with PersonnelStatus 1, then for each
        /// remaining one finds its first result and saves it with AuditState 1.
        /// </summary>
        private void ResultUpdate(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOut trainoutModel)
        {
            // DelSign is passed as 0 in both searches here, so each looks only for rows with that
            // value.
            var pynumList = TrainOutEmpInfo.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutEmpInfo>(customerToken, null, trainoutModel.TrainOutId, null, null, null, null, null, null, null, null, 0, null, null, null, null).ToList();
            // A null PersonnelStatus counts as 0, so only participants with status exactly 1 are
            // dropped.
            pynumList = pynumList.Where(p => (p.PersonnelStatus ?? 0) != 1).ToList();
            foreach (TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutEmpInfo item in pynumList)
            {
                // Only the first matching result per participant is taken; participants with no
                // result are skipped.
                var modelresult = TrainOutResult.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutResult>(customerToken, null, item.TrainOutEmpInfoId, null, null, null, null, null, null, null, null, 0, null, null, null, null).FirstOrDefault();
                if (modelresult != null)
                {
                    // AuditState is set to 1 whatever its previous value was.
                    modelresult.AuditState = 1;
                    TrainOutResult.Update(customerToken, modelresult);
                }
            }
        }
    }
}
