using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.Cache;
using TortaVia.NetTrmp.TrainPlan.IDAL.Sms;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.Model.Sms;
using TortaVia.NetTrmp.Common.Model;


namespace TortaVia.NetTrmp.TrainPlan.BLL.Sms
{
    /// <summary>
    /// Thin pass-through to the data layer; every call needs the customer token to pick the
    /// tenant's store.
    /// </summary>
    public static class SmsSendRecord
    {
        private static readonly ISmsSendRecord dal = DataAccess.CreatDalInstace<ISmsSendRecord>();

        /// <summary>
		/// 判断一条记录是否存在
		/// </summary>
        /// <param name="customerToken">Customer Token</param>
        public static bool Exists(string customerToken, Guid RecordId)
        {
            return dal.Exists(customerToken, RecordId);
        }

        ///<summary>
        /// 增加一条记录
        ///</summary>
        ///<param name="customerToken">Customer Token</param>
        ///<param name="model">实体</param>
        public static bool Add(string customerToken, Model.Sms.SmsSendRecord model)
        {

            return dal.Add(customerToken, model);
        }

        ///<summary>
        /// 更新一条记录
        ///</summary>
        ///<param name="customerToken">Customer Token</param>
        ///<param name="model">实体</param>
        public static bool Update(string customerToken, Model.Sms.SmsSendRecord model)
        {

            bool result = dal.Update(customerToken, model);
            NetTrmpEnvironment.InProcessCache.Remove("SmsSendRecordModel-" + customerToken + "-" + model.RecordId);
            return result;
        }

        ///<summary>
        /// 删除一条记录
        ///</summary>
        ///<param name="customerToken">Customer Token</param>
        public static bool Delete(string customerToken, Guid RecordId)
        {
            bool result = dal.Delete(customerToken, RecordId);
            NetTrmpEnvironment.InProcessCache.Remove("SmsSendRecordModel-" + customerToken + "-" + RecordId);
            return result;
        }

        ///<summary>
        /// 查询单个实体
        ///</summary>
        ///<param name="customerToken">Customer Token</param>
        public static Model.Sms.SmsSendRecord GetModel(string customerToken, Guid RecordId)
        {
            // Lookup by RecordId goes through Search, so at most the first match is returned, or
            // null when none.
            var list = Search<Model.Sms.SmsSendRecord>(customerToken, RecordId: RecordId);
            return list.FirstOrDefault();
        }

        /// <summary>
		/// 获得数据实体
		/// </summary>
        /// <param name="customerToken">Customer Token</param>
		public static Model.Sms.SmsSendRecord GetModelByCache(string customerToken, Guid RecordId)
        {
            // The key holds both the customer token and RecordId, so each tenant has its own
            // cache entry.
            string CacheKey = "SmsSendRecordModel-" + customerToken + "-" + RecordId;
            var objModel = NetTrmpEnvironment.InProcessCache.Get(CacheKey) as Model.Sms.SmsSendRecord;
            if (objModel == null)
            {
                objModel = GetModel(customerToken, RecordId);
                // Misses are not cached, so a missing record is queried again on every call.
                if (objModel != null) NetTrmpEnvironment.InProcessCache.Insert(CacheKey, objModel);
            }
            return objModel;
        }

        /// <summary>
        /// 指定条件查询
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="customerToken">Customer Token</param>
        /// <param name="RecordId"></param>
        /// <param name="PeriodTime"></param>
        /// <param name="Content"></param>
        /// <param name="ModelsId"></param>
        /// <param name="Models"></param>
        /// <param name="Username"></param>
        /// <param name="IsSuccess"></param>
        /// <param name="DeleteSign"></param>
        /// <param name="Creator"></param>
        /// <param name="CreateTime"></param>
        /// <param name="UpdateUser"></param>
        /// <param name="UpdateTime"></param>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        public static List<T> Search<T>(string customerToken, Guid? RecordId = null, int? PeriodTime = null, string Content = null,
            Guid? ModelsId = null, string Models = null, string Username = null, int? IsSuccess = null, int? DeleteSign = null,
            string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, PageInfo pageInfo = null)
          where T : Model.Sms.SmsSendRecord, new()
        {
            // A null filter argument is passed through as-is for the data layer to treat as no
            // filter.
            return dal.Search<T>(customerToken, RecordId, PeriodTime, Content, ModelsId, Models, Username, IsSuccess, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, pageInfo);
        }
    }
}
