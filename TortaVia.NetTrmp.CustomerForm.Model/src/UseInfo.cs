/*
 * Maps form-use records between DataRow/DataTable and UseInfo; each record ties a DirectShareId to
 * an edit form and a view form with a Priority. The nine column names are the same in both
 * directions, so ListToTable output reads back through DataTableToList. The conversions are static
 * and touch only the base properties.
 */
using System;
using System.Data;

namespace TortaVia.NetTrmp.CustomerForm.Model
{
    /// <summary>
    /// 表单使用情况模型类
    /// </summary>
    [Serializable]
    public class UseInfo
    {
        public UseInfo() { }
        /// <summary>
        /// 主键
        /// </summary>
        public Guid UseId { get; set; }
        /// <summary>
        ///直接分享 ID
        /// </summary>
        public Guid DirectShareId { get; set; }
        /// <summary>
        /// 优先级
        /// </summary>
        public int Priority { get; set; }
        /// <summary>
        /// 直接分享名
        /// </summary>
        public string TargetName { get; set; }
        /// <summary>
        /// 编辑表单ID
        /// </summary>
        public Guid EditFormId { get; set; }
        /// <summary>
        /// 查看表单ID
        /// </summary>
        public Guid ViewFormId { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 创建者
        /// </summary>
        public string CreatId { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreatTime { get; set; }

        /// <summary>
        /// 数据行转换为模型类
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row"></param>
        /// <returns></returns>
        public static T DataRowToModel<T>(DataRow row) where T : UseInfo, new()
        {
            // The row must have all nine columns, or Field<T> throws. The Guid, int and DateTime
            // columns cannot be DBNull, since Field<T> throws when reading DBNull into a
            // non-nullable value type. String columns return null.
            var model = new T();
            model.UseId = row.Field<Guid>("UseId");
            model.DirectShareId = row.Field<Guid>("DirectShareId");
            model.Priority = row.Field<int>("Priority");
            model.TargetName = row.Field<string>("TargetName");
            model.EditFormId = row.Field<Guid>("EditFormId");
            model.ViewFormId = row.Field<Guid>("ViewFormId");
            model.Remark = row.Field<string>("Remark");
            model.CreatId = row.Field<string>("CreatId");
            model.CreatTime = row.Field<DateTime>("CreatTime");
            return model;
        }

        /// <summary>
        /// 将数据集转化为泛类型集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<T> DataTableToList<T>(DataTable dt) where T : UseInfo, new()
        {
            // Capacity is set to the row count up front. Rows keep table order, and an empty table
            // gives an empty list.
            System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>(dt.Rows.Count);

            for (int n = 0; n < dt.Rows.Count; n++)
            {
                // Each row goes through DataRowToModel, so one bad row stops the whole conversion
                // with its exception.
                list.Add(DataRowToModel<T>(dt.Rows[n]));
            }
            return list;
        }

        /// <summary>
        /// 实体集合转换为DataTable表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DataTable ListToTable<T>(System.Collections.Generic.IEnumerable<T> list) where T : UseInfo
        {
            // The schema is built fresh on each call and must match the names read by
            // DataRowToModel.
            DataTable table = new DataTable();
            table.Columns.Add("UseId", typeof(Guid));
            table.Columns.Add("DirectShareId", typeof(Guid));
            table.Columns.Add("Priority", typeof(int));
            table.Columns.Add("TargetName", typeof(string));
            table.Columns.Add("EditFormId", typeof(Guid));
            table.Columns.Add("ViewFormId", typeof(Guid));
            table.Columns.Add("Remark", typeof(string));
            table.Columns.Add("CreatId", typeof(string));
            table.Columns.Add("CreatTime", typeof(DateTime));

            // Items are written in enumeration order. A subtype's extra properties are not copied,
            // and an empty sequence gives a table with columns only.
            foreach (T row in list)
            {
                // NewRow only builds a row with this schema; Rows.Add at the end attaches it.
                DataRow r = table.NewRow();
                r.SetField<Guid>("UseId", row.UseId);
                r.SetField<Guid>("DirectShareId", row.DirectShareId);
                r.SetField<int>("Priority", row.Priority);
                r.SetField<string>("TargetName", row.TargetName);
                r.SetField<Guid>("EditFormId", row.EditFormId);
                r.SetField<Guid>("ViewFormId", row.ViewFormId);
                r.SetField<string>("Remark", row.Remark);
                r.SetField<string>("CreatId", row.CreatId);
                r.SetField<DateTime>("CreatTime", row.CreatTime);

                // The row is added only after every field is set, so the table never holds a
                // half-filled row.
                table.Rows.Add(r);
            }

            return table;
        }
    }
}
