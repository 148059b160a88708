/*
 * Converts room-type rows to RoomType objects and back. DataRowToModel reads one row by column
 * name, DataTableToList maps each row in order, and ListToTable writes the same 9 column names, so
 * its output can be read back. The constructor sets the enable flag to 1 for instances built in
 * code. Row mapping overwrites both defaults with the stored values.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom
{
    /// <summary>
    /// 机房类型
    /// </summary>
    [Serializable]
    public class RoomType
    {
        /// <summary>
        /// IsEnable starts at 1, so a type created in code is enabled unless changed. OrderNum = 0
        /// matches the int default anyway. DataRowToModel replaces both with the row's values.
        /// </summary>
        public RoomType()
        {
            IsEnable = 1;
            OrderNum = 0;
        }

        #region Model
        /// <summary>
        /// 机房类型id
        /// </summary>
        public Guid RoomTypeID { get; set; }
        /// <summary>
        /// 类型名称
        /// </summary>
        public string RoomTypeName { get; set; }
        /// <summary>
        /// 是否可用：1可用
        /// </summary>
        public int IsEnable { get; set; }
        public int OrderNum { get; set; }
        /// <summary>
        /// 创建人id
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 修改人id
        /// </summary>
        public string UpdateUser { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// 删除标记：1已删
        /// </summary>
        public int DeleteSign { get; set; }
        #endregion Model

        /// <summary>
        /// Each column is read by name, and a missing one throws ArgumentException. UpdateTime is
        /// the only nullable field and becomes null on DBNull. A DBNull in RoomTypeID, IsEnable,
        /// OrderNum, CreateTime or DeleteSign throws InvalidCastException.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : RoomType, new()
        {
            T model = new T();
            model.RoomTypeID = row.Field<Guid>("RoomTypeID");
            model.RoomTypeName = row.Field<string>("RoomTypeName");
            model.IsEnable = row.Field<int>("IsEnable");
            model.OrderNum = row.Field<int>("OrderNum");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.DeleteSign = row.Field<int>("DeleteSign");
            return model;
        }

        /// <summary>
        /// The list is presized to the row count, and the models follow row order. An empty table
        /// gives an empty list, and one failing row fails the whole call.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : RoomType, new()
        {
            List<T> list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }

            return list;
        }

        /// <summary>
        /// Creates the 9 columns that DataRowToModel reads, so the resulting table can go straight
        /// back through DataTableToList.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : RoomType
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("RoomTypeID", typeof(Guid));
            dt.Columns.Add("RoomTypeName", typeof(string));
            dt.Columns.Add("IsEnable", typeof(int));
            dt.Columns.Add("OrderNum", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("DeleteSign", typeof(int));

            foreach (T item in list)
            {
                DataRow row = dt.NewRow();
                row.SetField("RoomTypeID", item.RoomTypeID);
                row.SetField("RoomTypeName", item.RoomTypeName);
                row.SetField("IsEnable", item.IsEnable);
                row.SetField("OrderNum", item.OrderNum);
                row.SetField("Creator", item.Creator);
                row.SetField("CreateTime", item.CreateTime);
                row.SetField("UpdateUser", item.UpdateUser);
                // A null UpdateTime is stored as DBNull.Value by SetField. The non-nullable
                // DateTime column still accepts it because DataColumn allows DBNull by default.
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("DeleteSign", item.DeleteSign);

                // The row joins the table only when added, in the order list yields items. A null
                // list throws.
                dt.Rows.Add(row);
            }

            return dt;
        }
    }
}
