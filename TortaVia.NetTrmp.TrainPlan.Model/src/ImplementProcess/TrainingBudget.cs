/*
 * Maps one budget entry of a training program between ADO.NET rows and typed objects, in both
 * directions. DataRowToModel reads one row by column name, and DataTableToList calls it once for
 * each row. ListToTable builds a new table whose column names and types match what DataRowToModel
 * reads, so its output can be read back unchanged. The three static methods share no state, and
 * the generic parameter lets a derived type with a parameterless constructor be filled without
 * extra code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;


namespace TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess
{
    [Serializable]
    public class TrainingBudget
    {
        public TrainingBudget()
        { }

        public Guid TrainingBudgetId { get; set; }

        public Guid TrainingProgramId { get; set; }

        /// <summary>
        /// Nullable, so a database null survives the round trip: Field&lt;Guid?&gt; returns null
        /// for DBNull, and SetField writes DBNull for null.
        /// </summary>
        public Nullable<Guid> CostTypeId { get; set; }

        public Nullable<decimal> Cost { get; set; }

        public string Remark { get; set; }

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
        public static T DataRowToModel<T>(DataRow row) where T : TrainingBudget, new()
        {
            // Field<T> unboxes without converting, so each column must hold exactly the stated
            // type. A missing column name throws ArgumentException. DBNull in AddTime, DelSign or
            // either Guid key throws InvalidCastException, while Cost, CostTypeId, UpdateTime and
            // the strings come back as null.
            T model = new T()
            {
                TrainingBudgetId = row.Field<Guid>("TrainingBudgetId"),
                TrainingProgramId = row.Field<Guid>("TrainingProgramId"),
                CostTypeId = row.Field<Nullable<Guid>>("CostTypeId"),
                Cost = row.Field<Nullable<decimal>>("Cost"),
                Remark = row.Field<string>("Remark"),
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
        /// DataTable转为List<T>
        /// </summary>
        /// <param name="dt">数据表</param>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainingBudget, new()
        {
            // The capacity is set to the row count so the list never regrows, and an empty table
            // gives an empty list.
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
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainingBudget
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("TrainingBudgetId", typeof(Guid));
            dt.Columns.Add("TrainingProgramId", typeof(Guid));
            // A DataColumn type cannot be Nullable<T>, so CostTypeId, Cost and UpdateTime use the
            // plain type and hold DBNull when the property is null.
            dt.Columns.Add("CostTypeId", typeof(Guid));
            dt.Columns.Add("Cost", typeof(decimal));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("DelSign", typeof(int));
            foreach (T item in list)
            {
                // NewRow gives a row with this table's schema, and it joins the table only at
                // Rows.Add, in the Added state. Example: an item with Cost = null is stored as
                // DBNull, and DataRowToModel turns it back into null.
                DataRow row = dt.NewRow();
                row.SetField<Guid>("TrainingBudgetId", item.TrainingBudgetId);
                row.SetField<Guid>("TrainingProgramId", item.TrainingProgramId);
                row.SetField<Nullable<Guid>>("CostTypeId", item.CostTypeId);
                row.SetField<Nullable<decimal>>("Cost", item.Cost);
                row.SetField<string>("Remark", item.Remark);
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
