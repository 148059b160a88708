/*
 * Converts between ADO.NET rows and Book objects for data-access code. DataRowToModel copies one
 * row's fourteen columns into a new model by column name. DataTableToList applies it to every row
 * in table order. ListToTable goes the other way, building a new table with the same column names
 * and types, so its output reads back through DataTableToList.
 */
using System;
using System.Data;
using System.Collections.Generic;
namespace TortaVia.NetTrmp.TrainPlan.Model.PlanCost
{
    /// <summary>
    /// 实体类PlanCostBookInfo 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class Book
    {
        /// <summary>
        /// Required by the new() constraint on the reader methods; a fresh Book holds Guid.Empty
        /// ids, zero numbers, null strings and DateTime.MinValue for CreateTime.
        /// </summary>
        public Book() { }
        #region Model
        /// <summary>
        /// 主键(编制材料编号)
        /// </summary>
        public Guid MaterialId { get; set; }
        /// <summary>
        /// 年度
        /// </summary>
        public int Year { get; set; }
        /// <summary>
        /// 计划类型:1.年度 2.季度 3.月度
        /// </summary>
        public int ProjType { get; set; }
        /// <summary>
        /// 计划ID
        /// </summary>
        public Guid ProjId { get; set; }
        /// <summary>
        /// 出版社
        /// </summary>
        public string Press { get; set; }
        /// <summary>
        /// 资料名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 单价
        /// </summary>
        public decimal Cost { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public int Number { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 删除标识
        /// </summary>
        public int DeleteSign { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        public string UpdateUser { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        #endregion Model

        #region

        /// <summary>
        /// T may be a type derived from Book, but only the Book columns are filled, and any extra
        /// members of T keep their defaults. Every named column must exist in the row, or the
        /// lookup throws ArgumentException.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : Book, new()
        {
            T model = new T();

            // Field<T> unboxes the stored value. A DBNull in a non-nullable column such as
            // MaterialId, Year or Cost throws InvalidCastException, and so does a stored type that
            // differs from the one asked for, such as a long read as int.
            model.MaterialId = row.Field<Guid>("MaterialId");
            model.Year = row.Field<int>("Year");
            model.ProjType = row.Field<int>("ProjType");
            model.ProjId = row.Field<Guid>("ProjId");
            model.Press = row.Field<string>("Press");
            model.Name = row.Field<string>("Name");
            model.Cost = row.Field<decimal>("Cost");
            model.Number = row.Field<int>("Number");
            model.Remark = row.Field<string>("Remark");
            model.DeleteSign = row.Field<int>("DeleteSign");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            // Read as DateTime? so that a DBNull becomes null rather than throwing; the string
            // columns above behave the same way.
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");

            return model;
        }

        public static List<T> DataTableToList<T>(DataTable dt) where T : Book, new()
        {
            // Presized to the row count so the list never regrows; a table with no rows yields an
            // empty list, and a null table throws NullReferenceException here.
            List<T> listModel = new List<T>(dt.Rows.Count);
            for (int n = 0; n < dt.Rows.Count; n++)
            {
                listModel.Add(DataRowToModel<T>(dt.Rows[n]));
            }
            return listModel;
        }

        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Book
        {
            // SetField finds columns by name, so all fourteen must be declared before the loop or
            // it throws ArgumentException; an empty sequence still returns the full set of columns
            // with no rows.
            DataTable dt = new DataTable();
            dt.Columns.Add("MaterialId", typeof(Guid));
            dt.Columns.Add("Year", typeof(int));
            dt.Columns.Add("ProjType", typeof(int));
            dt.Columns.Add("ProjId", typeof(Guid));
            dt.Columns.Add("Press", typeof(string));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Cost", typeof(decimal));
            dt.Columns.Add("Number", typeof(int));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("DeleteSign", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            foreach (var model in list)
            {
                var row = dt.NewRow();
                row.SetField("MaterialId", model.MaterialId);
                row.SetField("Year", model.Year);
                row.SetField("ProjType", model.ProjType);
                row.SetField("ProjId", model.ProjId);
                row.SetField("Press", model.Press);
                row.SetField("Name", model.Name);
                row.SetField("Cost", model.Cost);
                row.SetField("Number", model.Number);
                row.SetField("Remark", model.Remark);
                row.SetField("DeleteSign", model.DeleteSign);
                row.SetField("Creator", model.Creator);
                row.SetField("CreateTime", model.CreateTime);
                row.SetField("UpdateUser", model.UpdateUser);
                // The column is plain DateTime; SetField stores a null UpdateTime as DBNull, which
                // DataRowToModel later turns back into null.
                row.SetField("UpdateTime", model.UpdateTime);

                dt.Rows.Add(row);
            }
            return dt;
        }

        #endregion
    }
}
