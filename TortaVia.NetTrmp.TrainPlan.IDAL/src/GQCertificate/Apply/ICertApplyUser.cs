/*
 * Declares data access for CertApplyUser records, referred to through the CertApplyUserModel
 * alias: add, update, delete by Id and a paged search.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model;
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply;
using CertApplyUserModel = TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply.CertApplyUser;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate.Apply
{
    /// <summary>
    /// 数据访问接口:CertApplyUser
    /// </summary>
    public interface ICertApplyUser
    {
        bool Add(string customerToken, CertApplyUserModel model);
        bool Update(string customerToken, CertApplyUserModel model);
        bool Delete(string customerToken, Guid Id);
        /// <summary>
        /// Shares the WorkId, WorkTypeId, UserName and RealName filters with the CertApplyRecord
        /// search, but has no ProjId or State.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? Id, Guid? WorkId, Guid? WorkTypeId, string UserName, string RealName, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? DeleteSign, PageInfo pageInfo) where T : CertApplyUserModel, new();
    }
}
