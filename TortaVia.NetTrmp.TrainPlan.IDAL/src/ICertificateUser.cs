/*
 * Stores CertificateUser records through an existence check, add, update, delete, and two id-only
 * state updates. It also offers a typed search with an identically parameterised DataTable twin,
 * and a user lookup by ApplyID and ID. Each method takes the customerToken string first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL
{
    /// <summary>
    /// 数据访问接口:CertificateUser
    /// </summary>
    public interface ICertificateUser
    {
        bool Exists(string customerToken, Guid ID);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.CertificateUser model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.CertificateUser model);
        /// <summary>
        /// UpdateIsImplement and OnState each take only a Guid, so the caller passes no value for
        /// the state they set.
        /// </summary>
        bool UpdateIsImplement(string customerToken, Guid id);
        bool Delete(string customerToken, Guid FillinID);
        bool OnState(string customerToken, Guid ID);
        /// <summary>
        /// GetList repeats these parameters in the same order. With adjacent strings such as Name,
        /// Gender, Job and IDCard, a swapped argument still compiles.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ID, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, Guid? ApplyID, string Name, string Gender, string Job, string IDCard, int? ApplyType, string Remark, string WorkType, string TypeName, int? isImplement, string CertificateNo, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.CertificateUser, new();
        DataTable GetList(string customerToken, Guid? ID, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, Guid? ApplyID, string Name, string Gender, string Job, string IDCard, int? ApplyType, string Remark, string WorkType, string TypeName, int? isImplement, string CertificateNo, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo);
        DataTable GetUserList(string customerToken, Guid? ApplyID, Guid? ID);
    }
}
