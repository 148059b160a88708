/*
 * Holds one training-device row and converts it to and from ADO.NET in the same way as the other
 * models here. DataRowToModel fills one object by column name, and DataTableToList does that for
 * every row in table order. ListToTable writes objects back into a new table whose eleven columns
 * match what DataRowToModel reads. Unlike the audited models, it has no approval state and no page
 * members.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining
{
    [Serializable]
	public class TrainingDevice
    {
		/// <summary>
		/// 设备Id
		/// </summary>
		public Guid DeviceId { get; set; }
		/// <summary>
		/// 设备名称
		/// </summary>
		public string DeviceName { get; set; }
		/// <summary>
		/// 组织负责人
		/// </summary>
		public string Company { get; set; }
		/// <summary>
		/// 组织负责人名称
		/// </summary>
		public string CompanyName { get; set; }
		/// <summary>
		/// 是否开机
		/// </summary>
		public int IsTurnOn { get; set; }
		/// <summary>
		/// 年份
		/// </summary>
		public int YearInfo { get; set; }
		public string Creator { get; set; }
		public DateTime AddTime { get; set; }
		public string UpdatePerson { get; set; }
		public DateTime? UpdateTime { get; set; }
		public int DelSign { get; set; }


		/// <summary>
		/// 静态转换方法 DataRow ==> Model
		/// </summary>
		public static T DataRowToModel<T>(DataRow row) where T : TrainingDevice, new()
		{
			// Each property is read from the column of the same name. A DBNull in DeviceId,
			// IsTurnOn, YearInfo, AddTime or DelSign throws InvalidCastException, while DBNull
			// string columns and a DBNull UpdateTime become null.
			T model = new T();
			model.DeviceId = row.Field<Guid>("DeviceId");
			model.DeviceName = row.Field<string>("DeviceName");
			model.Company = row.Field<string>("Company");
			model.CompanyName = row.Field<string>("CompanyName");
			model.IsTurnOn = row.Field<int>("IsTurnOn");
			model.YearInfo = row.Field<int>("YearInfo");
			model.Creator = row.Field<string>("Creator");
			model.AddTime = row.Field<DateTime>("AddTime");
			model.UpdatePerson = row.Field<string>("UpdatePerson");
			model.UpdateTime = row.Field<DateTime?>("UpdateTime");
			model.DelSign = row.Field<int>("DelSign");

			return model;
		}


		/// <summary>
		/// 静态转换方法 DataTable ==> Model List
		/// </summary>
		public static List<T> DataTableToList<T>(DataTable dt) where T : TrainingDevice, new()
		{
			// Capacity equals the row count, so a table with no rows gives an empty list.
			var modelList = new List<T>(dt.Rows.Count);
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				T model = DataRowToModel<T>(dt.Rows[i]);
				modelList.Add(model);
			}

			return modelList;
		}


		/// <summary>
		/// 静态转换方法 Model List ==> DataTable
		/// </summary>
		public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainingDevice
		{
			// All columns are declared before any row is created, because NewRow takes its schema
			// from the table as it is at that moment. The UpdateTime column is plain DateTime, and
			// a null UpdateTime is stored as DBNull.
			DataTable dt = new DataTable();
			dt.Columns.Add("DeviceId",typeof(Guid));
			dt.Columns.Add("DeviceName",typeof(string));
			dt.Columns.Add("Company",typeof(string));
			dt.Columns.Add("CompanyName",typeof(string));
			dt.Columns.Add("IsTurnOn",typeof(int));
			dt.Columns.Add("YearInfo",typeof(int));
			dt.Columns.Add("Creator",typeof(string));
			dt.Columns.Add("AddTime",typeof(DateTime));
			dt.Columns.Add("UpdatePerson",typeof(string));
			dt.Columns.Add("UpdateTime",typeof(DateTime));
			dt.Columns.Add("DelSign",typeof(int));
			foreach (var item in list)
			{
				var row = dt.NewRow();
				row.SetField<Guid>("DeviceId",item.DeviceId);
				row.SetField<string>("DeviceName",item.DeviceName);
				row.SetField<string>("Company",item.Company);
				row.SetField<string>("CompanyName",item.CompanyName);
				row.SetField<int>("IsTurnOn",item.IsTurnOn);
				row.SetField<int>("YearInfo",item.YearInfo);
				row.SetField<string>("Creator",item.Creator);
				row.SetField<DateTime>("AddTime",item.AddTime);
				row.SetField<string>("UpdatePerson",item.UpdatePerson);
				row.SetField<DateTime?>("UpdateTime",item.UpdateTime);
				row.SetField<int>("DelSign",item.DelSign);
				dt.Rows.Add(row);
			}
			// The returned rows have RowState Added, and an empty input gives only the schema.
			return dt;
		}
	}
}
