/*
 * Declares an existence check, add, update, delete by ID and two filtered queries for
 * CertificateType: Search returns T[] and GetList returns a DataTable. Both take the customerToken
 * string first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL
{
    /// <summary>
    /// 数据访问接口:CertificateType
    /// </summary>
    public interface ICertificateType
    {
        bool Exists(string customerToken,Guid ID);
        bool Add(string customerToken,Model.CertificateType model);
        bool Update(string customerToken,Model.CertificateType model);
        bool Delete(string customerToken,System.Guid ID);
        /// <summary>
        /// Each IsSearch flag sits directly before the value it names (Creator, UpdateUser,
        /// UpdateTime, Name), while ID, DeleteSign and CreateTime have no flag. GetList takes the
        /// identical list, so keep both in step when changing either.
        /// </summary>
        T[] Search<T>(string customerToken,Guid? ID,int? DeleteSign,bool IsSearchCreator,string Creator,DateTime? CreateTime,bool IsSearchUpdateUser,string UpdateUser,bool IsSearchUpdateTime,DateTime? UpdateTime,bool IsSearchName,string Name,PageInfo pageInfo) where T : Model.CertificateType, new();
        DataTable GetList(string customerToken,Guid? ID,int? DeleteSign,bool IsSearchCreator,string Creator,DateTime? CreateTime,bool IsSearchUpdateUser,string UpdateUser,bool IsSearchUpdateTime,DateTime? UpdateTime,bool IsSearchName,string Name,PageInfo pageInfo);
    }
}
