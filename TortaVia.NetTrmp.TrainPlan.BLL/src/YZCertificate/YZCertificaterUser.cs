/*
 * Wraps a data access object for records holding a TypeId and a Username, adding a per-ID
 * in-process cache. GetModel returns the first Search result for an ID. GetModelByCache caches it
 * under YZCertificaterUserModel- plus the ID. Update and Delete drop that key before calling the
 * data layer, so the next cached lookup reads the row again.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.YZCertificate;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.YZCertificate
{
    /// <summary>
    /// 取证档案-被操作人表业务逻辑层
    /// </summary>	
    public static class YZCertificaterUser
    {
        /// <summary>
        /// Built once at class initialisation; every method shares this instance.
        /// </summary>
        private static readonly IYZCertificaterUser dal = DataAccess.CreatDalInstace<IYZCertificaterUser>();

        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <param name="customerToken">令牌</param>
        /// <param name="model">实体</param>
        public static bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificaterUser model)
        {
                 
            // The cache is left as it is; only Update and Delete clear entries.
            return dal.Add(customerToken,model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="customerToken">令牌</param>
        /// <param name="model">实体</param>
        /// <returns></returns>
        public static bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificaterUser model)
        {
            //清空缓存
            DeleteCache(customerToken,model.ID);
            // The key comes from model.ID, so a model whose ID differs from the stored row clears
            // the wrong entry.
            return dal.Update(customerToken,model);
        }
        /// <summary>
        /// 根据主键删除一条数据
        /// </summary>
        /// <param name="customerToken">令牌</param>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static bool Delete(string customerToken,Guid ID)
        {
            //清空缓存
            DeleteCache(customerToken, ID);
            // The entry is cleared before the row is deleted, regardless of the delete's outcome.
            return dal.Delete(customerToken,ID);
        }
        /// <summary>
        /// 根据ID获取Model
        /// </summary>
        /// <param name="customerToken">令牌</param>
        /// <param name="ID"></param>
        public static TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificaterUser GetModel(string customerToken,Guid ID)
        {
            // The second argument fills Search's ID parameter; without a DeleteSign filter, rows
            // of any flag value can be returned, and null comes back for no match.
            return Search<TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificaterUser>(customerToken, ID)?.FirstOrDefault();
        }
        /// <summary>
        /// 根据ID清除Model的缓存
        /// </summary>
        /// <param name="customerToken">令牌</param>
        /// <param name="ID"></param>
        public static void DeleteCache(string customerToken,Guid ID)
        {
            // This text must stay equal to the key in GetModelByCache for the removal to take
            // effect.
            string cacheKey = "YZCertificaterUserModel-" + ID;
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }
        /// <summary>
        /// 获取Model带缓存
        /// </summary>
        /// <param name="customerToken">令牌</param>
        /// <param name="ID"></param>
        public static TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificaterUser GetModelByCache(string customerToken,Guid ID)
        {            
            string cacheKey = "YZCertificaterUserModel-" + ID;
            // The key ignores customerToken; the lambda loads through GetModel only when the key
            // is absent.
            return TortaVia.Cache.ICacheExtend.GetOrAddCache(NetTrmpEnvironment.InProcessCache, cacheKey, c =>  GetModel(customerToken, ID)) ;
        }

        /// <param name="customerToken">令牌</param>
        /// <param name="ID">主键Id</param>
        ///<param name="TypeId">证书类型,关联表YZCertificateType</param>
        ///<param name="Username">用户名</param>
        ///<param name="DeleteSign">删除标志</param>
        ///<param name="Creator">创建人</param>
        ///<param name="CreateTime">创建时间</param>
        ///<param name="UpdateUser">修改人</param>
        ///<param name="UpdateTime">修改时间</param>
        /// <param name="pageInfo">分页对象</param>
        /// <returns></returns>
        public static List<T> Search<T>(string customerToken,Guid? ID =null, Guid? TypeId =null, string Username =null, int? DeleteSign =null, string Creator =null, DateTime? CreateTime =null, string UpdateUser =null, DateTime? UpdateTime =null, PageInfo pageInfo =null)  where T:TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificaterUser,new()
        {
            // Filters are forwarded unchanged in declared order to the data access Search.
            return dal.Search<T>( customerToken, ID, TypeId, Username, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, pageInfo);
        }

      

    }
}
