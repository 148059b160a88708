/*
 * Maps a computer-room application record between ADO.NET rows and a typed model, and exposes the
 * view path and view data used to show it. DataRowToModel reads one row by column name, and
 * DataTableToList applies it to every row in order. ListToTable goes the other way, building a
 * table whose columns match exactly what DataRowToModel reads, so a table it produces loads back
 * through DataTableToList. ApplicationTimeData is a string-only holder for child-table rows and
 * has no mapping of its own.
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
	/// 机房申请
	/// 模型
	/// </summary>
	[Serializable]
	public class Application : CustomerFormBase, IAuditBase
	{
		public Application()
		{
			// Both ends start at the current local time from two separate reads, so TimeEnd may be
			// a few ticks later than TimeBegin; Duration is not derived from them and stays 0
			// until set.
			TimeBegin = DateTime.Now;
			TimeEnd = DateTime.Now;
		}

		public Guid ApplicationID { get; set; }
		public string ApplicationName { get; set; }
		/// <summary>
		/// 指派新记录
		/// </summary>		
		public Guid? ApplicationNewID { get; set; }
		/// <summary>
		/// Nullable columns like these load as null from a DBNull cell, and ListToTable writes them
		/// back as DBNull.
		/// </summary>
		public Guid? RoomTypeID { get; set; }
		public Guid? RelatedID { get; set; }
		public string CompanyID { get; set; }
		public string CompanyName { get; set; }
		public int? PurposeType { get; set; }
		public DateTime TimeBegin { get; set; }
		public DateTime TimeEnd { get; set; }
		/// <summary>
		/// Duration, DeleteSign and CreateTime are non-nullable, so a DBNull cell in those columns
		/// makes DataRowToModel throw instead of defaulting.
		/// </summary>
		public int Duration { get; set; }
		public int? Status { get; set; }
		public int? AuditState { get; set; }
		public int? CountTerm { get; set; }
		/// <summary>
		/// 先保留，在随意指派时记录临时话改动的学期号
		/// </summary>		
		public string Remark { get; set; }
		public int DeleteSign { get; set; }
		public string Creator { get; set; }
		public DateTime CreateTime { get; set; }
		public string UpdateUser { get; set; }
		public DateTime? UpdateTime { get; set; }
		/// <summary>
		/// 座位数量
		/// </summary>		
		public int? SeatNum { get; set; }


		/// <summary>
		/// Reads each column by name with Field&lt;T&gt;, and the generic T lets a subclass with a
		/// parameterless constructor be filled the same way. A missing column throws
		/// ArgumentException. CreateRealName, RoomName and RoomID are not read, so they keep null,
		/// null and Guid.Empty; any value for them has to be set after this call.
		/// </summary>
		public static T DataRowToModel<T>(DataRow row) where T : Application, new()
		{
			T model = new T();
			model.ApplicationID = row.Field<Guid>("ApplicationID");
			model.ApplicationName = row.Field<string>("ApplicationName");
			model.ApplicationNewID = row.Field<Guid?>("ApplicationNewID");
			model.RoomTypeID = row.Field<Guid?>("RoomTypeID");
			model.RelatedID = row.Field<Guid?>("RelatedID");
			model.CompanyID = row.Field<string>("CompanyID");
			model.CompanyName = row.Field<string>("CompanyName");
			model.PurposeType = row.Field<int?>("PurposeType");
			// These non-nullable reads overwrite the constructor's current-time defaults, and a
			// null cell throws here.
			model.TimeBegin = row.Field<DateTime>("TimeBegin");
			model.TimeEnd = row.Field<DateTime>("TimeEnd");
			model.Duration = row.Field<int>("Duration");
			model.Status = row.Field<int?>("Status");
			model.AuditState = row.Field<int?>("AuditState");
			model.CountTerm = row.Field<int?>("CountTerm");
			model.Remark = row.Field<string>("Remark");
			model.DeleteSign = row.Field<int>("DeleteSign");
			model.Creator = row.Field<string>("Creator");
			model.CreateTime = row.Field<DateTime>("CreateTime");
			model.UpdateUser = row.Field<string>("UpdateUser");
			model.UpdateTime = row.Field<DateTime?>("UpdateTime");
			model.SeatNum = row.Field<int?>("SeatNum");
			return model;
		}

		/// <summary>
		/// Preallocates the list to the row count and keeps row order, so an empty table gives an
		/// empty list.
		/// </summary>
		public static List<T> DataTableToList<T>(DataTable dt) where T : Application, new()
		{
			List<T> result = new List<T>(dt.Rows.Count);
			for (int i = 0; i < dt.Rows.Count; i++)
				result.Add(DataRowToModel<T>(dt.Rows[i]));
			return result;
		}

		/// <summary>
		/// Builds a new table with one typed column per mapped property. All columns are added
		/// before the first NewRow, so every row gets the full schema. An empty sequence yields a
		/// table with columns but no rows.
		/// </summary>
		public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Application
		{
			var result = new DataTable();
			result.Columns.Add("ApplicationID", typeof(Guid));
			result.Columns.Add("ApplicationName", typeof(string));
			// Nullable Guid and int properties get plain Guid and int columns, and SetField stores
			// DBNull when the value is null. For example, a null PurposeType becomes an empty cell
			// that DataRowToModel reads back as null.
			result.Columns.Add("ApplicationNewID", typeof(Guid));
			result.Columns.Add("RoomTypeID", typeof(Guid));
			result.Columns.Add("RelatedID", typeof(Guid));
			result.Columns.Add("CompanyID", typeof(string));
			result.Columns.Add("CompanyName", typeof(string));
			result.Columns.Add("PurposeType", typeof(int));
			result.Columns.Add("TimeBegin", typeof(DateTime));
			result.Columns.Add("TimeEnd", typeof(DateTime));
			result.Columns.Add("Duration", typeof(int));
			result.Columns.Add("Status", typeof(int));
			result.Columns.Add("AuditState", typeof(int));
			result.Columns.Add("CountTerm", typeof(int));
			result.Columns.Add("Remark", typeof(string));
			result.Columns.Add("DeleteSign", typeof(int));
			result.Columns.Add("Creator", typeof(string));
			result.Columns.Add("CreateTime", typeof(DateTime));
			result.Columns.Add("UpdateUser", typeof(string));
			result.Columns.Add("UpdateTime", typeof(DateTime));
			result.Columns.Add("SeatNum", typeof(int));
			// The sequence is enumerated once, and each item becomes one row added in enumeration
			// order.
			foreach (var item in list)
			{
				var row = result.NewRow();
				row.SetField("ApplicationID", item.ApplicationID);
				row.SetField("ApplicationName", item.ApplicationName);
				row.SetField("ApplicationNewID", item.ApplicationNewID);
				row.SetField("RoomTypeID", item.RoomTypeID);
				row.SetField("RelatedID", item.RelatedID);
				row.SetField("CompanyID", item.CompanyID);
				row.SetField("CompanyName", item.CompanyName);
				row.SetField("PurposeType", item.PurposeType);
				row.SetField("TimeBegin", item.TimeBegin);
				row.SetField("TimeEnd", item.TimeEnd);
				row.SetField("Duration", item.Duration);
				row.SetField("Status", item.Status);
				row.SetField("AuditState", item.AuditState);
				row.SetField("CountTerm", item.CountTerm);
				row.SetField("Remark", item.Remark);
				row.SetField("DeleteSign", item.DeleteSign);
				row.SetField("Creator", item.Creator);
				row.SetField("CreateTime", item.CreateTime);
				row.SetField("UpdateUser", item.UpdateUser);
				row.SetField("UpdateTime", item.UpdateTime);
				row.SetField("SeatNum", item.SeatNum);
				result.Rows.Add(row);
			}
			return result;
		}

		/// <summary>
		/// 申请人姓名，不直接在此表字段添加
		/// </summary>
		public string CreateRealName { get; set; }
		/// <summary>
		/// 机房账户申请用，虚拟字段
		/// </summary>
		public string RoomName { get; set; }
		/// <summary>
		/// 机房账户申请用，虚拟字段
		/// </summary>
		public Guid RoomID { get; set; }

		//实现接口获取view
		public string View => "/trainplan/computerRoom/apply/view.vue";

		//实现接口获取viewData
		public object VueViewData => new { ApplicationID = this.ApplicationID, data = "view" };

		//实现预警接口
		public string WarningUrl => "";

		/// <summary>
		/// Computed once from the type, this gives
		/// TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.Application. Because it is static, it
		/// stays the same when a subclass is used as T.
		/// </summary>
		public static string MessageTypeId { get; } = typeof(Application).FullName;
	}

	/// <summary>
	/// 子表多行数据
	/// </summary>
	public class ApplicationTimeData
	{
		// ID
		public string id { get; set; }

		/// <summary>
		/// Like the other members, this is held as plain text; nothing in this class parses or
		/// checks the time and hour values.
		/// </summary>
		public string name { get; set; }
		//开始时间
		public string beginTime { get; set; }
		//结束时间
		public string endTime { get; set; }
		//培训时间（小时）
		public string timeNumber { get; set; }
	}
}
