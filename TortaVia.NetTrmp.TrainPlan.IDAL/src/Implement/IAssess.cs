/*
 * Declares add, update, delete by AssessId and a filtered typed search for Implement.Assess
 * records. The customerToken string comes first in each call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Implement
{
    /// <summary>
    /// 数据访问接口:Assess
    /// </summary>
    public interface IAssess
    {
        bool Add(String customerToken,Model.Implement.Assess model);
        bool Update(String customerToken,Model.Implement.Assess model);
        bool Delete(String customerToken,System.Guid AssessId);
        /// <summary>
        /// System.Guid?, System.Int32? and String are the same types as the Guid?, int? and string
        /// used in the sibling interfaces, just spelled out in full.
        /// </summary>
        List<T> Search<T>(String customerToken, System.Guid? AssessId, System.Guid? ImpId, System.Guid? PeriodId, String Suggest, String ExistProblem, String Summary, System.Guid? ViewFormId, System.Guid? EditFormId, String ExtendData, System.Int32? DeleteSign, String Creator, System.DateTime? CreateTime, String UpdateUser, System.DateTime? UpdateTime, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo) where T:Model.Implement.Assess,new();
    }
}
