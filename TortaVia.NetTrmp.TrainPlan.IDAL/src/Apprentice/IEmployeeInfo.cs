/*
 * Declares the data-access contract for employee info records: Add, Update, Delete by EmployeeId
 * and a generic Search.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Apprentice
{
    /// <summary>
    /// 数据访问接口:EmployeeInfo（导入成绩的新员工）
    /// </summary>
    public interface IEmployeeInfo
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.EmployeeInfo model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.EmployeeInfo model);
        bool Delete(string customerToken, Guid EmployeeId);
        /// <summary>
        /// IsApprenticed and IsExam are nullable ints, and YearInfo with MonthInfo allows a search
        /// by period. T must derive from EmployeeInfo and have a parameterless constructor.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? EmployeeId, string Username, int? IsApprenticed, Guid? ApprenticeId, string RealName, string CompanyId, int? YearInfo, int? MonthInfo, int? IsExam, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Apprentice.EmployeeInfo, new();
    }
}
