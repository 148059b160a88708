using System.Data;
using System;
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanMonth;


namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth
{
	/// <summary>
	/// 月度计划（增、删、改）发送文件表（对应月度计划关联文件表）
	/// </summary>
	public static class AMCFile
	{
        /// <summary>
        /// 定义对应的IAMCFile对象
        /// </summary>
        private static readonly IAMCFile dal = DataAccess.CreatDalInstace<IAMCFile>();

        /// <summary>
        /// 检查是否存在该记录
        /// </summary>
        /// <param name="customerToken">客户身份标识</param>
        /// <param name="AddModifyCancelFileId">主键（附件Id）</param>
        /// <param name="AddModifyCancelId">（增、删、改）待发送ID</param>
        /// <returns></returns>
        public static bool Exists(string customerToken, Guid AddModifyCancelFileId, Guid? AddModifyCancelId = null)
        {
            // The optional AddModifyCancelId narrows the match. When it is null, the data layer
            // receives null for that filter.
            return dal.Exists(customerToken, AddModifyCancelFileId, AddModifyCancelId);
        }

        /// <summary>
        /// 添加一条新记录
        /// </summary>
        /// <param name="customerToken">客户身份标识</param>
        /// <param name="model">AMCFile实体对象</param>
        public static bool Add(string customerToken, TrainPlan.Model.PlanMonth.AMCFile model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条新记录
        /// </summary>
        /// <param name="customerToken">客户身份标识</param>
        /// <param name="model">AMCFile实体对象</param>
        public static bool Update(string customerToken, TrainPlan.Model.PlanMonth.AMCFile model)
        {
            // The GetModelByCache entry of this file id is removed after the write.
            bool result = dal.Update(customerToken, model);
            NetTrmpEnvironment.InProcessCache.Remove("PlanMonthAddModifyCancelFileModel-" + model.AddModifyCancelFileId);
            return result;
        }

        /// <summary>
        /// 删除一条记录
        /// </summary>
        /// <param name="customerToken">客户身份标识</param>
        /// <param name="AddModifyCancelFileId">主键（附件Id）</param>
        /// <param name="AddModifyCancelId">（增、删、改）待发送ID</param>
        public static bool Delete(string customerToken, Guid AddModifyCancelFileId, Guid? AddModifyCancelId = null)
        {
            // The GetModelByCache entry of this file id is removed after the delete as well.
            bool result = dal.Delete(customerToken, AddModifyCancelFileId, AddModifyCancelId);
            NetTrmpEnvironment.InProcessCache.Remove("PlanMonthAddModifyCancelFileModel-" + AddModifyCancelFileId);
            return result;
        }

        /// <summary>
        /// 根据主键获取一个AMCFile实体对象数据,如不存在,则为null
        /// </summary>
        /// <param name="customerToken">客户身份标识</param>
        /// <param name="AddModifyCancelFileId">主键（附件Id）</param>
        /// <param name="AddModifyCancelId">（增、删、改）待发送ID</param>
        /// <returns>返回AMCFile实体对象</returns>
        public static TrainPlan.Model.PlanMonth.AMCFile GetModel(string customerToken, Guid AddModifyCancelFileId, Guid? AddModifyCancelId = null)
        {
            // The search is by primary key, so at most one match is expected; if there are
            // several, the first is returned.
            var items = Search<TrainPlan.Model.PlanMonth.AMCFile>(customerToken, AddModifyCancelFileId, AddModifyCancelId);
            // Returns null on an empty array. A null array from the data layer is not handled
            // here.
            return items.Length == 0 ? null : items[0];
        }

        /// <summary>
        /// 根据主键获取一个AMCFile缓存实体对象,如不存在,则为null
        /// </summary>
        /// <param name="customerToken">客户身份标识</param>
        /// <param name="AddModifyCancelFileId">主键（附件Id）</param>
        /// <param name="AddModifyCancelId">（增、删、改）待发送ID</param>
        /// <returns>返回AMCFile实体对象</returns>
        public static TrainPlan.Model.PlanMonth.AMCFile GetModelByCache(string customerToken, Guid AddModifyCancelFileId, Guid? AddModifyCancelId = null)
        {
            // The key uses only the file id, so calls with the same file id but a different
            // AddModifyCancelId share one entry.
            string cacheKey = "PlanMonthAddModifyCancelFileModel-" + AddModifyCancelFileId;
            // Whether a null result from GetModel is cached depends on GetOrAddCache.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => GetModel(customerToken, AddModifyCancelFileId, AddModifyCancelId));
        }

        /// <summary>
        /// 搜索月度计划（增、删、改）发送文件表（对应月度计划关联文件表）的数据集
        /// </summary>
        /// <param name="customerToken">客户身份标识</param>
        /// <param name="AddModifyCancelFileId">主键（附件Id）</param>
        /// <param name="AddModifyCancelId">（增、删、改）待发送ID</param>
        /// <param name="FileName">文件名</param>
        /// <param name="FilePath">文件路径</param>
        /// <param name="pageInfo">分页信息</param>
        /// <returns>返回符合条件的泛型列表</returns>
        public static T[] Search<T>(string customerToken, Guid? AddModifyCancelFileId = null, Guid? AddModifyCancelId = null,string FileName = null, Guid? FilePath = null,PageInfo pageInfo = null) where T : TrainPlan.Model.PlanMonth.AMCFile, new()
        {
            // Every filter is optional. FilePath is typed as Guid, so the stored path is matched
            // by an id value, not by a text path.
            return dal.Search<T>(customerToken, AddModifyCancelFileId, AddModifyCancelId, FileName, FilePath, pageInfo);
        }

        /// <summary>
        /// 月度计划（增、删、改）发送文件表（对应月度计划关联文件表）的数据集
        /// </summary>
        /// <param name="customerToken">客户身份标识</param>
        /// <param name="AddModifyCancelFileId">主键（附件Id）</param>
        /// <param name="AddModifyCancelId">（增、删、改）待发送ID</param>
        /// <param name="FileName">文件名</param>
        /// <param name="FilePath">文件路径</param>
        /// <param name="pageInfo">分页信息</param>
        /// <returns>返回符合条件的数据集</returns>
        public static DataTable GetList(string customerToken, Guid? AddModifyCancelFileId = null, Guid? AddModifyCancelId = null,string FileName = null, Guid? FilePath = null,PageInfo pageInfo = null)
        {
            // Takes the same filters as Search but returns the raw DataTable instead of typed
            // models.
            return dal.GetList(customerToken, AddModifyCancelFileId, AddModifyCancelId, FileName, FilePath, pageInfo);
        }
	}
}
