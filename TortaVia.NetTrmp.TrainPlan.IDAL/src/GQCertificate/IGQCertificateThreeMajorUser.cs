/*
 * Declares add, update, delete by ID and a filtered typed search for GQCertificateThreeMajorUser
 * records, referred to through the ThreeMajorUserModel alias. Every method takes the customerToken
 * string first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using ThreeMajorUserModel = TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateThreeMajorUser;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate
{
    /// <summary>
    /// 数据访问接口:GQCertificateThreeMajorUser
    /// </summary>
    public interface IGQCertificateThreeMajorUser
    {
        bool Add(string customerToken, ThreeMajorUserModel model);
        bool Update(string customerToken, ThreeMajorUserModel model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// T must derive from the aliased model and have a parameterless constructor, so an
        /// implementation can create rows with new T(). The filters are in the same order as
        /// IGQCertificateTakeReUser.Search.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ID, Guid? ProjectID, Guid? ApplyId, Guid? ProjID, string Username, string RealName, string Gender, string IDCard, Guid? EquipId, Guid? ApplyEquipId, string TakeType, DateTime? TakeExamDate, Guid? ReEquipId, DateTime? ReExamDate, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? AuditState, PageInfo pageInfo) where T : ThreeMajorUserModel, new();
    }
}
