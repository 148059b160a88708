/*
 * Represents a change request against one plan detail, carrying its own reason, audit state and
 * plan type, and maps it to and from ADO.NET rows. DataRowToModel reads one row, DataTableToList
 * applies it to each row, and ListToTable builds a table with the same column names. The class
 * extends the custom-form base and implements IAuditBase, exposing a view path and view data keyed
 * by PlanModifyId.
 */
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.Model.Plan
{
    [Serializable]
    [SupportAudition]
    public class PlanModify: CustomerFormBase,IAuditBase
    {

        /// <summary>
        /// Sets nothing, so AuditState and DelSign start at 0 and the nullable properties start as
        /// null.
        /// </summary>
        public PlanModify()
        {
        }

        #region 表元素
            
        public Guid PlanModifyId { get; set; }
        
        public Guid PlanDetailId { get; set; }
        
        public string Reason { get; set; }
        
        public int AuditState { get; set; }
        
        public string Creator { get; set; }
        
        public DateTime AddTime { get; set; }
        
        public int DelSign { get; set; }
        
        public DateTime? UpdateTime { get; set; }
        
        public string UpdatePerson { get; set; }

        public string BusinessType { get; set; }

        public Guid? LevelPlanId { get; set; }

        public int? PlanType { get; set; }

        #endregion

        #region DataRow转List序列化
        /// <summary>
        /// Maps only this class's twelve columns. The custom-form base members such as ViewFormId
        /// are not read here, so they keep their defaults. A missing column, or DBNull in
        /// PlanModifyId, PlanDetailId, AuditState, AddTime or DelSign, makes Field throw.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : PlanModify, new()
        {
            var model = new T();


            model.PlanModifyId = row.Field<Guid>("PlanModifyId");


            model.PlanDetailId = row.Field<Guid>("PlanDetailId");


            model.Reason = row.Field<string>("Reason");


            model.AuditState = row.Field<int>("AuditState");


            model.Creator = row.Field<string>("Creator");


            model.AddTime = row.Field<DateTime>("AddTime");


            model.DelSign = row.Field<int>("DelSign");


            model.UpdateTime = row.Field<DateTime?>("UpdateTime");


            model.UpdatePerson = row.Field<string>("UpdatePerson");

            model.BusinessType = row.Field<string>("BusinessType");

            // Read as a nullable type, so DBNull in LevelPlanId becomes null.
            model.LevelPlanId = row.Field<Guid?>("LevelPlanId");

            model.PlanType = row.Field<int?>("PlanType");

            return model;
        }

        /// <summary>
        /// Preserves row order and preallocates to the row count; zero rows give an empty list.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : PlanModify, new()
        {
            var ls = new List<T>(dt.Rows.Count);
            for (var i = 0; i < dt.Rows.Count; i++) ls.Add(DataRowToModel<T>(dt.Rows[i]));
            return ls;
        }

        #endregion

        #region 序列化为DataTable
        /// <summary>
        /// Columns match DataRowToModel's names. Nullable properties get plain Guid, int or
        /// DateTime columns, because DataColumn cannot hold Nullable&lt;T&gt;.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : PlanModify
        {
            var dt = new DataTable();
            dt.Columns.Add("PlanModifyId", typeof(Guid));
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
            foreach (var item in list)
            {
                var dr = dt.NewRow();
                dr.SetField<Guid>("PlanModifyId", item.PlanModifyId);
                dr.SetField<Guid>("PlanDetailId", item.PlanDetailId);
                dr.SetField<string>("Reason", item.Reason);
                dr.SetField<int>("AuditState", item.AuditState);
                dr.SetField<string>("Creator", item.Creator);
                dr.SetField<DateTime>("AddTime", item.AddTime);
                dr.SetField<int>("DelSign", item.DelSign);
                dr.SetField<DateTime?>("UpdateTime", item.UpdateTime);
                dr.SetField<string>("UpdatePerson", item.UpdatePerson);
                dr.SetField<string>("BusinessType", item.BusinessType);
                // A null LevelPlanId or PlanType is stored as DBNull.
                dr.SetField<Guid?>("LevelPlanId", item.LevelPlanId);
                dr.SetField<int?>("PlanType", item.PlanType);
                dt.Rows.Add(dr);
            }

            return dt;
        }
        #endregion

        public string View => "/trainplan/plan/edit/localComponent/oldPlan.vue";
        /// <summary>
        /// Built anew on each read and holds only PlanModifyId.
        /// </summary>
        public object VueViewData => new
        {
            PlanModifyId = PlanModifyId
        };

        /// <summary>
        /// Computed once from typeof(PlanModify), so subclasses report the same full type name.
        /// </summary>
        public static string MessageTypeId { get; } = typeof(PlanModify).FullName;
        public string WarningUrl => "";
    }
}
