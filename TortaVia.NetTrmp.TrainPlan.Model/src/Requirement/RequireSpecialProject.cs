/*
 * Holds a record of ten fields and converts it between ADO.NET rows and entity objects.
 * DataRowToModel reads the named columns into an instance of RequireSpecialProject or a subclass,
 * and DataTableToArray does so for every row in order. ListToTable writes the same ten columns
 * back with matching types, so its output can be read again by DataRowToModel. Only AddDate and
 * OrderNum accept DBNull on the way in; the other value-type columns must be filled.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.Requirement
{
    /// <summary>
    /// 特色项目申报的相关信息实体类
    /// </summary>
   [Serializable]
    public class RequireSpecialProject
    {
        /// <summary>
        /// The public parameterless constructor satisfies the new() constraint on DataRowToModel
        /// and DataTableToArray.
        /// </summary>
        public RequireSpecialProject()
        { }
        #region Model
        /// <summary>
        /// ID
        /// </summary>
        public Guid ID { set; get; }

        /// <summary>
        /// 培训活动ID
        /// </summary>
        public Guid OperationID { set; get; }

        /// <summary>
        /// 添加人
        /// </summary>
        public string Creator { set; get; }

        /// <summary>
        /// 添加日期
        /// </summary>
        public DateTime? AddDate { set; get; }

        /// <summary>
        /// 数据是否失效
        /// </summary>
        public int DelSign { set; get; }

        /// <summary>
        /// 项目名称
        /// </summary>
        public string Name { set; get; }

        /// <summary>
        /// 类型(0:新建；1：修订)
        /// </summary>
        public string Category { set; get; }

        /// <summary>
        /// 价钱(修改项目经费)
        /// </summary>
        public decimal Price { set; get; }

        /// <summary>
        /// 排序
        /// </summary>
        public int? OrderNum { set; get; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { set; get; }


        #endregion Model


        /// <summary>
        /// DataRow类型数据转T类型实体
        /// </summary>
        /// <typeparam name="T">T的类型</typeparam>
        /// <param name="row">DataRow数据行</param>
        /// <returns>T类型实体</returns>
        public static T DataRowToModel<T>(DataRow row) where T : RequireSpecialProject, new()
        {
            // T is created so a subclass caller gets its own type back; only members declared here
            // are assigned.
            var model = new T();
            // ID and OperationID are read as non-nullable Guid, so a DBNull cell in either throws.
            model.ID = row.Field<Guid>("ID");
            model.OperationID = row.Field<Guid>("OperationID");
            model.Creator = row.Field<string>("Creator");
            model.AddDate = row.Field<DateTime?>("AddDate");
            // DelSign is a non-nullable int; a DBNull cell throws.
            model.DelSign = row.Field<int>("DelSign");
            model.Name = row.Field<string>("Name");
            model.Category = row.Field<string>("Category");
            // Price is a non-nullable decimal, so the column must hold decimal values (SQL decimal
            // or money, not float), and a DBNull cell throws.
            model.Price = row.Field<decimal>("Price");
            // Int32? is the same type as int?; a DBNull OrderNum becomes null.
            model.OrderNum = row.Field<Int32?>("OrderNum");
            // Remark, like the other strings, becomes null for a DBNull cell.
            model.Remark = row.Field<string>("Remark");
            return model;
        }

        /// <summary>
        /// DataTable转T类型实体数组
        /// </summary>
        /// <typeparam name="T">T的类型</typeparam>
        /// <param name="dt">DataTable数据表</param>
        /// <returns>T类型实体数组</returns>
        public static T[] DataTableToArray<T>(DataTable dt) where T : RequireSpecialProject, new()
        {
            // Sized from Rows.Count: an empty table gives an empty array, and index i matches row
            // i.
            T[] reValue = new T[dt.Rows.Count];
            for (int i = 0; i < reValue.Length; ++i)
            {
                // An exception from any row aborts the conversion; no partial array is returned.
                reValue[i] = DataRowToModel<T>(dt.Rows[i]);
            }
            return reValue;
        }

        /// <summary>
        /// T类型实体的列表集合 转 DataTable
        /// </summary>
        /// <typeparam name="T">T的类型</typeparam>
        /// <param name="list">T类型实体的列表集合</param>
        /// <returns>DataTable</returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : RequireSpecialProject
        {
            // A fresh table per call; the braces only group the column definitions.
            var dt = new DataTable();
            {
                dt.Columns.Add("ID", typeof(Guid));
                dt.Columns.Add("OperationID", typeof(Guid));
                dt.Columns.Add("Creator", typeof(string));
                dt.Columns.Add("AddDate", typeof(DateTime));
                dt.Columns.Add("DelSign", typeof(int));
                dt.Columns.Add("Name", typeof(string));
                dt.Columns.Add("Category", typeof(string));
                // Price gets a decimal column so DataRowToModel can unbox it as decimal again.
                dt.Columns.Add("Price", typeof(decimal));
                dt.Columns.Add("OrderNum", typeof(int));
                dt.Columns.Add("Remark", typeof(string));
            }
            foreach (var item in list)
            {
                var row = dt.NewRow();
                row.SetField<Guid>("ID", item.ID);
                row.SetField<Guid>("OperationID", item.OperationID);
                row.SetField<string>("Creator", item.Creator);
                row.SetField<DateTime?>("AddDate", item.AddDate);
                row.SetField<int>("DelSign", item.DelSign);
                row.SetField<string>("Name", item.Name);
                row.SetField<string>("Category", item.Category);
                // Price is always written as a value, 0 for an instance where it was never set.
                row.SetField<decimal>("Price", item.Price);
                // A null OrderNum is written as DBNull.Value and reads back as null.
                row.SetField<Int32?>("OrderNum", item.OrderNum);
                row.SetField<string>("Remark", item.Remark);
                // Rows follow the enumeration order of list; an empty list yields a table with no
                // rows.
                dt.Rows.Add(row);
            }

            return dt;
        }
    }

}
