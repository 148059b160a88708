/*
 * Maps form records between DataRow/DataTable and FormInfo, using the same seven column names in
 * both directions, so a table made by ListToTable reads back through DataTableToList.
 * DataRowToModel and DataTableToList can create any FormInfo subtype that has a parameterless
 * constructor, but they fill only the base properties.
 */
using System;
using System.Data;

namespace TortaVia.NetTrmp.CustomerForm.Model
{
    /// <summary>
    /// 表单模型类
    /// </summary>
    [Serializable]
    public class FormInfo
    {
        public FormInfo() { }

        /// <summary>
        /// FormId
        /// </summary>
        public Guid FormId { get; set; }
        /// <summary>
        /// 表单名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 表单内容
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// 状态
        /// 0: 无效
        /// 1：有效、可被调用
        /// 2：有效不可被调用
        /// </summary>
        public int State { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 创建者
        /// </summary>
        public string Creater { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreatTime { get; set; }

        /// <summary>
        /// DataRow 转 Model
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row"></param>
        /// <returns></returns>
        public static T DataRowToModel<T>(DataRow row) where T:FormInfo,new()
        {
            // Every named column must exist in the row, or Field<T> throws. FormId, State and
            // CreatTime are value types, so Field<T> also throws when their cell is DBNull. String
            // columns give null for DBNull.
            var model = new T();
            model.FormId = row.Field<Guid>("FormId");
            model.Name = row.Field<string>("Name");
            model.Content = row.Field<string>("Content");
            model.State = row.Field<int>("State");
            model.Remark = row.Field<string>("Remark");
            model.Creater = row.Field<string>("Creater");
            model.CreatTime = row.Field<DateTime>("CreatTime");

            return model;
        }
        /// <summary>
        /// 将数据集转化为泛类型集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<T> DataTableToList<T>(DataTable dt) where T : FormInfo,new()
        {
            // Capacity is preset to the row count. Rows are converted in table order, and an empty
            // table gives an empty list.
            System.Collections.Generic.List<T> modelList = new System.Collections.Generic.List<T>(dt.Rows.Count);
            for (int n = 0; n < dt.Rows.Count; n++)
            {
                modelList.Add(DataRowToModel<T>(dt.Rows[n]));
            }
            return modelList;
        }
        /// <summary>
        /// 实体集合转换为DataTable表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DataTable ListToTable<T>(System.Collections.Generic.IEnumerable<T> list) where T : FormInfo
        {
            // Column names and types mirror the properties read by DataRowToModel; renaming one
            // side breaks the round trip.
            DataTable table = new DataTable();
            table.Columns.Add("FormId", typeof(Guid));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Content", typeof(string));
            table.Columns.Add("State", typeof(int));
            table.Columns.Add("Remark", typeof(string));
            table.Columns.Add("Creater", typeof(string));
            table.Columns.Add("CreatTime", typeof(DateTime));

            // An empty sequence yields a table with the columns and no rows. Only FormInfo
            // properties are written, so a subtype's extra fields are dropped.
            foreach (T row in list)
            {
                // NewRow takes this table's schema; the row becomes part of the table only when
                // Rows.Add runs.
                DataRow r = table.NewRow();
                r.SetField<Guid>("FormId", row.FormId);
                r.SetField<string>("Name", row.Name);
                r.SetField<string>("Content", row.Content);
                r.SetField<int>("State", row.State);
                r.SetField<string>("Remark", row.Remark);
                r.SetField<string>("Creater", row.Creater);
                r.SetField<DateTime>("CreatTime", row.CreatTime);

                table.Rows.Add(r);
            }

            return table;
        }

    }
}
