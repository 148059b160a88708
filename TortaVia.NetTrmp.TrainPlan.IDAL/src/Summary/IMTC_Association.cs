/*
 * Data-access contract for MTC_Association rows, which hold ids of a level type, a module (as both
 * MoudleId and MoudleCode), a company type, a special company and an audit type. Every member
 * takes customerToken first, and Delete is keyed by MTCAssociationId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using TortaVia.NetTrmp.TrainPlan.Model.Summary;
using System.Linq.Expressions;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Summary
{
    /// <summary>
    /// 数据访问接口:MTC_Association
    /// </summary>
    public interface IMTC_Association
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.MTC_Association model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.MTC_Association model);
        bool Delete(string customerToken, System.Guid MTCAssociationId);
        /// <summary>
        /// CompanyType and SpecialCompanyId are strings rather than Guids, and IsSummary is an int?
        /// filter rather than a bool.
        /// </summary>
        List<T> Search<T>(string customerToken, System.Guid? MTCAssociationId, System.Guid? LevelTypeId, System.Guid? MoudleId, int? MoudleCode, string CompanyType, string SpecialCompanyId, System.Guid? AuditTypeId, int? IsSummary, DateTime? AddTime, string Creator, DateTime? UpdateTime, string UpdatePerson, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Summary.MTC_Association, new();
    }
}
