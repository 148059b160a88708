/*
 * Declares an existence check, add, update, delete by Id and a typed array search for
 * SalaryReceive records, through the SalaryReceiveModel alias. Every call takes the customerToken
 * string first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using SalaryReceiveModel = TortaVia.NetTrmp.TrainPlan.Model.Cost.SalaryReceive;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL
{
    /// <summary>
    /// 数据访问接口:SalaryReceive
    /// </summary>
    public interface ISalaryReceive
    {
        bool Exists(string customerToken, Guid Id);
        bool Add(string customerToken, SalaryReceiveModel model);
        bool Update(string customerToken, SalaryReceiveModel model);
        bool Delete(string customerToken, Guid Id);
        /// <summary>
        /// Id, DeleteSign, Creator and CreateTime have no flag. Every later filter, from UpdateUser
        /// to CostID, follows its own IsSearch bool.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? Id, int? DeleteSign, string Creator, DateTime? CreateTime, bool IsSearchUpdateUser, string UpdateUser, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchYear, int? Year, bool IsSearchCost, decimal? Cost, bool IsSearchUsername, string Username, bool IsSearchRealName, string RealName, bool IsSearchOrderNum, int? OrderNum, bool IsSearchCostID, Guid? CostID,PageInfo pageInfo) where T : SalaryReceiveModel,new();
    }
}
