/*
 * Converts TrainTypeDetail records, each naming an entry under a TypeID with an optional order,
 * between DataRow, DataTable and arrays. DataRowToModel reads four columns by property name,
 * DataTableToArray applies it to every row, and ListToTable writes the same four columns so its
 * output can be read back.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.Common
{
    /// <summary>
    /// TrainTypeDetail 实体类
    /// </summary>
    [Serializable]
    public class TrainTypeDetail
    {
        public TrainTypeDetail() { }

        #region Property
        /// <summary>
        /// ID
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// 列车类型ID
        /// </summary>
        public Guid TypeID { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int? OrderNum { get; set; }

        #endregion Property

        #region DataTableToModel
        /// <summary>
        /// 将一个指定的datarow转换为实体对象
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : TrainTypeDetail, new()
        {
            // ID and TypeID must be non-null in the row, since Field<Guid> throws on DBNull;
            // OrderNum is read as int?, so a missing order becomes null instead of failing.
            var model = new T
            {
                ID = row.Field<Guid>("ID"),
                TypeID = row.Field<Guid>("TypeID"),
                Name = row.Field<string>("Name"),
                OrderNum = row.Field<int?>("OrderNum")
            };

            return model;
        }

        /// <summary>
        /// 将一个指定的datatable 转换为实体对象列表
        /// </summary>
        public static T[] DataTableToArray<T>(DataTable dt) where T : TrainTypeDetail, new()
        {
            // The array length equals the row count, so zero rows yield an empty array, and row
            // order is kept.
            var modelArray = new T[dt.Rows.Count];
            for (int n = 0; n < modelArray.Length; n++)
            {
                modelArray[n] = DataRowToModel<T>(dt.Rows[n]);
            }

            return modelArray;
        }

        /// <summary>
        /// 将实体对象列表转换为一个指定的datatable
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainTypeDetail
        {
            DataTable dtReturned = new DataTable();

            dtReturned.Columns.Add(new DataColumn("ID", typeof(Guid)));
            dtReturned.Columns.Add(new DataColumn("TypeID", typeof(Guid)));
            dtReturned.Columns.Add(new DataColumn("Name", typeof(string)));
            // DataColumn cannot take int? as its type, so the column is int and SetField stores a
            // null OrderNum as DBNull.
            dtReturned.Columns.Add(new DataColumn("OrderNum", typeof(int)));

            foreach (var model in list)
            {
                // Each new row starts with the table's schema and is appended only after its four
                // fields are set.
                DataRow dr = dtReturned.NewRow();
                dr.SetField<Guid>("ID", model.ID);
                dr.SetField<Guid>("TypeID", model.TypeID);
                dr.SetField<string>("Name", model.Name);
                dr.SetField<int?>("OrderNum", model.OrderNum);
                dtReturned.Rows.Add(dr);
            }
            return dtReturned;
        }
        #endregion DataTableToModel
    }
}
