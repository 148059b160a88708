/*
 * Describes data access for monthly training header records. It declares add, update, existence
 * check and delete scoped by id, year and month, a paged search, and an aggregate query meant for
 * export. Every member takes customerToken first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining
{
    /// <summary>
    /// 数据访问接口:MonthlyTraining（月月练兵主表）
    /// </summary>
    public interface IMonthlyTraining
    {
        /// <summary>
        /// Exists, like Delete, takes the required MonthlyTrainingId together with optional
        /// YearInfo and MonthInfo, which the caller may leave null.
        /// </summary>
        bool Exists(string customerToken, Guid MonthlyTrainingId, int? YearInfo, int? MonthInfo);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.MonthlyTraining model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.MonthlyTraining model);
        bool Delete(string customerToken, Guid MonthlyTrainingId, int? YearInfo, int? MonthInfo);
        /// <summary>
        /// Search filters by device, principal and company, each with a name column, as well as by
        /// year and month.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? MonthlyTrainingId, Guid? DeviceId, string DeviceName, string PrincipalId, string PrincipalName, string Company, string CompanyName, int? YearInfo, int? MonthInfo, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.MonthlyTraining, new();
        /// <summary>月月练兵汇总（申请、实施、评价），供导出</summary>
        DataTable GetMonthlyTrainingData(string customerToken, string searchText, int? beginTimeYear, int? beginTimeMonth, int? endTimeYear, int? endTimeMonth, string companyIds, Guid? deviceIds, PageInfo pageInfo);
    }
}
