/*
 * Links a record id to a PlanYearDetailId with a creator, a delete flag and timestamps, and
 * converts such records between ADO.NET rows and objects. DataRowToModel reads seven named columns
 * into a new instance, and DataTableToList applies it to each row in order. ListToTable builds a
 * fresh seven-column table under the same names, so its output can be read back the same way.
 * Unlike PlanYearDetail and PlanYearRunClass, AddTime is nullable, so a row without one still
 * converts.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.PlanYear
{
    /// <summary>
    /// 计划汇总表
    /// </summary>
    [Serializable]
    public class PlanYearPublish
    {
        public PlanYearPublish()
        { }
        /// <summary>
        /// 计划汇总Id
        /// </summary>
        public Guid PlanYearPublishId { get; set; }
        /// <summary>
        /// 计划明细表Id
        /// </summary>
        public Guid PlanYearDetailId { get; set; }
        /// <summary>
        /// 发布人ID
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 是否删除
        /// </summary>
        public int DelSign { get; set; }
        /// <summary>
        /// 发布时间
        /// </summary>
        public DateTime? AddTime { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        public string UpdatePerson { get; set; }
        #region 本地扩展方法


        /// <summary>
        /// 行转换到实体
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : PlanYearPublish, new()
        {
            // Both Guid columns and DelSign are read as non-nullable and throw
            // InvalidCastException on DBNull; the two string and two DateTime? columns give null
            // instead. A missing column name throws ArgumentException.
            T model = new T();
            model.PlanYearPublishId = row.Field<Guid>("PlanYearPublishId");
            model.PlanYearDetailId = row.Field<Guid>("PlanYearDetailId");
            model.Creator = row.Field<string>("Creator");
            model.DelSign = row.Field<int>("DelSign");
            model.AddTime = row.Field<DateTime?>("AddTime");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            return model;
        }

        /// <summary>
        /// 将表中的所有行转换为对象列表
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : PlanYearPublish, new()
        {
            // Preallocated to the row count. An empty table yields an empty list, and a failing
            // row aborts the call with no partial result.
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
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : PlanYearPublish
        {
            // A new table with no key on each call, so repeated PlanYearPublishId values are all
            // added. Names must match DataRowToModel for the output to convert back.
            DataTable dt = new DataTable();
            dt.Columns.Add("PlanYearPublishId", typeof(Guid));
            dt.Columns.Add("PlanYearDetailId", typeof(Guid));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));

            foreach (T model in list)
            {
                DataRow row = dt.NewRow();

                row.SetField("PlanYearPublishId", model.PlanYearPublishId);
                row.SetField("PlanYearDetailId", model.PlanYearDetailId);
                row.SetField("Creator", model.Creator);
                row.SetField("DelSign", model.DelSign);
                // A null AddTime or UpdateTime is stored as DBNull, and DataRowToModel turns it
                // back into null, so nullable timestamps come back unchanged after a round trip.
                row.SetField("AddTime", model.AddTime);
                row.SetField("UpdateTime", model.UpdateTime);
                row.SetField("UpdatePerson", model.UpdatePerson);

                dt.Rows.Add(row);
            }
            return dt;
        }


        #endregion
    }
}
