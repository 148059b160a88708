/*
 * Static business-layer wrapper over one ISkillType data-access instance for skill type records
 * keyed by an int ID. GetModel searches by ID and returns the first row or null, and
 * GetModelByCache adds a cache-aside read that stores only records that were found.
 */
using System.Xml.Serialization;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using TortaVia.NetTrmp.TrainPlan.IDAL.Common;
using TortaVia.NetTrmp.TrainPlan.DALFactory;

namespace TortaVia.NetTrmp.TrainPlan.BLL
{
    /// <summary>
    /// 工种 业务实体类
    /// </summary>
    public static class SkillType
    {
        /// <summary>
        /// One instance, built on first use, serves all customers; the token is passed per call.
        /// </summary>
        private static readonly ISkillType dal = DataAccess.CreatDalInstace<ISkillType>();
        public static bool Exists(string customerToken,int ID)
        {
            return dal.Exists(customerToken,ID);
        }

        public static bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.Common.SkillType model)
        {
            return dal.Add(customerToken,model);
        }

        public static bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.Common.SkillType model)
        {
            return dal.Update(customerToken,model);
        }

        public static bool Delete(string customerToken,int ID)
        {
            return dal.Delete(customerToken,ID);
        }

        public static TortaVia.NetTrmp.TrainPlan.Model.Common.SkillType GetModel(string customerToken,int ID)
        {
            // Only ID is given, so Name, DelSign and pageInfo stay null; an empty array gives
            // null.
            var modelList = Search<TortaVia.NetTrmp.TrainPlan.Model.Common.SkillType>(customerToken,ID:ID);
            if (modelList.Length <= 0) return null;

            return modelList[0];
        }

		public static TortaVia.NetTrmp.TrainPlan.Model.Common.SkillType GetModelByCache(string customerToken,int ID)
        {
            string CacheKey = "SkillTypeModel-" + customerToken + "-" + ID;
            // Cache lookup is done by hand with the key "SkillTypeModel-<customerToken>-<ID>",
            // so each customer has its own entry.
            TortaVia.NetTrmp.TrainPlan.Model.Common.SkillType model = TortaVia.NetTrmp.NetTrmpEnvironment.InProcessCache.Get(CacheKey) as TortaVia.NetTrmp.TrainPlan.Model.Common.SkillType;
            // A miss, or an entry the as cast cannot turn into SkillType, triggers the lookup.
            if (model == null)
            {
                model = GetModel(customerToken,ID);
                // Not-found results are not cached, so each call for a missing ID reaches the data
                // layer.
                if (model != null)
					TortaVia.Cache.ICacheExtend.Insert(TortaVia.NetTrmp.NetTrmpEnvironment.InProcessCache,CacheKey, model);
            }
            return model;
        }

        public static T[] Search<T>(string customerToken, int? ID = null, string Name = null, int? DelSign = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.Common.SkillType,new ()
          {
          	// Only ID, Name, DelSign and paging are passed on, in that order.
          	return dal.Search<T>(customerToken, ID, Name, DelSign, pageInfo);
          }
        
        
    }
}
