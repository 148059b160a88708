/*
 * Maps monthly training implementation records between DataRow/DataTable form and objects that
 * also inherit form members from CustomerFormBase. DataRowToModel reads the columns declared here
 * plus ViewFormId, EditFormId and ExtendData from the base class, and DataTableToList applies it
 * to each row in order. ListToTable writes the same 19 columns, so its table can be read back.
 * MessageTypeId holds the full type name, and View returns a fixed .vue path. Each read of
 * VueViewData builds a new anonymous object with implementationId, monthlyTrainingId, yearInfo and
 * monthInfo in camelCase.
 */
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining
{
    /// <summary>
    /// 实施（培训过程面向业务模型）
    /// </summary>
    [Serializable]
    [SupportAudition]
    public class TrainingImplementation : CustomerFormBase, IAuditBase
    {
        //默认构造方法
        public TrainingImplementation()
        {

        }
        public Guid ImplementationId { get; set; }

        public Guid MonthlyTrainingId { get; set; }

        public DateTime BeginTime { get; set; }

        public DateTime EndTime { get; set; }

        public string TrackingSituation { get; set; }

        public string ImplementationEvaluation { get; set; }

        public Int32 YearInfo { get; set; }

        public Int32 MonthInfo { get; set; }

        public Int32? ParticipantsNum { get; set; }

        /// <summary>
        /// 审核状态
        /// </summary>
        public Int32 AuditState { get; set; }

        public string Creator { get; set; }
        public DateTime AddTime { get; set; }
        public string UpdatePerson { get; set; }
        public DateTime? UpdateTime { get; set; }
        public Int32 DelSign { get; set; }
        public string Company { get; set; }


        /// <summary>
        /// 将DataRow转化为model
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : TrainingImplementation, new()
        {
            // T needs a parameterless constructor so a fresh instance can be filled; any members a
            // subclass adds stay at their defaults.
            T model = new T();
            // Columns are found by name, and a missing one throws. The non-nullable Guid, DateTime
            // and Int32 reads throw InvalidCastException on a DBNull cell. ParticipantsNum and
            // UpdateTime are read as nullable, and string reads return null for DBNull.
            model.ImplementationId = row.Field<Guid>("ImplementationId");
            model.MonthlyTrainingId = row.Field<Guid>("MonthlyTrainingId");
            model.BeginTime = row.Field<DateTime>("BeginTime");
            model.EndTime = row.Field<DateTime>("EndTime");
            model.TrackingSituation = row.Field<string>("TrackingSituation");
            model.ImplementationEvaluation = row.Field<string>("ImplementationEvaluation");
            model.YearInfo = row.Field<Int32>("YearInfo");
            model.MonthInfo = row.Field<Int32>("MonthInfo");
            model.ParticipantsNum = row.Field<Int32?>("ParticipantsNum");
            model.AuditState = row.Field<Int32>("AuditState");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.DelSign = row.Field<Int32>("DelSign");
            model.Company = row.Field<string>("Company");
            // These three members are inherited from CustomerFormBase, so the source table must
            // carry these columns too. The two form ids are read as non-nullable Guid, so a DBNull
            // cell there throws.
            model.ViewFormId = row.Field<Guid>("ViewFormId");
            model.EditFormId = row.Field<Guid>("EditFormId");
            model.ExtendData = row.Field<string>("ExtendData");

            return model as T;
        }

        /// <summary>
        /// 将DataTable转化为model列表
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt)
             where T : TrainingImplementation, new()
        {
            // The capacity is preset to the row count. An empty table returns an empty list, and
            // the first row that fails conversion aborts the call with no partial list.
            var list = new List<T>(dt.Rows.Count);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }

            return list;
        }

        /// <summary>
        /// 将实体类转换成DataTable表，
        /// 需要给定实体类的类型
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list)
         where T : TrainingImplementation
        {
            // Column order follows the Add calls. ParticipantsNum and UpdateTime use plain Int32
            // and DateTime columns because a DataColumn cannot be Nullable; these columns allow
            // DBNull by default.
            var table = new DataTable();
            table.Columns.Add("ImplementationId", typeof(Guid));
            table.Columns.Add("MonthlyTrainingId", typeof(Guid));
            table.Columns.Add("BeginTime", typeof(DateTime));
            table.Columns.Add("EndTime", typeof(DateTime));
            table.Columns.Add("TrackingSituation", typeof(string));
            table.Columns.Add("ImplementationEvaluation", typeof(string));
            table.Columns.Add("YearInfo", typeof(Int32));
            table.Columns.Add("MonthInfo", typeof(Int32));
            table.Columns.Add("ParticipantsNum", typeof(Int32));
            table.Columns.Add("AuditState", typeof(Int32));
            table.Columns.Add("Creator", typeof(string));
            table.Columns.Add("AddTime", typeof(DateTime));
            table.Columns.Add("UpdatePerson", typeof(string));
            table.Columns.Add("UpdateTime", typeof(DateTime));
            table.Columns.Add("DelSign", typeof(Int32));
            table.Columns.Add("Company", typeof(string));
            table.Columns.Add("ViewFormId", typeof(Guid));
            table.Columns.Add("EditFormId", typeof(Guid));
            table.Columns.Add("ExtendData", typeof(string));

            foreach (var model in list)
            {
                // NewRow gives a detached row with this schema; only Rows.Add puts it in the
                // table. An empty sequence yields the columns and no rows.
                var row = table.NewRow();
                row.SetField("ImplementationId", model.ImplementationId);
                row.SetField("MonthlyTrainingId", model.MonthlyTrainingId);
                row.SetField("BeginTime", model.BeginTime);
                row.SetField("EndTime", model.EndTime);
                row.SetField("TrackingSituation", model.TrackingSituation);
                row.SetField("ImplementationEvaluation", model.ImplementationEvaluation);
                row.SetField("YearInfo", model.YearInfo);
                row.SetField("MonthInfo", model.MonthInfo);
                // A null ParticipantsNum is stored as DBNull.Value, and DataRowToModel reads it
                // back as null rather than 0.
                row.SetField("ParticipantsNum", model.ParticipantsNum);
                row.SetField("AuditState", model.AuditState);
                row.SetField("Creator", model.Creator);
                row.SetField("AddTime", model.AddTime);
                row.SetField("UpdatePerson", model.UpdatePerson);
                row.SetField("UpdateTime", model.UpdateTime);
                row.SetField("DelSign", model.DelSign);
                row.SetField("Company", model.Company);
                row.SetField("ViewFormId", model.ViewFormId);
                row.SetField("EditFormId", model.EditFormId);
                row.SetField("ExtendData", model.ExtendData);

                table.Rows.Add(row);
            }

            return table;
        }

        #region 审核业务对象

        //业务表单模型名称
        public static string MessageTypeId { get; } = typeof(TrainingImplementation).FullName;
        /// <summary>
        /// 业务界面
        /// </summary>
        public string View { get { return "/trainplan/monthlyTraining/trainingImplement/view.vue"; } }
        /// <summary>
        /// 业务界面数据
        /// </summary>
        public object VueViewData { get { return new { implementationId = ImplementationId, monthlyTrainingId = MonthlyTrainingId, yearInfo = YearInfo, monthInfo = MonthInfo }; } }

        /// <summary>
        /// No warning link exists for this record type: the getter returns String.Empty for every
        /// instance.
        /// </summary>
        public string WarningUrl
        {
            get { return String.Empty; }

        }

        #endregion
    }
}
