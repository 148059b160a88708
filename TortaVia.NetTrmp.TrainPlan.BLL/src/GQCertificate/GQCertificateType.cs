/*
 * Static business-layer wrapper for certificate type records, keyed by TypeId rather than ID. Add,
 * Update and Delete pass straight to the data-access object. GetModel is Search with only TypeId
 * set, and GetModelByCache keeps that row in the in-process cache. No eviction method exists in
 * this class, so cached types stay as first read.
 */
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.Cache;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Common.BLL;
using Newtonsoft.Json;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate
{
    public static class GQCertificateType
    {
        /// <summary>
        /// Shared for the process; created once by DataAccess when the class is first touched.
        /// </summary>
        private static readonly IGQCertificateType dal = DataAccess.CreatDalInstace<IGQCertificateType>();
     
        /// <summary>
        /// 插入数据库 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Add(string customerToken, Model.GQCertificate.GQCertificateType model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 修改数据库
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Update(string customerToken, Model.GQCertificate.GQCertificateType model)
        {
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除数据库
        /// </summary>
        /// <param name="TypeId">表主键</param>
        /// <returns></returns>
        public static bool Delete(string customerToken, Guid TypeId)
        {
            // TypeId is the primary key handed to the data layer; the bool result is returned
            // unchanged.
            return dal.Delete(customerToken, TypeId);
        }

        /// <summary>
        /// 获取Model
        /// </summary>
        /// <param name="TypeId">表主键</param>
        /// <returns></returns>
        public static Model.GQCertificate.GQCertificateType GetModel(string customerToken, Guid TypeId)
        {
            // Returns the first type with this TypeId, or null when the search finds nothing or
            // returns null.
            return Search<Model.GQCertificate.GQCertificateType>(customerToken, TypeId: TypeId)?.FirstOrDefault();
        }

        /// <summary>
        /// 获取Model（走缓存）
        /// </summary>
        /// <param name="TypeId">表主键</param>
        /// <returns></returns>
        public static Model.GQCertificate.GQCertificateType GetModelByCache(string customerToken, Guid TypeId)
        {
            // Key holds only TypeId, so the cached type is shared across customer tokens.
            string key = $"GQCertificateTypeModel-{TypeId}";

            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, _ =>
            {
                return GetModel(customerToken, TypeId);
            });
        }

        /// <summary>
        /// 获取Model List
        /// </summary>
        /// <returns></returns>

        public static List<T> Search<T>(string customerToken, Guid? TypeId = null, string TypeName = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, int? DeleteSign = null, PageInfo pageInfo = null) where T : Model.GQCertificate.GQCertificateType, new()
        {
            // Eight filters plus pageInfo, all optional; only the non-null ones are meaningful to
            // the data layer, which receives them by name.
            return dal.Search<T>(customerToken, TypeId: TypeId, TypeName: TypeName, Creator: Creator, CreateTime: CreateTime, UpdateUser: UpdateUser, UpdateTime: UpdateTime, DeleteSign: DeleteSign, pageInfo: pageInfo);
        }

        
    }
}
