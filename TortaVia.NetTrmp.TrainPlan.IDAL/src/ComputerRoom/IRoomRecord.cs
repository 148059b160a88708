/*
 * Defines data access for RoomRecord bookings: add, update, delete by RoomRecordID, a generic
 * paged search, and two listing queries that return RoomRecord models directly.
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
    /// 数据访问接口:RoomRecord
    /// </summary>
    public interface IRoomRecord
    {
        bool Add(string customerToken, Model.ComputerRoom.RoomRecord model);
        bool Update(string customerToken, Model.ComputerRoom.RoomRecord model);
        bool Delete(string customerToken, Guid RoomRecordID);
        /// <summary>
        /// DateFormat and Period are strings, while StartTime and StopTime are DateTime?. status
        /// stays lowercase as declared.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? RoomRecordID, Guid? ApplicationID, Guid? RoomID, DateTime? StartTime, DateTime? StopTime, string DateFormat, int? MaxCount, int? NowCount, int? CurTerm, string UseClass, int? PurposeType, string Remark, int? status, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, string Period, PageInfo pageInfo) where T : Model.ComputerRoom.RoomRecord, new();
        /// <summary>
        /// Returns List&lt;RoomRecord&gt; rather than a generic T, so callers cannot ask for a
        /// derived type here.
        /// </summary>
        List<Model.ComputerRoom.RoomRecord> RoomRecordListAt(string customerToken, DateTime? timeBegin, DateTime? timeEnd, Guid? roomTypeID, Guid? roomId, int? status, int? deleteSign, PageInfo pageInfo);
        /// <summary>
        /// Looks records up by applicationNewID and roomID, with dateFormat and period as strings.
        /// </summary>
        List<Model.ComputerRoom.RoomRecord> ApplicationListAt(string customerToken, Guid? applicationNewID, Guid? roomID, string dateFormat, int? deleteSign, int? status, string period, PageInfo pageInfo);
    }
}
