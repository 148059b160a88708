/*
 * Business-layer access to training course arrangement records, keyed by TrainingCourseId. Each
 * method hands its work to a single shared data-access instance along with the customer token.
 * GetModel is a one-id Search that keeps the first row. GetModelByCache checks the in-process
 * cache before falling back to GetModel, and stores only non-null results. The write and existence
 * calls add no logic of their own.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp;
using TortaVia.Cache;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess
{
    /// <summary>
    /// 业务对象实体：实施过程-培训课程安排
    /// </summary>
    public static class TrainingCourseArrangement
    {
        #region 私有变量,属性
        /// <summary>
        /// Created once when the class is first touched and reused by all methods. A failure here
        /// makes the whole class unusable for the life of the process.
        /// </summary>
        private static readonly ITrainingCourseArrangement dal = DataAccess.CreatDalInstace<ITrainingCourseArrangement>();
        #endregion
        
        #region 增删改查
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public static bool Exists(string customerToken, Guid TrainingCourseId)
        {
            return dal.Exists(customerToken, TrainingCourseId);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingCourseArrangement model)
        {
            return dal.Add(customerToken, model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingCourseArrangement model)
        {
            return dal.Update(customerToken, model);
        }
        /// <summary>
        /// 删除一条数据或多条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid TrainingCourseId)
        {
            return dal.Delete(customerToken, TrainingCourseId);
        }

        /// <summary>
        /// 获得数据实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingCourseArrangement GetModel(string customerToken, Guid TrainingCourseId)
        {
            // The arrangement id is the only filter passed. With no match, null is returned; with
            // more than one, the first row in the order the data layer gives is used.
            List<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingCourseArrangement> list = Search<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingCourseArrangement>(customerToken: customerToken, TrainingCourseId: TrainingCourseId);
            if (list.Count > 0)
                return list[0];
            else
                return null;
        }
        /// <summary>
        /// 从缓存获取实体
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingCourseArrangement GetModelByCache(string customerToken, Guid TrainingCourseId)
        {
            // The cache key is built from the id alone, so an entry stored here is found again by
            // any later call with the same id.
            string CacheKey = "TrainingCourseArrangementModel-" + TrainingCourseId;
            object objModel = NetTrmpEnvironment.InProcessCache.Get(CacheKey);
            if (objModel == null)
            {
                // A null from GetModel is left out of the cache, so a missing arrangement is
                // looked up again on each request.
                objModel = GetModel(customerToken, TrainingCourseId);
                if (objModel != null)
                    NetTrmpEnvironment.InProcessCache.Insert(CacheKey, objModel);
            }
            // The `as` cast returns null when nothing was found, and also when another object type
            // sits under this key.
            return objModel as TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingCourseArrangement;
        }

        /// <summary>
        /// 搜索、可以用来总条数
        /// </summary>
        public static List<T> Search<T>(string customerToken,
                    Guid? TrainingCourseId = null, Guid? TrainingProgramId = null, string CourseTitle = null, DateTime? BeginTime = null, DateTime? EndTime = null,
                    string TeacherId = null, string TeacherName = null, int? TeacherType = null, string SourceRemuneration = null, decimal? CountClassHour = null, decimal? ClassRemuneration = null, 
                    string Remark = null, int? Orders = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null,
                    int? DelSign = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingCourseArrangement, new()
        {
            // The filters are passed positionally to the data layer. CourseTitle, TeacherId,
            // TeacherName, SourceRemuneration and Remark are all strings, so a misordered pair
            // among them compiles without complaint.
            return dal.Search<T>(customerToken,
                        TrainingCourseId, TrainingProgramId, CourseTitle, BeginTime, EndTime, TeacherId,TeacherName, TeacherType,
                        SourceRemuneration, CountClassHour, ClassRemuneration, Remark, Orders, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
        }
        #endregion
        
    }

}
