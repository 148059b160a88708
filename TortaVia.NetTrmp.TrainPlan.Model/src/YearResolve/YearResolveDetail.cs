/*
 * Converts annual-breakdown detail records between DataRow/DataTable form and YearResolveDetail
 * objects, which extend CustomerFormBase. The mapping covers the twenty-two columns read in
 * DataRowToModel. Three of these columns, ViewFormId, EditFormId and ExtendData, fill inherited
 * members. DataTableToList runs DataRowToModel over each row in table order. ListToTable writes
 * the same twenty-two column names, so its output can be read back through DataTableToList. The
 * static methods are declared new, so calls made through YearResolveDetail bind to these versions
 * rather than any inherited static of the same name.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.YearResolve
{
    /// <summary>
    /// YearResolveDetail:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class YearResolveDetail : CustomerForm.Model.CustomerFormBase
    {
        public YearResolveDetail()
        { }

        #region Model      

        /// <summary>
        /// 年度分解计划ID
        /// </summary>
        public Guid ResolveDetailId { get; set; }
        /// <summary>
        /// 年度分解主键
        /// </summary>
        public Guid PlanResolveId { get; set; }
        public string Creator { get; set; }
        /// <summary>
        /// Read with Field&lt;DateTime&gt;, so a DBNull AddTime makes DataRowToModel throw; the
        /// same holds for DelSign.
        /// </summary>
        public DateTime AddTime { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string UpdatePerson { get; set; }
        public int DelSign { get; set; }
        public string ChanrgerId { get; set; }
        public int? AuditState { get; set; }
        public string TrainObject { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string ClassManagerId { get; set; }
        public string TrainTarger { get; set; }
        public string HostUnitId { get; set; }
        public string TrainName { get; set; }
        public string ApplyId { get; set; }
        public string AppyTel { get; set; }
        /// <summary>
        /// Nullable here, unlike PeriodNum on YearResolve, so a detail row may leave it DBNull and
        /// receive null.
        /// </summary>
        public int? PeriodNum { get; set; }

        public string PlanNumber { get; set; }
        /// <summary>
        /// OrderNumber and PlanType are neither read by DataRowToModel nor written by ListToTable.
        /// After conversion from a row they stay 0, and ListToTable output has no column for them.
        /// </summary>
        public int OrderNumber { get; set; }
        public int PlanType { get; set; }
        #endregion Model

        #region DataRow转实体以及集合相关方法
        /// <summary>
        ///   将Datarow转化为实体对象
        /// </summary>
        /// <typeparam name="T">继承于YearResolveDetail为参数的泛型类</typeparam>
        /// <param name="row">存储了实体数据的Datarow对象</param>
        /// <returns>由Datarow生成的实体对象</returns>
        public static new T DataRowToModel<T>(DataRow row) where T : YearResolveDetail, new()
        {
            // A new T comes from its parameterless constructor; only the twenty-two members below
            // are set, and any other member keeps its default.
            T model = new T();
            // Field<T> unboxes exactly, so each column's runtime type must match. ResolveDetailId,
            // PlanResolveId, AddTime and DelSign throw on DBNull. AuditState, StartDate, EndDate,
            // PeriodNum, UpdateTime and the strings become null.
            model.ResolveDetailId = row.Field<Guid>("ResolveDetailId");
            model.PlanResolveId = row.Field<Guid>("PlanResolveId");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.DelSign = row.Field<int>("DelSign");
            model.AuditState = row.Field<int?>("AuditState");
            model.TrainObject = row.Field<string>("TrainObject");
            model.StartDate = row.Field<DateTime?>("StartDate");
            model.EndDate = row.Field<DateTime?>("EndDate");
            model.ClassManagerId = row.Field<string>("ClassManagerId");
            model.TrainTarger = row.Field<string>("TrainTarger");
            model.HostUnitId = row.Field<string>("HostUnitId");
            model.TrainName = row.Field<string>("TrainName");
            model.ApplyId = row.Field<string>("ApplyId");
            model.AppyTel = row.Field<string>("AppyTel");
            model.PeriodNum = row.Field<int?>("PeriodNum");
            // ViewFormId and EditFormId are read as non-nullable Guid, so each row must hold a
            // value in both; DBNull in either throws InvalidCastException.
            model.ViewFormId = row.Field<Guid>("ViewFormId");
            model.EditFormId = row.Field<Guid>("EditFormId");
            model.ExtendData = row.Field<string>("ExtendData");
            model.PlanNumber = row.Field<string>("PlanNumber");
            return model;
        }

        /// <summary>
        /// 将DataTable里的每一行数据依次转化为实体对象并存储到List泛型集合里
        /// </summary>
        /// <typeparam name="T">继承于YearResolveDetail为参数的泛型类</typeparam>
        /// <param name="dt">包含多个实体数据的DataTable对象</param>
        /// <returns>由List泛型集合存储的实体对象</returns>
        public static new List<T> DataTableToList<T>(DataTable dt) where T : YearResolveDetail, new()
        {
            // The list is presized to the row count and filled in row order; this call resolves to
            // the DataRowToModel<T> declared in this class. An empty table yields an empty list.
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
        /// <typeparam name="T">继承于YearResolveDetail为参数的泛型类</typeparam>
        /// <param name="list">存储了多个实体数据的List泛型集合对象</param>
        /// <returns>由List泛型集合生成的DataTable对象</returns>
        public static new DataTable ListToTable<T>(IEnumerable<T> list) where T : YearResolveDetail
        {
            // DataColumn does not accept Nullable types, so the columns for nullable members
            // (UpdateTime, AuditState, StartDate, EndDate, PeriodNum) use plain int or DateTime,
            // and SetField stores their nulls as DBNull.
            DataTable table = new DataTable();
            table.Columns.Add("ResolveDetailId", typeof(Guid));
            table.Columns.Add("PlanResolveId", typeof(Guid));
            table.Columns.Add("Creator", typeof(string));
            table.Columns.Add("AddTime", typeof(DateTime));
            table.Columns.Add("UpdateTime", typeof(DateTime));
            table.Columns.Add("UpdatePerson", typeof(string));
            table.Columns.Add("DelSign", typeof(int));
            table.Columns.Add("AuditState", typeof(int));
            table.Columns.Add("TrainObject", typeof(string));
            table.Columns.Add("StartDate", typeof(DateTime));
            table.Columns.Add("EndDate", typeof(DateTime));
            table.Columns.Add("ClassManagerId", typeof(string));
            table.Columns.Add("TrainTarger", typeof(string));
            table.Columns.Add("HostUnitId", typeof(string));
            table.Columns.Add("TrainName", typeof(string));
            table.Columns.Add("ApplyId", typeof(string));
            table.Columns.Add("AppyTel", typeof(string));
            table.Columns.Add("PeriodNum", typeof(int));
            table.Columns.Add("ViewFormId", typeof(Guid));
            table.Columns.Add("EditFormId", typeof(Guid));
            table.Columns.Add("ExtendData", typeof(string));
            table.Columns.Add("PlanNumber", typeof(string));
            foreach (var item in list)
            {
                DataRow row = table.NewRow();
                row.SetField("ResolveDetailId", item.ResolveDetailId);
                row.SetField("PlanResolveId", item.PlanResolveId);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                row.SetField("DelSign", item.DelSign);
                // A null AuditState is written as DBNull, and DataRowToModel turns it back into
                // null; a value such as 2 round-trips as 2.
                row.SetField("AuditState", item.AuditState);
                row.SetField("TrainObject", item.TrainObject);
                row.SetField("StartDate", item.StartDate);
                row.SetField("EndDate", item.EndDate);
                row.SetField("ClassManagerId", item.ClassManagerId);
                row.SetField("TrainTarger", item.TrainTarger);
                row.SetField("HostUnitId", item.HostUnitId);
                row.SetField("TrainName", item.TrainName);
                row.SetField("ApplyId", item.ApplyId);
                row.SetField("AppyTel", item.AppyTel);
                row.SetField("PeriodNum", item.PeriodNum);
                // The inherited form identifiers and ExtendData are written here, so a table from
                // this method supplies the three columns DataRowToModel requires.
                row.SetField("ViewFormId", item.ViewFormId);
                row.SetField("EditFormId", item.EditFormId);
                row.SetField("ExtendData", item.ExtendData);
                row.SetField("PlanNumber", item.PlanNumber);
                // No primary key is declared, so items with the same ResolveDetailId are all
                // appended; an empty sequence gives a table with the twenty-two columns and no
                // rows.
                table.Rows.Add(row);
            }
            return table;
        }

        #endregion DataRow转实体以及集合相关方法
    }
}
