/*
 * Business layer for training device records, identified by device id and year. Each call ends in
 * one DAL instance that the factory builds and the class shares. Single reads take the first row
 * of Search, and the cached read adds an in-process cache in front.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using System;
using System.Collections.Generic;
using TrainingDeviceModel = TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingDevice;
namespace TortaVia.NetTrmp.TrainPlan.BLL.MonthlyTraining
{
	public static class TrainingDevice
	{
	    /// <summary>
	    /// This instance is created once on first use of the class and shared by all calls.
	    /// </summary>
	    private static readonly TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining.ITrainingDevice dal = TortaVia.NetTrmp.TrainPlan.DALFactory.DataAccess.CreatDalInstace<TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining.ITrainingDevice>();

        public static bool Exists(string customerToken, Guid DeviceId, int? YearInfo = null)
        {
            return dal.Exists(customerToken, DeviceId, YearInfo);
        }

        public static bool Add(string customerToken, TrainingDeviceModel model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, TrainingDeviceModel model)
        {
            return dal.Update(customerToken, model);
        }

        public static bool Delete(string customerToken, Guid DeviceId, int? YearInfo = null)
        {
            return dal.Delete(customerToken, DeviceId, YearInfo);
        }

        public static TrainingDeviceModel GetModel(string customerToken, Guid DeviceId, int? YearInfo = null)
        {
            // DeviceId goes in positionally, and the year is the only other filter. The method
            // returns the first match, or null when nothing matches.
            var list = Search<TrainingDeviceModel>(customerToken, DeviceId, YearInfo: YearInfo);
            return list.Count > 0 ? list[0] : null;
        }

        public static TrainingDeviceModel GetModelByCache(string customerToken, Guid DeviceId, int? YearInfo = null)
        {
            // The key holds only DeviceId, so rows for different years share one slot. Whichever
            // year is cached first is returned for that device until the entry is gone.
            string cacheKey = "TrainingDeviceModel-" + DeviceId.ToString();
            var model = NetTrmpEnvironment.InProcessCache.Get(cacheKey) as TrainingDeviceModel;
            if (model == null)
            {
                model = GetModel(customerToken, DeviceId, YearInfo);
                // Null results are not cached, so a missing device is queried again each time.
                if (model != null)
                    NetTrmpEnvironment.InProcessCache.Insert(cacheKey, model);
            }
            return model;
        }

        /// <summary>
        /// isCompany is a plain bool defaulting to false, so unlike the nullable filters it always
        /// reaches the DAL with a value.
        /// </summary>
        public static List<T> Search<T>(string customerToken, Guid? DeviceId = null, string DeviceName = null, string Company = null, bool isCompany = false, string CompanyName = null, int? IsTurnOn = null, int? YearInfo = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, PageInfo pageInfo = null) where T : TrainingDeviceModel, new()
        {
            return dal.Search<T>(customerToken, DeviceId, DeviceName, Company, isCompany, CompanyName, IsTurnOn, YearInfo, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, pageInfo);
        }
	}
}
