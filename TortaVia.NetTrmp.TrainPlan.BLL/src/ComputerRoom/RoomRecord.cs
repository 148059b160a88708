/*
 * Business-layer wrapper for room booking records that forwards every call to a data-access object
 * and caches single records in process, keyed by ID. GetModelByCache fills the cache from GetModel
 * on a miss, while Update and Delete evict that entry before writing, so the next cached read
 * reloads the row. Search and the two list methods pass their filters straight through.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.ComputerRoom;
using TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom;
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.Cache;


namespace TortaVia.NetTrmp.TrainPlan.BLL.ComputerRoom
{
    /// <summary>
    /// 教室预约申请业务功能类
    /// </summary>
    public static class RoomRecord
    {
        /// <summary>
        /// Created once by the DAL factory when the class is first used, then shared by all calls.
        /// </summary>
        private static readonly IRoomRecord dal = DataAccess.CreatDalInstace<IRoomRecord>();

        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <returns></returns>
        public static bool Add(string customerToken, Model.ComputerRoom.RoomRecord model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <returns></returns>
        public static bool Update(string customerToken, Model.ComputerRoom.RoomRecord model)
        {
            // Evicted before the write; if the write fails, the next cached read simply reloads
            // the stored row.
            DeleteCache(customerToken, model.RoomRecordID);
            return dal.Update(customerToken, model);
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <returns></returns>
        public static bool Delete(string customerToken, Guid RoomRecordID)
        {
            DeleteCache(customerToken, RoomRecordID);
            return dal.Delete(customerToken, RoomRecordID);
        }

        /// <summary>
        /// 获得数据实体
        /// </summary>
        /// <returns></returns>
        public static Model.ComputerRoom.RoomRecord GetModel(string customerToken, Guid RoomRecordID)
        {
            List<Model.ComputerRoom.RoomRecord> list = Search<Model.ComputerRoom.RoomRecord>(customerToken, RoomRecordID: RoomRecordID);
            // The null-conditional and FirstOrDefault make this return null when the search gives
            // no list or no rows.
            return list?.FirstOrDefault();
        }



        /// <summary>
        /// 删除数据实体的缓存
        /// </summary>
        public static void DeleteCache(string customerToken, Guid RoomRecordID)
        {
            // The key depends only on the ID, not on customerToken, and must stay identical to the
            // key built in GetModelByCache.
            string modelKey = "RoomRecordModel-" + RoomRecordID.ToString();
            NetTrmpEnvironment.InProcessCache.Remove(modelKey);
        }

        public static Model.ComputerRoom.RoomRecord GetModelByCache(string customerToken, Guid RoomRecordID)
        {
            string modelKey = "RoomRecordModel-" + RoomRecordID.ToString();
            // On a miss the factory runs GetModel, which searches by this ID alone.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(modelKey, key => GetModel(customerToken, RoomRecordID));
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        /// <returns></returns>
        public static List<T> Search<T>(string customerToken,
        Guid? RoomRecordID = null, Guid? ApplicationID = null, Guid? RoomID = null, DateTime? StartTime = null, DateTime? StopTime = null, string DateFormat = null, int? MaxCount = null, int? NowCount = null, int? CurTerm = null, string UseClass = null, int? PurposeType = null, string Remark = null, int? status = null, int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, string Period = null, PageInfo pageInfo = null) where T : Model.ComputerRoom.RoomRecord, new()
        {

            // Every filter is forwarded unchanged; a null argument reaches the data layer as null.
            return dal.Search<T>(customerToken,
RoomRecordID, ApplicationID, RoomID, StartTime, StopTime, DateFormat, MaxCount, NowCount, CurTerm, UseClass, PurposeType, Remark, status, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, Period, pageInfo);
        }




        public static List<Model.ComputerRoom.RoomRecord> RoomRecordListAt(string customerToken, DateTime? timeBegin = null, DateTime? timeEnd = null, Guid? roomTypeID = null, Guid? roomId = null, int? status = null, int? deleteSign = null, PageInfo pageInfo = null)
        {
            // Pure pass-through; any date-range or status filtering is done by the data layer.
            return dal.RoomRecordListAt(customerToken, timeBegin, timeEnd, roomTypeID, roomId, status, deleteSign, pageInfo);
        }
        public static List<Model.ComputerRoom.RoomRecord> ApplicationListAt(string customerToken, Guid? applicationNewID = null, Guid? roomID = null, string dateFormat = null, int? deleteSign = null, int? status = null, string period = null, PageInfo pageInfo = null)
        {
            return dal.ApplicationListAt(customerToken, applicationNewID, roomID, dateFormat, deleteSign, status, period, pageInfo);
        }


    }

}
