/*
 * Declares add, update, delete by ID and a filtered typed search for GQCertificateSpecialUser
 * records. Every method takes the customerToken string first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using System.Data;
using System.Data.Common;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate
{
    /// <summary>
    /// 数据访问接口:GQCertificateSpecialUser
    /// </summary>
    public interface IGQCertificateSpecialUser
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSpecialUser model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSpecialUser model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// ApplyId, ProjectID, ProjID and StuID are four adjacent Guid? values, so swapping any two
        /// still compiles. Equipment is filtered by the string EquipName here, not by a Guid? id as
        /// in the skill-level and take/re user searches.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ID, Guid? ApplyId, Guid? ProjectID, Guid? ProjID, Guid? StuID, string Username, string RealName, string Gender, string IDCard, string EquipName, string PeopleType, string CardType, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? AuditState, PageInfo pageInfo) where T:TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSpecialUser, new();
    }
}
