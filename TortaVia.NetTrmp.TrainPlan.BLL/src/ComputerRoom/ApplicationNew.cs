/*
 * Wraps the IApplicationNew data layer for application records and parses the customer's
 * configured classroom appointment periods. Reads go through Search; GetModel takes the first
 * match and GetModelByCache keeps it in the in-process cache under "ApplicationNewModel-" plus the
 * ID, which Update and Delete remove after their DAL calls. When an audit ends, OnAuditCompleted
 * sets AuditState 6 on each non-deleted Application linked to the record through
 * Application.Update, then publishes the record to a fanout queue routed by its audit state.
 */
using TortaVia.Cache;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using Customer = TortaVia.NetTrmp.Common.BLL.Customer;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.ComputerRoom;
using TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ComputerRoom
{
	/// <summary>
	/// 应用记录
	/// </summary>
	public class ApplicationNew : IAuditable
	{

		/// <summary>
		/// Builds one ApplicationTimeData per entry of the "AppointmentPeriodData" array in the
		/// customer's ClassroomAppointmentPeriod JSON setting; each entry needs id, name,
		/// timeNumber and time, since their values are read with ToString and no null check.
		/// </summary>
		public static List<ApplicationTimeData> ClassroomAppointmentPeriod(string customerToken)
		{
			List<ApplicationTimeData> applicationTimeDataList=new List<ApplicationTimeData>();
			var AppointmentPeriodData = NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.ClassroomAppointmentPeriod;
			// The setting must parse to a JSON object or the cast throws; if the
			// "AppointmentPeriodData" key is missing the array is null and the foreach throws.
			JObject pageData = (JObject)JsonConvert.DeserializeObject(AppointmentPeriodData);
			JArray AppointmentPeriodList = (JArray)pageData["AppointmentPeriodData"];
			foreach (var item in AppointmentPeriodList)
			{
				ApplicationTimeData applicationTimeData = new ApplicationTimeData();
				applicationTimeData.id = item["id"].ToString();
				applicationTimeData.name = item["name"].ToString();
				applicationTimeData.timeNumber = item["timeNumber"].ToString();
				// time holds "begin,end": for "08:00:00,12:00:00" beginTime becomes "08:00:00" and
				// endTime "12:00:00"; any parts after the second are ignored.
				string timeData = item["time"].ToString();
				if (timeData.Length > 0)
				{
					var arrayTime = timeData.Split(',');
					// A non-empty value without a comma, such as "08:00:00", matches neither
					// branch, so beginTime and endTime stay unset for that period.
					if (arrayTime.Length > 1)
					{
						applicationTimeData.beginTime = arrayTime[0];
						applicationTimeData.endTime = arrayTime[1];
					}
				}
				else 
				{
					// Only an empty time string gets this default window.
					applicationTimeData.beginTime = "08:00:00";
					applicationTimeData.endTime = "21:30:00";
				}
				applicationTimeDataList.Add(applicationTimeData);
			}
			return applicationTimeDataList;
		}

		/// <summary>
		/// dal实例对象
		/// </summary>
		private static readonly IApplicationNew dal = DataAccess.CreatDalInstace<IApplicationNew>();

		#region  Method

		/// <summary>
		/// 是否存在
		/// </summary>
		/// <param name="ApplicationNewID"></param>
		/// <param name="ApplicationID"></param>
		/// <returns></returns>
		public static bool Exists(string customerToken, Guid ApplicationNewID, Guid? ApplicationID = null)
		{
			// Passes both IDs to the DAL; ApplicationID may be null.
			return dal.Exists(customerToken, ApplicationNewID, ApplicationID);
		}

		#region  Insert、Update、Delete


		/// <summary>
		/// 添加一条数据
		/// </summary>
		public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ApplicationNew model)
		{
			// Inserts through the DAL without touching the cache.
			return dal.Add(customerToken, model);
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ApplicationNew model)
		{
			// Unlike Application.Update, the write comes first and the cache entry is removed
			// afterwards, whatever the DAL returned; the key must match the one in
			// GetModelByCache.
			bool result = dal.Update(customerToken, model);
			NetTrmpEnvironment.InProcessCache.Remove("ApplicationNewModel-" + model.ApplicationNewID);
			return result;
		}

		/// <summary>
		/// 删除
		/// </summary>
		/// <param name="ApplicationNewID">ApplicationNewID</param>
		/// <param name="ApplicationID">ApplicationID</param>
		/// <returns></returns>
		public static bool Delete(string customerToken, Guid ApplicationNewID, Guid? ApplicationID = null)
		{
			// ApplicationID is optional. Like Application.Delete, the cache entry is cleared
			// here.
			bool result = dal.Delete(customerToken, ApplicationNewID, ApplicationID);
			// Removed after the DAL call whether or not it reported success.
			NetTrmpEnvironment.InProcessCache.Remove("ApplicationNewModel-" + ApplicationNewID);
			return result;
		}

		#endregion

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		/// <param name="ApplicationNewID">ApplicationNewID</param>
		/// <param name="ApplicationID">ApplicationID</param>
		/// <returns></returns>
		public static TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ApplicationNew GetModel(string customerToken, Guid ApplicationNewID, Guid? ApplicationID = null)
		{
			// ApplicationNewID fills Search's first positional filter and ApplicationID is named
			// because it is third in that list; the result list is used without a null check, and
			// with several matches the first is returned.
			List<TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ApplicationNew> LIST = Search<TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ApplicationNew>(customerToken, ApplicationNewID, ApplicationID: ApplicationID);
			if (LIST.Count > 0)
				return LIST[0];
			else
				return null;
		}

		/// <summary>
		/// 得到一个对象实体（优先从缓存获取）
		/// </summary>
		/// <param name="ApplicationNewID">ApplicationNewID</param>
		/// <param name="ApplicationID">ApplicationID</param>
		/// <returns></returns>
		public static TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ApplicationNew GetModelByCache(string customerToken, Guid ApplicationNewID, Guid? ApplicationID = null)
		{
			// The key holds only ApplicationNewID, so the ApplicationID filter does not take part
			// in the cache lookup. Update and Delete clear this key.
			string CacheKey = "ApplicationNewModel-" + ApplicationNewID;
			// The as-cast turns a miss, or an entry of another type under this key, into null.
			TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ApplicationNew PersonalFileModel = NetTrmpEnvironment.InProcessCache.Get(CacheKey) as TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ApplicationNew;
			if (PersonalFileModel == null)
			{
				PersonalFileModel = GetModel(customerToken, ApplicationNewID, ApplicationID);
				// Only found records are inserted, so an ID with no record goes to the DAL again
				// on every call.
				if (PersonalFileModel != null)
					NetTrmpEnvironment.InProcessCache.Insert(CacheKey, PersonalFileModel);
			}
			return PersonalFileModel;
		}

		#region  ExtensionMethod

		/// <summary>
		/// 查询
		/// </summary>
		/// <param name="ApplicationNewID">ApplicationNewID</param>
		/// <param name="ApplicationNewName">ApplicationNewName</param>
		/// <param name="ApplicationID">ApplicationID</param>
		/// <param name="ApplicanttId">ApplicanttId</param>
		/// <param name="ApplicanttName">ApplicanttName</param>
		/// <param name="Company">Company</param>
		/// <param name="CompanyName">CompanyName</param>
		/// <param name="Phone">Phone</param>
		/// <param name="Remark">Remark</param>
		/// <param name="Creator">Creator</param>
		/// <param name="CreateTime">CreateTime</param>
		/// <param name="UpdateUser">UpdateUser</param>
		/// <param name="UpdateTime">UpdateTime</param>
        /// <param name="AuditState">AuditState</param>
		/// <param name="DeleteSign">DeleteSign</param>
		/// <param name="ViewFormId">ViewFormId</param>
		/// <param name="EditFormId">EditFormId</param>
		/// <param name="ExtendData">ExtendData</param>
		/// <param name="pageInfo">分页信息</param>
		/// <returns></returns>
		public static List<T> Search<T>(string customerToken, Guid? ApplicationNewID = null,
									string ApplicationNewName = null,
									Guid? ApplicationID = null,
									string ApplicanttId = null,
									string ApplicanttName = null,
									string Company = null,
									string CompanyName = null,
									string Phone = null,
									string Remark = null,
									string Creator = null,
									DateTime? CreateTime = null,
									string UpdateUser = null,
									DateTime? UpdateTime = null,
									int? AuditState = null,
									int? DeleteSign = null,
									Guid? ViewFormId = null,
									Guid? EditFormId = null,
									string ExtendData = null,
									PageInfo pageInfo = null)
		where T : TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ApplicationNew, new()
		{
			return dal.Search<T>(customerToken, ApplicationNewID, ApplicationNewName, ApplicationID, ApplicanttId, ApplicanttName, Company, CompanyName, Phone, Remark, Creator, CreateTime, UpdateUser, UpdateTime, AuditState, DeleteSign, ViewFormId, EditFormId, ExtendData, pageInfo);
		}

		/// <summary>
		/// 考场申请类型数据
		/// </summary>
		/// <param name="searchText">搜索内容</param>
		/// <param name="startTime">开始日期</param>
		/// <param name="stopTime">截至日期</param>
		/// <param name="roomTypeId">考场类型id</param>
		/// <param name="deleteSign">删除标记</param>
		/// <param name="creator">创建人</param>
		/// <param name="auditState">申请状态</param>
		/// <param name="pageInfo">分页信息</param>
		/// <returns></returns>
		public static DataTable ApplicationNewData(string customerToken, string searchText = null, DateTime? startTime = null, DateTime? stopTime = null, Guid? roomTypeId = null, int? deleteSign = null, string creator = null, int? auditState=null, PageInfo pageInfo = null)
		{
			// Pass-through: every filter is optional and the DAL's DataTable is returned as is.
			return dal.ApplicationNewData(customerToken, searchText, startTime, stopTime, roomTypeId, deleteSign, creator, auditState, pageInfo);
		}

		#endregion  ExtensionMethod

		/// <summary>
		/// IAuditable hook: resolves the customer token from the company ID and loads the record
		/// through GetModel, not the cache, with no ApplicationID filter.
		/// </summary>
		public IAuditBase GetAuditModel(Guid proj_id, string companyId)
		{
			string customerToken = Customer.GetRelatedCustomer(companyId)?.CustomerToken;
			return GetModel(customerToken, proj_id);
		}

		/// <summary>
		/// Runs when an audit on this record ends; the record is reloaded from the DAL first, so
		/// the message carries the stored AuditState.
		/// </summary>
		public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
		{
            string customerToken = Customer.GetRelatedCustomer(projCompany)?.CustomerToken;
            TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ApplicationNew model = GetModel(customerToken, proj_id);
            // Finds the Application rows whose ApplicationNewID is this record and whose
            // DeleteSign is 0; each is set to AuditState 6 and saved through Application.Update,
            // which also clears its cache entry, all before the publish below.
            var OtherList = Application.Search<TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Application>(customerToken, ApplicationNewID: proj_id, DeleteSign: 0);
            foreach (var OtherApp in OtherList)
            {
                OtherApp.AuditState = 6;
                Application.Update(customerToken, OtherApp);
            }
            // A fresh fanout publisher is created on each call, tagged with
            // ApplicationNew.MessageTypeId.
            var _publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ApplicationNew>(new TortaVia.MessageQueue.PublishSetting<TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ApplicationNew>()
			{
				ExchangeType = TortaVia.MessageQueue.ExchangeTypeEnum.Fanout,
				MessageTypeId = TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ApplicationNew.MessageTypeId,
			});
			// The route key is the Constants.StepResult name for the record's AuditState, or its
			// digits if no member matches; a missing record or a null AuditState throws here,
			// after the linked applications have already been updated.
			var routeKey = $"{((Constants.StepResult)model.AuditState.Value)}";
			_publisher.MessagePublish(model, routeKey);
		}
		#endregion  Method
	}
}
