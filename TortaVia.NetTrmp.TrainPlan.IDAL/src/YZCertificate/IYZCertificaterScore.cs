/*
 * Declares data access for YZCertificaterScore rows, each tied to an application through ApplyId
 * and holding a module name, a decimal Score and a NumModule. Add, update and delete return a
 * bool, and the search returns typed rows.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.YZCertificate
{
    /// <summary>
    /// 数据访问接口:YZCertificaterScore（取证档案-证书扣分）
    /// </summary>
    public interface IYZCertificaterScore
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificaterScore model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificaterScore model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// Filtering by ApplyId lists all score rows for one application.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ID, Guid? ApplyId, string ModuleName, decimal? Score, int? NumModule, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificaterScore, new();
    }
}
