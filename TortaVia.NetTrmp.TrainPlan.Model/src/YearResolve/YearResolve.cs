/*
 * Converts annual-breakdown header records between DataRow/DataTable form and YearResolve objects.
 * DataRowToModel reads one row by column name, and DataTableToList applies it to every row in
 * table order. ListToTable builds a new table with the same ten column names, so a table it
 * returns can be read back by DataTableToList. The generic constraint allows a subclass with a
 * parameterless constructor to be filled by the same mapping.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.YearResolve
{
    /// <summary>
    /// YearResolve:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class YearResolve
    {
        public YearResolve()
        { }
        #region Model

        /// <summary>
        /// 年度分解主键
        /// </summary>
        public Guid PlanResolveId { get; set; }
        /// <summary>
        /// 年度计划主键
        /// </summary>
        public Guid PlanDetailId { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime AddTime { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        public string UpdatePerson { get; set; }
        /// <summary>
        /// 是否删除（1为正常，0为删除）
        /// </summary>
        public int DelSign { get; set; }
        /// <summary>
        /// 责任人
        /// </summary>
        public string ChanrgerId { get; set; }
        /// <summary>
        /// 期次
        /// </summary>
        public int PeriodNum { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int? OrderNumber { get; set; }
        #endregion Model

        #region DataRow转实体以及集合相关方法
        /// <summary>
        ///   将Datarow转化为实体对象
        /// </summary>
        /// <typeparam name="T">继承于YearResolve为参数的泛型类</typeparam>
        /// <param name="row">存储了实体数据的Datarow对象</param>
        /// <returns>由Datarow生成的实体对象</returns>
        public static T DataRowToModel<T>(DataRow row) where T : YearResolve, new()
        {
            // A new T comes from its parameterless constructor; only the ten members below are
            // set.
            T model = new T();
            // PlanResolveId, PlanDetailId, AddTime, DelSign and PeriodNum are read as non-nullable
            // types, so DBNull in any of them throws InvalidCastException. UpdateTime, OrderNumber
            // and the strings become null instead. Field<T> unboxes, so PeriodNum held as long
            // also throws.
            model.PlanResolveId = row.Field<Guid>("PlanResolveId");
            model.PlanDetailId = row.Field<Guid>("PlanDetailId");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.DelSign = row.Field<int>("DelSign");
            model.ChanrgerId = row.Field<string>("ChanrgerId");
            // A row needs a concrete PeriodNum; an OrderNumber of DBNull is allowed and gives
            // null.
            model.PeriodNum = row.Field<int>("PeriodNum");
            model.OrderNumber = row.Field<int?>("OrderNumber");
            return model;
        }

        /// <summary>
        /// 将DataTable里的每一行数据依次转化为实体对象并存储到List泛型集合里
        /// </summary>
        /// <typeparam name="T">继承于YearResolve为参数的泛型类</typeparam>
        /// <param name="dt">包含多个实体数据的DataTable对象</param>
        /// <returns>由List泛型集合存储的实体对象</returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : YearResolve, new()
        {
            // Rows are converted in order into a list presized to the row count; an empty table
            // returns an empty list, and one bad row ends the whole call.
            List<T> list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return list;
        }

        /// <summary>
        /// 将list泛型集合转化为DataTable
        /// </summary>
        /// <typeparam name="T">继承于YearResolve为参数的泛型类</typeparam>
        /// <param name="list">存储了多个实体数据的List泛型集合对象</param>
        /// <returns>由List泛型集合生成的DataTable对象</returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : YearResolve
        {
            DataTable table = new DataTable();
            // UpdateTime and OrderNumber columns are declared as plain DateTime and int because
            // DataColumn does not accept Nullable types; their nulls are stored as DBNull.
            table.Columns.Add("PlanResolveId", typeof(Guid));
            table.Columns.Add("PlanDetailId", typeof(Guid));
            table.Columns.Add("Creator", typeof(string));
            table.Columns.Add("AddTime", typeof(DateTime));
            table.Columns.Add("UpdateTime", typeof(DateTime));
            table.Columns.Add("UpdatePerson", typeof(string));
            table.Columns.Add("DelSign", typeof(int));
            table.Columns.Add("ChanrgerId", typeof(string));
            table.Columns.Add("PeriodNum", typeof(int));
            table.Columns.Add("OrderNumber", typeof(int));
            foreach (var item in list)
            {
                DataRow row = table.NewRow();
                row.SetField("PlanResolveId", item.PlanResolveId);
                row.SetField("PlanDetailId", item.PlanDetailId);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                row.SetField("DelSign", item.DelSign);
                row.SetField("ChanrgerId", item.ChanrgerId);
                row.SetField("PeriodNum", item.PeriodNum);
                // A null OrderNumber is written as DBNull, and a value such as 3 is stored as int
                // 3; DataRowToModel reads both back unchanged.
                row.SetField("OrderNumber", item.OrderNumber);
                // No primary key is declared, so items sharing a PlanResolveId are all appended;
                // an empty sequence gives a table with columns but no rows.
                table.Rows.Add(row);
            }
            return table;
        }
        #endregion DataRow转实体以及集合相关方法
    }

}
