/*
 * Static pass-through from the business layer to one ICertificateType data-access instance for
 * certificate type records, plus a cached single-record read. GetModel runs Search with only the
 * id and returns the first row, and GetModelByCache wraps GetModel with a per-customer in-process
 * cache entry.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.DALFactory;

namespace TortaVia.NetTrmp.TrainPlan.BLL
{
    /// <summary>
    /// 工种及作业类别 业务实体类
    /// </summary>
    public static class CertificateType
    {
        /// <summary>
        /// One data-access instance, built on first use of the class, serves all customers; the
        /// token is passed per call.
        /// </summary>
        private static readonly ICertificateType dal = DataAccess.CreatDalInstace<ICertificateType>();
        public static bool Exists(string customerToken,System.Guid ID)
        {
            return dal.Exists(customerToken,ID);
        }

        public static bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.CertificateType model)
        {
            return dal.Add(customerToken,model);
        }

        public static bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.CertificateType model)
        {
            return dal.Update(customerToken,model);
        }

        public static bool Delete(string customerToken,System.Guid ID)
        {
            return dal.Delete(customerToken,ID);
        }

        public static TortaVia.NetTrmp.TrainPlan.Model.CertificateType GetModel(string customerToken,System.Guid ID)
        {
            // Only the ID filter is set and every IsSearch flag stays false; an empty array gives
            // null, otherwise the first element.
            var modelList = Search<TortaVia.NetTrmp.TrainPlan.Model.CertificateType>(customerToken,ID:ID);
            if (modelList.Length <= 0) return null;

            return modelList[0];
        }

		public static TortaVia.NetTrmp.TrainPlan.Model.CertificateType GetModelByCache(string customerToken,System.Guid ID)
        {
            // For token "c1" and id g the key is "CertificateTypeModel-c1-g".
            string CacheKey = "CertificateTypeModel-" + customerToken + "-" + ID;
			// The key holds both the token and the ID, so each customer reads its own cached
			// entry for a given ID.
			return TortaVia.Cache.ICacheExtend.GetOrAddCache(NetTrmpEnvironment.InProcessCache, CacheKey, (key) => GetModel(customerToken, ID));
        }

        public static T[] Search<T>(string customerToken, System.Guid? ID = null, int? DeleteSign = null, bool IsSearchCreator = false, string Creator = null, DateTime? CreateTime = null, bool IsSearchUpdateUser = false, string UpdateUser = null, bool IsSearchUpdateTime = false, DateTime? UpdateTime = null, bool IsSearchName = false, string Name = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.CertificateType,new ()
          {
          	// Each IsSearch flag is passed next to the value it pairs with, in the data layer's
          	// parameter order.
          	return dal.Search<T>(customerToken, ID, DeleteSign, IsSearchCreator, Creator, CreateTime, IsSearchUpdateUser, UpdateUser, IsSearchUpdateTime, UpdateTime, IsSearchName, Name, pageInfo);
          }
        
        public static System.Data.DataTable GetList(string customerToken, System.Guid? ID = null, int? DeleteSign = null, bool IsSearchCreator = false, string Creator = null, DateTime? CreateTime = null, bool IsSearchUpdateUser = false, string UpdateUser = null, bool IsSearchUpdateTime = false, DateTime? UpdateTime = null, bool IsSearchName = false, string Name = null, PageInfo pageInfo = null)
          {
          	// Takes the same parameters as Search but returns the rows as a DataTable instead of
          	// typed models.
          	return dal.GetList(customerToken, ID, DeleteSign, IsSearchCreator, Creator, CreateTime, IsSearchUpdateUser, UpdateUser, IsSearchUpdateTime, UpdateTime, IsSearchName, Name, pageInfo);
          }
        
        
    }
}
