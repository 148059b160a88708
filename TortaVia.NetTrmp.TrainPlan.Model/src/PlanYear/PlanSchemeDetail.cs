/*
 * Holds one detail line of a plan scheme, carrying its own PlanSchemeDetailId alongside a
 * PlanSchemeId, and converts it to and from ADO.NET rows. DataRowToModel reads twelve named
 * columns, DataTableToList maps each row of a table in order through it, and ListToTable writes
 * the same twelve columns back. Because the names and types agree, ListToTable output can be fed
 * straight to DataTableToList. Unlike the scheme type, this class has no audit members.
 */
using System;
using System.Collections.Generic;
using System.Data;


namespace TortaVia.NetTrmp.TrainPlan.Model.PlanYear
{
    /// <summary>
    /// 计划方案明细表
    /// </summary>
    [Serializable]
    public class PlanSchemeDetail
    {
        #region 获取/设置 字段值

        /// <summary>
        /// 编号
        /// </summary>
        public Guid PlanSchemeDetailId { get; set; }

        /// <summary>
        /// 方案id
        /// </summary>
        public Guid PlanSchemeId { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// 申请单位
        /// </summary>
        public string ApplyUnitId { get; set; }

        /// <summary>
        /// 实施单位
        /// </summary>
        public string ImpleUnitId { get; set; }

        /// <summary>
        /// 文件id
        /// </summary>
        public Guid? FileId { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public String Remark { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public String Creator { get; set; }

        /// <summary>
        /// 新增时间
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// 删除标记，是否删除
        /// </summary>
        public int DelSign { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public String UpdatePerson { get; set; }
        #endregion

        #region DataRow 和 DataTable 和 List 转换关键方法

        /// <summary>
        /// 将 DataRow 转化为model
        /// </summary>
        public static T DataRowToModel<T>(DataRow row)
            where T : PlanSchemeDetail, new()
        {
            // T may be any subclass with a parameterless constructor; only the twelve base columns
            // are filled.
            T model = new T();

            // Non-nullable reads (both ids, AddTime, DelSign) throw InvalidCastException on
            // DBNull, and an absent column name throws ArgumentException.
            model.PlanSchemeDetailId = row.Field<Guid>("PlanSchemeDetailId");
            model.PlanSchemeId = row.Field<Guid>("PlanSchemeId");
            model.Name = row.Field<String>("Name");
            model.ApplyUnitId = row.Field<String>("ApplyUnitId");
            model.ImpleUnitId = row.Field<String>("ImpleUnitId");
            // FileId is read as Guid?, so a row without an attached file gives null instead of
            // throwing.
            model.FileId = row.Field<Guid?>("FileId");
            model.Remark = row.Field<String>("Remark");
            model.Creator = row.Field<String>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.DelSign = row.Field<int>("DelSign");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<String>("UpdatePerson");

            return model;
        }

        /// <summary>
        /// 将 DataTable 转化为model列表
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt)
            where T : PlanSchemeDetail, new()
        {
            // An empty table yields an empty list; the list is presized so adding rows does not
            // reallocate.
            var view = new List<T>(dt.Rows.Count);

            // Row order is kept, and the first row that fails conversion ends the call with its
            // exception.
            for (int i = 0; i < dt.Rows.Count; i++)
                view.Add(DataRowToModel<T>(dt.Rows[i]));

            return view;
        }

        /// <summary>
        /// 将 model列表 转化为DataTable
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list)
            where T : PlanSchemeDetail
        {
            // Column names here must stay identical to those read in DataRowToModel, or a table
            // built here cannot be read back.
            var dt = new DataTable();

            dt.Columns.Add("PlanSchemeDetailId", typeof(Guid));
            dt.Columns.Add("PlanSchemeId", typeof(Guid));
            dt.Columns.Add("Name", typeof(String));
            dt.Columns.Add("ApplyUnitId", typeof(String));
            dt.Columns.Add("ImpleUnitId", typeof(String));
            // FileId is declared as a plain Guid column; DBNull is allowed by default, so a null
            // FileId still fits.
            dt.Columns.Add("FileId", typeof(Guid));
            dt.Columns.Add("Remark", typeof(String));
            dt.Columns.Add("Creator", typeof(String));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("DelSign", typeof(int));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(String));

            // An empty sequence gives a table with the full schema and zero rows.
            foreach (var model in list)
            {
                var row = dt.NewRow();

                row.SetField("PlanSchemeDetailId", model.PlanSchemeDetailId);
                row.SetField("PlanSchemeId", model.PlanSchemeId);
                row.SetField("Name", model.Name);
                row.SetField("ApplyUnitId", model.ApplyUnitId);
                row.SetField("ImpleUnitId", model.ImpleUnitId);
                // SetField writes DBNull.Value when FileId has no value, and null strings such as
                // Remark are written as DBNull too.
                row.SetField("FileId", model.FileId);
                row.SetField("Remark", model.Remark);
                row.SetField("Creator", model.Creator);
                row.SetField("AddTime", model.AddTime);
                row.SetField("DelSign", model.DelSign);
                row.SetField("UpdateTime", model.UpdateTime);
                row.SetField("UpdatePerson", model.UpdatePerson);

                // Rows are appended in enumeration order, so table index matches the input order.
                dt.Rows.Add(row);
            }

            return dt;
        }
        #endregion     
    }
}
