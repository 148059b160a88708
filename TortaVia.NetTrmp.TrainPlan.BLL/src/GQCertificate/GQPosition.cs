/*
 * Static business-layer wrapper for position records, keyed by PostionId. Writes pass through to
 * the data-access object and return its bool. GetModel reads the first Search row, GetModelByCache
 * caches it in process, and DeleteCache evicts it under the same key. Search translates its
 * parameter names to the data layer's spellings, so changes to either side must keep that mapping.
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
    public static class GQPosition
    {
        /// <summary>
        /// Single shared data-access instance, created on first use of the class.
        /// </summary>
        private static readonly IGQPosition dal = DataAccess.CreatDalInstace<IGQPosition>();

        /// <summary>
        /// 插入数据库 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Add(string customerToken, Model.GQCertificate.GQPosition model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 修改数据库
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Update(string customerToken, Model.GQCertificate.GQPosition model)
        {
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除数据库
        /// </summary>
        /// <param name="PostionId">表主键</param>
        /// <returns></returns>
        public static bool Delete(string customerToken, Guid PostionId)
        {
            return dal.Delete(customerToken, PostionId);
        }

        /// <summary>
        /// 获取Model
        /// </summary>
        /// <param name="PostionId">表主键</param>
        /// <returns></returns>
        public static Model.GQCertificate.GQPosition GetModel(string customerToken, Guid PostionId)
        {
            // Only the key is set; a missing row or null list gives null, several matches give the
            // first.
            return Search<Model.GQCertificate.GQPosition>(customerToken, PostionId: PostionId)?.FirstOrDefault();
        }

        /// <summary>
        /// customerToken is ignored; the entry is found by PostionId alone and must use the same
        /// key text as GetModelByCache.
        /// </summary>
        public static void DeleteCache(string customerToken, Guid PostionId)
        {
            string key = $"GQPositionModel-{PostionId}";

            NetTrmpEnvironment.InProcessCache.Remove(key);
        }

        /// <summary>
        /// 获取Model（走缓存）
        /// </summary>
        /// <param name="PostionId">表主键</param>
        /// <returns></returns>
        public static Model.GQCertificate.GQPosition GetModelByCache(string customerToken, Guid PostionId)
        {
            string key = $"GQPositionModel-{PostionId}";

            // On a miss GetModel queries with this call's token; later calls for the same
            // PostionId get the stored model until DeleteCache runs.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, _ =>
            {
                return GetModel(customerToken, PostionId);
            });
        }

        /// <summary>
        /// 获取Model List
        /// </summary>
        /// <returns></returns>

        public static List<T> Search<T>(string customerToken, Guid? PostionId = null, string PositionName = null, int? PostionType = null, int? Validate = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, int? DeleteSign = null, bool IsCompany = false, string Company = null, string CompanyName = null, string DeviceName = null, int? Type=null, PageInfo pageInfo = null) where T : Model.GQCertificate.GQPosition, new()
        {
            // PostionId is sent as PositionId and PostionType as PositionType. IsCompany is a
            // plain bool defaulting to false, so a value is always sent for it, unlike the
            // nullable filters.
            return dal.Search<T>(customerToken, PositionId: PostionId, PositionName: PositionName, PositionType: PostionType, Validate: Validate, Creator: Creator, CreateTime: CreateTime, UpdateUser: UpdateUser, UpdateTime: UpdateTime, DeleteSign: DeleteSign, IsCompany: IsCompany, Company: Company, CompanyName: CompanyName, DeviceName: DeviceName, Type: Type, pageInfo: pageInfo);
        }

        
    }
}
