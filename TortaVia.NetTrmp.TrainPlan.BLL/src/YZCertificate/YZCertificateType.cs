using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.YZCertificate;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.YZCertificate
{
    /// <summary>
    /// 取证档案-发证类型表业务逻辑层
    /// </summary>	
    public static class YZCertificateType
    {
        /// <summary>
        /// Shared data access instance, created on first use of the class.
        /// </summary>
        private static readonly IYZCertificateType dal = DataAccess.CreatDalInstace<IYZCertificateType>();

        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <param name="customerToken">令牌</param>
        /// <param name="model">实体</param>
        public static bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateType model)
        {
                 
            return dal.Add(customerToken,model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="customerToken">令牌</param>
        /// <param name="model">实体</param>
        /// <returns></returns>
        public static bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateType model)
        {
            //清空缓存
            DeleteCache(customerToken,model.TypeId);
            // The model's TypeId is the key, so it must be set on the model for the invalidation
            // to hit the right entry.
            return dal.Update(customerToken,model);
        }
        /// <summary>
        /// 根据主键删除一条数据
        /// </summary>
        /// <param name="customerToken">令牌</param>
        /// <param name="TypeId"></param>
        /// <returns></returns>
        public static bool Delete(string customerToken,Guid TypeId)
        {
            //清空缓存
            DeleteCache(customerToken, TypeId);
            // Removes the cached type before the physical delete.
            return dal.Delete(customerToken,TypeId);
        }
        /// <summary>
        /// 根据ID获取Model
        /// </summary>
        /// <param name="customerToken">令牌</param>
        /// <param name="TypeId"></param>
        public static TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateType GetModel(string customerToken,Guid TypeId)
        {
            // Unlike the other classes, this lookup passes DeleteSign 0, so a type that was soft
            // deleted returns null here and from GetModelByCache.
            return Search<TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateType>(customerToken,TypeId:TypeId,DeleteSign:0)?.FirstOrDefault();
        }
        /// <summary>
        /// 根据ID清除Model的缓存
        /// </summary>
        /// <param name="customerToken">令牌</param>
        /// <param name="TypeId"></param>
        public static void DeleteCache(string customerToken,Guid TypeId)
        {
            // The key holds TypeId only; all tokens share one entry per type.
            string cacheKey = "YZCertificateTypeModel-" + TypeId;
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }
        /// <summary>
        /// 获取Model带缓存
        /// </summary>
        /// <param name="customerToken">令牌</param>
        /// <param name="TypeId"></param>
        public static TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateType GetModelByCache(string customerToken,Guid TypeId)
        {            
            string cacheKey = "YZCertificateTypeModel-" + TypeId;
            // A null result from GetModel is what the loader hands to the cache for a missing or
            // soft deleted type.
            return TortaVia.Cache.ICacheExtend.GetOrAddCache(NetTrmpEnvironment.InProcessCache, cacheKey, c =>  GetModel(customerToken, TypeId)) ;
        }

        /// <summary>
        /// Soft delete: marks the type with DeleteSign 1 and then calls the data layer's own soft
        /// delete.
        /// </summary>
        public static bool FalseDelete(string customerToken, Guid TypeId)
        {
            // GetModel skips rows with DeleteSign other than 0, so for an unknown or already soft
            // deleted type, model is null and only the data layer's soft delete runs.
            var model = GetModel(customerToken, TypeId);
            if (model != null)
            {
                model.DeleteSign = 1;
                // Update also clears the cached type, so later cached reads stop returning it.
                Update(customerToken: customerToken, model);
            }
            return dal.FalseDelete(customerToken, TypeId);
        }

        /// <param name="customerToken">令牌</param>
        /// <param name="TypeId">主键ID</param>
        ///<param name="Name">证书名称</param>
        ///<param name="TypeName">证书类型名称</param>
        ///<param name="TypeCode">证书类型编号</param>
        ///<param name="Creator">创建者</param>
        ///<param name="CreateTime">创建时间</param>
        ///<param name="UpdateUser">更新者</param>
        ///<param name="UpdateTime">更新时间</param>
        ///<param name="DeleteSign">删除标识</param>
        ///<param name="CompanyId">创建单位id</param>
        /// <param name="pageInfo">分页对象</param>
        /// <returns></returns>
        public static List<T> Search<T>(string customerToken,Guid? TypeId =null, string Name =null, string TypeName =null, int? TypeCode =null, string Creator =null, DateTime? CreateTime =null, string UpdateUser =null, DateTime? UpdateTime =null, int? DeleteSign =null, string CompanyId =null, PageInfo pageInfo =null)  where T:TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateType,new()
        {
            return dal.Search<T>( customerToken, TypeId, Name, TypeName, TypeCode, Creator, CreateTime, UpdateUser, UpdateTime, DeleteSign, CompanyId, pageInfo);
        }
        /// <summary>
        /// 获取已取证用户
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="companyId"></param>
        /// <param name="year"></param>
        /// <returns></returns>
        public static DataTable GetUserTable(string customerToken, string companyId, int year)
        {
            // Returns the users who hold certificates for the given company and year.
            return  dal.GetUserTable(customerToken, companyId, year);
        }

        public static DataTable GetNotUserTable(string customerToken, string companyId, int year)
        {
            return dal.GetNotUserTable(customerToken, companyId, year);
        }

        /// <summary>
        /// Saves every parsed application from the spreadsheet import in one data layer call.
        /// </summary>
        public static bool ImportMuliDataApply(string customerToken,List<TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateApply> addList)
        {
            return dal.ImportMuliDataApply(customerToken, addList);
        }

    }
}
