/*
 * Offers data access for training devices per year: add, update, existence check and delete keyed
 * by DeviceId with an optional YearInfo, and a paged search. Every member takes customerToken
 * first.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using System;
using System.Data.Sql;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining
{
    /// <summary>
    /// 数据访问接口:TrainingDevice
    /// </summary>
    public interface ITrainingDevice
    {
        bool Exists(string customerToken, Guid DeviceId, int? YearInfo);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingDevice model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingDevice model);
        bool Delete(string customerToken, Guid DeviceId, int? YearInfo);
        /// <summary>
        /// Search pairs the Company string with a non-nullable bool isCompany. Every caller must
        /// pass that flag, even when Company is null.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? DeviceId, string DeviceName, string Company,bool isCompany, string CompanyName, int? IsTurnOn, int? YearInfo, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T:TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingDevice,new();
    }
}
