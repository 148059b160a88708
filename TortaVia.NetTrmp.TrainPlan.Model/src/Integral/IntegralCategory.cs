/*
 * Maps category rows to typed objects and back using four columns: an int ID, an optional int
 * ParentId and two strings. DataTableToList converts each row through DataRowToModel. ListToTable
 * produces a table with the same column names for the reverse direction, so the two round-trip.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.Model.Integral
{
    /// <summary>
    /// 积分分类(实体对象)
    /// </summary>
    [Serializable]
    public class IntegralCategory
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public IntegralCategory()
        { }
        /// <summary>
        /// 积分分类ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 父级ID
        /// </summary>
        public int? ParentId { get; set; }

        /// <summary>
        /// 分类名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }



        /// <summary>
        /// 将DataRow转换到模型
        /// </summary> 
        public static T DataRowToModel<T>(DataRow row) where T : IntegralCategory, new()
        {
            T entity = new T();
            // ID must be a non-null int column, or Field throws InvalidCastException.
            entity.ID = row.Field<int>("ID");
            // ParentId is read as nullable, so a DBNull parent becomes null. Nothing checks that
            // it matches an existing ID or that parent links form no cycle.
            entity.ParentId = row.Field<int?>("ParentId");
            entity.Name = row.Field<string>("Name");
            entity.Remark = row.Field<string>("Remark");

            return entity;

        }

        /// <summary>
        /// 将DataTable转换到模型列表
        /// </summary> 
        public static List<T> DataTableToList<T>(DataTable dt) where T : IntegralCategory, new()
        {
            // Sized to the row count, in row order, and an empty table gives an empty list.
            var modelList = new List<T>(dt.Rows.Count);
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                modelList.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return modelList;
        }

        /// <summary>
        /// 将模型列表转换到DataTable
        /// </summary> 
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : IntegralCategory
        {
            var listTable = new DataTable();
            listTable.Columns.Add("ID", typeof(int));
            // The column is plain int, yet entities with a null ParentId still fit because
            // SetField writes DBNull for them.
            listTable.Columns.Add("ParentId", typeof(int));
            listTable.Columns.Add("Name", typeof(string));
            listTable.Columns.Add("Remark", typeof(string));
            // An empty sequence returns columns only, and a null sequence or a null entry throws
            // NullReferenceException.
            foreach (T entity in list)
            {
                var row = listTable.NewRow();
                row.SetField<int>("ID", entity.ID);
                row.SetField<int?>("ParentId", entity.ParentId);
                row.SetField<string>("Name", entity.Name);
                row.SetField<string>("Remark", entity.Remark);
                listTable.Rows.Add(row);
            }
            return listTable;
        }
    }
}
