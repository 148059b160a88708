/*
 * Business-layer wrapper for room types that forwards reads and writes to a data-access object and
 * caches single types in process under "RoomTypeModel-" plus the ID. GetModelByCache reads that
 * entry and, on a miss, loads through GetModel and stores the result. Update and Delete remove the
 * entry after the data-layer call, so the next cached read reloads.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.ComputerRoom;
using TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom;
using System;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ComputerRoom
{
    /// <summary>
    /// 教室类型业务功能类
    /// </summary>
    public static class RoomType
    {
        /// <summary>
        /// Created once by the DAL factory when the class is first used, then shared by all calls.
        /// </summary>
        private static readonly IRoomType dal = DataAccess.CreatDalInstace<IRoomType>();

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        /// <returns></returns>
        public static bool Exists(string customerToken, Guid RoomTypeID)
        {
            return dal.Exists(customerToken, RoomTypeID);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <returns></returns>
        public static bool Add(string customerToken, Model.ComputerRoom.RoomType model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <returns></returns>
        public static bool Update(string customerToken, Model.ComputerRoom.RoomType model)
        {
            // Like RoomRecord and Seat, Update and Delete here evict "RoomTypeModel-" entries.
            bool result = dal.Update(customerToken, model);
            // Removed after the write whatever its result, so even a failed update drops the
            // cached copy.
            NetTrmpEnvironment.InProcessCache.Remove("RoomTypeModel-" + model.RoomTypeID.ToString());
            return result;
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <returns></returns>
        public static bool Delete(string customerToken, Guid RoomTypeID)
        {
            bool result = dal.Delete(customerToken, RoomTypeID);
            NetTrmpEnvironment.InProcessCache.Remove("RoomTypeModel-" + RoomTypeID.ToString());
            return result;
        }

        /// <summary>
        /// 获得数据实体
        /// </summary>
        /// <returns></returns>
        public static Model.ComputerRoom.RoomType GetModel(string customerToken, Guid RoomTypeID)
        {
            List<Model.ComputerRoom.RoomType> list = Search<Model.ComputerRoom.RoomType>(customerToken, RoomTypeID: RoomTypeID);
            // Indexes the list directly, so it relies on Search returning a list rather than null;
            // an empty list gives null.
            if (list.Count > 0)
                return list[0];
            return null;
        }

        /// <summary>
        /// 获得数据实体
        /// </summary>
        /// <returns></returns>
        public static Model.ComputerRoom.RoomType GetModelByCache(string customerToken, Guid RoomTypeID)
        {
            string modelKey = "RoomTypeModel-" + RoomTypeID.ToString();
            // The as-cast yields null both when the key is absent and when the entry is not a
            // RoomType.
            Model.ComputerRoom.RoomType roomTypeModel = NetTrmpEnvironment.InProcessCache.Get(modelKey) as Model.ComputerRoom.RoomType;
            if (roomTypeModel == null)
            {
                roomTypeModel = GetModel(customerToken, RoomTypeID);
                // A missing type is not cached, so lookups for an unknown ID reach the data layer
                // every time.
                if (roomTypeModel != null)
                    ICacheExtend.Insert(NetTrmpEnvironment.InProcessCache, modelKey, roomTypeModel);
            }
            return roomTypeModel;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        /// <returns></returns>
        public static List<T> Search<T>(string customerToken,
        Guid? RoomTypeID = null, string RoomTypeName = null, int? IsEnable = null, int? OrderNum = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, int? DeleteSign = null, PageInfo pageInfo = null) where T : Model.ComputerRoom.RoomType, new()
        {

            // Every filter is forwarded unchanged; a null argument reaches the data layer as null.
            return dal.Search<T>(customerToken,
RoomTypeID, RoomTypeName, IsEnable, OrderNum, Creator, CreateTime, UpdateUser, UpdateTime, DeleteSign, pageInfo);
        }


    }

}
