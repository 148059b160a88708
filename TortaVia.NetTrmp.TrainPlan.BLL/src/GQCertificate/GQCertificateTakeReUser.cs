/*
 * Static business-layer wrapper for certificate take-and-re records, joining a data-access object
 * with an in-process cache. Add, Update and Delete pass through to the data layer and return its
 * bool. GetModel reads one row through Search, and GetModelByCache stores that row under a key
 * built from the ID. DeleteCache removes the same key, so after Update or Delete a caller that
 * also calls DeleteCache makes the next GetModelByCache read the data layer again. The two key
 * strings must stay identical for that to work.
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
    public static class GQCertificateTakeReUser
    {
        /// <summary>
        /// One instance for the whole process, created on first use of the class.
        /// </summary>
        private static readonly IGQCertificateTakeReUser dal = DataAccess.CreatDalInstace<IGQCertificateTakeReUser>();

        /// <summary>
        /// 插入数据库 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Add(string customerToken, Model.GQCertificate.GQCertificateTakeReUser model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 修改数据库
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Update(string customerToken, Model.GQCertificate.GQCertificateTakeReUser model)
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
        public static Model.GQCertificate.GQCertificateTakeReUser GetModel(string customerToken, Guid ID)
        {
            // Searches by ID only; returns null for no match or a null list, and the first row if
            // more than one matches.
            return Search<Model.GQCertificate.GQCertificateTakeReUser>(customerToken, ID: ID)?.FirstOrDefault();
        }

        /// <summary>
        /// Removes only the in-process entry for this ID; customerToken is accepted but plays no
        /// part in the key.
        /// </summary>
        public static void DeleteCache(string customerToken, Guid ID)
        {
            // Must match the key in GetModelByCache exactly, or the removal misses and the old
            // copy stays cached.
            string key = $"GQCertificateTakeReUserModel-{ID}";

            NetTrmpEnvironment.InProcessCache.Remove(key);
        }

        /// <summary>
        /// 获取Model（走缓存）
        /// </summary>
        /// <param name="ID">表主键</param>
        /// <returns></returns>
        public static Model.GQCertificate.GQCertificateTakeReUser GetModelByCache(string customerToken, Guid ID)
        {
            string key = $"GQCertificateTakeReUserModel-{ID}";

            // On a miss GetModel is called with the token and ID from this call; on a hit the
            // stored model is returned as is.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, _ =>
            {
                return GetModel(customerToken, ID);
            });
        }

        /// <summary>
        /// 获取Model List
        /// </summary>
        /// <returns></returns>

        public static List<T> Search<T>(string customerToken, Guid? ID = null, Guid? ProjectID = null, Guid? ApplyId = null, Guid? ProjID = null, string Username = null, string RealName = null, string Gender = null, string IDCard = null, Guid? EquipId = null, Guid? ApplyEquipId = null, string TakeType = null, DateTime? TakeExamDate = null, Guid? ReEquipId = null, DateTime? ReExamDate = null, string Remark = null, int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, int? AuditState = null, PageInfo pageInfo = null) where T : Model.GQCertificate.GQCertificateTakeReUser, new()
        {
            // Filters include the applied, taken and re-exam equipment IDs and dates; each is
            // forwarded by name, and pageInfo is passed through for the data layer to use.
            return dal.Search<T>(customerToken, ID: ID, ProjectID: ProjectID, ApplyId: ApplyId, ProjID: ProjID, Username: Username, RealName: RealName, Gender: Gender, IDCard: IDCard, EquipId: EquipId, ApplyEquipId: ApplyEquipId, TakeType: TakeType, TakeExamDate: TakeExamDate, ReEquipId: ReEquipId, ReExamDate: ReExamDate, Remark: Remark, DeleteSign: DeleteSign, Creator: Creator, CreateTime: CreateTime, UpdateUser: UpdateUser, UpdateTime: UpdateTime, AuditState: AuditState, pageInfo: pageInfo);
        }


    }
}
