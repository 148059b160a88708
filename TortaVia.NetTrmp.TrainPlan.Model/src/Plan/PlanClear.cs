/*
 * Holds one plan-cancellation record, linking a reason to a plan detail, and converts it to and
 * from ADO.NET rows the same way Plan does. DataRowToModel reads columns by name into a new
 * instance. DataTableToList maps every row in table order. ListToTable builds a table with the
 * matching column names and types. Like Plan, it implements IAuditBase with a cancel view path and
 * a view-data object built from its two ids.
 */
using TortaVia.NetTrmp.Audit.Model.Attributes;
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Audit.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.Plan
{
    /// <summary>
    /// The empty constructor leaves every property at its default, so a new cancellation starts
    /// with AuditState 0 and DelSign 0. No property is validated.
    /// </summary>
    [Serializable]
    [SupportAudition]
    public class PlanClear : TortaVia.NetTrmp.CustomerForm.Model.CustomerFormBase, IAuditBase
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public PlanClear()
        {
        } 

        /// <summary>
        /// 计划取消id
        /// </summary>
        public Guid PlanClearId { get; set; }
        /// <summary>
        /// 计划明细Id
        /// </summary>
        public Guid PlanDetailId { get; set; }
        /// <summary>
        /// 取消原因
        /// </summary>
        public string Reason { get; set; }
        /// <summary>
        /// 审核状态(0,未审核;1,已审核;2,审核中;3,驳回;9,删除) 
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
        /// 删除标记 DelSign=0未删除，DelSign=1已删除
        /// </summary>
        public int DelSign { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public Nullable<DateTime> UpdateTime { get; set; }
        /// <summary>
        /// 更改人
        /// </summary>
        public string UpdatePerson { get; set; }
        /// <summary>
        /// 更改人姓名
        /// </summary>
        public string UpdateName { get; set; }
        /// <summary>
        /// 业务类型(生产计划）RQCOLL.Station-为车站，RQCOLL.Depot-为车辆段，RQCOLL.Workshop-为车间）
        /// </summary>
        public string BusinessType { get; set; }
        /// <summary>
        /// 计划管理配置Id
        /// </summary>
        public Guid? LevelPlanId { get; set; }
        /// <summary>
        /// 计划类型 Value='1' 'Value='2' 'Value='3' 
        /// </summary>
        public int? PlanType { get; set; }
        /// <summary>
        /// 修订后计划Id
        /// </summary>
        public Guid? PlanModifyId { get; set; }

        /// <summary>
        /// Follows the same rules as Plan.DataRowToModel. Each named column must exist, and
        /// PlanClearId, PlanDetailId, AuditState, AddTime and DelSign throw InvalidCastException on
        /// a DBNull cell. LevelPlanId, PlanType, PlanModifyId, UpdateTime and the strings become
        /// null instead.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : PlanClear, new()
        {
            var model = new T();
            model.PlanClearId = row.Field<Guid>("PlanClearId");
            model.PlanDetailId = row.Field<Guid>("PlanDetailId");
            model.Reason = row.Field<string>("Reason");
            // The stored code is copied as is, with no check against the codes listed on the
            // property, so a value such as 5 passes through unchanged.
            model.AuditState = row.Field<int>("AuditState");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.DelSign = row.Field<int>("DelSign");
            model.UpdateTime = row.Field<Nullable<DateTime>>("UpdateTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.BusinessType = row.Field<string>("BusinessType");
            model.LevelPlanId = row.Field<Guid?>("LevelPlanId");
            model.PlanType  = row.Field<int?>("PlanType");
            model.PlanModifyId= row.Field<Guid?>("PlanModifyId");
            return model;
        }

        public static List<T> DataTableToList<T>(DataTable dt) where T : PlanClear, new()
        {
            // Pre-sizes the list to the row count and keeps row order; a zero-row table returns an
            // empty list, and a bad row stops the whole conversion.
            var list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return list;
        }

        /// <summary>
        /// LevelPlanId, PlanModifyId and UpdateTime get Guid and DateTime columns and PlanType an
        /// int column, because a DataColumn cannot be typed as Nullable&lt;&gt;. The column names
        /// match those DataRowToModel reads.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : PlanClear
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("PlanClearId", typeof(Guid));
            dt.Columns.Add("PlanDetailId", typeof(Guid));
            dt.Columns.Add("Reason", typeof(string));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("DelSign", typeof(int));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("BusinessType", typeof(string));
            dt.Columns.Add("LevelPlanId", typeof(Guid));
            dt.Columns.Add("PlanType", typeof(int));
            dt.Columns.Add("PlanModifyId", typeof(Guid));
            // Each item becomes one row in enumeration order; an empty sequence yields a table
            // with columns but no rows.
            foreach (var item in list)
            {
                var dr = dt.NewRow();
                dr.SetField("PlanClearId", item.PlanClearId);
                dr.SetField("PlanDetailId", item.PlanDetailId);
                dr.SetField("Reason", item.Reason);
                dr.SetField("AuditState", item.AuditState);
                dr.SetField("Creator", item.Creator);
                dr.SetField("AddTime", item.AddTime);
                dr.SetField("DelSign", item.DelSign);
                dr.SetField("UpdateTime", item.UpdateTime);
                dr.SetField("UpdatePerson", item.UpdatePerson);
                dr.SetField("BusinessType", item.BusinessType);
                // SetField writes a null LevelPlanId, PlanType or PlanModifyId, like a null
                // UpdateTime or string above, as DBNull.Value.
                dr.SetField("LevelPlanId", item.LevelPlanId);
                dr.SetField("PlanType", item.PlanType);
                dr.SetField("PlanModifyId", item.PlanModifyId);
                dt.Rows.Add(dr);
            }
            return dt;
        }
        /// <summary>
        /// 当前模块对应消息类型编码
        /// </summary>
        public static string MessageTypeId { get; } = typeof(CertificateApply).FullName;


        /// <summary>
        /// 审核实体视图地址
        /// </summary>
        public string View => "/trainplan/plan/cancel/view.vue";
        /// <summary>
        /// A new anonymous object is built on each read, holding the cancellation id and the plan
        /// detail id that go with the cancel view path above.
        /// </summary>
        public object VueViewData => new { PlanClearId = this.PlanClearId, PlanDetailId = this.PlanDetailId };

        /// <summary>
        /// 预警配置对应URL key
        /// </summary>
        public string WarningUrl => "";


    }

}
