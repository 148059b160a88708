/*
 * Declares data access for Seat records within rooms: add, update, delete by SeatID and a paged
 * generic search.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.ComputerRoom
{
    /// <summary>
    /// 数据访问接口:Seat
    /// </summary>
    public interface ISeat
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Seat model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Seat model);
        bool Delete(string customerToken, Guid SeatID);
        /// <summary>
        /// SearColumnNum and SeatRowNum are adjacent int? filters, so swapping them compiles but
        /// exchanges row and column values for positional callers.
        /// </summary>
        List<T> Search<T>(string customerToken,Guid? SeatID,Guid? RoomID,string SeatName,int? SearColumnNum,int? SeatRowNum,int? DeleteSign,string Creator,DateTime? CreateTime,string UpdateUser,DateTime? UpdateTime,PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Seat, new();
    }
}
