/*
 * Static business-layer wrapper for skill-level certificate user records. Every call takes a
 * customerToken and hands it, with its other arguments, to one data-access object built by
 * DataAccess. Add, Update and Delete return the data layer's bool unchanged. GetModel is Search
 * narrowed to one ID, and GetModelByCache puts the in-process cache in front of GetModel. Nothing
 * in this class removes a cached entry, so a record read through GetModelByCache keeps its cached
 * copy after Update or Delete until the cache itself drops it.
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
    public static class GQCertificateSkillLevelUser
    {
        /// <summary>
        /// Created once when the class is first used and shared by every call and every customer
        /// token; all public methods here end in this instance.
        /// </summary>
        private static readonly IGQCertificateSkillLevelUser dal = DataAccess.CreatDalInstace<IGQCertificateSkillLevelUser>();

        /// <summary>
        /// 插入数据库 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Add(string customerToken, Model.GQCertificate.GQCertificateSkillLevelUser model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 修改数据库
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Update(string customerToken, Model.GQCertificate.GQCertificateSkillLevelUser model)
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
        public static Model.GQCertificate.GQCertificateSkillLevelUser GetModel(string customerToken, Guid ID)
        {
            // Filters on ID alone and leaves every other Search filter null. The null-conditional
            // yields null when Search returns null and FirstOrDefault yields null for an empty
            // list; if several rows match, only the first is kept.
            return Search<Model.GQCertificate.GQCertificateSkillLevelUser>(customerToken, ID: ID)?.FirstOrDefault();
        }

        /// <summary>
        /// 获取Model（走缓存）
        /// </summary>
        /// <param name="ID">表主键</param>
        /// <returns></returns>
        public static Model.GQCertificate.GQCertificateSkillLevelUser GetModelByCache(string customerToken, Guid ID)
        {
            // The key is built from the ID only, so one cached record serves every customerToken
            // that asks for that ID.
            string key = $"GQCertificateSkillLevelUserModel-{ID}";

            // On a miss the factory runs GetModel, which queries through Search; on a hit the data
            // layer is not called.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, _ =>
            {
                return GetModel(customerToken, ID);
            });
        }

        /// <summary>
        /// 获取Model List
        /// </summary>
        /// <returns></returns>

        public static List<T> Search<T>(string customerToken, Guid? ID = null, Guid? ProjectID = null, Guid? ApplyId = null, Guid? ProjID = null, string Username = null, string RealName = null, string Gender = null, string IDCard = null, Guid? EquipId = null, int? EquipTime = null, string OriginalLlevel = null, string OrginaleLevelName = null, DateTime? OriginalLevelDate = null, string OriginalLevelNumber = null, string ApplyLevel = null, string ApplyLevelName = null, string TelPhone = null, int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, int? AuditState = null, PageInfo pageInfo = null) where T : Model.GQCertificate.GQCertificateSkillLevelUser, new()
        {
            // Each filter is passed by name, so reordering this signature cannot swap arguments;
            // null filters and a null pageInfo go to the data layer as they are.
            return dal.Search<T>(customerToken, ID: ID, ProjectID: ProjectID, ApplyId: ApplyId, ProjID: ProjID, Username: Username, RealName: RealName, Gender: Gender, IDCard: IDCard, EquipId: EquipId, EquipTime: EquipTime, OriginalLlevel: OriginalLlevel, OrginaleLevelName: OrginaleLevelName, OriginalLevelDate: OriginalLevelDate, OriginalLevelNumber: OriginalLevelNumber, ApplyLevel: ApplyLevel, ApplyLevelName: ApplyLevelName, TelPhone: TelPhone, DeleteSign: DeleteSign, Creator: Creator, CreateTime: CreateTime, UpdateUser: UpdateUser, UpdateTime: UpdateTime, AuditState: AuditState, pageInfo: pageInfo);
        }


    }
}
