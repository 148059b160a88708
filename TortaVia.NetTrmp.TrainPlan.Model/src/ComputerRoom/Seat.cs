/*
 * Converts seat rows to Seat objects and back. DataRowToModel reads one row by column name,
 * DataTableToList applies it to each row in order, and ListToTable writes the same 10 columns, so
 * its output reads back into equal field values. Each seat points to its room through a
 * non-nullable RoomID and carries a row and column position as plain ints. No method checks these
 * against the room's RowNum or ColumnNum.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom
{
	/// <summary>
	/// 座位信息实体类
	/// </summary>
	[Serializable]
    public class Seat
	{
		/// <summary>
		/// The public parameterless constructor is needed by the new() constraint on DataRowToModel
		/// and DataTableToList.
		/// </summary>
		public Seat()
		{}
		#region Model
		/// <summary>
		/// 主键Id
		/// </summary>
		public Guid SeatID { get; set; }
		/// <summary>
		/// 机房Id
		/// </summary>
		public Guid RoomID { get; set; }
		/// <summary>
		/// 名称
		/// </summary>
		public string SeatName { get; set; }
		/// <summary>
		/// 所属列数
		/// </summary>
		public int SearColumnNum { get; set; }
		/// <summary>
		/// 所属行数
		/// </summary>
		public int SeatRowNum { get; set; }
        /// <summary>
        /// 删除标记：1-已删除
        /// </summary>
        public int DeleteSign { get; set; }
		/// <summary>
		/// 创建人Id
		/// </summary>
		public string Creator { get; set; }
		/// <summary>
		/// 创建时间
		/// </summary>
		public DateTime CreateTime { get; set; }
		/// <summary>
		/// 修改人Id
		/// </summary>
		public string UpdateUser { get; set; }
		/// <summary>
		/// 修改时间
		/// </summary>
		public DateTime? UpdateTime { get; set; }
		#endregion Model

        /// <summary>
        /// Column names are the property names exactly as spelled, including SearColumnNum, and a
        /// mismatch throws ArgumentException. RoomID is a non-nullable Guid here, so a DBNull room
        /// reference throws InvalidCastException. The same applies to SeatID, both position ints,
        /// DeleteSign and CreateTime. Only UpdateTime may be DBNull, which reads as null.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : Seat, new()
        {
            T model = new T();
            model.SeatID = row.Field<Guid>("SeatID");
            model.RoomID = row.Field<Guid>("RoomID");
            model.SeatName = row.Field<string>("SeatName");
            model.SearColumnNum = row.Field<int>("SearColumnNum");
            model.SeatRowNum = row.Field<int>("SeatRowNum");
            model.DeleteSign = row.Field<int>("DeleteSign");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            return model;
        }

        /// <summary>
        /// The capacity is preset to the row count, and rows map in order. An empty table gives an
        /// empty list, and any failing row propagates its exception.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : Seat, new()
        {
            List<T> list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }

            return list;
        }

        /// <summary>
        /// Builds the 10 columns that DataRowToModel reads, with matching names, so the table
        /// round-trips through DataTableToList.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Seat
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("SeatID", typeof(Guid));
            dt.Columns.Add("RoomID", typeof(Guid));
            dt.Columns.Add("SeatName", typeof(string));
            dt.Columns.Add("SearColumnNum", typeof(int));
            dt.Columns.Add("SeatRowNum", typeof(int));
            dt.Columns.Add("DeleteSign", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));

            foreach (T item in list)
            {
                DataRow row = dt.NewRow();
                row.SetField("SeatID", item.SeatID);
                row.SetField("RoomID", item.RoomID);
                row.SetField("SeatName", item.SeatName);
                row.SetField("SearColumnNum", item.SearColumnNum);
                row.SetField("SeatRowNum", item.SeatRowNum);
                row.SetField("DeleteSign", item.DeleteSign);
                row.SetField("Creator", item.Creator);
                row.SetField("CreateTime", item.CreateTime);
                row.SetField("UpdateUser", item.UpdateUser);
                // SetField turns a null UpdateTime into DBNull.Value, which DataRowToModel maps
                // back to null.
                row.SetField("UpdateTime", item.UpdateTime);

                // The row becomes part of the table only when added. Rows keep the list's
                // enumeration order, and a null list throws.
                dt.Rows.Add(row);
            }

            return dt;
        }
    }
}
