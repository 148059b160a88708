/*
 * Business-layer entry point for class student records. Every method forwards to a single
 * ITrainImpStudent data-access object, adding only single-record lookup and in-process caching on
 * top. GetModel runs Search with a record id and an optional class id and takes the first match,
 * and GetModelByCache memoizes GetModel per record id. DeleteAll and HourUpdate take a class id
 * rather than a record id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.Cache;
using TortaVia.Logger;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using TortaVia.Utility;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement
{
   /// <summary>
	/// 实施班学员
	/// </summary>
	public static class TrainImpStudent
	{
		/// <summary>
		/// Created once when the class is first used and shared by all calls, so every method goes
		/// through the same data-access instance.
		/// </summary>
		private static readonly ITrainImpStudent dal = DataAccess.CreatDalInstace<ITrainImpStudent>();

		#region 增删改
		public static bool Add(string customerToken, Model.TrainImplement.TrainImpStudent model)
		{
			return dal.Add(customerToken, model);
		}

        public static bool Update(string customerToken, Model.TrainImplement.TrainImpStudent model)
		{
			return dal.Update(customerToken, model);
		}

        public static bool Delete(string customerToken, Guid TrainStudentId)
		{
			return dal.Delete(customerToken, TrainStudentId);
		}
		#endregion

		#region 查询
        public static Model.TrainImplement.TrainImpStudent GetModel(string customerToken, Guid TrainStudentId, Guid? TrainImpId = null)
		{
            var list = Search<Model.TrainImplement.TrainImpStudent>(customerToken, TrainStudentId, TrainImpId);
			// Returns null when the search yields no rows or a null list.
			return list?.FirstOrDefault();
		}

        public static Model.TrainImplement.TrainImpStudent GetModelByCache(string customerToken, Guid TrainStudentId, Guid? TrainImpId = null)
		{
			// The key holds only the record id, so customerToken and TrainImpId play no part in
			// it. A later call for the same id returns the first call's result, whatever class id
			// or token it passes.
			string cacheKey = $"TrainImpStudentModel-{TrainStudentId}";
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => GetModel(customerToken, TrainStudentId, TrainImpId));
		}

        public static List<T> Search<T>(string customerToken, Guid? TrainStudentId = null, Guid? TrainImpId = null, string StudentId = null, string StudentName = null, string CompanyId = null, string CompanyName = null, int? Source = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, PageInfo pageInfo = null)
            where T : Model.TrainImplement.TrainImpStudent, new()
        {
            // Arguments are passed by position, so their order must match ITrainImpStudent.Search.
            return dal.Search<T>(customerToken, TrainStudentId, TrainImpId, StudentId, StudentName, CompanyId, CompanyName, Source, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
		}

        public static DataTable GetList(string customerToken, Guid? trainImpId, string searchText, PageInfo pageInfo=null)
        {
            return dal.GetList(customerToken,trainImpId,searchText,pageInfo);
        }
        #region 扩展
        /// <summary>
        /// 删除所有
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="impId"></param>
        /// <returns></returns>
        public static bool DeleteAll(string customerToken, Guid impId)
        {
            // Takes the class id, not a student record id.
            return dal.DeleteAll(customerToken, impId);
        }
        /// <summary>
        /// 更新结业学时
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="trainImpId"></param>
        /// <param name="classHour"></param>
        /// <returns></returns>
        public static bool HourUpdate(string customerToken, Guid trainImpId, decimal classHour)
        {
            // Passes the class id and the class-hour value to the data layer and returns its
            // success flag.
            return dal.HourUpdate(customerToken, trainImpId, classHour);
        }
        #endregion
        #endregion
    }
}
