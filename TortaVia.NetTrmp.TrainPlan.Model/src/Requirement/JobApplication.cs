/*
 * Holds one station job-plan record, which derives from CustomerFormBase and implements
 * IAuditBase, and converts it to and from ADO.NET DataTables. DataTableToArray sizes an array to
 * the row count and fills each slot through DataRowToModel. ListToTable builds a table whose
 * thirteen columns carry the same names DataRowToModel reads, so records can make a round trip.
 * GetUrl and GetViewData supply a Vue page path and an anonymous payload holding a constant
 * planType and the record's ID.
 */
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.Requirement
{
    /// <summary>
    /// 车站作业计划
    /// </summary>
    [Serializable]
    [SupportAuditionAttribute()]
    public class JobApplication : CustomerFormBase, IAuditBase
    {
        /// <summary>
        /// Sets nothing, so a new instance has a null AuditState, AddDate and Year, DelSign 0 and
        /// an empty ID. DeliveryTrain's constructor, by contrast, seeds defaults.
        /// </summary>
        public JobApplication()
        {
        }
        public System.Guid ID { get; set; }

        /// <summary>
        /// 施工单位
        /// </summary>
        public string Company { get; set; }
        public string CompanyName { get; set; }
        /// <summary>
        /// 作业内容
        /// </summary>
        public string ProjectType { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 审核状态，审核状态 0草稿，1审核中，2已审核，3审核不通过，4注销
        /// </summary>
        public Nullable<int> AuditState { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public Nullable<System.DateTime> AddDate { get; set; }
        /// <summary>
        /// 是否删除
        /// </summary>
        public int DelSign { get; set; }
        /// <summary>
        /// 年份
        /// </summary>
        public Nullable<int> Year { get; set; }

        /// <summary>
        /// 数据行转实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row"></param>
        /// <returns></returns>
        public static T DataRowToModel<T>(System.Data.DataRow row) where T : JobApplication, new()
        {
            // new T() gives a blank object whose properties are then filled from the row; Field<T>
            // throws when a named column is absent.
            T t = new T();
            // ID, DelSign, ViewFormId and EditFormId are non-nullable, so DBNull in any of those
            // cells throws. AuditState, AddDate and Year are nullable and turn DBNull into null.
            t.ID = row.Field<System.Guid>("ID");
            t.Company = row.Field<string>("Company");
            t.CompanyName = row.Field<string>("CompanyName");
            t.ProjectType = row.Field<string>("ProjectType");
            t.Remark = row.Field<string>("Remark");
            t.AuditState = row.Field<Nullable<int>>("AuditState");
            t.Creator = row.Field<string>("Creator");
            t.AddDate = row.Field<Nullable<System.DateTime>>("AddDate");
            t.DelSign = row.Field<int>("DelSign");
            t.ViewFormId = row.Field<System.Guid>("ViewFormId");
            t.EditFormId = row.Field<System.Guid>("EditFormId");
            t.ExtendData = row.Field<string>("ExtendData");
            t.Year = row.Field<Nullable<int>>("Year");
            t.ViewFormId = row.Field<Guid>("ViewFormId");
            t.EditFormId = row.Field<Guid>("EditFormId");

            return t;
        }
        /// <summary>
        /// datatable转实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static T[] DataTableToArray<T>(System.Data.DataTable dt) where T : JobApplication, new()
        {
            // The array length fixes the loop bound, so each row is converted once, in order; a
            // table with zero rows gives an empty array, not null.
            T[] modelEntries = new T[dt.Rows.Count];
            for (int i = 0; i < modelEntries.Length; i++)
            {
                modelEntries[i] = DataRowToModel<T>(dt.Rows[i]);
            }
            return modelEntries;
        }
        /// <summary>
        /// list转datatable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static System.Data.DataTable ListToTable<T>(System.Collections.Generic.IEnumerable<T> list) where T : JobApplication
        {
            // Column types are the underlying non-nullable types; the nullable properties still
            // fit, because SetField stores DBNull.Value for a null.
            var dt = new System.Data.DataTable();
            dt.Columns.Add("ID", typeof(System.Guid));
            dt.Columns.Add("Company", typeof(string));
            dt.Columns.Add("CompanyName", typeof(string));
            dt.Columns.Add("ProjectType", typeof(string));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddDate", typeof(DateTime));
            dt.Columns.Add("DelSign", typeof(int));
            dt.Columns.Add("ExtendData", typeof(string));
            // An int column for a nullable property: a missing year is written as DBNull and
            // returns as null through DataRowToModel.
            dt.Columns.Add("Year", typeof(int));
            dt.Columns.Add("ViewFormId", typeof(System.Guid));
            dt.Columns.Add("EditFormId", typeof(System.Guid));
            // Each item becomes one row in iteration order; an empty sequence yields the schema
            // with no rows.
            foreach (var model in list)
            {
                var row = dt.NewRow();
                row.SetField<System.Guid>("ID", model.ID);
                row.SetField<string>("Company", model.Company);
                row.SetField<string>("CompanyName", model.CompanyName);
                row.SetField<string>("ProjectType", model.ProjectType);
                row.SetField<string>("Remark", model.Remark);
                row.SetField<Nullable<int>>("AuditState", model.AuditState);
                row.SetField<string>("Creator", model.Creator);
                row.SetField<Nullable<DateTime>>("AddDate", model.AddDate);
                row.SetField<int>("DelSign", model.DelSign);
                row.SetField<string>("ExtendData", model.ExtendData);
                row.SetField<Nullable<int>>("Year", model.Year);
                row.SetField<Guid>("ViewFormId", model.ViewFormId);
                row.SetField<Guid>("EditFormId", model.EditFormId);
                dt.Rows.Add(row);
            }
            return dt;
        }

        /// <summary>
        /// Recomputed on every read; VueViewData builds a new anonymous object each time.
        /// </summary>
        public string View => GetUrl();

        public object VueViewData => GetViewData();

        public string WarningUrl => "";
        public string GetUrl()
        {
            // Points at an add page rather than a view page, and returns the same path whatever
            // the record's ID or AuditState.
            return "/trainplan/requirement/jobProject/add.vue";
        }
        public object GetViewData()
        {
            // planType is the constant 1 for every record, while planId follows the current ID.
            return new
            {
                planType = 1,
                planId = ID,
            };
        }

        /// <summary>
        /// 通知消息模块Id
        /// </summary>
        public static string MessageTypeId { get; } = typeof(JobApplication).FullName;
    }
}
