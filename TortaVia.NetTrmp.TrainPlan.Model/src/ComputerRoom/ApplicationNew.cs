/*
 * Maps a record that carries an ApplicationID plus applicant, company and phone details between
 * ADO.NET rows and a typed model. DataRowToModel reads one row by column name, and DataTableToList
 * runs it over every row in order. ListToTable builds the reverse table with the same column set,
 * so its output loads back unchanged. Unlike Application, the mapping also covers ViewFormId,
 * EditFormId and ExtendData, which are inherited from CustomerFormBase and not declared here.
 */
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom
{
	/// <summary>
	/// 指派新
	/// 模型
	/// </summary>
	[Serializable]
	public class ApplicationNew : CustomerFormBase, IAuditBase
	{
		/// <summary>
		/// Sets nothing, so CreateTime stays DateTime.MinValue and ApplicationID stays Guid.Empty
		/// until assigned.
		/// </summary>
		public ApplicationNew()
		{
		}

		public Guid ApplicationNewID { get; set; }
		public string ApplicationNewName { get; set; }
		/// <summary>
		/// This link is non-nullable, unlike Application.ApplicationNewID, and nothing in these
		/// classes keeps the two consistent.
		/// </summary>
		public Guid ApplicationID { get; set; }
		/// <summary>
		/// The doubled t in ApplicanttId and ApplicanttName is also the column name used by both
		/// mapping methods, so renaming only one side breaks the mapping.
		/// </summary>
		public string ApplicanttId { get; set; }
		public string ApplicanttName { get; set; }
		public string Company { get; set; }
		public string CompanyName { get; set; }
		public string Phone { get; set; }
		public string Remark { get; set; }
		public string Creator { get; set; }
		public DateTime CreateTime { get; set; }
		public string UpdateUser { get; set; }
		public DateTime? UpdateTime { get; set; }
		public int? AuditState { get; set; }
		public int DeleteSign { get; set; }

		/// <summary>
		/// The non-nullable reads (ApplicationNewID, ApplicationID, CreateTime, DeleteSign,
		/// ViewFormId and EditFormId) throw on a DBNull cell. String and nullable columns come back
		/// as null.
		/// </summary>
		public static T DataRowToModel<T>(DataRow row) where T : ApplicationNew, new()
		{
			T model = new T();
			model.ApplicationNewID = row.Field<Guid>("ApplicationNewID");
			model.ApplicationNewName = row.Field<string>("ApplicationNewName");
			model.ApplicationID = row.Field<Guid>("ApplicationID");
			model.ApplicanttId = row.Field<string>("ApplicanttId");
			model.ApplicanttName = row.Field<string>("ApplicanttName");
			model.Company = row.Field<string>("Company");
			model.CompanyName = row.Field<string>("CompanyName");
			model.Phone = row.Field<string>("Phone");
			model.Remark = row.Field<string>("Remark");
			model.Creator = row.Field<string>("Creator");
			model.CreateTime = row.Field<DateTime>("CreateTime");
			model.UpdateUser = row.Field<string>("UpdateUser");
			model.UpdateTime = row.Field<DateTime?>("UpdateTime");
			model.AuditState = row.Field<int?>("AuditState");
			model.DeleteSign = row.Field<int>("DeleteSign");
			// These three inherited columns must exist in the source table, or Field throws
			// ArgumentException for the unknown column name.
			model.ViewFormId = row.Field<Guid>("ViewFormId");
			model.EditFormId = row.Field<Guid>("EditFormId");
			model.ExtendData = row.Field<string>("ExtendData");
			return model;
		}

		public static List<T> DataTableToList<T>(DataTable dt) where T : ApplicationNew, new()
		{
			// Preallocates to the row count and keeps row order, so an empty table returns an
			// empty list.
			List<T> result = new List<T>(dt.Rows.Count);
			for (int i = 0; i < dt.Rows.Count; i++)
				result.Add(DataRowToModel<T>(dt.Rows[i]));
			return result;
		}

		/// <summary>
		/// Adds every column before the first NewRow so that each row gets the full schema; an
		/// empty sequence yields a table with columns only.
		/// </summary>
		public static DataTable ListToTable<T>(IEnumerable<T> list) where T : ApplicationNew
		{
			var result = new DataTable();
			result.Columns.Add("ApplicationNewID", typeof(Guid));
			result.Columns.Add("ApplicationNewName", typeof(string));
			result.Columns.Add("ApplicationID", typeof(Guid));
			result.Columns.Add("ApplicanttId", typeof(string));
			result.Columns.Add("ApplicanttName", typeof(string));
			result.Columns.Add("Company", typeof(string));
			result.Columns.Add("CompanyName", typeof(string));
			result.Columns.Add("Phone", typeof(string));
			result.Columns.Add("Remark", typeof(string));
			result.Columns.Add("Creator", typeof(string));
			result.Columns.Add("CreateTime", typeof(DateTime));
			result.Columns.Add("UpdateUser", typeof(string));
			result.Columns.Add("UpdateTime", typeof(DateTime));
			result.Columns.Add("AuditState", typeof(int));
			result.Columns.Add("DeleteSign", typeof(int));
			result.Columns.Add("ViewFormId", typeof(Guid));
			result.Columns.Add("EditFormId", typeof(Guid));
			result.Columns.Add("ExtendData", typeof(string));
			foreach (var item in list)
			{
				var row = result.NewRow();
				row.SetField("ApplicationNewID", item.ApplicationNewID);
				row.SetField("ApplicationNewName", item.ApplicationNewName);
				row.SetField("ApplicationID", item.ApplicationID);
				row.SetField("ApplicanttId", item.ApplicanttId);
				row.SetField("ApplicanttName", item.ApplicanttName);
				row.SetField("Company", item.Company);
				row.SetField("CompanyName", item.CompanyName);
				row.SetField("Phone", item.Phone);
				row.SetField("Remark", item.Remark);
				row.SetField("Creator", item.Creator);
				row.SetField("CreateTime", item.CreateTime);
				row.SetField("UpdateUser", item.UpdateUser);
				// A null UpdateTime or AuditState is stored as DBNull and reads back as null.
				row.SetField("UpdateTime", item.UpdateTime);
				row.SetField("AuditState", item.AuditState);
				row.SetField("DeleteSign", item.DeleteSign);
				row.SetField("ViewFormId", item.ViewFormId);
				row.SetField("EditFormId", item.EditFormId);
				row.SetField("ExtendData", item.ExtendData);
				result.Rows.Add(row);
			}
			return result;
		}

		/// <summary>
		/// This is the front-end view path for the record, and VueViewData passes only the
		/// ApplicationNewID to it.
		/// </summary>
		public string View => "/trainplan/computerRoom/applyNew/view.vue";

		//实现接口获取viewData
		public object VueViewData => new { ApplicationNewID = this.ApplicationNewID };

		//实现预警接口
		public string WarningUrl => "";

		/// <summary>
		/// Computed once, this gives TortaVia.NetTrmp.TrainPlan.Model.Cost-free full name
		/// TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ApplicationNew, and it does not vary for
		/// subclasses.
		/// </summary>
		public static string MessageTypeId { get; } = typeof(ApplicationNew).FullName;
	}
}
