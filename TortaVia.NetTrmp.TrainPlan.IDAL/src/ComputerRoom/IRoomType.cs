/*
 * Sets out data access for RoomType records: an existence check, add, update, delete by RoomTypeID
 * and a paged generic search.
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
    /// 数据访问接口:RoomType
    /// </summary>
    public interface IRoomType
    {
        bool Exists(string customerToken, Guid RoomTypeID);
        bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.RoomType model);
        bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.RoomType model);
        bool Delete(string customerToken, Guid RoomTypeID);
        /// <summary>
        /// IsEnable is an int? filter, not a bool. The generic constraint lets callers ask for a
        /// subclass of RoomType.
        /// </summary>
        List<T> Search<T>(string customerToken,Guid? RoomTypeID,string RoomTypeName,int? IsEnable,int? OrderNum,string Creator,DateTime? CreateTime,string UpdateUser,DateTime? UpdateTime,int? DeleteSign,PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.RoomType, new();
    }
}
