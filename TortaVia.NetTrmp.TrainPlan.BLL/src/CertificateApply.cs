/*
 * Business-layer access to certificate apply records: each static method forwards to one
 * ICertificateApply data-access instance, and single-record reads can go through the in-process
 * cache. Update and Delete remove the cache entry that GetModelByCache fills, keyed
 * "CertificateApplyModel-" plus the apply id. As an IAuditable, the instance methods let the audit
 * flow load a record by company. After an audit, they publish the record on a topic exchange under
 * a route key made of the customer token and the audit step name.
 */
using System;
using System.Collections.Generic;
using System.Data;

using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using Newtonsoft.Json;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.BLL;

namespace TortaVia.NetTrmp.TrainPlan.BLL
{
    /// <summary>
    /// 证书申请 业务实体类
    /// </summary>
    public class CertificateApply : IAuditable
    {
        /// <summary>
        /// Created once, on first use of the class, and shared by every call and every customer;
        /// the customer token is passed on each call instead.
        /// </summary>
        private static readonly ICertificateApply dal = DataAccess.CreatDalInstace<ICertificateApply>();
        public static bool Exists(string customerToken,System.Guid ApplyID)
        {
            return dal.Exists(customerToken,ApplyID);
        }

        public static bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.CertificateApply model)
        {
            return dal.Add(customerToken,model);
        }

        public static bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.CertificateApply model)
        {
            // The row is written first and the cache entry removed afterwards, so a later
            // GetModelByCache reloads the changed row; the write's result is returned either way.
            bool result = dal.Update(customerToken,model);
            NetTrmpEnvironment.InProcessCache.Remove("CertificateApplyModel-" + model.ApplyID);
            return result;
        }

        public static bool Delete(string customerToken,System.Guid ApplyID)
        {
            bool result = dal.Delete(customerToken,ApplyID);
            // The cache entry is removed whether or not the delete reported success.
            NetTrmpEnvironment.InProcessCache.Remove("CertificateApplyModel-" + ApplyID);
            return result;
        }

        public static TortaVia.NetTrmp.TrainPlan.Model.CertificateApply GetModel(string customerToken,System.Guid ApplyID)
        {
            // Filters only by apply id and takes the first match; an empty result gives null.
            var modelList = Search<TortaVia.NetTrmp.TrainPlan.Model.CertificateApply>(customerToken,ApplyID:ApplyID);
            if (modelList.Length <= 0) return null;

            return modelList[0];
        }

		public static TortaVia.NetTrmp.TrainPlan.Model.CertificateApply GetModelByCache(string customerToken,System.Guid ApplyID)
        {
            // The key holds only the apply id, not the customer token, and is the same key Update
            // and Delete remove, so one entry serves every token for a given id.
            string CacheKey = "CertificateApplyModel-" + ApplyID;
			return TortaVia.Cache.ICacheExtend.GetOrAddCache(NetTrmpEnvironment.InProcessCache,CacheKey, (key) => GetModel(customerToken,ApplyID));
        }

        public static T[] Search<T>(
									string customerToken, 
									System.Guid? ApplyID = null, 
									System.Guid? ViewFormId = null, 
									System.Guid? EditFormId = null, 
									string ExtendData = null, 
									string Remark = null, 
									int? DeleteSign = null, 
									string Creator = null, 
									DateTime? CreateTime = null, 
									string UpdateUser = null, 
									DateTime? UpdateTime = null, 
									string CompanyId = null, 
									string CompanyName = null, 
									string ImpChargerID = null, 
									string PlanChargerID = null, 
									int? AuditState = null, 
									System.Guid? TypeID = null, 
									string planType = null, 
									PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.CertificateApply,new ()
          {
          	// Arguments reach the data layer in the same order; planType is a filter Search has
          	// and GetList does not.
          	return dal.Search<T>(customerToken, ApplyID, ViewFormId, EditFormId, ExtendData, Remark, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, CompanyId, CompanyName, ImpChargerID, PlanChargerID, AuditState, TypeID, planType, pageInfo);
          }
        
        public static System.Data.DataTable GetList(
									string customerToken, 
									System.Guid? ApplyID = null, 
									System.Guid? ViewFormId = null, 
									System.Guid? EditFormId = null, 
									string ExtendData = null, 
									string Remark = null, 
									int? DeleteSign = null, 
									string Creator = null, 
									DateTime? CreateTime = null, 
									string UpdateUser = null, 
									DateTime? UpdateTime = null, 
									string CompanyId = null, 
									string CompanyName = null, 
									string ImpChargerID = null, 
									string PlanChargerID = null, 
									int? AuditState = null, 
									System.Guid? TypeID = null, 
									PageInfo pageInfo = null)
          {
          	return dal.GetList(customerToken, ApplyID, ViewFormId, EditFormId, ExtendData, Remark, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, CompanyId, CompanyName, ImpChargerID, PlanChargerID, AuditState, TypeID, pageInfo);
          }
        
        public static bool ApplyUserData(string customerToken, Model.CertificateApply certificateApply, List<Model.CertificateUser> userList,bool isAdd)
        {
            return dal.ApplyUserData(customerToken, certificateApply, userList, isAdd);
        }

        public static DataTable GetApply(string customerToken, string CompanyID, string searchText, PageInfo pageInfo, Guid? TypeID,bool isFillin,string userName,bool isDetails)
        {
            return dal.GetApply(customerToken, CompanyID, searchText, pageInfo, TypeID,isFillin,userName,isDetails);
        }

        /// <summary>
        /// 获取人员填报申请
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="CompanyID"></param>
        /// <param name="searchText"></param>
        /// <param name="pageInfo"></param>
        /// <param name="TypeID"></param>
        /// <returns></returns>
        public static DataTable GetUserFillin(string customerToken,    string CompanyID=null,string impChargerID=null, string searchText=null, PageInfo pageInfo=null, Guid? TypeID=null,Guid? applyID=null)
        {
            return dal.GetUserFillin(customerToken, CompanyID, impChargerID,searchText, pageInfo, TypeID, applyID);
        }

        public static DataTable GetIsImplemen(string customerToken)
        {
            return dal.GetIsImplemen(customerToken);
        }

        public Audit.Model.IAuditBase GetAuditModel(Guid proj_id, string companyId)
        {
            // GetRelatedCustomer may return null; the ?. then leaves the token null, and GetModel
            // is called with it as is.
            var customerToken = NetTrmp.Common.BLL.Customer.GetRelatedCustomer(companyId)?.CustomerToken;
            return GetModel(customerToken, proj_id);
        }
        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {

            var customerToken = NetTrmp.Common.BLL.Customer.GetRelatedCustomer(projCompany)?.CustomerToken;

            var model = GetModel(customerToken, proj_id);

            // A new publisher is created on each call, set to a topic exchange and the model's
            // message type id.
            var publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<Model.CertificateApply>(
                new MessageQueue.PublishSetting<Model.CertificateApply>()
                {
                    ExchangeType = MessageQueue.ExchangeTypeEnum.Topic,
                    MessageTypeId = Model.CertificateApply.MessageTypeId
                });

            // AuditState is cast to StepResult and its member name used; for token "c1" and a
            // state whose member is named "X" the key is "c1.X". A value with no matching member
            // prints as its number.
            var routeKey = customerToken + "." + ((Audit.Model.Constants.StepResult)model.AuditState).ToString();
            publisher.MessagePublish(model, routeKey);
        }
    }
}
