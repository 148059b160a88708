/*
 * Static business-layer facade for train user info records that hands each call to one shared
 * data-access object. Add, Update and Delete pass the token and arguments straight through.
 * GetModel is built on Search, and DeleteCache clears an in-process cache entry for a single
 * record.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainOutNew;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainOutNew
{
    public static class TrainOuUserInfo
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by every caller; each method here
        /// delegates to it.
        /// </summary>
        private static readonly ITrainOuUserInfo dal = DataAccess.CreatDalInstace<ITrainOuUserInfo>();
        #region  基本方法

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOuUserInfo model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOuUserInfo model)
        {
            return dal.Update(customerToken,model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid TrainOutEmpInfoId)
        {
            return dal.Delete(customerToken,TrainOutEmpInfoId);
        }
        public static TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOuUserInfo GetModel(string customerToken, Guid TrainOutEmpInfoId,Guid? ProgrammeId = null)
        {
            // Filters only by id and optional programme, with no paging. The ?. yields null if
            // Search returns null, and FirstOrDefault yields null when nothing matches.
            return Search<TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOuUserInfo>(customerToken, TrainOutEmpInfoId, ProgrammeId, null, null, null, null, null, null, null, null, null, null, null, null)?.FirstOrDefault();
        }
        /// <summary>
        /// 从缓存中删除一条数据
        /// </summary>
        public static void DeleteCache(string customerToken, Guid TrainOutEmpInfoId)
        {
            // The key depends only on the id, for example "TrainOuUserInfoModel-" followed by the
            // Guid's default hyphenated text, so the token plays no part in it.
            var cacheKey = "TrainOuUserInfoModel-" + TrainOutEmpInfoId;
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
        }
        /// <summary>
        /// T must be the model type or a subtype with a public parameterless constructor, and the
        /// same T is passed on to the data layer.
        /// </summary>
        public static List<T> Search<T>(string customerToken, Guid? TrainOutEmpInfoId = null, Guid? ProgrammeId=null, string Username = null, string CompanyId = null, string JobTitle = null, string Phone = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, Guid? ViewFormId = null, Guid? EditFormId = null, string ExtendData = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOuUserInfo, new()
        {
            return dal.Search<T>(customerToken,TrainOutEmpInfoId, ProgrammeId, Username , CompanyId, JobTitle, Phone, Creator , AddTime, UpdatePerson, UpdateTime, DelSign, ViewFormId, EditFormId, ExtendData, pageInfo);
        }
        #endregion  基本方法
    }
}
