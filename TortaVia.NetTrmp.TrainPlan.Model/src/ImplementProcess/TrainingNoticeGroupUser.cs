/*
 * Represents one user's membership in a notice group, tied to the group through GroupId, and
 * converts it to and from ADO.NET data. DataRowToModel fills a new instance from nine named
 * columns of a row, and DataTableToList applies it to every row. ListToTable produces a new table
 * with those nine columns, using the same names and types, so its output reads back through
 * DataTableToList unchanged. The static methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess
{
    [Serializable]
    public class TrainingNoticeGroupUser
    {
        public TrainingNoticeGroupUser()
        { }

        /// <summary>
        /// GroupUserId keys this membership record, while GroupId holds the Guid of the group it
        /// belongs to.
        /// </summary>
        public Guid GroupUserId { get; set; }
        public Guid GroupId { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
        public string Creator { get; set; }
        public DateTime AddTime { get; set; }
        public string UpdatePerson { get; set; }
        public DateTime? UpdateTime { get; set; }
        public int DelSign { get; set; }

        #region DataRow转为Model对象
        /// <summary>
        ///  DataRow转为Model对象
        /// </summary>
        /// <param name="row">数据行</param>
        public static T DataRowToModel<T>(DataRow row) where T : TrainingNoticeGroupUser, new()
        {
            // Both Guids, AddTime and DelSign throw InvalidCastException on DBNull or on a
            // differently typed value, since Field<T> does not convert. UserId, UserName, Creator,
            // UpdatePerson and UpdateTime become null, and a missing column name throws
            // ArgumentException.
            T model = new T()
            {
                GroupUserId = row.Field<Guid>("GroupUserId"),
                GroupId = row.Field<Guid>("GroupId"),
                UserId = row.Field<string>("UserId"),
                UserName = row.Field<string>("UserName"),
                Creator = row.Field<string>("Creator"),
                AddTime = row.Field<DateTime>("AddTime"),
                UpdatePerson = row.Field<string>("UpdatePerson"),
                UpdateTime = row.Field<DateTime?>("UpdateTime"),
                DelSign = row.Field<int>("DelSign")
            };
            return model;
        }
        #endregion

        #region DataTable转为List<T>
        /// <summary>
        ///  DataTable转为List<T>
        /// </summary>
        /// <param name="dt">数据集</param>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainingNoticeGroupUser, new()
        {
            // Capacity equals the row count, and rows are read by index in table order. An empty
            // table gives an empty list.
            List<T> list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return list;
        }
        #endregion

        #region List<T>转为DataTable
        /// <summary>
        ///  List<T>转为DataTable
        /// </summary>
        /// <param name="list">集合</param>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainingNoticeGroupUser
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("GroupUserId", typeof(Guid));
            dt.Columns.Add("GroupId", typeof(Guid));
            dt.Columns.Add("UserId", typeof(string));
            dt.Columns.Add("UserName", typeof(string));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            // A column cannot be typed Nullable<DateTime>, so UpdateTime uses DateTime and stores
            // DBNull when the property is null.
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("DelSign", typeof(int));

            foreach (T item in list)
            {
                // Example: an item with UserName = null and UpdateTime = null yields a row with
                // DBNull in both columns, which DataRowToModel reads back as null.
                DataRow row = dt.NewRow();
                row.SetField<Guid>("GroupUserId", item.GroupUserId);
                row.SetField<Guid>("GroupId", item.GroupId);
                row.SetField<string>("UserId", item.UserId);
                row.SetField<string>("UserName", item.UserName);
                row.SetField<string>("Creator", item.Creator);
                row.SetField<DateTime>("AddTime", item.AddTime);
                row.SetField<string>("UpdatePerson", item.UpdatePerson);
                row.SetField<DateTime?>("UpdateTime", item.UpdateTime);
                row.SetField<int>("DelSign", item.DelSign);
                // Only Rows.Add puts the row into the table, in the Added state.
                dt.Rows.Add(row);
            }

            return dt;
        }
        #endregion
    }
}
