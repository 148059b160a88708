/*
 * Maps one training-detail record between ADO.NET rows and a typed object, and gives an approval
 * page what it needs to show that record. DataRowToModel reads each column by name into a new
 * instance, and DataTableToList applies it to every row in table order. ListToTable goes the other
 * way, building a table whose column names and types match what DataRowToModel reads, so a list
 * can go to a table and back again. The generic T lets the same code create or read subclasses.
 * ViewFormId, EditFormId and ExtendData are inherited from CustomerFormBase and travel with the
 * other columns. The page members at the end give a fixed .vue route and pass TrainingId under the
 * key Id, together with MonthlyTrainingId.
 */
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining
{
    /// <summary>
    /// Marked Serializable and for audit, and implements IAuditBase. MessageTypeId below always
    /// returns the full name of TrainingDetails itself, even when the converters are called with a
    /// derived T.
    /// </summary>
    [Serializable]
    [SupportAudition()]
    public class TrainingDetails : CustomerFormBase,IAuditBase
    {
		/// <summary>
		/// 培训明细Id
		/// </summary>
		public Guid TrainingId { get; set; }
		/// <summary>
		/// 培训明细名称
		/// </summary>
		public string TrainingName { get; set; }
		/// <summary>
		/// 月度培训Id，关联月度培训计划
		/// </summary>
		public Guid MonthlyTrainingId { get; set; }
		/// <summary>
		/// 设备Id
		/// </summary>
		public Guid DeviceId { get; set; }
		/// <summary>
		/// 设备名称
		/// </summary>
		public string DeviceName { get; set; }
		/// <summary>
		/// 培训单位
		/// </summary>
		public string TrainingCompany { get; set; }
		/// <summary>
		/// 培训单位名称
		/// </summary>
		public string TrainingCompanyName { get; set; }
		/// <summary>
		/// 单位
		/// </summary>
		public string Company { get; set; }
		/// <summary>
		/// 单位名称
		/// </summary>
		public string CompanyName { get; set; }
		/// <summary>
		/// 培训时间
		/// </summary>
		public DateTime TrainingTime { get; set; }
		/// <summary>
		/// 开始时间
		/// </summary>
		public DateTime BeginTime { get; set; }
		/// <summary>
		/// 结束时间
		/// </summary>
		public DateTime EndTime { get; set; }
		/// <summary>
		/// 现场跟踪（0,无;1,有）
		/// </summary>
		public int? OnSiteTracking { get; set; }
		/// <summary>
		/// 培训对象
		/// </summary>
		public string TrainingObject { get; set; }
		/// <summary>
		/// 培训内容
		/// </summary>
		public string TrainingContent { get; set; }
		/// <summary>
		/// 培训目的
		/// </summary>
		public string TrainingPurpose { get; set; }
		/// <summary>
		/// 培训要求
		/// </summary>
		public string TrainingRequirements { get; set; }
		/// <summary>
		/// 备注
		/// </summary>
		public string Remark { get; set; }
		/// <summary>
		/// 开发形式
		/// </summary>
		public string DevelopmentForm { get; set; }
		/// <summary>
		/// 隶属负责人Id
		/// </summary>
		public string PrincipalId { get; set; }
		/// <summary>
		/// 隶属负责人
		/// </summary>
		public string PrincipalName { get; set; }
		/// <summary>
		/// 年
		/// </summary>
		public int YearInfo { get; set; }
		/// <summary>
		/// 月
		/// </summary>
		public int MonthInfo { get; set; }
		/// <summary>
		/// 参加人数
		/// </summary>
		public int? ParticipantsNum { get; set; }
		/// <summary>
		/// 审核状态(1:草稿,2:提交审核,3:审批中,10:审批结束,20:审批作废,21:审批取消,22:审批拒绝)
		/// </summary>
		public int AuditState { get; set; }
		/// <summary>
		/// These are record bookkeeping fields, and of them only UpdateTime is nullable, so any row
		/// read by DataRowToModel must have non-null AddTime and DelSign values.
		/// </summary>
		public string Creator { get; set; }
		public DateTime AddTime { get; set; }
		public string UpdatePerson { get; set; }
		public DateTime? UpdateTime { get; set; }
		public int DelSign { get; set; }

		/// <summary>
		/// DataRow反射创建时的类型
		/// </summary>
		public static string MessageTypeId { get { return typeof(TrainingDetails).FullName; } }


		/// <summary>
		/// 静态转换方法 DataRow ==> Model
		/// </summary>
		public static T DataRowToModel<T>(DataRow row) where T : TrainingDetails, new()
		{
			// The new() constraint lets the method create the caller's own subtype. Each property
			// is then set from the column of the same name, so a row that lacks any one of these
			// columns throws ArgumentException.
			T model = new T();
			// Field<T> throws InvalidCastException when a non-nullable value type such as Guid,
			// DateTime or int meets DBNull, while string, int? and DateTime? columns give null.
			// For example, a DBNull OnSiteTracking yields null, but a DBNull YearInfo throws.
			model.TrainingId = row.Field<Guid>("TrainingId");
			model.TrainingName = row.Field<string>("TrainingName");
			model.MonthlyTrainingId = row.Field<Guid>("MonthlyTrainingId");
			model.DeviceId = row.Field<Guid>("DeviceId");
			model.DeviceName = row.Field<string>("DeviceName");
			model.TrainingCompany = row.Field<string>("TrainingCompany");
			model.TrainingCompanyName = row.Field<string>("TrainingCompanyName");
			model.Company = row.Field<string>("Company");
			model.CompanyName = row.Field<string>("CompanyName");
			model.TrainingTime = row.Field<DateTime>("TrainingTime");
			model.BeginTime = row.Field<DateTime>("BeginTime");
			model.EndTime = row.Field<DateTime>("EndTime");
			model.OnSiteTracking = row.Field<int?>("OnSiteTracking");
			model.TrainingObject = row.Field<string>("TrainingObject");
			model.TrainingContent = row.Field<string>("TrainingContent");
			model.TrainingPurpose = row.Field<string>("TrainingPurpose");
			model.TrainingRequirements = row.Field<string>("TrainingRequirements");
			model.Remark = row.Field<string>("Remark");
			model.DevelopmentForm = row.Field<string>("DevelopmentForm");
			model.PrincipalId = row.Field<string>("PrincipalId");
			model.PrincipalName = row.Field<string>("PrincipalName");
			model.YearInfo = row.Field<int>("YearInfo");
			model.MonthInfo = row.Field<int>("MonthInfo");
			model.ParticipantsNum = row.Field<int?>("ParticipantsNum");
			model.AuditState = row.Field<int>("AuditState");
			model.Creator = row.Field<string>("Creator");
			model.AddTime = row.Field<DateTime>("AddTime");
			model.UpdatePerson = row.Field<string>("UpdatePerson");
			model.UpdateTime = row.Field<DateTime?>("UpdateTime");
			model.DelSign = row.Field<int>("DelSign");
			// These three properties belong to CustomerFormBase, yet this method reads them like
			// the rest, so any query feeding it must select the form columns as well.
			model.ViewFormId = row.Field<Guid>("ViewFormId");
			model.EditFormId = row.Field<Guid>("EditFormId");
			model.ExtendData = row.Field<string>("ExtendData");

			return model;
		}


		/// <summary>
		/// 静态转换方法 DataTable ==> Model List
		/// </summary>
		public static List<T> DataTableToList<T>(DataTable dt) where T : TrainingDetails, new()
		{
			// Capacity is set to the row count up front. An empty table yields an empty list, and
			// a null table throws NullReferenceException.
			var modelList = new List<T>(dt.Rows.Count);
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				// Rows are converted in table order, so rows A, B, C give three models in that
				// order. The first row that fails to convert aborts the whole call, and no partial
				// list is returned.
				T model = DataRowToModel<T>(dt.Rows[i]);
				modelList.Add(model);
			}

			return modelList;
		}


		/// <summary>
		/// 静态转换方法 Model List ==> DataTable
		/// </summary>
		public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainingDetails
		{
			// A new table with no name or key is built on each call. Its columns use the same
			// names and types that DataRowToModel reads, so the result can be passed straight back
			// through DataTableToList.
			DataTable dt = new DataTable();
			dt.Columns.Add("TrainingId",typeof(Guid));
			dt.Columns.Add("TrainingName",typeof(string));
			dt.Columns.Add("MonthlyTrainingId",typeof(Guid));
			dt.Columns.Add("DeviceId",typeof(Guid));
			dt.Columns.Add("DeviceName",typeof(string));
			dt.Columns.Add("TrainingCompany",typeof(string));
			dt.Columns.Add("TrainingCompanyName",typeof(string));
			dt.Columns.Add("Company",typeof(string));
			dt.Columns.Add("CompanyName",typeof(string));
			dt.Columns.Add("TrainingTime",typeof(DateTime));
			dt.Columns.Add("BeginTime",typeof(DateTime));
			dt.Columns.Add("EndTime",typeof(DateTime));
			// The column type is plain int while the property is int?. SetField stores null as
			// DBNull, and Field<int?> reads that back as null, so the round trip keeps the null.
			dt.Columns.Add("OnSiteTracking",typeof(int));
			dt.Columns.Add("TrainingObject",typeof(string));
			dt.Columns.Add("TrainingContent",typeof(string));
			dt.Columns.Add("TrainingPurpose",typeof(string));
			dt.Columns.Add("TrainingRequirements",typeof(string));
			dt.Columns.Add("Remark",typeof(string));
			dt.Columns.Add("DevelopmentForm",typeof(string));
			dt.Columns.Add("PrincipalId",typeof(string));
			dt.Columns.Add("PrincipalName",typeof(string));
			dt.Columns.Add("YearInfo",typeof(int));
			dt.Columns.Add("MonthInfo",typeof(int));
			dt.Columns.Add("ParticipantsNum",typeof(int));
			dt.Columns.Add("AuditState",typeof(int));
			dt.Columns.Add("Creator",typeof(string));
			dt.Columns.Add("AddTime",typeof(DateTime));
			dt.Columns.Add("UpdatePerson",typeof(string));
			dt.Columns.Add("UpdateTime",typeof(DateTime));
			dt.Columns.Add("DelSign",typeof(int));
			dt.Columns.Add("ViewFormId",typeof(Guid));
			dt.Columns.Add("EditFormId",typeof(Guid));
			dt.Columns.Add("ExtendData",typeof(string));
			// An empty list returns a table with all columns and zero rows. Otherwise items are
			// appended in enumeration order.
			foreach (var item in list)
			{
				var row = dt.NewRow();
				row.SetField<Guid>("TrainingId",item.TrainingId);
				row.SetField<string>("TrainingName",item.TrainingName);
				row.SetField<Guid>("MonthlyTrainingId",item.MonthlyTrainingId);
				row.SetField<Guid>("DeviceId",item.DeviceId);
				row.SetField<string>("DeviceName",item.DeviceName);
				row.SetField<string>("TrainingCompany",item.TrainingCompany);
				row.SetField<string>("TrainingCompanyName",item.TrainingCompanyName);
				row.SetField<string>("Company",item.Company);
				row.SetField<string>("CompanyName",item.CompanyName);
				row.SetField<DateTime>("TrainingTime",item.TrainingTime);
				row.SetField<DateTime>("BeginTime",item.BeginTime);
				row.SetField<DateTime>("EndTime",item.EndTime);
				row.SetField<int?>("OnSiteTracking",item.OnSiteTracking);
				row.SetField<string>("TrainingObject",item.TrainingObject);
				row.SetField<string>("TrainingContent",item.TrainingContent);
				row.SetField<string>("TrainingPurpose",item.TrainingPurpose);
				row.SetField<string>("TrainingRequirements",item.TrainingRequirements);
				row.SetField<string>("Remark",item.Remark);
				row.SetField<string>("DevelopmentForm",item.DevelopmentForm);
				row.SetField<string>("PrincipalId",item.PrincipalId);
				row.SetField<string>("PrincipalName",item.PrincipalName);
				row.SetField<int>("YearInfo",item.YearInfo);
				row.SetField<int>("MonthInfo",item.MonthInfo);
				row.SetField<int?>("ParticipantsNum",item.ParticipantsNum);
				row.SetField<int>("AuditState",item.AuditState);
				row.SetField<string>("Creator",item.Creator);
				row.SetField<DateTime>("AddTime",item.AddTime);
				row.SetField<string>("UpdatePerson",item.UpdatePerson);
				row.SetField<DateTime?>("UpdateTime",item.UpdateTime);
				row.SetField<int>("DelSign",item.DelSign);
				row.SetField<Guid>("ViewFormId",item.ViewFormId);
				row.SetField<Guid>("EditFormId",item.EditFormId);
				row.SetField<string>("ExtendData",item.ExtendData);
				// NewRow only creates a detached row that uses the table's schema. Without
				// Rows.Add the row would not appear in the returned table.
				dt.Rows.Add(row);
			}
			// The rows were added and never accepted, so each one has RowState Added.
			return dt;
		}


		/// <summary>
		/// 审批详情页面
		/// </summary>
		public string View => "/trainplan/monthlyTraining/trainingDeclare/view.vue";
		/// <summary>
		/// 审批详情页面（VUE）传递的数据
		/// </summary>
		public object VueViewData => new { Id = TrainingId, MonthlyTrainingId = MonthlyTrainingId };
		/// <summary>
		/// 预警连接地址
		/// </summary>
		public string WarningUrl { get => ""; }
	}
}
