/*
 * Declares the data-access contract for master records, which matches IApprentice in shape and in
 * most Search filters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.Model.Apprentice;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Apprentice
{
    /// <summary>
    /// 数据访问接口:Master
    /// </summary>
    public interface IMaster
    {
        bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Master model);
        bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Master model);
        bool Delete(string customerToken,Guid MasterID);
        /// <summary>
        /// The Search filters mirror IApprentice.Search except for ExamApplicationID. ApplicationID
        /// also appears in IApprentice.Search and IApplicationInfo.Search. T must derive from the
        /// Master model.
        /// </summary>
        List<T> Search<T>(string customerToken,Guid? MasterID,Guid? ApplicationID,string UserName,string Name,string CompanyID,string Sex,DateTime? BornTime,DateTime? JoinTime,string Degree,string Political,string Job,string JLV,string Post,string Remark,string Creator,DateTime? AddTime,DateTime? UpdateTime,string UpdatePerson,int? DelSign,Guid? ViewFormId,Guid? EditFormId,string ExtendData,PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Master, new();
    }
}
