/*
 * Data-access contract for TrainImpAssess rows, keyed by AssessId and linked to an implementation
 * by ImpId. It offers Add, Update, Delete and a filtered Search returning a List, and every member
 * takes customerToken first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement
{
    /// <summary>
    /// 数据访问接口:TrainImpAssess
    /// </summary>
    public interface ITrainImpAssess
    {
        bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpAssess model);
        bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpAssess model);
        bool Delete(string customerToken,System.Guid AssessId);
        /// <summary>
        /// Suggest, ExistProblem and Summary are plain string filters. The delete flag is named
        /// DeleteSign, as in TrainImplement, not DelSign.
        /// </summary>
        List<T> Search<T>(string customerToken,System.Guid? AssessId,System.Guid? ImpId,string Suggest,string ExistProblem,string Summary,System.Guid? ViewFormId,System.Guid? EditFormId,string ExtendData,int? DeleteSign,string Creator,System.DateTime? CreateTime,string UpdateUser,System.DateTime? UpdateTime, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpAssess, new();
    }
}
