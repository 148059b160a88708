/*
 * Business-layer facade for training-class exam scores, in which each method passes the customer
 * token and its arguments to one shared data-access instance. Single-record lookups are built on
 * the generic Search: GetModel takes the first row and GetExamScoreModel takes the most recently
 * updated row. GetModelByCache puts an in-process cache, keyed by score id, in front of GetModel.
 */
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.Cache;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement
{
    /// <summary>
    /// 培训班考试成绩业务逻辑类TrainImpExamScore
    /// </summary>
    public static class TrainImpExamScore
    {
        /// <summary>
        /// Created once when the class is first used and shared by every static method; the generic
        /// factory supplies the implementation registered for the ITrainImpExamScore interface.
        /// </summary>
        private static readonly ITrainImpExamScore dal = DataAccess.CreatDalInstace<ITrainImpExamScore>();

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public static bool Exists(string customerToken, Guid TrainExamScoreId, Guid? TrainExamId = null, Guid? TrainStudentId = null, Guid? TrainImpId = null)
        {
            return dal.Exists(customerToken, TrainExamScoreId, TrainExamId, TrainStudentId, TrainImpId);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, Model.TrainImplement.TrainImpExamScore model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, Model.TrainImplement.TrainImpExamScore model)
        {
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid TrainExamScoreId, Guid? TrainExamId = null, Guid? TrainStudentId = null, Guid? TrainImpId = null)
        {
            return dal.Delete(customerToken, TrainExamScoreId, TrainExamId, TrainStudentId, TrainImpId);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static Model.TrainImplement.TrainImpExamScore GetModel(string customerToken,Guid TrainExamScoreId, Guid? TrainExamId = null, Guid? TrainStudentId = null, Guid? TrainImpId = null)
        {
            // Goes through Search rather than a dedicated data call. The optional ids narrow the
            // match; when several rows match, only the first one the data layer returns is kept,
            // and no match gives null.
            var model = Search<Model.TrainImplement.TrainImpExamScore>(customerToken, TrainExamScoreId, TrainExamId, TrainStudentId, TrainImpId);
            if (model.Count > 0)
                return model[0];
            else
                return null;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static Model.TrainImplement.TrainImpExamScore GetModelByCache(string customerToken, Guid TrainExamScoreId, Guid? TrainExamId = null, Guid? TrainStudentId = null, Guid? TrainImpId = null)
        {
           // The key holds only TrainExamScoreId, so a hit ignores TrainExamId, TrainStudentId and
           // TrainImpId: two calls with the same score id but different student ids get the same
           // cached object.
           string CacheKey = "TrainImpExamScoreModel-" + TrainExamScoreId;
            var objModel = NetTrmpEnvironment.InProcessCache.Get(CacheKey) as Model.TrainImplement.TrainImpExamScore;
            if (objModel == null)
            {
                objModel = GetModel(customerToken,TrainExamScoreId, TrainExamId, TrainStudentId, TrainImpId);
                // A null result is not stored, so a missing record is read from the database again
                // on every call.
                if (objModel != null)
                {
                    NetTrmpEnvironment.InProcessCache.Insert(CacheKey, objModel);
                }
            }
            return objModel;

        }

        /// <summary>
        /// Filters left null are passed on as null, and pageInfo is handed over untouched. The
        /// constraint lets callers ask for a subtype of the score model that has a parameterless
        /// constructor.
        /// </summary>
        public static List<T> Search<T>(
            string customerToken, 
            Guid? TrainExamScoreId = null,
            Guid? TrainExamId = null,
            Guid? TrainStudentId = null,
            Guid? TrainImpId = null,
            decimal? ExamScore = null,
             string Creator = null,
             DateTime? AddTime = null,
             string UpdatePerson = null,
             DateTime? UpdateTime = null,
            int? DelSign = null,
            PageInfo pageInfo = null) where T : Model.TrainImplement.TrainImpExamScore, new()
        {
            return dal.Search<T>(customerToken, TrainExamScoreId, TrainExamId, TrainStudentId, TrainImpId,ExamScore,Creator,AddTime,UpdatePerson,UpdateTime,DelSign,pageInfo);
        }

        /// <summary>
        /// 获取一个人最新的考试成绩
        /// </summary>
        public static Model.TrainImplement.TrainImpExamScore GetExamScoreModel(
            string customerToken,
            Guid? TrainExamId = null,
            Guid? TrainStudentId = null,
            Guid? TrainImpId = null,
            int ? DelSign=null)
        {
           // Searches with no score id and no paging, so every matching row is loaded before
           // sorting. The rows are then ordered by UpdateTime descending and the first is taken;
           // when nothing matches the result is null.
           return Search<Model.TrainImplement.TrainImpExamScore>(customerToken, null, TrainExamId, TrainStudentId, TrainImpId,null,null,null,null,null,DelSign).OrderByDescending(s => s.UpdateTime).ToList().FirstOrDefault();           
        }
    }
}
