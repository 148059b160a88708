/*
 * Stores one start and end time pair for a plan detail and converts such records between ADO.NET
 * rows and objects. DataRowToModel reads four named columns into a new instance, and
 * DataTableToList applies it row by row. ListToTable writes a fresh four-column table under the
 * same names, so its output reads back. Both times are nullable, so either may be absent.
 */
using System;
using System.Collections.Generic;
using System.Data;

using System.Collections;

namespace TortaVia.NetTrmp.TrainPlan.Model.PlanYear
{
    /// <summary>
    /// 计划执行时间
    /// </summary>
    [Serializable]
    public class PlanYearTimes
    {
        public PlanYearTimes()
        { }
        /// <summary>
        /// 计划执行时间Id
        /// </summary>
        public Guid PlanYearTimeId { get; set; }
        /// <summary>
        /// 计划明细表Id
        /// </summary>
        public Guid PlanYearDetailId { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? StartTime { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? EndTime { get; set; }

        #region 本地扩展方法


        /// <summary>
        /// 行转换到实体
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : PlanYearTimes, new()
        {
            T model = new T();
            // The two Guid ids throw InvalidCastException on DBNull or a non-Guid value, and a
            // missing column throws ArgumentException.
            model.PlanYearTimeId = row.Field<Guid>("PlanYearTimeId");
            model.PlanYearDetailId = row.Field<Guid>("PlanYearDetailId");
            // A DBNull start or end time becomes null instead of throwing.
            model.StartTime = row.Field<DateTime?>("StartTime");
            model.EndTime = row.Field<DateTime?>("EndTime");

            return model;
        }

        /// <summary>
        /// 将表中的所有行转换为对象列表
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : PlanYearTimes, new()
        {
            // Capacity equals the row count, and the list keeps the table's row order; an empty
            // table gives an empty list.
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
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : PlanYearTimes
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("PlanYearTimeId", typeof(Guid));
            dt.Columns.Add("PlanYearDetailId", typeof(Guid));
            dt.Columns.Add("StartTime", typeof(DateTime));
            dt.Columns.Add("EndTime", typeof(DateTime));

            foreach (T model in list)
            {
                DataRow row = dt.NewRow();
                row.SetField("PlanYearTimeId", model.PlanYearTimeId);
                row.SetField("PlanYearDetailId", model.PlanYearDetailId);
                // A null StartTime or EndTime is stored as DBNull and reads back as null, so these
                // values come back unchanged after ListToTable followed by DataTableToList.
                row.SetField("StartTime", model.StartTime);
                row.SetField("EndTime", model.EndTime);

                dt.Rows.Add(row);
            }
            return dt;
        }


        #endregion
    }
}
