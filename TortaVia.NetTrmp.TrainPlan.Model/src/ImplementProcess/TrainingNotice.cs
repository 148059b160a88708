/*
 * Keeps a training notice linked to a TrainingProgramId. It holds purpose, content, audience split
 * into head and tail text, teachers, time and place as free text, plus audit state and bookkeeping
 * fields, and converts it to and from DataRows. Besides its own properties it maps ViewFormId,
 * EditFormId and ExtendData, which are not declared here and so come from CustomerFormBase.
 * DataTableToList returns a List rather than an array, and ListToTable writes the same 22 columns
 * DataRowToModel reads. The audit members return a fixed view path and an object carrying the
 * notice and program keys.
 */
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Data;
using System.Collections.Generic;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;

namespace  TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess
{
    /// <summary>
    /// The form and audit members come from CustomerFormBase and the audit region at the end of the
    /// class.
    /// </summary>
    [Serializable]
    [SupportAudition]
    public class TrainingNotice: CustomerFormBase, IAuditBase
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public TrainingNotice()
        {
            
        }
        /// <summary>
        /// 主键
        /// </summary>
        public Guid TrainingNoticeId { get; set; }

        /// <summary>
        /// 实施计划_MID
        /// </summary>
        public Guid TrainingProgramId { get; set; }

        /// <summary>
        /// 承接单位
        /// </summary>
        public String Company { get; set; }

        /// <summary>
        /// 审核状态
        /// </summary>
        public int AuditState { get; set; }

        /// <summary>
        /// 培训宗旨
        /// </summary>
        public String TrainingPurpose { get; set; }

        /// <summary>
        /// 培训内容
        /// </summary>
        public String TrainingContent { get; set; }

        /// <summary>
        /// 培训对象（前）
        /// </summary>
        public String TrainingObjectHead { get; set; }

        /// <summary>
        /// 培训对象（后）
        /// </summary>
        public String TrainingObjectTail { get; set; }

        /// <summary>
        /// 培训师资
        /// </summary>
        public String TrainingTeachers { get; set; }

        /// <summary>
        /// 培训时间
        /// </summary>
        public String TrainingTime { get; set; }

        /// <summary>
        /// 培训地点
        /// </summary>
        public String TrainingLocation { get; set; }

        /// <summary>
        /// 报名须知
        /// </summary>
        public String RegistrationInstructions { get; set; }

        /// <summary>
        /// 申请部门
        /// </summary>
        public String ApplicationDepartment { get; set; }

        /// <summary>
        /// 通知时间
        /// </summary>
        public DateTime? NoticeTime { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public String Creator { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public String UpdatePerson { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// 删除标记
        /// </summary>
        public int DelSign { get; set; }

        /// <summary>
        /// DataRow转Model
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : TrainingNotice, new()
        {
            // Field<T> unboxes: DBNull in any non-nullable target (both Guid keys, AuditState,
            // AddTime, DelSign) throws InvalidCastException. A stored type other than T throws
            // too, and a missing column name throws ArgumentException.
            var item = new T();
            item.TrainingNoticeId = row.Field<Guid>("TrainingNoticeId");
            item.TrainingProgramId = row.Field<Guid>("TrainingProgramId");
            item.Company = row.Field<String>("Company");
            item.AuditState = row.Field<int>("AuditState");
            item.TrainingPurpose = row.Field<String>("TrainingPurpose");
            item.TrainingContent = row.Field<String>("TrainingContent");
            item.TrainingObjectHead = row.Field<String>("TrainingObjectHead");
            item.TrainingObjectTail = row.Field<String>("TrainingObjectTail");
            item.TrainingTeachers = row.Field<String>("TrainingTeachers");
            // TrainingTime is text rather than a DateTime, so it is copied as stored with no
            // parsing or validation.
            item.TrainingTime = row.Field<String>("TrainingTime");
            item.TrainingLocation = row.Field<String>("TrainingLocation");
            item.RegistrationInstructions = row.Field<String>("RegistrationInstructions");
            item.ApplicationDepartment = row.Field<String>("ApplicationDepartment");
            // NoticeTime is the only nullable date besides UpdateTime, so a notice with no notice
            // time reads as null.
            item.NoticeTime = row.Field<DateTime?>("NoticeTime");
            item.Creator = row.Field<String>("Creator");
            item.AddTime = row.Field<DateTime>("AddTime");
            item.UpdatePerson = row.Field<String>("UpdatePerson");
            item.UpdateTime = row.Field<DateTime?>("UpdateTime");
            item.DelSign = row.Field<int>("DelSign");
            // The inherited form IDs are read as non-nullable Guids, so a row lacking them as
            // DBNull makes the whole read throw.
            item.ViewFormId = row.Field<Guid>("ViewFormId");
            item.EditFormId = row.Field<Guid>("EditFormId");
            item.ExtendData = row.Field<String>("ExtendData");
            return item;
        }

        /// <summary>
        /// DataTable转Model List
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainingNotice, new()
        {
            // Capacity is preset to the row count. An empty table gives an empty list, and a
            // failing row stops the conversion with nothing returned.
            var list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            return list;
        }

        /// <summary>
        /// List转DataTable
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainingNotice
        {
            // Column order and types mirror DataRowToModel. Nullable properties such as NoticeTime
            // and UpdateTime get plain DateTime columns because DataColumn cannot hold
            // Nullable<T>.
            var dt = new DataTable();
            dt.Columns.Add("TrainingNoticeId", typeof(Guid));
            dt.Columns.Add("TrainingProgramId", typeof(Guid));
            dt.Columns.Add("Company", typeof(string));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("TrainingPurpose", typeof(string));
            dt.Columns.Add("TrainingContent", typeof(string));
            dt.Columns.Add("TrainingObjectHead", typeof(string));
            dt.Columns.Add("TrainingObjectTail", typeof(string));
            dt.Columns.Add("TrainingTeachers", typeof(string));
            dt.Columns.Add("TrainingTime", typeof(string));
            dt.Columns.Add("TrainingLocation", typeof(string));
            dt.Columns.Add("RegistrationInstructions", typeof(string));
            dt.Columns.Add("ApplicationDepartment", typeof(string));
            dt.Columns.Add("NoticeTime", typeof(DateTime));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("DelSign", typeof(int));
            // The inherited CustomerFormBase members get columns too, so a round trip through this
            // table keeps the linked form IDs and extension text.
            dt.Columns.Add("ViewFormId", typeof(Guid));
            dt.Columns.Add("EditFormId", typeof(Guid));
            dt.Columns.Add("ExtendData", typeof(string));

            // An empty list gives a table with all 22 columns and no rows. Rows keep the
            // enumeration order of the list.
            foreach (var item in list)
            {
                var row = dt.NewRow();
                // SetField writes DBNull for a null value, so null strings and an empty NoticeTime
                // or UpdateTime are stored as DBNull.
                row.SetField("TrainingNoticeId", item.TrainingNoticeId);
                row.SetField("TrainingProgramId", item.TrainingProgramId);
                row.SetField("Company", item.Company);
                row.SetField("AuditState", item.AuditState);
                row.SetField("TrainingPurpose", item.TrainingPurpose);
                row.SetField("TrainingContent", item.TrainingContent);
                row.SetField("TrainingObjectHead", item.TrainingObjectHead);
                row.SetField("TrainingObjectTail", item.TrainingObjectTail);
                row.SetField("TrainingTeachers", item.TrainingTeachers);
                row.SetField("TrainingTime", item.TrainingTime);
                row.SetField("TrainingLocation", item.TrainingLocation);
                row.SetField("RegistrationInstructions", item.RegistrationInstructions);
                row.SetField("ApplicationDepartment", item.ApplicationDepartment);
                row.SetField("NoticeTime", item.NoticeTime);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("DelSign", item.DelSign);
                row.SetField("ViewFormId", item.ViewFormId);
                row.SetField("EditFormId", item.EditFormId);
                row.SetField("ExtendData", item.ExtendData);
                // Adding the row from NewRow attaches it with the schema above, in the Added
                // state.
                dt.Rows.Add(row);
            }
            return dt;
        }

        #region 审核
        /// <summary>
        /// Static and fixed at type initialization from typeof(TrainingNotice), so every instance
        /// reports the same full type name.
        /// </summary>
        public static string MessageTypeId { get; } = typeof(TrainingNotice).FullName;

        public string View {
            // The same view path for every notice, whatever its state or program.
            get { return "/trainplan/implementProcess/trainingNotice/view.vue"; }
        }
        public object VueViewData {
            // Built anew on each read from the current keys, so TrainingNoticeId and
            // TrainingProgramId must be set before this is read. An unset key comes out as
            // Guid.Empty.
            get { return new { id = TrainingNoticeId, fid =TrainingProgramId }; }

        }

        public string WarningUrl {
            // Always the empty string, for every notice.
            get { return ""; }
        }
        #endregion
    }
}
