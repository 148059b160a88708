/*
 * Holds one notice group record, with a name and an ordering number, and converts it to and from
 * ADO.NET data. DataRowToModel reads the eight columns of a row by name, and DataTableToList runs
 * it over each row of a table. ListToTable writes a list into a new table with the same eight
 * column names and types, so the two directions round-trip. No state is shared between the static
 * methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess
{
    [Serializable]
    public class TrainingNoticeGroup
    {
        public TrainingNoticeGroup()
        {
        }

        public Guid GroupId { get; set; }

        public string GroupName { get; set; }

        public int OrderNum { get; set; }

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
        public static T DataRowToModel<T>(DataRow row) where T : TrainingNoticeGroup, new()
        {
            // Field<T> only unboxes, so GroupId, OrderNum, AddTime and DelSign must be non-null
            // and of the exact type, or InvalidCastException is thrown. GroupName, Creator,
            // UpdatePerson and UpdateTime return null for DBNull, and a missing column throws
            // ArgumentException.
            T model = new T()
            {
                GroupId = row.Field<Guid>("GroupId"),
                GroupName = row.Field<string>("GroupName"),
                OrderNum = row.Field<int>("OrderNum"),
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
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainingNoticeGroup, new()
        {
            // The list is pre-sized to the row count. A table with no rows yields an empty list,
            // and the order of the list follows the table's rows.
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
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainingNoticeGroup
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("GroupId", typeof(Guid));
            dt.Columns.Add("GroupName", typeof(string));
            dt.Columns.Add("OrderNum", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            // Declared as DateTime because column types cannot be nullable. A null UpdateTime is
            // written as DBNull, which new columns allow by default.
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("DelSign", typeof(int));

            foreach (T item in list)
            {
                // Example: an item with OrderNum = 3 and UpdateTime = null becomes a row holding 3
                // and DBNull, and DataRowToModel reads them back as 3 and null.
                DataRow row = dt.NewRow();
                row.SetField<Guid>("GroupId", item.GroupId);
                row.SetField<string>("GroupName", item.GroupName);
                row.SetField<int>("OrderNum", item.OrderNum);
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
