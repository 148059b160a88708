/*
 * Gives static create, update, delete and query access to the per-person rows of a certificate
 * application, each call carrying a customer token. All methods go through one DAL instance.
 * Update and Delete clear the in-process cache entry for the id before writing, and
 * GetModelByCache reads through that same key. CertApply.OnAuditCompleted searches these rows by
 * ProjId.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate.Apply;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apply
{
    public static class CertApplyRecord
    {
        /// <summary>
        /// Created once on first use of the class and shared by all its methods.
        /// </summary>
        private static readonly ICertApplyRecord dal = DataAccess.CreatDalInstace<ICertApplyRecord>();

        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="token"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Add(string token, Model.GQCertificate.Apply.CertApplyRecord model)
        {
            return dal.Add(token, model);
        }

        /// <summary>
        ///更新
        /// </summary>
        /// <param name="token"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Update(string token, Model.GQCertificate.Apply.CertApplyRecord model)
        {
            // The entry is removed before the write, so it is gone even if the update returns
            // false.
            DeleteCache(model.Id);
            return dal.Update(token, model);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="token"></param>
        /// <param name="Id"></param>
        /// <returns></returns>
        public static bool Delete(string token, Guid Id)
        {
            DeleteCache(Id);
            return dal.Delete(token, Id);
        }

        /// <summary>
        /// 通过默认方式获取实例
        /// </summary>
        /// <param name="token"></param>
        /// <param name="Id"></param>
        /// <param name="WorkId"></param>
        /// <param name="WorkTypeId"></param>
        /// <returns></returns>
        public static Model.GQCertificate.Apply.CertApplyRecord GetModel(string token, Guid Id, Guid? WorkId = null, Guid? WorkTypeId = null)
        {
            // Id, WorkId and WorkTypeId fill the first three Search filters by position, and the
            // rest stay null; the result is null when Search yields null or no rows.
            var list = Search<Model.GQCertificate.Apply.CertApplyRecord>(token, Id, WorkId, WorkTypeId);
            return list?.FirstOrDefault();
        }

        /// <summary>
        /// 清除对象实例的缓存
        /// </summary>
        /// <param name="Id"></param>
        public static void DeleteCache(Guid Id)
        {
            // Must build the same key as GetModelByCache, or updates and deletes would leave its
            // entry in place.
            NetTrmpEnvironment.InProcessCache.Remove("CertApplyUserModel-" + Id);
        }

        /// <summary>
        /// 优先通过缓存，缓存不存在的话，会在GetModel后添加缓存
        /// </summary>
        /// <param name="token"></param>
        /// <param name="Id"></param>
        /// <param name="WorkId"></param>
        /// <param name="WorkTypeId"></param>
        /// <returns></returns>
        public static Model.GQCertificate.Apply.CertApplyRecord GetModelByCache(string token, Guid Id, Guid? WorkId = null, Guid? WorkTypeId = null)
        {
            // Only Id forms the key. WorkId and WorkTypeId affect just the GetModel lookup in the
            // lambda, which ignores its key argument, so differently filtered calls for one Id
            // share a key.
            return ICacheExtend.GetOrAddCache(NetTrmpEnvironment.InProcessCache, "CertApplyUserModel-" + Id, key => GetModel(token, Id, WorkId, WorkTypeId));
        }

        /// <summary>
        /// Filters are passed by position, so their order must stay in step with
        /// ICertApplyRecord.Search.
        /// </summary>
        public static List<T> Search<T>(string token, Guid? Id = null, Guid? WorkId = null, Guid? WorkTypeId = null, Guid? ProjId = null, string UserName = null, string RealName = null, int? State = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, int? DeleteSign = null, PageInfo pageInfo = null) where T : Model.GQCertificate.Apply.CertApplyRecord, new()
        {
            return dal.Search<T>(token, Id, WorkId, WorkTypeId, ProjId, UserName, RealName, State, Creator, CreateTime, UpdateUser, UpdateTime, DeleteSign, pageInfo);
        }
    }
}
