using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.ComputerRoom;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ComputerRoom
{
	/// <summary>
	/// 考场管理
	/// </summary>
	public static class Room
	{

		/// <summary>
		/// dal实例对象
		/// </summary>
		private static readonly IRoom dal = DataAccess.CreatDalInstace<IRoom>();

		#region  Method

		#region  Insert、Update、Delete


		/// <summary>
		/// 添加一条数据
		/// </summary>
		public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Room model)
		{
			// No cache work is needed, since a new room has no cached entry.
			return dal.Add(customerToken, model);
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Room model)
		{
			// The cache is cleared before the write, so a failed update still forces a reload on
			// the next read.
			DeleteCache(customerToken, model.RoomID);
			return dal.Update(customerToken, model);

		}

		/// <summary>
		/// 删除
		/// </summary>
		/// <param name="RoomID">RoomID</param>
		/// <returns></returns>
		public static bool Delete(string customerToken, Guid RoomID)
		{
			// The cache is cleared before the delete so a stale room cannot be served afterwards.
			DeleteCache(customerToken, RoomID);
			return dal.Delete(customerToken, RoomID);
		}

		#endregion


		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		/// <param name="RoomID">RoomID</param>
		/// <returns>TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Room</returns>
		public static TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Room GetModel(string customerToken, Guid RoomID)
		{

			// RoomID is the first Search filter, so passing it by position is correct here.
			List<TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Room> searchList = Search<TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Room>(customerToken, RoomID);
			// Returns null when no row matches.
			return searchList?.FirstOrDefault();
		}

		/// <summary>
		/// 清理缓存
		/// </summary>
		/// <param name="RoomID">RoomID</param>
		public static void DeleteCache(string customerToken, Guid RoomID)
		{
			// This key must match the one in GetModelByCache.
			string CacheKey = "RoomModel-" + customerToken + "-" + RoomID;
			NetTrmpEnvironment.InProcessCache.Remove(CacheKey);
		}

		/// <summary>
		/// 得到一个对象实体（优先从缓存获取）
		/// </summary>
		/// <param name="RoomID">RoomID</param>
		/// <returns></returns>
		public static TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Room GetModelByCache(string customerToken, Guid RoomID)
		{
			// The key holds the customer token and RoomID, so each customer has its own entry.
			string CacheKey = "RoomModel-" + customerToken + "-" + RoomID;
			// Update and Delete clear this same key, which keeps cached rooms in step with writes
			// made through this class.
			return NetTrmpEnvironment.InProcessCache.GetOrAddCache(CacheKey, key => GetModel(customerToken, RoomID));

		}

		#region  Search

		/// <summary>
		/// 查询
		/// </summary>
		/// <param name="RoomID">RoomID</param>
		/// <param name="RoomName">RoomName</param>
		/// <param name="CompanyID">CompanyID</param>
		/// <param name="CompanyName">CompanyName</param>
		/// <param name="RowNum">RowNum</param>
		/// <param name="ColumnNum">ColumnNum</param>
		/// <param name="ManagerID">ManagerID</param>
		/// <param name="ManagerName">ManagerName</param>
		/// <param name="Address">Address</param>
		/// <param name="AvailableCount">AvailableCount</param>
		/// <param name="OrderNum">OrderNum</param>
		/// <param name="Remark">Remark</param>
		/// <param name="DeleteSign">DeleteSign</param>
		/// <param name="Creator">Creator</param>
		/// <param name="CreateTime">CreateTime</param>
		/// <param name="UpdateUser">UpdateUser</param>
		/// <param name="UpdateTime">UpdateTime</param>
		/// <param name="RoomTypeID">RoomTypeID</param>
		/// <param name="RoomTypeName">RoomTypeName</param>
		/// <param name="pageInfo">分页信息</param>
		/// <returns></returns>
		public static List<T> Search<T>(string customerToken, Guid? RoomID = null,
									string RoomName = null,
									string CompanyID = null,
									string CompanyName = null,
									int? RowNum = null,
									int? ColumnNum = null,
									string ManagerID = null,
									string ManagerName = null,
									string Address = null,
									int? AvailableCount = null,
									int? OrderNum = null,
									string Remark = null,
									int? DeleteSign = null,
									string Creator = null,
									DateTime? CreateTime = null,
									string UpdateUser = null,
									DateTime? UpdateTime = null,
									Guid? RoomTypeID = null,
									string RoomTypeName = null,
									PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Room, new()
		{
			// Arguments are forwarded in declaration order. The data layer signature must keep
			// this same order.
			return dal.Search<T>(customerToken, RoomID, RoomName, CompanyID, CompanyName, RowNum, ColumnNum, ManagerID, ManagerName, Address, AvailableCount, OrderNum, Remark, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, RoomTypeID, RoomTypeName, pageInfo);
		}

		#endregion

		#region   ExtensionMethod

		/// <summary>
		/// 查询考场单位数据
		/// </summary>
		/// <param name="beginTime">开始日期</param>
		/// <param name="endTime">结束日期</param>
		/// <param name="statisticsType">统计类型:survey整体情况统计;detail明细统计</param>
		/// <param name="classroomTimeType">考场数据查询类型：validity有效数;usage实际预约数;assessment考核数</param>
		/// <param name="roomTypeIds">考场类型Id数组</param>
		/// <param name="roomIds">考场Id数组</param>
		/// <param name="companyId">考场单位id数组</param>
		/// <param name="pageInfo">分页信息</param>
		/// <returns></returns>
		public static DataTable GetRoomCompany(string customerToken, DateTime? beginTime=null, DateTime? endTime = null,string statisticsType=null, string classroomTimeType = null, Guid? roomTypeIds=null, Guid? roomIds=null, string companyId=null, PageInfo pageInfo = null)
		{
			// statisticsType selects survey or detail and classroomTimeType selects validity,
			// usage or assessment. Both are interpreted by the data layer.
			return dal.GetRoomCompany(customerToken, beginTime, endTime, statisticsType, classroomTimeType, roomTypeIds, roomIds, companyId, pageInfo);
		}

		/// <summary>
		/// 查询考场数据
		/// </summary>
		/// <param name="beginTime">开始日期</param>
		/// <param name="endTime">结束日期</param>
		/// <param name="statisticsType">统计类型:survey整体情况统计;detail明细统计</param>
		/// <param name="classroomTimeType">考场数据查询类型：validity有效数;usage实际预约数;assessment考核数</param>
		/// <param name="roomTypeIds">考场类型Id数组</param>
		/// <param name="roomIds">考场Id数组</param>
		/// <param name="companyId">考场单位id数组</param>
		/// <param name="pageInfo">分页信息</param>
		/// <returns></returns>
		public static DataTable GetClassroom(string customerToken, DateTime? beginTime = null, DateTime? endTime = null, string statisticsType = null, string classroomTimeType = null, Guid? roomTypeIds = null, Guid? roomIds = null, string companyId = null, PageInfo pageInfo = null)
		{
			// Same filters as GetRoomCompany, but grouped by room rather than by company.
			return dal.GetClassroom(customerToken, beginTime, endTime, statisticsType, classroomTimeType, roomTypeIds, roomIds, companyId, pageInfo);
		}

		/// <summary>
		/// 查询考场合格率数据
		/// </summary>
		/// <param name="beginTime">开始日期</param>
		/// <param name="endTime">结束日期</param>
		/// <param name="statisticsType">统计类型:survey整体情况统计;detail明细统计</param>
		/// <param name="classroomTimeType">考场数据查询类型：validity有效数;usage实际预约数;assessment考核数</param>
		/// <param name="roomTypeIds">考场类型Id数组</param>
		/// <param name="roomIds">考场Id数组</param>
		/// <param name="companyId">考场单位id数组</param>
		/// <param name="pageInfo">分页信息</param>
		/// <returns></returns>
		public static DataTable GetClassroomViewData(string customerToken, DateTime? beginTime = null, DateTime? endTime = null, string statisticsType = null, string classroomTimeType = null, Guid? roomTypeIds = null, Guid? roomIds = null, string companyId = null, PageInfo pageInfo = null)
		{
			// Returns pass-rate data under the same filter set. Null filters are passed through as
			// given.
			return dal.GetClassroomViewData(customerToken, beginTime, endTime, statisticsType, classroomTimeType, roomTypeIds, roomIds, companyId, pageInfo);
		}

		/// <summary>
		/// 查询考场视频图表数据
		/// </summary>
		/// <param name="monthTimes">月数,数组：[2024-02,2024-03,2024-04,2024-05,2024-06,2024-07,2024-08,2024-09,2024-10,2024-11,2024-12]</param>
		/// <param name="beginTime">开始日期</param>
		/// <param name="endTime">结束日期</param>
		/// <param name="roomIds">考场Id数组</param>
		/// <param name="companyId">考场单位id数组</param>
		/// <param name="pageInfo">分页信息</param>
		/// <returns></returns>
		public static DataTable GetClassroomViewList(string customerToken, string monthTimes= null, DateTime? beginTime = null, DateTime? endTime = null, string statisticsType = null, string classroomTimeType = null, Guid? roomTypeIds = null, Guid? roomIds = null, string companyId = null, PageInfo pageInfo = null)
		{
			// monthTimes is a list of year-month values such as "2024-02", passed on as a single
			// string.
			return dal.GetClassroomViewList(customerToken, monthTimes, beginTime, endTime, statisticsType, classroomTimeType, roomTypeIds, roomIds, companyId, pageInfo);
		}

		/// <summary>
		/// 考场详细情况（预约明细）
		/// </summary>
		/// <param name="srchText">搜索内容</param>
		/// <param name="jumpParameters">跳转参数:applicationId或applicationNewId</param>
		/// <param name="jumpParametersType">跳转参数类型：appointment预约id(申请)；applyfor申请id(申请记录)</param>
		/// <param name="beginTime">开始日期</param>
		/// <param name="endTime">结束日期</param>
		/// <param name="statisticsType">统计类型:survey整体情况统计;detail明细统计</param>
		/// <param name="classroomTimeType">考场数据查询类型：validity有效数;usage实际预约数;assessment考核数</param>
		/// <param name="roomTypeIds">考场类型Id数组</param>
		/// <param name="roomIds">考场Id数组</param>
		/// <param name="companyId">考场单位id数组</param>
		/// <param name="pageInfo">分页信息</param>
		/// <returns></returns>
		public static DataTable GetAppointmentDetails(string customerToken, string srchText = null, string jumpParameters = null, string jumpParametersType = null, DateTime? beginTime = null, DateTime? endTime = null, string statisticsType = null, string classroomTimeType = null, Guid? roomTypeIds = null, Guid? roomIds = null, string companyId = null, PageInfo pageInfo = null)
		{
			// jumpParametersType tells the data layer whether jumpParameters holds an application
			// ID (appointment) or an application record ID (applyfor).
			return dal.GetAppointmentDetails(customerToken, srchText, jumpParameters, jumpParametersType, beginTime, endTime, statisticsType, classroomTimeType, roomTypeIds, roomIds, companyId, pageInfo);
		}

		#endregion
		#endregion  Method
	}
}
