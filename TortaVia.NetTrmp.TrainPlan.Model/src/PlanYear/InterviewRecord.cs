/*
 * Holds an interview record tied to a yearly plan, moves it between ADO.NET rows or tables and
 * typed objects, and supplies the audit view route and view data. DataRowToModel reads eleven
 * named columns, and DataTableToList applies it to each row in order. ListToTable writes the same
 * eleven columns, so its output can be read back. The audit view data carries only InterviewId.
 */
using TortaVia.NetTrmp.Audit.Model;
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.PlanYear
{
    /// <summary>
    /// 实体类，对应数据库表：InterviewRecord,访谈记录
    /// </summary>
    [Serializable]
    public class InterviewRecord : CustomerFormBase, IAuditBase
    {
        /// <summary>
        /// New records start with AuditState 0. Reading from a row replaces this with the stored
        /// value, because the object initializer runs after the constructor.
        /// </summary>
        public InterviewRecord() => AuditState = 0;

        #region 字段

        /// <summary>
        /// 开班单位班子成员访谈记录ID,主键
        /// </summary>
        public Guid InterviewId { get; set; }

        /// <summary>
        /// 开班单位名称
        /// </summary>
        public string ClassName { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remarks { get; set; }

        /// <summary>
        /// 审核状态
        /// </summary>
        public int AuditState { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }

        /// <summary>
        /// 添加时间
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
        /// 删除标识
        /// </summary>
        public int DelSign { get; set; }

        /// <summary>
        /// 年份id
        /// </summary>
        public Guid PlanYearId { get; set; }

        /// <summary>
        /// 附件
        /// </summary>
        public string Appendix { get; set; }
        #endregion 字段

        #region IAuditBase 成员

        /// <summary>
        /// 审核查看的URL
        /// </summary>
        public string View => "/trainplan/planyear/summary/interview/view.vue";

        /// <summary>
        /// 视图上要显示的数据
        /// </summary>
        public object VueViewData => new { InterviewId };

        /// <summary>
        /// 告警查看的url
        /// </summary> 
        public string WarningUrl => "";
        #endregion

        /// <summary>
        /// 将DataRow对象转换为实体对象
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : InterviewRecord, new()
            => new T
            {
                // Field<T> unboxes each cell, so InterviewId, AuditState, AddTime, DelSign and
                // PlanYearId throw if their cell is DBNull. Only UpdateTime is nullable, and
                // string columns give null. The initializer sets just these eleven properties, so
                // members from the base class keep whatever the constructors give them.
                InterviewId = row.Field<Guid>("InterviewId"),
                ClassName = row.Field<string>("ClassName"),
                Remarks = row.Field<string>("Remarks"),
                AuditState = row.Field<int>("AuditState"),
                Creator = row.Field<string>("Creator"),
                AddTime = row.Field<DateTime>("AddTime"),
                UpdateTime = row.Field<DateTime?>("UpdateTime"),
                UpdatePerson = row.Field<string>("UpdatePerson"),
                DelSign = row.Field<int>("DelSign"),
                PlanYearId = row.Field<Guid>("PlanYearId"),
                Appendix = row.Field<string>("Appendix")
            };

        /// <summary>
        /// 将列表转换为实体对象数组
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : InterviewRecord, new()
        {
            // Preallocates to the row count. An empty table gives an empty list, and list order
            // follows row order. For example, rows 0 to 4 produce five records at indexes 0 to 4.
            var list = new List<T>(dt.Rows.Count);

            for (int i = 0; i < dt.Rows.Count; i++)
                list.Add(DataRowToModel<T>(dt.Rows[i]));

            return list;
        }
        /// <summary>
        /// 将实体转换为表
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : InterviewRecord
        {
            // The table includes an Appendix column, so a table built here can be fed back into
            // DataRowToModel, which reads Appendix.
            var table = new DataTable();
            table.Columns.Add("InterviewId", typeof(Guid));
            table.Columns.Add("ClassName", typeof(string));
            table.Columns.Add("Remarks", typeof(string));
            table.Columns.Add("AuditState", typeof(int));
            table.Columns.Add("Creator", typeof(string));
            table.Columns.Add("AddTime", typeof(DateTime));
            // UpdateTime is a nullable property but a plain DateTime column, since DataColumn
            // rejects Nullable<T>. A null UpdateTime is stored as DBNull and reads back as null.
            table.Columns.Add("UpdateTime", typeof(DateTime));
            table.Columns.Add("UpdatePerson", typeof(string));
            table.Columns.Add("DelSign", typeof(int));
            table.Columns.Add("PlanYearId", typeof(Guid));
            table.Columns.Add("Appendix", typeof(string));

            foreach (var obj in list)
            {
                var row = table.NewRow();
                row.SetField("InterviewId", obj.InterviewId);
                row.SetField("ClassName", obj.ClassName);
                row.SetField("Remarks", obj.Remarks);
                row.SetField("AuditState", obj.AuditState);
                row.SetField("Creator", obj.Creator);
                // AddTime always holds a value, so rows built here never trip the non-nullable
                // read of AddTime in DataRowToModel.
                row.SetField("AddTime", obj.AddTime);
                row.SetField("UpdateTime", obj.UpdateTime);
                row.SetField("UpdatePerson", obj.UpdatePerson);
                row.SetField("DelSign", obj.DelSign);
                row.SetField("PlanYearId", obj.PlanYearId);
                row.SetField("Appendix", obj.Appendix);

                table.Rows.Add(row);
            }

            return table;
        }

        /// <summary>
        /// Computed once and shared by all instances. A subclass reading it still gets
        /// InterviewRecord's full name, not its own.
        /// </summary>
        public static string MessageTypeId { get; } = typeof(InterviewRecord).FullName;
    }
}
