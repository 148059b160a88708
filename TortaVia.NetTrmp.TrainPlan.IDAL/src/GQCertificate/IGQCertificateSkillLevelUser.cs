/*
 * Declares add, update, delete by ID and a filtered typed search for GQCertificateSkillLevelUser
 * records. Each method takes the customerToken string first, and the writes return a bool.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate
{
    /// <summary>
    /// 数据访问接口:GQCertificateSkillLevelUser（技能等级申报人员）
    /// </summary>
    public interface IGQCertificateSkillLevelUser
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSkillLevelUser model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSkillLevelUser model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// ProjectID, ApplyId and ProjID are all Guid? in that order, so a swapped argument still
        /// compiles. IGQCertificateSpecialUser.Search lists ApplyId before ProjectID, so positional
        /// calls cannot be copied between the two.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ID, Guid? ProjectID, Guid? ApplyId, Guid? ProjID, string Username, string RealName, string Gender, string IDCard, Guid? EquipId, int? EquipTime, string OriginalLlevel, string OrginaleLevelName, DateTime? OriginalLevelDate, string OriginalLevelNumber, string ApplyLevel, string ApplyLevelName, string TelPhone, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? AuditState, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSkillLevelUser, new();
    }
}
