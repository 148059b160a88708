/*
 * Declares data access for computer room Application records. Beside plain add, update, delete and
 * a paged generic search, it has paired writes that take an Application together with a
 * RoomRecord. It also has two DataTable queries, one by date range and one grouped by application
 * type. Every method takes customerToken first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using System.Data;
using TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.ComputerRoom
{
    /// <summary>
    /// 数据访问接口:Application
    /// </summary>
    public interface IApplication
    {
        bool Add(string customerToken, Model.ComputerRoom.Application model);
        bool Update(string customerToken, Model.ComputerRoom.Application model);
        bool Delete(string customerToken, Guid ApplicationID);
        List<T> Search<T>(string customerToken, Guid? ApplicationID, string ApplicationName, Guid? ApplicationNewID, Guid? RoomTypeID, Guid? RelatedID, string CompanyID, string CompanyName, int? PurposeType, DateTime? TimeBegin, DateTime? TimeEnd, int? AuditState, int? CountTerm, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : Model.ComputerRoom.Application, new();
        /// <summary>
        /// AddTran and UpdateTran take both models in one call and return a single bool. Callers
        /// therefore get one outcome covering the Application and its RoomRecord.
        /// </summary>
        bool AddTran(string customerToken, Model.ComputerRoom.Application applicationModel, Model.ComputerRoom.RoomRecord roomRecordModel);
        bool UpdateTran(string customerToken, Model.ComputerRoom.Application applicationModel, Model.ComputerRoom.RoomRecord roomRecordModel);
        /// <summary>
        /// Both date bounds are nullable. The returned DataTable's columns are not fixed by this
        /// signature.
        /// </summary>
        DataTable SearchByDate(string customerToken, DateTime? timeBegin, DateTime? timeEnd);
        /// <summary>
        /// Filters by name, delete sign, creator and room type, paged like Search.
        /// </summary>
        DataTable ApplicationTypeData(string customerToken, string ApplicationName, int? DeleteSign, string Creator, Guid? RoomTypeID, PageInfo pageInfo);
    }
}
