using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.Cache;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apprentice
{
    /// <summary>
    /// 数据传输对象
    /// </summary>
    public static class TdTraMSRecord
    {
        /// <summary>
        /// Bound to the concrete SQL Server data class rather than an interface. One shared
        /// instance is used for all calls.
        /// </summary>
        private static readonly SQLServerDAL.Apprentice.TdTraMSRecord dal = DataAccess.CreatDalInstace<SQLServerDAL.Apprentice.TdTraMSRecord>();

      
        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="model">数据 model</param>
        /// <returns>返回上条数据</returns>
        public static bool Add(string customerToken, Model.Apprentice.TdTraMSRecord model)
        {
            // A null model is rejected here, before anything reaches the data layer.
            if (model == null) throw new ArgumentNullException(nameof(model));
            return dal.Add(customerToken, model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="model">数据 模型</param>
        /// <returns>返回本条数据</returns>
        public static async Task<bool> UpdateAsync(string customerToken, Model.Apprentice.TdTraMSRecord model)
        {
            if (model == null) throw new ArgumentNullException(nameof(model));
            // The cache key is removed after the update call is made. It uses the same key format
            // as GetModelAsync.
            var result =dal.UpdateAsync(customerToken, model);
            DeleteCacheAsync(model.ID);
            return result;
        }
        /// <summary>
        /// 获取一条数据
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="ID">数据 </param>
        /// <returns>返回一条数据 的数据 模型</returns>
        public static Task<Model.Apprentice.TdTraMSRecord> GetModelAsync(string customerToken, Guid ID)
        {
            // The key is the model's full type name plus the ID. It is stored in the
            // out-of-process cache, so removal affects every process sharing that cache.
            string key = $"{typeof(Model.Apprentice.TdTraMSRecord)}-{ ID}";
            return NetTrmpEnvironment.OutProcessCache.GetOrAddCache(key, async _ =>
            {
                var list = Search<Model.Apprentice.TdTraMSRecord>(customerToken, ID);
                // Yields null when no record has this ID.
                return list?.FirstOrDefault();
            });

        }
        /// <summary>
        /// 删除缓存
        /// </summary>
        /// <param name="ID">数据 </param>
        public static void DeleteCacheAsync(Guid ID)
        {
            // Must build exactly the same key as GetModelAsync, or the stale entry stays in the
            // cache.
            string key = $"{typeof(Model.Apprentice.TdTraMSRecord)}-{ ID}";
            NetTrmpEnvironment.OutProcessCache.Remove(key);
        }
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="customerToken">客户token</param>
        /// <param name="ID">编号 </param>
        /// <param name="ProjID">StuTrainInfo表ID </param>
        /// <param name="Type">师带徒类型(1：师傅学员打分，2：考核小组打分，3：管理监督填写) </param>
        /// <param name="Creator">创建人 </param>
        /// <param name="AddTime">创建时间 </param>
        /// <param name="DelSign">删除标记（0正常、1删除）</param>
        /// <param name="pageInfo">分页数据 模型</param>
        /// <returns> 数据 集合</returns>
        public static List<T> Search<T>(string customerToken, Guid? ID = null, Guid? ProjID = null, int? Type = null, string Creator = null, DateTime? AddTime = null, int? DelSign = null, PageInfo pageInfo = null) where T : Model.Apprentice.TdTraMSRecord, new()
        {
            return dal.SearchAsync<T>(customerToken, ID, ProjID, Type, Creator, AddTime, DelSign, pageInfo);
        }
    }
}
