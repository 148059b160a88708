/*
 * Holds one assessment-notice result record and maps it to and from DataTable rows: DataRowToModel
 * reads one row, DataTableToList applies it row by row in index order, and ListToTable builds a
 * twenty-column table from records. Beside the stored fields it carries computed members with a
 * fixed .vue view path, an anonymous object holding the two keys, and a warning link. There is
 * also a static MessageTypeId, set once from the full type name of TrainOutNew. None of these
 * computed members is read from or written to any column.
 */
using TortaVia.NetTrmp.Audit.Model.Attributes;
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew {
    /// <summary>
    ///考核通知结果
    /// </summary>
    [Serializable]
    [SupportAudition()]
    public class TrainOutResultNew : CustomerFormBase, Audit.Model.IAuditBase {
        /// <summary>
        /// 考核通知结果主键
        /// </summary>
        public Guid TrainOutResultId { get; set; }
        /// <summary>
        /// 考核通知主键
        /// </summary>
        public Guid TrainOutId { get; set; }

        /// <summary>
        ///项目承办单位
        /// </summary>
        public string ProjCompany { get; set; }

        /// <summary>
        /// 为单位输送培训人次
        /// </summary>
        public int? Treaty { get; set; }

        /// <summary>
        /// 为单位输送培训人天
        /// </summary>
        public int? TrainDay { get; set; }

        /// <summary>
        /// 培训类型
        /// </summary>
        public string TrainType { get; set; }

        /// <summary>
        /// 审批状态
        /// </summary>
        public int AuditState { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime AddTime { get; set; }
        /// <summary>
        ///最后操作人
        /// </summary>
        public string UpdatePerson { get; set; }
        /// <summary>
        /// 最后操作时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// 删除标识
        /// </summary>
        public int DelSign { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? BeginTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? EndTime { get; set; }
        /// <summary>
        ///使用范围
        /// </summary>
        public string UserType { get; set; }

        /// <summary>
        /// 计算好的实际课时
        /// </summary>
        public decimal? CountClassHour { get; set; }

        /// <summary>
        /// 表示查看的链接
        /// </summary>
        public string View => "/trainplan/trainOutNew/graduation/view.vue";

        /// <summary>
        /// 查看的时候需要传递的参数
        /// </summary>
        public object VueViewData => new { TrainOutResultId, TrainOutId };

        /// <summary>
        /// 警告链接
        /// </summary>
        public string WarningUrl => "";
        /// <summary>
        /// 人均费用
        /// </summary>
        public decimal ActualCost { get; set; }

        /// <summary>
        /// DataRow转化对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row"></param>
        /// <returns></returns>
        public static T DataRowToModel<T>(DataRow row) where T : TrainOutResultNew, new() {
            // Treaty, TrainDay, UpdateTime, BeginTime, EndTime and CountClassHour are read as
            // nullable, so DBNull there becomes null. AuditState, DelSign, AddTime, ActualCost and
            // the Guid keys are read as non-nullable and throw InvalidCastException on DBNull.
            // AuditState is copied as a plain int; no state values are checked here.
            T model = new T {
                TrainOutResultId = row.Field<Guid>("TrainOutResultId"),
                TrainOutId = row.Field<Guid>("TrainOutId"),
                ProjCompany = row.Field<string>("ProjCompany"),
                Treaty = row.Field<int?>("Treaty"),
                TrainDay = row.Field<int?>("TrainDay"),
                TrainType = row.Field<string>("TrainType"),
                AuditState = row.Field<int>("AuditState"),
                Creator = row.Field<string>("Creator"),
                AddTime = row.Field<DateTime>("AddTime"),
                UpdatePerson = row.Field<string>("UpdatePerson"),
                UpdateTime = row.Field<DateTime?>("UpdateTime"),
                DelSign = row.Field<int>("DelSign"),
                ViewFormId = row.Field<Guid>("ViewFormId"),
                EditFormId = row.Field<Guid>("EditFormId"),
                ExtendData = row.Field<string>("ExtendData"),
                UserType = row.Field<string>("UserType"),
                BeginTime = row.Field<DateTime?>("BeginTime"),
                EndTime = row.Field<DateTime?>("EndTime"),
                ActualCost = row.Field<decimal>("ActualCost"),
                CountClassHour= row.Field<decimal?>("CountClassHour")
            };
            return model;
        }

        /// <summary>
         /// DataTable去除对象集合
         /// </summary>
         /// <typeparam name="T"></typeparam>
         /// <param name="dt"></param>
         /// <returns></returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainOutResultNew, new() {
            // One list slot per row, filled in row order; an exception from any row stops the loop
            // and no partial list is returned.
            List<T> modelList = new List<T>(dt.Rows.Count);
            for (int n = 0; n < dt.Rows.Count; n++) {
                modelList.Add(DataRowToModel<T>(dt.Rows[n]));
            }
            return modelList;
        }


        /// <summary>
        /// 根据List批量生成DataTable,所有字段
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainOutResultNew {
            // The twenty columns mirror DataRowToModel's reads one for one. Treaty, TrainDay,
            // UpdateTime, BeginTime, EndTime and CountClassHour use the underlying int, DateTime
            // and decimal types, because DataTable columns reject Nullable types. Their missing
            // values are stored as DBNull instead.
            DataTable table = new DataTable();
            table.Columns.Add("TrainOutResultId", typeof(Guid));
            table.Columns.Add("TrainOutId", typeof(Guid));
            table.Columns.Add("ProjCompany", typeof(string));
            table.Columns.Add("Treaty", typeof(int));
            table.Columns.Add("TrainDay", typeof(int));
            table.Columns.Add("TrainType", typeof(string));
            table.Columns.Add("AuditState", typeof(int));
            table.Columns.Add("Creator", typeof(string));
            table.Columns.Add("AddTime", typeof(DateTime));
            table.Columns.Add("UpdatePerson", typeof(string));
            table.Columns.Add("UpdateTime", typeof(DateTime));
            table.Columns.Add("DelSign", typeof(int));
            table.Columns.Add("ViewFormId", typeof(Guid));
            table.Columns.Add("EditFormId", typeof(Guid));
            table.Columns.Add("ExtendData", typeof(string));
            table.Columns.Add("UserType", typeof(string));
            table.Columns.Add("BeginTime", typeof(DateTime));
            table.Columns.Add("EndTime", typeof(DateTime));
            table.Columns.Add("ActualCost", typeof(decimal));
            table.Columns.Add("CountClassHour", typeof(decimal));
            // Each record becomes one row appended in enumeration order; a lazily built sequence
            // is enumerated once here, and a null list throws NullReferenceException.
            foreach (T model in list) {
                DataRow row = table.NewRow();
                row.SetField("TrainOutResultId", model.TrainOutResultId);
                row.SetField("TrainOutId", model.TrainOutId);
                row.SetField("ProjCompany", model.ProjCompany);
                // SetField stores a null int? as DBNull. For example, a record with Treaty = null
                // and TrainDay = 3 gets a DBNull Treaty cell and a TrainDay cell of 3, which
                // DataRowToModel turns back into null and 3.
                row.SetField("Treaty", model.Treaty);
                row.SetField("TrainDay", model.TrainDay);
                row.SetField("TrainType", model.TrainType);
                row.SetField("AuditState", model.AuditState);
                row.SetField("Creator", model.Creator);
                row.SetField("AddTime", model.AddTime);
                row.SetField("UpdatePerson", model.UpdatePerson);
                row.SetField("UpdateTime", model.UpdateTime);
                row.SetField("DelSign", model.DelSign);
                row.SetField("ViewFormId", model.ViewFormId);
                row.SetField("EditFormId", model.EditFormId);
                row.SetField("ExtendData", model.ExtendData);
                row.SetField("UserType", model.UserType);
                // BeginTime and EndTime are written independently; nothing here checks that one
                // precedes the other or that either is set.
                row.SetField("BeginTime", model.BeginTime);
                row.SetField("EndTime", model.EndTime);
                // ActualCost is a non-nullable decimal, so a record that never set it writes 0
                // here, not DBNull.
                row.SetField("ActualCost", model.ActualCost);
                row.SetField("CountClassHour", model.CountClassHour);
                table.Rows.Add(row);
            }
            // No primary key is set on the table, so records sharing a TrainOutResultId give
            // separate rows.
            return table;
        }

        /// <summary>
        /// 消息类型标识
        /// </summary>
        public static string MessageTypeId { get; } = typeof(TrainOutNew).FullName;
    }
}
