/*
 * Data-access contract for CompanyType records, with Add, Update, Delete by CompanyTypeId and a
 * filtered Search returning a List. It has no Exists method, so in this contract presence can be
 * tested only through Search.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Summary;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Summary
{
    /// <summary>
    /// 数据访问接口:CompanyType
    /// </summary>
    public interface ICompanyType
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.CompanyType model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.CompanyType model);
        bool Delete(string customerToken, Guid CompanyTypeId);
        /// <summary>
        /// Filters cover code, name, remark, the add and update stamps, and DelSign. T must derive
        /// from the Summary CompanyType model and have a parameterless constructor.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? CompanyTypeId, string CompanyTypeCode, string CompanyTypeName, string Remark, DateTime? AddTime, string Creator, DateTime? UpdateTime, string UpdatePerson, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Summary.CompanyType, new();
    }
}
