/*
 * Converts machine-room rows to typed Room objects and back, and defines RoomModel, a plain holder
 * for per-user usage figures. Room.DataRowToModel maps one DataRow by column name, and
 * DataTableToList applies it to each row in order. ListToTable writes the same 24 column names, so
 * its output can be read back by DataTableToList. The two RoomModel lists on Room are outside both
 * conversions. They stay null after DataRowToModel, and ListToTable drops them.
 */
using System;
using System.Data;
using System.Collections.Generic;
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom
{
	/// <summary>
	/// 机房信息实体类
	/// </summary>
	[Serializable]
    public class Room : CustomerFormBase
	{
		/// <summary>
		/// The public parameterless constructor is what the new() constraint in DataRowToModel and
		/// DataTableToList needs to create T.
		/// </summary>
		public Room()
		{}
		#region Model
		/// <summary>
		/// 主键Id
		/// </summary>
		public Guid RoomID { get; set; }
		/// <summary>
		/// 机房名称
		/// </summary>
		public string RoomName { get; set; }
		/// <summary>
		/// 公司Id
		/// </summary>
		public string CompanyID { get; set; }
		/// <summary>
		/// 公司name
		/// </summary>
		public string CompanyName { get; set; }
		/// <summary>
		/// 行数
		/// </summary>
		public int RowNum { get; set; }
		/// <summary>
		/// 列数
		/// </summary>
		public int ColumnNum { get; set; }
		/// <summary>
		/// 负责人Id
		/// </summary>
		public string ManagerID { get; set; }
		/// <summary>
		/// 负责人姓名
		/// </summary>
		public string ManagerName { get; set; }
		/// <summary>
		/// 地址
		/// </summary>
		public string Address { get; set; }
		/// <summary>
		/// 座位数量
		/// </summary>
		public int AvailableCount { get; set; }
		public int OrderNum { get; set; }
		/// <summary>
		/// 备注
		/// </summary>
		public string Remark { get; set; }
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
        /// <summary>
        /// StartTime and EndTime are carried as strings in both conversions. Neither method parses
        /// or checks their format.
        /// </summary>
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        /// <summary>
        /// 机房类型
        /// </summary>
        public Guid? RoomTypeID { get; set; }
        /// <summary>
        /// 机房类型
        /// </summary>
        public string RoomTypeName { get; set; }
        #endregion Model

        /// <summary>
        /// Every property is read by column name with Field&lt;T&gt;. A missing column throws
        /// ArgumentException. The non-nullable columns RoomID, RowNum, ColumnNum, AvailableCount,
        /// OrderNum, DeleteSign, CreateTime, ViewFormId and EditFormId throw InvalidCastException
        /// on DBNull. Only UpdateTime and RoomTypeID can come back as null. The inherited form
        /// fields are read partway through, which is harmless because every lookup is by name.
        /// RecordList and RecordGroupList are not touched here and remain null.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : Room, new()
        {
            T model = new T();
            model.RoomID = row.Field<Guid>("RoomID");
            model.RoomName = row.Field<string>("RoomName");
            model.CompanyID = row.Field<string>("CompanyID");
            model.CompanyName = row.Field<string>("CompanyName");
            model.RowNum = row.Field<int>("RowNum");
            model.ColumnNum = row.Field<int>("ColumnNum");
            model.ManagerID = row.Field<string>("ManagerID");
            model.ManagerName = row.Field<string>("ManagerName");
            model.Address = row.Field<string>("Address");
            model.AvailableCount = row.Field<int>("AvailableCount");
            model.ViewFormId = row.Field<Guid>("ViewFormId");
            model.EditFormId = row.Field<Guid>("EditFormId");
            model.ExtendData = row.Field<string>("ExtendData");
            model.OrderNum = row.Field<int>("OrderNum");
            model.Remark = row.Field<string>("Remark");
            model.DeleteSign = row.Field<int>("DeleteSign");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.StartTime = row.Field<string>("StartTime");
            model.EndTime = row.Field<string>("EndTime");
            model.RoomTypeID = row.Field<Guid?>("RoomTypeID");
            model.RoomTypeName = row.Field<string>("RoomTypeName");
            return model;
        }

        /// <summary>
        /// The list's capacity is preset to the row count, so adding one model per row never
        /// resizes it. An empty table gives an empty list. An exception on any row propagates, and
        /// no partial list is returned.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : Room, new()
        {
            List<T> list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }

            return list;
        }

        /// <summary>
        /// Creates 24 columns, one for each read in DataRowToModel, including the three inherited
        /// form fields. The column order differs from the read order, which does not matter because
        /// both sides use names. UpdateTime and RoomTypeID get non-nullable column types, but
        /// DataColumn accepts DBNull by default.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Room
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("RoomID", typeof(Guid));
            dt.Columns.Add("RoomName", typeof(string));
            dt.Columns.Add("CompanyID", typeof(string));
            dt.Columns.Add("CompanyName", typeof(string));
            dt.Columns.Add("RowNum", typeof(int));
            dt.Columns.Add("ColumnNum", typeof(int));
            dt.Columns.Add("ManagerID", typeof(string));
            dt.Columns.Add("ManagerName", typeof(string));
            dt.Columns.Add("Address", typeof(string));
            dt.Columns.Add("AvailableCount", typeof(int));
            dt.Columns.Add("OrderNum", typeof(int));
            dt.Columns.Add("ViewFormId", typeof(Guid));
            dt.Columns.Add("EditFormId", typeof(Guid));
            dt.Columns.Add("ExtendData", typeof(string));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("DeleteSign", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("StartTime", typeof(string));
            dt.Columns.Add("EndTime", typeof(string));
            dt.Columns.Add("RoomTypeID", typeof(Guid));
            dt.Columns.Add("RoomTypeName", typeof(string));

            foreach (T item in list)
            {
                DataRow row = dt.NewRow();
                row.SetField("RoomID", item.RoomID);
                row.SetField("RoomName", item.RoomName);
                row.SetField("CompanyID", item.CompanyID);
                row.SetField("CompanyName", item.CompanyName);
                row.SetField("RowNum", item.RowNum);
                row.SetField("ColumnNum", item.ColumnNum);
                row.SetField("ManagerID", item.ManagerID);
                row.SetField("ManagerName", item.ManagerName);
                row.SetField("Address", item.Address);
                row.SetField("AvailableCount", item.AvailableCount);
                row.SetField("OrderNum", item.OrderNum);
                row.SetField("ViewFormId", item.ViewFormId);
                row.SetField("EditFormId", item.EditFormId);
                row.SetField("ExtendData", item.ExtendData);
                row.SetField("Remark", item.Remark);
                row.SetField("DeleteSign", item.DeleteSign);
                row.SetField("Creator", item.Creator);
                row.SetField("CreateTime", item.CreateTime);
                row.SetField("UpdateUser", item.UpdateUser);
                // A null UpdateTime, and a null RoomTypeID two lines below, are written as
                // DBNull.Value by SetField. DataRowToModel reads them back as null.
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("StartTime", item.StartTime);
                row.SetField("EndTime", item.EndTime);
                row.SetField("RoomTypeID", item.RoomTypeID);
                row.SetField("RoomTypeName", item.RoomTypeName);

                // The row joins the table only here. Rows appear in the order list yields items,
                // and RecordList and RecordGroupList are not written anywhere.
                dt.Rows.Add(row);
            }

            return dt;
        }

        /// <summary>
        /// 机房使用记录
        /// </summary>
        public List<RoomModel> RecordList { get; set; }
        /// <summary>
        /// 机房使用记录（按机房分组）
        /// </summary>
        public List<RoomModel> RecordGroupList { get; set; }
    }

    /// <summary>
    /// A data holder with no conversion methods, used as the element type of Room.RecordList and
    /// Room.RecordGroupList. Its values are filled by callers, not by any mapping in this file.
    /// DateInternal is in hours as a double, so a 90-minute session is 1.5.
    /// </summary>
    public class RoomModel
    {
        /// <summary>
        /// 用户名字
        /// </summary>
        public string RealName { get; set; }
        /// <summary>
        /// 用户账号
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 使用时间（单位小时）
        /// </summary>
        public double DateInternal { get; set; }
        /// <summary>
        /// 使用座位数
        /// </summary>
        public int SeatNum { get; set; }
        /// <summary>
        /// 机房总座位数
        /// </summary>
        public int SumSeat { get; set; }
    }
}
