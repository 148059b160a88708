/*
 * Business-layer facade for monthly training records. Each call ends in one DAL instance that the
 * factory builds once and the whole class shares. Single-record reads go through Search and keep
 * the first row, and the cached read puts an in-process cache in front of that.
 * GetMonthlyTrainingData returns an untyped DataTable from the same DAL for paged listings.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using System;
using System.Collections.Generic;
using System.Data;
using MonthlyTrainingModel = TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.MonthlyTraining;
namespace TortaVia.NetTrmp.TrainPlan.BLL.MonthlyTraining
{
	public static class MonthlyTraining
	{
	    /// <summary>
	    /// A static readonly initializer runs once, before the class is first used. The concrete
	    /// type comes from the factory, so this class holds no data access code of its own.
	    /// </summary>
	    private static readonly TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining.IMonthlyTraining dal = TortaVia.NetTrmp.TrainPlan.DALFactory.DataAccess.CreatDalInstace<TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining.IMonthlyTraining>();

        public static bool Exists(string customerToken, Guid MonthlyTrainingId, int? YearInfo = null, int? MonthInfo = null)
        {
            return dal.Exists(customerToken, MonthlyTrainingId, YearInfo, MonthInfo);
        }

        public static bool Add(string customerToken, MonthlyTrainingModel model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, MonthlyTrainingModel model)
        {
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, Guid MonthlyTrainingId, int? YearInfo = null, int? MonthInfo = null)
        {
            return dal.Delete(customerToken, MonthlyTrainingId, YearInfo, MonthInfo);
        }

        public static MonthlyTrainingModel GetModel(string customerToken, Guid MonthlyTrainingId, int? YearInfo = null, int? MonthInfo = null)
        {
            // Only the id, year and month are set as filters; every other filter stays null. The
            // id goes in positionally as MonthlyTrainingId.
            var list = Search<MonthlyTrainingModel>(customerToken, MonthlyTrainingId, YearInfo: YearInfo, MonthInfo: MonthInfo);
            // Returns the first match, or null when nothing matches; any further matches are
            // dropped.
            return list.Count > 0 ? list[0] : null;
        }

        public static MonthlyTrainingModel GetModelByCache(string customerToken, Guid MonthlyTrainingId, int? YearInfo = null, int? MonthInfo = null)
        {
            // The key holds only the id, so year and month shape the lookup only on a miss. A
            // later call with the same id gets the cached model, whatever year or month it passes.
            string cacheKey = "MonthlyTrainingModel-" + MonthlyTrainingId.ToString();
            var model = NetTrmpEnvironment.InProcessCache.Get(cacheKey) as MonthlyTrainingModel;
            if (model == null)
            {
                model = GetModel(customerToken, MonthlyTrainingId, YearInfo, MonthInfo);
                // A null result is not stored, so a missing record is queried again on every call.
                // Update and Delete in this class leave this cache entry as it is.
                if (model != null)
                    NetTrmpEnvironment.InProcessCache.Insert(cacheKey, model);
            }
            return model;
        }

        public static List<T> Search<T>(string customerToken, Guid? MonthlyTrainingId = null, Guid? DeviceId = null, string DeviceName = null, string PrincipalId = null, string PrincipalName = null, string Company = null, string CompanyName = null, int? YearInfo = null, int? MonthInfo = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, PageInfo pageInfo = null) where T : MonthlyTrainingModel, new()
        {
            // Arguments pass straight through in the DAL's order, so a new filter has to be added
            // at the same position in both signatures.
            return dal.Search<T>(customerToken, MonthlyTrainingId, DeviceId, DeviceName, PrincipalId, PrincipalName, Company, CompanyName, YearInfo, MonthInfo, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
        }

        public static DataTable GetMonthlyTrainingData(string customerToken, string searchText = null, int? beginTimeYear = null, int? beginTimeMonth = null, int? endTimeYear = null, int? endTimeMonth = null, string companyIds = null, Guid? deviceIds = null, PageInfo pageInfo = null)
        {
            // The range comes as separate year and month pairs rather than dates. The DAL applies
            // them, the search text and paging to build the table.
            return dal.GetMonthlyTrainingData(customerToken, searchText, beginTimeYear, beginTimeMonth, endTimeYear, endTimeMonth, companyIds, deviceIds, pageInfo);
        }
	}
}
