/*
 * Static business-layer wrapper for special type records, keyed by TypeId. Add, Update and Delete
 * return the data layer's bool. GetModel reads one row through Search, GetModelByCache caches it
 * in process, and DeleteCache evicts it by TypeId. DeleteCache needs no token, unlike the other
 * wrappers' eviction methods.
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
    public static class GQSpecialType
    {
        /// <summary>
        /// Created once and shared by every call in the process.
        /// </summary>
        private static readonly IGQSpecialType dal = DataAccess.CreatDalInstace<IGQSpecialType>();

        /// <summary>
        /// 插入数据库 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Add(string customerToken, Model.GQCertificate.GQSpecialType model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 修改数据库
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Update(string customerToken, Model.GQCertificate.GQSpecialType model)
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
            return dal.Delete(customerToken, TypeId);
        }

        /// <summary>
        /// 获取Model
        /// </summary>
        /// <param name="TypeId">表主键</param>
        /// <returns></returns>
        public static Model.GQCertificate.GQSpecialType GetModel(string customerToken, Guid TypeId)
        {
            // TypeId is the only filter; null for a null list or no match, first row otherwise.
            return Search<Model.GQCertificate.GQSpecialType>(customerToken, TypeId: TypeId)?.FirstOrDefault();
        }

        /// <summary>
        /// Takes only TypeId because the key does not include a token; the string must match
        /// GetModelByCache.
        /// </summary>
        public static void DeleteCache(Guid TypeId)
        {
            string key = $"GQSpecialTypeModel-{TypeId}";

            NetTrmpEnvironment.InProcessCache.Remove(key);
        }

        /// <summary>
        /// 获取Model（走缓存）
        /// </summary>
        /// <param name="TypeId">表主键</param>
        /// <returns></returns>
        public static Model.GQCertificate.GQSpecialType GetModelByCache(string customerToken, Guid TypeId)
        {
            string key = $"GQSpecialTypeModel-{TypeId}";

            // The factory runs on a miss only and reads through GetModel with this call's token.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, _ =>
            {
                return GetModel(customerToken, TypeId);
            });
        }

        /// <summary>
        /// 获取Model List
        /// </summary>
        /// <returns></returns>

        public static List<T> Search<T>(string customerToken, Guid? TypeId = null, string TypeName = null, int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, PageInfo pageInfo = null) where T : Model.GQCertificate.GQSpecialType, new()
        {
            // Seven optional filters and pageInfo, all passed by name to the data layer.
            return dal.Search<T>(customerToken, TypeId: TypeId, TypeName: TypeName, DeleteSign: DeleteSign, Creator: Creator, CreateTime: CreateTime, UpdateUser: UpdateUser, UpdateTime: UpdateTime, pageInfo: pageInfo);
        }


    }
}
