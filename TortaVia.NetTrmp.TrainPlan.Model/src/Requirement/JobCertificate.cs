/*
 * Holds one yearly plan record per company, with a device name, two card counts, an audit state,
 * custom form data and who-changed-it fields. It also converts between these objects and ADO.NET
 * rows and tables. DataTableToList calls DataRowToModel once per row, and ListToTable writes the
 * same columns under the same names, so a table it builds reads back through DataTableToList.
 * Through IAuditBase, the audit workflow reads View and VueViewData, which forward to GetUrl and
 * GetViewData on every access. Objects built in code keep the constructor defaults, while rows
 * loaded by DataRowToModel overwrite every mapped field with stored values.
 */
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.Requirement
{
    /// <summary>
    /// 施工证需求计划
    /// </summary>
    [Serializable]
    [SupportAuditionAttribute()]
    public class JobCertificate : CustomerFormBase, IAuditBase
    {
        /// <summary>
        /// Both card counts start at 0, AddTime at the current local time and DelSign at 0 (not
        /// deleted).
        /// </summary>
        public JobCertificate()
        {
            GetCardNum = 0;
            ReCardNum = 0;
            // AddTime is stamped when the object is created, but DataRowToModel replaces it with
            // the stored time, so only records built in code keep this moment.
            AddTime = DateTime.Now;
            DelSign = (int)Model.Enums.DelSignValue.Normal;
        }
        /// <summary>
        /// 任务Id
        /// </summary>
        public System.Guid ID { get; set; }

        /// <summary>
        /// 年份
        /// </summary>
        public int YearInfo { get; set; }
        /// <summary>
        /// 施工单位
        /// </summary>
        public string Company { get; set; }
        /// <summary>
        /// CompanyName and CreateName are not part of the row and table conversions and stay null
        /// after DataRowToModel.
        /// </summary>
        public string CompanyName { get; set; }
        /// <summary>
        /// 增加设备名称
        /// </summary>
        public string DeviceName { get; set; }
        /// <summary>
        /// 换发设备数量
        /// </summary>
        public int GetCardNum { get; set; }
        /// <summary>
        /// 补发设备数量
        /// </summary>
        public int ReCardNum { get; set; }
        /// <summary>
        /// 审核状态，审核状态 0草稿，1审核中，2已审核，3审核不通过，4注销
        /// </summary>
        public Nullable<int> AuditState { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }
        public string CreateName { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public System.DateTime AddTime { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public Nullable<System.DateTime> UpdateTime { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        public string UpdatePerson { get; set; }
        /// <summary>
        /// 是否删除
        /// </summary>
        public int DelSign { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        public string View => GetUrl();

        /// <summary>
        /// A new anonymous object is built on each read, so the workflow always gets the current ID
        /// rather than a value captured earlier.
        /// </summary>
        public object VueViewData => GetViewData();

        public string WarningUrl => "";

        /// <summary>
        /// The audit workflow opens this page, and GetViewData supplies its data under the key
        /// planId.
        /// </summary>
        public string GetUrl()
        {
            return "/trainplan/requirement/certificate/view.vue";
        }

        public object GetViewData()
        {
            return new
            {
                planId = ID
            };
        }

        /// <summary>
        /// 数据行转实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row"></param>
        /// <returns></returns>
        public static T DataRowToModel<T>(System.Data.DataRow row) where T : JobCertificate, new()
        {
            T t = new T();
            // Field with a non-nullable type throws on DBNull, so ID, YearInfo, GetCardNum,
            // ReCardNum, both form ids, AddTime and DelSign must be filled in the row. A column
            // missing from the row throws as well, so every name read here must exist in the
            // source query.
            t.ID = row.Field<System.Guid>("ID");
            t.YearInfo = row.Field<int>("YearInfo");
            t.Company = row.Field<string>("Company");
            t.DeviceName = row.Field<string>("DeviceName");
            t.GetCardNum = row.Field<int>("GetCardNum");
            t.ReCardNum = row.Field<int>("ReCardNum");
            // The form ids and ExtendData come from CustomerFormBase and are read here, so the
            // custom form attached to the record survives a round trip through a table.
            t.ViewFormId = row.Field<System.Guid>("ViewFormId");
            t.EditFormId = row.Field<System.Guid>("EditFormId");
            t.ExtendData = row.Field<string>("ExtendData");
            // A null AuditState loads as null, not 0, so code testing for the draft state has to
            // treat null separately.
            t.AuditState = row.Field<Nullable<int>>("AuditState");
            t.Creator = row.Field<string>("Creator");
            t.AddTime = row.Field<System.DateTime>("AddTime");
            t.UpdateTime = row.Field<Nullable<System.DateTime>>("UpdateTime");
            t.UpdatePerson = row.Field<string>("UpdatePerson");
            t.DelSign = row.Field<int>("DelSign");
            t.Remark = row.Field<string>("Remark");
            return t;
        }
        /// <summary>
        /// datatable转实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<T> DataTableToList<T>(System.Data.DataTable dt) where T : JobCertificate, new()
        {
            // The list is presized to the row count and filled in row order, so an empty table
            // gives an empty list, never null. One row that fails to map aborts the whole
            // conversion.
            var rs = new System.Collections.Generic.List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                rs.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return rs;
        }
        /// <summary>
        /// list转datatable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static System.Data.DataTable ListToTable<T>(System.Collections.Generic.IEnumerable<T> list) where T : JobCertificate
        {
            // Each column added here matches a name and type read in DataRowToModel. CompanyName
            // and CreateName have no column, so they are lost when a list passes through a table.
            var dt = new System.Data.DataTable();
            dt.Columns.Add("ID", typeof(System.Guid));
            dt.Columns.Add("YearInfo", typeof(int));
            dt.Columns.Add("Company", typeof(string));
            dt.Columns.Add("DeviceName", typeof(string));
            dt.Columns.Add("GetCardNum", typeof(int));
            dt.Columns.Add("ReCardNum", typeof(int));
            dt.Columns.Add("ViewFormId", typeof(System.Guid));
            dt.Columns.Add("EditFormId", typeof(System.Guid));
            dt.Columns.Add("ExtendData", typeof(string));
            // The column type is plain int, and SetField stores a null AuditState as DBNull, which
            // DataRowToModel reads back as null.
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(System.DateTime));
            dt.Columns.Add("UpdateTime", typeof(System.DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            dt.Columns.Add("Remark", typeof(string));
            foreach (var model in list)
            {
                var row = dt.NewRow();
                row.SetField<System.Guid>("ID", model.ID);
                row.SetField<int>("YearInfo", model.YearInfo);
                row.SetField<string>("Company", model.Company);
                row.SetField<string>("DeviceName", model.DeviceName);
                row.SetField<int>("GetCardNum", model.GetCardNum);
                row.SetField<int>("ReCardNum", model.ReCardNum);
                row.SetField<System.Guid>("ViewFormId", model.ViewFormId);
                row.SetField<System.Guid>("EditFormId", model.EditFormId);
                row.SetField<string>("ExtendData", model.ExtendData);
                row.SetField<Nullable<int>>("AuditState", model.AuditState);
                row.SetField<string>("Creator", model.Creator);
                row.SetField<System.DateTime>("AddTime", model.AddTime);
                row.SetField<Nullable<System.DateTime>>("UpdateTime", model.UpdateTime);
                row.SetField<string>("UpdatePerson", model.UpdatePerson);
                row.SetField<int>("DelSign", model.DelSign);
                row.SetField<string>("Remark", model.Remark);
                // NewRow only gives a row with this table's schema; the row becomes part of the
                // table's contents once it is added here.
                dt.Rows.Add(row);
            }
            return dt;
        }
        /// <summary>
        /// 通知消息模块Id
        /// </summary>
        public static string MessageTypeId { get; } = typeof(JobCertificate).FullName;
    }
}
