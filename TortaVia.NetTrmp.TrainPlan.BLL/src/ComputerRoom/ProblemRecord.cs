using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.ComputerRoom;
using System;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ComputerRoom
{
	/// <summary>
	/// 问题记录
	/// </summary>
	public static class ProblemRecord
	{

		/// <summary>
		/// dal实例对象
		/// </summary>
		private static readonly IProblemRecord dal = DataAccess.CreatDalInstace<IProblemRecord>();

		#region  Method

		/// <summary>
		/// 是否存在
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public static bool Exists(string customerToken, Guid ID)
		{
			// Checks by ID only. The cache is not consulted.
			return dal.Exists(customerToken, ID);
		}

		#region  Insert、Update、Delete


		/// <summary>
		/// 添加一条数据
		/// </summary>
		public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ProblemRecord model)
		{
			return dal.Add(customerToken, model);
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ProblemRecord model)
		{
			bool result = dal.Update(customerToken, model);
			NetTrmpEnvironment.InProcessCache.Remove("ProblemRecordModel-" + customerToken + "-" + model.ID);
			return result;
		}

		/// <summary>
		/// 删除
		/// </summary>
		/// <param name="ID">ID</param>
		/// <returns></returns>
		public static bool Delete(string customerToken, Guid ID)
		{
			bool result = dal.Delete(customerToken, ID);
			NetTrmpEnvironment.InProcessCache.Remove("ProblemRecordModel-" + customerToken + "-" + ID);
			return result;
		}

		#endregion


		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		/// <param name="ID">ID</param>
		/// <returns></returns>
		public static TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ProblemRecord GetModel(string customerToken, Guid ID)
		{

			// ID is named because RoomID comes first in Search. Passing it by position would
			// filter by room instead.
			TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ProblemRecord[] list = Search<TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ProblemRecord>(customerToken, ID: ID);
			// The data layer returns an array here, unlike the lists in the other classes.
			if (list.Length > 0)
				return list[0];
			else
				return null;
		}

		/// <summary>
		/// 得到一个对象实体（优先从缓存获取）
		/// </summary>
		/// <param name="ID">ID</param>
		/// <returns></returns>
		public static TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ProblemRecord GetModelByCache(string customerToken, Guid ID)
		{
			// The key holds both the customer token and the ID.
			string CacheKey = "ProblemRecordModel-" + customerToken + "-" + ID;
			return NetTrmpEnvironment.InProcessCache.GetOrAddCache(CacheKey, key => GetModel(customerToken, ID));

		}

		#region  ExtensionMethod

		/// <summary>
		/// 查询-带搜索方式
		/// </summary>
		/// <param name="RoomID">RoomID</param>
		/// <param name="ID">ID</param>
		/// <param name="IsSearchRoomName">是否搜索该字段</param>
		/// <param name="RoomName">RoomName</param>
		/// <param name="IsSearchInfo">是否搜索该字段</param>
		/// <param name="Info">Info</param>
		/// <param name="IsSearchType">是否搜索该字段</param>
		/// <param name="Type">Type</param>
		/// <param name="DeleteSign">DeleteSign</param>
		/// <param name="Creator">Creator</param>
		/// <param name="CreateTime">CreateTime</param>
		/// <param name="IsSearchUpdateUser">是否搜索该字段</param>
		/// <param name="UpdateUser">UpdateUser</param>
		/// <param name="IsSearchUpdateTime">是否搜索该字段</param>
		/// <param name="UpdateTime">UpdateTime</param>
		/// <param name="IsSearchisView">是否搜索该字段</param>
		/// <param name="isView">isView</param>
		/// <param name="IsSearchAuditState">是否搜索该字段</param>
		/// <param name="AuditState">AuditState</param>
		/// <param name="pageInfo">分页信息</param>
		/// <returns></returns>
		public static T[] Search<T>(string customerToken, Guid? RoomID = null,
									Guid? ID = null,
								bool IsSearchRoomName = false,
									string RoomName = null,
								bool IsSearchInfo = false,
									string Info = null,
								bool IsSearchType = false,
									int? Type = null,
									int? DeleteSign = null,
									string Creator = null,
									DateTime? CreateTime = null,
								bool IsSearchUpdateUser = false,
									string UpdateUser = null,
								bool IsSearchUpdateTime = false,
									DateTime? UpdateTime = null,
								bool IsSearchisView = false,
									int? isView = null,
								bool IsSearchAuditState = false,
									int? AuditState = null,
									PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ProblemRecord, new()
		{
			// Each IsSearch flag is paired with the value after it. The flags and values must keep
			// this alternating order to match the data layer signature.
			return dal.Search<T>(customerToken, RoomID, ID, IsSearchRoomName, RoomName, IsSearchInfo, Info, IsSearchType, Type, DeleteSign, Creator, CreateTime, IsSearchUpdateUser, UpdateUser, IsSearchUpdateTime, UpdateTime, IsSearchisView, isView, IsSearchAuditState, AuditState, pageInfo);
		}

		#endregion  ExtensionMethod

		#endregion  Method
	}
}
