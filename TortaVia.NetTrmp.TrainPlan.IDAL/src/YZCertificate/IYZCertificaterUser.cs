/*
 * Declares data access for YZCertificaterUser rows linking a Username to a TypeId. It provides
 * add, update, delete and a generic search. This file does not import the common model namespace,
 * so PageInfo is written with its full name.
 */
using TortaVia.NetTrmp.TrainPlan.Model.YZCertificate;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.YZCertificate
{
    /// <summary>
    /// 数据访问接口:YZCertificaterUser
    /// </summary>
    public interface IYZCertificaterUser
    {
        bool Add(string customerToken, Model.YZCertificate.YZCertificaterUser model);
        bool Update(string customerToken, Model.YZCertificate.YZCertificaterUser model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// TypeId and Username together narrow the rows to one user under one type.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ID, Guid? TypeId, string Username, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo) where T : Model.YZCertificate.YZCertificaterUser, new();
    }
}
