/*
 * Declares add, update, delete by PositionId and a filtered typed search for GQPosition records,
 * through the GQPositionModel alias. Each call takes the customerToken string first.
 */
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.NetTrmp.Common.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using GQPositionModel = TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQPosition;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate
{
    /// <summary>
    /// 数据访问接口:GQPosition
    /// </summary>
    public interface IGQPosition
    {
        bool Add(string customerToken, GQPositionModel model);
        bool Update(string customerToken, GQPositionModel model);
        bool Delete(string customerToken, Guid PositionId);
        /// <summary>
        /// IsCompany is a plain bool, so unlike the nullable filters around it every caller must
        /// pass true or false. PositionType and Type are separate int? filters.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? PositionId, string PositionName, int? PositionType, int? Validate, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? DeleteSign, bool IsCompany, string Company, string CompanyName, string DeviceName, int? Type, PageInfo pageInfo) where T : GQPositionModel, new();
    }
}
