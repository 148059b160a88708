/*
 * Declares add, update, delete and a paged search for Model.Requirement.JobCertificate records,
 * each keyed by an ID GUID; there is no Exists member here.
 */
using System;
using System.Data;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Requirement
{
    /// <summary>
    /// 数据访问接口:JobCertificate
    /// </summary>
    public interface IJobCertificate
    {
        bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobCertificate model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobCertificate model);
        bool Delete(string customerToken,Guid ID);
        /// <summary>
        /// Filters by year, company, device name, issued and reissued card counts, forms and audit
        /// columns, with the soft-delete value named DelSIgn; the result is a List&lt;T&gt;.
        /// </summary>
        List<T> Search<T>(string customerToken,Guid? ID, int? YearInfo, string CompanyId, string DeviceName, int? GetCardNum, int? ReCardNum, Guid? ViewFormId, Guid? EditFormId, string ExtendData, int? AuditState, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSIgn, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobCertificate, new();
    }
}
