/*
 * Describes one notification send record and converts it to and from ADO.NET DataTables. Unlike
 * the plan models, it has no base class, no audit attribute and no view members; it is a plain
 * serializable set of properties. DataTableToList runs DataRowToModel over each row. ListToTable
 * builds the matching twelve-column table, so both directions use the same column names and a list
 * can make a round trip.
 */
using System;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.Sms
{
    /// <summary>
    /// 通知消息
    /// </summary>
    [Serializable]
    public class SmsSendRecord
    {
        /// <summary>
        /// Sets nothing, so IsSuccess and DeleteSign start at 0, RecordId and ModelsId at
        /// Guid.Empty, CreateTime at DateTime.MinValue and UpdateTime at null.
        /// </summary>
        public SmsSendRecord()
        { }
        /// <summary>
        /// 业务原关Id
        /// </summary>
        public Guid RecordId { get; set; }
        /// <summary>
        /// 隔间时间  几天内没有填报
        /// </summary>
        public int PeriodTime { get; set; }
        /// <summary>
        /// 消息内容
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// 消息模块Id
        /// </summary>
        public Guid ModelsId { get; set; }
        /// <summary>
        /// 消息模块
        /// </summary>
        public string Models { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        public string Username { get; set; }
        /// <summary>
        /// 是否发送成功  0 未发送，1 发送成功，2 发送失败
        /// </summary>
        public int IsSuccess { get; set; }
        /// <summary>
        /// 是否删除 0 默认，1 被删除
        /// </summary>
        public int DeleteSign { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 最后修改人
        /// </summary>
        public string UpdateUser { get; set; }
        /// <summary>
        /// 最后修改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// 数据行转实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row"></param>
        /// <returns></returns>
        public static T DataRowToModel<T>(System.Data.DataRow row) where T : SmsSendRecord, new()
        {
            // new T() gives a blank object, and every property is then read from its column by
            // name; a missing column throws.
            T t = new T();
            // RecordId, PeriodTime, ModelsId, IsSuccess, DeleteSign and CreateTime are
            // non-nullable, so DBNull in any of them throws. UpdateTime is the only nullable value
            // and maps DBNull to null, while string columns give null.
            t.RecordId = row.Field<Guid>("RecordId");
            t.PeriodTime = row.Field<int>("PeriodTime");
            t.Content = row.Field<string>("Content");
            t.ModelsId = row.Field<Guid>("ModelsId");
            t.Models = row.Field<string>("Models");
            t.Username = row.Field<string>("Username");
            t.IsSuccess = row.Field<int>("IsSuccess");
            t.DeleteSign = row.Field<int>("DeleteSign");
            t.Creator = row.Field<string>("Creator");
            t.CreateTime = row.Field<DateTime>("CreateTime");
            t.UpdateUser = row.Field<string>("UpdateUser");
            t.UpdateTime = row.Field<DateTime?>("UpdateTime");
            return t;
        }
        /// <summary>
        /// dataTable转实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<T> DataTableToList<T>(System.Data.DataTable dt) where T : SmsSendRecord, new()
        {
            // Preallocated to the row count; an empty table gives an empty list, and the output
            // keeps row order.
            var rs = new System.Collections.Generic.List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each row goes through DataRowToModel, so any row with a DBNull in a non-nullable
                // column stops the whole conversion with an exception.
                rs.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return rs;
        }

        /// <summary>
        /// list转datatable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static System.Data.DataTable ListToTable<T>(System.Collections.Generic.IEnumerable<T> list) where T : SmsSendRecord
        {
            // An unnamed table whose columns follow the order of the properties; each name matches
            // what DataRowToModel reads.
            var dt = new System.Data.DataTable();
            dt.Columns.Add("RecordId", typeof(Guid));
            dt.Columns.Add("PeriodTime", typeof(int));
            dt.Columns.Add("Content", typeof(string));
            dt.Columns.Add("ModelsId", typeof(Guid));
            dt.Columns.Add("Models", typeof(string));
            dt.Columns.Add("Username", typeof(string));
            dt.Columns.Add("IsSuccess", typeof(int));
            dt.Columns.Add("DeleteSign", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            // Declared as DateTime while the model holds DateTime?; SetField turns a null into
            // DBNull.Value, so the value survives a round trip as null.
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            // Each item becomes one row in iteration order; an empty sequence returns the bare
            // twelve-column schema.
            foreach (var model in list)
            {
                var row = dt.NewRow();
                // The SetField type argument is inferred from each property, so changing a
                // property's type also needs the matching column type above, or the cell
                // assignment fails.
                row.SetField("RecordId", model.RecordId);
                row.SetField("PeriodTime", model.PeriodTime);
                row.SetField("Content", model.Content);
                row.SetField("ModelsId", model.ModelsId);
                row.SetField("Models", model.Models);
                row.SetField("Username", model.Username);
                row.SetField("IsSuccess", model.IsSuccess);
                row.SetField("DeleteSign", model.DeleteSign);
                row.SetField("Creator", model.Creator);
                row.SetField("CreateTime", model.CreateTime);
                row.SetField("UpdateUser", model.UpdateUser);
                row.SetField("UpdateTime", model.UpdateTime);
                // Rows stay in the Added state, because AcceptChanges is not called.
                dt.Rows.Add(row);
            }
            return dt;
        }
    }

}
