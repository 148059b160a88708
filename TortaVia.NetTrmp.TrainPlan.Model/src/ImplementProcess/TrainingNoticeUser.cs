/*
 * Records one user named on a training notice, keyed by NoticeUser and linked to the notice by
 * TrainingNoticeId, and converts it between ADO.NET rows and objects. DataRowToModel reads nine
 * named columns from a row, and DataTableToList calls it for every row in table order. ListToTable
 * writes a list into a fresh table with the same nine names and types, so the result can be read
 * back through DataTableToList. The static methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess
{
    [Serializable]
    public class TrainingNoticeUser
    {
        public TrainingNoticeUser()
        { }

        /// <summary>
        /// NoticeUser is the Guid key of this record, read from and written to a column of the same
        /// name.
        /// </summary>
        public Guid NoticeUser { get; set; }

        public Guid TrainingNoticeId { get; set; }

        public string UserId { get; set; }

        public string UserName { get; set; }

        public string Creator { get; set; }

        public DateTime AddTime { get; set; }

        public string UpdatePerson { get; set; }

        public DateTime? UpdateTime { get; set; }

        public int DelSign { get; set; }

        #region DataRow转为Model对象

        /// <summary>
        /// DataRow转为Model
        /// </summary>
        /// <param name="row">数据行</param>
        public static T DataRowToModel<T>(DataRow row) where T : TrainingNoticeUser, new()
        {
            // NoticeUser, TrainingNoticeId, AddTime and DelSign throw InvalidCastException if the
            // row holds DBNull or a value of another type. UserId, UserName, Creator, UpdatePerson
            // and UpdateTime come back as null, and a missing column name throws
            // ArgumentException.
            T model = new T()
            {
                NoticeUser = row.Field<Guid>("NoticeUser"),
                TrainingNoticeId = row.Field<Guid>("TrainingNoticeId"),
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
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainingNoticeUser, new()
        {
            // Capacity is set to the row count, and rows are read by index, so order is kept. No
            // rows gives an empty list.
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
        /// List<T>转为DataTable
        /// </summary>
        /// <param name="list">集合</param>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainingNoticeUser
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("NoticeUser", typeof(Guid));
            dt.Columns.Add("TrainingNoticeId", typeof(Guid));
            dt.Columns.Add("UserId", typeof(string));
            dt.Columns.Add("UserName", typeof(string));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            // DataColumn cannot take Nullable<DateTime>, so the column is DateTime and a null
            // UpdateTime is stored as DBNull.
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("DelSign", typeof(int));
            foreach (T item in list)
            {
                // Example: an item with UpdatePerson = null and UpdateTime = null is stored with
                // DBNull in both columns, and DataRowToModel returns null for each.
                DataRow row = dt.NewRow();
                row.SetField<Guid>("NoticeUser", item.NoticeUser);
                row.SetField<Guid>("TrainingNoticeId", item.TrainingNoticeId);
                row.SetField<string>("UserId", item.UserId);
                row.SetField<string>("UserName", item.UserName);
                row.SetField<string>("Creator", item.Creator);
                row.SetField<DateTime>("AddTime", item.AddTime);
                row.SetField<string>("UpdatePerson", item.UpdatePerson);
                row.SetField<DateTime?>("UpdateTime", item.UpdateTime);
                row.SetField<int>("DelSign", item.DelSign);
                dt.Rows.Add(row);
            }

            return dt;
        }
        #endregion
    }
}
