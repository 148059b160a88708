/*
 * Business-layer facade over the student-info data access object, held in one static instance
 * shared by every call. Add, Update, Delete and Search hand their arguments straight to that
 * object. GetModel reads through the out-of-process cache, and Update and Delete remove that entry
 * after writing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Cache;
using System.Linq.Expressions;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainOut
{
    public static class StudentInfo
    {
        /// <summary>
        /// Created by the DataAccess factory when the class is first used, and shared by all
        /// methods.
        /// </summary>
        private static readonly TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut.IStudentinfo dal = DataAccess.CreatDalInstace<TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut.IStudentinfo>();

        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.StudentInfo model)
        {
            return dal.Add(customerToken, model);
        }
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.StudentInfo model)
        {
            bool result = dal.Update(customerToken, model);
            // Removal follows the data call whatever it returned. It uses the same key format as
            // GetModel.
            NetTrmpEnvironment.OutProcessCache.Remove(String.Format("{0}-{1}", typeof(TortaVia.NetTrmp.TrainPlan.Model.TrainOut.StudentInfo).FullName, model.ID));
            return result;
        }
        public static bool Delete(string customerToken, Guid ID)
        {
            bool result = dal.Delete(customerToken, ID);
            NetTrmpEnvironment.OutProcessCache.Remove(String.Format("{0}-{1}", typeof(TortaVia.NetTrmp.TrainPlan.Model.TrainOut.StudentInfo).FullName, ID));
            return result;
        }
        /// <summary>
        /// Cached under "&lt;model type full name&gt;-&lt;ID&gt;" in the out-of-process cache,
        /// without customerToken in the key. Update and Delete remove this entry.
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.TrainOut.StudentInfo GetModel(string customerToken, Guid ID)
        {
            string cacheKey = String.Format("{0}-{1}", typeof(TortaVia.NetTrmp.TrainPlan.Model.TrainOut.StudentInfo).FullName, ID);
            // On a miss it runs Search filtered only by ID and takes the first match. A null list
            // from Search gives null.
            return NetTrmpEnvironment.OutProcessCache.GetOrAddCache<TortaVia.NetTrmp.TrainPlan.Model.TrainOut.StudentInfo>(cacheKey, key => Search<TortaVia.NetTrmp.TrainPlan.Model.TrainOut.StudentInfo>(customerToken, ID)?.FirstOrDefault());
        }

        public static List<T> Search<T>(string customerToken, Guid? ID = null, string HRCode = null, string Name = null, string Gender = null, string WorkPosition = null, string SkillLevel = null, int? isContract = null, int? ServiceYear = null, string ApplyId = null, Guid? TrainOutId = null, int? DelSign = null, DateTime? AddTime = null, DateTime? UpdateTime = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainOut.StudentInfo, new()
        {
            // The filters are forwarded in the same order as this method's parameters.
            return dal.Search<T>(customerToken, ID, HRCode, Name, Gender, WorkPosition, SkillLevel, isContract ,ServiceYear , ApplyId , TrainOutId, DelSign, AddTime, UpdateTime, pageInfo);
        }
    }
}
