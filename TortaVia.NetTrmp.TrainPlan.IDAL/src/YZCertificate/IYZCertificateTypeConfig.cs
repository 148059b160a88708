/*
 * Declares data access for YZCertificateTypeConfig records, keyed by ID with a TypeState and
 * TypeName. Add, update and delete return a bool. The generic search returns a list of the model
 * or a subtype.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.YZCertificate
{
    /// <summary>
    /// 数据访问接口:YZCertificateTypeConfig（证书设置）
    /// </summary>
    public interface IYZCertificateTypeConfig
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateTypeConfig model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateTypeConfig model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// TypeState and DeleteSign are nullable int filters.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ID, int? TypeState, string TypeName, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateTypeConfig, new();
    }
}
