/*
 * Holds one plan record and converts it to and from ADO.NET rows, so data-access code can move
 * plans between a DataTable and typed objects. DataRowToModel reads each column by name into a new
 * instance. DataTableToList applies it to every row in order. ListToTable goes the other way,
 * building a table whose column names and types mirror what DataRowToModel reads. The class also
 * implements IAuditBase with a view path and a view-data object, and exposes a static
 * MessageTypeId taken from the type's full name.
 */
using TortaVia.NetTrmp.Audit.Model.Attributes;
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Audit.Model;
using System.Collections;

namespace TortaVia.NetTrmp.TrainPlan.Model.Plan
{
    /// <summary>
    /// The properties declared here are plain settable values with no validation, so whatever a
    /// caller or DataRowToModel assigns is kept as given.
    /// </summary>
    [Serializable]
    [SupportAudition]
    public class Plan : TortaVia.NetTrmp.CustomerForm.Model.CustomerFormBase, IAuditBase
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Plan()
        {
            // A new plan starts with both the audit state and the yearly first-level publish state
            // at 0; DataRowToModel later overwrites both from the row.
            AuditState = 0;
            SumPublishState = 0;
        } 

        /// <summary>
        /// 计划Id
        /// </summary>
        public Guid PlanId { get; set; }
        /// <summary>
        /// 上级单位发布通知计划ID
        /// </summary>
        public Guid LevelFlowId { get; set; }
        /// <summary>
        /// 上级计划ID
        /// </summary>
        public Guid LevelPlanId { get; set; }
        /// <summary>
        /// 上级计划
        /// </summary>
        public string LevelPlan { get; set; }
        /// <summary>
        /// 模块编码
        /// </summary>
        public string MoudleCode { get; set; }
        /// <summary>
        /// 年份
        /// </summary>
        public int YearInfo { get; set; }
        /// <summary>
        /// 所属单位id
        /// </summary>
        public string CompanyID { get; set; }
        /// <summary>
        /// 帐套号
        /// </summary>
        public string AccountNumber { get; set; }
        /// <summary>
        /// 审核状态
        /// </summary>
        public int AuditState { get; set; }
        /// <summary>
        /// 本年度一级计划发布状态
        /// </summary>
        public int SumPublishState { get; set; }
        /// <summary>
        /// 发布人
        /// </summary>
        public string PublishPerson { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime AddTime { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public Nullable<DateTime> UpdateTime { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        public string UpdatePerson { get; set; }
        /// <summary>
        /// 删除标记 DelSign=0未删除，DelSign=1已删除
        /// </summary>
        public int DelSign { get; set; }
        /// <summary>
        /// 计划年度编制id
        /// </summary>
        public Guid? PlanYearId { get; set; }
        /// <summary>
        /// 生产计划）RQCOLL.Station-为车站，RQCOLL.Depot-为车辆段，RQCOLL.Workshop-为车间）
        /// </summary>
        public string BusinessType { get; set; }
        /// <summary>
        /// 计划类型 Value='1'|'2'|'3' Text='新增'|'下达'|'调整'
        /// </summary>
        public int? PlanType { get; set; }
        /// <summary>
        /// 总结计划Id
        /// </summary>
        public Guid? PlanSummaryId { get; set; }
        /// <summary>
        /// 总结阶段
        /// </summary>
        public string SummaryStage { get; set; }
        /// <summary>
        /// 岗位变更类型
        /// </summary>
        public string JobTransferType { get; set; }
        /// <summary>
        /// 修订后计划Id
        /// </summary>
        public Guid? PlanModifyId { get; set; }

        /// <summary>
        /// Builds a T from one row by reading each column by name. T may be any subclass with a
        /// parameterless constructor, but only the properties declared on Plan are filled. Every
        /// named column must exist in the row's table, or Field throws ArgumentException.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : Plan, new()
        {
            var model = new T();
            // Field<Guid>, Field<int> and Field<DateTime> throw InvalidCastException on a DBNull
            // cell. So PlanId, LevelFlowId, LevelPlanId, YearInfo, AuditState, SumPublishState,
            // AddTime and DelSign must hold values in the source row.
            model.PlanId = row.Field<Guid>("PlanId");
            model.LevelFlowId = row.Field<Guid>("LevelFlowId");
            model.LevelPlanId = row.Field<Guid>("LevelPlanId");
            model.LevelPlan = row.Field<string>("LevelPlan");
            model.MoudleCode = row.Field<string>("MoudleCode");
            model.YearInfo = row.Field<int>("YearInfo");
            model.CompanyID = row.Field<string>("CompanyID");
            model.AccountNumber = row.Field<string>("AccountNumber");
            model.AuditState = row.Field<int>("AuditState");
            model.SumPublishState = row.Field<int>("SumPublishState");
            model.PublishPerson = row.Field<string>("PublishPerson");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            // For nullable targets such as UpdateTime, PlanYearId, PlanType, PlanSummaryId and
            // PlanModifyId, and for the strings, a DBNull cell comes back as null instead of
            // throwing.
            model.UpdateTime = row.Field<Nullable<DateTime>>("UpdateTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.DelSign = row.Field<int>("DelSign");
            model.PlanYearId = row.Field<Guid?>("PlanYearId");
            model.BusinessType = row.Field<string>("BusinessType");
            model.PlanType  = row.Field<int?>("PlanType");
            model.PlanSummaryId = row.Field<Guid?>("PlanSummaryId");
            model.SummaryStage = row.Field<string>("SummaryStage");
            model.JobTransferType = row.Field<string>("JobTransferType");
            model.PlanModifyId= row.Field<Guid?>("PlanModifyId");
            return model;
        }

        public static List<T> DataTableToList<T>(DataTable dt) where T : Plan, new()
        {
            // Capacity is set to the row count up front, so the list never has to grow; a zero-row
            // table yields an empty list.
            var list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Rows keep their table order, and one row with DBNull in a non-nullable column
                // aborts the whole call with no partial list returned.
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return list;
        }

        /// <summary>
        /// Creates a fresh table whose column names match the ones DataRowToModel reads, so its
        /// output can be fed to DataTableToList. Nullable properties get their underlying type
        /// (Guid, int, DateTime) as the column type, because a DataColumn cannot be typed as
        /// Nullable&lt;&gt;.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Plan
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("PlanId", typeof(Guid));
            dt.Columns.Add("LevelFlowId", typeof(Guid));
            dt.Columns.Add("LevelPlanId", typeof(Guid));
            dt.Columns.Add("LevelPlan", typeof(string));
            dt.Columns.Add("MoudleCode", typeof(string));
            dt.Columns.Add("YearInfo", typeof(int));
            dt.Columns.Add("CompanyID", typeof(string));
            dt.Columns.Add("AccountNumber", typeof(string));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("SumPublishState", typeof(int));
            dt.Columns.Add("PublishPerson", typeof(string));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            dt.Columns.Add("PlanYearId", typeof(Guid));
            dt.Columns.Add("BusinessType", typeof(string));
            dt.Columns.Add("PlanType", typeof(int));
            dt.Columns.Add("PlanSummaryId", typeof(Guid));
            dt.Columns.Add("SummaryStage", typeof(string));
            dt.Columns.Add("JobTransferType", typeof(string));
            dt.Columns.Add("PlanModifyId", typeof(Guid));
            // The sequence is enumerated once and each item becomes one row in that order; an
            // empty sequence gives a table with all columns and zero rows.
            foreach (var item in list)
            {
                var dr = dt.NewRow();
                dr.SetField("PlanId", item.PlanId);
                dr.SetField("LevelFlowId", item.LevelFlowId);
                dr.SetField("LevelPlanId", item.LevelPlanId);
                dr.SetField("LevelPlan", item.LevelPlan);
                dr.SetField("MoudleCode", item.MoudleCode);
                dr.SetField("YearInfo", item.YearInfo);
                dr.SetField("CompanyID", item.CompanyID);
                dr.SetField("AccountNumber", item.AccountNumber);
                dr.SetField("AuditState", item.AuditState);
                dr.SetField("SumPublishState", item.SumPublishState);
                dr.SetField("PublishPerson", item.PublishPerson);
                dr.SetField("Creator", item.Creator);
                dr.SetField("AddTime", item.AddTime);
                // SetField stores DBNull.Value for a null UpdateTime, PlanYearId, PlanType,
                // PlanSummaryId, PlanModifyId or string. Reading the row back through
                // DataRowToModel then gives null again.
                dr.SetField("UpdateTime", item.UpdateTime);
                dr.SetField("UpdatePerson", item.UpdatePerson);
                dr.SetField("DelSign", item.DelSign);
                dr.SetField("PlanYearId", item.PlanYearId);
                dr.SetField("BusinessType", item.BusinessType);
                dr.SetField("PlanType", item.PlanType);
                dr.SetField("PlanSummaryId", item.PlanSummaryId);
                dr.SetField("SummaryStage", item.SummaryStage);
                dr.SetField("JobTransferType", item.JobTransferType);
                dr.SetField("PlanModifyId", item.PlanModifyId);
                // NewRow only creates a detached row with the table's schema; the row belongs to
                // the table once it is added here.
                dt.Rows.Add(dr);
            }
            return dt;
        }
        /// <summary>
        /// 当前模块对应消息类型编码
        /// </summary>
        public static string MessageTypeId { get; } = typeof(Plan).FullName;


        /// <summary>
        /// 审核实体视图地址
        /// </summary>
        public string View => "/trainplan/plan/add/view.vue";
        /// <summary>
        /// A new anonymous object is built on each read, carrying only PlanId and JobTransferType
        /// alongside the View path. Its member names come from the anonymous type, so renaming them
        /// changes what any serializer of this object emits.
        /// </summary>
        public object VueViewData => new { PlanId = this.PlanId, JobTransferType = this.JobTransferType };

        /// <summary>
        /// 预警配置对应URL key
        /// </summary>
        public string WarningUrl => "";


    }

}
