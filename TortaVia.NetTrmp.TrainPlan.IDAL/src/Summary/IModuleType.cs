/*
 * Data-access contract for ModuleType records, keyed by the Guid MoudleId and also carrying an int
 * MoudleCode. ISummaryNode and IMTC_Association filter on the same MoudleCode number.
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
    /// 数据访问接口:ModuleType
    /// </summary>
    public interface IModuleType
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.ModuleType model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.ModuleType model);
        bool Delete(string customerToken, System.Guid MoudleId);
        /// <summary>
        /// IsNeedCompanyType is typed int?, not bool?. Delete takes the Guid MoudleId, never the
        /// int code.
        /// </summary>
        List<T> Search<T>(string customerToken, System.Guid? MoudleId, int? MoudleCode, string MoudleName, string Remark, int? IsNeedCompanyType, DateTime? AddTime, string Creator, DateTime? UpdateTime, string UpdatePerson, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Summary.ModuleType, new();
    }
}
