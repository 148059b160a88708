/*
 * Maps one entry of a payee list (user, real name, amount, order and year) between ADO.NET rows
 * and a typed model. DataRowToModel reads a row by column name, and DataTableToArray fills an
 * array from every row in order. ListToTable builds the reverse table with the same twelve
 * columns, so its output loads back unchanged. Unlike the form models, this class has no base
 * type, no interface and no view members.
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
	/// 发放工资名单
	/// 模型
	/// </summary>
	[Serializable]
	public class SalaryReceive
	{
		/// <summary>
		/// Sets nothing, so CreateTime is DateTime.MinValue and Id is Guid.Empty until assigned.
		/// </summary>
		public SalaryReceive()
		{
		}

		/// <summary>
		/// Id
		/// </summary>		
		public Guid Id { get; set; }
		public int DeleteSign { get; set; }
		/// <summary>
		/// 创建人
		/// </summary>		
		public string Creator { get; set; }
		/// <summary>
		/// 创建时间
		/// </summary>		
		public DateTime CreateTime { get; set; }
		/// <summary>
		/// 修改人
		/// </summary>		
		public string UpdateUser { get; set; }
		/// <summary>
		/// 修改时间
		/// </summary>		
		public DateTime? UpdateTime { get; set; }
		/// <summary>
		/// 年份
		/// </summary>		
		public int? Year { get; set; }
		public decimal? Cost { get; set; }
		public string Username { get; set; }
		public string RealName { get; set; }
		public int? OrderNum { get; set; }
		/// <summary>
		/// Because this is nullable, a row without a CostID loads as null and is written back as
		/// DBNull.
		/// </summary>
		public Guid? CostID { get; set; }

		/// <summary>
		/// Only Id, DeleteSign and CreateTime are non-nullable, and a DBNull in any of them throws.
		/// The other nine columns come back as null when their cells are empty. A missing column
		/// throws ArgumentException.
		/// </summary>
		public static T DataRowToModel<T>(DataRow row) where T : SalaryReceive, new()
		{
			T model = new T();
			model.Id = row.Field<Guid>("Id");
			model.DeleteSign = row.Field<int>("DeleteSign");
			model.Creator = row.Field<string>("Creator");
			model.CreateTime = row.Field<DateTime>("CreateTime");
			model.UpdateUser = row.Field<string>("UpdateUser");
			model.UpdateTime = row.Field<DateTime?>("UpdateTime");
			model.Year = row.Field<int?>("Year");
			model.Cost = row.Field<decimal?>("Cost");
			model.Username = row.Field<string>("Username");
			model.RealName = row.Field<string>("RealName");
			model.OrderNum = row.Field<int?>("OrderNum");
			model.CostID = row.Field<Guid?>("CostID");
			return model;
		}

		/// <summary>
		/// The array length equals the row count, and row order is kept, so an empty table gives an
		/// empty array.
		/// </summary>
		public static T[] DataTableToArray<T>(DataTable dt) where T : SalaryReceive, new()
		{
			T[] result = new T[dt.Rows.Count];
			for (int i = 0; i < result.Length; i++)
				result[i] = DataRowToModel<T>(dt.Rows[i]);
			return result;
		}

		/// <summary>
		/// All twelve columns are added before any NewRow so every row has the full schema. An
		/// empty sequence yields a table with columns but no rows, and null nullable values are
		/// stored as DBNull.
		/// </summary>
		public static DataTable ListToTable<T>(IEnumerable<T> list) where T : SalaryReceive
		{
			var result = new DataTable();
			result.Columns.Add("Id", typeof(Guid));
			result.Columns.Add("DeleteSign", typeof(int));
			result.Columns.Add("Creator", typeof(string));
			result.Columns.Add("CreateTime", typeof(DateTime));
			result.Columns.Add("UpdateUser", typeof(string));
			result.Columns.Add("UpdateTime", typeof(DateTime));
			result.Columns.Add("Year", typeof(int));
			result.Columns.Add("Cost", typeof(decimal));
			result.Columns.Add("Username", typeof(string));
			result.Columns.Add("RealName", typeof(string));
			result.Columns.Add("OrderNum", typeof(int));
			result.Columns.Add("CostID", typeof(Guid));
			foreach (var item in list)
			{
				var row = result.NewRow();
				row.SetField("Id", item.Id);
				row.SetField("DeleteSign", item.DeleteSign);
				row.SetField("Creator", item.Creator);
				row.SetField("CreateTime", item.CreateTime);
				row.SetField("UpdateUser", item.UpdateUser);
				row.SetField("UpdateTime", item.UpdateTime);
				row.SetField("Year", item.Year);
				row.SetField("Cost", item.Cost);
				row.SetField("Username", item.Username);
				row.SetField("RealName", item.RealName);
				row.SetField("OrderNum", item.OrderNum);
				row.SetField("CostID", item.CostID);
				result.Rows.Add(row);
			}
			return result;
		}

	}
}
