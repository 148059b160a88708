/*
 * Maps a payment form record (project, company, cost, applicant, audit state) between ADO.NET rows
 * and a typed model, and gives the front-end view path and view data for it. DataRowToModel reads
 * one row by column name, and DataTableToArray fills a fixed-size array from every row in order.
 * ListToTable builds the reverse table with the same columns, including ViewFormId, EditFormId and
 * ExtendData inherited from CustomerFormBase. The type carries SupportAudition and implements
 * IAuditBase. New instances start with the current time and the Normal deletion value.
 */
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.Cost
{
	/// <summary>
	/// 发放工资自制表单关联表
	/// 模型
	/// </summary>
	[Serializable]
	[SupportAudition]
	public class Salary : CustomerFormBase, IAuditBase
	{
		public Salary()
		{
			// AddTime takes the local time at construction, and DataRowToModel later overwrites it
			// from the row.
			AddTime = DateTime.Now;
			// DelSign starts as the int value of DelSignValue.Normal.
			DelSign = (int)Model.Enums.DelSignValue.Normal;
		}

		/// <summary>
		/// ID
		/// </summary>		
		public Guid ID { get; set; }
		/// <summary>
		/// 项目实施方式（委外/自主）
		/// </summary>		
		public string ProjType { get; set; }
		/// <summary>
		/// 实施公司id（本院/所处公司/委外公司）
		/// </summary>		
		public string Company { get; set; }
		/// <summary>
		/// 实施公司名称
		/// </summary>		
		public string CompanyName { get; set; }
		/// <summary>
		/// 登记日期
		/// </summary>		
		public DateTime RegistTime { get; set; }
		/// <summary>
		/// 费用
		/// </summary>		
		public decimal? Cost { get; set; }
		/// <summary>
		/// 人员类别（学校/企业/设计研究院）
		/// </summary>		
		public string PeopleType { get; set; }
		/// <summary>
		/// 申请人账号
		/// </summary>		
		public string ApplyUsername { get; set; }
		/// <summary>
		/// 申请人姓名
		/// </summary>		
		public string ApplyName { get; set; }
		/// <summary>
		/// 所属2月下旬-3月下旬
		/// </summary>		
		public string Content { get; set; }
		/// <summary>
		/// 申请状态
		/// </summary>		
		public int? AuditState { get; set; }
		public string Creator { get; set; }
		public DateTime AddTime { get; set; }
		public DateTime? UpdateTime { get; set; }
		public string UpdatePerson { get; set; }
		/// <summary>
		/// DelSign is non-nullable, so a DBNull cell throws in DataRowToModel, while UpdateTime and
		/// UpdatePerson may load as null.
		/// </summary>
		public int DelSign { get; set; }
		/// <summary>
		/// 项目名称
		/// </summary>		
		public string ProjName { get; set; }
		/// <summary>
		/// 年份
		/// </summary>		
		public int? Year { get; set; }

		/// <summary>
		/// Column names must match the property names exactly, and a missing column throws
		/// ArgumentException. A DBNull in ID, RegistTime, AddTime, DelSign, ViewFormId or
		/// EditFormId throws InvalidCastException.
		/// </summary>
		public static T DataRowToModel<T>(DataRow row) where T : Salary, new()
		{
			T model = new T();
			model.ID = row.Field<Guid>("ID");
			model.ProjType = row.Field<string>("ProjType");
			model.Company = row.Field<string>("Company");
			model.CompanyName = row.Field<string>("CompanyName");
			model.RegistTime = row.Field<DateTime>("RegistTime");
			// Cost is read as decimal?, so a row with no cost loads as null and not as 0.
			model.Cost = row.Field<decimal?>("Cost");
			model.PeopleType = row.Field<string>("PeopleType");
			model.ApplyUsername = row.Field<string>("ApplyUsername");
			model.ApplyName = row.Field<string>("ApplyName");
			model.Content = row.Field<string>("Content");
			model.AuditState = row.Field<int?>("AuditState");
			model.Creator = row.Field<string>("Creator");
			model.AddTime = row.Field<DateTime>("AddTime");
			model.UpdateTime = row.Field<DateTime?>("UpdateTime");
			model.UpdatePerson = row.Field<string>("UpdatePerson");
			model.DelSign = row.Field<int>("DelSign");
			model.ViewFormId = row.Field<Guid>("ViewFormId");
			model.EditFormId = row.Field<Guid>("EditFormId");
			model.ExtendData = row.Field<string>("ExtendData");
			model.ProjName = row.Field<string>("ProjName");
			model.Year = row.Field<int?>("Year");
			return model;
		}

		/// <summary>
		/// Returns an array sized to the row count, where index i maps to row i. For example, a
		/// 3-row table gives a 3-element array in the same order, and an empty table gives an empty
		/// array.
		/// </summary>
		public static T[] DataTableToArray<T>(DataTable dt) where T : Salary, new()
		{
			T[] result = new T[dt.Rows.Count];
			for (int i = 0; i < result.Length; i++)
				result[i] = DataRowToModel<T>(dt.Rows[i]);
			return result;
		}

		public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Salary
		{
			var result = new DataTable();
			result.Columns.Add("ID", typeof(Guid));
			result.Columns.Add("ProjType", typeof(string));
			result.Columns.Add("Company", typeof(string));
			result.Columns.Add("CompanyName", typeof(string));
			result.Columns.Add("RegistTime", typeof(DateTime));
			// SetField turns a null Cost into DBNull and not 0, and DataRowToModel reads that back
			// as null.
			result.Columns.Add("Cost", typeof(decimal));
			result.Columns.Add("PeopleType", typeof(string));
			result.Columns.Add("ApplyUsername", typeof(string));
			result.Columns.Add("ApplyName", typeof(string));
			result.Columns.Add("Content", typeof(string));
			result.Columns.Add("AuditState", typeof(int));
			result.Columns.Add("Creator", typeof(string));
			result.Columns.Add("AddTime", typeof(DateTime));
			result.Columns.Add("UpdateTime", typeof(DateTime));
			result.Columns.Add("UpdatePerson", typeof(string));
			result.Columns.Add("DelSign", typeof(int));
			result.Columns.Add("ViewFormId", typeof(Guid));
			result.Columns.Add("EditFormId", typeof(Guid));
			result.Columns.Add("ExtendData", typeof(string));
			result.Columns.Add("ProjName", typeof(string));
			result.Columns.Add("Year", typeof(int));
			// The sequence is enumerated once, and each item becomes one row added in order.
			foreach (var item in list)
			{
				var row = result.NewRow();
				row.SetField("ID", item.ID);
				row.SetField("ProjType", item.ProjType);
				row.SetField("Company", item.Company);
				row.SetField("CompanyName", item.CompanyName);
				row.SetField("RegistTime", item.RegistTime);
				row.SetField("Cost", item.Cost);
				row.SetField("PeopleType", item.PeopleType);
				row.SetField("ApplyUsername", item.ApplyUsername);
				row.SetField("ApplyName", item.ApplyName);
				row.SetField("Content", item.Content);
				row.SetField("AuditState", item.AuditState);
				row.SetField("Creator", item.Creator);
				row.SetField("AddTime", item.AddTime);
				row.SetField("UpdateTime", item.UpdateTime);
				row.SetField("UpdatePerson", item.UpdatePerson);
				row.SetField("DelSign", item.DelSign);
				row.SetField("ViewFormId", item.ViewFormId);
				row.SetField("EditFormId", item.EditFormId);
				row.SetField("ExtendData", item.ExtendData);
				row.SetField("ProjName", item.ProjName);
				row.SetField("Year", item.Year);
				result.Rows.Add(row);
			}
			return result;
		}

		/// <summary>
		/// The view path points at the add page, and VueViewData passes the fixed FormType 1
		/// together with this record's ID.
		/// </summary>
		public string View => "/trainplan/cost/salary/add.vue";

		public object VueViewData => new { FormType = 1, ID = this.ID };

		public string WarningUrl => "";

		/// <summary>
		/// Computed once from the type, this gives TortaVia.NetTrmp.TrainPlan.Model.Cost.Salary.
		/// </summary>
		public static string MessageTypeId { get; } = typeof(Salary).FullName;

	}
}
