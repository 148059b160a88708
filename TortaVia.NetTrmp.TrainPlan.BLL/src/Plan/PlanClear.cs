/*
 * Business-layer facade over the plan-clear data object: existence checks, adds, searches and
 * table queries pass straight to the data layer, while Update and Delete also evict the in-process
 * cache entry that GetModelByCache fills. Lookup helpers join in plan-modify and year-resolve
 * data, cache approved results per customer token and swap usernames for display names.
 * ToTableList turns query rows into CancelMode items with resolve counts. As an audit target, it
 * resolves the customer token from a company id, and on completion it refreshes the record, flags
 * the linked year-resolve as deleted and publishes the record on a topic exchange.
 */
using TortaVia.Cache;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using static TortaVia.NetTrmp.Audit.Model.Constants;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.Plan;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using static TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanWeb;
using TortaVia.NetTrmp.TrainPlan.Model.YearResolve;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PlanClearModel = TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanClear;
using PlanModifyModel = TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanModify;
using YearResolveModel = TortaVia.NetTrmp.TrainPlan.Model.YearResolve.YearResolve;
using People = TortaVia.NetTrmp.Common.BLL.People;
using Company = TortaVia.NetTrmp.Common.BLL.Company;
using Customer = TortaVia.NetTrmp.Common.BLL.Customer;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Plan;

public class PlanClear : IAuditable
{
	/// <summary>
	/// One data-access instance, created when the class is first used and shared by every static
	/// method here.
	/// </summary>
	private static readonly IPlanClear dal = DataAccess.CreatDalInstace<IPlanClear>();

	public static bool Exists(string customerToken, Guid PlanClearId, Guid? PlanDetailId = null)
	{
		return dal.Exists(customerToken, PlanClearId, PlanDetailId);
	}

	public static bool Add(string customerToken, PlanClearModel model)
	{
		return dal.Add(customerToken, model);
	}

	public static bool Update(string customerToken, PlanClearModel model)
	{
		bool result = dal.Update(customerToken, model);
		// The key must match the one built in GetModelByCache, or later cached reads return the
		// model as it was before this update.
		NetTrmpEnvironment.InProcessCache.Remove("PlanClearModel-" + model.PlanClearId.ToString());
		return result;
	}

	public static bool Delete(string customerToken, Guid PlanClearId, Guid? PlanDetailId = null)
	{
		bool result = dal.Delete(customerToken, PlanClearId, PlanDetailId);
		// The entry is evicted whether or not the delete succeeded.
		NetTrmpEnvironment.InProcessCache.Remove("PlanClearModel-" + PlanClearId.ToString());
		return result;
	}

	/// <summary>
	/// Returns the first match, or null when there is none; Search's DelSign default of 0 is passed
	/// along.
	/// </summary>
	public static PlanClearModel GetModel(string customerToken, Guid PlanClearId, Guid? PlanDetailId = null)
	{
		List<PlanClearModel> list = Search<PlanClearModel>(customerToken, PlanClearId, PlanDetailId);
		if (list.Count > 0)
		{
			return list[0];
		}
		return null;
	}

	public static PlanClearModel GetModelByCache(string customerToken, Guid PlanClearId, Guid? PlanDetailId = null)
	{
		string key = "PlanClearModel-" + PlanClearId.ToString();
		// The key holds only PlanClearId, so calls with the same id but different PlanDetailId
		// values share whichever model was cached first.
		return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, ((string _) => GetModel(customerToken, PlanClearId, PlanDetailId)));
	}

	/// <summary>
	/// Every filter is optional, but DelSign defaults to 0 rather than null.
	/// </summary>
	public static List<T> Search<T>(string customerToken, Guid? PlanClearId = null, Guid? PlanDetailId = null, string Reason = null, int? AuditState = null, string Creator = null, DateTime? AddTime = null, int? DelSign = 0, DateTime? UpdateTime = null, string UpdatePerson = null, PageInfo pageInfo = null) where T : PlanClearModel, new()
	{
		return dal.Search<T>(customerToken, PlanClearId, PlanDetailId, Reason, AuditState, Creator, AddTime, DelSign, UpdateTime, UpdatePerson, pageInfo);
	}

	/// <summary>
	/// Unlike Search, AddTime is passed as a string.
	/// </summary>
	public static List<T> SearchClear<T>(string customerToken, Guid? PlanClearId = null, Guid? PlanDetailId = null, string Reason = null, int? AuditState = null, string Creator = null, string AddTime = null, int? DelSign = 0, DateTime? UpdateTime = null, string UpdatePerson = null, PageInfo pageInfo = null) where T : PlanClearModel, new()
	{
		return dal.SearchClear<T>(customerToken, PlanClearId, PlanDetailId, Reason, AuditState, Creator, AddTime, DelSign, UpdateTime, UpdatePerson, pageInfo);
	}

	public static DataTable GetClear(string customerToken, string searchText, string CompanyType, Guid? LevelPlanId, int? YearInfo, int PlanType, Guid? SrcId, string companyID, PageInfo pageInfo)
	{
		return dal.GetClear(customerToken, searchText, CompanyType, LevelPlanId, YearInfo, PlanType, SrcId, companyID, pageInfo);
	}

	/// <summary>
	/// True only when a year-resolve with DelSign 0 exists for the plan detail and the first one
	/// found has at least one detail row; any later resolves are not checked.
	/// </summary>
	public static bool GetResolvePlanNum(string customerToken, Guid PlanDetailId)
	{
		List<YearResolveModel> list = TortaVia.NetTrmp.TrainPlan.BLL.YearResolve.YearResolve.Search<YearResolveModel>(customerToken, null, PlanDetailId, null, null, null, null, 0);
		if (list.Count > 0 && TortaVia.NetTrmp.TrainPlan.BLL.YearResolve.YearResolveDetail.Search<YearResolveDetail>(customerToken, null, list[0].PlanResolveId).Count > 0)
		{
			return true;
		}
		return false;
	}

	public static List<PlanClearModel> GetPlanDeleteMsg(string customerToken, Guid PlanDetailId, Guid? SrcId = null)
	{
		string key = "planClearKey-" + customerToken;
		// The cached list holds approved requests (audit state 1, not deleted). The key holds the
		// customer token, so each customer's results are cached on their own.
		IEnumerable<PlanClearModel> list = NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, ((string _) => Search<PlanClearModel>(customerToken, null, null, null, 1, null, null, 0))).Where(delegate(PlanClearModel p)
		{
			// Keeps an item when its PlanDetailId matches, or when it equals SrcId; with SrcId
			// null that second comparison is false, so only PlanDetailId matches.
			if (!(p.PlanDetailId == PlanDetailId))
			{
				Guid planDetailId = p.PlanDetailId;
				Guid? guid = SrcId;
				return planDetailId == guid;
			}
			return true;
		});
		// The Where result is deferred, so this loop and the ToList below each run the filter over
		// the same cached collection; the returned items carry UpdateName because both passes
		// yield the same objects.
		foreach (PlanClearModel item in list)
		{
			item.UpdateName = People.GetPeopleNameByUsername(item.UpdatePerson);
		}
		return list.ToList();
	}

	public static List<PlanModifyModel> GetPlanEditMsg(string customerToken, Guid PlanDetailId)
	{
		string key = "planModifyKey-" + customerToken;
		// Like the deletion notes, this cache key is per customer and shared by all plan details.
		List<PlanModifyModel> list = NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, ((string _) => PlanModify.Search<PlanModifyModel>(customerToken, null, null, null, 1)));
		// Copies of the cached objects, so the cached UpdatePerson keeps the username.
		IEnumerable<PlanModifyModel> source = PlanModifyModel.DataTableToList<PlanModifyModel>(PlanModifyModel.ListToTable(list.Where((PlanModifyModel a) => a.PlanDetailId == PlanDetailId)));
		foreach (PlanModifyModel item in source)
		{
			// Replaces the username with the display name on the copies.
			item.UpdatePerson = People.GetPeopleNameByUsername(item.UpdatePerson);
		}
		return source.ToList();
	}

	/// <summary>
	/// Maps each row of data to a CancelMode. When ClearsState is set, it also marks whether a
	/// clear request exists and looks up the resolve count for the plan detail.
	/// </summary>
	public static List<CancelMode> ToTableList(string customerToken, DataTable data, bool ClearsState)
	{
		// Fetched once before the loop and searched again for each row.
		EnumerableRowCollection<DataRow> source = TortaVia.NetTrmp.TrainPlan.BLL.YearResolve.YearResolveDetail.GetGroupResolvePlan(customerToken).AsEnumerable();
		List<CancelMode> list = new List<CancelMode>();
		foreach (DataRow row in data.Rows)
		{
			CancelMode cancelMode = new CancelMode();
			cancelMode.PlanDetailId = row.Field<Guid>("PlanDetailId");
			cancelMode.PlanId = row.Field<Guid>("PlanId");
			cancelMode.SrcId = row.Field<Guid>("SrcId");
			cancelMode.ClassName = row.Field<string>("ClassName");
			cancelMode.ClassCode = row.Field<string>("ClassCode");
			cancelMode.PlanTime = row.Field<string>("PlanTime");
			cancelMode.PlanType = row.Field<int>("PlanType");
			// Resolves the host unit's display name, with its parent, once per row.
			cancelMode.HostUnitName = Company.GetCompanyNameWithParent(row.Field<string>("HostUnitId"));
			cancelMode.AuditState = row.Field<int?>("AuditState");
			if (ClearsState)
			{
				cancelMode.PlanClearId = row.Field<Guid?>("PlanClearId");
				// A row with a PlanClearId gets State 1 and keeps its AuditState; a row without
				// one gets State 0 and AuditState 0.
				cancelMode.State = (cancelMode.PlanClearId.HasValue ? 1 : 0);
				cancelMode.AuditState = (cancelMode.PlanClearId.HasValue ? cancelMode.AuditState : new int?(0));
				// A row with no request gets a new random id here, so every item leaving this
				// branch has a PlanClearId.
				cancelMode.PlanClearId = new Guid?(cancelMode.PlanClearId ?? Guid.NewGuid());
				// Matches on PlanDetailId; when no grouped row matches, ResolveCount falls back to
				// 0.
				DataRow dataRow = (from a in source
					where a.Field<Guid?>("PlanDetailId") == cancelMode.PlanDetailId
					select a).FirstOrDefault();
				cancelMode.ResolveCount = (dataRow?.Field<int?>("ResolveCount") ?? 0);
			}
			else
			{
				// PlanClearId and ResolveCount stay at their defaults in this branch.
				cancelMode.State = 0;
			}
			cancelMode.AddTime = row.Field<DateTime?>("AddTime");
			cancelMode.ChargerId = row.Field<string>("ChargerId");
			list.Add(cancelMode);
		}
		return list;
	}

	public IAuditBase GetAuditModel(Guid proj_id, string companyId)
	{
		// proj_id is used as the PlanClearId; when no customer is related to the company, a null
		// token is passed on.
		return GetModel(Customer.GetRelatedCustomer(companyId)?.CustomerToken, proj_id);
	}

	public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
	{
		string customerToken = Customer.GetRelatedCustomer(projCompany)?.CustomerToken;
		// Loaded before the update below; its AuditState decides the routing key.
		PlanClearModel model = GetModel(customerToken, proj_id);
		// Topic, as CertificateApply declares this exchange: subscribers bind on the routing key below.
		IPublisher<PlanClearModel> publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<PlanClearModel>(new PublishSetting<PlanClearModel>
		{
			ExchangeType = ExchangeTypeEnum.Topic,
			MessageTypeId = TortaVia.NetTrmp.TrainPlan.Model.CertificateApply.MessageTypeId
		});
		// A second, separate load; saving it through Update also evicts the cached copy.
		PlanClearModel clearModel = GetModel(customerToken, proj_id);
		clearModel.UpdateTime = DateTime.Now;
		Update(customerToken, clearModel);
		// The year-resolve for the same plan detail is flagged deleted when one exists.
		YearResolveModel yearResolve = TortaVia.NetTrmp.TrainPlan.BLL.YearResolve.YearResolve.GetModel(customerToken, null, clearModel.PlanDetailId);
		if (yearResolve != null)
		{
			yearResolve.DelSign = 1;
			TortaVia.NetTrmp.TrainPlan.BLL.YearResolve.YearResolve.Update(customerToken, yearResolve);
		}
		// For a token "abc", the key is "abc." followed by the StepResult name of AuditState; the
		// cast requires AuditState to have a value.
		string routingKey = customerToken + "." + ((StepResult)model.AuditState).ToString();
		publisher.MessagePublish(model, routingKey);
	}
}
