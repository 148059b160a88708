/*
 * Exposes the appraise data layer as static add, update, delete and search calls, keeps an
 * in-process cache keyed by appraise id, and implements the audit callbacks. Update and Delete
 * drop the cached entry before writing, so GetModelByCache reloads through GetModel, which is
 * itself a Search on the id. When an audit completes, the code resolves a customer token from the
 * company id, reloads the record with it and publishes it to a topic exchange.
 */
using TortaVia.Logger;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.Apprentice;
using TortaVia.NetTrmp.TrainPlan.Model.Apprentice;
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.Cache;
using TortaVia.MessageQueue;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apprentice
{
    /// <summary>
    /// 经理级导师师傅评语表
    /// 表名：att_trainplan_appraise 编码规则：T_App_Appraise_1000 
    /// <para>proc_insert_att_trainplan_appraise ： 插入 </para>
    /// <para>proc_update_att_trainplan_appraise ：更新 </para>
    /// <para>proc_delete_att_trainplan_appraise： 删除 </para>
    /// <para>proc_queryList_att_trainplan_appraise：查询 </para>
    /// </summary>
    public class Appraise : IAuditable
    {
        /// <summary>
        /// Created once by the factory and shared by every member of the class.
        /// </summary>
        private static readonly IAppraise dal = DataAccess.CreatDalInstace<IAppraise>();

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, Model.Apprentice.Appraise model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, Model.Apprentice.Appraise model)
        {
            // Removing the entry first makes later GetModelByCache calls reload the record instead
            // of returning the copy cached before this update.
            DeleteCache(customerToken, model.AppraiseID);
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, System.Guid AppraiseID)
        {
            DeleteCache(customerToken, AppraiseID);
            return dal.Delete(customerToken, AppraiseID);
        }

        /// <summary>
        /// 获取实体对象
        /// </summary>
        public static Model.Apprentice.Appraise GetModel(string customerToken, System.Guid AppraiseID)
        {
            // Filters on AppraiseID only and keeps the first row; an empty or null result gives
            // null.
            return Search<Model.Apprentice.Appraise>(customerToken, AppraiseID: AppraiseID)?.FirstOrDefault();
        }

        /// <summary>
        /// 根据业务ID清除缓存
        /// </summary>
        /// <returns></returns>
        public static void DeleteCache(string customerToken, System.Guid AppraiseID)
        {
            // Must build the same key as GetModelByCache; it holds only the id, not customerToken,
            // so one entry serves every token for that id.
            var cacheKey = $"AppraiseModel-{AppraiseID.ToString()}";
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }

        /// <summary>
        /// 根据缓存获取实体对象
        /// </summary>
        public static Model.Apprentice.Appraise GetModelByCache(string customerToken, System.Guid AppraiseID)
        {
            string cacheKey = $"AppraiseModel-{AppraiseID.ToString()}";
            // The lambda ignores its key argument and calls GetModel with the captured token and
            // id.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => { return GetModel(customerToken, AppraiseID); });
        }

        /// <summary>
        /// 获取实体类列表
        /// </summary>
        /// <typeparam name="T">强类型</typeparam>
        /// <returns>强类型的实体类列表</returns>
        public static List<T> Search<T>(string customerToken, System.Nullable<System.Guid> AppraiseID = null,System.Nullable<System.Guid> ApplicationID = null,string MasterAppraise = null,System.Nullable<decimal> MasterAppraiseScore = null,string CompanyrAppraise = null,System.Nullable<decimal> CompanyrAppraiseScore = null,System.Nullable<int> AuditState = null,string Remark = null,string Creator = null,System.Nullable<System.DateTime> AddTime = null,System.Nullable<System.DateTime> UpdateTime = null,string UpdatePerson = null,System.Nullable<int> DelSign = null, PageInfo pageInfo = null) where T : Model.Apprentice.Appraise, new()
        {
            // Forwards every filter and the page info to the data layer in declaration order.
            return dal.Search<T>(customerToken, AppraiseID,ApplicationID,MasterAppraise,MasterAppraiseScore,CompanyrAppraise,CompanyrAppraiseScore,AuditState,Remark,Creator,AddTime,UpdateTime,UpdatePerson,DelSign, pageInfo);
        }
        #region 对审核接口的实现
        /// <summary>
        /// A company with no related customer gives a null token, which is still passed on to
        /// GetModel.
        /// </summary>
        public IAuditBase GetAuditModel(Guid proj_id, string companyId)
        {
            var customer = TortaVia.NetTrmp.Common.BLL.Customer.GetRelatedCustomer(companyId);
            string customerToken = customer?.CustomerToken;
            return GetModel(customerToken, proj_id);
        }

        /// <summary>
        /// Reloads the record rather than using data from the caller, so the published message
        /// carries the stored AuditState.
        /// </summary>
        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            //根据projCompany获取对应的客户Token信息
            var customer = TortaVia.NetTrmp.Common.BLL.Customer.GetRelatedCustomer(projCompany);
            string customerToken = customer?.CustomerToken;
            var model = GetModel(customerToken, proj_id);
            var publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<Model.Apprentice.Appraise>(
                setting: new PublishSetting<Model.Apprentice.Appraise>() { ExchangeType = ExchangeTypeEnum.Topic, MessageTypeId = Model.Apprentice.Appraise.MessageTypeId });
            // Casting AuditState to Constants.StepResult makes the key's second part the member
            // name when the value is a defined member, and the number otherwise.
            string routingKey = string.Format("{0}.{1}", model.AppraiseID, (Constants.StepResult)model.AuditState);
            publisher.MessagePublish(model, routingKey);
        }
        #endregion
    }
}
