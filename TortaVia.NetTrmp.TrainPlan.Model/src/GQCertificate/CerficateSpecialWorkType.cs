/*
 * Maps special-work-type records between ADO.NET DataRow/DataTable form and a plain serializable
 * object, in both directions. DataTableToList walks the table's rows in order and passes each one
 * to DataRowToModel, which reads six columns by name. ListToTable builds a new six-column table
 * and appends one row per item, so its output can be read back by the other two methods.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.GQCertificate
{
    [Serializable]
    public class CerficateSpecialWorkType
    {
        public CerficateSpecialWorkType() { }

        ///<summary>
        ///主键
        ///</summary>
        public Guid ID { get; set; }

        ///<summary>
        ///专项Id
        ///</summary>
        public Guid OperationID { get; set; }

        ///<summary>
        ///工种名称
        ///</summary>
        public string Name { get; set; }

        ///<summary>
        ///工种类型
        ///</summary>
        public string Category { get; set; }

        ///<summary>
        ///排序字段
        ///</summary>
        public int? OrderNum { get; set; }

        ///<summary>
        ///备注
        ///</summary>
        public string Remark { get; set; }
        /// <summary>
        /// Generic over T so that a subclass can be filled, but only the six base properties are
        /// set. A missing column throws. A DBNull in ID or OperationID throws because Guid is not
        /// nullable, while Name, Category, Remark and OrderNum come back as null.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : CerficateSpecialWorkType, new()
        {
            var model = new T();
            model.ID = row.Field<Guid>("ID");
            model.OperationID = row.Field<Guid>("OperationID");
            model.Name = row.Field<string>("Name");
            model.Category = row.Field<string>("Category");
            model.OrderNum = row.Field<int?>("OrderNum");
            model.Remark = row.Field<string>("Remark");
            return model;
        }

        public static List<T> DataTableToList<T>(DataTable dt) where T : CerficateSpecialWorkType, new()
        {
            // Capacity is preset to the row count, and an empty table yields an empty list.
            var list = new List<T>(dt.Rows.Count);
            for (int n = 0; n < dt.Rows.Count; n++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[n]));
            }
            return list;
        }

        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : CerficateSpecialWorkType
        {
            var table = new DataTable();
            table.Columns.Add("ID", typeof(System.Guid));
            table.Columns.Add("OperationID", typeof(System.Guid));
            table.Columns.Add("Name", typeof(System.String));
            table.Columns.Add("Category", typeof(System.String));
            table.Columns.Add("OrderNum", typeof(int));
            table.Columns.Add("Remark", typeof(System.String));

            foreach (var item in list)
            {
                var row = table.NewRow();
                row.SetField("ID", item.ID);
                row.SetField("OperationID", item.OperationID);
                row.SetField("Name", item.Name);
                row.SetField("Category", item.Category);
                // A null OrderNum is stored as DBNull in the int column.
                row.SetField("OrderNum", item.OrderNum);
                row.SetField("Remark", item.Remark);
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
