/*
 * Manages certificate applications and reacts when their audit finishes. Add, Update, Delete and
 * Search forward to one shared DAL along with the caller's customer token, and Update and Delete
 * first drop the in-process cache entry for the id. When an audit completes, it resolves the token
 * from the company id and loads the application. It then turns each per-person record into a new
 * active user or a soft deletion of a matching one. Last, it publishes the application on a topic
 * exchange keyed by token and audit result.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate.Apply;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apply
{
    public class CertApply : IAuditable
    {
        /// <summary>
        /// Created once on first use of the class and shared by every static and instance call.
        /// </summary>
        private static readonly ICertApply dal = DataAccess.CreatDalInstace<ICertApply>();
        public static bool Add(string customerToken, Model.GQCertificate.Apply.CertApply model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, Model.GQCertificate.Apply.CertApply model)
        {
            // The entry is removed before the write, so it is gone even if the update returns
            // false.
            DeleteCache(model.Id);
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, Guid Id)
        {
            DeleteCache(Id);
            return dal.Delete(customerToken, Id);
        }


        public static Model.GQCertificate.Apply.CertApply GetModel(string customerToken, Guid Id, string Name = null)
        {
            var list = Search<Model.GQCertificate.Apply.CertApply>(customerToken, Id, Name);
            // Null when Search returns null or no rows; otherwise the first match for Id.
            return list?.FirstOrDefault();
        }

        #region Cache

        public static void DeleteCache(Guid Id)
        {
            NetTrmpEnvironment.InProcessCache.Remove("CertApplyModel-" + Id);
        }

        #endregion

        public static List<T> Search<T>(string customerToken, Guid? Id = null, string Name = null, string Reason = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, int? DeleteSign = null, int? AuditState = null, PageInfo pageInfo = null) where T : Model.GQCertificate.Apply.CertApply, new()
        {
            // Filters are passed by position, so their order must stay in step with
            // ICertApply.Search; the new() constraint lets the DAL build the requested subtype.
            return dal.Search<T>(customerToken, Id, Name, Reason, Creator, CreateTime, UpdateUser, UpdateTime, DeleteSign, AuditState, pageInfo);
        }

        #region 审核接口实现
        public IAuditBase GetAuditModel(Guid proj_id, string companyId)
        {
            // A company with no related customer gives a null token, which is still passed to
            // GetModel.
            var customerToken = TortaVia.NetTrmp.Common.BLL.Customer.GetRelatedCustomer(companyId)?.CustomerToken;
            return GetModel(customerToken, proj_id);
        }
        /// <summary>
        /// 审核完成
        /// </summary>
        /// <param name="proj_id">审核模型的id</param>
        /// <param name="type_id">审核模型的类型id</param>
        /// <param name="projCompany">审核模型的公司id</param>
        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            var customerToken = TortaVia.NetTrmp.Common.BLL.Customer.GetRelatedCustomer(projCompany)?.CustomerToken;
            var model = GetModel(customerToken, proj_id);

            var publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<Model.GQCertificate.Apply.CertApply>(new TortaVia.MessageQueue.PublishSetting<Model.GQCertificate.Apply.CertApply> { ExchangeType = TortaVia.MessageQueue.ExchangeTypeEnum.Topic, MessageTypeId = Model.TrainOut.TrainOut.MessageTypeId });
            #region 人员明细
            var list = CertApplyRecord.Search<Model.GQCertificate.Apply.CertApplyRecord>(customerToken, ProjId: proj_id);
            foreach (var record in list)
            {
                // State 0 adds a fresh active user copied from the record. Any other state
                // soft-deletes the first active user with the same WorkId, WorkTypeId and
                // UserName, or does nothing if none exists.
                if (record.State == 0)
                {
                    Model.GQCertificate.Apply.CertApplyUser user = new Model.GQCertificate.Apply.CertApplyUser
                    {
                        Id = Guid.NewGuid(),
                        UserName = record.UserName,
                        RealName = record.RealName,
                        WorkId = record.WorkId,
                        WorkTypeId = record.WorkTypeId,
                        CreateTime = DateTime.Now,
                        Creator = record.Creator,
                        DeleteSign = 0
                    };
                    CertApplyUser.Add(customerToken, user);
                }
                else
                {
                    var user = CertApplyUser.Search<Model.GQCertificate.Apply.CertApplyUser>(customerToken, WorkId: record.WorkId,WorkTypeId:record.WorkTypeId, UserName: record.UserName, DeleteSign: 0)?.FirstOrDefault();
                    if (user != null)
                    {
                        user.DeleteSign = 1;
                        CertApplyUser.Update(customerToken, user);
                    }
                }
            }
            #endregion
            // The routing key is the token, a dot and AuditState cast to StepResult, which prints
            // the member name, or the number if the value is not defined; model and AuditState
            // must be non-null here.
            publisher.MessagePublish(model, customerToken + "." + (TortaVia.NetTrmp.Audit.Model.Constants.StepResult)model.AuditState.Value);
        }
        #endregion
    }
}
