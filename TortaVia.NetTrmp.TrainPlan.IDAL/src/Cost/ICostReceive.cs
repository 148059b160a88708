/*
 * Declares CostReceive data access: existence, add, update, delete, a typed array search and a
 * DataTable listing with identical filters. PageInfo is written fully qualified because its
 * namespace is not imported.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using TortaVia.NetTrmp.TrainPlan.Model.Cost;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Cost
{
    /// <summary>
    /// 数据访问接口:CostReceive
    /// </summary>
    public interface ICostReceive
    {
        bool Exists(string customerToken,Guid Id);
        bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.Cost.CostReceive model);
        bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.Cost.CostReceive model);
        bool Delete(string customerToken,Guid Id);
        /// <summary>
        /// Flags guard UpdateUser, UpdateTime, Year, Cost, Username and RealName. Id, DeleteSign,
        /// Creator, CreateTime, OrderNum and CostID are passed plain.
        /// </summary>
        T[] Search<T>(string customerToken,Guid? Id,int? DeleteSign,string Creator,DateTime? CreateTime,bool IsSearchUpdateUser,string UpdateUser,bool IsSearchUpdateTime,DateTime? UpdateTime,bool IsSearchYear,int? Year,bool IsSearchCost,decimal? Cost,bool IsSearchUsername,string Username,bool IsSearchRealName,string RealName,int? OrderNum,Guid? CostID,TortaVia.NetTrmp.Common.Model.PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Cost.CostReceive,new();
        /// <summary>
        /// Mirrors Search parameter for parameter. A change to one signature should be made to the
        /// other too.
        /// </summary>
        System.Data.DataTable GetList(string customerToken, Guid? Id, int? DeleteSign, string Creator, DateTime? CreateTime, bool IsSearchUpdateUser, string UpdateUser, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchYear, int? Year, bool IsSearchCost, decimal? Cost, bool IsSearchUsername, string Username, bool IsSearchRealName, string RealName, int? OrderNum, Guid? CostID, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo);
    }
}
