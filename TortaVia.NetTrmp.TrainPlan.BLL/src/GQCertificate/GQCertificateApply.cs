/*
 * Business-layer access to certificate application records, with an audit hook. Static methods
 * forward CRUD and search calls, each with a customer token, to one data-access object; GetModel
 * filters Search by ApplyId, and GetModelByCache and DeleteCache share the key
 * GQCertificateApplyModel-{ApplyId}. As an IAuditable, an instance maps a company to a customer
 * token, loads the application, publishes it to the message queue, and, depending on ApplyType,
 * writes the application's ProjectId onto the linked user records of one of four kinds.
 */
using TortaVia.Cache;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.Push;
using System;
using System.Collections.Generic;
using System.Linq;
namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate
{
    /// <summary>
    /// 表名：GQCertificateApply
    /// 高技工证办理申请信息表
    /// </summary>
    public class GQCertificateApply: IAuditable
    {

        /// <summary>
        /// 增加一条记录
        /// </summary>
        /// <param name="model"></param>
        public static bool Add(string customerToken, Model.GQCertificate.GQCertificateApply model)
        {
            // Returns the data layer's result unchanged; no checks are made here.
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 修改一条记录
        /// </summary>
        /// <param name="model"></param>
        public static bool Update(string customerToken, Model.GQCertificate.GQCertificateApply model)
        {
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条记录
        /// </summary>
        /// <param name="ApplyId"></param>
        public static bool Delete(string customerToken, Guid ApplyId)
        {
            return dal.Delete(customerToken, ApplyId);
        }

        /// <summary>
        /// 得到实体类
        /// </summary>
        public static Model.GQCertificate.GQCertificateApply GetModel(string customerToken, Guid ApplyId)
        {
            // Search with only the ApplyId filter; the first match is returned, or null when
            // nothing or a null list comes back.
            return Search<Model.GQCertificate.GQCertificateApply>(customerToken, ApplyId)?.FirstOrDefault();
        }

        public static void DeleteCache(Guid ApplyId)
        {
            // The key format must stay identical to the one in GetModelByCache, or this removal
            // will no longer match the cached entry.
            NetTrmpEnvironment.InProcessCache.Remove($"GQCertificateApplyModel-{ApplyId}");
        }

        public static Model.GQCertificate.GQCertificateApply GetModelByCache(string customerToken, Guid ApplyId)
        {
            // The lambda loads the record through GetModel with this token; the key itself holds
            // only the ApplyId.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache($"GQCertificateApplyModel-{ApplyId}", (key) => GetModel(customerToken, ApplyId));
        }


        /// <summary>
        /// 得到实体类
        /// </summary>
        public static List<T> Search<T>(string customerToken, Guid? ApplyId = null, Guid? ProjectId = null, int? AuditState = null, string Remark = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, int? DeleteSign = null, string CompanyId = null, PageInfo pageInfo = null) where T : Model.GQCertificate.GQCertificateApply, new()
        {
            // Filters are passed by position in this order, so the order must match
            // IGQCertificateApply.Search.
            return dal.Search<T>(customerToken, ApplyId, ProjectId, AuditState, Remark, Creator, CreateTime, UpdateUser, UpdateTime, DeleteSign, CompanyId, pageInfo);
        }

        /// <summary>
        /// proj_id is used as the application's ApplyId, and type_id is not read. The company is
        /// turned into a customer token first, and that same token is used for every read and write
        /// below.
        /// </summary>
        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            var customerToken = NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);
            // Reads from the data layer, not the cache, so the published message carries the audit
            // state as currently stored.
            var audit = GetModel(customerToken, proj_id);
            // The publisher uses the direct exchange type and takes its message type ID from the
            // model class.
            IPublisher<Model.GQCertificate.GQCertificateApply> publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher(
                new PublishSetting<Model.GQCertificate.GQCertificateApply>
                {
                    ExchangeType = ExchangeTypeEnum.Direct,
                    MessageTypeId = Model.GQCertificate.GQCertificateApply.MessageTypeId
                });
            // The key is ProjectId, a dot, then AuditState cast to Constants.StepResult; a defined
            // value prints as its member name and an undefined one as its number, e.g.
            // "{ProjectId}.7".
            string route_key = string.Format("{0}.{1}", audit.ProjectId, (Constants.StepResult)audit.AuditState);
            publisher.MessagePublish(audit, route_key);

            // ApplyType picks one user table. Every row linked to this ApplyId gets ProjID set to
            // the application's ProjectId and is saved one at a time. Because ApplyType holds a
            // single value, at most one branch runs, and any other value only publishes.
            if (audit.ApplyType == 1)
            {
                //记录取证人员对应项目
                List<Model.GQCertificate.GQCertificateTakeReUser> takeReUserModels = GQCertificateTakeReUser.Search<Model.GQCertificate.GQCertificateTakeReUser>(customerToken, null, null, audit.ApplyId);
                foreach(var takeReUser in takeReUserModels)
                {
                    takeReUser.ProjID = audit.ProjectId;
                    GQCertificateTakeReUser.Update(customerToken, takeReUser);
                }
            }
            else if(audit.ApplyType == 2)
            {
                List<Model.GQCertificate.GQCertificateSpecialUser> specialUsers = GQCertificateSpecialUser.Search<Model.GQCertificate.GQCertificateSpecialUser>(customerToken, null, audit.ApplyId);
                foreach(var item in specialUsers)
                {
                    item.ProjID = audit.ProjectId;
                    GQCertificateSpecialUser.Update(customerToken,item);
                }
            }
            else if (audit.ApplyType == 3)
            {
                List<Model.GQCertificate.GQCertificateSkillLevelUser> skillLevelUser = GQCertificateSkillLevelUser.Search<Model.GQCertificate.GQCertificateSkillLevelUser>(customerToken, null, null, audit.ApplyId);
                foreach (var item in skillLevelUser)
                {
                    item.ProjID = audit.ProjectId;
                    GQCertificateSkillLevelUser.Update(customerToken, item);
                }
            }
            if (audit.ApplyType == 4)
            {
                List<Model.GQCertificate.GQCertificateThreeMajorUser> skillLevelUser = GQCertificateThreeMajorUser.Search<Model.GQCertificate.GQCertificateThreeMajorUser>(customerToken, null, null, audit.ApplyId);
                foreach (var item in skillLevelUser)
                {
                    item.ProjID = audit.ProjectId;
                    GQCertificateThreeMajorUser.Update(customerToken, item);
                }
            }
        }
        /// <summary>
        /// Resolves the token from the company just as OnAuditCompleted does, then reads through
        /// the ApplyId-keyed cache instead of the data layer.
        /// </summary>
        public IAuditBase GetAuditModel(Guid proj_id,string projCompany)
        {
            var customerToken = NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);
            return GetModelByCache(customerToken, proj_id);
        }

        /// <summary>
        /// One shared data-access instance, made by the DataAccess factory when the class is
        /// initialised.
        /// </summary>
        private static readonly IGQCertificateApply dal = DataAccess.CreatDalInstace<IGQCertificateApply>();
    }

}
