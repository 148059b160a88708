/*
 * Converts between ADO.NET rows and Publish records. DataRowToModel reads seven columns by name,
 * and DataTableToArray applies it to each row in order. ListToTable builds a table with the same
 * names and types, one row per record, so the output of one reads back through the other.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.PlanMonth
{
    /// <summary>
    /// 实体类PlanMonthPublishInfo 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class Publish
    {
        /// <summary>
        /// Needed for the new() constraint; a fresh record has Guid.Empty ids, DelSign 0 and
        /// DateTime.MinValue for AddTime.
        /// </summary>
        public Publish() { }
        #region Model
        /// <summary>
        /// 消息ID
        /// </summary>
        public Guid PublishID { get; set; }
        /// <summary>
        /// 计划明细ID
        /// </summary>
        public Guid PlanMonthDetailId { get; set; }
        /// <summary>
        /// 计划制定人
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 是否删除
        /// </summary>
        public int DelSign { get; set; }
        /// <summary>
        /// 该内容的添加时间
        /// </summary>
        public DateTime AddTime { get; set; }
        /// <summary>
        /// 最后修改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// 最后修改人
        /// </summary>
        public string UpdatePerson { get; set; }

        #endregion Model

        #region

        /// <summary>
        /// Only the seven Publish columns are copied, even for a derived T. A DBNull in PublishID,
        /// PlanMonthDetailId, DelSign or AddTime throws InvalidCastException, while Creator,
        /// UpdatePerson and UpdateTime come back null.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : Publish, new()
        {
            T model = new T();

            model.PublishID = row.Field<Guid>("PublishID");
            model.PlanMonthDetailId = row.Field<Guid>("PlanMonthDetailId");
            model.Creator = row.Field<string>("Creator");
            model.DelSign = row.Field<int>("DelSign");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");

            return model;
        }

        public static T[] DataTableToArray<T>(DataTable dt) where T : Publish, new()
        {
            // Sized from the row count, so zero rows give a zero-length array.
            T[] ts = new T[dt.Rows.Count];
            for (int i = 0; i < ts.Length; i++)
            {
                ts[i] = DataRowToModel<T>(dt.Rows[i]);
            }

            return ts;
        }

        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Publish
        {
            // Columns are declared first because SetField finds them by name; an empty sequence
            // returns only the columns.
            DataTable dt = new DataTable();
            dt.Columns.Add("PublishID", typeof(Guid));
            dt.Columns.Add("PlanMonthDetailId", typeof(Guid));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            foreach (var model in list)
            {
                var row = dt.NewRow();
                row.SetField("PublishID", model.PublishID);
                row.SetField("PlanMonthDetailId", model.PlanMonthDetailId);
                row.SetField("Creator", model.Creator);
                row.SetField("DelSign", model.DelSign);
                row.SetField("AddTime", model.AddTime);
                // A null UpdateTime is stored as DBNull in the plain DateTime column and reads
                // back as null.
                row.SetField("UpdateTime", model.UpdateTime);
                row.SetField("UpdatePerson", model.UpdatePerson);

                dt.Rows.Add(row);
            }
            return dt;
        }

            #endregion
    }
}
