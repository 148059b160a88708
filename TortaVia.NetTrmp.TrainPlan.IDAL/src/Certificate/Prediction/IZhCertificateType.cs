/*
 * Sets out data access for ZhCertificateType records, with add, update and delete keyed by a Guid
 * and a paged generic search. customerToken comes first on every method.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Certificate.Prediction;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Certificate.Prediction
{
    /// <summary>
    /// 数据访问接口:ZhCertificateType
    /// </summary>
    public interface IZhCertificateType
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Certificate.Prediction.ZhCertificateType model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Certificate.Prediction.ZhCertificateType model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// ID and PID are both Guid? and sit close together, so swapping them would compile while
        /// misrouting the values that callers pass by position.
        /// </summary>
        List<T> Search<T>(string customerToken,Guid? ID, string Name, Guid? PID, int? DelSign,PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Certificate.Prediction.ZhCertificateType, new();
    }
}
