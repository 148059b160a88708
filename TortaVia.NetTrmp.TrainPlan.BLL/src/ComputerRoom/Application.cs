/*
 * Wraps the IApplication data layer for application records, adding a per-record in-process cache
 * and the audit hooks. Reads go through Search; GetModel takes the first match by ID and
 * GetModelByCache keeps it under "ApplicationModel-" plus the ID. Update, UpdateTran and Delete
 * call DeleteCache before writing, so the next cached read reloads from the data layer. When an
 * audit ends, OnAuditCompleted reloads the record and publishes it to a fanout message queue,
 * routed by its audit state.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using Customer = TortaVia.NetTrmp.Common.BLL.Customer;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.ComputerRoom;
using TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System;
using TortaVia.NetTrmp.TrainPlan.Model.Apprentice;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ComputerRoom
{
	/// <summary>
	/// 应用管理
	/// </summary>
	public class Application : IAuditable
	{
		/// <summary>
		/// dal实例对象
		/// </summary>
		private static readonly IApplication dal = DataAccess.CreatDalInstace<IApplication>();

		#region  Method

		#region   Insert、Update、Delete


		/// <summary>
		/// 添加一条数据
		/// </summary>
		public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Application model)
		{
			// Goes straight to the DAL; unlike Update and Delete, no cache entry is cleared.
			return dal.Add(customerToken, model);
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Application model)
		{
			// Drops the cached copy before the write so a later GetModelByCache reloads the edited
			// row; the entry is gone whether or not the update succeeds.
			DeleteCache(customerToken, model.ApplicationID);
			return dal.Update(customerToken, model);

		}

		/// <summary>
		/// 删除
		/// </summary>
		/// <param name="ApplicationID">ApplicationID</param>
		/// <returns></returns>
		public static bool Delete(string customerToken, Guid ApplicationID)
		{
			// Same order as Update: the cache entry goes first, then the DAL delete runs, whatever
			// its result.
			DeleteCache(customerToken, ApplicationID);
			return dal.Delete(customerToken, ApplicationID);
		}

		#endregion


		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		/// <param name="ApplicationID">ApplicationID</param>
		/// <returns></returns>
		public static TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Application GetModel(string customerToken, Guid ApplicationID)
		{

			// ApplicationID is Search's first filter, so it is passed positionally; the ?.
			// together with FirstOrDefault returns null for a null or an empty list.
			List<TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Application> searchList = Search<TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Application>(customerToken, ApplicationID);
			return searchList?.FirstOrDefault();
		}

		/// <summary>
		/// 清理缓存
		/// </summary>
		/// <param name="ApplicationID">ApplicationID</param>
		public static void DeleteCache(string customerToken, Guid ApplicationID)
		{
			// Built from the ID alone, without customerToken; it must stay identical to the key in
			// GetModelByCache, or removals miss the cached entry.
			string CacheKey = "ApplicationModel-" + ApplicationID;
			NetTrmpEnvironment.InProcessCache.Remove(CacheKey);
		}

		/// <summary>
		/// 得到一个对象实体（优先从缓存获取）
		/// </summary>
		/// <param name="ApplicationID">ApplicationID</param>
		/// <returns></returns>
		public static TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Application GetModelByCache(string customerToken, Guid ApplicationID)
		{
			string CacheKey = "ApplicationModel-" + ApplicationID;
			// On a miss GetOrAddCache runs the lambda, which ignores its key argument and loads
			// through GetModel with the captured token and ID.
			return NetTrmpEnvironment.InProcessCache.GetOrAddCache(CacheKey, key => GetModel(customerToken, ApplicationID));

		}

		#region  Search

		/// <summary>
		/// 查询
		/// </summary>
		/// <param name="ApplicationID">ApplicationID</param>
		/// <param name="ApplicationName">ApplicationName</param>
		/// <param name="ApplicationNewID">ApplicationNewID</param>
		/// <param name="RoomTypeID">RoomTypeID</param>
		/// <param name="RelatedID">RelatedID</param>
		/// <param name="CompanyID">CompanyID</param>
		/// <param name="CompanyName">CompanyName</param>
		/// <param name="PurposeType">PurposeType</param>
		/// <param name="TimeBegin">TimeBegin</param>
		/// <param name="TimeEnd">TimeEnd</param>
		/// <param name="AuditState">AuditState</param>
		/// <param name="CountTerm">CountTerm</param>
		/// <param name="Remark">Remark</param>
		/// <param name="DeleteSign">DeleteSign</param>
		/// <param name="Creator">Creator</param>
		/// <param name="CreateTime">CreateTime</param>
		/// <param name="UpdateUser">UpdateUser</param>
		/// <param name="UpdateTime">UpdateTime</param>
		/// <param name="pageInfo">分页信息</param>
		/// <returns></returns>
		public static List<T> Search<T>(string customerToken, Guid? ApplicationID = null,
									string ApplicationName = null,
									Guid? ApplicationNewID = null,
									Guid? RoomTypeID = null,
									Guid? RelatedID = null,
									string CompanyID = null,
									string CompanyName = null,
									int? PurposeType = null,
									DateTime? TimeBegin = null,
									DateTime? TimeEnd = null,
									int? AuditState = null,
									int? CountTerm = null,
									string Remark = null,
									int? DeleteSign = null,
									string Creator = null,
									DateTime? CreateTime = null,
									string UpdateUser = null,
									DateTime? UpdateTime = null,
									PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Application, new()
		{
			// Forwards every filter in declared order; T may be Application or a subclass with a
			// parameterless constructor.
			return dal.Search<T>(customerToken, ApplicationID, ApplicationName, ApplicationNewID, RoomTypeID, RelatedID, CompanyID, CompanyName, PurposeType, TimeBegin, TimeEnd, AuditState, CountTerm, Remark, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, pageInfo);
		}

		#endregion  Search

		#region   ExtensionMethod

		/// <summary>
		/// 添加
		/// </summary>
		/// <param name="applicationModel"></param>
		/// <param name="roomRecordModel"></param>
		/// <returns></returns>
		public static bool AddTran(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Application applicationModel, TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.RoomRecord roomRecordModel)
		{
			// Sends the application and its room record to the DAL together in one call; no cache
			// entry is cleared.
			return dal.AddTran(customerToken, applicationModel, roomRecordModel);
		}

		/// <summary>
		/// 编辑
		/// </summary>
		/// <param name="applicationModel"></param>
		/// <param name="roomRecordModel"></param>
		/// <returns></returns>
		public static bool UpdateTran(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Application applicationModel, TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.RoomRecord roomRecordModel)
		{
			// As in Update, the cached application is dropped before the write, so GetModelByCache
			// reloads the edited values.
			DeleteCache(customerToken, applicationModel.ApplicationID);
			return dal.UpdateTran(customerToken, applicationModel, roomRecordModel);
		}

		/// <summary>
		/// 按日期获取考场使用申请情况
		/// </summary>
		/// <param name="timeBegin"></param>
		/// <param name="timeEnd"></param>
		/// <returns></returns>
		public static DataTable SearchByDate(string customerToken, DateTime? timeBegin, DateTime? timeEnd)
		{
			// Either date bound may be null and is passed on unchanged; the DAL's DataTable is
			// returned as is.
			return dal.SearchByDate(customerToken, timeBegin, timeEnd);
		}

		/// <summary>
		/// 应用类型数据
		/// </summary>
		/// <returns></returns>
		public static DataTable ApplicationTypeData(string customerToken, string ApplicationName = null, int? DeleteSign = null, string Creator = null, Guid? RoomTypeID = null, PageInfo pageInfo = null)
		{
			// Passes the filters and paging straight through to the DAL.
			return dal.ApplicationTypeData(customerToken, ApplicationName, DeleteSign, Creator, RoomTypeID, pageInfo);
		}


		#endregion  ExtensionMethod

		/// <summary>
		/// IAuditable hook: maps the company ID to a customer token and loads proj_id through
		/// GetModel, bypassing the cache; with no related customer the token passed on is null.
		/// </summary>
		public IAuditBase GetAuditModel(Guid proj_id, string companyId)
		{
			string customerToken = Customer.GetRelatedCustomer(companyId)?.CustomerToken;
			return GetModel(customerToken, proj_id);
		}

		public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
		{
			string customerToken = Customer.GetRelatedCustomer(projCompany)?.CustomerToken;
			// Reloaded from the DAL rather than the cache, so the message is built from the stored
			// row.
			TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Application model = GetModel(customerToken, proj_id);

			// A new publisher is created on each call, set to a fanout exchange and tagged with
			// the model type's MessageTypeId.
			var _publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Application>(new TortaVia.MessageQueue.PublishSetting<TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Application>()
			{
				ExchangeType = TortaVia.MessageQueue.ExchangeTypeEnum.Fanout,
				MessageTypeId = TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Application.MessageTypeId,
			});
			// The route key is the name of the Constants.StepResult member equal to AuditState, or
			// its digits if no member matches; a missing record or a null AuditState throws here.
			var routeKey = $"{((Constants.StepResult)model.AuditState.Value)}";
			_publisher.MessagePublish(model, routeKey);
		}

		#endregion  Method
	}
}
