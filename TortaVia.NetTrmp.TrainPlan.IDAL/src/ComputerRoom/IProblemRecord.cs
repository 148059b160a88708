/*
 * Declares ProblemRecord data access for computer rooms: an existence check, add, update, delete
 * by Guid and a paged search.
 */
using TortaVia.NetTrmp.Common.Model;
using System;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.ComputerRoom
{
    /// <summary>
    /// 数据访问接口:ProblemRecord
    /// </summary>
    public interface IProblemRecord
    {
        bool Exists(string customerToken, Guid ID);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ProblemRecord model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ProblemRecord model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// RoomID comes before ID here. Most filters are IsSearch flag and value pairs, while
        /// RoomID, ID, DeleteSign, Creator and CreateTime are plain. Keep each flag directly before
        /// its value.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? RoomID, Guid? ID, bool IsSearchRoomName, string RoomName, bool IsSearchInfo, string Info, bool IsSearchType, int? Type, int? DeleteSign, string Creator, DateTime? CreateTime, bool IsSearchUpdateUser, string UpdateUser, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchisView, int? isView, bool IsSearchAuditState, int? AuditState, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ProblemRecord, new();
    }
}
