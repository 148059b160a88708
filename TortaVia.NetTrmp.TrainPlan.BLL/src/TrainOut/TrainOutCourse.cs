/*
 * Business-layer access to the course records of training employees, with the same structure as
 * the cost records. Each method forwards to one shared data-access object, GetModel narrows Search
 * to one id, and GetModelByCache caches that result in-process. Update and Delete call the data
 * layer and then remove the cache entry for the course id.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainOut
{
	///<summary>
	/// TrainOutCourse
	///</summary>
	public static class TrainOutCourse
	{
		/// <summary>
		/// Created once by the data-access factory on first use of the class and shared by every
		/// method.
		/// </summary>
		private static readonly ITrainOutCourse dal = DataAccess.CreatDalInstace<ITrainOutCourse>();
		
		///<summary>
		/// 是否存在该记录
		///</summary>
		///<param name="TrainOutCourseId"></param>
		///<returns>是否存在</returns>
        public static bool Exists(string customerToken, Guid TrainOutCourseId)
		{
			return dal.Exists(customerToken, TrainOutCourseId);
		}

		///<summary>
		/// 增加一条数据
		///</summary>
        public static bool Add(string customerToken, Model.TrainOut.TrainOutCourse model)
		{
			return dal.Add(customerToken, model);
		}

		///<summary>
		/// 更新一条数据
		///</summary>
        public static bool Update(string customerToken, Model.TrainOut.TrainOutCourse model)
		{
			bool result = dal.Update(customerToken, model);
			// Removed after the update regardless of its result, so the next cached read goes back
			// through GetModel.
			NetTrmpEnvironment.InProcessCache.Remove("TrainOutCourseModel-" + model.TrainOutCourseId);
			return result;
		}

		///<summary>
		/// 删除一条数据
		///</summary>
        public static bool Delete(string customerToken, Guid TrainOutCourseId)
		{
			bool result = dal.Delete(customerToken, TrainOutCourseId);
			// Same order as Update: delete first, then clear the entry, whatever the delete
			// returned.
			NetTrmpEnvironment.InProcessCache.Remove("TrainOutCourseModel-" + TrainOutCourseId);
			return result;
		}
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static Model.TrainOut.TrainOutCourse GetModel(string customerToken, Guid TrainOutCourseId)
        {
            // Only the course id filter is set, so a unique id gives zero or one item, and none
            // returns null below.
            var list = Search<Model.TrainOut.TrainOutCourse>(customerToken, TrainOutCourseId);

            return list.Count > 0 ? list[0] : null;
        }
        /// <summary>
        /// 得到线程池中缓存的数据
        /// </summary>
        public static Model.TrainOut.TrainOutCourse GetModelByCache(string customerToken, Guid TrainOutCourseId)
        {

            // The key holds only the course id, so customers share entries; Update and Delete
            // clear it.
            string cacheKey = "TrainOutCourseModel-" + TrainOutCourseId;
            // On a miss, GetModel runs and its result is stored; the key must match the one
            // removed in Update and Delete.
            return TortaVia.Cache.ICacheExtend.GetOrAddCache(NetTrmpEnvironment.InProcessCache , cacheKey, key => GetModel(customerToken,TrainOutCourseId));

        }

        ///<summary>
        /// 列出全表记录
        ///</summary>
        public static List<T> Search<T>(string customerToken, Guid? TrainOutCourseId = null, Guid? TrainOutEmpInfoId = null, string CourseName = null, string CourseContent = null, decimal? ClassHour = null, string TeacherName = null, string TeacherCompany = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null,PageInfo pageInfo=null) where T : Model.TrainOut.TrainOutCourse, new()
        {
            // Filters left null are forwarded as null; ClassHour is a nullable decimal, and
            // TrainOutEmpInfoId limits the search to one employee record.
            return dal.Search<T>(customerToken, TrainOutCourseId, TrainOutEmpInfoId, CourseName, CourseContent, ClassHour, TeacherName, TeacherCompany, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
        }

	}
}
