/*
 * Business-layer access to exam score records: every read and write passes through to a single
 * shared data-access object, and single records can also be served from the in-process cache.
 * Cache entries use the key "ExamScoreModel-{customerToken}-{ExamScoreID}", and Update, Delete and
 * UpdateScoreOnly remove that entry before writing so the next cached read reloads from the data
 * layer. GetModel reuses the general Search with an ID filter, and GetModelByCache wraps GetModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.Implement;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.Cache;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Implement
{
    /// <summary>
    /// 考试成绩管理业务逻辑类
    /// </summary>        
    public static class ExamScore
    {
        //实例化对象
        private static readonly IExamScore dal = DataAccess.CreatDalInstace<IExamScore>();

        
        /// <summary>
        /// 添加实体对象
        /// </summary>
        /// <param name="model">实体对象</param>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Implement.ExamScore model)
        {
            
            return dal.Add(customerToken, model);
        }
    
        
        /// <summary>
        /// 更新实体对象
        /// </summary>
        /// <param name="model">实体对象</param>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Implement.ExamScore model)
        {
            // The cached copy is dropped before the write, so a later GetModelByCache call goes
            // back to GetModel and reads the row through the data layer.
            DeleteCache(customerToken, model.ExamScoreID);
            return dal.Update(customerToken, model);
        }
        
        /// <summary>
        /// 删除实体对象
        /// </summary>
        /// <param name="ExamScoreID">成绩标识</param>
        public static bool Delete(string customerToken, Guid ExamScoreID)
        {
        	DeleteCache(customerToken, ExamScoreID);
            return dal.Delete(customerToken, ExamScoreID);
        }
        
        
        
        /// <summary>
        /// 获取一个实体对象
        /// </summary>
        /// <param name="ExamScoreID">成绩标识</param>
        public static TortaVia.NetTrmp.TrainPlan.Model.Implement.ExamScore GetModel(string customerToken, Guid ExamScoreID, Guid? ImpId = null, Guid? PeriodId = null)
        {
        	// Searches by the score ID plus the optional ImpId and PeriodId filters and keeps the
        	// first match. An empty list, or a null one via the null-conditional, gives null.
        	List<TortaVia.NetTrmp.TrainPlan.Model.Implement.ExamScore> ExamScoreList=Search<TortaVia.NetTrmp.TrainPlan.Model.Implement.ExamScore>(customerToken,ExamScoreID, ImpId, PeriodId);
        	return ExamScoreList?.FirstOrDefault();
        }
        
        public static void DeleteCache(string customerToken, Guid ExamScoreID)
        {
        	// Must build the same key as GetModelByCache, or the cached entry would never be
        	// removed; for token "abc" the key is "ExamScoreModel-abc-" followed by the GUID in
        	// its hyphenated form.
        	string key = string.Format("{0}-{1}-{2}", "ExamScoreModel", customerToken, ExamScoreID);
        	NetTrmpEnvironment.InProcessCache.Remove(key);
        }
        
        public static TortaVia.NetTrmp.TrainPlan.Model.Implement.ExamScore GetModelByCache(string customerToken, Guid ExamScoreID, Guid? ImpId = null, Guid? PeriodId = null)
        {
        	string key = string.Format("{0}-{1}-{2}", "ExamScoreModel", customerToken, ExamScoreID);
        	// On a cache miss the delegate runs GetModel with the same arguments. ImpId and
        	// PeriodId are passed through to that lookup but are not part of the key.
        	return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, c =>GetModel(customerToken, ExamScoreID, ImpId, PeriodId));
        }
        

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public static List<T> Search<T>(string customerToken, Guid? ExamScoreID = null, Guid? ImpId = null, Guid? PeriodId = null, Guid? StudentId = null, Guid? ExamId = null, decimal? Grade = null, int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, PageInfo pageInfo = null)
        	where T : TortaVia.NetTrmp.TrainPlan.Model.Implement.ExamScore, new()	
        {
            return dal.Search<T>(customerToken,ExamScoreID, ImpId, PeriodId, StudentId, ExamId, Grade, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, pageInfo);
        }

        /// <summary>
        /// UpdateSocreResult doesn't touch the cache, so GetModelByCache can
        /// return old scores after it runs.
        /// </summary>
        public static bool UpdateSocreResult(string customerToken, Guid PeriodID)
        {
            return dal.UpdateSocreResult(customerToken, PeriodID);
        }
        
        public static bool UpdateScoreOnly(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.Implement.ExamScore model) {
            // Invalidates the cache the same way as Update before the data layer's score-only
            // update runs.
            DeleteCache(customerToken, model.ExamScoreID);
            return dal.UpdateScoreOnly(customerToken, model);
        }
        
        
    }
}
