/*
 * Business-layer wrapper for seats that forwards every call to a data-access object and caches
 * single seats in process under "SeatModel-" plus the ID. GetModelByCache loads through GetModel
 * on a miss, and Update and Delete evict the entry before writing.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom;
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.Cache;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.ComputerRoom;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ComputerRoom
{
    /// <summary>
    /// 座位业务功能类
    /// </summary>
    public static class Seat
    {
        /// <summary>
        /// Created once by the DAL factory when the class is first used, then shared by all calls.
        /// </summary>
        private static readonly ISeat dal = DataAccess.CreatDalInstace<ISeat>();

        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <returns></returns>
        public static bool Add(string customerToken, Model.ComputerRoom.Seat model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <returns></returns>
        public static bool Update(string customerToken, Model.ComputerRoom.Seat model)
        {
            // Evicted before the write; if the write fails, the next cached read just reloads the
            // stored seat.
            DeleteCache(customerToken, model.SeatID);
            return dal.Update(customerToken, model);
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <returns></returns>
        public static bool Delete(string customerToken, Guid SeatID)
        {
            DeleteCache(customerToken, SeatID);
            return dal.Delete(customerToken, SeatID);
        }

        /// <summary>
        /// 获得数据实体
        /// </summary>
        /// <returns></returns>
        public static Model.ComputerRoom.Seat GetModel(string customerToken, Guid SeatID)
        {
            List<Model.ComputerRoom.Seat> list = Search<Model.ComputerRoom.Seat>(customerToken, SeatID: SeatID);
            // Returns null when the search gives no list or no matching seat.
            return list?.FirstOrDefault();
        }

        /// <summary>
        /// 删除数据实体的缓存
        /// </summary>
        public static void DeleteCache(string customerToken, Guid SeatID)
        {
            // The key ignores customerToken and must match the one built in GetModelByCache.
            string modelKey = "SeatModel-" + SeatID.ToString();
            NetTrmpEnvironment.InProcessCache.Remove(modelKey);
        }

        public static Model.ComputerRoom.Seat GetModelByCache(string customerToken, Guid SeatID)
        {
            string modelKey = "SeatModel-" + SeatID.ToString();
            // On a miss the factory runs GetModel, which searches by this ID alone.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(modelKey, key => GetModel(customerToken, SeatID));
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        /// <returns></returns>
        public static List<T> Search<T>(string customerToken,
        Guid? SeatID = null, Guid? RoomID = null, string SeatName = null, int? SearColumnNum = null, int? SeatRowNum = null, int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, PageInfo pageInfo = null) where T : Model.ComputerRoom.Seat, new()
        {

            // Filters, including SearColumnNum, are forwarded unchanged and in this order.
            return dal.Search<T>(customerToken,
SeatID, RoomID, SeatName, SearColumnNum, SeatRowNum, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, pageInfo);
        }


    }

}
