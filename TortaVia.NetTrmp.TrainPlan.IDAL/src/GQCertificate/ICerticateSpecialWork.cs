/*
 * Declares data access for CerticateSpecialWork records: add, update, delete by ID and a paged
 * generic search.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using CerticateSpecialWorkModel = TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.CerticateSpecialWork;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate
{
    /// <summary>
    /// 数据访问接口:CerticateSpecialWork
    /// </summary>
    public interface ICerticateSpecialWork
    {
        bool Add(string customerToken, CerticateSpecialWorkModel model);
        bool Update(string customerToken, CerticateSpecialWorkModel model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// OrderNum, Year and DeleteSign are adjacent int? filters, so their order must be kept for
        /// positional callers.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ID, string Name, int? OrderNum, int? Year, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : CerticateSpecialWorkModel, new();
    }
}
