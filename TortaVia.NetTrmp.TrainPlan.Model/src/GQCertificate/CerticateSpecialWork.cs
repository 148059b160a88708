/*
 * Converts special-work records between DataRow/DataTable form and a serializable object that
 * carries a name, an order, a year, a delete flag and creator/updater audit fields.
 * DataTableToList maps each row through DataRowToModel in table order. ListToTable produces a
 * nine-column table with the same column names, so a table it builds can be read back into the
 * same values.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.GQCertificate
{
    [Serializable]
    public class CerticateSpecialWork
    {
        public CerticateSpecialWork() { }

        ///<summary>
        ///主键
        ///</summary>
        public Guid ID { get; set; }

        ///<summary>
        ///专项名称
        ///</summary>
        public string Name { get; set; }

        ///<summary>
        ///排序字段
        ///</summary>
        public int? OrderNum { get; set; }

        ///<summary>
        ///年份
        ///</summary>
        public int? Year { get; set; }

        ///<summary>
        ///删除标志:未删除-0,已删除-1
        ///</summary>
        public int DeleteSign { get; set; }

        ///<summary>
        ///创建人
        ///</summary>
        public string Creator { get; set; }

        ///<summary>
        ///创建时间
        ///</summary>
        public DateTime CreateTime { get; set; }

        ///<summary>
        ///修改人
        ///</summary>
        public string UpdateUser { get; set; }

        ///<summary>
        ///修改时间
        ///</summary>
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// Columns are looked up by name, so their order does not matter, but all nine must exist.
        /// DeleteSign and CreateTime are read as non-nullable, so a DBNull in either throws an
        /// InvalidCastException; OrderNum, Year and UpdateTime map DBNull to null.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : CerticateSpecialWork, new()
        {
            var model = new T();
            model.ID = row.Field<Guid>("ID");
            model.Name = row.Field<string>("Name");
            model.OrderNum = row.Field<int?>("OrderNum");
            model.Year = row.Field<int?>("Year");
            model.DeleteSign = row.Field<int>("DeleteSign");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            return model;
        }

        public static List<T> DataTableToList<T>(DataTable dt) where T : CerticateSpecialWork, new()
        {
            // Rows are mapped in index order, so the list keeps the table's order; an empty table
            // gives an empty list.
            var list = new List<T>(dt.Rows.Count);
            for (int n = 0; n < dt.Rows.Count; n++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[n]));
            }
            return list;
        }

        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : CerticateSpecialWork
        {
            var table = new DataTable();
            table.Columns.Add("ID", typeof(System.Guid));
            table.Columns.Add("Name", typeof(System.String));
            table.Columns.Add("OrderNum", typeof(int));
            // Year and OrderNum are nullable on the object but share plain int columns; SetField
            // writes DBNull for a null value.
            table.Columns.Add("Year", typeof(int));
            table.Columns.Add("DeleteSign", typeof(int));
            table.Columns.Add("Creator", typeof(System.String));
            table.Columns.Add("CreateTime", typeof(DateTime));
            table.Columns.Add("UpdateUser", typeof(System.String));
            // UpdateTime may be null and is then stored as DBNull; CreateTime is always written
            // and is DateTime.MinValue on a new object that was never set.
            table.Columns.Add("UpdateTime", typeof(DateTime));

            foreach (var item in list)
            {
                var row = table.NewRow();
                row.SetField("ID", item.ID);
                row.SetField("Name", item.Name);
                row.SetField("OrderNum", item.OrderNum);
                row.SetField("Year", item.Year);
                row.SetField("DeleteSign", item.DeleteSign);
                row.SetField("Creator", item.Creator);
                row.SetField("CreateTime", item.CreateTime);
                row.SetField("UpdateUser", item.UpdateUser);
                row.SetField("UpdateTime", item.UpdateTime);
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
