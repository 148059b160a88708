/*
 * Ties a run-class record to a plan year and a plan detail, with a state code, creator, timestamps
 * and a delete flag, and converts such records between ADO.NET rows and objects. DataRowToModel
 * reads nine named columns into a new instance, and DataTableToList applies it to each row in
 * order. ListToTable builds a fresh nine-column table with the same names, so its rows can be read
 * back. Calls share no state.
 */
using System;
using System.Collections.Generic;
using System.Data;

using System.Collections;

namespace TortaVia.NetTrmp.TrainPlan.Model.PlanYear
{
    /// <summary>
    /// 执行班级表
    /// </summary>
    [Serializable]
    public class PlanYearRunClass
    {
        /// <summary>
        /// Sets RunClassState to 0, the value an int property already defaults to. DataRowToModel
        /// replaces it with the row's value.
        /// </summary>
        public PlanYearRunClass()
        {
            this.RunClassState = 0;
        }
        /// <summary>
        /// 执行班级Id
        /// </summary>
        public Guid RunClassId { get; set; }
        /// <summary>
        /// 计划年份Id
        /// </summary>
        public Guid PlanYearId { get; set; }
        /// <summary>
        /// 计划明细Id
        /// </summary>
        public Guid PlanYearDetailId { get; set; }
        /// <summary>
        /// 执行班级状态
        /// </summary>
        public int RunClassState { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime AddTime { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// 更新人
        /// </summary>
        public string UpdatePerson { get; set; }
        /// <summary>
        /// 是否删除
        /// </summary>
        public int DelSign { get; set; }

        #region 本地扩展方法


        /// <summary>
        /// 行转换到实体
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : PlanYearRunClass, new()
        {
            T model = new T();
            // The three Guid ids, RunClassState, AddTime and DelSign must hold non-null values of
            // exactly those types, or Field<T> throws InvalidCastException. A missing column
            // throws ArgumentException.
            model.RunClassId = row.Field<Guid>("RunClassId");
            model.PlanYearId = row.Field<Guid>("PlanYearId");
            model.PlanYearDetailId = row.Field<Guid>("PlanYearDetailId");
            model.RunClassState = row.Field<int>("RunClassState");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            // Only UpdateTime and the two string columns accept DBNull, which arrives as null.
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.DelSign = row.Field<int>("DelSign");
            return model;
        }

        /// <summary>
        /// 将表中的所有行转换为对象列表
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : PlanYearRunClass, new()
        {
            // Capacity equals the row count. Rows are converted in index order, and an exception
            // from any row propagates with no partial result.
            var list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return list;
        }

        /// <summary>
        /// 将泛型集合类转换成DataTable
        /// </summary>
        /// <typeparam name="T">集合项类型</typeparam>
        /// <param name="list">集合</param>
        /// <returns>数据集(表)</returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : PlanYearRunClass
        {
            // A new table with no key on each call, so repeated RunClassId values are all added.
            // Names must match DataRowToModel for the output to convert back.
            DataTable dt = new DataTable();
            dt.Columns.Add("RunClassId", typeof(Guid));
            dt.Columns.Add("PlanYearId", typeof(Guid));
            dt.Columns.Add("PlanYearDetailId", typeof(Guid));
            dt.Columns.Add("RunClassState", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));

            foreach (T model in list)
            {
                DataRow row = dt.NewRow();

                row.SetField("RunClassId", model.RunClassId);
                row.SetField("PlanYearId", model.PlanYearId);
                row.SetField("PlanYearDetailId", model.PlanYearDetailId);
                row.SetField("RunClassState", model.RunClassState);
                row.SetField("Creator", model.Creator);
                // AddTime is non-nullable and written as is, while a null UpdateTime on the next
                // line becomes DBNull in the cell.
                row.SetField("AddTime", model.AddTime);
                row.SetField("UpdateTime", model.UpdateTime);
                row.SetField("UpdatePerson", model.UpdatePerson);
                row.SetField("DelSign", model.DelSign);

                dt.Rows.Add(row);
            }
            return dt;
        }


        #endregion
    }
}
