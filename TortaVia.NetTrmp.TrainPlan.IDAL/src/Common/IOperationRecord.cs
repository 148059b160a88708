/*
 * Defines data access for OperationRecord entries: add, update, delete by Id and a paged generic
 * search. Each call takes customerToken first.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Common
{
    /// <summary>
    /// 数据访问接口:OperationRecord
    /// </summary>
    public interface IOperationRecord
    {
        bool Add(string customerToken, Model.Common.OperationRecord model);
        bool Update(string customerToken, Model.Common.OperationRecord model);
        bool Delete(string customerToken,Guid Id);
        /// <summary>
        /// Year, ProjType and State are int?, while ProjId, Proj2Id and StepId are Guid?. Because
        /// adjacent filters share a type, reordering them compiles but misroutes positional
        /// arguments.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? Id, int? Year, int? ProjType, Guid? ProjId, Guid? Proj2Id, Guid? StepId, int? State, string Msg, DateTime? UpdateTime, string UpdatePerson, string Creator, DateTime? AddTime, int? DelSign, PageInfo pageInfo) where T:Model.Common.OperationRecord, new();
    }
}
