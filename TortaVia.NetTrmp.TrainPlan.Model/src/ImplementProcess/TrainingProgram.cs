/*
 * Holds a training program record with plan links, sign-up settings, location, class hours, cost
 * and dates, and maps it to and from ADO.NET rows. It extends CustomerFormBase for ViewFormId,
 * EditFormId and ExtendData, and implements IAuditBase under the SupportAudition attribute.
 * DataTableToList reads each row through DataRowToModel, and ListToTable writes thirty-seven named
 * columns that DataRowToModel can read back. The members at the end return a fixed view path, an
 * anonymous object with three ids, an empty warning URL, and the type's full name.
 */
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess
{
    [Serializable]
    [SupportAudition]
    public class TrainingProgram : CustomerFormBase, IAuditBase
    {
        #region Model
        public TrainingProgram()
        {
            // Class hours start at zero in a new instance. DataRowToModel always overwrites the
            // value from its row.
            CountClassHour = 0M;
        }

        public Guid TrainingProgramId { set; get; }

        public string TrainingProgramName { set; get; }

        public Guid ResolveDetailId { set; get; }

        public Guid PlanDetailId { set; get; }

        public Guid LevelPlanId { set; get; }

        /// <summary>
        /// MoudleCode and ApplyStartTme use the same spelling for the property and the column
        /// string. The strings must match the column names in the source table, or DataRowToModel
        /// throws ArgumentException for a missing column.
        /// </summary>
        public string MoudleCode { set; get; }

        public string ObjectAttributes { set; get; }

        public int PlanType { set; get; }

        /// <summary>
        /// CopyProgramId and TrainingClassId are the only nullable ids here. DBNull in either
        /// column maps to null.
        /// </summary>
        public Guid ? CopyProgramId { set; get; }

        public int AuditState { set; get; }

        public int IsSignUp { set; get; }

        public DateTime? ApplyStartTme { set; get; }

        public DateTime? ApplyEndTime { set; get; }

        public int IsApplyNum { set; get; }

        public int ApplyNum { set; get; }

        public string CompanyRange { set; get; }

        public int IsTrainingClass { set; get; }

        public Guid? TrainingClassId { set; get; }

        public string TrainingLocation { set; get; }

        public int IsOnlineLocation { set; get; }

        public string Content { set; get; }

        /// <summary>
        /// A decimal keeps fractional class hours such as 1.5 exact. ListToTable stores the value
        /// in a decimal column.
        /// </summary>
        public decimal CountClassHour { set; get; }

        public decimal? Cost { set; get; }

        public string Remark { set; get; }

        public string PlanCompany { set; get; }

        public string Company { set; get; }

        public DateTime ? BeginTime { set; get; }

        public DateTime ? EndTime { set; get; }

        public int YearInfo { set; get; }

        public string Creator { set; get; }

        public DateTime AddTime { set; get; }

        public string UpdatePerson { set; get; }

        public DateTime? UpdateTime { set; get; }

        public int DelSign { set; get; }

        public string IsLevelTrain { set; get; }
        /// <summary>
        /// 从数据行转换为实体集
        /// </summary>
        public static T DataRowToModel<T>(DataRow row)
             where T : TrainingProgram, new()
        {
            var model = new T();
            // The non-nullable reads here (Guid, int, decimal, DateTime) throw
            // InvalidCastException on DBNull. ResolveDetailId, PlanDetailId, LevelPlanId,
            // CountClassHour, AddTime and the int members must therefore always have values in the
            // source row. Only the members read as Guid?, DateTime? or decimal? accept DBNull.
            model.TrainingProgramId = row.Field<Guid>("TrainingProgramId");

            model.TrainingProgramName = row.Field<string>("TrainingProgramName");

            model.ResolveDetailId = row.Field<Guid>("ResolveDetailId");

            model.PlanDetailId = row.Field<Guid>("PlanDetailId");

            model.LevelPlanId = row.Field<Guid>("LevelPlanId");

            model.MoudleCode = row.Field<string>("MoudleCode");

            model.ObjectAttributes = row.Field<string>("ObjectAttributes");

            model.PlanType = row.Field<int>("PlanType");

            model.CopyProgramId = row.Field<Guid?>("CopyProgramId");

            // AuditState is copied as a plain int, and nothing in this class checks its range.
            model.AuditState = row.Field<int>("AuditState");

            model.IsSignUp = row.Field<int>("IsSignUp");

            model.ApplyStartTme = row.Field<DateTime?>("ApplyStartTme");

            model.ApplyEndTime = row.Field<DateTime?>("ApplyEndTime");

            model.IsApplyNum = row.Field<int>("IsApplyNum");

            model.ApplyNum = row.Field<int>("ApplyNum");

            model.CompanyRange = row.Field<string>("CompanyRange");

            model.IsTrainingClass = row.Field<int>("IsTrainingClass");

            model.TrainingClassId = row.Field<Guid?>("TrainingClassId");

            model.TrainingLocation = row.Field<string>("TrainingLocation");

            model.IsOnlineLocation = row.Field<int>("IsOnlineLocation");

            model.Content = row.Field<string>("Content");

            // CountClassHour is read as decimal, so a float or double column throws
            // InvalidCastException, because Field unboxes rather than converting. Cost below takes
            // decimal? and allows DBNull.
            model.CountClassHour = row.Field<decimal>("CountClassHour");

            model.Cost = row.Field<decimal?>("Cost");

            model.Remark = row.Field<string>("Remark");

            model.PlanCompany = row.Field<string>("PlanCompany");

            model.Company = row.Field<string>("Company");

            model.BeginTime = row.Field<DateTime?>("BeginTime");

            model.EndTime = row.Field<DateTime?>("EndTime");

            model.YearInfo = row.Field<int>("YearInfo");

            model.Creator = row.Field<string>("Creator");

            model.AddTime = row.Field<DateTime>("AddTime");

            model.UpdatePerson = row.Field<string>("UpdatePerson");

            model.UpdateTime = row.Field<DateTime?>("UpdateTime");

            model.DelSign = row.Field<int>("DelSign");

            model.ViewFormId = row.Field<Guid>("ViewFormId");

            model.EditFormId = row.Field<Guid>("EditFormId");

            model.ExtendData = row.Field<string>("ExtendData");

            // Only the members assigned above are set. Anything else on T, including members a
            // subclass adds, keeps its constructor value.
            return model;
        }

        /// <summary>
        /// 从数据表转换为列表
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt)
              where T : TrainingProgram, new()
        {
            // The list is preallocated to the row count. Each row is mapped in turn, so one bad
            // row aborts the whole call and no partial list is returned.
            var list = new List<T>(dt.Rows.Count);
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }


            return list;
        }

        /// <summary>
        /// 从实体序列转换为表
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list)
    where T : TrainingProgram
        {
            // Nullable properties get columns of their underlying type (Guid, DateTime, decimal)
            // because DataColumn does not accept Nullable<T>. SetField stores their nulls as
            // DBNull.
            var dt = new DataTable();
            dt.Columns.Add("TrainingProgramId", typeof(Guid));
            dt.Columns.Add("TrainingProgramName", typeof(string));
            dt.Columns.Add("ResolveDetailId", typeof(Guid));
            dt.Columns.Add("PlanDetailId", typeof(Guid));
            dt.Columns.Add("LevelPlanId", typeof(Guid));
            dt.Columns.Add("MoudleCode", typeof(string));
            dt.Columns.Add("ObjectAttributes", typeof(string));
            dt.Columns.Add("PlanType", typeof(int));
            dt.Columns.Add("CopyProgramId", typeof(Guid));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("IsSignUp", typeof(int));
            dt.Columns.Add("ApplyStartTme", typeof(DateTime));
            dt.Columns.Add("ApplyEndTime", typeof(DateTime));
            dt.Columns.Add("IsApplyNum", typeof(int));
            dt.Columns.Add("ApplyNum", typeof(int));
            dt.Columns.Add("CompanyRange", typeof(string));
            dt.Columns.Add("IsTrainingClass", typeof(int));
            dt.Columns.Add("TrainingClassId", typeof(Guid));
            dt.Columns.Add("TrainingLocation", typeof(string));
            dt.Columns.Add("IsOnlineLocation", typeof(int));
            dt.Columns.Add("Content", typeof(string));
            dt.Columns.Add("CountClassHour", typeof(decimal));
            dt.Columns.Add("Cost", typeof(decimal));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("PlanCompany", typeof(string));
            dt.Columns.Add("Company", typeof(string));
            dt.Columns.Add("BeginTime", typeof(DateTime));
            dt.Columns.Add("EndTime", typeof(DateTime));
            dt.Columns.Add("YearInfo", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("DelSign", typeof(int));

            // The three CustomerFormBase columns are added last. Reads are by name, so the
            // position matters only for code that reads by index.
            dt.Columns.Add("ViewFormId", typeof(Guid));
            dt.Columns.Add("EditFormId", typeof(Guid));
            dt.Columns.Add("ExtendData", typeof(string));

            // Each element becomes one row, in enumeration order. An empty sequence gives the
            // 37-column schema with no rows, and a null sequence throws on enumeration.
            foreach (T m in list)
            {
                var row = dt.NewRow();
                row.SetField<Guid>("TrainingProgramId", m.TrainingProgramId);
                row.SetField<string>("TrainingProgramName", m.TrainingProgramName);
                row.SetField<Guid>("ResolveDetailId", m.ResolveDetailId);
                row.SetField<Guid>("PlanDetailId", m.PlanDetailId);
                row.SetField<Guid>("LevelPlanId", m.LevelPlanId);
                row.SetField<string>("MoudleCode", m.MoudleCode);
                row.SetField<string>("ObjectAttributes", m.ObjectAttributes);
                row.SetField<int>("PlanType", m.PlanType);
                row.SetField<Guid?>("CopyProgramId", m.CopyProgramId);
                row.SetField<int>("AuditState", m.AuditState);
                row.SetField<int>("IsSignUp", m.IsSignUp);
                row.SetField<DateTime?>("ApplyStartTme", m.ApplyStartTme);
                row.SetField<DateTime?>("ApplyEndTime", m.ApplyEndTime);
                row.SetField<int>("IsApplyNum", m.IsApplyNum);
                row.SetField<int>("ApplyNum", m.ApplyNum);
                row.SetField<string>("CompanyRange", m.CompanyRange);
                row.SetField<int>("IsTrainingClass", m.IsTrainingClass);
                row.SetField<Guid?>("TrainingClassId", m.TrainingClassId);
                row.SetField<string>("TrainingLocation", m.TrainingLocation);
                row.SetField<int>("IsOnlineLocation", m.IsOnlineLocation);
                row.SetField<string>("Content", m.Content);
                row.SetField<decimal>("CountClassHour", m.CountClassHour);
                row.SetField<decimal?>("Cost", m.Cost);
                row.SetField<string>("Remark", m.Remark);
                row.SetField<string>("PlanCompany", m.PlanCompany);
                row.SetField<string>("Company", m.Company);
                row.SetField<DateTime?>("BeginTime", m.BeginTime);
                row.SetField<DateTime?>("EndTime", m.EndTime);
                row.SetField<int>("YearInfo", m.YearInfo);
                row.SetField<string>("Creator", m.Creator);
                row.SetField<DateTime>("AddTime", m.AddTime);
                row.SetField<string>("UpdatePerson", m.UpdatePerson);
                row.SetField<DateTime?>("UpdateTime", m.UpdateTime);
                row.SetField<int>("DelSign", m.DelSign);
                row.SetField<Guid>("ViewFormId", m.ViewFormId);
                row.SetField<Guid>("EditFormId", m.EditFormId);
                row.SetField<string>("ExtendData", m.ExtendData);
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion


        /// <summary>
        /// Returns a fixed client view path, the same for every instance.
        /// </summary>
        public string View { get => "/trainplan/implementProcess/trainingProgram/view.vue"; }
        /// <summary>
        /// A new anonymous object is built on each get, with members named TrainingProgramId,
        /// ResolveDetailId and PlanDetailId that copy the current Guid values. Later changes to the
        /// model do not alter an object already returned.
        /// </summary>
        public object VueViewData { get => new { TrainingProgramId ,ResolveDetailId,PlanDetailId }; }
        /// <summary>
        /// Always returns the empty string.
        /// </summary>
        public string WarningUrl { get => ""; }
        /// <summary>
        /// Set once, to the full type name
        /// TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingProgram. It is static and
        /// built from typeof(TrainingProgram), so subclasses share the same value.
        /// </summary>
        public static string MessageTypeId { get; } = typeof(TrainingProgram).FullName;
    }
}
