/*
 * Converts between ADO.NET rows and Operate records. DataRowToModel fills one model from a row's
 * ten columns by name, and DataTableToList repeats that for every row in order. ListToTable builds
 * a new table with matching names and types, one row per record, so output from one method can
 * feed the other.
 */
using System;
using System.Data;
using System.Collections.Generic;
namespace TortaVia.NetTrmp.TrainPlan.Model.PlanLog
{
    /// <summary>
    /// 实体类PlanLogInfo 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class Operate
    {
        /// <summary>
        /// Needed for the new() constraint; a new record has Guid.Empty ids, ProjType 0, null
        /// strings and DateTime.MinValue for AddTime.
        /// </summary>
        public Operate() { }
        #region Model
        /// <summary>
        /// 内容编号
        /// </summary>
        public Guid RecordId { get; set; }
        /// <summary>
        /// 相关计划ID
        /// </summary>
        public Guid ProjId { get; set; }
        /// <summary>
        /// 操作模块
        /// </summary>
        public int ProjType { get; set; }
        /// <summary>
        /// 操作人账号
        /// </summary>
        public string Username { get; set; }
        /// <summary>
        /// 操作人姓名
        /// </summary>
        public string Realname { get; set; }
        /// <summary>
        /// 操作人单位编号
        /// </summary>
        public string CompanyId { get; set; }
        /// <summary>
        /// 操作人单位
        /// </summary>
        public string CompanyName { get; set; }
        /// <summary>
        /// 操作内容
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// 操作IP
        /// </summary>
        public string IP { get; set; }
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime AddTime { get; set; }

        #endregion Model

        #region

        /// <summary>
        /// Only the ten Operate columns are copied, even when T derives from Operate. Every column
        /// must be present, because a missing one throws ArgumentException.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : Operate, new()
        {
            T model = new T();

            // RecordId, ProjId, ProjType and AddTime are non-nullable, so a DBNull in any of them
            // throws InvalidCastException; the six string columns map DBNull to null.
            model.RecordId = row.Field<Guid>("RecordId");
            model.ProjId = row.Field<Guid>("ProjId");
            model.ProjType = row.Field<int>("ProjType");
            model.Username = row.Field<string>("Username");
            model.Realname = row.Field<string>("Realname");
            model.CompanyId = row.Field<string>("CompanyId");
            model.CompanyName = row.Field<string>("CompanyName");
            model.Content = row.Field<string>("Content");
            model.IP = row.Field<string>("IP");
            model.AddTime = row.Field<DateTime>("AddTime");

            return model;
        }

        public static List<T> DataTableToList<T>(DataTable dt) where T : Operate, new()
        {
            // Presized to the row count; an empty table yields an empty list.
            List<T> listModel = new List<T>(dt.Rows.Count);
            for (int n = 0; n < dt.Rows.Count; n++)
            {
                listModel.Add(DataRowToModel<T>(dt.Rows[n]));
            }
            return listModel;
        }

        /// <summary>
        /// Requires no new() because it only reads. SetField finds columns by name, so they are all
        /// declared before the loop; an empty sequence returns just the columns.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Operate
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("RecordId", typeof(Guid));
            dt.Columns.Add("ProjId", typeof(Guid));
            dt.Columns.Add("ProjType", typeof(int));
            dt.Columns.Add("Username", typeof(string));
            dt.Columns.Add("Realname", typeof(string));
            dt.Columns.Add("CompanyId", typeof(string));
            dt.Columns.Add("CompanyName", typeof(string));
            dt.Columns.Add("Content", typeof(string));
            dt.Columns.Add("IP", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            foreach (var model in list)
            {
                var row = dt.NewRow();
                row.SetField("RecordId", model.RecordId);
                row.SetField("ProjId", model.ProjId);
                row.SetField("ProjType", model.ProjType);
                row.SetField("Username", model.Username);
                row.SetField("Realname", model.Realname);
                row.SetField("CompanyId", model.CompanyId);
                row.SetField("CompanyName", model.CompanyName);
                row.SetField("Content", model.Content);
                row.SetField("IP", model.IP);
                // AddTime has no nullable form here, so a record never given a time is written as
                // DateTime.MinValue rather than DBNull.
                row.SetField("AddTime", model.AddTime);

                dt.Rows.Add(row);
            }
            return dt;
        }

        #endregion
    }
}
