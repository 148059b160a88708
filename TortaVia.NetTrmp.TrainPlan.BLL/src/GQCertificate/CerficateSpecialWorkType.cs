/*
 * Static business-layer access to special work type records. Add, Update, Delete and Search pass
 * the customer token and their arguments straight to one data-access object built by DataAccess.
 * GetModel is Search with only the ID filter, and GetModelByCache puts GetModel behind an
 * in-process cache entry keyed by ID.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using System;
using System.Collections.Generic;
using System.Linq;
namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate
{
    /// <summary>
    /// 工作类型表
    /// </summary>
    public static class CerficateSpecialWorkType
    {

        /// <summary>
        /// 增加一条记录
        /// </summary>
        /// <param name="model"></param>
        public static bool Add(string customerToken, Model.GQCertificate.CerficateSpecialWorkType model)
        {
            // Returns the data layer's result as is; no checks are made at this level.
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 修改一条记录
        /// </summary>
        /// <param name="model"></param>
        public static bool Update(string customerToken, Model.GQCertificate.CerficateSpecialWorkType model)
        {
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条记录
        /// </summary>
        /// <param name="ID"></param>
        public static bool Delete(string customerToken, Guid ID)
        {
            return dal.Delete(customerToken, ID);
        }

        /// <summary>
        /// 得到实体类
        /// </summary>
        public static Model.GQCertificate.CerficateSpecialWorkType GetModel(string customerToken, Guid ID)
        {
            // Searches with only the ID set and takes the first match, so an unknown ID gives
            // null; the null-conditional also turns a null list into null.
            return Search<Model.GQCertificate.CerficateSpecialWorkType>(customerToken, ID)?.FirstOrDefault();
        }

        public static Model.GQCertificate.CerficateSpecialWorkType GetModelByCache(string customerToken, Guid ID)
        {
            // The key holds only the ID, e.g. CerficateSpecialWorkTypeModel-{ID}, and the lambda
            // supplies the value by calling GetModel with the same token and ID.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache($"CerficateSpecialWorkTypeModel-{ID}", (key) => GetModel(customerToken, ID));
        }


        /// <summary>
        /// 得到实体类
        /// </summary>
        public static List<T> Search<T>(string customerToken, Guid? ID = null, Guid? OperationID = null, string Name = null, string Category = null, int? OrderNum = null, string Remark = null, PageInfo pageInfo = null) where T : Model.GQCertificate.CerficateSpecialWorkType, new()
        {
            // Filters go to the data layer by position in this order, so the order must match the
            // ICerficateSpecialWorkType signature; null filters are passed unchanged.
            return dal.Search<T>(customerToken, ID, OperationID, Name, Category, OrderNum, Remark, pageInfo);
        }


        /// <summary>
        /// Created once, when the class is first initialised, and shared by every method.
        /// </summary>
        private static readonly ICerficateSpecialWorkType dal = DataAccess.CreatDalInstace<ICerficateSpecialWorkType>();
    }

}
