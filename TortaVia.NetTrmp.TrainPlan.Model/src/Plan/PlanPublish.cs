/*
 * Maps PlanPublish records between ADO.NET rows or tables and typed objects, and supplies the view
 * route and display data that the audit contract asks for. DataRowToModel reads one row by column
 * name, and DataTableToList applies it to each row in order. ListToTable goes the other way with
 * the same eight column names, so a table it builds can be read back by DataRowToModel.
 * MessageTypeId gives the full type name as a static identifier.
 */
using TortaVia.NetTrmp.Audit.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.Plan
{
    /// <summary>
    /// 实体类，对应数据库表：PlanPublish
    /// </summary>
    [Serializable]
    public class PlanPublish : IAuditBase
    {
        /// <summary>
        /// New instances start with AuditState -1. DataRowToModel's initializer runs after this and
        /// replaces it with the row's value, which may be null.
        /// </summary>
        public PlanPublish() => AuditState = -1;

        #region 字段

        /// <summary>
        /// ID,主键
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// YearInfo,年份
        /// </summary>
        public int? YearInfo { get; set; }

        /// <summary>
        /// AuditState,审核状态
        /// </summary>
        public int? AuditState { get; set; }

        /// <summary>
        /// Creator,认定人
        /// </summary>
        public string Creator { get; set; }

        /// <summary>
        /// CreateTime,认定时间
        /// </summary>
        public DateTime? CreateTime { get; set; }

        /// <summary>
        /// UpdateUser,退回人
        /// </summary>
        public string UpdateUser { get; set; }

        /// <summary>
        /// UpdateTime,退回时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// DelSign,删除标记
        /// </summary>
        public int? DelSign { get; set; }
        #endregion 字段

        #region IAuditBase 成员

        /// <summary>
        /// 审核查看的URL
        /// </summary>
        public string View => "/trainplan/plan/overview/list";

        /// <summary>
        /// 视图上要显示的数据
        /// </summary>
        public object VueViewData => GetViewData();

        /// <summary>
        /// 告警查看的url
        /// </summary> 
        public string WarningUrl => "";
        #endregion

        #region 方法

        /// <summary>
        /// 获取视图上要显示的数据
        /// </summary>
        /// <returns></returns>
        public object GetViewData() => new { YearInfo, Type = "view" };
        #endregion

        /// <summary>
        /// 将DataRow对象转换为实体对象
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : PlanPublish, new()
            => new T
            {
                // Field<T> unboxes each cell directly. The non-nullable ID throws if its cell is
                // DBNull, while the nullable and string fields come back as null. Column types
                // must match exactly, so an ID column stored as any type other than Guid fails the
                // cast.
                ID = row.Field<Guid>("ID"),
                YearInfo = row.Field<int?>("YearInfo"),
                AuditState = row.Field<int?>("AuditState"),
                Creator = row.Field<string>("Creator"),
                CreateTime = row.Field<DateTime?>("CreateTime"),
                UpdateUser = row.Field<string>("UpdateUser"),
                UpdateTime = row.Field<DateTime?>("UpdateTime"),
                DelSign = row.Field<int?>("DelSign")
            };

        /// <summary>
        /// 将列表转换为实体对象数组
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : PlanPublish, new()
        {
            // Capacity is set to the row count up front. An empty table gives an empty list, and
            // the list keeps the table's row order.
            var list = new List<T>(dt.Rows.Count);

            for (int i = 0; i < dt.Rows.Count; i++)
                list.Add(DataRowToModel<T>(dt.Rows[i]));

            return list;
        }
        /// <summary>
        /// 将实体转换为表
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : PlanPublish
        {
            var table = new DataTable();
            table.Columns.Add("ID", typeof(Guid));
            // DataColumn does not accept Nullable<T> as its type, so the nullable int and DateTime
            // properties get plain int and DateTime columns and hold DBNull for null.
            table.Columns.Add("YearInfo", typeof(int));
            table.Columns.Add("AuditState", typeof(int));
            table.Columns.Add("Creator", typeof(string));
            table.Columns.Add("CreateTime", typeof(DateTime));
            table.Columns.Add("UpdateUser", typeof(string));
            table.Columns.Add("UpdateTime", typeof(DateTime));
            table.Columns.Add("DelSign", typeof(int));

            foreach (var obj in list)
            {
                var row = table.NewRow();
                row.SetField("ID", obj.ID);
                // SetField stores DBNull when the value is null. A YearInfo of null becomes DBNull
                // here and reads back as null through DataRowToModel.
                row.SetField("YearInfo", obj.YearInfo);
                row.SetField("AuditState", obj.AuditState);
                row.SetField("Creator", obj.Creator);
                row.SetField("CreateTime", obj.CreateTime);
                row.SetField("UpdateUser", obj.UpdateUser);
                row.SetField("UpdateTime", obj.UpdateTime);
                row.SetField("DelSign", obj.DelSign);

                // NewRow only creates a row with the table's schema. The row belongs to the table
                // once it is added here, and rows follow the input's enumeration order.
                table.Rows.Add(row);
            }

            return table;
        }

        /// <summary>
        /// Evaluated once and shared by all instances. A subclass reading it still gets
        /// PlanPublish's full name, not its own.
        /// </summary>
        public static string MessageTypeId { get; } = typeof(PlanPublish).FullName;
    }
}
