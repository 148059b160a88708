/*
 * Static access layer over the ITrainingSignIn data store for training sign-in records, with an
 * in-process cache keyed by record id. GetModelByCache fills the cache through GetModel, which
 * runs Search with only the id set. Update and Delete drop the cached entry before writing, so the
 * next cached read goes back to the store; Add does not touch the cache.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess.SignIn;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp40;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.SignIn;
using TortaVia.Cache;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.SignIn
{

    public static class TrainingSignIn
    {
        /// <summary>
        /// Created once when the class is first used and shared by every call.
        /// </summary>
        private static readonly ITrainingSignIn dal = DataAccess.CreatDalInstace<ITrainingSignIn>();

        public static bool Add(string customerToken, Model.ImplementProcess.SignIn.TrainingSignIn model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, Model.ImplementProcess.SignIn.TrainingSignIn model)
        {
            DeleteCache(customerToken, model.TrainingSignInId);
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, Guid TrainingSignInId)
        {
            DeleteCache(customerToken, TrainingSignInId);
            return dal.Delete(customerToken, TrainingSignInId);
        }

        public static Model.ImplementProcess.SignIn.TrainingSignIn GetModel(string customerToken, Guid TrainingSignInId)
        {
            var list = Search<Model.ImplementProcess.SignIn.TrainingSignIn>(customerToken, TrainingSignInId);
            // Returns the first match, or null when Search returns null or no rows.
            return list?.FirstOrDefault();
        }

        public static void DeleteCache(string customerToken, Guid TrainingSignInId)
        {
            // The key holds only the record id, so customerToken does not affect which entry is
            // removed; the format must match the one in GetModelByCache.
            var key = "TrainingSignInModel-" + TrainingSignInId.ToString();
            NetTrmpEnvironment.InProcessCache.Remove(key);
        }

        public static Model.ImplementProcess.SignIn.TrainingSignIn GetModelByCache(string customerToken, Guid TrainingSignInId)
        {
            var key = "TrainingSignInModel-" + TrainingSignInId.ToString();
            // If this key format drifts from DeleteCache's, updates and deletes would leave the
            // cached copy in place.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, k => GetModel(customerToken, TrainingSignInId));
        }

        public static List<T> Search<T>(string customerToken, Guid? TrainingSignInId = null, Guid? TrainingProgramId = null, Guid? SignInId = null, string Creator = null, DateTime?  AddTime = null, string UpdatePerson = null, DateTime?  UpdateTime = null, int? DelSign = null, PageInfo pageInfo = null)
             where T : Model.ImplementProcess.SignIn.TrainingSignIn, new()
        {
            return dal.Search<T>(customerToken, TrainingSignInId, TrainingProgramId, SignInId, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
        }
    }
}
