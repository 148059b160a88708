/*
 * Static business-layer wrapper for three-major certificate user records. Each write passes
 * customerToken and the model or ID to a shared data-access object and returns its bool. GetModel
 * takes the first Search result for an ID; GetModelByCache caches that result in process, and
 * DeleteCache removes it. Only the cache key ties the last two together, and here it has no
 * "Model" part, unlike the take-and-re wrapper, so it cannot clash with that wrapper's keys.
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
    public static class GQCertificateThreeMajorUser
    {
        /// <summary>
        /// Created once on first use and reused by every call.
        /// </summary>
        private static readonly IGQCertificateThreeMajorUser dal = DataAccess.CreatDalInstace<IGQCertificateThreeMajorUser>();

        /// <summary>
        /// 插入数据库 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Add(string customerToken, Model.GQCertificate.GQCertificateThreeMajorUser model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 修改数据库
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Update(string customerToken, Model.GQCertificate.GQCertificateThreeMajorUser model)
        {
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除数据库
        /// </summary>
        /// <param name="ID">表主键</param>
        /// <returns></returns>
        public static bool Delete(string customerToken, Guid ID)
        {
            return dal.Delete(customerToken, ID);
        }

        /// <summary>
        /// 获取Model
        /// </summary>
        /// <param name="ID">表主键</param>
        /// <returns></returns>
        public static Model.GQCertificate.GQCertificateThreeMajorUser GetModel(string customerToken, Guid ID)
        {
            // Same single-key lookup as the other wrappers: only ID is set, null comes back for no
            // row or a null list.
            return Search<Model.GQCertificate.GQCertificateThreeMajorUser>(customerToken, ID: ID)?.FirstOrDefault();
        }

        /// <summary>
        /// Evicts the in-process copy for one ID. Call it after a change that must be seen by the
        /// next GetModelByCache; customerToken is not used.
        /// </summary>
        public static void DeleteCache(string customerToken, Guid ID)
        {
            // Same string as in GetModelByCache; for an ID g the key is the class name, a hyphen
            // and g, with no "Model" part.
            string key = $"GQCertificateThreeMajorUser-{ID}";

            NetTrmpEnvironment.InProcessCache.Remove(key);
        }

        /// <summary>
        /// 获取Model（走缓存）
        /// </summary>
        /// <param name="ID">表主键</param>
        /// <returns></returns>
        public static Model.GQCertificate.GQCertificateThreeMajorUser GetModelByCache(string customerToken, Guid ID)
        {
            string key = $"GQCertificateThreeMajorUser-{ID}";

            // The factory runs only when the key is absent; it reads through GetModel, so a cached
            // value is whatever the first call found.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, _ =>
            {
                return GetModel(customerToken, ID);
            });
        }

        /// <summary>
        /// 获取Model List
        /// </summary>
        /// <returns></returns>

        public static List<T> Search<T>(string customerToken, Guid? ID = null, Guid? ProjectID = null, Guid? ApplyId = null, Guid? ProjID = null, string Username = null, string RealName = null, string Gender = null, string IDCard = null, Guid? EquipId = null, Guid? ApplyEquipId = null, string TakeType = null, DateTime? TakeExamDate = null, Guid? ReEquipId = null, DateTime? ReExamDate = null, string Remark = null, int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, int? AuditState = null, PageInfo pageInfo = null) where T : Model.GQCertificate.GQCertificateThreeMajorUser, new()
        {
            // Same filter set as the take-and-re search, bound here to the three-major model type;
            // arguments are forwarded by name.
            return dal.Search<T>(customerToken, ID: ID, ProjectID: ProjectID, ApplyId: ApplyId, ProjID: ProjID, Username: Username, RealName: RealName, Gender: Gender, IDCard: IDCard, EquipId: EquipId, ApplyEquipId: ApplyEquipId, TakeType: TakeType, TakeExamDate: TakeExamDate, ReEquipId: ReEquipId, ReExamDate: ReExamDate, Remark: Remark, DeleteSign: DeleteSign, Creator: Creator, CreateTime: CreateTime, UpdateUser: UpdateUser, UpdateTime: UpdateTime, AuditState: AuditState, pageInfo: pageInfo);
        }


    }
}
