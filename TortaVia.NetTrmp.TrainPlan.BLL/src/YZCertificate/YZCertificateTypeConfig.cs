/*
 * Gives business-layer access to certificate type configs, with each method forwarding to one data
 * access object. GetModel takes the first Search match by ID. GetModelByCache keeps that result in
 * the in-process cache under YZCertificateTypeConfigModel- plus the ID, and Update and Delete
 * remove that entry before writing, so the next cached read queries again. ImportData validates
 * certificate names with Search by TypeState and DeleteSign.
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
    /// 证书设置业务逻辑层
    /// </summary>	
    public static class YZCertificateTypeConfig
    {
        /// <summary>
        /// Created once when the class is first used and shared by every call.
        /// </summary>
        private static readonly IYZCertificateTypeConfig dal = DataAccess.CreatDalInstace<IYZCertificateTypeConfig>();

        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <param name="customerToken">令牌</param>
        /// <param name="model">实体</param>
        public static bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateTypeConfig model)
        {
                 
            // Add does not touch the cache.
            return dal.Add(customerToken,model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="customerToken">令牌</param>
        /// <param name="model">实体</param>
        /// <returns></returns>
        public static bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateTypeConfig model)
        {
            //清空缓存
            DeleteCache(customerToken,model.ID);
            // The entry is removed before the write, whether or not the write then succeeds.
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
            // Same order as Update: the cache entry goes first, then the row.
            return dal.Delete(customerToken,ID);
        }
        /// <summary>
        /// 根据ID获取Model
        /// </summary>
        /// <param name="customerToken">令牌</param>
        /// <param name="ID"></param>
        public static TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateTypeConfig GetModel(string customerToken,Guid ID)
        {
            // Filters by ID only, with no DeleteSign filter, so a config flagged as deleted is
            // still returned; null comes back when Search gives null or an empty list.
            return Search<TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateTypeConfig>(customerToken,ID: ID)?.FirstOrDefault();
        }
        /// <summary>
        /// 根据ID清除Model的缓存
        /// </summary>
        /// <param name="customerToken">令牌</param>
        /// <param name="ID"></param>
        public static void DeleteCache(string customerToken,Guid ID)
        {
            // The key holds only the ID, not customerToken, so all tokens share one entry per ID.
            string cacheKey = "YZCertificateTypeConfigModel-" + ID;
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }
        /// <summary>
        /// 获取Model带缓存
        /// </summary>
        /// <param name="customerToken">令牌</param>
        /// <param name="ID"></param>
        public static TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateTypeConfig GetModelByCache(string customerToken,Guid ID)
        {            
            string cacheKey = "YZCertificateTypeConfigModel-" + ID;
            // On a miss the lambda runs GetModel with the captured customerToken; later hits
            // return the stored model until the entry is removed.
            return TortaVia.Cache.ICacheExtend.GetOrAddCache(NetTrmpEnvironment.InProcessCache, cacheKey, c =>  GetModel(customerToken, ID)) ;
        }

        /// <param name="customerToken">令牌</param>
        /// <param name="ID">主键id</param>
        ///<param name="TypeState">证书类型，关联表YZCertificateType</param>
        ///<param name="TypeName">取证类别名称</param>
        ///<param name="DeleteSign">删除标识</param>
        ///<param name="Creator">创建者</param>
        ///<param name="CreateTime">创建时间</param>
        ///<param name="UpdateUser">更新者</param>
        ///<param name="UpdateTime">更新时间</param>
        /// <param name="pageInfo">分页对象</param>
        /// <returns></returns>
        public static List<T> Search<T>(string customerToken,Guid? ID =null, int? TypeState =null, string TypeName =null, int? DeleteSign =null, string Creator =null, DateTime? CreateTime =null, string UpdateUser =null, DateTime? UpdateTime =null, PageInfo pageInfo =null)  where T:TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateTypeConfig,new()
        {
            // Arguments are passed in declared order, so a new filter needs the same position in
            // the data access Search.
            return dal.Search<T>( customerToken, ID, TypeState, TypeName, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, pageInfo);
        }

      

    }
}
