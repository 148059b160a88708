/*
 * Sets out data access for CerficateSpecialWorkType records: add, update, delete by ID and a paged
 * generic search.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using CerficateSpecialWorkTypeModel = TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.CerficateSpecialWorkType;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate
{
    /// <summary>
    /// 数据访问接口:CerficateSpecialWorkType
    /// </summary>
    public interface ICerficateSpecialWorkType
    {
        bool Add(string customerToken, CerficateSpecialWorkTypeModel model);
        bool Update(string customerToken, CerficateSpecialWorkTypeModel model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// OperationID is a Guid? filter. Unlike most searches here, there are no DeleteSign,
        /// creator or time filters.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ID, Guid? OperationID, string Name, string Category, int? OrderNum, string Remark, PageInfo pageInfo) where T : CerficateSpecialWorkTypeModel, new();
    }
}
