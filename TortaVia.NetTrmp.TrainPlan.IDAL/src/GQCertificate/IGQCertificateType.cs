/*
 * Declares add, update, delete by TypeId and a filtered typed search for GQCertificateType
 * records, through the GQCertificateTypeModel alias. Every method takes the customerToken string
 * first.
 */
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.NetTrmp.Common.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using GQCertificateTypeModel = TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateType;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate
{
    /// <summary>
    /// 数据访问接口:GQCertificateType
    /// </summary>
    public interface IGQCertificateType
    {
        bool Add(string customerToken, GQCertificateTypeModel model);
        bool Update(string customerToken, GQCertificateTypeModel model);
        bool Delete(string customerToken, Guid TypeId);
        /// <summary>
        /// DeleteSign comes after UpdateTime here, whereas IGQSpecialType and IGQTakeReType take it
        /// right after TypeName, so positional calls cannot be copied between them.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? TypeId, string TypeName, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? DeleteSign, PageInfo pageInfo) where T : GQCertificateTypeModel, new();
    }
}
