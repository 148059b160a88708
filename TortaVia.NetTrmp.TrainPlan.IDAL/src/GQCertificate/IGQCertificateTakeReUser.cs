/*
 * Declares add, update, delete by ID and a filtered typed search for GQCertificateTakeReUser
 * records. Each method takes the customerToken string first.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate
{
    /// <summary>
    /// 数据访问接口:GQCertificateTakeReUser（补考/复审人员）
    /// </summary>
    public interface IGQCertificateTakeReUser
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateTakeReUser model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateTakeReUser model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// EquipId, ApplyEquipId and ReEquipId are separate Guid? filters, and TakeExamDate and
        /// ReExamDate are separate DateTime? filters. The whole list matches
        /// IGQCertificateThreeMajorUser.Search parameter for parameter.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ID, Guid? ProjectID, Guid? ApplyId, Guid? ProjID, string Username, string RealName, string Gender, string IDCard, Guid? EquipId, Guid? ApplyEquipId, string TakeType, DateTime? TakeExamDate, Guid? ReEquipId, DateTime? ReExamDate, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? AuditState, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateTakeReUser, new();
    }
}
