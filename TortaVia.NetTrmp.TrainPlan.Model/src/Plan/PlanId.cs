/*
 * Holds one yearly plan record with its audit and publish states, and maps it to and from ADO.NET
 * rows by fixed column names. DataRowToModel reads one row, DataTableToList applies it to every
 * row in order, and ListToTable builds a table with matching columns. As an IAuditBase, the class
 * exposes a view path, a small view-data object built from its own fields, a type identifier and
 * an empty warning URL.
 */
using TortaVia.NetTrmp.Audit.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.Audit.Model.Attributes;

namespace TortaVia.NetTrmp.TrainPlan.Model.Plan
{
    [Serializable]
    public class PlanId : IAuditBase
    {
        /// <summary>
        /// Both states start at 0, the same as the int default, and DataRowToModel replaces them
        /// with the row's values.
        /// </summary>
        public PlanId()
        {
            AuditState = 0;
            SumPublishState = 0;
        }

        #region 表元素
            
        public Guid PlanYearId { get; set; }

        public string MoudleCode { get; set; }

        public int YearInfo { get; set; }
        
        public string CompanyID { get; set; }
        
        public string Creator { get; set; }
        
        public DateTime AddTime { get; set; }
        
        public int AuditState { get; set; }
        
        public int SumPublishState { get; set; }
        
        public DateTime? UpdateTime { get; set; }
        
        public string UpdatePerson { get; set; }
        
        public int DelSign { get; set; }

        public string LevelPlan { get; set; }

        public Guid LevelPlanId { get; set; }

        public Guid LevelFlowId { get; set; }

        #endregion

        #region DataRow转List序列化
        /// <summary>
        /// Reads all fourteen columns by name; a missing column throws, and so does DBNull in any
        /// non-nullable column. UpdateTime is the only nullable read, and a string column holding
        /// DBNull gives null.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : PlanId, new()
        {
            var model = new T();


            model.PlanYearId = row.Field<Guid>("PlanYearId");


            model.MoudleCode = row.Field<string>("MoudleCode");


            model.YearInfo = row.Field<int>("YearInfo");


            model.CompanyID = row.Field<string>("CompanyID");


            model.Creator = row.Field<string>("Creator");


            model.AuditState = row.Field<int>("AuditState");


            model.SumPublishState = row.Field<int>("SumPublishState");


            model.AddTime = row.Field<DateTime>("AddTime");


            model.UpdateTime = row.Field<DateTime?>("UpdateTime");


            model.UpdatePerson = row.Field<string>("UpdatePerson");


            model.DelSign = row.Field<int>("DelSign");

            model.LevelPlan = row.Field<string>("LevelPlan");

            model.LevelPlanId = row.Field<Guid>("LevelPlanId");

            model.LevelFlowId = row.Field<Guid>("LevelFlowId");

            return model;
        }

        /// <summary>
        /// Maps rows in index order into a list presized to the row count; an empty table yields an
        /// empty list.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : PlanId, new()
        {
            var ls = new List<T>(dt.Rows.Count);
            for (var i = 0; i < dt.Rows.Count; i++) ls.Add(DataRowToModel<T>(dt.Rows[i]));
            return ls;
        }

        #endregion

        #region 序列化为DataTable
        /// <summary>
        /// The column set and names are the same ones DataRowToModel reads, so a table from here
        /// maps back through DataTableToList. UpdateTime's column is typed DateTime, and a null
        /// UpdateTime is stored as DBNull.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : PlanId
        {
            var dt = new DataTable();
            dt.Columns.Add("PlanYearId", typeof(Guid));
            dt.Columns.Add("MoudleCode", typeof(string));
            dt.Columns.Add("YearInfo", typeof(int));
            dt.Columns.Add("CompanyID", typeof(string));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("SumPublishState", typeof(int));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            dt.Columns.Add("LevelPlan", typeof(string));
            dt.Columns.Add("LevelPlanId", typeof(Guid));
            dt.Columns.Add("LevelFlowId", typeof(Guid));
            foreach (var item in list)
            {
                var dr = dt.NewRow();
                dr.SetField<Guid>("PlanYearId", item.PlanYearId);
                dr.SetField<string>("MoudleCode", item.MoudleCode);
                dr.SetField<int>("YearInfo", item.YearInfo);
                dr.SetField<string>("CompanyID", item.CompanyID);
                dr.SetField<string>("Creator", item.Creator);
                dr.SetField<int>("AuditState", item.AuditState);
                dr.SetField<int>("SumPublishState", item.SumPublishState);
                dr.SetField<DateTime>("AddTime", item.AddTime);
                dr.SetField<DateTime?>("UpdateTime", item.UpdateTime);
                dr.SetField<string>("UpdatePerson", item.UpdatePerson);
                dr.SetField<int>("DelSign", item.DelSign);
                dr.SetField<string>("LevelPlan", item.LevelPlan);
                dr.SetField<Guid>("LevelPlanId", item.LevelPlanId);
                dr.SetField<Guid>("LevelFlowId", item.LevelFlowId);
                dt.Rows.Add(dr);
            }

            return dt;
        }
        #endregion

        public string View => "/trainplan/plan/overview/listnew.vue";
        /// <summary>
        /// Built anew on each read from the current values of these four properties, so it reflects
        /// later changes to the record.
        /// </summary>
        public object VueViewData => new
        {
            PlanYearId = PlanYearId,
            YearInfo = YearInfo,
            MoudleCode = MoudleCode,
            LevelPlanId = LevelPlanId
        };

        /// <summary>
        /// Initialized once per type. Because it uses typeof(PlanId), subclasses share the value
        /// "TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId".
        /// </summary>
        public static string MessageTypeId { get; } = typeof(PlanId).FullName;
        public string WarningUrl => "";
    }
}
