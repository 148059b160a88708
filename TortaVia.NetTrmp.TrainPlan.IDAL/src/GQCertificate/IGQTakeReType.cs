/*
 * Declares add, update, delete by TypeId and a filtered typed search for GQTakeReType records. The
 * customerToken string comes first in every call.
 */
using TortaVia.NetTrmp.Common.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate
{
    /// <summary>
    /// 数据访问接口:GQTakeReType
    /// </summary>
    public interface IGQTakeReType
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQTakeReType model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQTakeReType model);
        bool Delete(string customerToken, Guid TypeId);
        /// <summary>
        /// The new() constraint lets an implementation create results as new T(). Each filter
        /// before pageInfo is nullable or a string, so null can be passed for it.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? TypeId, string TypeName, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQTakeReType, new();
    }
}
