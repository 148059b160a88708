/*
 * Describes data access for computer Room records: add, update, delete by RoomID and a paged
 * generic search. It also declares five DataTable statistics queries that share one trailing set
 * of filters, from beginTime through pageInfo, always in the same order. The last two queries put
 * extra leading arguments before that shared set.
 */
using TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom;
using TortaVia.NetTrmp.Common.Model;
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.ComputerRoom
{
    /// <summary>
    /// 数据访问接口:Room
    /// </summary>
    public interface IRoom
    {
        bool Add(string customerToken, Model.ComputerRoom.Room model);
        bool Update(string customerToken, Model.ComputerRoom.Room model);
        bool Delete(string customerToken, Guid RoomID);
        List<T> Search<T>(string customerToken, Guid? RoomID, string RoomName, string CompanyID, string CompanyName, int? RowNum, int? ColumnNum, string ManagerID, string ManagerName, string Address, int? AvailableCount, int? OrderNum, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, Guid? RoomTypeID, string RoomTypeName, PageInfo pageInfo) where T : Model.ComputerRoom.Room, new();
        /// <summary>
        /// statisticsType and classroomTimeType are free strings. roomTypeIds and roomIds each take
        /// a single Guid?. The same list recurs in the next four methods.
        /// </summary>
        DataTable GetRoomCompany(string customerToken, DateTime? beginTime, DateTime? endTime, string statisticsType, string classroomTimeType, Guid? roomTypeIds, Guid? roomIds, string companyId, PageInfo pageInfo);
        DataTable GetClassroom(string customerToken, DateTime? beginTime, DateTime? endTime, string statisticsType, string classroomTimeType, Guid? roomTypeIds, Guid? roomIds, string companyId, PageInfo pageInfo);
        DataTable GetClassroomViewData(string customerToken, DateTime? beginTime, DateTime? endTime, string statisticsType, string classroomTimeType, Guid? roomTypeIds, Guid? roomIds, string companyId, PageInfo pageInfo);
        /// <summary>
        /// Adds a monthTimes string ahead of the shared filter list.
        /// </summary>
        DataTable GetClassroomViewList(string customerToken, string monthTimes, DateTime? beginTime, DateTime? endTime, string statisticsType, string classroomTimeType, Guid? roomTypeIds, Guid? roomIds, string companyId, PageInfo pageInfo);
        /// <summary>
        /// Adds srchText, jumpParameters and jumpParametersType, all strings, ahead of the shared
        /// filters. Their order cannot be checked by the compiler.
        /// </summary>
        DataTable GetAppointmentDetails(string customerToken, string srchText, string jumpParameters, string jumpParametersType, DateTime? beginTime, DateTime? endTime, string statisticsType, string classroomTimeType, Guid? roomTypeIds, Guid? roomIds, string companyId, PageInfo pageInfo);
    }
}
