/*
 * Maps one outside-training cost record between ADO.NET rows and objects: DataRowToModel reads
 * twelve named columns into a new instance, DataTableToList applies it to every row of a table,
 * and ListToTable builds a typed table with the same column names and types. Because both
 * directions agree, a table from ListToTable can be read back by DataTableToList. Among the
 * value-type columns, only UpdateTime accepts a database null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainOut
{
    [Serializable]
    public class Outsidetraining
    {
        public Outsidetraining() { }
        public Guid ID { get; set; }
        public decimal OtherCost { get; set; }
        public int TrainDays { get; set; }
        public decimal TrainHours { get; set; }
        public string ApplyType { get; set; }
        public decimal ActualCost { get; set; }
        public int TotalCost { get; set; }
        public int DelSign { get; set; }
        public string ApplyId { get; set; }
        public DateTime AddTime { get; set; }
        public DateTime? UpdateTime { get; set; }
        public Guid TrainOutId { get; set; }

        /// <summary>
        /// Generic with new() so a derived type can be filled by the same mapping, though
        /// properties it adds stay at their defaults. Field&lt;T&gt; casts strictly: a DBNull in
        /// TrainDays, or a column holding a long instead of an int, throws InvalidCastException,
        /// and a missing column name throws ArgumentException.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : Outsidetraining, new()
        {
            T model = new T();
            model.ID = row.Field<Guid>("ID");
            model.OtherCost = row.Field<decimal>("OtherCost");
            model.TrainDays = row.Field<int>("TrainDays");
            model.TrainHours = row.Field<decimal>("TrainHours");
            model.ApplyType = row.Field<string>("ApplyType");
            model.ActualCost = row.Field<decimal>("ActualCost");
            model.DelSign = row.Field<int>("DelSign");
            model.ApplyId = row.Field<string>("ApplyId");
            model.AddTime = row.Field<DateTime>("AddTime");
            // Read as DateTime? so a DBNull becomes null instead of throwing.
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.TrainOutId = row.Field<Guid>("TrainOutId");
            model.TotalCost = row.Field<int>("TotalCost");
            return model;
        }

        public static List<T> DataTableToList<T>(DataTable dt) where T : Outsidetraining, new()
        {
            // Presized to the row count. An empty table yields an empty list, and a row that fails
            // conversion throws, so no partial list is returned.
            var list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return list;
        }

        /// <summary>
        /// Needs no new() because it only reads properties. A null list or a null element throws
        /// NullReferenceException, and an empty list gives a table with all twelve columns and no
        /// rows.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Outsidetraining
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("ID", typeof(System.Guid));
            dt.Columns.Add("OtherCost", typeof(System.Decimal));
            dt.Columns.Add("TrainDays", typeof(System.Int32));
            dt.Columns.Add("TrainHours", typeof(System.Decimal));
            dt.Columns.Add("ApplyType", typeof(System.String));
            dt.Columns.Add("ActualCost", typeof(System.Decimal));
            dt.Columns.Add("DelSign", typeof(System.Int32));
            dt.Columns.Add("ApplyId", typeof(System.String));
            dt.Columns.Add("AddTime", typeof(System.DateTime));
            // The column is non-nullable DateTime, but SetField stores a null UpdateTime as
            // DBNull, which DataRowToModel reads back as null.
            dt.Columns.Add("UpdateTime", typeof(System.DateTime));
            dt.Columns.Add("TrainOutId", typeof(System.Guid));
            dt.Columns.Add("TotalCost", typeof(System.Int32));
            foreach (var item in list)
            {
                DataRow row = dt.NewRow();
                row.SetField("ID", item.ID);
                row.SetField("OtherCost", item.OtherCost);
                row.SetField("TrainDays", item.TrainDays);
                row.SetField("TrainHours", item.TrainHours);
                row.SetField("ApplyType", item.ApplyType);
                row.SetField("ActualCost", item.ActualCost);
                row.SetField("DelSign", item.DelSign);
                row.SetField("ApplyId", item.ApplyId);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("TrainOutId", item.TrainOutId);
                row.SetField("TotalCost", item.TotalCost);
                dt.Rows.Add(row);
            }
            return dt;
        }
    }
}
