/*
 * Forwards score record operations to one data access object and adds an ID-keyed in-process
 * cache. GetModelByCache stores GetModel's result under YZCertificaterScoreModel- plus the ID.
 * Update and Delete remove that key first and then write, so a cached read afterwards reloads the
 * row. GetModel is the first hit of Search, whose optional filters are all passed straight
 * through.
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
    /// 取证档案-证书扣分表业务逻辑层
    /// </summary>	
    public static class YZCertificaterScore
    {
        /// <summary>
        /// Static, so one instance serves every caller.
        /// </summary>
        private static readonly IYZCertificaterScore dal = DataAccess.CreatDalInstace<IYZCertificaterScore>();

        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <param name="customerToken">令牌</param>
        /// <param name="model">实体</param>
        public static bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificaterScore model)
        {
                 
            // No cache step here, unlike Update and Delete.
            return dal.Add(customerToken,model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="customerToken">令牌</param>
        /// <param name="model">实体</param>
        /// <returns></returns>
        public static bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificaterScore model)
        {
            //清空缓存
            DeleteCache(customerToken,model.ID);
            // model.ID selects the cache key, so the model must carry the ID of the row being
            // updated.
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
            // The cache entry is removed even if the delete then fails.
            return dal.Delete(customerToken,ID);
        }
        /// <summary>
        /// 根据ID获取Model
        /// </summary>
        /// <param name="customerToken">令牌</param>
        /// <param name="ID"></param>
        public static TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificaterScore GetModel(string customerToken,Guid ID)
        {
            // ID goes positionally to Search's ID parameter, and no DeleteSign filter applies, so
            // flagged rows are returned too; null comes back when nothing matches.
            return Search<TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificaterScore>(customerToken, ID)?.FirstOrDefault();
        }
        /// <summary>
        /// 根据ID清除Model的缓存
        /// </summary>
        /// <param name="customerToken">令牌</param>
        /// <param name="ID"></param>
        public static void DeleteCache(string customerToken,Guid ID)
        {
            // Must match the key built in GetModelByCache, or the removal misses the entry.
            string cacheKey = "YZCertificaterScoreModel-" + ID;
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }
        /// <summary>
        /// 获取Model带缓存
        /// </summary>
        /// <param name="customerToken">令牌</param>
        /// <param name="ID"></param>
        public static TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificaterScore GetModelByCache(string customerToken,Guid ID)
        {            
            string cacheKey = "YZCertificaterScoreModel-" + ID;
            // customerToken is not part of the key, so the first token to load an ID fills the
            // entry that other tokens then read.
            return TortaVia.Cache.ICacheExtend.GetOrAddCache(NetTrmpEnvironment.InProcessCache, cacheKey, c =>  GetModel(customerToken, ID)) ;
        }

        /// <param name="customerToken">令牌</param>
        /// <param name="ID">主键Id</param>
        ///<param name="ApplyId">课程信息表id</param>
        ///<param name="ModuleName">课程名</param>
        ///<param name="Score">学时</param>
        ///<param name="NumModule">总次数</param>
        ///<param name="DeleteSign">删除标识</param>
        ///<param name="Creator">创建者</param>
        ///<param name="CreateTime">创建时间</param>
        ///<param name="UpdateUser">更新者</param>
        ///<param name="UpdateTime">更新时间</param>
        /// <param name="pageInfo">分页对象</param>
        /// <returns></returns>
        public static List<T> Search<T>(string customerToken,Guid? ID =null, Guid? ApplyId =null, string ModuleName =null, decimal? Score =null, int? NumModule =null, int? DeleteSign =null, string Creator =null, DateTime? CreateTime =null, string UpdateUser =null, DateTime? UpdateTime =null, PageInfo pageInfo =null)  where T:TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificaterScore,new()
        {
            // Score is a nullable decimal filter; every argument, null or not, is forwarded in
            // declared order.
            return dal.Search<T>( customerToken, ID, ApplyId, ModuleName, Score, NumModule, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, pageInfo);
        }

      

    }
}
