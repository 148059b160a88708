/*
 * Thin business layer for links between certificates and their training or review process records,
 * where each call goes straight to one data-access object for IGQCertificateJoin. GetModel takes
 * the first row of an ID-only Search, and GetModelByCache keeps that result in the in-process
 * cache.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate
{
    /// <summary>
    /// 证件培训、复审流程表关联
    /// </summary>
    public static class GQCertificateJoin
    {
        /// <summary>
        /// Created once and shared by every caller for the life of the process.
        /// </summary>
        private static readonly IGQCertificateJoin dal = DataAccess.CreatDalInstace<IGQCertificateJoin>();

        /// <summary>
        /// 添加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateJoin model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新证件培训、复审流程表关联
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateJoin model)
        {
            // No cache entry is removed here or in Delete, so a model held by GetModelByCache
            // keeps the values it had when it was cached.
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除证件培训、复审流程表关联
        /// </summary>
        public static bool Delete(string customerToken, Guid ID)
        {
            return dal.Delete(customerToken, ID);
        }

        /// <summary>
        /// 获取一个 <see cref="GQCertificateJoin"/>Model
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateJoin GetModel(string customerToken, Guid ID)
        {
            // Returns the first match, or null when none is found or when Search returns null.
            return Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateJoin>(customerToken, ID: ID)?.FirstOrDefault();
        }

        /// <summary>
        /// 根据缓存获取一个 <see cref="GQCertificateJoin"/>Model
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateJoin GetModelByCache(string customerToken, Guid ID)
        {
            //证件培训、复审流程表关联（TortaVia.TrainPlan.Model.GQCertificate.GQCertificateJoin）单个Model的缓存key键
            string InfoModelCacheKey = "GQCertificateJoinModel-" + ID;
            // The key holds only the ID and not customerToken. The first call that loads an ID
            // therefore fills the entry that later calls read, whatever token they pass.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(InfoModelCacheKey, key => GetModel(customerToken, ID));
        }

        /// <summary>
        /// 搜索查询证件培训、复审流程表关联
        /// </summary>
        /// <param name="customerToken">参数说明...</param>
        /// <param name="ID">唯一标识</param>
        /// <param name="ProjectId">证件培训、复审项目id</param>
        /// <param name="ApplyType">社会证件操作类型（1：获取；2：增项；3：复审；4：注销）</param>
        /// <param name="AuditState">审核状态（0：编辑中；1：审核中；2：已审核；-1：退回；-2：已终止）</param>
        /// <param name="Creator">创建人</param>
        /// <param name="CreateTime">创建时间</param>
        /// <param name="UpdateUser">更新人</param>
        /// <param name="UpdateTime">更新时间</param>
        /// <param name="DeleteSign">删除标记</param>
        /// <param name="pageInfo">分页信息</param>
        public static List<T> Search<T>(string customerToken, Guid? ID = null, Guid? ProjectId = null, int? ApplyType = null, int? AuditState = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, int? DeleteSign = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateJoin, new()
        {
            // Pass-through: every filter left null is handed to the data layer as null, together
            // with pageInfo.
            return dal.Search<T>(customerToken, ID, ProjectId, ApplyType, AuditState, Creator, CreateTime, UpdateUser, UpdateTime, DeleteSign, pageInfo);
        }
    }


}
