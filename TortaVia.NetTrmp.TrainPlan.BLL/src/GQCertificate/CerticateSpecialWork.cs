/*
 * Static business-layer access to CerticateSpecialWork records. Add, Update, Delete and Search
 * forward the customer token and their arguments to a single data-access object built once by
 * DataAccess. GetModel is Search filtered only by ID, and GetModelByCache wraps GetModel in an
 * in-process cache entry keyed by the ID.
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
    /// 表名：CerticateSpecialWork
    /// 专业类型
    /// </summary>
    public static class CerticateSpecialWork
    {

        /// <summary>
        /// 增加一条记录
        /// </summary>
        /// <param name="model"></param>
        public static bool Add(string customerToken, Model.GQCertificate.CerticateSpecialWork model)
        {
            // Passes the model through and returns the data layer's bool unchanged, with no checks
            // here.
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 修改一条记录
        /// </summary>
        /// <param name="model"></param>
        public static bool Update(string customerToken, Model.GQCertificate.CerticateSpecialWork model)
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
        public static Model.GQCertificate.CerticateSpecialWork GetModel(string customerToken, Guid ID)
        {
            // Only the ID filter is set, so the first match is taken; a missing record or a null
            // list both give null.
            return Search<Model.GQCertificate.CerticateSpecialWork>(customerToken, ID)?.FirstOrDefault();
        }

        public static Model.GQCertificate.CerticateSpecialWork GetModelByCache(string customerToken, Guid ID)
        {
            // Key example: CerticateSpecialWorkModel-{ID}. The token is not part of the key; the
            // lambda calls GetModel with the token and ID given here.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache($"CerticateSpecialWorkModel-{ID}", (key) => GetModel(customerToken, ID));
        }


        /// <summary>
        /// 得到实体类
        /// </summary>
        public static List<T> Search<T>(string customerToken, Guid? ID = null, string Name = null, int? OrderNum = null, int? Year = null, int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, PageInfo pageInfo = null) where T : Model.GQCertificate.CerticateSpecialWork, new()
        {
            // All filters, including Year, DeleteSign and the creator and update fields, are
            // forwarded by position, so the order must match ICerticateSpecialWork.Search.
            return dal.Search<T>(customerToken, ID, Name, OrderNum, Year, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, pageInfo);
        }


        /// <summary>
        /// Built once by the DataAccess factory when the class is first initialised and reused by
        /// all methods.
        /// </summary>
        private static readonly ICerticateSpecialWork dal = DataAccess.CreatDalInstace<ICerticateSpecialWork>();
    }

}
