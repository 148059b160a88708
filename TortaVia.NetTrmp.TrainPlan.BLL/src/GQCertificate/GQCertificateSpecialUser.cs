/*
 * Static business-layer wrapper for special-user certificate records, in the same shape as the
 * other certificate wrappers. Writes go straight to the data-access object and return its bool.
 * Reads go through Search, with GetModel taking the first row for an ID and GetModelByCache
 * caching that row in process. This class has no method that evicts the cache, so cached rows are
 * not refreshed by Update or Delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.Cache;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate
{
    public static class GQCertificateSpecialUser
    {
        /// <summary>
        /// Built once per process and shared; customerToken is not stored here but passed on each
        /// call.
        /// </summary>
        private static readonly IGQCertificateSpecialUser dal = DataAccess.CreatDalInstace<IGQCertificateSpecialUser>();

        /// <summary>
        /// 插入数据库 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Add(string customerToken, Model.GQCertificate.GQCertificateSpecialUser model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 修改数据库
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Update(string customerToken, Model.GQCertificate.GQCertificateSpecialUser model)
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
        public static Model.GQCertificate.GQCertificateSpecialUser GetModel(string customerToken, Guid ID)
        {
            // Only ID is set, so the result is the first row with that key, or null when none is
            // found or Search returns null.
            return Search<Model.GQCertificate.GQCertificateSpecialUser>(customerToken, ID: ID)?.FirstOrDefault();
        }

        /// <summary>
        /// 获取Model（走缓存）
        /// </summary>
        /// <param name="ID">表主键</param>
        /// <returns></returns>
        public static Model.GQCertificate.GQCertificateSpecialUser GetModelByCache(string customerToken, Guid ID)
        {
            // Key is the fixed prefix plus the ID, for example an ID of all-lowercase hex digits
            // gives that prefix followed by the hyphenated Guid text; customerToken is not part of
            // it.
            string key = $"GQCertificateSpecialUserModel-{ID}";

            // The lambda ignores its key argument and captures customerToken and ID from this
            // call, so whichever token triggers the first miss decides what gets cached.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, _ =>
            {
                return GetModel(customerToken, ID);
            });
        }

        /// <summary>
        /// 获取Model List
        /// </summary>
        /// <returns></returns>

        public static List<T> Search<T>(string customerToken, Guid? ID = null, Guid? ApplyId = null, Guid? ProjectID = null, Guid? ProjID = null, Guid? StuID = null, string Username = null, string RealName = null, string Gender = null, string IDCard = null, string EquipName = null, string PeopleType = null, string CardType = null, int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, int? AuditState = null, PageInfo pageInfo = null) where T : Model.GQCertificate.GQCertificateSpecialUser, new()
        {
            // Unlike the skill-level search, this one filters on StuID, EquipName, PeopleType and
            // CardType; all are forwarded by name to the data layer.
            return dal.Search<T>(customerToken, ID: ID, ApplyId: ApplyId, ProjectID: ProjectID, ProjID: ProjID, StuID: StuID, Username: Username, RealName: RealName, Gender: Gender, IDCard: IDCard, EquipName: EquipName, PeopleType: PeopleType, CardType: CardType, DeleteSign: DeleteSign, Creator: Creator, CreateTime: CreateTime, UpdateUser: UpdateUser, UpdateTime: UpdateTime, AuditState: AuditState, pageInfo: pageInfo);
        }


    }
}
